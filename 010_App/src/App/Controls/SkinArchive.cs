using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace App.Controls
{
    /// <summary>
    /// A skin file: the images of a skin and the nodes that describe its windows (form layouts,
    /// menus, skin information), read from one binary file. The file holds, in order: the file
    /// format version (Int32); the number of images (Int32) and each image as an ImageNode, whose
    /// name is the key that the nodes give and whose data is an image file (PNG, BMP, GIF...);
    /// then the number of nodes (Int32) and each node as ControlNode.ReadNode reads it.
    /// </summary>
    public class SkinArchive
    {
        private string filePath;
        private int fileFormatVersion;
        private Dictionary<string, ImageNode> images = new Dictionary<string, ImageNode>();
        private Dictionary<string, ControlNode> nodes = new Dictionary<string, ControlNode>();
        private Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Reads the table of images and all nodes; the images themselves are read when first
        /// asked for. A file that is not a skin file throws (InvalidDataException,
        /// EndOfStreamException).
        /// </summary>
        public SkinArchive(string iPath)
        {
            this.filePath = iPath;
            using (FileStream stream = new FileStream(iPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryReader reader = new BinaryReader(stream);
                this.fileFormatVersion = reader.ReadInt32();

                int count = ReadCount(reader);
                for (int i = 0; i < count; i++)
                {
                    ImageNode image = new ImageNode(reader, this.fileFormatVersion);
                    if (image.Offset > stream.Length)
                        throw new InvalidDataException("Image data past the end of the file: " + image.Name);
                    this.images[image.Name.ToUpper()] = image;
                }

                count = ReadCount(reader);
                for (int i = 0; i < count; i++)
                {
                    ControlNode node = ControlNode.ReadNode(reader, this.fileFormatVersion);
                    this.nodes[node.Key] = node;
                }
            }
        }

        private static int ReadCount(BinaryReader iReader)
        {
            int count = iReader.ReadInt32();
            if (count < 0)
                throw new InvalidDataException("Invalid count: " + count);
            return count;
        }

        /// <summary>
        /// The image of that name, read once and then kept; null when the skin has no such image.
        /// </summary>
        public Bitmap GetBitmap(string iName)
        {
            if (string.IsNullOrEmpty(iName))
                return null;

            string key = iName.ToUpper();
            Bitmap bitmap;
            if (this.bitmaps.TryGetValue(key, out bitmap))
                return bitmap;

            ImageNode image;
            if (this.images.TryGetValue(key, out image))
            {
                byte[] data = new byte[image.Size];
                using (FileStream stream = new FileStream(this.filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    stream.Position = image.Offset;
                    if (stream.Read(data, 0, data.Length) != data.Length)
                        throw new InvalidDataException("Image data cut short: " + image.Name);
                }
                // GDI+ reads the image from its stream for as long as it lives, so the stream is
                // kept with it.
                bitmap = new Bitmap(new MemoryStream(data));
            }
            this.bitmaps[key] = bitmap;
            return bitmap;
        }

        /// <summary>
        /// The same as GetBitmap.
        /// </summary>
        public Bitmap GetImage(string iName)
        {
            return this.GetBitmap(iName);
        }

        /// <summary>
        /// The shape of a part of an image: its pixels that are not fully transparent, with the
        /// part's top left corner at (0,0). Null when the skin has no such image.
        /// </summary>
        public Region GetRegion(string iName, Rectangle iArea)
        {
            Bitmap bitmap = this.GetBitmap(iName);
            if (bitmap == null)
                return null;

            iArea.Intersect(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            Region region = new Region(Rectangle.Empty);
            for (int y = 0; y < iArea.Height; y++)
            {
                // Each run of visible pixels on a line becomes one rectangle of the region
                int start = -1;
                for (int x = 0; x <= iArea.Width; x++)
                {
                    bool visible = x < iArea.Width && bitmap.GetPixel(iArea.X + x, iArea.Y + y).A != 0;
                    if (visible && start < 0)
                    {
                        start = x;
                    }
                    else if (!visible && start >= 0)
                    {
                        region.Union(new Rectangle(start, y, x - start, 1));
                        start = -1;
                    }
                }
            }
            return region;
        }

        /// <summary>
        /// The shape of a whole image (see GetRegion), which gives a window without per-pixel
        /// alpha the outline of its background.
        /// </summary>
        public Region GetImageRegion(string iName)
        {
            Bitmap bitmap = this.GetBitmap(iName);
            if (bitmap == null)
                return null;
            return this.GetRegion(iName, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        /// <summary>
        /// The layout of the window of that name (case ignored), or null.
        /// </summary>
        public LayoutNode FindLayout(string iName)
        {
            return this.FindNode(ControlNode.NodeTypeLayout, iName) as LayoutNode;
        }

        /// <summary>
        /// The menu of that name (case ignored), or null.
        /// </summary>
        public MenuNode FindMenu(string iName)
        {
            return this.FindNode(ControlNode.NodeTypeMenu, iName) as MenuNode;
        }

        private ControlNode FindNode(int iType, string iName)
        {
            ControlNode node;
            if (iName != null && this.nodes.TryGetValue(iType + ">" + iName.ToUpper(), out node))
                return node;
            return null;
        }
    }
}
