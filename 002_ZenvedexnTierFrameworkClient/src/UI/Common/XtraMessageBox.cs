/*
 * Passes message box calls on to the DevExpress message box and returns the button the user chose.
 */
using System.Windows.Forms;

namespace Zenvedex.nTier.Framework.Client.UI.Common
{
    /// <summary>
    /// Message boxes of the framework's screens, shown through the DevExpress message box.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The full name is needed because this class has the same simple name as the
            // DevExpress one.
            return DevExpress.XtraEditors.XtraMessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return DevExpress.XtraEditors.XtraMessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}
