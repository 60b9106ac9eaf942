using System.Drawing;

namespace Animation
{
    /// <summary>
    /// Sizes an image to a frame.
    /// </summary>
    public static class ImageScaler
    {
        /// <summary>
        /// The largest size with the proportions of iSize that fits in iFrame; iSize itself when
        /// it already fits. 800x600 in 160x160 gives 160x120.
        /// </summary>
        public static Size Fit(Size iSize, Size iFrame)
        {
            if (iSize.Width <= iFrame.Width && iSize.Height <= iFrame.Height)
            {
                return iSize;
            }
            if (iSize.Width <= 0 || iSize.Height <= 0)
            {
                return iFrame;
            }
            if ((long)iSize.Width * iFrame.Height >= (long)iSize.Height * iFrame.Width)
            {
                return new Size(iFrame.Width, System.Math.Max(1, (int)((long)iSize.Height * iFrame.Width / iSize.Width)));
            }
            return new Size(System.Math.Max(1, (int)((long)iSize.Width * iFrame.Height / iSize.Height)), iFrame.Height);
        }
    }
}
