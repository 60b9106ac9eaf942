/*
 * A ListView that sorts by clicked column, draws its own header cells with sort-direction images,
 * runs a type-ahead search, reports scroll and wheel movement, feeds an edit menu and accepts
 * shell drops. Column clicks flip the order or switch the column held in the shared ColumnSorter,
 * but only after SetHeaderImageList has turned sortEnabled on. DrawHeaderItem uses the same sorter
 * state to pick an image. Keys typed when the first column is numeric collect in searchText, and a
 * short timer countdown then looks for a row whose second column starts with them. Drops are
 * registered with OLE only while the control is visible and AllowSmartDrop is set. Dropped
 * streams, storages and files are copied into temporary files, and their paths go to
 * SmartDragDrop.
 */
namespace Animation {
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Diagnostics;
    using App.Contacts;
    using App.Configuration;

    /// <summary>
    /// Adds header painting, sorting, search and drop handling to ListView, and implements
    /// EditTarget for the edit menu and IFileDropTarget.
    /// </summary>
    public class SortableListView : System.Windows.Forms.ListView, EditTarget, IFileDropTarget {
        /// <summary>
        /// Used twice: as the number of 100 ms timer ticks to wait before a type-ahead search runs,
        /// and as the minimum number of header images needed before sort images are drawn (indices
        /// 0, 1 and 2).
        /// </summary>
        private const int DefaultCount=3;

        private System.ComponentModel.Container components;
        private SortableListView.ColumnRightClickHandler columnRightClick;
        private SmartDragEnterHandler smartDragEnter;
        private SmartDragOverHandler smartDragOver;
        private SmartDragLeaveHandler smartDragLeave;
        private SmartDragDropHandler smartDragDrop;
        private System.Windows.Forms.ScrollEventHandler hScrollChanged;
        private System.Windows.Forms.ScrollEventHandler vScrollChanged;
        private System.Windows.Forms.MouseEventHandler mouseWheel;
        private Font headerFont;
        private bool ownerDrawControl;
        private HeaderWindow headerWindow;
        private Color headerBackColorBegin;
        private Color headerBackColorEnd;
        private int headerHeight;
        private Color headerHotBackColor;
        private Color headerSelectBackColorBegin;
        private Color headerSelectBackColorEnd;
        private Color headerHilightBorderColor;
        private Color headerDarkBorderColor;
        private Color textColor;
        private Pen lightPen;
        private Pen darkPen;
        private SolidBrush textBrush;
        /// <summary>
        /// Installed as ListViewItemSorter in the constructor. SortColumn and Order are shared by
        /// column clicks, HeaderColumnItem, OrderSort and header painting.
        /// </summary>
        private ColumnSorter columnSorter;
        private System.Windows.Forms.ImageList headerImageList;
        /// <summary>
        /// Stays false until SetHeaderImageList gets a non-null list. While false, column clicks
        /// and ApplyHeaderSortIcon do nothing.
        /// </summary>
        private bool sortEnabled;
        /// <summary>
        /// Records whether RegisterDragDrop succeeded, so the window is registered at most once and
        /// revoked only if it was registered.
        /// </summary>
        private bool dropRegistered;
        private bool allowSmartDrop;
        private System.Windows.Forms.Timer searchTimer;
        /// <summary>
        /// Countdown set to DefaultCount on each search key and reduced once per timer tick. The
        /// search runs when it reaches zero.
        /// </summary>
        private int searchTicks;
        private SortableListView.EditMenuClickedHandler editMenuClicked;
        private SortableListView.EditMenuOpeningHandler editMenuOpening;

        public delegate void ColumnRightClickHandler(object iSender, int column);

        public event SortableListView.ColumnRightClickHandler ColumnRightClick
        {
            add
            {
                columnRightClick+=value;
            }
            remove
            {
                columnRightClick-=value;
            }
        }

        public event SmartDragEnterHandler SmartDragEnter
        {
            add
            {
                smartDragEnter+=value;
            }
            remove
            {
                smartDragEnter-=value;
            }
        }

        public event SmartDragOverHandler SmartDragOver
        {
            add
            {
                smartDragOver+=value;
            }
            remove
            {
                smartDragOver-=value;
            }
        }

        public event SmartDragLeaveHandler SmartDragLeave
        {
            add
            {
                smartDragLeave+=value;
            }
            remove
            {
                smartDragLeave-=value;
            }
        }

        public event SmartDragDropHandler SmartDragDrop
        {
            add
            {
                smartDragDrop+=value;
            }
            remove
            {
                smartDragDrop-=value;
            }
        }

        public event System.Windows.Forms.ScrollEventHandler HScrollChanged
        {
            add
            {
                hScrollChanged+=value;
            }
            remove
            {
                hScrollChanged-=value;
            }
        }

        public event System.Windows.Forms.ScrollEventHandler VScrollChanged
        {
            add
            {
                vScrollChanged+=value;
            }
            remove
            {
                vScrollChanged-=value;
            }
        }

        public event System.Windows.Forms.MouseEventHandler MouseWheel
        {
            add
            {
                mouseWheel+=value;
            }
            remove
            {
                mouseWheel-=value;
            }
        }

        /// <summary>
        /// Column index whose header shows the ascending or descending image. -1 means no column is
        /// marked, and the sorter falls back to column 0.
        /// </summary>
        private int headerColumnItem=-1;
        /// <summary>
        /// Characters typed since the last search ran. They are joined in OnKeyDown and cleared
        /// once the countdown ends.
        /// </summary>
        private string searchText="";

        /// <summary>
        /// Application.OleRequired prepares OLE on the UI thread, which RegisterDragDrop needs
        /// later. The pens and brush made here are disposed and rebuilt by the final
        /// UpdateSystemColors call.
        /// </summary>
        public SortableListView() {
            InitializeComponent();
            Application.OleRequired();
            this.DoubleBuffered=true;
            sortEnabled=false;
            textColor=SystemColors.WindowText;
            lightPen=new Pen(SystemColors.ControlLightLight);
            darkPen=new Pen(SystemColors.ControlDark);
            textBrush=new SolidBrush(textColor);
            ownerDrawControl=true;
            headerImageList=new System.Windows.Forms.ImageList();
            columnSorter=new ColumnSorter(this);
            this.ListViewItemSorter=columnSorter;
            columnSorter.SortColumn=0;
            columnSorter.Order=SortOrder.Ascending;
            ColumnClick+=new System.Windows.Forms.ColumnClickEventHandler(this.OnListColumnClick);
            headerBackColorBegin=SystemColors.ControlDark;
            headerBackColorEnd=SystemColors.Control;
            this.headerSelectBackColorBegin=SystemColors.ControlLight;
            this.headerSelectBackColorEnd=SystemColors.Control;
            headerFont=this.Font;
            // Overwrites the hot and border colours with system colours and swaps the pens and
            // brush built above for new ones.
            UpdateSystemColors();
        }

        /// <summary>
        /// Read when the control becomes visible. Set it before showing the control, because
        /// RegisterDropTarget only runs on a visibility change or does nothing while this is false.
        /// </summary>
        [System.ComponentModel.Category("Behavior"),System.ComponentModel.Description("Enable/Disable Drag and Drop managed by component")]
        public bool AllowSmartDrop {
            get {
                return allowSmartDrop;
            }
            set {
                allowSmartDrop=value;
            }
        }

        public override System.Drawing.Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                base.BackColor=value;
            }
        }

        private void InitializeComponent() {
            components=new System.ComponentModel.Container();
        }

        /// <summary>
        /// Passes a right-click on a header column from HeaderWindow on to ColumnRightClick
        /// subscribers, with this list as the sender.
        /// </summary>
        private void OnHeaderColumnRightClick(object iSender, int column) {
            if(columnRightClick!=null) {
                columnRightClick(this, column);
            }
        }

        /// <summary>
        /// Type-ahead runs only when the sorter reports column 0 as a Number column. Letters,
        /// digits, keypad digits, space, Separator and Subtract are then swallowed and added to
        /// searchText. Each key builds a fresh timer and resets the countdown to DefaultCount, so
        /// about 300 ms after the last key the search runs. All other keys and column types go to
        /// the base ListView unchanged.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e) {
            ColumnDataType columnType=ColumnDataType.Text;

            if(columnSorter!=null) {
                columnType=columnSorter.GetColumnType(0);
            }

            if(columnType==ColumnDataType.Number) {
                // An empty list lets these keys fall through to the base handler, so no timer
                // starts with nothing to search.
                if((e.KeyCode>=System.Windows.Forms.Keys.A&&e.KeyCode<=System.Windows.Forms.Keys.Z)||e.KeyCode==System.Windows.Forms.Keys.Separator||e.KeyCode==System.Windows.Forms.Keys.Subtract||e.KeyCode==System.Windows.Forms.Keys.Space||(e.KeyCode>=System.Windows.Forms.Keys.D0&&e.KeyCode<=System.Windows.Forms.Keys.D9)||(e.KeyCode>=System.Windows.Forms.Keys.NumPad0&&e.KeyCode<=System.Windows.Forms.Keys.NumPad9)) {
                    if(Items.Count>0) {
                        StartSearchTimer();
                        searchText=searchText+KeyToSearchChar(e.KeyCode, e.KeyValue);
                        searchTicks=SortableListView.DefaultCount;
                        searchTimer.Enabled=true;
                        e.SuppressKeyPress=true;
                        return;
                    }
                }

                base.OnKeyDown(e);
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Turns a key into the character added to the search text. NumPad7 gives '0'+7 = '7' and
        /// Subtract gives '-'. Separator gives the first character of the current culture's group
        /// separator, for example ',' under en-US. Anything else is cast from the key value: Keys.A
        /// is 65, so it gives 'A', D5 is 53, giving '5', and Space gives ' '.
        /// </summary>
        private static char KeyToSearchChar(System.Windows.Forms.Keys key, int keyValue) {
            if(key>=System.Windows.Forms.Keys.NumPad0&&key<=System.Windows.Forms.Keys.NumPad9) {
                return (char) ('0'+(key-System.Windows.Forms.Keys.NumPad0));
            }
            if(key==System.Windows.Forms.Keys.Subtract) {
                return '-';
            }
            if(key==System.Windows.Forms.Keys.Separator) {
                string separator=System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
                // If the culture has an empty separator, this falls through to the raw key value
                // below.
                if(!string.IsNullOrEmpty(separator)) {
                    return separator[0];
                }
            }
            return (char) keyValue;
        }

        protected override void OnSystemColorsChanged(System.EventArgs e) {
            UpdateSystemColors();
            base.OnSystemColorsChanged(e);
        }

        /// <summary>
        /// The header wrapper can only be built once the list handle exists, so it is created after
        /// the base call. The right-click handler is attached only when the wrapper found a header
        /// window.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e) {
            base.OnHandleCreated(e);
            headerWindow=new HeaderWindow(this);

            if(headerWindow.Handle!=System.IntPtr.Zero) {
                headerWindow.ColumnRightClick+=new HeaderWindow.HeaderColumnClickHandler(this.OnHeaderColumnRightClick);
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m) {
            int wParamValue;

            IntPtr w=m.WParam;
            // An unchecked cast keeps the low 32 bits of WParam on 64-bit processes without
            // throwing. Only the low word, the scroll request code, is used.
            wParamValue=unchecked((int) w.ToInt64());

            int l=unchecked((int) m.LParam.ToInt64());

            switch(m.Msg) {
                // WM_DESTROY
                case 0x02:
                    // The header wrapper is let go before the list window finishes being
                    // destroyed.
                    headerWindow.ReleaseHandle();
                    base.WndProc(ref m);
                    break;

                // WM_HSCROLL
                case 0x0114:
                    // The scroll is applied first, so GetScrollPos on bar 0 (the horizontal bar)
                    // returns the position after the move.
                    base.WndProc(ref m);
                    if(hScrollChanged!=null) {
                        hScrollChanged(this, new System.Windows.Forms.ScrollEventArgs(ToScrollEventType(ListViewNative.LowWord(wParamValue)), ListViewNative.GetScrollPos(this.Handle, 0)));
                    }
                    break;

                // WM_VSCROLL
                case 0x0115:
                    base.WndProc(ref m);
                    if(vScrollChanged!=null) {
                        // Bar 1 is the vertical scroll bar. As with horizontal scrolling, the
                        // position is read after base handling.
                        vScrollChanged(this, new System.Windows.Forms.ScrollEventArgs(ToScrollEventType(ListViewNative.LowWord(wParamValue)), ListViewNative.GetScrollPos(this.Handle, 1)));
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Raises this control's MouseWheel event after the base handling, with the same arguments.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e) {
            base.OnMouseWheel(e);
            if(mouseWheel!=null) {
                mouseWheel(this, e);
            }
        }

        /// <summary>
        /// Drop registration follows visibility: it is registered on show and revoked on hide. The
        /// designer is skipped so no OLE target is registered at design time.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e) {
            base.OnVisibleChanged(e);

            if(!this.DesignMode) {
                if(this.Visible) {
                    RegisterDropTarget();
                } else {
                    UnregisterDropTarget();
                }
            }
        }

        /// <summary>
        /// Revoked before the base call, while this.Handle still refers to the window that was
        /// registered.
        /// </summary>
        protected override void OnHandleDestroyed(System.EventArgs e) {
            UnregisterDropTarget();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Returns the first row index from startIndex onward whose second column (SubItems[1])
        /// starts with theString, ignoring case, or -1. For example, "AB" matches "abc" but not
        /// "a". Each row must have at least two subitems.
        /// </summary>
        private int FindSubItemMatch(string theString, int startIndex) {
            int found=-1;

            for(int index=startIndex; index<Items.Count; index++) {
                System.Windows.Forms.ListViewItem item=Items[index];
                string upper=theString.ToUpper();
                string subText=item.SubItems[1].Text;
                if(subText.Length>=upper.Length) {
                    if(upper.CompareTo(subText.Substring(0, upper.Length).ToUpper())==0) {
                        found=item.Index;
                        break;
                    }
                } else if(upper.CompareTo(subText.ToUpper())==0) {
                    found=item.Index;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Runs every 100 ms. On the tick that brings the countdown to zero, it stops the timer and
        /// searches from the row after the first selected one. If that finds nothing and the start
        /// was past row 0, it tries again from row 0. For example, with row 4 selected, it searches
        /// rows 5 to the end, then rows 0 onward. A match becomes the only selection and is
        /// scrolled into view. The collected text is then cleared.
        /// </summary>
        private void SearchTimer_Tick(object sender, System.EventArgs e) {
            if(searchTicks>0) {
                searchTicks--;
            }

            if(searchTicks<=0) {
                StopSearchTimer();

                if(searchText!=null && searchText.Length>0 && Items.Count>0) {
                    int startIndex=0;

                    if(SelectedIndices.Count>0) {
                        startIndex=SelectedIndices[0];
                    }
                    if(startIndex<0) {
                        startIndex=0;
                    }
                    int found=FindSubItemMatch(searchText, startIndex+1);

                    if(found!=-1) {
                        SelectedItems.Clear();
                        Items[found].Selected=true;
                        Items[found].EnsureVisible();
                    } else {
                        if(startIndex>0) {
                            startIndex=0;
                            found=FindSubItemMatch(searchText, startIndex);
                            if(found!=-1) {
                                SelectedItems.Clear();
                                Items[found].Selected=true;
                                Items[found].EnsureVisible();
                            }
                        }
                    }
                }
                searchText="";
            }
        }

        /// <summary>
        /// Disposes any earlier timer and builds a new disabled one. OnKeyDown enables it after
        /// updating the search text and countdown.
        /// </summary>
        private void StartSearchTimer() {
            StopSearchTimer();
            searchTimer=new System.Windows.Forms.Timer();
            searchTimer.Tick+=new System.EventHandler(this.SearchTimer_Tick);
            searchTimer.Enabled=false;
            searchTimer.Interval=100;
        }

        /// <summary>
        /// Detaches and disposes the timer so a stale timer cannot tick again after a newer one
        /// replaces it.
        /// </summary>
        private void StopSearchTimer() {
            if(searchTimer!=null) {
                searchTimer.Enabled=false;
                searchTimer.Tick-=new System.EventHandler(this.SearchTimer_Tick);
                searchTimer.Dispose();
                searchTimer=null;
            }
        }

        /// <summary>
        /// Builds a FileDropTarget, routes its events to the handlers below and registers it with
        /// OLE for this window. On any exception the flag stays false and only a trace line is
        /// written, so a later show can try again.
        /// </summary>
        private void RegisterDropTarget() {
            if(!dropRegistered && allowSmartDrop) {
                try {
                    FileDropTarget dropTarget=new FileDropTarget(this);
                    dropTarget.StreamDropped+=new StreamDroppedHandler(this.FileDropTarget_StreamDropped);
                    dropTarget.StorageDropped+=new StorageDroppedHandler(this.FileDropTarget_StorageDropped);
                    dropTarget.FilenameDropped+=new FilenameDroppedHandler(this.FileDropTarget_FilenameDropped);
                    dropTarget.OnDragEnter+=new SmartDragEnterHandler(this.FileDropTarget_DragEnter);
                    dropTarget.OnDragOver+=new SmartDragOverHandler(this.FileDropTarget_DragOver);
                    dropTarget.OnDragLeave+=new SmartDragLeaveHandler(this.FileDropTarget_DragLeave);
                    ShellDragNative.RegisterDragDrop(new HandleRef(this, this.Handle), dropTarget);
                    dropRegistered=true;
                }
                catch(Exception ex) {
                    dropRegistered=false;
                    Trace.WriteLine("Error in RegisterForDragDrop: "+ex.Message);
                }
            }
        }

        private void UnregisterDropTarget() {
            // Revocation also needs allowSmartDrop. The flag is cleared in finally, so a failed
            // revoke is not tried again.
            if(dropRegistered && allowSmartDrop) {
                try {
                    ShellDragNative.RevokeDragDrop(new HandleRef(this, this.Handle));
                }
                catch(Exception ex) {
                    Trace.WriteLine("Error in UnregisterForDragDrop: "+ex.Message);
                }
                finally {
                    dropRegistered=false;
                }
            }
        }

        /// <summary>
        /// Win32 scroll codes 0 to 8 match ScrollEventType values one to one, so they are cast
        /// directly. For example, 5 becomes ThumbTrack. A code of 9 or more becomes EndScroll.
        /// </summary>
        private System.Windows.Forms.ScrollEventType ToScrollEventType(int wParam) {
            if(wParam<Enum.GetValues(typeof(System.Windows.Forms.ScrollEventType)).Length) {
                return (System.Windows.Forms.ScrollEventType) wParam;
            }
            return ScrollEventType.EndScroll;
        }

        /// <summary>
        /// Clicking the current sort column flips its order. Clicking another column sorts it
        /// ascending. Sort then reorders the rows through columnSorter.
        /// </summary>
        private void OnListColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
            System.Windows.Forms.ListView listView=(System.Windows.Forms.ListView) sender;

            if(!sortEnabled) {
                return;
            }

            if(e.Column==columnSorter.SortColumn) {
                if(columnSorter.Order==SortOrder.Ascending) {
                    columnSorter.Order=SortOrder.Descending;
                } else {
                    columnSorter.Order=SortOrder.Ascending;
                }
            } else {
                columnSorter.SortColumn=e.Column;
                columnSorter.Order=SortOrder.Ascending;
            }
            listView.Sort();
        }

        /// <summary>
        /// -1 is passed as the linked column, meaning no linked column.
        /// </summary>
        public void SetColumnType(int column, ColumnDataType type) {
            if(columnSorter!=null) {
                columnSorter.SetColumnType(column, type, -1);
            }
        }

        public void SetLinkedColumnType(int column, ColumnDataType type, int linkedColumn) {
            if(columnSorter!=null) {
                columnSorter.SetColumnType(column, type, linkedColumn);
            }
        }

        /// <summary>
        /// Reloads the hot and border colours from the system and replaces the pens and text brush,
        /// disposing the old ones. Drawing uses the pens built here, so border colours assigned
        /// through the properties only take effect if this is not called again afterwards.
        /// </summary>
        private void UpdateSystemColors() {
            headerHotBackColor=SystemColors.InactiveCaptionText;
            this.headerHilightBorderColor=SystemColors.ControlLightLight;
            headerDarkBorderColor=SystemColors.ControlDark;

            if(lightPen!=null) {
                lightPen.Dispose();
            }
            lightPen=new Pen(this.headerHilightBorderColor);

            if(darkPen!=null) {
                darkPen.Dispose();
            }
            darkPen=new Pen(headerDarkBorderColor);

            if(textBrush!=null) {
                textBrush.Dispose();
            }
            textBrush=new SolidBrush(textColor);
        }

        /// <summary>
        /// A non-null image list turns sorting on. A null list leaves both the list and sortEnabled
        /// unchanged.
        /// </summary>
        public void SetHeaderImageList(System.Windows.Forms.ImageList ImgList) {
            UpdateSystemColors();

            if(ImgList!=null) {
                sortEnabled=true;
                headerImageList=ImgList;
            }
        }

        public void RedrawHeader() {
            if(headerWindow!=null) {
                headerWindow.InvalidateHeader();
            }
        }

        /// <summary>
        /// Sends LVM_SETITEMSTATE with index -1, which applies the state to every item. Mask 8 is
        /// the LVIF_STATE flag, and LVIS_SELECTED in both state and stateMask selects them all.
        /// </summary>
        public void SelectAllItems() {
            ListViewNative.HeaderLayoutParams lv=new ListViewNative.HeaderLayoutParams();
            lv.mask=8;

            lv.state=ListViewNative.LVIS_SELECTED;
            lv.stateMask=ListViewNative.LVIS_SELECTED;
            ListViewNative.SendMessage(this.Handle, ListViewNative.LVM_SETITEMSTATE, -1, ref lv);
        }

        public System.Windows.Forms.SortOrder OrderSort {
            get {
                return columnSorter.Order;
            }
            set {
                columnSorter.Order=value;
            }
        }

        /// <summary>
        /// Re-sorts the rows, then gets the rectangle of the sort column's header cell with
        /// HDM_GETITEMRECT. Invalidating and updating it repaints only that cell at once, so its
        /// sort image matches the new order.
        /// </summary>
        public void ApplyHeaderSortIcon(System.Windows.Forms.ListView lv) {
            if(!sortEnabled) {
                return;
            }

            Sort();
            if(headerWindow!=null) {
                ListViewNative.HeaderSortInfo hi=new ListViewNative.HeaderSortInfo();
                ListViewNative.SendMessage(headerWindow.Handle, ListViewNative.HDM_GETITEMRECT, columnSorter.SortColumn,ref hi);
                ListViewNative.InvalidateRect(headerWindow.Handle, ref hi, true);
                ListViewNative.UpdateWindow(headerWindow.Handle);
            }
        }

        /// <summary>
        /// Setting a negative value clears the marked column and sorts on column 0. A value of 0 or
        /// more becomes the sort column directly.
        /// </summary>
        public int HeaderColumnItem {
            get {
                return headerColumnItem;
            }
            set {
                headerColumnItem=value;
                if(headerColumnItem>=0) {
                    columnSorter.SortColumn=headerColumnItem;
                } else {
                    columnSorter.SortColumn=0;
                }
            }
        }

        public bool OwnerDrawControl {
            get {
                return ownerDrawControl;
            }
            set {
                ownerDrawControl=value;
            }
        }

        public Color HeaderBackColorBegin {
            get {
                return headerBackColorBegin;
            }
            set {
                headerBackColorBegin=value;
            }
        }

        public Color HeaderBackColorEnd {
            get {
                return headerBackColorEnd;
            }
            set {
                headerBackColorEnd=value;
            }
        }

        public Color HeaderHotBackColor {
            get {
                return headerHotBackColor;
            }
            set {
                headerHotBackColor=value;
            }
        }

        public Color HeaderSelectBackColorBegin {
            get {
                return this.headerSelectBackColorBegin;
            }
            set {
                this.headerSelectBackColorBegin=value;
            }
        }

        public Color HeaderSelectBackColorEnd {
            get {
                return this.headerSelectBackColorEnd;
            }
            set {
                this.headerSelectBackColorEnd=value;
            }
        }

        public Color HeaderHilightBorderColor {
            get {
                return this.headerHilightBorderColor;
            }
            set {
                this.headerHilightBorderColor=value;
            }
        }

        public Color HeaderDarkBorderColor {
            get {
                return headerDarkBorderColor;
            }
            set {
                headerDarkBorderColor=value;
            }
        }

        /// <summary>
        /// Color.Empty means the system window text colour. A new brush is built on each set, so
        /// header text uses the new colour on the next repaint.
        /// </summary>
        public Color TextColor {
            get {
                return textColor;
            }
            set {
                if(value!=Color.Empty) {
                    textColor=value;
                } else {
                    textColor=SystemColors.WindowText;
                }
                textBrush=new SolidBrush(textColor);
            }
        }

        /// <summary>
        /// A null assignment is ignored. The getter falls back to the control's Font when no header
        /// font is held.
        /// </summary>
        public Font HeaderFont {
            get {
                if(headerFont!=null) {
                    return headerFont;
                }
                return this.Font;
            }
            set {
                if(value!=null) {
                    headerFont=value;
                }
            }
        }

        public int HeaderHeight {
            get {
                return headerHeight;
            }
            set {
                headerHeight=value;
            }
        }

        /// <summary>
        /// Draws the header's outer edges. A light line is drawn on the left edge only for the cell
        /// at x = 0, and a light line on the top edge only when the cell starts at y = 0. A dark
        /// line is drawn one pixel above the bottom when the cell reaches HeaderHeight. Drawing
        /// errors are swallowed.
        /// </summary>
        public void DrawHeaderDividers(HeaderDrawEventArgs e) {
            Graphics graphics=e.Graphics;

            try {
                Rectangle rect=new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);

                if((!rect.IsEmpty) && rect.Width>0 && rect.Height>0) {
                    if(rect.Left==0) {
                        graphics.DrawLine(lightPen, rect.Left, rect.Bottom, rect.Left, rect.Top);
                    }
                    if(rect.Top==0) {
                        graphics.DrawLine(lightPen, rect.Left, rect.Top, rect.Right, rect.Top);
                    }
                    if(rect.Bottom==e.HeaderHeight) {
                        graphics.DrawLine(darkPen, rect.Left, rect.Bottom-1, rect.Right, rect.Bottom-1);
                    }
                }
            }
            catch(System.Exception) {
                return;
            }
        }

        /// <summary>
        /// Paints one header cell: gradient background, edge lines, clipped column text and, when
        /// enough images exist, a sort image. Selected cells use the select gradient and draw the
        /// text and image one pixel down and right. Exceptions while drawing are swallowed, so a
        /// failed paint leaves the cell partly drawn.
        /// </summary>
        public void DrawHeaderItem(Graphics g, int itemIndex, System.Drawing.Rectangle rcHeader, bool selected, bool divider, int hotItem) {
            if(rcHeader.IsEmpty || rcHeader.Width==0 || rcHeader.Height==0) {
                return;
            }

            SizeF textSize=g.MeasureString(Columns[itemIndex].Text, HeaderFont);
            int textWidth=((int) textSize.Width)+10;
            System.Drawing.Image sortImage=null;
            int imageIndex=0;
            int leftMargin=4;
            int rightMargin=4;

            // The text box spans the cell less the two 4-pixel margins. A 100-pixel cell gives a
            // 92-pixel text box starting 4 pixels in.
            textWidth=rcHeader.Width-(leftMargin+rightMargin);

            StringFormat format=new StringFormat();
            format.FormatFlags=System.Drawing.StringFormatFlags.NoWrap;
            format.Trimming=System.Drawing.StringTrimming.EllipsisCharacter;

            // Image 1 marks ascending and image 2 descending on the HeaderColumnItem column. Every
            // other column keeps image 0.
            if(HeaderColumnItem==itemIndex) {
                if(OrderSort==SortOrder.Ascending) {
                    imageIndex=1;
                } else {
                    if(OrderSort==SortOrder.Descending) {
                        imageIndex=2;
                    } else {
                        imageIndex=0;
                    }
                }
            }

            switch(Columns[itemIndex].TextAlign) {
                case HorizontalAlignment.Left: format.Alignment=StringAlignment.Near; break;
                case HorizontalAlignment.Center: format.Alignment=StringAlignment.Center; break;
                case HorizontalAlignment.Right: format.Alignment=StringAlignment.Far; break;
            }

            format.LineAlignment=StringAlignment.Center;

            // Needs at least DefaultCount (3) images so that indices 0 to 2 exist. The image is
            // copied into a new Bitmap before drawing.
            if(headerImageList!=null && imageIndex!=-1 && headerImageList.Images.Count>=SortableListView.DefaultCount) {
                sortImage=new Bitmap(headerImageList.Images[imageIndex]);
            }

            if(textWidth+leftMargin+rightMargin>rcHeader.Width) {
                textWidth=rcHeader.Width-leftMargin-rightMargin;
            }

            Rectangle textRect=new System.Drawing.Rectangle(rcHeader.Left+leftMargin, rcHeader.Top, textWidth, rcHeader.Height);
            Rectangle imageRect=Rectangle.Empty;

            if(sortImage!=null) {
                // The image sits 10 pixels into the cell, or just after the measured text for
                // left-aligned columns. For example, text 40.6 pixels wide becomes 40, placing the
                // image at Left + 50.
                int imageLeft=rcHeader.Left+10;
                if(Columns[itemIndex].TextAlign==HorizontalAlignment.Left) {
                    imageLeft=rcHeader.Left+((int) textSize.Width+10);
                }

                // The vertical offset centres the image within the cell height, measured from y =
                // 0.
                imageRect=new System.Drawing.Rectangle(imageLeft, (rcHeader.Height-sortImage.Height)/2, sortImage.Width, sortImage.Height);
            }

            try {
                if(selected) {
                    if(rcHeader.Width>0 && rcHeader.Height>0) {
                        g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rcHeader, HeaderSelectBackColorBegin, HeaderSelectBackColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical), rcHeader);
                        g.DrawLine(darkPen, rcHeader.Right-1, rcHeader.Bottom-1, rcHeader.Right-1, rcHeader.Top);
                        g.DrawLine(lightPen, rcHeader.Right, rcHeader.Bottom-1, rcHeader.Right, rcHeader.Top);
                    }

                    if(sortImage!=null && (!imageRect.IsEmpty) && imageRect.Width>0 && imageRect.Height>0 && imageRect.Right<=rcHeader.Right) {
                        int extra=0;

                        if(Columns[itemIndex].TextAlign==HorizontalAlignment.Center) {
                            extra=imageRect.Width;
                        }
                        // The image is drawn only if it fits beside the text. Centred text counts
                        // the image width twice. For example, text 40, image 16 and a 92-pixel box
                        // give 72 < 92, so it is drawn.
                        if((((int) textSize.Width)+extra+imageRect.Width)<textRect.Width) {
                            imageRect.Offset(1, 1);
                            g.DrawImage(sortImage, imageRect);
                            imageRect.Offset(-1, -1);
                        }
                    }

                    if((!textRect.IsEmpty && textRect.Width>0 && textRect.Height>0)) {
                        // The one-pixel shift makes the selected cell's text look pressed. Moving
                        // the rectangle back keeps it unchanged for any later use.
                        textRect.Offset(1, 1);
                        g.DrawString(Columns[itemIndex].Text, HeaderFont, textBrush, textRect, format);
                        textRect.Offset(-1, -1);
                    }
                } else {
                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rcHeader, HeaderBackColorBegin, HeaderBackColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical), rcHeader);

                    // Two lines in the gradient's start colour cover the right edge before the
                    // dark and light edge lines are drawn over it.
                    Pen backPen=new Pen(HeaderBackColorBegin);

                    if(backPen!=null) {
                        g.DrawLine(backPen, rcHeader.Right-2, rcHeader.Bottom, rcHeader.Right-2, rcHeader.Top);
                        g.DrawLine(backPen, rcHeader.Right-1, rcHeader.Bottom, rcHeader.Right-1, rcHeader.Top);
                    }

                    if(darkPen!=null) {
                        g.DrawLine(darkPen, rcHeader.Right-1, rcHeader.Bottom-1, rcHeader.Right-1, rcHeader.Top);
                        g.DrawLine(darkPen, rcHeader.Left, rcHeader.Bottom-1, rcHeader.Right, rcHeader.Bottom-1);
                    }

                    if(lightPen!=null) {
                        g.DrawLine(lightPen, rcHeader.Right, rcHeader.Bottom-1, rcHeader.Right, rcHeader.Top);
                    }

                    if((!textRect.IsEmpty && textRect.Width>0 && textRect.Height>0)) {
                        g.DrawString(Columns[itemIndex].Text, HeaderFont, textBrush, textRect, format);
                    }

                    if(sortImage!=null && (!imageRect.IsEmpty) && imageRect.Width>0 && imageRect.Height>0 && imageRect.Right<=rcHeader.Right) {
                        int offset=0;

                        if(Columns[itemIndex].TextAlign==HorizontalAlignment.Center) {
                            offset=imageRect.Width;
                        }
                        // Same fit rule as for selected cells, without the one-pixel shift.
                        if((((int) textSize.Width)+offset+imageRect.Width)<textRect.Width) {
                            g.DrawImage(sortImage, imageRect);
                        }
                    }

                    backPen.Dispose();
                }
            }
            catch(System.Exception) {
            }
        }

        public delegate EditMenuChoice EditMenuOpeningHandler(object iSender);
        public delegate void EditMenuClickedHandler(object iSender, EditMenuChoice iItem);



        public event SortableListView.EditMenuClickedHandler EditMenuClicked
        {
            add
            {
                editMenuClicked+=value;
            }
            remove
            {
                editMenuClicked-=value;
            }
        }

        public event SortableListView.EditMenuOpeningHandler EditMenuOpening
        {
            add
            {
                editMenuOpening+=value;
            }
            remove
            {
                editMenuOpening-=value;
            }
        }

        /// <summary>
        /// A subscribed EditMenuOpening handler decides the choices. With several handlers, the
        /// last one's return value is used. Without one, SelectAll is offered only for a
        /// multi-select list that has items.
        /// </summary>
        public EditMenuChoice GetAvailableActions() {
            if(editMenuOpening!=null) {
                return editMenuOpening(this);
            }

            if(MultiSelect&&Items.Count>0) {
                return EditMenuChoice.SelectAll;
            }
            return EditMenuChoice.None;
        }

        /// <summary>
        /// Menu choices are only forwarded to EditMenuClicked subscribers. Nothing is done here
        /// when there are none.
        /// </summary>
        public void ExecuteAction(EditMenuChoice iItem) {
            if(editMenuClicked!=null) {
                editMenuClicked(this, iItem);
            }
        }

        /// <summary>
        /// The ebc field of stat sizes both an unmanaged buffer and a byte array that receive the
        /// dropped stream's content. The buffer is freed before the event. If a SmartDragDrop
        /// handler exists, the bytes are written to a temporary file named after the dropped file,
        /// replacing any file with that name. The handler gets a one-element array with that path.
        /// Any exception is only traced.
        /// </summary>
        private void FileDropTarget_StreamDropped(object sender, string filename, ShellDragNative.IDataStream stream, System.Windows.Forms.DragDropEffects effects) {
            try {
                ShellDragNative.StreamStatInfo stat=new ShellDragNative.StreamStatInfo();
                stream.A(stat, 0);

                IntPtr mem=Marshal.AllocHGlobal((int) stat.ebc);
                ShellDragNative.GlobalLock(new HandleRef(this, mem));

                stream.A(mem, (int) stat.ebc);
                byte[] bytes=new byte[stat.ebc];
                Marshal.Copy(mem, bytes, 0, (int) stat.ebc);

                ShellDragNative.GlobalUnlock(new HandleRef(this, mem));
                Marshal.FreeHGlobal(mem);

                if(smartDragDrop!=null) {
                    string name=System.IO.Path.GetFileName(filename);
                    string tempPath=System.IO.Path.GetTempPath();
                    string path=System.IO.Path.Combine(tempPath, name);

                    System.IO.FileStream fs=new System.IO.FileStream(path, System.IO.FileMode.Create);
                    if(fs!=null) {
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Close();

                        string[] filenames=null;
                        filenames=new string[1];
                        filenames[0]=path;

                        smartDragDrop(this, filenames, effects);
                    }
                }
            }
            catch(System.Exception ex) {
                System.Diagnostics.Trace.WriteLine("Error in FileDropTarget_StreamDropped: "+ex.Message);
            }
        }

        private void FileDropTarget_StorageDropped(object sender, string filename, ShellDragNative.IDataStorage storage, System.Windows.Forms.DragDropEffects effects) {
            try {
                // The mode combines read-write, exclusive sharing and create flags, giving 0x1012.
                uint mode=0x00000002+ //STGM_READWRITE
                           0x00000010+ //STGM_SHARE_EXCLUSIVE
                           0x00001000; //STGM_CREATE

                // Builds an in-memory compound file on an HGLOBAL-backed ILockBytes. The true
                // argument lets the memory be freed when the lock bytes are released. The dropped
                // storage is then passed into it.
                ShellDragNative.IDataObjectHandle hg=ShellDragNative.CreateILockBytesOnHGlobal(System.IntPtr.Zero, true);

                ShellDragNative.IDataStorage sb=ShellDragNative.StgCreateDocfileOnILockBytes(hg, mode, 0);
                storage.A(0, null, System.IntPtr.Zero, sb);


                hg.A();
                sb.A(0);
                ShellDragNative.StreamStatInfo stat=new ShellDragNative.StreamStatInfo();
                hg.A(stat, 1);
                // The ebc field of stat gives how many bytes of the HGLOBAL to copy out while it
                // is locked.
                IntPtr mem=ShellDragNative.GetHGlobalFromILockBytes(hg);
                HandleRef hrMem=new HandleRef(this, mem);

                IntPtr handle=ShellDragNative.GlobalLock(hrMem);

                byte[] bytes=new byte[stat.ebc];
                System.Runtime.InteropServices.Marshal.Copy(handle, bytes, 0, (int) stat.ebc);

                if(smartDragDrop!=null) {
                    string name=System.IO.Path.GetFileName(filename);
                    string tempPath=System.IO.Path.GetTempPath();
                    string path=System.IO.Path.Combine(tempPath, name);

                    System.IO.FileStream fs=new System.IO.FileStream(path, System.IO.FileMode.Create);
                    if(fs!=null) {
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Close();

                        string[] filenames=null;
                        filenames=new string[1];
                        filenames[0]=path;

                        smartDragDrop(this, filenames, effects);
                    }
                }

                // Unlocked and released only after the temporary file is written and the event has
                // run. An exception before this point skips the release.
                ShellDragNative.GlobalUnlock(hrMem);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(sb);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(hg);
            }
            catch(System.Exception ex) {
                System.Diagnostics.Trace.WriteLine("Error in FileDropTarget_StorageDropped: "+ex.Message);
            }
        }

        /// <summary>
        /// Returns the first subscriber's answer to a drag entering, or None when there is no
        /// SmartDragEnter subscriber.
        /// </summary>
        private System.Windows.Forms.DragDropEffects FileDropTarget_DragEnter(object sender, string[] filenames) {
            System.Windows.Forms.DragDropEffects result=System.Windows.Forms.DragDropEffects.None;

            if(smartDragEnter!=null) {
                result=smartDragEnter(sender, filenames);
            }

            return result;
        }

        /// <summary>
        /// With no SmartDragOver subscriber the result is None, so the drop is not offered.
        /// </summary>
        private System.Windows.Forms.DragDropEffects FileDropTarget_DragOver(object sender, System.Windows.Forms.DragDropEffects effects) {
            System.Windows.Forms.DragDropEffects result=System.Windows.Forms.DragDropEffects.None;

            if(smartDragOver!=null) {
                result=smartDragOver(sender, effects);
            }

            return result;
        }

        private void FileDropTarget_DragLeave(object sender) {
            if(smartDragLeave!=null) {
                smartDragLeave(sender);
            }
        }

        /// <summary>
        /// Copies each dropped file into a unique temporary folder, keeping its name, and sends the
        /// copies' paths to SmartDragDrop. With no subscriber, nothing is copied. If a copy fails,
        /// the rest of the array stays null, a trace line is written, and the event still fires
        /// with the partial array.
        /// </summary>
        private void FileDropTarget_FilenameDropped(object sender, string[] filenames, System.Windows.Forms.DragDropEffects effects) {
            string[] copies=null;

            if(smartDragDrop!=null) {
                try {
                    copies=new string[filenames.Length];
                    int index=0;

                    string tempDir=global::App.Configuration.FileHelper.GetUniqueTempDir;

                    if(!System.IO.Directory.Exists(tempDir)) {
                        System.IO.Directory.CreateDirectory(tempDir);
                    }

                    foreach(string source in filenames) {
                        System.IO.FileStream input=System.IO.File.OpenRead(source);

                        try {
                            long length=input.Length;
                            // The whole file is read into one buffer sized from its length, and
                            // the cast to int limits a single read to int.MaxValue bytes.
                            byte[] buffer=new byte[length];
                            input.Read(buffer, 0, (int) length);
                            string name=System.IO.Path.GetFileName(source);
                            string target=System.IO.Path.Combine(tempDir, name);
                            System.IO.FileStream output=new System.IO.FileStream(target, System.IO.FileMode.Create);

                            if(output!=null) {
                                output.Write(buffer, 0, buffer.Length);
                                output.Close();
                            }

                            copies[index++]=target;
                        }
                        finally {
                            if(input!=null) {
                                input.Dispose();
                            }
                        }
                    }
                }
                catch(System.Exception ex) {
                    System.Diagnostics.Trace.WriteLine("Error in FileDropTarget_FilenameDropped: "+ex.Message);
                }

                smartDragDrop(this, copies, effects);
            }
        }

        /// <summary>
        /// These interface members do nothing. Drag events reach this control through the
        /// FileDropTarget handlers attached in RegisterDropTarget.
        /// </summary>
        void IFileDropTarget.DragLeave() {
        }

        void IFileDropTarget.DragEnter(string filename) {
        }

        void IFileDropTarget.DragOver() {
        }

        void IFileDropTarget.DragDrop() {
        }
    }
}
