/*
 * Draws a list-like control on whatever Graphics PaintControl receives, in host form coordinates.
 * It draws a sample line and text, a caption, then five item rows, each with a small state image
 * and a line of text. OnPaint is empty, so ordinary window painting shows nothing; the content
 * appears only through PaintControl, for example from Redraw. Capacity sets how many rows the
 * height is divided into.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace App.Controls
{
    public class SkinnedListBox : SkinnedControl
    {
        public SkinnedListBox(SkinArchive iFile, ButtonNode iData, SkinForm iForm) : 
            base (iFile, iData, iForm)
        {
            ItemView = new ListView();
            SlotCount = 1;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
        }

        protected System.Windows.Forms.ListView ItemView;
        
        public override void PaintControl(Graphics iGraphics)
        {            
            DrawSample(iGraphics);
            DrawCaption(iGraphics);
            DrawItem(iGraphics, 0);
            DrawItem(iGraphics, 1);
            DrawItem(iGraphics, 2);
            DrawItem(iGraphics, 3);
            DrawItem(iGraphics, 4);
        }
        
        private void DrawItem(Graphics g , Int32 index)
        {
            Int32 logoSize = 12;
            Int32 focusIndicatorSize = logoSize;
            Int32 spaceBetweenLogoAndText = 4;
            // Text rows step by itemHeight, but icon rows step by logoSize (12 px), so they line
            // up only when this quotient is 12, e.g. a height of 60 with SlotCount 5. A SlotCount
            // of 0 makes this division throw DivideByZeroException.
            Int32 itemHeight = Bounds.Height / SlotCount;
            Int32 itemWidth = Bounds.Width;

            Rectangle r1 = new Rectangle(Bounds.X + 3, Bounds.Y + logoSize * index, logoSize, focusIndicatorSize);
            DefaultImage.Draw(g,r1);
            Point point = new Point(Bounds.X + 3+ focusIndicatorSize + spaceBetweenLogoAndText, Bounds.Y+(itemHeight*index));
            g.DrawString("01 23 456 789", new Font("Arial", 10), Brushes.Blue, point);
        }
        
        private void DrawSample (Graphics iGraphics)
        {     
        Graphics g = Graphics.FromHwnd(ItemView.Handle);
        Graphics g1 = iGraphics;
        g1.DrawString("This is a diagonal line drawn on the control", new Font("Arial", 10), System.Drawing.Brushes.Blue, new Point(30, 30));
        // The line runs corner to corner across the skin rectangle, not the current Bounds.
        g1.DrawLine(System.Drawing.Pens.Red, Data.Rect.Left, Data.Rect.Top, Data.Rect.Right, Data.Rect.Bottom);             
        }

        private void DrawCaption (Graphics iGraphics)
        {
            
            String text = "Ess";
            // Font and Bounds are reset from the skin on every paint, undoing any runtime change
            // to them.
            this.Font = Data.Font;
            this.Bounds = Data.Rect;
            Int32 leftOffset = 0;
            Int32 rightOffset = 0;
            Int32 topOffset = 0;   
            Int32 bottomOffset = 0;
            StringFormat sf = new StringFormat();
            SolidBrush backBrush = null;
            SizeF sz = iGraphics.MeasureString(text , this.Font , Int32.MaxValue);
            RectangleF rec;
            rec = new RectangleF(Bounds.Left + leftOffset , Bounds.Top + topOffset ,Bounds.Width - (leftOffset + rightOffset) , sz.Height - ( topOffset + bottomOffset));
            iGraphics.DrawString(text , Font , (backBrush == null ? Brushes.Black : backBrush ) , rec , sf);           
        }               
        
        protected Int32 SlotCount;
        public Int32 Capacity
        {
            get { return SlotCount; }
            set {
                    SlotCount = value;
                    // Invalidate queues a normal paint, which OnPaint ignores; the new row count
                    // shows the next time PaintControl runs.
                    this.Invalidate(); 
                }
        }
        
    }
}
