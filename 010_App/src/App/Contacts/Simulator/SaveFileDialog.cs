/*
 * Shows the Win32 save-file dialog through GetSaveFileName, so that a Control supplied by the
 * caller can be re-parented into it. Callers set Filter, FileName, DefaultExt, FilterIndex and,
 * optionally, ExtendedPanel, then call ShowDialog. ShowDialog packs those values into an
 * OpenFileName block and installs HookProc as the dialog's callback. When the dialog initializes,
 * HookProc centres it on the screen captured in ShowDialog, makes it taller by the panel's height
 * and places the panel below one of the dialog's controls. On OK, the chosen path and filter index
 * are copied back into FileName and FilterIndex for the caller to read.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System;

namespace App.Contacts.Simulator
{
    /// <summary>
    /// Wrapper class for the Windows SaveFileDialog
    /// </summary>
    public sealed class SaveFileDialog
    {
        /// <summary>
        /// Managed mirror of the native structure that GetSaveFileName reads and writes; the layout
        /// is sequential and StructSize is measured from it, so the fields must stay in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        private struct OpenFileName
        {
            public int StructSize;
            public IntPtr Owner;
            public IntPtr Instance;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Filter2;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string CustomFilter;
            public int MaxCustomFilter;
            public int FilterIndex2;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string File;
            public int MaxFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string FileTitle;
            public int MaxFileTitle;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string InitialDir;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Title;
            public int Flags;
            public short FileOffset;
            public short FileExtension;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string DefaultExt2;
            public IntPtr CustData;
            /// <summary>
            /// Callback the dialog invokes for its messages, marshalled as a function pointer.
            /// </summary>
            public DialogHookProc Hook;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string TemplateName;
            public IntPtr Reserved;
            public int Reserved2;
            public int FlagsEx;
        }
        private const int OFN_ENABLEHOOK = 32;
        private const int OFN_EXPLORER = 524288;
        private const int OFN_FILEMUSTEXIST = 0x1000;
        private const int OFN_HIDEREADONLY = 4;
        private const int OFN_CREATEPROMPT = 0x2000;
        private const int OFN_NOTESTFILECREATE = 65536;
        private const int OFN_OVERWRITEPROMPT = 2;
        private const int OFN_PATHMUSTEXIST = 0x800;
        private const int SWP_NOSIZE = 1;
        private const int SWP_NOMOVE = 2;
        private const int SWP_NOZORDER = 4;
        private const int WM_INITDIALOG = 0x110;
        private const int WM_DESTROY = 2;
        private const int WM_SETFONT = 48;
        private const int WM_GETFONT = 0x31;
        private const int WM_MOVE = 3;
        /// <summary>
        /// Number of spaces appended to the path buffers so the dialog has room to write a longer
        /// path back; a 5-character FileName gives a 517-character buffer.
        /// </summary>
        private const int PathPadding = 0x200;
        private const int CB_ADDSTRING = 0x143;
        private const int CB_SETCURSEL = 0x14e;
        private const int CB_GETCURSEL = 0x147;
        private const uint WS_VISIBLE = 268435456;
        private const uint WS_CHILD = 1073741824;
        private const uint WS_TABSTOP = 65536;
        private const int CDN_TYPECHANGE = -607;
        private const int CDN_FILEOK = -606;
        private const int WM_NOTIFY = 0x4e;
        /// <summary>
        /// Optional control that HookProc places inside the dialog; when it is null, the dialog is
        /// centred but keeps its normal height.
        /// </summary>
        private Control extendedPanel;
        /// <summary>
        /// Filter index sent to the dialog, then overwritten with the user's choice after OK.
        /// </summary>
        private int filterIndex;
        /// <summary>
        /// Screen of the form that was active when ShowDialog ran; HookProc centres the dialog on
        /// it and skips all layout work when it is null.
        /// </summary>
        private System.Windows.Forms.Screen screen;

        [DllImport("Comdlg32.dll", SetLastError=true, CharSet=CharSet.Auto)]
        private static extern bool GetSaveFileName(ref OpenFileName lpofn);
        [DllImport("Comdlg32.dll")]
        private static extern int CommDlgExtendedError();
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(int hWnd, ref NativeRect lpRect);
        [DllImport("user32.dll")]
        private static extern int GetParent(int hWnd);
        [DllImport("User32.dll", CharSet=CharSet.Unicode)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern bool SetWindowText(int hWnd, string lpString);
        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, string lParam);
        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(int hwnd);
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern int GetDlgItem(int hDlg, int nIDDlgItem);
        [DllImport("user32.dll", CharSet=CharSet.Unicode)]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int Width, int Height, bool repaint);
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern int CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, int hWndParent, int hMenu, int hInstance, int lpParam);
        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(int hWnd, ref NativePoint lpPoint);
        /// <summary>
        /// Dialog callback that acts only on the initialization message and always returns 0.
        /// </summary>
        private int HookProc(int hdlg, int msg, int wParam, int lParam)
        {
            switch (msg)
            {
                // Message 2 is WM_DESTROY, and nothing is done for it.
                case 2:
                    break;

                // Message 0x110 is WM_INITDIALOG, sent before the dialog appears, once its windows
                // exist and can be measured and moved.
                case 0x110:
                {
                    if (this.screen == null)
                    {
                        return 0;
                    }
                    System.Drawing.Rectangle bounds = this.screen.Bounds;
                    NativeRect lpRect = new NativeRect();
                    // hdlg is the hook's child dialog, so its parent is the visible dialog window
                    // that gets moved and resized.
                    int hWnd = GetParent(hdlg);
                    GetWindowRect(hWnd, ref lpRect);
                    // Centres the dialog's current size within the screen bounds: for a screen
                    // spanning 0 to 1920 and a dialog 600 pixels wide, x = (1920 + 0 - 600) / 2 =
                    // 660; y follows the same rule vertically.
                    int x = ((bounds.Right + bounds.Left) - (lpRect.Right - lpRect.Left)) / 2;
                    int y = ((bounds.Bottom + bounds.Top) - (lpRect.Bottom - lpRect.Top)) / 2;
                    int panelHeight = 0;
                    if (this.extendedPanel != null)
                    {
                        panelHeight = this.extendedPanel.Height;
                    }
                    // Moves the dialog to the centred point and adds the panel's height to its
                    // height; flag 4 is SWP_NOZORDER, which keeps the window's Z order.
                    SetWindowPos(hWnd, 0, x, y, lpRect.Right - lpRect.Left, (lpRect.Bottom - lpRect.Top) + panelHeight, 4);
                    // The bottom-left corner of control 0x441, converted to client coordinates of
                    // the dialog, becomes the panel's top-left anchor.
                    int hDlg = GetDlgItem(hWnd, 0x441);
                    NativeRect lpRect2 = new NativeRect();
                    GetWindowRect(hDlg, ref lpRect2);
                    NativePoint lpPoint = new NativePoint();
                    lpPoint.X = lpRect2.Left;
                    lpPoint.Y = lpRect2.Bottom;
                    ScreenToClient(hWnd, ref lpPoint);
                    // Control 1 supplies the right edge for the panel; its top-right corner is
                    // also converted to client coordinates.
                    int nIDDlgItem = GetDlgItem(hWnd, 1);
                    NativeRect okRect = new NativeRect();
                    GetWindowRect(nIDDlgItem, ref okRect);
                    NativePoint okPoint = new NativePoint();
                    okPoint.X = okRect.Right;
                    okPoint.Y = okRect.Top;
                    ScreenToClient(hWnd, ref okPoint);
                    if (this.extendedPanel != null)
                    {
                        // Re-parenting makes the panel a child of the dialog; it is then placed 8
                        // pixels below the anchor control and stretched to the right edge of
                        // control 1, keeping its own height.
                        SetParent(this.extendedPanel.Handle, (IntPtr)hWnd);
                        MoveWindow(this.extendedPanel.Handle, lpPoint.X, lpPoint.Y + 8, okPoint.X - lpPoint.X, this.extendedPanel.Height, true);
                    }
                    break;
                }
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Index of currently selected filter
        /// </summary>
        /// <returns>Index of currently selected filter</returns>
        public int FilterIndex
        {
            get
            {
                return this.filterIndex;
            }
            set
            {
                this.filterIndex = value;
            }
        }

        /// <summary>
        /// Default file extension to use when saving a file
        /// </summary>
        /// <returns>Default file extension to use when saving a file</returns>
        public string DefaultExt
        {
            get
            {
                return this.defaultExt;
            }
            set
            {
                this.defaultExt = value;
            }
        }

        /// <summary>
        /// List of filters in the format of "description|extenstions"
        /// </summary>
        /// <returns>List of filters in the format of "description|extenstions"</returns>
        public string Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;
            }
        }
        string filter = "";

        /// <summary>
        /// Name of file
        /// </summary>
        /// <returns>Name of file</returns>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }
        string defaultExt = "";
        string fileName = "";

        /// <summary>
        /// Panel to re-parent into the save file dialog box
        /// </summary>
        /// <returns>Panel to re-parent into the save file dialog box</returns>
        public Control ExtendedPanel
        {
            get
            {
                return this.extendedPanel;
            }
            set
            {
                this.extendedPanel = value;
            }
        }

        /// <summary>
        /// Displays the actual save file dialog box
        /// </summary>
        /// <returns>DialogResult of the action (IE: OK / Cancel)</returns>
        public DialogResult ShowDialog()
        {
            // Blocks until the dialog closes and returns OK after the user confirms a file, Cancel
            // when the dialog closes with no extended error, and throws ApplicationException
            // carrying the CommDlgExtendedError code otherwise.
            OpenFileName ofn = new OpenFileName();
            ofn.StructSize = Marshal.SizeOf(ofn);
            // The native filter list uses null separators instead of bars, so "Text|*.txt|All|*.*"
            // becomes "Text\0*.txt\0All\0*.*\0"; the marshaller's own terminator then supplies the
            // closing double null.
            ofn.Filter2 = this.filter.Replace('|', '\0') + '\0';
            // File and FileTitle are padded so that their Max lengths give the dialog writable
            // space, and the current FileName is passed in as the starting entry.
            ofn.File = this.fileName + new string(' ', PathPadding);
            ofn.MaxFile = ofn.File.Length;
            ofn.FileTitle = System.IO.Path.GetFileName(this.fileName) + new string(' ', PathPadding);
            ofn.MaxFileTitle = ofn.FileTitle.Length;
            ofn.Title = "Save file as";
            ofn.DefaultExt2 = this.defaultExt;
            ofn.FilterIndex2 = this.filterIndex;
            // Owner and screen are set only when a form is active; otherwise the dialog has no
            // owner and HookProc leaves its position and the panel alone.
            if (System.Windows.Forms.Form.ActiveForm != null)
            {
                ofn.Owner = System.Windows.Forms.Form.ActiveForm.Handle;
                this.screen = System.Windows.Forms.Screen.FromControl(System.Windows.Forms.Form.ActiveForm);
            }
            // Equals OFN_EXPLORER + OFN_NOTESTFILECREATE + OFN_PATHMUSTEXIST + OFN_ENABLEHOOK +
            // OFN_HIDEREADONLY + OFN_OVERWRITEPROMPT from the constants above (524288 + 65536 +
            // 2048 + 32 + 4 + 2); OFN_ENABLEHOOK is the flag that makes the dialog call HookProc.
            ofn.Flags = 591910;
            ofn.Hook = new DialogHookProc(HookProc);
            // Outside the NT family, the structure size is reduced by 12 bytes, which in a 32-bit
            // process equals the three trailing fields Reserved, Reserved2 and FlagsEx.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                ofn.StructSize = ofn.StructSize - 12;
            }
            if (!GetSaveFileName(ref ofn))
            {
                // A false return with extended error 0 means the user cancelled; any nonzero code
                // is a real failure.
                int error = CommDlgExtendedError();
                if (error != 0)
                {
                    throw new System.ApplicationException("Couldn't show file open dialog - " + error.ToString());
                }
                return DialogResult.Cancel;
            }
            else
            {
                // FileName takes the File buffer as marshalled back from the dialog, and
                // FilterIndex keeps the filter that was selected when the dialog closed.
                this.fileName = ofn.File;
                this.filterIndex = ofn.FilterIndex2;
                return DialogResult.OK;
            }
        }

        /// <summary>
        /// Point in pixels matching the native POINT layout, used with ScreenToClient.
        /// </summary>
        private struct NativePoint
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// Rectangle matching the native RECT layout, filled in screen coordinates by
        /// GetWindowRect.
        /// </summary>
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Hook callback signature: dialog handle, message and its two parameters.
        /// </summary>
        private delegate int DialogHookProc(int hdlg, int msg, int wParam, int lParam);
    }
}
