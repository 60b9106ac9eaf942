using System.Drawing;
using System.Windows.Forms;

namespace App.Core
{
	// Custom video control for use with the DirectX video-control.
	public class VideoHostControl : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="VideoHostControl"/>.
		/// </summary>
		public VideoHostControl()
		{
			// Initialize the control itself.
			BackColor = Color.Black;			// Make it matching the color of the VideoMixingRenderer9.
			// Starts hidden. The player shows it only after a media file with video is opened and
			// laid out.
			Visible = false;					// Hide the video (first video mode).
		}
		#endregion

		#region Overridden methods (Control)

		/// <summary>
		/// Raises the <see cref="UserControl.Paint" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Get the clipping area.
			Rectangle excludeRect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
			
			// Exclude clipping.
			e.Graphics.ExcludeClip(excludeRect);

			// The whole client area is excluded from the clip first, so base painting draws
			// nothing over the area where the renderer draws the video.
			base.OnPaint (e);
		}
		
		#endregion
	}
}
