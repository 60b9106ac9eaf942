using System.Drawing;
using System.Windows.Forms;

namespace Animation
{
    /// <summary>
    /// The column header of a sortable list. Where the header is a window of its own its handle
    /// is taken here; Windows Forms lists that draw their header themselves have none, and the
    /// header is then redrawn through the list.
    /// </summary>
    public class HeaderWindow : NativeWindow
    {
        public delegate void HeaderColumnClickHandler(object iSender, int column);

        private readonly SortableListView owner;

        public event HeaderColumnClickHandler ColumnRightClick;

        public HeaderWindow(SortableListView iOwner)
        {
            owner = iOwner;
        }

        /// <summary>
        /// Right button released on the header: tells which column is under the pointer.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_RBUTTONUP = 0x0205;
            if (m.Msg == WM_RBUTTONUP && ColumnRightClick != null)
            {
                int x = (short)(m.LParam.ToInt32() & 0xFFFF);
                int left = 0;
                for (int i = 0; i < owner.Columns.Count; i++)
                {
                    left += owner.Columns[i].Width;
                    if (x < left)
                    {
                        ColumnRightClick(this, i);
                        break;
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Redraws the header.
        /// </summary>
        public void InvalidateHeader()
        {
            int height = owner.HeaderHeight > 0 ? owner.HeaderHeight : owner.Font.Height + 8;
            owner.Invalidate(new Rectangle(0, 0, owner.Width, height));
        }
    }

    /// <summary>
    /// What a header paint needs: the surface, the area to paint and the header height.
    /// </summary>
    public class HeaderDrawEventArgs : System.EventArgs
    {
        private readonly Graphics graphics;
        private readonly Rectangle bounds;
        private readonly int headerHeight;

        public HeaderDrawEventArgs(Graphics iGraphics, Rectangle iBounds, int iHeaderHeight)
        {
            graphics = iGraphics;
            bounds = iBounds;
            headerHeight = iHeaderHeight;
        }

        public Graphics Graphics
        {
            get { return graphics; }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        public int HeaderHeight
        {
            get { return headerHeight; }
        }
    }
}
