namespace Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Reads the colours of a skin file: a colour is an element with red, green, blue and alpha
    /// attributes (0-255, alpha 255 when missing); a colour table is an element whose children
    /// are such colours named after the ProfessionalColorTable members they replace.
    /// </summary>
    public class SkinFactory
    {
        /// <summary>
        /// The colour of an element; a value that is not a byte throws FormatException.
        /// </summary>
        public static Color CreateColor(XmlNode iNode)
        {
            byte alpha = 255, red = 0, green = 0, blue = 0;
            if (iNode.Attributes != null)
            {
                foreach (XmlAttribute attribute in iNode.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "red": red = Byte.Parse(attribute.Value); break;
                        case "green": green = Byte.Parse(attribute.Value); break;
                        case "blue": blue = Byte.Parse(attribute.Value); break;
                        case "alpha": alpha = Byte.Parse(attribute.Value); break;
                    }
                }
            }
            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// A colour table taking the colours the element names and the system's for the others.
        /// </summary>
        public static ProfessionalColorTable CreateColorTable(XmlNode iNode)
        {
            SkinColorTable table = new SkinColorTable();
            foreach (XmlNode child in iNode.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    table.Colors[child.Name] = CreateColor(child);
                }
            }
            return table;
        }

        /// <summary>
        /// Colour table of a skin.
        /// </summary>
        protected class SkinColorTable : ProfessionalColorTable
        {
            public readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);

            private Color Get(string iName, Color iDefault)
            {
                Color c;
                return Colors.TryGetValue(iName, out c) ? c : iDefault;
            }

            public override Color ButtonCheckedGradientBegin
            {
                get { return Get("ButtonCheckedGradientBegin", base.ButtonCheckedGradientBegin); }
            }

            public override Color ButtonCheckedGradientEnd
            {
                get { return Get("ButtonCheckedGradientEnd", base.ButtonCheckedGradientEnd); }
            }

            public override Color ButtonCheckedGradientMiddle
            {
                get { return Get("ButtonCheckedGradientMiddle", base.ButtonCheckedGradientMiddle); }
            }

            public override Color ButtonCheckedHighlight
            {
                get { return Get("ButtonCheckedHighlight", base.ButtonCheckedHighlight); }
            }

            public override Color ButtonCheckedHighlightBorder
            {
                get { return Get("ButtonCheckedHighlightBorder", base.ButtonCheckedHighlightBorder); }
            }

            public override Color ButtonPressedBorder
            {
                get { return Get("ButtonPressedBorder", base.ButtonPressedBorder); }
            }

            public override Color ButtonPressedGradientBegin
            {
                get { return Get("ButtonPressedGradientBegin", base.ButtonPressedGradientBegin); }
            }

            public override Color ButtonPressedGradientEnd
            {
                get { return Get("ButtonPressedGradientEnd", base.ButtonPressedGradientEnd); }
            }

            public override Color ButtonPressedGradientMiddle
            {
                get { return Get("ButtonPressedGradientMiddle", base.ButtonPressedGradientMiddle); }
            }

            public override Color ButtonPressedHighlight
            {
                get { return Get("ButtonPressedHighlight", base.ButtonPressedHighlight); }
            }

            public override Color ButtonPressedHighlightBorder
            {
                get { return Get("ButtonPressedHighlightBorder", base.ButtonPressedHighlightBorder); }
            }

            public override Color ButtonSelectedBorder
            {
                get { return Get("ButtonSelectedBorder", base.ButtonSelectedBorder); }
            }

            public override Color ButtonSelectedGradientBegin
            {
                get { return Get("ButtonSelectedGradientBegin", base.ButtonSelectedGradientBegin); }
            }

            public override Color ButtonSelectedGradientEnd
            {
                get { return Get("ButtonSelectedGradientEnd", base.ButtonSelectedGradientEnd); }
            }

            public override Color ButtonSelectedGradientMiddle
            {
                get { return Get("ButtonSelectedGradientMiddle", base.ButtonSelectedGradientMiddle); }
            }

            public override Color ButtonSelectedHighlight
            {
                get { return Get("ButtonSelectedHighlight", base.ButtonSelectedHighlight); }
            }

            public override Color ButtonSelectedHighlightBorder
            {
                get { return Get("ButtonSelectedHighlightBorder", base.ButtonSelectedHighlightBorder); }
            }

            public override Color CheckBackground
            {
                get { return Get("CheckBackground", base.CheckBackground); }
            }

            public override Color CheckPressedBackground
            {
                get { return Get("CheckPressedBackground", base.CheckPressedBackground); }
            }

            public override Color CheckSelectedBackground
            {
                get { return Get("CheckSelectedBackground", base.CheckSelectedBackground); }
            }

            public override Color GripDark
            {
                get { return Get("GripDark", base.GripDark); }
            }

            public override Color GripLight
            {
                get { return Get("GripLight", base.GripLight); }
            }

            public override Color ImageMarginGradientBegin
            {
                get { return Get("ImageMarginGradientBegin", base.ImageMarginGradientBegin); }
            }

            public override Color ImageMarginGradientEnd
            {
                get { return Get("ImageMarginGradientEnd", base.ImageMarginGradientEnd); }
            }

            public override Color ImageMarginGradientMiddle
            {
                get { return Get("ImageMarginGradientMiddle", base.ImageMarginGradientMiddle); }
            }

            public override Color ImageMarginRevealedGradientBegin
            {
                get { return Get("ImageMarginRevealedGradientBegin", base.ImageMarginRevealedGradientBegin); }
            }

            public override Color ImageMarginRevealedGradientEnd
            {
                get { return Get("ImageMarginRevealedGradientEnd", base.ImageMarginRevealedGradientEnd); }
            }

            public override Color ImageMarginRevealedGradientMiddle
            {
                get { return Get("ImageMarginRevealedGradientMiddle", base.ImageMarginRevealedGradientMiddle); }
            }

            public override Color MenuBorder
            {
                get { return Get("MenuBorder", base.MenuBorder); }
            }

            public override Color MenuItemBorder
            {
                get { return Get("MenuItemBorder", base.MenuItemBorder); }
            }

            public override Color MenuItemPressedGradientBegin
            {
                get { return Get("MenuItemPressedGradientBegin", base.MenuItemPressedGradientBegin); }
            }

            public override Color MenuItemPressedGradientEnd
            {
                get { return Get("MenuItemPressedGradientEnd", base.MenuItemPressedGradientEnd); }
            }

            public override Color MenuItemPressedGradientMiddle
            {
                get { return Get("MenuItemPressedGradientMiddle", base.MenuItemPressedGradientMiddle); }
            }

            public override Color MenuItemSelected
            {
                get { return Get("MenuItemSelected", base.MenuItemSelected); }
            }

            public override Color MenuItemSelectedGradientBegin
            {
                get { return Get("MenuItemSelectedGradientBegin", base.MenuItemSelectedGradientBegin); }
            }

            public override Color MenuItemSelectedGradientEnd
            {
                get { return Get("MenuItemSelectedGradientEnd", base.MenuItemSelectedGradientEnd); }
            }

            public override Color MenuStripGradientBegin
            {
                get { return Get("MenuStripGradientBegin", base.MenuStripGradientBegin); }
            }

            public override Color MenuStripGradientEnd
            {
                get { return Get("MenuStripGradientEnd", base.MenuStripGradientEnd); }
            }

            public override Color OverflowButtonGradientBegin
            {
                get { return Get("OverflowButtonGradientBegin", base.OverflowButtonGradientBegin); }
            }

            public override Color OverflowButtonGradientEnd
            {
                get { return Get("OverflowButtonGradientEnd", base.OverflowButtonGradientEnd); }
            }

            public override Color OverflowButtonGradientMiddle
            {
                get { return Get("OverflowButtonGradientMiddle", base.OverflowButtonGradientMiddle); }
            }

            public override Color RaftingContainerGradientBegin
            {
                get { return Get("RaftingContainerGradientBegin", base.RaftingContainerGradientBegin); }
            }

            public override Color RaftingContainerGradientEnd
            {
                get { return Get("RaftingContainerGradientEnd", base.RaftingContainerGradientEnd); }
            }

            public override Color SeparatorDark
            {
                get { return Get("SeparatorDark", base.SeparatorDark); }
            }

            public override Color SeparatorLight
            {
                get { return Get("SeparatorLight", base.SeparatorLight); }
            }

            public override Color StatusStripGradientBegin
            {
                get { return Get("StatusStripGradientBegin", base.StatusStripGradientBegin); }
            }

            public override Color StatusStripGradientEnd
            {
                get { return Get("StatusStripGradientEnd", base.StatusStripGradientEnd); }
            }

            public override Color ToolStripBorder
            {
                get { return Get("ToolStripBorder", base.ToolStripBorder); }
            }

            public override Color ToolStripContentPanelGradientBegin
            {
                get { return Get("ToolStripContentPanelGradientBegin", base.ToolStripContentPanelGradientBegin); }
            }

            public override Color ToolStripContentPanelGradientEnd
            {
                get { return Get("ToolStripContentPanelGradientEnd", base.ToolStripContentPanelGradientEnd); }
            }

            public override Color ToolStripDropDownBackground
            {
                get { return Get("ToolStripDropDownBackground", base.ToolStripDropDownBackground); }
            }

            public override Color ToolStripGradientBegin
            {
                get { return Get("ToolStripGradientBegin", base.ToolStripGradientBegin); }
            }

            public override Color ToolStripGradientEnd
            {
                get { return Get("ToolStripGradientEnd", base.ToolStripGradientEnd); }
            }

            public override Color ToolStripGradientMiddle
            {
                get { return Get("ToolStripGradientMiddle", base.ToolStripGradientMiddle); }
            }

            public override Color ToolStripPanelGradientBegin
            {
                get { return Get("ToolStripPanelGradientBegin", base.ToolStripPanelGradientBegin); }
            }

            public override Color ToolStripPanelGradientEnd
            {
                get { return Get("ToolStripPanelGradientEnd", base.ToolStripPanelGradientEnd); }
            }
        }
    }
}
