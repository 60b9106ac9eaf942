using System.Windows.Forms;

namespace AdminTool
{
    /// <summary>
    /// The tool strip renderer of the current skin: drawn with the skin's colour table, and with
    /// the table for images when the skin asks for it.
    /// </summary>
    public class SkinRenderer : ToolStripProfessionalRenderer
    {
        protected bool useColorTableForImages;

        protected ProfessionalColorTable imageColorTable;

        public SkinRenderer(ProfessionalColorTable iColorTable)
            : base(iColorTable)
        {
        }

        /// <summary>
        /// Whether images are drawn with a colour table.
        /// </summary>
        public void SetUseColorTableForImages(bool iUseColorTableForImages)
        {
            useColorTableForImages = iUseColorTableForImages;
        }

        /// <summary>
        /// The colour table of the images.
        /// </summary>
        public void SetImageColorTable(ProfessionalColorTable iColorTable)
        {
            imageColorTable = iColorTable;
        }
    }
}
