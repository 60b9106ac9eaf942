using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// Makes the fonts that the skin describes as LOGFONTs. Each different font is made once and
    /// shared, so the skin reader loads them as it reads and the controls get the same Font.
    /// </summary>
    public static class FontLoader
    {
        private const int BoldWeight = 700;                 // FW_BOLD

        private static Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        /// <summary>
        /// The height is in pixels, whatever its sign; 0 takes the default size, and an empty
        /// face name the default family.
        /// </summary>
        public static Font LoadFont(ControlNode.FontSpec iSpec)
        {
            ControlNode.LogFont lf = iSpec.LogFont;
            FontStyle style = FontStyle.Regular;
            if (lf.Weight >= BoldWeight)
                style |= FontStyle.Bold;
            if (lf.Italic != 0)
                style |= FontStyle.Italic;
            if (lf.Underline != 0)
                style |= FontStyle.Underline;
            if (lf.StrikeOut != 0)
                style |= FontStyle.Strikeout;
            string face = string.IsNullOrEmpty(lf.FaceName) ? Control.DefaultFont.FontFamily.Name : lf.FaceName;
            int height = Math.Abs(lf.Height);

            string key = face + "|" + height + "|" + (int)style;
            Font font;
            lock (fonts)
            {
                if (!fonts.TryGetValue(key, out font))
                {
                    font = height == 0
                        ? new Font(face, Control.DefaultFont.Size, style)
                        : new Font(face, height, style, GraphicsUnit.Pixel);
                    fonts[key] = font;
                }
            }
            return font;
        }
    }
}
