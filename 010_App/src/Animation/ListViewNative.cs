using System;
using System.Drawing;
using System.Windows.Forms;

namespace Animation
{
    /// <summary>
    /// Stands in for the user32 window, scroll bar, list view and header calls of the skinned
    /// controls: each call is carried out on the Windows Forms control behind the handle.
    /// </summary>
    public static class ListViewNative
    {
        internal const int LVM_SETITEMSTATE = 0x1000 + 43;
        internal const int HDM_GETITEMRECT = 0x1200 + 7;
        private const int LVIS_FOCUSED = 0x1;
        internal const int LVIS_SELECTED = 0x2;

        /// <summary>
        /// LVITEM of LVM_SETITEMSTATE.
        /// </summary>
        public struct HeaderLayoutParams
        {
            public int mask;
            public int iItem;
            public int iSubItem;
            public int state;
            public int stateMask;
        }

        /// <summary>
        /// RECT of a header item.
        /// </summary>
        public struct HeaderSortInfo
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// The top-level window that holds the window.
        /// </summary>
        public static IntPtr GetRootWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control != null && control.TopLevelControl != null)
            {
                return control.TopLevelControl.Handle;
            }
            return hWnd;
        }

        /// <summary>
        /// Stops the layout of the window until it is unlocked.
        /// </summary>
        public static bool LockWindowUpdate(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            control.SuspendLayout();
            return true;
        }

        public static bool UnlockWindowUpdate(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            control.ResumeLayout(true);
            return true;
        }

        /// <summary>
        /// Low word of a message parameter: the scroll code of WM_HSCROLL and WM_VSCROLL.
        /// </summary>
        public static int LowWord(int wParam)
        {
            return wParam & 0xFFFF;
        }

        /// <summary>
        /// Scroll position of a list: the first visible item for the vertical bar (1), 0 for the
        /// horizontal bar (0).
        /// </summary>
        public static int GetScrollPos(IntPtr hWnd, int nBar)
        {
            ListView list = Control.FromHandle(hWnd) as ListView;
            if (list != null && nBar == 1 && list.Items.Count > 0 && list.TopItem != null)
            {
                return list.TopItem.Index;
            }
            return 0;
        }

        /// <summary>
        /// LVM_SETITEMSTATE: sets the selected and focused states of one item, or of every item
        /// when wParam is -1.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, ref HeaderLayoutParams lParam)
        {
            ListView list = Control.FromHandle(hWnd) as ListView;
            if (list == null || msg != LVM_SETITEMSTATE)
            {
                return 0;
            }
            foreach (ListViewItem item in list.Items)
            {
                if (wParam != -1 && item.Index != wParam)
                {
                    continue;
                }
                if ((lParam.stateMask & LVIS_SELECTED) != 0)
                {
                    item.Selected = (lParam.state & LVIS_SELECTED) != 0;
                }
                if ((lParam.stateMask & LVIS_FOCUSED) != 0)
                {
                    item.Focused = (lParam.state & LVIS_FOCUSED) != 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// HDM_GETITEMRECT: the rectangle of the header item of column wParam of the list whose
        /// header has the handle.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, ref HeaderSortInfo lParam)
        {
            ListView list = Control.FromHandle(hWnd) as ListView;
            if (list == null || msg != HDM_GETITEMRECT || wParam < 0 || wParam >= list.Columns.Count)
            {
                return 0;
            }
            int left = 0;
            for (int i = 0; i < wParam; i++)
            {
                left += list.Columns[i].Width;
            }
            lParam.left = left;
            lParam.top = 0;
            lParam.right = left + list.Columns[wParam].Width;
            lParam.bottom = list.Font.Height + 8;
            return 1;
        }

        /// <summary>
        /// InvalidateRect.
        /// </summary>
        public static bool InvalidateRect(IntPtr hWnd, ref HeaderSortInfo lpRect, bool bErase)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            control.Invalidate(Rectangle.FromLTRB(lpRect.left, lpRect.top, lpRect.right, lpRect.bottom), bErase);
            return true;
        }

        /// <summary>
        /// UpdateWindow.
        /// </summary>
        public static bool UpdateWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            control.Update();
            return true;
        }
    }
}
