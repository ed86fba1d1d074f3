/*
 * Wraps a window's system menu handle so that entries and separators can be appended, and reports
 * a missing menu through NoSystemMenuException. FromForm is the only way to get a SystemMenu. It
 * turns a missing user32 library or function into that exception and rethrows any other failure
 * unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zenvedex.UI.Tools
{
    /// <summary>
    /// Thrown when a window has no system menu to extend.
    /// </summary>
    public class NoSystemMenuException : Exception
    {
        public NoSystemMenuException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The system menu of a window (Windows' user32), to which entries can be appended; their
        /// selection reaches the window as WM_SYSCOMMAND with the entry's id.
        /// </summary>
        public class SystemMenu
        {
            private const int MF_STRING = 0x0;
            private const int MF_SEPARATOR = 0x800;
            private readonly IntPtr menu;

            private SystemMenu(IntPtr menu)
            {
                this.menu = menu;
            }

            [DllImport("user32.dll")]
            private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            private static extern bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);

            public static SystemMenu FromForm(Form form)
            {
                IntPtr menu;
                try
                {
                    // Passing false returns the menu the window uses rather than resetting it, so
                    // appended entries show on that window. Reading Handle creates the window's
                    // handle if it does not exist yet.
                    menu = GetSystemMenu(form.Handle, false);
                }
                catch (Exception ex)
                {
                    if (!(ex is DllNotFoundException || ex is EntryPointNotFoundException))
                    {
                        throw;
                    }
                    throw new NoSystemMenuException("This system has no window system menu.", ex);
                }
                // Example: a form whose ControlBox is false has no system menu, so the call
                // returns zero.
                if (menu == IntPtr.Zero)
                {
                    throw new NoSystemMenuException("The window has no system menu.", null);
                }
                return new SystemMenu(menu);
            }

            public void AppendSeparator()
            {
                // A separator uses neither the id nor the text, so zero and null are passed.
                AppendMenu(menu, MF_SEPARATOR, 0, null);
            }

            public void AppendMenu(int id, string text)
            {
                AppendMenu(menu, MF_STRING, id, text);
            }
        }
    }
}
