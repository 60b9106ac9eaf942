/*
 * Shows a picture's file details and EXIF fields as label pairs inside two rounded panels,
 * coloured from the owning PhoneForm. Callers push values through write-only properties and Show
 * methods, then ApplyInfoVisibility hides rows and shortens the info panel to match. The held
 * image and any temporary file are released by ResetImage, which runs on clear, on hiding and on
 * dispose. Size and system colour changes trigger relayout, repaint and recolouring.
 */
using System;
using global::System.Windows.Forms;
using global::System.Drawing;
using global::System.Drawing.Drawing2D;
using System.IO;
using global::JaldeVel;

namespace App.Gallery
{
	public partial class PictureViewer : UserControl
	{
        #region Attibuts
        /// <summary>
        /// Source of every background colour in UpdateColors; it must not be null when the control
        /// is built.
        /// </summary>
        PhoneForm phone;
        /// <summary>
        /// Owned by this control: ResetImage disposes it, so a reference obtained from GetImage
        /// becomes unusable after a clear or hide.
        /// </summary>
        Image image;
        bool infosVisible;
        /// <summary>
        /// Design-time height of the info panel, used to restore it when the EXIF rows are shown
        /// again.
        /// </summary>
        int originalHeight;
        string currentFile;
        string tempFile = "";
        bool imageLoaded;
        #endregion
        #region Implementation

        #region Construction
        public PictureViewer(PhoneForm outphone)
        {
            phone = outphone;
            InitializeComponent();

            // Read before any ApplyInfoVisibility call can shrink the panel, so it captures the
            // designer height of 178.
            this.originalHeight = this.newGroupBox.Height;
            this.newGroupBox.OriginalSize = new Size(this.newGroupBox.Width, this.newGroupBox.Height);

            // Double buffering reduces flicker during the forced repaints in the resize handlers.
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            // Called after InitializeComponent because it sets colours on the designer-created
            // controls.
            UpdateColors();
        }
        #endregion

        #region Properties
        public Image GetImage
        {
            get
            {
                return image;
            }
        }
        #endregion

        #region Methodes Publiques

        public void ClearPicture()
        {
            ResetImage();
        }

        #region Picture infos

        #region File
        public string FileName
        {
            set
            {
                txtFileName.Text = value;
            }
        }

        public int FileSize
        {
            set
            {
                // Bytes are shown as kilobytes with two decimals in the current culture, e.g. 2560
                // gives 2.50 followed by the localized unit.
                this.txtFileSize.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:f2} " + GetLocalizedText("LB_KILOBYTE"), value / 1024d);
            }
        }

        public void ShowDimensions(int width, int height)
        {
            this.txtFileDimensions.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} x {1}", width, height);
        }

        public string FileType
        {
            set
            {
            }
        }

        public void ShowColorFormat(System.Drawing.Imaging.PixelFormat format)
        {
            string tmp = GetLocalizedText("LB_COLORS_UNKNOWN");

            // Five formats get localized names; any other, such as Format32bppArgb, shows the enum
            // member name as it stands.
            switch (format)
            {
                case (System.Drawing.Imaging.PixelFormat.Format1bppIndexed):
                    tmp = GetLocalizedText("LB_COLOR_1_INDEXED");
                    break;

                case (System.Drawing.Imaging.PixelFormat.Format4bppIndexed):
                    tmp = GetLocalizedText("LB_COLOR_4_INDEXED");
                    break;

                case (System.Drawing.Imaging.PixelFormat.Format8bppIndexed):
                    tmp = GetLocalizedText("LB_COLOR_8_INDEXED");
                    break;

                case (System.Drawing.Imaging.PixelFormat.Format24bppRgb):
                    tmp = GetLocalizedText("LB_COLOR_24_RGB");
                    break;

                case (System.Drawing.Imaging.PixelFormat.Format32bppRgb):
                    tmp = GetLocalizedText("LB_COLOR_32_RGB");
                    break;

                default:
                    tmp = format.ToString();
                    break;
            }

            this.txtColors.Text = tmp;
        }
        #endregion

        #region EXIF
        public string ImageTitle 
        {
            set
            {
                this.txtImageTitle.Text = value;
            }
        }

        public string Manufacturer
        {
            set
            {
                this.txtManufacturer.Text = value;
            }
        }

        public string Model
        {
            set
            {
                this.txtModel.Text = value;
            }
        }

        public string Software
        {
            set
            {
                this.txtSoftware.Text = value;
            }
        }

        public string DateTime
        {
            set
            {
                this.txtDate.Text = value;
            }
        }

        #endregion

        /// <summary>
        /// showProperties only matters when showInfos is true; when showInfos is false the EXIF
        /// rows keep whatever visibility they had before.
        /// </summary>
        public void ApplyInfoVisibility(bool showInfos, bool showProperties)
        {
            this.newGroupBoxPicture.Visible = showInfos;
            this.pictureBox.Visible = showInfos;

            this.labelDimensions.Visible = showInfos;
            this.txtFileDimensions.Visible = showInfos;

            this.labelFileColors.Visible = showInfos;
            this.txtColors.Visible = showInfos;

            if (showInfos == true)
            {
                this.labelImageTitle.Visible = showProperties;
                this.txtImageTitle.Visible = showProperties;

                this.labelManufacturer.Visible = showProperties;
                this.txtManufacturer.Visible = showProperties;

                this.labelModel.Visible = showProperties;
                this.txtModel.Visible = showProperties;

                this.labelSoftware.Visible = showProperties;
                this.txtSoftware.Visible = showProperties;

                this.labelDate.Visible = showProperties;
                this.txtDate.Visible = showProperties;

                if (showProperties == false)
                {
                    // Cuts the panel off at the EXIF title row; with the designer Top of 4 and
                    // labelImageTitle ending at 104, the height becomes 108.
                    this.newGroupBox.Height = this.newGroupBox.Top + this.labelImageTitle.Bottom;
                }
                else
                {
                    // Returns to the height recorded in the constructor, so all EXIF rows fit
                    // again.
                    this.newGroupBox.Height = this.originalHeight;
                }
            }
            else
            {
                // Keeps only the rows down to the dimensions label; with Top 4 and labelDimensions
                // ending at 72, the height becomes 76.
                this.newGroupBox.Height = this.newGroupBox.Top + this.labelDimensions.Bottom;
                infosVisible = false;
            }
        }
        #endregion

        #endregion

        #region Methodes privees
        /// <summary>
        /// Looks the key up in the shared localizer; used here for the size unit and the colour
        /// format names.
        /// </summary>
        static public string GetLocalizedText(string iId)
        {
            return global::App.Logging.Localizer2.Localizer.Translate(iId);
        }

        #region Evenements

        private void HandleVisibleChanged(object sender, EventArgs e)
        {
            // Hiding the viewer frees the image and deletes the temporary file, so the next
            // display starts empty.
            if (Visible == false)
            {
                ResetImage();
            }
        }

        /// <summary>
        /// Wired to the control's own SizeChanged; Invalidate followed by Update repaints each
        /// panel immediately instead of waiting for the next paint message.
        /// </summary>
        private void NewGroupBox_SizeChanged(object sender, EventArgs e)
        {
            OnImageSizeChanged();
            this.newGroupBoxPicture.Invalidate();
            this.newGroupBoxPicture.Update();
            this.pictureBox.Invalidate();
            this.pictureBox.Update();
            this.newGroupBox.Invalidate();
            this.newGroupBox.Update();
        }

        private void HandleSystemColorsChanged(object sender, EventArgs e)
        {
            UpdateColors();
        }

        /// <summary>
        /// Same forced repaint sequence as the size handler, but without the picture box.
        /// </summary>
        private void PictureViewerBoite_Resize(object sender, EventArgs e)
        {
            OnImageSizeChanged();
            this.newGroupBoxPicture.Invalidate();
            this.newGroupBoxPicture.Update();
            this.newGroupBox.Invalidate();
            this.newGroupBox.Update();
        }
        #endregion

        #region UI Builder

        #region General
        /// <summary>
        /// Can run repeatedly: the image is nulled after disposal and tempFile is cleared, so later
        /// calls find nothing left to release.
        /// </summary>
        private void ResetImage()
        {
            if (image != null)
            {
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
            }
            imageLoaded = false;
            // A failed delete, for example on a locked file, is swallowed so the reset still
            // completes and tempFile is still cleared.
            try
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
            catch (Exception)
            {
            }
            tempFile = "";
        }

        private void UpdateColors()
        {
            // Both rounded panels take the same three colours from the phone form; the labels
            // below get the group-box colour so they match the panel they sit on.
            this.newGroupBox.SetColors(phone.BackGroundGroupBox, phone.ShadowBackGroundGroupBox, phone.BackGroundPanels);
            this.newGroupBoxPicture.SetColors(phone.BackGroundGroupBox, phone.ShadowBackGroundGroupBox, phone.BackGroundPanels);

            this.BackColor = phone.BackGroundPanels;

            this.labelDimensions.BackColor = phone.BackGroundGroupBox;

            this.txtColors.BackColor = phone.BackGroundGroupBox;
            this.labelType.BackColor = phone.BackGroundGroupBox;

            this.labelFileColors.BackColor = phone.BackGroundGroupBox;

            this.labelName.BackColor = phone.BackGroundGroupBox;
            this.txtFileName.BackColor = phone.BackGroundGroupBox;
            this.txtFileType.BackColor = phone.BackGroundGroupBox;

            this.labelSize.BackColor = phone.BackGroundGroupBox;
            this.txtFileDimensions.BackColor = phone.BackGroundGroupBox;

            this.txtFileSize.BackColor = phone.BackGroundGroupBox;

            this.labelImageTitle.BackColor = phone.BackGroundGroupBox;
            this.txtImageTitle.BackColor = phone.BackGroundGroupBox;

            this.labelManufacturer.BackColor = phone.BackGroundGroupBox;
            this.txtManufacturer.BackColor = phone.BackGroundGroupBox;

            this.labelModel.BackColor = phone.BackGroundGroupBox;
            this.txtModel.BackColor = phone.BackGroundGroupBox;

            this.labelSoftware.BackColor = phone.BackGroundGroupBox;
            this.txtSoftware.BackColor = phone.BackGroundGroupBox;

            this.labelDate.BackColor = phone.BackGroundGroupBox;
            this.txtDate.BackColor = phone.BackGroundGroupBox;
        }

        /// <summary>
        /// A null metadata collection blanks all five EXIF fields, so values from a previous
        /// picture do not linger.
        /// </summary>
        private void UpdateExifTag(MetadataCollection pH)
        {
            if (pH != null)
            {
                this.ImageTitle = pH.ImageTitle;
                this.Manufacturer = pH.EquipmentManufacturer;
                this.Model = pH.EquipmentModel;
                this.Software = pH.SoftwareUsed;
                this.DateTime = pH.DateTime;
            }
            else
            {
                this.ImageTitle = "";
                this.Manufacturer = "";
                this.Model = "";
                this.Software = "";
                this.DateTime = "";
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, so the image and temporary file are released
            // on every dispose path.
            ResetImage();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Designer layout: file rows sit at y 11 to 75 and EXIF rows at 91 to 155, 16 pixels
        /// apart; the height cuts in ApplyInfoVisibility depend on these positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.newGroupBoxPicture = new RoundedPanel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.newGroupBox = new RoundedPanel();
            this.txtDate = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.txtSoftware = new System.Windows.Forms.Label();
            this.labelSoftware = new System.Windows.Forms.Label();
            this.txtModel = new System.Windows.Forms.Label();
            this.labelModel = new System.Windows.Forms.Label();
            this.txtManufacturer = new System.Windows.Forms.Label();
            this.labelManufacturer = new System.Windows.Forms.Label();
            this.txtImageTitle = new System.Windows.Forms.Label();
            this.labelImageTitle = new System.Windows.Forms.Label();
            this.labelDimensions = new System.Windows.Forms.Label();
            this.txtColors = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelFileColors = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.Label();
            this.txtFileType = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.txtFileDimensions = new System.Windows.Forms.Label();
            this.txtFileSize = new System.Windows.Forms.Label();
            this.newGroupBoxPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.newGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // newGroupBoxPicture
            // 
            this.newGroupBoxPicture.Controls.Add(this.pictureBox);
            this.newGroupBoxPicture.DefaultLocation = new System.Drawing.Point(0, 0);
            this.newGroupBoxPicture.Location = new System.Drawing.Point(12, 7);
            this.newGroupBoxPicture.Name = "newGroupBoxPicture";
            this.newGroupBoxPicture.OriginalSize = new System.Drawing.Size(0, 0);
            this.newGroupBoxPicture.Size = new System.Drawing.Size(106, 97);
            this.newGroupBoxPicture.TabIndex = 30;
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox.Location = new System.Drawing.Point(5, 5);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(92, 83);
            this.pictureBox.TabIndex = 21;
            this.pictureBox.TabStop = false;
            this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePictureBoxPaint);
            // 
            // newGroupBox
            // 
            this.newGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.newGroupBox.Controls.Add(this.txtDate);
            this.newGroupBox.Controls.Add(this.labelDate);
            this.newGroupBox.Controls.Add(this.txtSoftware);
            this.newGroupBox.Controls.Add(this.labelSoftware);
            this.newGroupBox.Controls.Add(this.txtModel);
            this.newGroupBox.Controls.Add(this.labelModel);
            this.newGroupBox.Controls.Add(this.txtManufacturer);
            this.newGroupBox.Controls.Add(this.labelManufacturer);
            this.newGroupBox.Controls.Add(this.txtImageTitle);
            this.newGroupBox.Controls.Add(this.labelImageTitle);
            this.newGroupBox.Controls.Add(this.labelDimensions);
            this.newGroupBox.Controls.Add(this.txtColors);
            this.newGroupBox.Controls.Add(this.labelType);
            this.newGroupBox.Controls.Add(this.labelFileColors);
            this.newGroupBox.Controls.Add(this.labelName);
            this.newGroupBox.Controls.Add(this.txtFileName);
            this.newGroupBox.Controls.Add(this.txtFileType);
            this.newGroupBox.Controls.Add(this.labelSize);
            this.newGroupBox.Controls.Add(this.txtFileDimensions);
            this.newGroupBox.Controls.Add(this.txtFileSize);
            this.newGroupBox.DefaultLocation = new System.Drawing.Point(0, 0);
            this.newGroupBox.Location = new System.Drawing.Point(161, 4);
            this.newGroupBox.Name = "newGroupBox";
            this.newGroupBox.OriginalSize = new System.Drawing.Size(0, 0);
            this.newGroupBox.Size = new System.Drawing.Size(320, 178);
            this.newGroupBox.TabIndex = 29;
            this.newGroupBox.Text = "newGroupBox1";
            // 
            // txtDate
            // 
            this.txtDate.Location = new System.Drawing.Point(140, 155);
            this.txtDate.Name = "txtDate";
            this.txtDate.Size = new System.Drawing.Size(172, 13);
            this.txtDate.TabIndex = 38;
            // 
            // labelDate
            // 
            this.labelDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDate.Location = new System.Drawing.Point(4, 155);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(131, 13);
            this.labelDate.TabIndex = 37;
            this.labelDate.Text = "_LB_DATE_PICTURE";
            this.labelDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSoftware
            // 
            this.txtSoftware.Location = new System.Drawing.Point(140, 139);
            this.txtSoftware.Name = "txtSoftware";
            this.txtSoftware.Size = new System.Drawing.Size(172, 13);
            this.txtSoftware.TabIndex = 36;
            // 
            // labelSoftware
            // 
            this.labelSoftware.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSoftware.Location = new System.Drawing.Point(4, 139);
            this.labelSoftware.Name = "labelSoftware";
            this.labelSoftware.Size = new System.Drawing.Size(131, 13);
            this.labelSoftware.TabIndex = 35;
            this.labelSoftware.Text = "_LB_SOFTWARE";
            this.labelSoftware.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtModel
            // 
            this.txtModel.Location = new System.Drawing.Point(140, 123);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(172, 13);
            this.txtModel.TabIndex = 34;
            // 
            // labelModel
            // 
            this.labelModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModel.Location = new System.Drawing.Point(4, 123);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new System.Drawing.Size(131, 13);
            this.labelModel.TabIndex = 33;
            this.labelModel.Text = "_LB_MODEL";
            this.labelModel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtManufacturer
            // 
            this.txtManufacturer.Location = new System.Drawing.Point(140, 107);
            this.txtManufacturer.Name = "txtManufacturer";
            this.txtManufacturer.Size = new System.Drawing.Size(172, 13);
            this.txtManufacturer.TabIndex = 32;
            // 
            // labelManufacturer
            // 
            this.labelManufacturer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelManufacturer.Location = new System.Drawing.Point(4, 107);
            this.labelManufacturer.Name = "labelManufacturer";
            this.labelManufacturer.Size = new System.Drawing.Size(131, 13);
            this.labelManufacturer.TabIndex = 31;
            this.labelManufacturer.Text = "_LB_MANUFACTURER";
            this.labelManufacturer.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtImageTitle
            // 
            this.txtImageTitle.Location = new System.Drawing.Point(140, 91);
            this.txtImageTitle.Name = "txtImageTitle";
            this.txtImageTitle.Size = new System.Drawing.Size(172, 13);
            this.txtImageTitle.TabIndex = 30;
            // 
            // labelImageTitle
            // 
            this.labelImageTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelImageTitle.Location = new System.Drawing.Point(4, 91);
            this.labelImageTitle.Name = "labelImageTitle";
            this.labelImageTitle.Size = new System.Drawing.Size(131, 13);
            this.labelImageTitle.TabIndex = 29;
            this.labelImageTitle.Text = "_LB_IMAGE_TITLE";
            this.labelImageTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelDimensions
            // 
            this.labelDimensions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDimensions.Location = new System.Drawing.Point(4, 59);
            this.labelDimensions.Name = "labelDimensions";
            this.labelDimensions.Size = new System.Drawing.Size(131, 13);
            this.labelDimensions.TabIndex = 16;
            this.labelDimensions.Text = "_LB_DIMENSIONS";
            this.labelDimensions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtColors
            // 
            this.txtColors.Location = new System.Drawing.Point(140, 75);
            this.txtColors.Name = "txtColors";
            this.txtColors.Size = new System.Drawing.Size(172, 13);
            this.txtColors.TabIndex = 28;
            // 
            // labelType
            // 
            this.labelType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelType.Location = new System.Drawing.Point(4, 43);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(131, 13);
            this.labelType.TabIndex = 18;
            this.labelType.Text = "_LB_FILETYPE";
            this.labelType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelFileColors
            // 
            this.labelFileColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFileColors.Location = new System.Drawing.Point(4, 75);
            this.labelFileColors.Name = "labelFileColors";
            this.labelFileColors.Size = new System.Drawing.Size(131, 13);
            this.labelFileColors.TabIndex = 27;
            this.labelFileColors.Text = "_LB_COLORS";
            this.labelFileColors.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelName
            // 
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(4, 11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(131, 13);
            this.labelName.TabIndex = 12;
            this.labelName.Text = "_LB_FILENAME";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(140, 11);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(172, 13);
            this.txtFileName.TabIndex = 21;
            // 
            // txtFileType
            // 
            this.txtFileType.Location = new System.Drawing.Point(140, 43);
            this.txtFileType.Name = "txtFileType";
            this.txtFileType.Size = new System.Drawing.Size(172, 13);
            this.txtFileType.TabIndex = 26;
            // 
            // labelSize
            // 
            this.labelSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSize.Location = new System.Drawing.Point(4, 27);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(131, 13);
            this.labelSize.TabIndex = 13;
            this.labelSize.Text = "_LB_FILESIZE";
            this.labelSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtFileDimensions
            // 
            this.txtFileDimensions.Location = new System.Drawing.Point(140, 59);
            this.txtFileDimensions.Name = "txtFileDimensions";
            this.txtFileDimensions.Size = new System.Drawing.Size(172, 13);
            this.txtFileDimensions.TabIndex = 25;
            // 
            // txtFileSize
            // 
            this.txtFileSize.Location = new System.Drawing.Point(140, 27);
            this.txtFileSize.Name = "txtFileSize";
            this.txtFileSize.Size = new System.Drawing.Size(172, 13);
            this.txtFileSize.TabIndex = 24;
            // 
            // PictureViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.newGroupBoxPicture);
            this.Controls.Add(this.newGroupBox);
            this.Name = "PictureViewer";
            this.Size = new System.Drawing.Size(486, 190);
            this.VisibleChanged += new System.EventHandler(this.HandleVisibleChanged);
            this.Resize += new System.EventHandler(this.PictureViewerBoite_Resize);
            this.SystemColorsChanged += new System.EventHandler(this.HandleSystemColorsChanged);
            this.SizeChanged += new System.EventHandler(this.NewGroupBox_SizeChanged);
            this.newGroupBoxPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.newGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Dispose checks this for null before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelDimensions;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.Label labelFileColors;
        private System.Windows.Forms.Label txtFileName;
        private System.Windows.Forms.Label txtFileSize;
        private System.Windows.Forms.Label txtFileDimensions;
        private System.Windows.Forms.Label txtFileType;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label txtColors;
        private RoundedPanel newGroupBox;
        private RoundedPanel newGroupBoxPicture;
        private System.Windows.Forms.Label txtImageTitle;
        private System.Windows.Forms.Label labelImageTitle;
        private System.Windows.Forms.Label txtModel;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label txtManufacturer;
        private System.Windows.Forms.Label labelManufacturer;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label txtSoftware;
        private System.Windows.Forms.Label labelSoftware;
        private System.Windows.Forms.Label txtDate;

        #endregion
    }
}
