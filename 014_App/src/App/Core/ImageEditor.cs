using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using App.Logging;

namespace App.Core
{
    /// <summary>
    /// The picture editor of one picture: the crop view (CropSelectionPanel: the picture in its
    /// selection frame, dragged, zoomed and rotated) beside the miniature (PreviewPanel), the
    /// sizes the phone takes, and the export of the selection (and of its miniature) to the
    /// file the phone gets.
    /// </summary>
    public class ImageEditor : UserControl
    {
        private const int PreviewWidth = 140;

        private CropSelectionPanel cropPanel;
        private PreviewPanel previewPanel;
        private StatusStrip statusStrip;
        private string sourceFileName;
        private string exportFileName;
        private string exportExt;
        private int maxFileName;
        private bool fileNameAsSystem;
        private bool createPreview;
        private int exportFileSize;
        private bool doNotAdd;
        private int listViewIndex;

        /// <summary>
        /// The editor that will fill iParent (a panel or a tab page).
        /// </summary>
        public ImageEditor(Control iParent)
        {
            this.previewPanel = new PreviewPanel();
            this.previewPanel.Dock = DockStyle.Right;
            this.previewPanel.Width = PreviewWidth;
            this.cropPanel = new CropSelectionPanel(new MethodInvoker(this.UpdateStatus), this.previewPanel);
            this.cropPanel.MouseWheel += new MouseEventHandler(this.cropPanel.HandleMouseWheel);
            this.Controls.Add(this.cropPanel);
            this.Controls.Add(this.previewPanel);
            if (iParent != null)
            {
                this.Size = iParent.ClientSize;
            }
        }

        #region Settings

        public Size SelectionMaximum
        {
            get { return this.cropPanel.SetSelectionMaximum; }
            set { this.cropPanel.SetSelectionMaximum = value; }
        }

        public Size SelectionDefault
        {
            get { return this.cropPanel.SetSelectionDefault; }
            set { this.cropPanel.SetSelectionDefault = value; }
        }

        /// <summary>
        /// Size of the miniature the phone shows.
        /// </summary>
        public Size PreviewSize
        {
            get { return this.cropPanel.SetMiniatureSize; }
            set { this.cropPanel.SetMiniatureSize = value; }
        }

        public Color BackColorPreview
        {
            get { return this.cropPanel.BackPreview; }
            set
            {
                this.cropPanel.BackPreview = value;
                this.previewPanel.PreviewBackColor = value;
            }
        }

        public Color BackColorFrameWork
        {
            get { return this.cropPanel.BackFrameWork; }
            set { this.cropPanel.BackFrameWork = value; }
        }

        /// <summary>
        /// Longest file name the phone takes, extension included; 0 for no limit.
        /// </summary>
        public int MaxFileName
        {
            get { return this.maxFileName; }
            set { this.maxFileName = value; }
        }

        /// <summary>
        /// True when the phone takes only plain ASCII letters, digits, '_' and '-' in file names.
        /// </summary>
        public bool FileNameAsSystem
        {
            get { return this.fileNameAsSystem; }
            set { this.fileNameAsSystem = value; }
        }

        /// <summary>
        /// True when the miniature is exported beside the picture.
        /// </summary>
        public bool CreatePreview
        {
            get { return this.createPreview; }
            set { this.createPreview = value; }
        }

        /// <summary>
        /// Largest exported file, in bytes; 0 for no limit. A JPEG is saved at a lower quality
        /// until it fits.
        /// </summary>
        public int ExportFileSize
        {
            get { return this.exportFileSize; }
            set { this.exportFileSize = value; }
        }

        /// <summary>
        /// Extension (with its dot) of the exported file; it chooses the picture format.
        /// </summary>
        public string ExportExt
        {
            get { return this.exportExt; }
            set { this.exportExt = value; }
        }

        /// <summary>
        /// The exported file; its name is cut to MaxFileName and, with FileNameAsSystem, made of
        /// plain characters only.
        /// </summary>
        public string ExportFileName
        {
            get { return this.exportFileName; }
            set { this.exportFileName = this.PhoneFileName(value); }
        }

        /// <summary>
        /// The exported miniature: the picture's name followed by "_preview"; null when no
        /// miniature is exported.
        /// </summary>
        public string ExportPreviewFileName
        {
            get
            {
                if (!this.createPreview || this.exportFileName == null)
                {
                    return null;
                }
                return Path.Combine(Path.GetDirectoryName(this.exportFileName), Path.GetFileNameWithoutExtension(this.exportFileName) + "_preview" + Path.GetExtension(this.exportFileName));
            }
        }

        /// <summary>
        /// True when the user chose not to add this picture.
        /// </summary>
        public bool DoNotAdd
        {
            get { return this.doNotAdd; }
            set { this.doNotAdd = value; }
        }

        /// <summary>
        /// Index of the picture in the import list.
        /// </summary>
        public int ListViewIndex
        {
            get { return this.listViewIndex; }
            set { this.listViewIndex = value; }
        }

        #endregion

        #region State

        /// <summary>
        /// True once the picture was moved, zoomed, cut or rotated.
        /// </summary>
        public bool HasChanged
        {
            get { return this.cropPanel.ImageHasChanged; }
        }

        /// <summary>
        /// True when the exported file's name is not the name of the picture loaded.
        /// </summary>
        public bool FileRenamed
        {
            get
            {
                return this.sourceFileName != null && this.exportFileName != null
                    && string.Compare(Path.GetFileName(this.sourceFileName), Path.GetFileName(this.exportFileName), StringComparison.OrdinalIgnoreCase) != 0;
            }
        }

        #endregion

        /// <summary>
        /// Shows the editor's state (cursor, picture size, selection size, zoom) in iStatusStrip.
        /// </summary>
        public void SetStatusStrip(StatusStrip iStatusStrip)
        {
            this.statusStrip = iStatusStrip;
            this.UpdateStatus();
        }

        /// <summary>
        /// Loads the picture file iFileName.
        /// </summary>
        public bool LoadPicture(string iFileName)
        {
            this.sourceFileName = iFileName;
            bool loaded = false;
            try
            {
                loaded = this.cropPanel.LoadImage(iFileName, iFileName);
            }
            catch (Exception ex)
            {
                global::k.Logger.a("Picture not loaded: " + ex.Message);
            }
            this.cropPanel.ImageHasChanged = false;
            this.UpdateStatus();
            return loaded;
        }

        /// <summary>
        /// The mouse wheel of the window zooms the picture.
        /// </summary>
        public void HandleMouseWheel(object sender, MouseEventArgs e)
        {
            this.cropPanel.HandleMouseWheel(sender, e);
        }

        /// <summary>
        /// Keys of the window: the arrows move the picture (ten times further with Ctrl), + and -
        /// zoom it, R turns it a quarter clockwise (counter-clockwise with Shift).
        /// </summary>
        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    this.cropPanel.MoveCursor(CropSelectionPanel.ArrowDirection.Left, 1, e.Control);
                    break;
                case Keys.Right:
                    this.cropPanel.MoveCursor(CropSelectionPanel.ArrowDirection.Right, 1, e.Control);
                    break;
                case Keys.Up:
                    this.cropPanel.MoveCursor(CropSelectionPanel.ArrowDirection.Up, 1, e.Control);
                    break;
                case Keys.Down:
                    this.cropPanel.MoveCursor(CropSelectionPanel.ArrowDirection.Down, 1, e.Control);
                    break;
                case Keys.Add:
                case Keys.Oemplus:
                    this.cropPanel.ZoomIn();
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    this.cropPanel.ZoomOut();
                    break;
                case Keys.R:
                    if (e.Shift)
                    {
                        this.cropPanel.RotateCounterClockwise();
                    }
                    else
                    {
                        this.cropPanel.RotateClockwise();
                    }
                    break;
                default:
                    return;
            }
            this.UpdateStatus();
        }

        /// <summary>
        /// Writes the selection to ExportFileName in the format of ExportExt (and the miniature to
        /// ExportPreviewFileName). A failure is told; false then.
        /// </summary>
        public bool ExportSelection()
        {
            if (!this.cropPanel.ImageLoaded || this.exportFileName == null)
            {
                return false;
            }
            try
            {
                this.cropPanel.RefreshPreview(false);
                Image selection = this.cropPanel.GetSelectionWithOutFrame;
                if (selection == null)
                {
                    return false;
                }
                string ext = this.exportExt ?? Path.GetExtension(this.exportFileName);
                Save(selection, this.exportFileName, ext, this.exportFileSize);
                string previewFile = this.ExportPreviewFileName;
                if (previewFile != null)
                {
                    using (Image preview = this.cropPanel.GetSelectionPreview)
                    {
                        if (preview != null)
                        {
                            Save(preview, previewFile, ext, 0);
                        }
                    }
                }
                this.cropPanel.ImageHasChanged = false;
                return true;
            }
            catch (Exception ex)
            {
                new AppError(Localizer2.Localizer.Translate("LB_ERROR"), ex.Message).ShowDialog(this);
                return false;
            }
        }

        /// <summary>
        /// Saves iImage to iFile in the format of the extension iExt; a JPEG larger than iMaxSize
        /// bytes is saved again at a lower quality.
        /// </summary>
        private static void Save(Image iImage, string iFile, string iExt, int iMaxSize)
        {
            ImageFormat format = FormatOf(iExt);
            using (Bitmap flat = new Bitmap(iImage.Width, iImage.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(flat))
                {
                    g.Clear(Color.White);
                    g.DrawImage(iImage, 0, 0, iImage.Width, iImage.Height);
                }
                if (format.Guid != ImageFormat.Jpeg.Guid)
                {
                    flat.Save(iFile, format);
                    return;
                }
                ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                for (long quality = 90; ; quality -= 10)
                {
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                        flat.Save(iFile, codec, parameters);
                    }
                    if (iMaxSize <= 0 || quality <= 10 || new FileInfo(iFile).Length <= iMaxSize)
                    {
                        return;
                    }
                }
            }
        }

        private static ImageFormat FormatOf(string iExt)
        {
            switch ((iExt ?? "").ToLowerInvariant())
            {
                case ".png":
                    return ImageFormat.Png;
                case ".gif":
                    return ImageFormat.Gif;
                case ".bmp":
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// The file name the phone takes: plain characters only with FileNameAsSystem, and cut
        /// so that with its extension it holds MaxFileName characters at most.
        /// </summary>
        private string PhoneFileName(string iFileName)
        {
            if (iFileName == null)
            {
                return null;
            }
            string ext = Path.GetExtension(iFileName);
            string name = Path.GetFileNameWithoutExtension(iFileName);
            if (this.fileNameAsSystem)
            {
                StringBuilder plain = new StringBuilder();
                foreach (char c in name)
                {
                    plain.Append((c < 128 && (char.IsLetterOrDigit(c) || c == '_' || c == '-')) ? c : '_');
                }
                name = plain.ToString();
            }
            if (this.maxFileName > 0 && name.Length + ext.Length > this.maxFileName)
            {
                name = name.Substring(0, Math.Max(1, this.maxFileName - ext.Length));
            }
            return Path.Combine(Path.GetDirectoryName(iFileName) ?? "", name + ext);
        }

        /// <summary>
        /// Writes the cursor, the picture size, the selection size and the zoom in the status
        /// strip's first four fields.
        /// </summary>
        private void UpdateStatus()
        {
            if (this.statusStrip == null)
            {
                return;
            }
            string[] texts = new string[]
            {
                string.Format("{0}, {1}", this.cropPanel.CursorPosition.X, this.cropPanel.CursorPosition.Y),
                string.Format("{0}: {1} x {2}", Localizer2.Localizer.Translate("LB_PICTURE_SIZE"), this.cropPanel.ImageSize.Width, this.cropPanel.ImageSize.Height),
                string.Format("{0}: {1} x {2}", Localizer2.Localizer.Translate("LB_SELECTION_SIZE"), this.cropPanel.SelectionValue.Width, this.cropPanel.SelectionValue.Height),
                string.Format("{0}: {1}%", Localizer2.Localizer.Translate("LB_ZOOM"), this.cropPanel.ZoomValue)
            };
            for (int i = 0; i < texts.Length && i < this.statusStrip.Items.Count; i++)
            {
                this.statusStrip.Items[i].Text = texts[i];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.statusStrip = null;
            }
            base.Dispose(disposing);
        }
    }
}
