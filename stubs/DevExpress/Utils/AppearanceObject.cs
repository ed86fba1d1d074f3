// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>Colours, font and text options of a control or a painted element.</summary>
    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
            TextOptions.Changed += (s, e) => OnChanged();
        }

        /// <summary>Raised when a value changes, so the owner can apply it.</summary>
        public event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                Options.UseBackColor = !value.IsEmpty;
                OnChanged();
            }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                Options.UseForeColor = !value.IsEmpty;
                OnChanged();
            }
        }

        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
                Options.UseFont = value != null;
                OnChanged();
            }
        }

        public AppearanceOptions Options { get; private set; }

        public TextOptions TextOptions { get; private set; }

        public void Assign(AppearanceObject source)
        {
            if (source == null)
            {
                return;
            }
            backColor = source.backColor;
            foreColor = source.foreColor;
            font = source.font;
            Options.UseBackColor = source.Options.UseBackColor;
            Options.UseForeColor = source.Options.UseForeColor;
            Options.UseFont = source.Options.UseFont;
            Options.UseTextOptions = source.Options.UseTextOptions;
            Options.UseImage = source.Options.UseImage;
            TextOptions.HAlignment = source.TextOptions.HAlignment;
            TextOptions.WordWrap = source.TextOptions.WordWrap;
            OnChanged();
        }

        protected virtual void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Which appearance values are in effect.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseForeColor { get; set; }

        public bool UseFont { get; set; }

        public bool UseTextOptions { get; set; }

        public bool UseImage { get; set; }
    }

    /// <summary>Alignment and wrapping of painted text.</summary>
    public class TextOptions
    {
        private HorzAlignment hAlignment = HorzAlignment.Default;
        private WordWrap wordWrap = WordWrap.Default;

        internal event EventHandler Changed;

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set
            {
                hAlignment = value;
                RaiseChanged();
            }
        }

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set
            {
                wordWrap = value;
                RaiseChanged();
            }
        }

        private void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Default appearance returned by view infos.</summary>
    public class AppearanceDefault
    {
        /// <summary>
        /// This stub's AppearanceDefault holds no colours or font, unlike DevExpress, where it
        /// carries the default fore colour, back colour and font.
        /// </summary>
        public AppearanceDefault()
        {
        }
    }
}
