using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace App.Gallery
{
	public partial class PictureViewer
	{
        /// <summary>
        /// Shows the picture of the file iPath with its size, colours and camera fields; false when
        /// the file holds no picture. The picture is read from a copy, so the file stays free.
        /// </summary>
        public bool ShowPicture(string iPath)
        {
            ResetImage();
            try
            {
                tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(iPath));
                File.Copy(iPath, tempFile, true);
                using (Image source = Image.FromFile(tempFile))
                {
                    image = new Bitmap(source);
                    ShowColorFormat(source.PixelFormat);
                    UpdateExifTag(new MetadataCollection(source));
                }
            }
            catch (Exception)
            {
                ResetImage();
                return false;
            }
            currentFile = iPath;
            imageLoaded = true;
            ShowDimensions(image.Width, image.Height);
            ApplyInfoVisibility(true, true);
            OnImageSizeChanged();
            return true;
        }

        /// <summary>
        /// The picture is drawn again at the size of its box.
        /// </summary>
        private void OnImageSizeChanged()
        {
            this.pictureBox.Invalidate();
        }

        /// <summary>
        /// Draws the picture centred in its box, shrunk to fit and never enlarged.
        /// </summary>
        private void HandlePictureBoxPaint(object sender, PaintEventArgs e)
        {
            if (!imageLoaded || image == null)
            {
                return;
            }
            Rectangle area = this.pictureBox.ClientRectangle;
            double scale = Math.Min(1d, Math.Min((double)area.Width / image.Width, (double)area.Height / image.Height));
            int width = (int)(image.Width * scale);
            int height = (int)(image.Height * scale);
            Rectangle target = new Rectangle(area.Left + (area.Width - width) / 2, area.Top + (area.Height - height) / 2, width, height);
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.DrawImage(image, target);
        }
	}

    /// <summary>
    /// The camera fields (EXIF) of a picture: title, make, model, software and date.
    /// </summary>
    public class MetadataCollection
    {
        private const int TagImageDescription = 0x010E;
        private const int TagMake = 0x010F;
        private const int TagModel = 0x0110;
        private const int TagSoftware = 0x0131;
        private const int TagDateTime = 0x0132;

        private readonly System.Drawing.Imaging.PropertyItem[] items;

        public MetadataCollection(Image iImage)
            : this(iImage.PropertyItems)
        {
        }

        /// <summary>
        /// The fields of a picture's property items (none when iItems is null).
        /// </summary>
        public MetadataCollection(System.Drawing.Imaging.PropertyItem[] iItems)
        {
            items = iItems ?? new System.Drawing.Imaging.PropertyItem[0];
        }

        /// <summary>
        /// The picture's property items.
        /// </summary>
        public System.Collections.Generic.List<System.Drawing.Imaging.PropertyItem> PropertyItems()
        {
            return new System.Collections.Generic.List<System.Drawing.Imaging.PropertyItem>(items);
        }

        public string ImageTitle { get { return GetText(TagImageDescription); } }

        public string EquipmentManufacturer { get { return GetText(TagMake); } }

        public string EquipmentModel { get { return GetText(TagModel); } }

        public string SoftwareUsed { get { return GetText(TagSoftware); } }

        public string DateTime { get { return GetText(TagDateTime); } }

        /// <summary>
        /// The ASCII value of the tag, without its ending zero; empty when the picture lacks it.
        /// </summary>
        private string GetText(int iTag)
        {
            foreach (System.Drawing.Imaging.PropertyItem item in items)
            {
                if (item.Id == iTag)
                {
                    return System.Text.Encoding.ASCII.GetString(item.Value ?? new byte[0]).TrimEnd('\0').Trim();
                }
            }
            return "";
        }
    }
}
