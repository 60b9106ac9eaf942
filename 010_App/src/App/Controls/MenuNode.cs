/*
 * Reads a menu's look from a binary skin stream, continuing after all frame fields. These are
 * styles for normal, grayed and active items, back and fore colors, separator and active images,
 * and popup and check image specs. The values are exposed only through getters, and the colors
 * have none here.
 */
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;


namespace App.Controls
{
    public class MenuNode : FrameNode
    {
        // PopUp image info
        protected FrameStyle NormalMenuStyle;
        protected FrameStyle GrayedMenuStyle;
        protected FrameStyle ActiveMenuStyle;
        protected Color MenuBackColor;
        protected Color MenuForeColor;
        protected SkinImage SeparatorImageData;
        protected SkinImage ActiveImageData;
        protected ImageSpec PopupImageSpec;
        protected ImageSpec CheckImageSpec;


        /// <summary>
        /// Because the base FrameNode reads its two version images only for formats 273 and up,
        /// where these menu fields start in the stream depends on the file format version.
        /// </summary>
        public MenuNode(BinaryReader iBr, int iFileFormatVers)
            : base(iBr, iFileFormatVers)
        //-----------
        {
            this.NormalMenuStyle = ReadStyle(iBr, iFileFormatVers);
            this.GrayedMenuStyle = ReadStyle(iBr, iFileFormatVers);
            this.ActiveMenuStyle = ReadStyle(iBr, iFileFormatVers);
            this.MenuBackColor = ReadColorInt(iBr);
            this.MenuForeColor = ReadColorInt(iBr);
            SeparatorImageData = ReadSkinImage(iBr, iFileFormatVers);
            ActiveImageData = ReadSkinImage(iBr, iFileFormatVers);
            PopupImageSpec = ReadImageSpec(iBr, iFileFormatVers);
            CheckImageSpec = ReadImageSpec(iBr, iFileFormatVers);
        }

        public ImageSpec PopupImage { get { return PopupImageSpec; } }
        public ImageSpec CheckImage { get { return CheckImageSpec; } }
        public SkinImage ActiveImage { get { return ActiveImageData; } }
        public SkinImage SeparatorImage { get { return SeparatorImageData; } }
        public FrameStyle NormalStyle { get { return NormalMenuStyle; } }
        public FrameStyle GrayedStyle { get { return GrayedMenuStyle; } }
        public FrameStyle ActiveStyle { get { return ActiveMenuStyle; } }
                    
        /// <summary>
        /// Returns exactly the frame dump; no menu fields are added.
        /// </summary>
        public override string FormatNode(string iIndent)
        {
            StringBuilder aux = new StringBuilder();
            aux.Append(base.FormatNode(iIndent));

            return aux.ToString();
        }
    }
};
