namespace M
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Window helpers of the phone windows: minimised test and restore, list redraw, item and
    /// sub-item rectangles, system sizes. They work on the controls behind the handles, so they do
    /// what the Windows messages they are named after do (LVM_GETITEMRECT, LVM_GETSUBITEMRECT,
    /// SW_RESTORE...) through Windows Forms.
    /// </summary>
    public static class Metrics
    {
        #region Types

        /// <summary>
        /// The system sizes the windows ask for (GetSystemMetrics indexes).
        /// </summary>
        public enum MetricKind
        {
            CxVScroll = 2,
            CyHScroll = 3,
            CxIcon = 11,
            CyIcon = 12,
            CyVScroll = 20,
            IconWidth = 38
        }

        /// <summary>
        /// A rectangle as the list messages give it: Left, Top, Right, Bottom. On input
        /// Left holds the part asked for (LVIR_BOUNDS 0, LVIR_ICON 1, LVIR_LABEL 2).
        /// </summary>
        public struct ItemRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        #endregion

        private const int LvmFirst = 0x1000;
        private const int LvmGetItemRect = LvmFirst + 14;
        private const int SwRestore = 9;
        private const int SwMinimize = 6;
        private const int SwMaximize = 3;

        /// <summary>
        /// True when the window of iHandle is minimised (IsIconic).
        /// </summary>
        public static bool IsMinimized(IntPtr iHandle)
        {
            Form form = Control.FromHandle(iHandle) as Form;
            return form != null && form.WindowState == FormWindowState.Minimized;
        }

        /// <summary>
        /// Shows the window of iHandle in the state iCommand (ShowWindow: 9 restore, 6 minimise,
        /// 3 maximise).
        /// </summary>
        public static void ShowWindow(IntPtr iHandle, int iCommand)
        {
            Form form = Control.FromHandle(iHandle) as Form;
            if (form == null)
            {
                return;
            }
            switch (iCommand)
            {
                case SwRestore:
                    form.WindowState = FormWindowState.Normal;
                    form.Show();
                    break;
                case SwMinimize:
                    form.WindowState = FormWindowState.Minimized;
                    break;
                case SwMaximize:
                    form.WindowState = FormWindowState.Maximized;
                    break;
            }
        }

        /// <summary>
        /// Stops (false) or restarts (true) the drawing of a list while it is filled.
        /// </summary>
        public static void SetRedraw(ListView iList, bool iRedraw)
        {
            if (iRedraw)
            {
                iList.EndUpdate();
            }
            else
            {
                iList.BeginUpdate();
            }
        }

        /// <summary>
        /// LVM_GETITEMRECT: the rectangle of item iIndex of the list iHandle, the part asked for in
        /// ioRect.Left. Returns 1 when the item exists.
        /// </summary>
        public static int GetItemRect(IntPtr iHandle, int iMessage, int iIndex, ref ItemRect ioRect)
        {
            ListView list = Control.FromHandle(iHandle) as ListView;
            if (iMessage != LvmGetItemRect || list == null || iIndex < 0 || iIndex >= list.Items.Count)
            {
                return 0;
            }
            ItemBoundsPortion portion = ItemBoundsPortion.Entire;
            if (ioRect.Left == 1)
            {
                portion = ItemBoundsPortion.Icon;
            }
            else if (ioRect.Left == 2)
            {
                portion = ItemBoundsPortion.Label;
            }
            Rectangle r = list.GetItemRect(iIndex, portion);
            ioRect.Left = r.Left;
            ioRect.Top = r.Top;
            ioRect.Right = r.Right;
            ioRect.Bottom = r.Bottom;
            return 1;
        }

        /// <summary>
        /// LVM_GETSUBITEMRECT: the cell of sub-item iSubItem of item iItem in the list iHandle;
        /// empty when there is no such cell.
        /// </summary>
        public static Rectangle GetSubItemRect(IntPtr iHandle, int iItem, int iSubItem)
        {
            ListView list = Control.FromHandle(iHandle) as ListView;
            if (list == null || iItem < 0 || iItem >= list.Items.Count)
            {
                return Rectangle.Empty;
            }
            ListViewItem item = list.Items[iItem];
            if (iSubItem <= 0 || iSubItem >= item.SubItems.Count)
            {
                return item.Bounds;
            }
            return item.SubItems[iSubItem].Bounds;
        }

        /// <summary>
        /// A list message without a reply of its own (extended styles): nothing to change, the
        /// lists keep their own styles; 0 is returned.
        /// </summary>
        public static int SendMessage(IntPtr iHandle, int iMessage, int iWParam, int iLParam)
        {
            return 0;
        }

        /// <summary>
        /// Keeps a window that started at the centre of its owner within its screen, as Windows
        /// places a CenterParent window: Mono centres it without looking at the screen, so a
        /// window bigger than its owner opens partly off-screen.
        /// </summary>
        public static void KeepOnScreen(Form iForm)
        {
            Rectangle area = Screen.FromControl(iForm).WorkingArea;
            iForm.Location = new Point(Math.Max(area.Left, Math.Min(iForm.Left, area.Right - iForm.Width)), Math.Max(area.Top, Math.Min(iForm.Top, area.Bottom - iForm.Height)));
        }

        /// <summary>
        /// A system size (GetSystemMetrics).
        /// </summary>
        public static int GetSystemMetric(MetricKind iKind)
        {
            switch (iKind)
            {
                case MetricKind.CxVScroll:
                    return SystemInformation.VerticalScrollBarWidth;
                case MetricKind.CyHScroll:
                    return SystemInformation.HorizontalScrollBarHeight;
                case MetricKind.CyVScroll:
                    return SystemInformation.VerticalScrollBarArrowHeight;
                case MetricKind.CxIcon:
                    return SystemInformation.IconSize.Width;
                case MetricKind.CyIcon:
                    return SystemInformation.IconSize.Height;
                case MetricKind.IconWidth:
                    return SystemInformation.IconSpacingSize.Width;
            }
            return 0;
        }
    }
}
