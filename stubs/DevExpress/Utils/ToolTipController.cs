// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Shows the hints editors show for a value whose text does not fit (through Default).
    /// </summary>
    public class ToolTipController : Component
    {
        private static ToolTipController defaultController;

        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        private Control hintControl;

        public ToolTipController()
        {
            toolTip.ShowAlways = true;
        }

        public ToolTipController(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>The controller used by editors that have none of their own.</summary>
        internal static ToolTipController Default
        {
            get
            {
                if (defaultController == null)
                {
                    defaultController = new ToolTipController();
                }
                return defaultController;
            }
        }

        /// <summary>Shows a text below the mouse pointer over a control until HideHint().</summary>
        internal void ShowHint(Control control, string text)
        {
            HideHint();
            if (control == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            Point point = control.PointToClient(Cursor.Position);
            toolTip.Show(text, control, point.X, point.Y + 20);
            hintControl = control;
        }

        internal void HideHint()
        {
            if (hintControl != null)
            {
                if (!hintControl.IsDisposed)
                {
                    toolTip.Hide(hintControl);
                }
                hintControl = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
