/*
 * Progress window that paints its own background and shows size and time in the status strip.
 * Loading localizes the controls, strips "..." from the title and runs OnResize once. Every resize
 * rebuilds the background bitmap, with the big logo at the top and a tiled strip of the small logo
 * just above the status strip, and recenters the picture box and buttons. OnActivate raises
 * firstStart, and the next paint consumes it to run RefreshLayout once per activation. Update
 * turns byte and millisecond counts into localized KB and seconds text.
 */
namespace App.Gallery
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Localization;
    using App.Logging;

    internal partial class ProgressDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.ProgressBar copyProgress;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelSize;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelTime;
        private MmsComposerForm fMelrarexApp;
        private System.ComponentModel.Container components;
        /// <summary>
        /// When this is null, RefreshBack leaves the form with no background image, and
        /// picSmallLogo is never read.
        /// </summary>
        private Image picBigLogo;
        private Image picSmallLogo;
        private bool firstStart;

        // ==========================================================================
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ==========================================================================
        private void OnLoadForm(object sender, System.EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            // Removes every "..." from the localized caption, so "Copying..." becomes "Copying".
            this.Text = this.Text.Replace("...", "");

            // Called directly so the background and the button positions exist before the form is
            // first painted.
            OnResize(this, new System.EventArgs());
        }

        // ==========================================================================
        private void OnActivate(object sender, System.EventArgs e)
        {
            firstStart = true;
        }

        // ==========================================================================
        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (firstStart)
            {
                // The flag is cleared before RefreshLayout, so a repaint caused by the layout
                // change does not run it again.
                firstStart = false;
                RefreshLayout();
            }
        }

        // ==========================================================================
        private void OnResize(object sender, System.EventArgs e)
        {
            RefreshBack();
            // Centered on the outer Width, which includes the border, then moved 3 px left.
            picBox.Left = (this.Width - picBox.Width) / 2 - 3;

            // The buttons sit around the client midpoint with a 20 px gap between them. With a
            // client width of 400 and a Cancel width of 75, Cancel.Left is 115 and Pause.Left is
            // 210.
            int x = ClientSize.Width / 2;
            cmdCancel.Left = x - (cmdCancel.Width + 10);
            cmdPause.Left = x + 10;
        }

        // ==========================================================================
        private void OnProgressSpeedStart(object sender, EventArgs e)
        {
            speedProgress.Size = speedProgress.GetCopyProgressSize();
        }

        // ==========================================================================
        private void OnProgressSpeedStop(object sender, EventArgs e)
        {
            speedProgress.StopProgressSpeed();
        }

        // ==========================================================================
        private void OnUpdateProgress(object sender, EventArgs e)
        {
            speedProgress.UpdateProgressSpeed();
            RefreshStatus();
            cmdPause.Enabled = false;
        }

        // ==========================================================================
        private void RefreshBack()
        {
            // The old bitmap is disposed and the property set to null first, so a missing big logo
            // leaves no reference to a disposed image.
            if (this.BackgroundImage != null)
                this.BackgroundImage.Dispose();
            this.BackgroundImage = null;

            if (picBigLogo != null)
            {
                // The bitmap is the size of the client area, which is why every resize must
                // rebuild it.
                this.BackgroundImage = new Bitmap(
                    ClientSize.Width,
                    ClientSize.Height);
                if (this.BackgroundImage != null)
                {
                    // Draw Big Melrarex logo
                    Graphics gBack = Graphics.FromImage(
                        this.BackgroundImage);
                    if (gBack != null)
                    {
                        // The big logo is centered horizontally at the top. The source rectangle
                        // crops it to copyProgress.Top - 10 pixels tall, so it ends 10 px above
                        // the progress bar.
                        gBack.DrawImage(
                            picBigLogo,
                            (this.BackgroundImage.Width - picBigLogo.Width) / 2,
                            0,
                            new Rectangle(0, 0, picBigLogo.Width, copyProgress.Top - 10),
                            GraphicsUnit.Pixel);

                        // Draw Small Melrarex logo
                        Bitmap
                            bmpWorking = new Bitmap(
                            this.BackgroundImage.Width,
                            picSmallLogo.Height);

                        // Draw on Working Graphic object
                        Graphics
                            gWorking = Graphics.FromImage(bmpWorking);
                        if (gWorking != null)
                        {
                            // First fill the Working Image with a small logo 
                            // tile brush
                            TextureBrush
                                tbSmall = new TextureBrush(
                                picSmallLogo,
                                new Rectangle(
                                0,
                                0,
                                picSmallLogo.Width,
                                picSmallLogo.Height));
                            tbSmall.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
                            gWorking.FillRectangle(
                                tbSmall,
                                new Rectangle(
                                0,
                                0,
                                this.BackgroundImage.Width,
                                bmpWorking.Height));

                            // The strip's top is the background height minus the strip and status
                            // strip heights, so it sits just above the status strip. A height of
                            // 200, a strip of 20 and a status strip of 22 give y = 158.
                            gBack.DrawImage(
                                bmpWorking,
                                new Rectangle(
                                0,
                                this.BackgroundImage.Height - (bmpWorking.Height + statusStrip.Height),
                                bmpWorking.Width,
                                bmpWorking.Height),
                                new Rectangle(
                                0,
                                0,
                                bmpWorking.Width,
                                bmpWorking.Height),
                                GraphicsUnit.Pixel);

                            gWorking.Dispose();
                            bmpWorking.Dispose();
                        }
                    }
                }
            }
        }

        // ==========================================================================
        private void Update(
            long fileSize,
            long maxTime)
        {
            // Formatting follows the current thread culture, so the decimal separator matches the
            // user's settings.
            System.Globalization.CultureInfo culture =
                System.Threading.Thread.CurrentThread.CurrentCulture;

            // When the localizer returns null for the template, the label keeps its previous text.
            // The value is bytes divided by 1024, so 3072 gives 3.
            string str = LocalizeText("LB_SIZE_KB");
            if (str != null)
                statusLabelSize.Text = string.Format(
                    culture,
                    str,
                    (double)fileSize / 1024d);

            // maxTime is divided by 1000 before it goes into the seconds template, so 1500 gives
            // 1.5.
            double typ = (double)maxTime / 1000d;
            str = LocalizeText("LB_TIME_SEC");
            if (str != null)
                statusLabelTime.Text = string.Format(
                    culture,
                    str,
                    typ);
        }

        // ==========================================================================
        public static string LocalizeText(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }
    }
}
