/*
 * Thin static wrappers over XtraMessageBox.Show, so dialogs across the client use the DevExpress
 * message box. Each overload forwards its arguments unchanged and returns the DialogResult it
 * receives.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.nTier.VOps.Client.UI.Dialogs
{
    public static class UserInteractionDialogs
    {
        public static DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return XtraMessageBox.Show(message, caption, buttons, icon);
        }

        public static DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return XtraMessageBox.Show(message, caption, buttons, icon, defaultButton);
        }

        public static DialogResult ShowMessageDialog(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return XtraMessageBox.Show(owner, message, caption, buttons, icon);
        }

        /// <summary>
        /// With only an owner and a message, the caption, buttons and icon are left to
        /// XtraMessageBox's own defaults.
        /// </summary>
        public static DialogResult ShowMessageDialog(IWin32Window owner, string message)
        {
            return XtraMessageBox.Show(owner, message);
        }

        public static DialogResult ShowMessageDialog(string message)
        {
            return XtraMessageBox.Show(message);
        }
    }
}
