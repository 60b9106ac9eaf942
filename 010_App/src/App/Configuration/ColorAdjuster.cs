/*
 * Converts System.Drawing colors to hue, saturation and lightness values in the 0 to 1 range,
 * changes one component, and converts back to RGB. Each Set method replaces a component and each
 * Adjust method multiplies it by a factor, with the HslColor setters clamping the result. The
 * returned color is always opaque, since ToColor builds it from red, green and blue only.
 */
namespace App.Configuration
{
    public class ColorAdjuster
    {
        public ColorAdjuster()
        {
        }


        public class HslColor
        {
            /// <summary>
            /// Each component is kept in the 0 to 1 range because the setters clamp anything
            /// outside it, so 1.2 becomes 1 and -0.1 becomes 0.
            /// </summary>
            private double _h = 0.0;
            private double _s = 0.0;
            private double _l = 0.0;

            public HslColor()
            {

            }

            public double Hue
            {
                set
                {
                    _h = value;
                    if (_h > 1) { _h = 1; }
                    if (_h < 0) { _h = 0; }
                }
                get
                {
                    return _h;
                }
            }


            public double Saturation
            {
                set
                {
                    _s = value;
                    if (_s > 1) { _s = 1; }
                    if (_s < 0) { _s = 0; }
                }
                get
                {
                    return _s;
                }
            }



            public double Lightness
            {
                set
                {
                    _l = value;
                    if (_l > 1) { _l = 1; }
                    if (_l < 0) { _l = 0; }
                }
                get
                {
                    return _l;
                }
            }

        }

        #region colour-brightness-saturation/hue
        /// <summary>
        /// Replaces lightness with an absolute value, so 0 gives black and 1 gives white whatever
        /// the input.
        /// </summary>
        public static System.Drawing.Color SetBrightness(System.Drawing.Color c, double brightness)
        {
            HslColor tmp = ToHsl(c);
            tmp.Lightness = brightness;
            return ToColor(tmp);
        }


        /// <summary>
        /// Scales lightness by the factor and clamps it. Lightness 0.4 with factor 1.5 gives 0.6;
        /// with factor 3 it gives 1.2, clamped to 1, which is white.
        /// </summary>
        public static System.Drawing.Color AdjustBrightness(System.Drawing.Color c, double brightness)
        {

            System.Drawing.Color col;
            HslColor tmp = ToHsl(c);
            tmp.Lightness = tmp.Lightness * brightness;
            col = ToColor(tmp);
            return col;
        }




        public static System.Drawing.Color SetSaturation(System.Drawing.Color c, double Saturation)
        {
            HslColor tmp = ToHsl(c);
            tmp.Saturation = Saturation;
            return ToColor(tmp);
        }

        public static System.Drawing.Color AdjustSaturation(System.Drawing.Color c, double Saturation)
        {
            HslColor tmp = ToHsl(c);
            tmp.Saturation = tmp.Saturation * Saturation;
            return ToColor(tmp);
        }



        public static System.Drawing.Color SetHue(System.Drawing.Color c, double Hue)
        {
            HslColor tmp = ToHsl(c);
            tmp.Hue = Hue;
            return ToColor(tmp);
        }

        /// <summary>
        /// Hue is multiplied, not shifted, so hue 0.5 with factor 1.5 gives 0.75, and a red input
        /// (hue 0) keeps hue 0 for any factor.
        /// </summary>
        public static System.Drawing.Color AdjustHue(System.Drawing.Color c, double Hue)
        {

            System.Drawing.Color col;
            HslColor tmp = ToHsl(c);
            tmp.Hue = tmp.Hue * Hue;
            col = ToColor(tmp);
            return col;
        }

        public static System.Drawing.Color ToColor(HslColor hsl)
        {
            double r = 0;
            double g = 0;
            double b = 0;

            // Zero lightness gives black and zero saturation gives a gray at the lightness level,
            // both without the hue terms.
            if (hsl.Lightness == 0)
            {
                r = g = b = 0;
            }
            else
            {
                if (hsl.Saturation == 0)
                {
                    r = g = b = hsl.Lightness;
                }
                else
                {
                    // temp2 and temp1 are the upper and lower channel levels for this lightness
                    // and saturation. Each channel then uses its own hue: the hue plus a third for
                    // red, the hue itself for green, and minus a third for blue, wrapped into 0 to
                    // 1.
                    double temp2 = ((hsl.Lightness <= 0.5) ? hsl.Lightness * (1.0 + hsl.Saturation) : hsl.Lightness + hsl.Saturation - (hsl.Lightness * hsl.Saturation));
                    double temp1 = 2.0 * hsl.Lightness - temp2;

                    double[] t3 = new double[] { hsl.Hue + (1.0 / 3.0), hsl.Hue, hsl.Hue - (1.0 / 3.0) };
                    double[] clr = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        if (t3[i] < 0)
                            t3[i] += 1.0;
                        if (t3[i] > 1)
                            t3[i] -= 1.0;

                        // A piecewise ramp over the wrapped hue: rising below 1/6, at temp2 up to
                        // 1/2, falling up to 2/3, and at temp1 after that. For pure red (hue 0,
                        // saturation 1, lightness 0.5), temp2 is 1 and temp1 is 0; red gets hue
                        // 1/3 and so 1, green gets hue 0 and so 0, blue gets 2/3 and so 0, giving
                        // 255, 0, 0.
                        if (6.0 * t3[i] < 1.0)
                            clr[i] = temp1 + (temp2 - temp1) * t3[i] * 6.0;
                        else if (2.0 * t3[i] < 1.0)
                            clr[i] = temp2;
                        else if (3.0 * t3[i] < 2.0)
                            clr[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - t3[i]) * 6.0);
                        else
                            clr[i] = temp1;
                    }
                    r = clr[0];
                    g = clr[1];
                    b = clr[2];
                }
            }
            // The casts truncate, so a channel of 0.5 becomes 127, not 128.
            return System.Drawing.Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b));
        }

        public static HslColor ToHsl(System.Drawing.Color c)
        {
            HslColor hsl = new HslColor();
            // GetHue returns degrees, scaled here to the 0 to 1 range used by HslColor;
            // GetBrightness and GetSaturation already give HSL lightness and saturation in that
            // range.
            hsl.Hue = c.GetHue() / 360.0;
            hsl.Lightness = c.GetBrightness();
            hsl.Saturation = c.GetSaturation();

            return hsl;
        }
        #endregion
    }
}
