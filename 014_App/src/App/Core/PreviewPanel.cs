/*
 * Shows a small preview bitmap over an optional background picture. PreviewImage is a 96x128
 * bitmap cleared to black at construction; other code draws into it and calls RedrawPreview, which
 * paints it straight onto the window, while normal repaints draw it through the Paint handler. On
 * resize the background is rebuilt from MobileImage, and the preview bitmap is centred again
 * horizontally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace App.Core
{
    public class PreviewPanel : Control
    {
        private readonly int xPosition = 10;

        private System.Drawing.Image imgHand;
        private Bitmap originalImage;
        private Rectangle imagerect;

        private System.ComponentModel.IContainer components;

        public PreviewPanel()
        {
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
            Enabled = true;
            Visible = true;

            // Preview area at (20, 60) sized 96x128; drawing uses only its position, and its size
            // sets the bitmap created next.
            this.imagerect = new Rectangle(20, this.xPosition + 50, 96, 128);

            this.originalImage = new Bitmap(this.imagerect.Width, this.imagerect.Height);

            this.ClearPreview(false);

            Resize += new EventHandler(resizer);
            Paint += new PaintEventHandler(this.drawImage);
        }

        private void drawImage(object sender, PaintEventArgs e)
        {
            // Drawn at native size at the rectangle's top-left, so a replacement PreviewImage of
            // another size is not scaled.
            if (this.originalImage != null)
            {                
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                e.Graphics.DrawImage(this.originalImage, this.imagerect.Left, this.imagerect.Top);
            }
        }
        
        private void resizer(object sender, EventArgs e)
        {
            ImageComposition();
            // Centres the bitmap horizontally, e.g. client width 300 and bitmap width 96 give X =
            // 102; a client narrower than the bitmap gives a negative X.
            imagerect.X = 
                (this.ClientSize.Width - originalImage.Width) / 2;
        }

        public Color PreviewBackColor
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        }

        public Image MobileImage
        {
            get { return this.imgHand; }
            set { this.imgHand = value; }
        }

        public Bitmap PreviewImage
        {
            get { return this.originalImage; }
            set { this.originalImage = value; }
        }

        private void ImageComposition()
        {
            // The old background bitmap is disposed before it is replaced; with no MobileImage or
            // an empty client area the background stays cleared.
            if (BackgroundImage != null)
            {
                BackgroundImage.Dispose();
            }

            BackgroundImage = null;

            if (this.imgHand != null && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                BackgroundImage = new Bitmap(ClientSize.Width, ClientSize.Height);

                if (BackgroundImage != null)
                {
                    Graphics g = Graphics.FromImage(BackgroundImage);
                    if (g != null)
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBilinear;

                        // Copies the whole MobileImage at its own size, centred horizontally and
                        // xPosition pixels from the top.
                        g.DrawImage(this.imgHand,
                            (BackgroundImage.Width - imgHand.Width) / 2,
                            this.xPosition, new Rectangle(0, 0, imgHand.Width, imgHand.Height), GraphicsUnit.Pixel);
                    }
                }
            }
        }

        public void RedrawPreview() {
            if (this.originalImage != null)
            {
                Graphics formGraph =
                    Graphics.FromHwnd(this.Handle);

                if (formGraph != null)
                {
                    formGraph.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    formGraph.DrawImage(this.originalImage, this.imagerect.Left, this.imagerect.Top);
                    formGraph.Dispose();
                }
            }
        }

        public void ClearPreview(bool updateNow)
        {
            if (this.originalImage != null)
            {                
                // Fills the bitmap black; with updateNow it is also painted to the window at once.
                Graphics imgGraph = Graphics.FromImage(this.originalImage);
                if (imgGraph != null)
                {
                    imgGraph.FillRectangle(
                        new SolidBrush(Color.Black),
                        new Rectangle(
                        0, 0,
                        originalImage.Width,
                        originalImage.Height));

                    imgGraph.Dispose();
                }

                if (updateNow) {
                    this.RedrawPreview();
                }
            }
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
