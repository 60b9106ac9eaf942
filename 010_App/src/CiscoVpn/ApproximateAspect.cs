using System.Drawing;

namespace CiscoVpn
{
    /// <summary>
    /// Fits a picture size into a box while keeping its proportions.
    /// </summary>
    public static class ApproximateAspect
    {
        /// <summary>
        /// The largest size with the proportions of iActual that fits in iMax; at least 1x1.
        /// For example 640x480 in a 128x128 box gives 128x96.
        /// </summary>
        public static Size Fit(Size iActual, Size iMax)
        {
            if (iActual.Width <= 0 || iActual.Height <= 0)
            {
                return iMax;
            }
            double scale = System.Math.Min((double)iMax.Width / iActual.Width, (double)iMax.Height / iActual.Height);
            int width = System.Math.Max(1, (int)System.Math.Round(iActual.Width * scale));
            int height = System.Math.Max(1, (int)System.Math.Round(iActual.Height * scale));
            return new Size(System.Math.Min(width, iMax.Width), System.Math.Min(height, iMax.Height));
        }
    }
}
