/*
 * Supplies ToolStrip colours by forwarding every overridden Color getter to an inner
 * ProfessionalColorTable held in baseTable, so a renderer given this table paints with the stock
 * professional colours. The constructor calls Reset to create that inner table, and later calls to
 * Reset swap in a new instance. Because each getter reads baseTable on every call and nothing is
 * cached here, reads made after a Reset return the new instance's values without rebuilding
 * whatever holds this table.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Configuration
{
    /// <summary>
    /// Classe de couleur par system
    /// </summary>
    public class DefaultColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Inner table that answers each override below; Reset is the only place it is assigned.
        /// </summary>
        private ProfessionalColorTable baseTable;

        public DefaultColorTable()
        {
            // Reset is the only assignment of baseTable, so the constructor relies on it to set
            // the field before the getters are used.
            Reset();
        }

        public void Reset()
        {
            // The old instance is discarded and nothing is copied from it. Colour properties this
            // class does not override are answered by its own base part, which Reset leaves
            // untouched.
            baseTable = new ProfessionalColorTable();
        }

        /// <summary>
        /// Checked-button colours: each getter returns baseTable's value at the moment of the call,
        /// so two reads separated by a Reset can come from different instances.
        /// </summary>
        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                return baseTable.ButtonCheckedGradientBegin;
            }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                return baseTable.ButtonCheckedGradientEnd;
            }
        }

        public override Color ButtonCheckedGradientMiddle
        {
            get
            {
                return baseTable.ButtonCheckedGradientMiddle;
            }
        }

        public override Color ButtonCheckedHighlight
        {
            get
            {
                return baseTable.ButtonCheckedHighlight;
            }
        }

        public override Color ButtonCheckedHighlightBorder
        {
            get
            {
                return baseTable.ButtonCheckedHighlightBorder;
            }
        }

        /// <summary>
        /// Pressed-button colours follow the same pass-through rule; overriding only one of the
        /// Begin, Middle and End getters would make the pressed gradient mix sources.
        /// </summary>
        public override Color ButtonPressedBorder
        {
            get
            {
                return baseTable.ButtonPressedBorder;
            }
        }

        public override Color ButtonPressedGradientBegin
        {
            get
            {
                return baseTable.ButtonPressedGradientBegin;
            }
        }

        public override Color ButtonPressedGradientEnd
        {
            get
            {
                return baseTable.ButtonPressedGradientEnd;
            }
        }

        public override Color ButtonPressedGradientMiddle
        {
            get
            {
                return baseTable.ButtonPressedGradientMiddle;
            }
        }

        public override Color ButtonPressedHighlight
        {
            get
            {
                return baseTable.ButtonPressedHighlight;
            }
        }

        public override Color ButtonPressedHighlightBorder
        {
            get
            {
                return baseTable.ButtonPressedHighlightBorder;
            }
        }

        /// <summary>
        /// Selected-button colours, through ButtonSelectedHighlightBorder, each read the matching
        /// property of baseTable and derive nothing from one another.
        /// </summary>
        public override Color ButtonSelectedBorder
        {
            get
            {
                return baseTable.ButtonSelectedBorder;
            }
        }

        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return baseTable.ButtonSelectedGradientBegin;
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return baseTable.ButtonSelectedGradientEnd;
            }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return baseTable.ButtonSelectedGradientMiddle;
            }
        }

        public override Color ButtonSelectedHighlight
        {
            get
            {
                return baseTable.ButtonSelectedHighlight;
            }
        }

        public override Color ButtonSelectedHighlightBorder
        {
            get
            {
                return baseTable.ButtonSelectedHighlightBorder;
            }
        }

        /// <summary>
        /// Check backgrounds for checked, pressed and selected states are forwarded one to one,
        /// with no fallback between them.
        /// </summary>
        public override Color CheckBackground
        {
            get
            {
                return baseTable.CheckBackground;
            }
        }

        public override Color CheckPressedBackground
        {
            get
            {
                return baseTable.CheckPressedBackground;
            }
        }

        public override Color CheckSelectedBackground
        {
            get
            {
                return baseTable.CheckSelectedBackground;
            }
        }

        /// <summary>
        /// GripDark and GripLight are read independently; neither is computed from the other.
        /// </summary>
        public override Color GripDark
        {
            get
            {
                return baseTable.GripDark;
            }
        }

        public override Color GripLight
        {
            get
            {
                return baseTable.GripLight;
            }
        }

        /// <summary>
        /// The three ImageMargin getters and the three Revealed ones after them each return their
        /// own baseTable property.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return baseTable.ImageMarginGradientBegin;
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return baseTable.ImageMarginGradientEnd;
            }
        }

        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return baseTable.ImageMarginGradientMiddle;
            }
        }

        public override Color ImageMarginRevealedGradientBegin
        {
            get
            {
                return baseTable.ImageMarginRevealedGradientBegin;
            }
        }

        public override Color ImageMarginRevealedGradientEnd
        {
            get
            {
                return baseTable.ImageMarginRevealedGradientEnd;
            }
        }

        public override Color ImageMarginRevealedGradientMiddle
        {
            get
            {
                return baseTable.ImageMarginRevealedGradientMiddle;
            }
        }

        /// <summary>
        /// Menu border and item colours are forwarded unchanged, like the rest of the table.
        /// </summary>
        public override Color MenuBorder
        {
            get
            {
                return baseTable.MenuBorder;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return baseTable.MenuItemBorder;
            }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return baseTable.MenuItemPressedGradientBegin;
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return baseTable.MenuItemPressedGradientEnd;
            }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return baseTable.MenuItemPressedGradientMiddle;
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                return baseTable.MenuItemSelected;
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return baseTable.MenuItemSelectedGradientBegin;
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return baseTable.MenuItemSelectedGradientEnd;
            }
        }

        public override Color MenuStripGradientBegin
        {
            get
            {
                return baseTable.MenuStripGradientBegin;
            }
        }

        /// <summary>
        /// SkinInfo.ApplyTheme uses MenuStripGradientEnd as a form's BackColor when a skin falls
        /// back to the default table and the theme is active, so this value also reaches form
        /// backgrounds, not only menus.
        /// </summary>
        public override Color MenuStripGradientEnd
        {
            get
            {
                return baseTable.MenuStripGradientEnd;
            }
        }

        /// <summary>
        /// Overflow-button gradient, read as three separate pass-through values.
        /// </summary>
        public override Color OverflowButtonGradientBegin
        {
            get
            {
                return baseTable.OverflowButtonGradientBegin;
            }
        }

        public override Color OverflowButtonGradientEnd
        {
            get
            {
                return baseTable.OverflowButtonGradientEnd;
            }
        }

        public override Color OverflowButtonGradientMiddle
        {
            get
            {
                return baseTable.OverflowButtonGradientMiddle;
            }
        }

        /// <summary>
        /// Rafting-container gradient, forwarded like the other Begin and End pairs.
        /// </summary>
        public override Color RaftingContainerGradientBegin
        {
            get
            {
                return baseTable.RaftingContainerGradientBegin;
            }
        }

        public override Color RaftingContainerGradientEnd
        {
            get
            {
                return baseTable.RaftingContainerGradientEnd;
            }
        }

        /// <summary>
        /// Separator colours are forwarded as a dark and light pair.
        /// </summary>
        public override Color SeparatorDark
        {
            get
            {
                return baseTable.SeparatorDark;
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                return baseTable.SeparatorLight;
            }
        }

        /// <summary>
        /// Status-strip gradient Begin and End come straight from baseTable.
        /// </summary>
        public override Color StatusStripGradientBegin
        {
            get
            {
                return baseTable.StatusStripGradientBegin;
            }
        }

        public override Color StatusStripGradientEnd
        {
            get
            {
                return baseTable.StatusStripGradientEnd;
            }
        }

        /// <summary>
        /// ToolStripBorder and the content-panel, drop-down and strip gradients below are all plain
        /// pass-throughs to baseTable.
        /// </summary>
        public override Color ToolStripBorder
        {
            get
            {
                return baseTable.ToolStripBorder;
            }
        }

        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                return baseTable.ToolStripContentPanelGradientBegin;
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                return baseTable.ToolStripContentPanelGradientEnd;
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return baseTable.ToolStripDropDownBackground;
            }
        }

        public override Color ToolStripGradientBegin
        {
            get
            {
                return baseTable.ToolStripGradientBegin;
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                return baseTable.ToolStripGradientEnd;
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                return baseTable.ToolStripGradientMiddle;
            }
        }

        /// <summary>
        /// The ToolStripPanel gradient getters close the list; any colour property not overridden
        /// above is answered by this class's own base part rather than by baseTable.
        /// </summary>
        public override Color ToolStripPanelGradientBegin
        {
            get
            {
                return baseTable.ToolStripPanelGradientBegin;
            }
        }

        public override Color ToolStripPanelGradientEnd
        {
            get
            {
                return baseTable.ToolStripPanelGradientEnd;
            }
        }
    }
}
