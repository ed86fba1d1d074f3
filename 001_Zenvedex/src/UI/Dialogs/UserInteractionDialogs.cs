/*
 * Wraps DevExpress XtraMessageBox.Show in static helpers so message dialogs are shown through one
 * place. The four overloads differ only in whether an owner window, caption, buttons and icon are
 * supplied; each passes its arguments straight through and returns the DialogResult of the button
 * the user chose.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.UI.Dialogs
{
    public static class UserInteractionDialogs
    {
        public static System.Windows.Forms.DialogResult ShowMessageDialog(string message, 
                                                                          string caption,
                                                                          System.Windows.Forms.MessageBoxButtons buttons, 
                                                                          System.Windows.Forms.MessageBoxIcon icon)
        {
            return XtraMessageBox.Show(message, caption, buttons, icon);
        }

        public static System.Windows.Forms.DialogResult ShowMessageDialog(
            System.Windows.Forms.IWin32Window owner,
            string message,
            string caption,
            System.Windows.Forms.MessageBoxButtons buttons,
            System.Windows.Forms.MessageBoxIcon icon)
        {
            return XtraMessageBox.Show(owner, message, caption, buttons, icon);
        }

        /// <summary>
        /// Any IWin32Window serves as owner, including Win32Window built from a raw handle.
        /// </summary>
        public static DialogResult ShowMessageDialog(System.Windows.Forms.IWin32Window owner, string message)
        {

            return XtraMessageBox.Show(owner, message);
        }

        public static DialogResult ShowMessageDialog(string message)
        {
            return XtraMessageBox.Show(message);
        }
    }
}
