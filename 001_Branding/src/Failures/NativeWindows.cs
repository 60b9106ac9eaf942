using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Failures
{
    /// <summary>
    /// Finds a top-level window by its title (FindWindow). Where user32 is not there (Mono on
    /// Linux), no window is found.
    /// </summary>
    public class NativeWindows
    {
        /// <summary>
        /// A native window, usable as the owner of a form.
        /// </summary>
        public class WindowHandle : IWin32Window
        {
            private IntPtr handle;

            public WindowHandle(IntPtr iHandle)
            {
                handle = iHandle;
            }

            public IntPtr Handle
            {
                get { return handle; }
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// The window titled iTitle, or null.
        /// </summary>
        public static WindowHandle FindWindowByTitle(string iTitle)
        {
            IntPtr lHandle;
            try
            {
                lHandle = FindWindow(null, iTitle);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return null;
            }
            return lHandle == IntPtr.Zero ? null : new WindowHandle(lHandle);
        }
    }
}
