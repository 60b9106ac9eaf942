using System.Drawing;
using System.Windows.Forms;

namespace Configuration
{
    public partial class SkinInfo
    {
        /// <summary>
        /// The colours of the left navigation bar (the phone explorer's calendar): its day group
        /// and its other parts, from the skin's colour table.
        /// </summary>
        public NavBarColors LeftNavBar
        {
            get
            {
                ProfessionalColorTable table = ColorTable ?? defaultColorTable;
                return new NavBarColors(
                    new GradientColors(table.ToolStripGradientBegin, table.ToolStripGradientBegin, table.ToolStripGradientMiddle, table.ToolStripGradientEnd),
                    new GradientColors(table.MenuStripGradientBegin, table.MenuStripGradientBegin, table.MenuStripGradientEnd, table.ToolStripGradientEnd));
            }
        }

        /// <summary>
        /// The colours of the up and down (scroll) buttons, from the skin's colour table.
        /// </summary>
        public GradientColors UpDownButton
        {
            get
            {
                ProfessionalColorTable table = ColorTable ?? defaultColorTable;
                return new GradientColors(table.ButtonSelectedHighlight, table.ButtonSelectedGradientBegin, table.ButtonSelectedGradientMiddle, table.ButtonSelectedGradientEnd);
            }
        }

        /// <summary>
        /// The colours of an expand button, from the skin's colour table.
        /// </summary>
        public GradientColors ExpandButton
        {
            get
            {
                ProfessionalColorTable table = ColorTable ?? defaultColorTable;
                return new GradientColors(table.ButtonPressedHighlight, table.ButtonPressedGradientBegin, table.ButtonPressedGradientMiddle, table.ButtonPressedGradientEnd);
            }
        }
    }

    /// <summary>
    /// The colours a skinned part is painted with: its back colour and the three stops of its
    /// gradient.
    /// </summary>
    public class GradientColors
    {
        public GradientColors(Color iBackColor, Color iGradientBegin, Color iGradientMiddle, Color iGradientEnd)
        {
            BackColor = iBackColor;
            GradientBegin = iGradientBegin;
            GradientMiddle = iGradientMiddle;
            GradientEnd = iGradientEnd;
        }

        public Color BackColor { get; private set; }
        public Color GradientBegin { get; private set; }
        public Color GradientMiddle { get; private set; }
        public Color GradientEnd { get; private set; }
    }

    /// <summary>
    /// The colours of a navigation bar: its day group and its other (generic) parts.
    /// </summary>
    public class NavBarColors
    {
        public NavBarColors(GradientColors iDayGroup, GradientColors iGeneric)
        {
            DayGroup = iDayGroup;
            Generic = iGeneric;
        }

        public GradientColors DayGroup { get; private set; }
        public GradientColors Generic { get; private set; }
    }
}
