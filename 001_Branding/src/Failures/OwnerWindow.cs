/*
 * Wraps a raw window handle as an IWin32Window so WinForms calls that take an owner window can be
 * given an existing native window.
 */
using System;
using System.Windows.Forms;

namespace Failures
{
    internal class OwnerWindow : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hWnd = System.IntPtr.Zero;

        public OwnerWindow(IntPtr handle)
        {
            _hWnd = handle;
        }

        public IntPtr Handle
        {
            get
            {
                return _hWnd;
            }
        }
    }
}
