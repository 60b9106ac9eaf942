/*
 * Draws a borderless layered window whose frame is built from pieces of skin bitmaps. Each size
 * change lays nine frame parts (four corners, four edges, a center) into a new bitmap cached in
 * frameBackground, using border sizes read from the FrameNode in LoadFrames. Each paint copies
 * that bitmap, lets SkinPaint subscribers draw on the copy, and pushes it through
 * UpdateLayeredWindow so per-pixel alpha shapes the window. Painting therefore relies on a size
 * change having built frameBackground first. SkinTile is a sibling helper that repeats a source
 * rectangle instead of stretching it.
 */
namespace App.Controls
{

	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Wraps one source rectangle of an archive bitmap for stretched drawing, and keeps the archive
	/// and image key so GetClipRegion can ask the archive for a matching Region; the form uses it
	/// for the four corners.
	/// </summary>
	public class SkinRegionImage
	{

		//uses gdi+
		protected SkinArchive SourceFile;
		protected string ImageKey;
		protected Bitmap Picture;
		protected Rectangle SourceBounds;

		public SkinRegionImage(SkinArchive iFile, ControlNode.SkinImage iSection)
		{
			this.SourceFile = iFile;
			this.ImageKey = iSection.ImagePath;
			this.SourceBounds = iSection.SourceRect;
			// If the archive yields no bitmap, Picture stays null: IsValid is then false, Draw
			// does nothing, GetClipRegion returns null and Width and Height report 0.
			this.Picture = iFile.GetBitmap(ImageKey);
		}

		public SkinRegionImage(SkinArchive iFile, ControlNode.ImageSpec iRect)
		{
			this.SourceFile = iFile;
			this.ImageKey = iRect.FileName;
			this.SourceBounds = iRect.Region;
			this.Picture = iFile.GetBitmap(ImageKey);
		}

		public SkinRegionImage(SkinArchive iFile, ControlNode.ImageSpec iRect, Size iSize)
		{
			this.SourceFile = iFile;
			this.ImageKey = iRect.FileName;
			this.SourceBounds = iRect.Region;
			// Keeps the Region origin and replaces only its size, e.g. Region (10,20,30,30) with
			// iSize 5x8 gives SourceBounds (10,20,5,8).
			this.SourceBounds.Size = iSize;
			this.Picture = iFile.GetBitmap(ImageKey);
		}

		public void Draw (System.Drawing.Graphics iGraph, Rectangle iDest)
		{
			if (this.IsValid)
			{
				// Stretches the whole source rectangle over iDest, so an 8x30 source drawn into a
				// 172x30 destination is widened 21.5 times.
				iGraph.DrawImage(Picture, iDest, SourceBounds, GraphicsUnit.Pixel);
			}
		}

		public Region GetClipRegion ()
		{
			if (this.IsValid)
			{
				return SourceFile.GetRegion(ImageKey, SourceBounds);
			}
			return null;
		}

		public bool IsValid
		{
			get
			{
				return Picture != null;
			}
		}

		public int Width
		{
			get
			{
				if (Picture == null)
				{
					return 0;
				}
				return SourceBounds.Width;
			}
		}

		public int Height
		{
			get
			{
				if (Picture == null)
				{
					return 0;
				}
				return SourceBounds.Height;
			}
		}



	}

	/// <summary>
	/// Same stretched drawing as SkinRegionImage without a clip region, so it keeps neither archive
	/// nor key; the form uses it for edges and center.
	/// </summary>
	public class SkinImage
	{

		protected Bitmap Picture;
		protected Rectangle SourceBounds;

		public SkinImage(SkinArchive iFile, ControlNode.SkinImage iSection)
		{
			this.SourceBounds = iSection.SourceRect;
			this.Picture = iFile.GetBitmap(iSection.ImagePath);
		}

		public SkinImage(SkinArchive iFile, ControlNode.ImageSpec iRect)
		{
			this.SourceBounds = iRect.Region;
			this.Picture = iFile.GetBitmap(iRect.FileName);
		}

		public SkinImage(SkinArchive iFile, ControlNode.ImageSpec iRect, Size iSize)
		{
			this.SourceBounds = iRect.Region;
			this.SourceBounds.Size = iSize;
			this.Picture = iFile.GetBitmap(iRect.FileName);
		}

		public void Draw (System.Drawing.Graphics iGraph, Rectangle iDest)
		{
			if (this.IsValid)
			{
				iGraph.DrawImage(Picture, iDest, SourceBounds, GraphicsUnit.Pixel);
			}
		}

		public bool IsValid
		{
			get
			{
				return Picture != null;
			}
		}

		public int Width
		{
			get
			{
				if (Picture == null)
				{
					return 0;
				}

				return SourceBounds.Width;
			}
		}

		public int Height
		{
			get
			{
				if (Picture == null)
				{
					return 0;
				}

				return SourceBounds.Height;
			}
		}

	}

	/// <summary>
	/// Fills by repeating the source rectangle through a tiled TextureBrush; Brush stays null when
	/// the archive yields no bitmap, which makes Draw do nothing.
	/// </summary>
	public class SkinTile
	{

		//uses gdi+
		protected System.Drawing.TextureBrush Brush;

		public SkinTile (SkinArchive iFile, ControlNode.SkinImage iRect)
		{
			Bitmap o = iFile.GetBitmap(iRect.ImagePath);
			if (o != null)
			{
				Brush = new TextureBrush(o, iRect.SourceRect);
				Brush.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
		}

		public SkinTile (SkinArchive iFile, ControlNode.ImageSpec iRect)
		{
			Bitmap o = iFile.GetBitmap(iRect.FileName);
			if (o != null)
			{
				Brush = new TextureBrush(o, iRect.Region);
				Brush.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
		}

		public SkinTile (SkinArchive iFile, ControlNode.ImageSpec iRect, Size iSize)
		{
			Bitmap o = iFile.GetBitmap(iRect.FileName);
			if (o != null)
			{
				Rectangle T = iRect.Region;
				T.Size = iSize;
				Brush = new TextureBrush(o, T);
				Brush.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
		}

		public void Draw (System.Drawing.Graphics iGraph, Rectangle iDest)
		{
			if (this.IsValid)
			{
				// A TextureBrush tiles from the Graphics origin, not from iDest, so where the
				// pattern starts depends on where iDest lies.
				iGraph.FillRectangle(Brush, iDest);
			}
		}

		public bool IsValid
		{
			get
			{
				return Brush != null;
			}
		}
	}

	public class SkinForm2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Subscribers draw on a per-paint copy of the whole frame bitmap in window coordinates, so
		/// client content should be offset by ClientTopLeft.
		/// </summary>
		public delegate void SkinPaintHandler(System.Drawing.Graphics iGraphics);

		public event SkinPaintHandler SkinPaint = null;

		private System.ComponentModel.Container components;
		private SkinArchive skinFile;
		private Bitmap frameBackground;
		/// <summary>
		/// X and Y hold the left and top border thickness; Width and Height are set so that Right
		/// and Bottom equal the right and bottom thickness rather than a far edge.
		/// </summary>
		private Rectangle frameMargins = new Rectangle();
		/// <summary>
		/// Area inside the frame, recomputed on every size change.
		/// </summary>
		private Rectangle clientBounds = new Rectangle();
		protected SkinRegionImage TopLeftPart;
		protected SkinImage TopPart;
		protected SkinRegionImage TopRightPart;
		protected SkinImage LeftPart;
		protected SkinImage CenterPart;
		protected SkinImage RightPart;
		protected SkinRegionImage BottomLeftPart;
		protected SkinImage BottomPart;
		protected SkinRegionImage BottomRightPart;

		public Rectangle ClientBounds
		{
			get
			{
				return clientBounds;
			}
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// WS_EX_LAYERED makes the window's pixels come from UpdateLayeredWindow in
				// SetBitmap instead of ordinary painting.
				cp.ExStyle |= LayeredWindowApi.WsExLayered;
				return cp; }
		}
 
		private void SetBitmap(System.Drawing.Bitmap bitmap, byte opacity)
		{
			// A zero DC makes the full overload create and delete its own memory DC.
			this.SetBitmap ( bitmap,  opacity, System.IntPtr.Zero);
		}

		private void SetBitmap(System.Drawing.Bitmap bitmap, byte opacity, IntPtr memDc)
		{
			// Any format other than 32-bit ARGB returns without updating the window, since the
			// blend below reads the alpha channel.
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
				return;

			// Screen DC used as reference for the memory DC; it is released in finally.
			IntPtr srcdc = LayeredWindowApi.GetDC(IntPtr.Zero);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr hOldBitmap = IntPtr.Zero;

			// destination DC
			bool locDC = (memDc == IntPtr.Zero);
			if(locDC)
				memDc = LayeredWindowApi.CreateCompatibleDC(srcdc);

			try
			{
				// Creates a GDI bitmap handle that must be deleted below; selecting it into memDc
				// makes it the source for UpdateLayeredWindow.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				hOldBitmap = LayeredWindowApi.SelectObject(memDc, hBitmap);

				LayeredWindowApi.NativeSize size = new LayeredWindowApi.NativeSize(bitmap.Width, bitmap.Height);
				LayeredWindowApi.NativePoint pointSource = new LayeredWindowApi.NativePoint(0,0);
				// Passing the current Left and Top keeps the window in place while its contents
				// change.
				LayeredWindowApi.NativePoint topPos = new LayeredWindowApi.NativePoint(this.Left, this.Top);
				LayeredWindowApi.BlendFunction blend = new LayeredWindowApi.BlendFunction();

				blend.BlendOp = 0x00;             // AC_SRC_OVER
				blend.BlendFlags = 0x00;
				// SourceConstantAlpha scales each pixel's own alpha, so 255 leaves the bitmap's
				// alpha as it is and lower values fade the whole window.
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = 0x01;             // AC_SRC_ALPHA

			
				// UlwAlpha selects the blend function; size comes from the bitmap, so a bitmap of
				// another size also resizes the window.
				LayeredWindowApi.UpdateLayeredWindow (this.Handle, srcdc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, LayeredWindowApi.UlwAlpha);
			}
			finally
			{
				LayeredWindowApi.ReleaseDC(IntPtr.Zero, srcdc);
				if (hBitmap != IntPtr.Zero)
				{
					// The old bitmap is reselected first because GDI cannot delete a bitmap still
					// selected into a DC.
					LayeredWindowApi.SelectObject(memDc, hOldBitmap);

					LayeredWindowApi.DeleteObject(hBitmap);
				}

				// always free the memDC!
				if(locDC)
					LayeredWindowApi.DeleteDC(memDc);
			}
		}

		/// <summary>
		/// Starts hidden and borderless; LoadFrames builds the nine parts that HandleSizeChanged
		/// draws.
		/// </summary>
		public SkinForm2 (SkinArchive iFile, FrameNode iData)
		{
			this.components = new System.ComponentModel.Container();
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Visible = false;
			this.ShowIcon = false;
			this.skinFile = iFile;

			this.SizeChanged += new EventHandler( HandleSizeChanged );
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);

			this.LoadFrames(iData);
		}

		private void HandlePaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// get copy of background
			Bitmap result = new Bitmap(frameBackground);

			// get graphics of background to draw inside
			Graphics iDest= Graphics.FromImage(result);

			// call the drawing function with the graphics of
			// the background
			if (this.SkinPaint != null)
				this.SkinPaint(iDest);

			// Full opacity; the copy and its Graphics are disposed after the push, while
			// frameBackground stays cached for the next paint.
			this.SetBitmap(result, 255);

			iDest.Dispose();
			result.Dispose();

		}

		public Point ClientTopLeft
		{
			get
			{
				// Offset of the client area in the window, equal to the left and top border
				// thickness.
				return new Point( frameMargins.Left, frameMargins.Top );
			}
		}

		/// <summary>
		/// Declared without override, so it hides Form.ClientSize: code using this type sees the
		/// inner area, code using a Form reference sees the full size. With a base of 200x150 and
		/// borders left 12, right 16, top 30, bottom 20 it reads 172x100, and setting 172x100 sets
		/// the base to 200x150.
		/// </summary>
		public Size ClientSize
		{
			get
			{
				Size T = base.ClientSize;
				T.Width = T.Width - ( frameMargins.Left + frameMargins.Right );
				T.Height = T.Height - ( frameMargins.Top + frameMargins.Bottom );
				return T;
			}

			set
			{
				Size T = value;
				T.Width = T.Width + ( frameMargins.Left + frameMargins.Right );
				T.Height = T.Height + ( frameMargins.Top + frameMargins.Bottom );
				base.ClientSize = T;
			}
		}

		protected void LoadFrames(FrameNode iData)
		{
			// Borders come from corner sizes: a top-left of 12x30 and bottom-right of 16x20 give X
			// 12, Y 30, Width 4, Height -10, so Left 12, Top 30, Right 16, Bottom 20; Width and
			// Height may be negative.
			frameMargins.X = iData.FrameRects.TopLeft.Width;
			frameMargins.Y = iData.FrameRects.TopLeft.Height;
			frameMargins.Width = iData.FrameRects.BottomRight.Width - frameMargins.X;
			frameMargins.Height = iData.FrameRects.BottomRight.Height - frameMargins.Y;

			// Corners are region images; edges and center are plain stretched images.
			this.TopLeftPart = new SkinRegionImage(skinFile, iData.ActiveFrame.TopLeft);
			this.TopRightPart = new SkinRegionImage(skinFile, iData.ActiveFrame.TopRight);
			this.BottomLeftPart = new SkinRegionImage(skinFile, iData.ActiveFrame.BottomLeft);
			this.BottomRightPart = new SkinRegionImage(skinFile, iData.ActiveFrame.BottomRight);

			this.TopPart = new SkinImage(skinFile, iData.ActiveFrame.Top);
			this.LeftPart = new SkinImage(skinFile, iData.ActiveFrame.Left);
			this.CenterPart = new SkinImage(skinFile, iData.ActiveFrame.Center);
			this.RightPart = new SkinImage(skinFile, iData.ActiveFrame.Right);
			this.BottomPart = new SkinImage(skinFile, iData.ActiveFrame.Bottom);
		}
    
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// frameBackground is owned by the form and replaced on each resize, so only the
			// current one is disposed here.
			if (disposing && frameBackground != null)
			{
				frameBackground.Dispose();
				frameBackground = null;
			}
			base.Dispose(disposing);
		}

		private void InitBackground ()
		{
		}

		/// <summary>
		/// Rebuilds the frame as a nine-cell grid. With Width 200, Height 150 and borders left 12,
		/// top 30, right 16, bottom 20, the columns are x 0 (w 12), x 12 (w 172) and x 184 (w 16),
		/// and the rows y 0 (h 30), y 30 (h 100) and y 130 (h 20); edges and center stretch across
		/// the middle spans.
		/// </summary>
		private void HandleSizeChanged(object sender, EventArgs e)
		{
			// ClientSize here is this class's property, so clientBounds gets the inner area, e.g.
			// (12,30,172,100).
			clientBounds = new Rectangle(new Point(frameMargins.Left, frameMargins.Top), ClientSize);
			// new Bitmap(width, height) is 32bppArgb, as SetBitmap requires, and starts
			// transparent, so areas no part covers stay see-through.
			Bitmap newImage = new Bitmap(this.Width, this.Height);
			Graphics g = Graphics.FromImage(newImage);

			Rectangle T = new Rectangle(0, 0, frameMargins.Left, frameMargins.Top);
			TopLeftPart.Draw(g, T);

			// T.Right is the previous cell's right edge, so each cell starts where the last ended.
			T.X = T.Right;
			T.Width = this.Width - (frameMargins.Left + frameMargins.Right);
			TopPart.Draw(g, T);

			T.X = T.Right;
			T.Width = frameMargins.Right;
			TopRightPart.Draw(g, T);

			T = new Rectangle(0, frameMargins.Top, frameMargins.Left, this.Height - (frameMargins.Top + frameMargins.Bottom));
			LeftPart.Draw(g, T);

			T.X = T.Right;
			T.Width = this.Width - (frameMargins.Left + frameMargins.Right);
			CenterPart.Draw(g, T);

			// The right column is anchored to the window edge; it matches the center cell's end
			// because the center width is Width minus both borders (12 + 172 = 200 - 16).
			T.Width = frameMargins.Right;
			T.X = this.Width - T.Width;
			RightPart.Draw(g, T);

			T = new Rectangle(0, this.Height - frameMargins.Bottom, frameMargins.Left, frameMargins.Bottom);
			BottomLeftPart.Draw(g, T);

			T.X = T.Right;
			T.Width = this.Width - (frameMargins.Left + frameMargins.Right);
			BottomPart.Draw(g, T);

			T.X = T.Right;
			T.Width = frameMargins.Right;
			BottomRightPart.Draw(g, T);


			g.Dispose();

			// The previous background is disposed only after the new one is fully drawn.
			if (frameBackground != null)
				frameBackground.Dispose();
			frameBackground = newImage;
		}

		// native methods
		private class LayeredWindowApi
		{
		public const Int32 UlwColorKey = 0x00000001;    // Use pcrKey as the transparency color.
		public const Int32 UlwAlpha = 0x00000002;    // Use pblend as the blend function. If this flag is not set, the system uses the SourceConstantAlpha value (see BLENDFUNCTION) as the blend function.
		public const Int32 UlwOpaque = 0x00000004;
		public const byte AcSourceOver = 0;    // AC_SRC_OVER
		public const byte AcSrcAlpha = 0x01; // AC_SRC_ALPHA
		public const Int32 WmNcHitTest = 0x84;
		public const Int32 WmNcLButtonDown = 0xA1;
		public const Int32 WsExLayered = 0x00080000;
		public const Int32 ExStyleBit20 = 0x00100000;

		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern NativeBoolean UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref NativePoint pptDst, ref NativeSize psize, IntPtr hdcSrc, ref NativePoint pprSrc, Int32 crKey, ref BlendFunction pblend, Int32 dwFlags);

		public enum NativeBoolean
		{
			False = 0,
			True = 1,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct BlendFunctionLayout
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte Reserved;
		}

		/// <summary>
		/// Structs default to sequential layout, so NativePoint and NativeSize match the two 32-bit
		/// ints of Win32 POINT and SIZE.
		/// </summary>
		public struct NativePoint
		{
			public Int32 X;
			public Int32 Y;

			public NativePoint(Int32 x, Int32 y)
			{
				X = x;
				Y = y;
			}
		}

		public struct NativeSize
		{
			public Int32 Width;
			public Int32 Height;

			public NativeSize(Int32 cx, Int32 cy)
			{
				Width = cx;
				Height = cy;
			}
		}

		/// <summary>
		/// Four bytes in BLENDFUNCTION order; Pack = 1 keeps the struct at exactly four bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BlendFunction
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, Int32 crKey, Int32 bAlpha, UInt32 dwFlags);


		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern Int32 ReleaseDC(IntPtr hWnd, IntPtr hDC);


		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern NativeBoolean DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll", ExactSpelling = true)]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern NativeBoolean DeleteObject(IntPtr hObject);
		}
	}
}
