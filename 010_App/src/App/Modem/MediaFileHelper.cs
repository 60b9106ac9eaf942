using System.Drawing;
using System.Drawing.Imaging;

namespace App.Modem
{
    /// <summary>
    /// What the viewer asks of a media file before it shows it.
    /// </summary>
    public static class MediaFileHelper
    {
        /// <summary>
        /// True for an image with more than one frame in time (an animated GIF), which the players
        /// show instead of the picture box. A file that is not an image throws.
        /// </summary>
        public static bool IsAnimated(string fileName)
        {
            using (Image image = Image.FromFile(fileName))
            {
                foreach (System.Guid dimension in image.FrameDimensionsList)
                {
                    if (dimension == FrameDimension.Time.Guid)
                    {
                        return image.GetFrameCount(FrameDimension.Time) > 1;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The size of an image fitted into a rectangle with its ratio kept, as the DirectX player
        /// fits its video.
        /// </summary>
        public static Size FitSize(Size imageSize, Size rectSize)
        {
            return DirectXMediaPlayer.FitSize(imageSize, rectSize);
        }
    }
}
