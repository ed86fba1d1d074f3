using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.UI.Common;

namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// A message strip over or under a screen, with a close button. Its height follows its text, and a
    /// text longer than GlobalSettingsBase.MessageLength is cut there.
    /// </summary>
    public class InformationBar : LabelControl
    {
        private const int TextPadding = 6;
        private readonly Label closeButton = new Label();

        public InformationBar()
        {
            closeButton.Text = "×";
            closeButton.AutoSize = false;
            closeButton.Width = 18;
            closeButton.Dock = DockStyle.Right;
            closeButton.TextAlign = ContentAlignment.MiddleCenter;
            closeButton.Cursor = Cursors.Hand;
            closeButton.Click += CloseButtonClick;
            Controls.Add(closeButton);
        }

        /// <summary>
        /// Raised when the user closes the bar.
        /// </summary>
        public event EventHandler OnCloseEvent;

        /// <summary>
        /// When true, the bar takes the height that its text needs.
        /// </summary>
        public bool AutoSizeInLayoutControl { get; set; }

        public Color TextBackColor
        {
            set { BackColor = value; }
        }

        /// <summary>
        /// The height the bar needs for its text at its width.
        /// </summary>
        public int LayoutHeight
        {
            get
            {
                int width = Math.Max(1, Width - closeButton.Width - TextPadding);
                Size size = TextRenderer.MeasureText(Text ?? string.Empty, Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
                return Math.Max(size.Height, Font.Height) + TextPadding;
            }
        }

        public void ShowMessage(string message, MessageType type)
        {
            if (message != null && GlobalSettingsBase.MessageLength > 0 && message.Length > GlobalSettingsBase.MessageLength)
            {
                message = message.Substring(0, GlobalSettingsBase.MessageLength);
            }
            Text = message;
            if (AutoSizeInLayoutControl)
            {
                Height = LayoutHeight;
            }
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent(this, e);
            }
        }
    }
}
