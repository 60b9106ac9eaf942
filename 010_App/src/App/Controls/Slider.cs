/*
 * Skinned slider whose thumb travels along a straight path and maps the mouse position to an
 * integer value. The constructor cuts the skin's default background into square thumb frames and
 * reads Orientation, PathType and PathData from the node's Parameter, with defaults when entries
 * are missing. A left-button drag updates the value on each move and raises Scroll, and the
 * release sets the final value and raises ValueChanged; OnPaint turns the value back into a thumb
 * position. Only vertical line paths are handled; other cases throw NotImplementedException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace App.Controls
{
	public class Slider : ButtonBase
	{
		private Orientation _Orientation;
		private string _Type;
		private Point[] _Path;
		protected ImageList thumbImages;

		private int _Minimum;
		private int _Maximum;
		private int _Value;

		private Point _CurrentMousePosition;
		private bool _MouseButtonIsDown;
		private Rectangle _CursorBounds;

		#region Events

		private EventHandler ValueChangedEvent;
		[Category("Action")]
		[Description("Occurs when the slider has finished to move.")]
		public event EventHandler ValueChanged
		{
			// Synchronized locks the instance while a handler is added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ValueChangedEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ValueChangedEvent -= value; }
		}
		private EventHandler ScrollEvent;
		[Category("Action")]
		[Description("Occurs when the slider is moved.")]
		public event EventHandler Scroll
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ScrollEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ScrollEvent -= value; }
		}


		#endregion Events

		public Slider(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
			: base (iFile, iData, iForm)
		{
			NormalStyle = new ButtonVisual(DisplayMode.Normal, iFile, iData);
			HighlightedStyle = new ButtonVisual(DisplayMode.Highlighted, iFile, iData);
			DisabledStyle = new ButtonVisual(DisplayMode.Disabled, iFile, iData);
			ButtonVisual imageButton = new ButtonVisual(DisplayMode.Default, iFile, iData);
			Bitmap images = (Bitmap)imageButton.Background;
			int baseRes = Math.Min(images.Height, images.Width);
			int levelCount = Math.Max(images.Height, images.Width) / baseRes;
			Orientation imagesOrientation = (images.Height > images.Width) ? Orientation.Vertical : Orientation.Horizontal;
			thumbImages = new ImageList();
			thumbImages.ImageSize = new Size(baseRes, baseRes);
			for (int i = 0; i < levelCount; i++)
			{
				Rectangle imageRect;
				if (imagesOrientation == Orientation.Horizontal)
					imageRect = new Rectangle(baseRes * i, 0, baseRes, baseRes);
				else
					imageRect = new Rectangle(0, baseRes * i, baseRes, baseRes);
				Bitmap img = (Bitmap)images.Clone(imageRect, images.PixelFormat);
				thumbImages.Images.Add(img);
			}
			// Only the exact text Vertical gives a vertical slider; any other value gives
			// horizontal, and a missing entry gives vertical.
			Match m = Regex.Match(iData.Parameter, "Orientation:(?<val>[^;$]+)");
			if (m.Success)
				_Orientation = (m.Groups["val"].Value == "Vertical") ? Orientation.Vertical : Orientation.Horizontal;
			else
				_Orientation = Orientation.Vertical;
			// PathType accepts Line or line; the type is later compared in upper case, so both
			// behave alike.
			Match m2 = Regex.Match(iData.Parameter, "PathType:(?<val>[Ll]ine)");
			_Type = "Line";
			_Path = new Point[2];
			if (m2.Success)
			{
				_Type = m2.Groups["val"].Value;
				// PathData holds four non-negative integers x1,y1,x2,y2 for the path's end points;
				// without it _Path keeps two (0,0) points.
				m2 = Regex.Match(iData.Parameter, "PathData:(?<x1>\\d+),(?<y1>\\d+),(?<x2>\\d+),(?<y2>\\d+)");
				if (m2.Success)
				{
					_Path[0] = new Point(int.Parse(m2.Groups["x1"].Value), int.Parse(m2.Groups["y1"].Value));
					_Path[1] = new Point(int.Parse(m2.Groups["x2"].Value), int.Parse(m2.Groups["y2"].Value));
				}
			}
			else
			{
				_Type = "Line";
				// Without PathType the path runs from (0,0) to the node rectangle's width and
				// height.
				_Path = new Point[] { new Point(0, 0), new Point(((ControlNode)iData).Rect.Right - ((ControlNode)iData).Rect.Left, ((ControlNode)iData).Rect.Bottom - ((ControlNode)iData).Rect.Top) };
			}
			_Minimum = 0;
			_Maximum = 10;
			_Value = 0;
			_MouseButtonIsDown = false;
			// Until the first drag the stored mouse position is the path's start point.
			_CurrentMousePosition = _Path[0];
			_CursorBounds = new Rectangle();
			this.MouseEnter += new System.EventHandler(this.slider_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.slider_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.slider_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_MouseUp);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.slider_MouseDoubleClick);
		}

		private void slider_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		void slider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left
				&& this._MouseButtonIsDown)
			{
				_CurrentMousePosition = e.Location;
				_Value = GetValueFromPosition();
				if (ValueChangedEvent != null)
					ValueChangedEvent(this, new EventArgs());
				_MouseButtonIsDown = false;
				// Invalidates the parent so the moved thumb is repainted.
				Parent.Invalidate();
			}
		}

		void slider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this._MouseButtonIsDown = true;
			}
		}

		void slider_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Moves change the value only while the left button is held and the press began on the
			// slider.
			if (e.Button == System.Windows.Forms.MouseButtons.Left
				&& this._MouseButtonIsDown)
			{
				_CurrentMousePosition = new Point(e.X, e.Y);
				_Value = GetValueFromPosition();
				if (ScrollEvent != null)
					ScrollEvent(this, new EventArgs());
				Parent.Invalidate();
			}
		}

		void slider_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
			this.Highlighted = false;
			Parent.Invalidate();
		}
		void slider_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Hand;
			this.Highlighted = true;
			Parent.Invalidate();
		}

		[Category("Property")]
		[Description("The maximum level value.")]
		public int Maximum
		{
			get { return _Maximum; }
		}

		[Category("Property")]
		[Description("The minimum level value.")]
		public int Minimum
		{
			get { return _Minimum; }
		}

		public void SetRange(int minValue, int maxValue)
		{
			_Minimum = minValue;
			// A minimum above the maximum collapses the range to that single value, e.g.
			// SetRange(5, 3) gives 5..5; Value is left as it was.
			if (minValue > maxValue) {
				_Maximum = minValue;
			} else {
				_Maximum = maxValue;
			}
		}

		[Category("Property")]
		[Description("The current level value.")]
		public int Value
		{
			get { return _Value; }
			// Out-of-range values throw; mouse dragging writes _Value directly without this check.
			set {
				if (value < _Minimum) {
					throw new ArgumentException("The value you try to set is less than the Minimum value.");
				} else if (value > _Maximum) {
					throw new ArgumentException("The value you try to set is greater than the Maximum value.");
				} else {
					_Value = value;
				}
			}
		}

		private int GetValueFromPosition()
		{
			int returnedValue = 0;
			if (_Type.ToUpper().Equals("LINE"))
			{
				int x1 = _Path[0].X;
				int y1 = _Path[0].Y;
				int x2 = _Path[1].X;
				int y2 = _Path[1].Y;
				if (_Orientation == Orientation.Vertical)
				{
					int topPoint = Math.Min(y2, y1);
					int bottomPoint = Math.Max(y2, y1);
					// The mouse y is clamped to the path's span and scaled to 0..(Maximum −
					// Minimum); with a path from y 20 to 120 and range 0..10, y 70 gives (50 /
					// 100) × 10 = 5, and y 200 clamps to 120, giving 10.
					int currentYPosition = Math.Max(topPoint, Math.Min(bottomPoint, _CurrentMousePosition.Y));
					returnedValue = (int)(((float)(currentYPosition - topPoint) / (float)(bottomPoint - topPoint)) * (float)(_Maximum - _Minimum));
					// A path drawn upwards (y2 < y1) inverts the value, so in the example y 70
					// gives 10 − 5 = 5 and y 20 gives 10.
					if (y2 < y1)
						returnedValue = _Maximum - returnedValue;//just valid if x1 = x2
				}
				else
				{
					throw new NotImplementedException();
				}
			}
			return returnedValue;
		}

		private Point GetPositionFromValue()
		{
			Point returnedValue = new Point(0, 0);
			if (_Type.ToUpper().Equals("LINE"))
			{
				int x1 = _Path[0].X;
				int y1 = _Path[0].Y;
				int x2 = _Path[1].X;
				int y2 = _Path[1].Y;
				if (_Orientation == Orientation.Vertical)
				{
					int topPoint = Math.Min(y2, y1);
					int bottomPoint = Math.Max(y2, y1);
					// The thumb keeps the path's x1, so it follows a vertical line.
					returnedValue.X = x1; //just valid if x1 = x2
					// Inverse of GetValueFromPosition: Value 5 with range 10 on a 20..120 path
					// gives y 70; an upward path mirrors it as 120 − (70 − 20) = 70.
					returnedValue.Y = (int)((((float)_Value / (float)(_Maximum - _Minimum))) * (bottomPoint - topPoint) + topPoint);
					if (y2 < y1)
						returnedValue.Y = bottomPoint - (returnedValue.Y - topPoint);//just valid if x1 = x2
				}
				else
				{
					throw new NotImplementedException();
				}
			}
			else
			{
				// Unlike GetValueFromPosition, which returns 0, a non-line path throws here, so
				// painting needs a line path.
				throw new NotImplementedException();
			}
			return returnedValue;
		}

		protected override void OnPaint(PaintEventArgs pea)
		{
			Graphics g = pea.Graphics;
			DrawBackground(g);
			Point image = GetPositionFromValue();
			// The thumb is centred on the path point; with Bounds at (100, 50), point (30, 70) and
			// 16-pixel frames, it is drawn at (122, 112).
			_CursorBounds = new Rectangle(Bounds.X + image.X - thumbImages.ImageSize.Width / 2, Bounds.Y + image.Y - thumbImages.ImageSize.Height / 2, thumbImages.ImageSize.Width, thumbImages.ImageSize.Height);
			if (Enabled == false)
			{
				// Frame 4 is the disabled thumb, frame 1 the highlighted and frame 0 the normal
				// one, so the strip needs at least five frames to paint while disabled.
				g.DrawImageUnscaled(thumbImages.Images[4], _CursorBounds.Location); // disable...
			}
			else
			{
				if (Highlighted)
					g.DrawImageUnscaled(thumbImages.Images[1], _CursorBounds.Location);
				else
					g.DrawImageUnscaled(thumbImages.Images[0], _CursorBounds.Location);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				thumbImages.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
