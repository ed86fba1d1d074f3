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

        public ButtonPredefines Kind
        {
            get { return kind; }
        }

        public bool Visible
        {
            get { return visible; }
        }

        public bool Enabled
        {
            get { return enabled; }
        }

        public int Width { get; set; }

        public object Tag { get; set; }

        /// <summary>The text drawn on the button.</summary>
        internal string DisplayText
        {
            get
            {
                switch (kind)
                {
                    case ButtonPredefines.Combo:
                        return "\u25BE";
                    case ButtonPredefines.Clear:
                        return "\u00D7";
                    default:
                        return "...";
                }
            }
        }

        internal void Assign(EditorButton source)
        {
            kind = source.kind;
            visible = source.visible;
            enabled = source.enabled;
            Width = source.Width;
            Tag = source.Tag;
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

        public int Add(EditorButton button)
        {
            RemoveDefaultButton();
            buttons.Add(button);
            OnChanged();
            return buttons.Count - 1;
        }

        public void AddRange(EditorButton[] buttons)
        {
            RemoveDefaultButton();
            foreach (EditorButton button in buttons)
            {
                this.buttons.Add(button);
            }
            OnChanged();
        }

        public void Clear()
        {
            buttons.Clear();
            holdsDefaultButton = false;
            OnChanged();
        }

        /// <summary>Replaces the buttons with copies of the source's buttons.</summary>
        public void Assign(EditorButtonCollection source)
        {
            if (source == null || source == this)
            {
                return;
            }
            buttons.Clear();
            foreach (EditorButton button in source.buttons)
            {
                EditorButton copy = new EditorButton();
                copy.Assign(button);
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
                buttons.Clear();
            }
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
