using System.Drawing;

namespace App.Callbacks
{
	/// <summary>
	/// Tints the skin bitmaps with a colour chosen by the host.
	/// </summary>
	public static class BitmapTinter
	{
		/// <summary>
		/// Each pixel's red, green and blue are multiplied by the colour's (white leaves the bitmap
		/// as it is); alpha is kept. A null bitmap is left alone.
		/// </summary>
		public static void Tint(Bitmap bitmap, Color color)
		{
			if (bitmap == null)
			{
				return;
			}
			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					Color pixel = bitmap.GetPixel(x, y);
					bitmap.SetPixel(x, y, Color.FromArgb(pixel.A, pixel.R * color.R / 255, pixel.G * color.G / 255, pixel.B * color.B / 255));
				}
			}
		}
	}
}
