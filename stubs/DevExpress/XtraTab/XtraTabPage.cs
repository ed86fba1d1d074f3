// Stand-in for DevExpress (DevExpress.XtraTab), written from this project's callers; not DevExpress code.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// One page of an XtraTabControl: a plain container whose Text is the tab caption. The owning
    /// tab control sizes it and shows only the selected page; PageVisible hides the tab header.
    /// </summary>
    public class XtraTabPage : Control, IXtraTabPage
    {
        private readonly PageAppearance appearance = new PageAppearance();
        private Image image;
        private DefaultBoolean showCloseButton = DefaultBoolean.Default;
        private int tabPageWidth;
        private bool pageVisible = true;

        public XtraTabPage()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            appearance.PageClient.Changed += (s, e) => Invalidate();
        }

        /// <summary>The tab control that currently holds this page, or null.</summary>
        internal XtraTabControl Owner { get; set; }

        public PageAppearance Appearance
        {
            get { return appearance; }
        }

        /// <summary>Image drawn at the left of the tab caption.</summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                OnHeaderChanged();
            }
        }

        /// <summary>False hides this page's close glyph whatever the control's ClosePageButtonShowMode.</summary>
        public DefaultBoolean ShowCloseButton
        {
            get { return showCloseButton; }
            set
            {
                showCloseButton = value;
                OnHeaderChanged();
            }
        }

        /// <summary>Width of the caption part of the tab (0 = fit the text).</summary>
        public int TabPageWidth
        {
            get { return tabPageWidth; }
            set
            {
                tabPageWidth = Math.Max(0, value);
                OnHeaderChanged();
            }
        }

        /// <summary>Whether the page has a tab; a hidden page is never shown.</summary>
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (pageVisible == value)
                {
                    return;
                }
                pageVisible = value;
                if (Owner != null)
                {
                    Owner.OnPageVisibleChanged(this);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnHeaderChanged();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            AppearanceObject client = appearance.PageClient;
            if (client.Options.UseBackColor && !client.BackColor.IsEmpty && client.BackColor.A == 255)
            {
                using (Brush brush = new SolidBrush(client.BackColor))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
                return;
            }
            base.OnPaintBackground(e);
        }

        private void OnHeaderChanged()
        {
            if (Owner != null)
            {
                Owner.OnPageHeaderChanged(this);
            }
        }
    }

    /// <summary>Appearance of a tab page; PageClient paints the page area.</summary>
    public class PageAppearance
    {
        private readonly AppearanceObject pageClient = new AppearanceObject();

        public AppearanceObject PageClient
        {
            get { return pageClient; }
        }
    }
}
