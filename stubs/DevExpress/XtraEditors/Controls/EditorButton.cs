// Stand-in for DevExpress (DevExpress.XtraEditors.Controls), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button shown inside a ButtonEdit.</summary>
    public class EditorButton
    {
        private ButtonPredefines kind;
        private string caption = string.Empty;
        private bool visible = true;
        private bool enabled = true;

        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            this.kind = kind;
            Width = -1;
        }

        internal event EventHandler Changed;

        public ButtonPredefines Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                OnChanged();
            }
        }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value ?? string.Empty;
                OnChanged();
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnChanged();
            }
        }

        public int Width { get; set; }

        public object Tag { get; set; }

        /// <summary>The text drawn on the button.</summary>
        internal string DisplayText
        {
            get
            {
                if (caption.Length > 0)
                {
                    return caption;
                }
                switch (kind)
                {
                    case ButtonPredefines.Combo:
                    case ButtonPredefines.DropDown:
                    case ButtonPredefines.Down:
                        return "\u25BE";
                    case ButtonPredefines.Clear:
                    case ButtonPredefines.Close:
                    case ButtonPredefines.Delete:
                        return "\u00D7";
                    case ButtonPredefines.OK:
                        return "OK";
                    case ButtonPredefines.Plus:
                        return "+";
                    case ButtonPredefines.Minus:
                        return "-";
                    case ButtonPredefines.Up:
                        return "\u25B4";
                    case ButtonPredefines.Left:
                        return "\u25C2";
                    case ButtonPredefines.Right:
                        return "\u25B8";
                    case ButtonPredefines.Glyph:
                        return string.Empty;
                    default:
                        return "...";
                }
            }
        }

        internal void Assign(EditorButton source)
        {
            kind = source.kind;
            caption = source.caption;
            visible = source.visible;
            enabled = source.enabled;
            Width = source.Width;
            Tag = source.Tag;
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The buttons of a ButtonEdit.</summary>
    public class EditorButtonCollection : IEnumerable<EditorButton>
    {
        private readonly List<EditorButton> buttons = new List<EditorButton>();

        // True while the collection only holds the button an editor starts with; the first button
        // added explicitly (e.g. by designer code) replaces it.
        private bool holdsDefaultButton;

        /// <summary>Raised when buttons are added, removed or changed.</summary>
        internal event EventHandler Changed;

        public int Count
        {
            get { return buttons.Count; }
        }

        public EditorButton this[int index]
        {
            get { return buttons[index]; }
        }

        public int Add(EditorButton button)
        {
            RemoveDefaultButton();
            buttons.Add(button);
            button.Changed += OnButtonChanged;
            OnChanged();
            return buttons.Count - 1;
        }

        public void AddRange(EditorButton[] buttons)
        {
            RemoveDefaultButton();
            foreach (EditorButton button in buttons)
            {
                this.buttons.Add(button);
                button.Changed += OnButtonChanged;
            }
            OnChanged();
        }

        public void Remove(EditorButton button)
        {
            holdsDefaultButton = false;
            if (buttons.Remove(button))
            {
                button.Changed -= OnButtonChanged;
                OnChanged();
            }
        }

        public void Clear()
        {
            foreach (EditorButton button in buttons)
            {
                button.Changed -= OnButtonChanged;
            }
            buttons.Clear();
            holdsDefaultButton = false;
            OnChanged();
        }

        public int IndexOf(EditorButton button)
        {
            return buttons.IndexOf(button);
        }

        /// <summary>Replaces the buttons with copies of the source's buttons.</summary>
        public void Assign(EditorButtonCollection source)
        {
            if (source == null || source == this)
            {
                return;
            }
            foreach (EditorButton button in buttons)
            {
                button.Changed -= OnButtonChanged;
            }
            buttons.Clear();
            foreach (EditorButton button in source.buttons)
            {
                EditorButton copy = new EditorButton();
                copy.Assign(button);
                copy.Changed += OnButtonChanged;
                buttons.Add(copy);
            }
            holdsDefaultButton = source.holdsDefaultButton;
            OnChanged();
        }

        public IEnumerator<EditorButton> GetEnumerator()
        {
            return buttons.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return buttons.GetEnumerator();
        }

        /// <summary>Adds the button an editor shows until buttons are added explicitly.</summary>
        internal void AddDefaultButton(EditorButton button)
        {
            Add(button);
            holdsDefaultButton = true;
        }

        private void RemoveDefaultButton()
        {
            if (holdsDefaultButton)
            {
                holdsDefaultButton = false;
                foreach (EditorButton button in buttons)
                {
                    button.Changed -= OnButtonChanged;
                }
                buttons.Clear();
            }
        }

        private void OnButtonChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
