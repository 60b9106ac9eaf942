/*
 * Reads a window frame's definition from a binary skin stream after the common control fields.
 * These are the active and inactive images, layout rectangles, caption font, border sizes, three
 * colors and a style, plus two extra images on newer formats. Only the images, layout and caption
 * font get public getters; the rest stays protected for subclasses.
 */
using System.Text;
using System.Drawing;
using System.IO;

using System.Windows.Forms;


namespace App.Controls
{
    public class FrameNode : ControlNode
    {
        // Frame properties
        protected FrameImages ActiveFrameImages;      // Active frame definition
        protected FrameImages InactiveFrameImages;    // Inactive frame definition
        protected FrameLayout FrameLayoutData;        // Actual Bmp rects used for the window frame
        protected FontSpec CaptionFontSpec;           // Font used for the caption
        protected int BorderWidth;
        protected int BorderHeight;
        protected Color FirstColor;
        protected Color SecondColor;
        protected Color ThirdColor;
        protected FrameStyle Style;
        protected SkinImage VersionImage;
        protected SkinImage VersionImageAlt;


        public FrameNode(BinaryReader iBr, int iFileFormatVers)
            : base(iBr, iFileFormatVers)
        //---------
        {
            ActiveFrameImages = ReadFrameImages(iBr, iFileFormatVers);
            InactiveFrameImages = ReadFrameImages(iBr, iFileFormatVers);
            FrameLayoutData = ReadFrameLayout(iBr, iFileFormatVers);
            CaptionFontSpec = ReadFontSpec(iBr, iFileFormatVers);
            this.BorderWidth = iBr.ReadInt32();
            this.BorderHeight = iBr.ReadInt32();
            this.FirstColor = ReadColorInt(iBr);
            this.SecondColor = ReadColorInt(iBr);
            this.ThirdColor = ReadColorInt(iBr);
            Style = ReadStyle(iBr, iFileFormatVers);

            // Only newer file formats carry these images
            if (iFileFormatVers >= 273)
            {
                // For formats below 273 these two reads are skipped entirely, both fields keep
                // their default values, and the reader stays at the end of the style, which is
                // where subclass fields then start.
                VersionImage = ReadSkinImage(iBr, iFileFormatVers);
                VersionImageAlt = ReadSkinImage(iBr, iFileFormatVers);
            }
        }

        public FrameImages ActiveFrame { get { return ActiveFrameImages; } }
        public FrameImages InactiveFrame { get { return InactiveFrameImages; } }
        public FrameLayout FrameRects { get { return FrameLayoutData; } }
        public FontSpec CaptionFont { get { return CaptionFontSpec; } }
        /// <summary>
        /// Adds nothing to the base dump, so frame fields do not appear in the text output.
        /// </summary>
        public override string FormatNode(string iIndent)
        {
            StringBuilder aux = new StringBuilder();
            aux.Append(base.FormatNode(iIndent));
            return aux.ToString();
        }
    }
};
