using System.IO;
using System.Text;

namespace App.Controls
{
    /// <summary>
    /// The layout of a skinned window (node type 2): its background image, whose area gives the
    /// window's size, and its controls as children.
    /// </summary>
    public class LayoutNode : ControlNode
    {
        protected ImageSpec BackgroundImage;

        public LayoutNode(BinaryReader iBr, int iFileFormatVers)
            : base(iBr, iFileFormatVers)
        {
            BackgroundImage = ReadImageSpec(iBr, iFileFormatVers);
        }

        public ImageSpec Background
        {
            get { return BackgroundImage; }
        }

        public override string FormatNode(string iIndent)
        {
            StringBuilder aux = new StringBuilder();
            aux.Append(base.FormatNode(iIndent));
            aux.Append(iIndent + "m_Background:" + this.BackgroundImage.FileName + " " + this.BackgroundImage.Region + "\n");
            return aux.ToString();
        }
    }
}
