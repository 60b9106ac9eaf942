namespace App.Gallery
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    internal partial class ProgressDialog
    {
        /// <summary>
        /// A file to import: where it is (GetPath()), the name it is shown under (GetShownName()) and will have on
        /// the phone (GetPhoneName()), and its kind as the phone takes it (GetKind(): 1 a picture, 3 an animated
        /// picture, 0 a file the phone does not take). ReadableCount() is 1 while the file can be read.
        /// </summary>
        public class ImportedFile
        {
            private readonly string shownName;
            private readonly int kind;
            private string path;

            public ImportedFile(string iPath, int iKind)
            {
                path = iPath;
                shownName = Path.GetFileName(iPath);
                kind = iKind;
            }

            public int ReadableCount()
            {
                return File.Exists(path) ? 1 : 0;
            }

            public string GetShownName()
            {
                return shownName;
            }

            public string GetPath()
            {
                return path;
            }

            public string GetPhoneName()
            {
                return Path.GetFileName(path);
            }

            public int GetKind()
            {
                return kind;
            }

            /// <summary>
            /// The file made from this one (the edited picture) is imported in its place.
            /// </summary>
            public void Replace(string iPath)
            {
                path = iPath;
            }

            public string KindName
            {
                get { return LocalizeText(kind == 0 ? "LB_FILE_NOT_SUPPORTED" : (kind == 3 ? "LB_ANIMATION" : "LB_PICTURE")); }
            }
        }

        /// <summary>
        /// The speed of a copy: the bytes copied and the time taken, shown as a rate.
        /// </summary>
        private class SpeedProgress : Label
        {
            private readonly Stopwatch watch = new Stopwatch();
            private long bytes;

            public long Bytes
            {
                get { return bytes; }
                set { bytes = value; }
            }

            public long Milliseconds
            {
                get { return watch.ElapsedMilliseconds; }
            }

            public Size GetCopyProgressSize()
            {
                watch.Reset();
                watch.Start();
                bytes = 0;
                return new Size(Parent != null ? Parent.ClientSize.Width - 2 * Left : Width, Height);
            }

            public void StopProgressSpeed()
            {
                watch.Stop();
            }

            public void UpdateProgressSpeed()
            {
                double seconds = Math.Max(0.001, watch.Elapsed.TotalSeconds);
                Text = string.Format("{0:0.0} KB/s", bytes / 1024d / seconds);
            }
        }

        private Button cmdCancel;
        private Button cmdPause;
        private SpeedProgress speedProgress;

        /// <summary>
        /// The progress of the files copied for iOwner.
        /// </summary>
        public ProgressDialog(MmsComposerForm iOwner)
        {
            this.fMelrarexApp = iOwner;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.picBox = new PictureBox();
            this.copyProgress = new ProgressBar();
            this.speedProgress = new SpeedProgress();
            this.cmdCancel = new Button();
            this.cmdPause = new Button();
            this.statusStrip = new StatusStrip();
            this.statusLabelSize = new ToolStripStatusLabel();
            this.statusLabelTime = new ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            this.picBox.Location = new Point(100, 8);
            this.picBox.Name = "picBox";
            this.picBox.Size = new Size(120, 40);
            this.copyProgress.Location = new Point(12, 60);
            this.copyProgress.Name = "copyProgress";
            this.copyProgress.Size = new Size(296, 16);
            this.speedProgress.Location = new Point(12, 80);
            this.speedProgress.Name = "speedProgress";
            this.speedProgress.Size = new Size(296, 16);
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(70, 104);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.Text = "_LB_CANCEL";
            this.cmdPause.Location = new Point(170, 104);
            this.cmdPause.Name = "cmdPause";
            this.cmdPause.Size = new Size(75, 23);
            this.cmdPause.Text = "_LB_PAUSE";
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabelSize, this.statusLabelTime });
            this.statusStrip.Name = "statusStrip";
            this.statusLabelSize.Name = "statusLabelSize";
            this.statusLabelTime.Name = "statusLabelTime";
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(320, 160);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.copyProgress);
            this.Controls.Add(this.speedProgress);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPause);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_COPYING";
            this.Load += new EventHandler(this.OnLoadForm);
            this.Activated += new EventHandler(this.OnActivate);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.Resize += new EventHandler(this.OnResize);
            this.statusStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lays the logo and the buttons out again on the form's width.
        /// </summary>
        private void RefreshLayout()
        {
            OnResize(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Shows the size copied and the time taken.
        /// </summary>
        private void RefreshStatus()
        {
            Update(speedProgress.Bytes, speedProgress.Milliseconds);
        }
    }
}
