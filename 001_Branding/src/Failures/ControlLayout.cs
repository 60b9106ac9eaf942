using System;
using System.Windows.Forms;

namespace Failures
{
    /// <summary>
    /// Lays out a row of buttons after their texts were localized.
    /// </summary>
    public class ControlLayout
    {
        /// <summary>
        /// Widens each control to its text, then lines them up from the right edge of the last
        /// one leftwards, keeping their spacing.
        /// </summary>
        public static void FitAndAlignRight(Control[] iControls)
        {
            if (iControls == null || iControls.Length == 0)
            {
                return;
            }
            int lRight = iControls[iControls.Length - 1].Right;
            int lSpacing = iControls.Length > 1 ? Math.Max(0, iControls[iControls.Length - 1].Left - iControls[iControls.Length - 2].Right) : 0;
            for (int i = iControls.Length - 1; i >= 0; i--)
            {
                Control lControl = iControls[i];
                int lWidth = TextRenderer.MeasureText(lControl.Text, lControl.Font).Width + 16;
                lControl.Width = Math.Max(lControl.Width, lWidth);
                lControl.Left = lRight - lControl.Width;
                lRight = lControl.Left - lSpacing;
            }
        }
    }
}
