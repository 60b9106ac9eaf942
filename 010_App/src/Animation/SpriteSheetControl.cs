/*
 * Draws one frame of a horizontal sprite strip, which is an image split into equal-width frames
 * placed side by side. Setting Value selects a frame and repaints the control. The paint handler
 * and GetCurrentFrameImage both copy that frame's column out of the strip.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Animation
{
	public class SpriteSheetControl : Control
	{
		public SpriteSheetControl(Image iImage, int iCount)
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = System.Drawing.Color.Transparent;
			image = iImage;
			frameCount = iCount;
			frameHeight = iImage.Height;
			// Integer division drops leftover pixels, so a 100-pixel strip with 3 frames gives
			// 33-pixel frames.
			frameWidth = iImage.Width / iCount;
			Height = frameHeight;
			// The control is sized square from the frame height, not the frame width.
			Width = Height;
			Paint += new PaintEventHandler(OnPaintFrame);
		}

		public int Value
		{
			get
			{
				return currentFrame;
			}
			set
			{
				// Values wrap by frame count, so with 4 frames setting 6 shows frame 2. It
				// repaints only when the frame actually changes.
				if (currentFrame != value % frameCount)
				{
					currentFrame = value % frameCount;
					Refresh();
				}
			}
		}

		public int DefaultWidth
		{
			get
			{
				return frameWidth;
			}
		}

		public int DefaultHeight
		{
			get
			{
				return frameHeight;
			}
		}

		public int MaxValue
		{
			get
			{
				return frameCount;
			}
		}

		private void OnPaintFrame(object sender, PaintEventArgs e)
		{
            Rectangle rectangle = new Rectangle(currentFrame * frameWidth, 0, frameWidth, frameHeight);
            Rectangle rectangle2 = new Rectangle(0, 0, frameWidth, frameHeight);
            // Centres the frame in the control. If the control is smaller than the frame, the
            // offset goes negative and the frame is clipped.
            rectangle2.Y += (Height - frameHeight) / 2;
            rectangle2.X += (Width - frameWidth) / 2;
            e.Graphics.DrawImage(image, rectangle2, rectangle, GraphicsUnit.Pixel);
		}

		public Image GetCurrentFrameImage()
		{
            Bitmap bitmap = new Bitmap(frameWidth, frameHeight);
            Rectangle rectangle = new Rectangle(currentFrame * frameWidth, 0, frameWidth, frameHeight);
            Rectangle rectangle2 = new Rectangle(0, 0, frameWidth, frameHeight);
            // The bitmap is exactly frame-sized, so both offsets here come out as zero.
            rectangle2.Y += (bitmap.Height - frameHeight) / 2;
            rectangle2.X += (bitmap.Width - frameWidth) / 2;
            Graphics.FromImage(bitmap).DrawImage(image, rectangle2, rectangle, GraphicsUnit.Pixel);
            return bitmap;
		}

		private Image image;

		private int frameCount;

		private int frameHeight;

		private int frameWidth;

		private int currentFrame;
	}
}
