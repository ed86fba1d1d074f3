/*
 * Wraps a window handle given as int, IntPtr or long so it can be passed wherever IWin32Window is
 * required, such as a dialog owner.
 */
using System;
using System.Windows.Forms;

namespace Zenvedex.UI.Tools
{
    public class Win32Window : IWin32Window
    {
        private long handle;
        private IntPtr handleptr;

        public Win32Window(int h)
        {
            handle = h;
            handleptr = (IntPtr) h;
        }

        public Win32Window(IntPtr h)
        {
            handle = (long) h;
            handleptr = h;
        }

        public Win32Window(long h)
        {
            handle = h;
            // In a 32-bit process a long beyond the 32-bit range makes this cast throw
            // OverflowException.
            handleptr = (IntPtr) h;
        }

        public IntPtr
        Handle
        {
            get
            {
                return handleptr;
            }

            set
            {
                handleptr = value;
                handle = (long) value;
            }
        }
    }
}
