using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls2
{
	/// <summary>
	/// A panel that draws its own light-weight controls (Widget: buttons, check boxes, track bars,
	/// labels and group boxes), each found by its name, inside a frame of eight skin images. A
	/// widget anchored Right keeps its X from the right edge, one anchored Bottom its Y from the
	/// bottom edge. A click on a button or check box raises CheckedChanged, a move of a track bar
	/// ValueChanged. A name that no widget has is ignored, so callers need not check it.
	/// </summary>
	public class ParentHost : UserControl
	{
		#region Image Indexes
		// The images of a button or check box follow Widget.ImageState (Normal, Disable, Down,
		// Over; Down is a check box's checked image). Those of a track bar:
		private const int CursorImageIndex = 0;
		private const int BarImageIndex = 1;
		private const int LeftImageIndex = 2;
		private const int RightImageIndex = 3;
		#endregion

		#region Private Fields
		private List<Widget> widgets = new List<Widget>();
		private Dictionary<string, Widget> widgetsByName = new Dictionary<string, Widget>();
		private Widget hoverWidget;
		private Widget pressedWidget;
		private ToolTip toolTip = new ToolTip();
		private Size originalSize;
		private Size contentSize;
		private bool redraw;
		private Image backgroundLeftTop;
		private Image backgroundRightTop;
		private Image backgroundMiddleTop;
		private Image backgroundLeftBottom;
		private Image backgroundRightBottom;
		private Image backgroundMiddleBottom;
		private Image backgroundMiddleLeft;
		private Image backgroundMiddleRight;
		#endregion

		#region Constructor
		/// <summary>
		/// The owner is not kept: the panel needs nothing of it.
		/// </summary>
		public ParentHost(object parent)
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}
		#endregion

		#region Events
		public event EventHandler<ValueChangedEventArgs> ValueChanged;
		public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
		#endregion

		#region Frame
		public Image BackgroundLeftTop
		{
			get { return backgroundLeftTop; }
			set { backgroundLeftTop = value; }
		}

		public Image BackgroundRightTop
		{
			get { return backgroundRightTop; }
			set { backgroundRightTop = value; }
		}

		public Image BackgroundMiddleTop
		{
			get { return backgroundMiddleTop; }
			set { backgroundMiddleTop = value; }
		}

		public Image BackgroundLeftBottom
		{
			get { return backgroundLeftBottom; }
			set { backgroundLeftBottom = value; }
		}

		public Image BackgroundRightBottom
		{
			get { return backgroundRightBottom; }
			set { backgroundRightBottom = value; }
		}

		public Image BackgroundMiddleBottom
		{
			get { return backgroundMiddleBottom; }
			set { backgroundMiddleBottom = value; }
		}

		public Image BackgroundMiddleLeft
		{
			get { return backgroundMiddleLeft; }
			set { backgroundMiddleLeft = value; }
		}

		public Image BackgroundMiddleRight
		{
			get { return backgroundMiddleRight; }
			set { backgroundMiddleRight = value; }
		}

		/// <summary>
		/// Set when the frame images changed: the panel is painted again, and the flag drops once
		/// it is.
		/// </summary>
		public bool Redraw
		{
			get { return redraw; }
			set
			{
				redraw = value;
				if (redraw)
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The size the panel was designed at; it is never made smaller.
		/// </summary>
		public Size OriginalSize
		{
			get { return originalSize; }
			set
			{
				originalSize = value;
				UpdateMinimumSize();
			}
		}

		/// <summary>
		/// The room the panel keeps for its content inside the frame.
		/// </summary>
		public void SetContentSize(int width, int height)
		{
			contentSize = new Size(width, height);
			UpdateMinimumSize();
		}

		private void UpdateMinimumSize()
		{
			int frameWidth = (backgroundMiddleLeft != null ? backgroundMiddleLeft.Width : 0) + (backgroundMiddleRight != null ? backgroundMiddleRight.Width : 0);
			int frameHeight = (backgroundMiddleTop != null ? backgroundMiddleTop.Height : 0) + (backgroundMiddleBottom != null ? backgroundMiddleBottom.Height : 0);
			MinimumSize = new Size(Math.Max(originalSize.Width, contentSize.Width + frameWidth), Math.Max(originalSize.Height, contentSize.Height + frameHeight));
		}
		#endregion

		#region Adding widgets
		public void AddButton(string name, Point location, Image normal, Image disable, Image down, Image over)
		{
			Widget widget = Add(name, location, Widget.ControlKind.Button);
			SetImages(widget, normal, disable, down, over);
			widget.SizeC = normal.Size;
		}

		/// <summary>
		/// A button with no image: it takes clicks but shows nothing.
		/// </summary>
		public void AddButton(string name, Point location, int width, int height)
		{
			Widget widget = Add(name, location, Widget.ControlKind.Button);
			widget.SizeC = new Size(width, height);
		}

		public void AddCheckBox(string name, Point location, string label, Image normal, Image disable, Image check, Image over)
		{
			Widget widget = Add(name, location, Widget.ControlKind.CheckBox);
			SetImages(widget, normal, disable, check, over);
			widget.Label = label;
			widget.SizeC = new Size(normal.Width + TextRenderer.MeasureText(label, Font).Width, normal.Height);
		}

		/// <summary>
		/// The track bar is as wide as the rectangle and as high as the highest of its images.
		/// </summary>
		public void AddTrackbar(string name, Rectangle bounds, Image left, Image right, Image bar, Image cursor)
		{
			Widget widget = Add(name, bounds.Location, Widget.ControlKind.TrackBar);
			SetTrackbarImages(widget, left, right, bar, cursor);
			widget.SizeC = new Size(bounds.Width, Math.Max(bounds.Height, Math.Max(bar.Height, cursor.Height)));
		}

		public void AddLabel(string name, Rectangle bounds, string text, bool bold, HorizontalAlignment alignment)
		{
			Widget widget = Add(name, bounds.Location, Widget.ControlKind.TextBox);
			widget.SizeC = bounds.Size;
			widget.Label = text;
			widget.Bold = bold;
			widget.TextAlign = alignment;
		}

		public void AddGroupBox(string name, Rectangle bounds)
		{
			Widget widget = Add(name, bounds.Location, Widget.ControlKind.GroupBox);
			widget.SizeC = bounds.Size;
		}

		/// <summary>
		/// A widget added under a name that is taken replaces the one that had it.
		/// </summary>
		private Widget Add(string name, Point location, Widget.ControlKind kind)
		{
			Widget widget = new Widget(this, name, location, kind);
			Widget old;
			if (widgetsByName.TryGetValue(name, out old))
			{
				widgets.Remove(old);
			}
			widgetsByName[name] = widget;
			widgets.Add(widget);
			Place(widget);
			Invalidate();
			return widget;
		}

		/// <summary>
		/// Drops every widget, whose images the skin is about to free.
		/// </summary>
		public void ResetControlSkin()
		{
			widgets.Clear();
			widgetsByName.Clear();
			hoverWidget = null;
			pressedWidget = null;
			Invalidate();
		}
		#endregion

		#region Widget properties
		public void SetButtonImages(string name, Image normal, Image disable, Image down, Image over)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				// The state survives the new images.
				Widget.ImageState state = widget.ImageIndex;
				SetImages(widget, normal, disable, down, over);
				widget.ImageIndex = state;
				Invalidate();
			}
		}

		public void SetTrackbarImages(string name, Image left, Image right, Image bar, Image cursor)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				SetTrackbarImages(widget, left, right, bar, cursor);
				Invalidate();
			}
		}

		private static void SetImages(Widget widget, Image normal, Image disable, Image down, Image over)
		{
			widget.ClearImages();
			widget.AddImage(normal);
			widget.AddImage(disable);
			widget.AddImage(down);
			widget.AddImage(over);
		}

		private static void SetTrackbarImages(Widget widget, Image left, Image right, Image bar, Image cursor)
		{
			widget.ClearImages();
			widget.AddImage(cursor);
			widget.AddImage(bar);
			widget.AddImage(left);
			widget.AddImage(right);
		}

		public void SetGroupBoxColors(string name, Color back, Color shadow)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.BackGroundBrush = new SolidBrush(back);
				widget.ShadowBrush = new SolidBrush(shadow);
				Invalidate();
			}
		}

		/// <summary>
		/// Anchored Right, the X of the location counts from the right edge; anchored Bottom, the Y
		/// from the bottom edge.
		/// </summary>
		public void SetAnchor(string name, AnchorStyles anchor)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.Anchor = anchor;
				Place(widget);
				Invalidate();
			}
		}

		/// <summary>
		/// The location is taken from the edges the widget is anchored to.
		/// </summary>
		public void SetLocation(string name, Point location)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.Origine = location;
				Place(widget);
				Invalidate();
			}
		}

		/// <summary>
		/// Where the widget is now, in client coordinates.
		/// </summary>
		public Point GetLocation(string name)
		{
			Widget widget = Find(name);
			return widget != null ? widget.Position : Point.Empty;
		}

		public void SetSize(string name, Size size)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.SizeC = size;
				Invalidate();
			}
		}

		public Size GetSize(string name)
		{
			Widget widget = Find(name);
			return widget != null ? widget.SizeC : Size.Empty;
		}

		public void SetVisible(string name, bool visible)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.Show = visible;
				Invalidate();
			}
		}

		/// <summary>
		/// Enabling a check box unchecks it, as Widget.Enable goes back to the normal image.
		/// </summary>
		public void SetEnabled(string name, bool enabled)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.Enable = enabled;
				Invalidate();
			}
		}

		public void SetToolTip(string name, string text)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.ToolTipText = text;
			}
		}

		public void SetText(string name, string text)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.Label = text;
				Invalidate();
			}
		}

		public string GetText(string name)
		{
			Widget widget = Find(name);
			return widget != null ? widget.Label : "";
		}

		public bool IsChecked(string name)
		{
			Widget widget = Find(name);
			return widget != null && widget.ImageIndex == Widget.ImageState.Down;
		}

		public void SetMinimum(string name, int value)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.TrackBarMinValue = value;
				Invalidate();
			}
		}

		public int GetMinimum(string name)
		{
			Widget widget = Find(name);
			return widget != null ? widget.TrackBarMinValue : 0;
		}

		public void SetMaximum(string name, int value)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.TrackBarMaxValue = value;
				Invalidate();
			}
		}

		public void SetValue(string name, int value)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.TrackBarValue = value;
				Invalidate();
			}
		}

		public int GetValue(string name)
		{
			Widget widget = Find(name);
			return widget != null ? widget.TrackBarValue : 0;
		}

		/// <summary>
		/// A track bar then fills its bar up to the cursor with a gradient of the progress colours.
		/// </summary>
		public void SetShowProgress(string name, bool show)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.LevelIndicator = show;
				Invalidate();
			}
		}

		public void SetProgressColors(string name, Color begin, Color end)
		{
			Widget widget = Find(name);
			if (widget != null)
			{
				widget.SetLevelColors(begin, end);
				Invalidate();
			}
		}

		/// <summary>
		/// The gap between the edges of the bar and the progress fill, kept as the fill's height.
		/// </summary>
		public void SetProgressMargin(string name, int margin)
		{
			Widget widget = Find(name);
			if (widget != null && widget.GetImage(BarImageIndex) != null)
			{
				widget.LevelHeight = Math.Max(0, widget.GetImage(BarImageIndex).Height - 2 * margin);
				Invalidate();
			}
		}

		private Widget Find(string name)
		{
			Widget widget;
			if (name != null && widgetsByName.TryGetValue(name, out widget))
			{
				return widget;
			}
			return null;
		}
		#endregion

		#region Layout
		private void Place(Widget widget)
		{
			bool fromRight = (widget.Anchor & AnchorStyles.Right) != 0 && (widget.Anchor & AnchorStyles.Left) == 0;
			bool fromBottom = (widget.Anchor & AnchorStyles.Bottom) != 0 && (widget.Anchor & AnchorStyles.Top) == 0;
			widget.Position = new Point(fromRight ? Width - widget.Origine.X : widget.Origine.X, fromBottom ? Height - widget.Origine.Y : widget.Origine.Y);
		}

		protected override void OnResize(EventArgs e)
		{
			foreach (Widget widget in widgets)
			{
				Place(widget);
			}
			base.OnResize(e);
		}
		#endregion

		#region Painting
		/// <summary>
		/// The frame first, then the group boxes, then the other widgets in the order they were
		/// added; the middle of the panel is left to the class above.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			DrawFrame(g);
			foreach (Widget widget in widgets)
			{
				if (widget.Show && widget.Type == Widget.ControlKind.GroupBox)
				{
					DrawGroupBox(g, widget);
				}
			}
			foreach (Widget widget in widgets)
			{
				if (widget.Show)
				{
					switch (widget.Type)
					{
						case Widget.ControlKind.Button:
							DrawImage(g, widget.CurrentImageButton, widget.Position);
							break;
						case Widget.ControlKind.CheckBox:
							DrawCheckBox(g, widget);
							break;
						case Widget.ControlKind.TrackBar:
							DrawTrackbar(g, widget);
							break;
						case Widget.ControlKind.TextBox:
							DrawText(g, widget, new Rectangle(widget.Position, widget.SizeC));
							break;
					}
				}
			}
			redraw = false;
			base.OnPaint(e);
		}

		private void DrawFrame(Graphics g)
		{
			if (backgroundLeftTop == null || backgroundRightTop == null || backgroundMiddleTop == null || backgroundLeftBottom == null || backgroundRightBottom == null || backgroundMiddleBottom == null || backgroundMiddleLeft == null || backgroundMiddleRight == null)
			{
				return;
			}
			// Edges are stretched pixel for pixel, so they keep their colours to the corners
			g.InterpolationMode = InterpolationMode.NearestNeighbor;
			g.PixelOffsetMode = PixelOffsetMode.Half;
			g.DrawImage(backgroundLeftTop, 0, 0, backgroundLeftTop.Width, backgroundLeftTop.Height);
			g.DrawImage(backgroundRightTop, Width - backgroundRightTop.Width, 0, backgroundRightTop.Width, backgroundRightTop.Height);
			g.DrawImage(backgroundLeftBottom, 0, Height - backgroundLeftBottom.Height, backgroundLeftBottom.Width, backgroundLeftBottom.Height);
			g.DrawImage(backgroundRightBottom, Width - backgroundRightBottom.Width, Height - backgroundRightBottom.Height, backgroundRightBottom.Width, backgroundRightBottom.Height);
			g.DrawImage(backgroundMiddleTop, new Rectangle(backgroundLeftTop.Width, 0, Width - backgroundLeftTop.Width - backgroundRightTop.Width, backgroundMiddleTop.Height));
			g.DrawImage(backgroundMiddleBottom, new Rectangle(backgroundLeftBottom.Width, Height - backgroundMiddleBottom.Height, Width - backgroundLeftBottom.Width - backgroundRightBottom.Width, backgroundMiddleBottom.Height));
			g.DrawImage(backgroundMiddleLeft, new Rectangle(0, backgroundLeftTop.Height, backgroundMiddleLeft.Width, Height - backgroundLeftTop.Height - backgroundLeftBottom.Height));
			g.DrawImage(backgroundMiddleRight, new Rectangle(Width - backgroundMiddleRight.Width, backgroundRightTop.Height, backgroundMiddleRight.Width, Height - backgroundRightTop.Height - backgroundRightBottom.Height));
			g.InterpolationMode = InterpolationMode.Default;
			g.PixelOffsetMode = PixelOffsetMode.Default;
		}

		private static void DrawImage(Graphics g, Image image, Point location)
		{
			if (image != null)
			{
				g.DrawImage(image, location.X, location.Y, image.Width, image.Height);
			}
		}

		private void DrawCheckBox(Graphics g, Widget widget)
		{
			Image image = widget.CurrentImageButton;
			DrawImage(g, image, widget.Position);
			int imageWidth = image != null ? image.Width + 2 : 0;
			DrawText(g, widget, new Rectangle(widget.Position.X + imageWidth, widget.Position.Y, widget.SizeC.Width - imageWidth, widget.SizeC.Height));
		}

		private void DrawText(Graphics g, Widget widget, Rectangle bounds)
		{
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
			if (widget.TextAlign == HorizontalAlignment.Right)
			{
				flags |= TextFormatFlags.Right;
			}
			else if (widget.TextAlign == HorizontalAlignment.Center)
			{
				flags |= TextFormatFlags.HorizontalCenter;
			}
			using (Font font = new Font(Font, widget.Bold ? FontStyle.Bold : FontStyle.Regular))
			{
				TextRenderer.DrawText(g, widget.Label, font, bounds, widget.Enable ? ForeColor : SystemColors.GrayText, flags);
			}
		}

		private static void DrawGroupBox(Graphics g, Widget widget)
		{
			Rectangle box = new Rectangle(widget.Position, widget.SizeC);
			Rectangle shadow = box;
			shadow.Offset(3, 3);
			g.FillRectangle(widget.ShadowBrush, shadow);
			g.FillRectangle(widget.BackGroundBrush, box);
		}

		/// <summary>
		/// The left and right images close the bar, the bar image fills the width between them, and
		/// the cursor is centred on the value: at the left end for the minimum, at the right end for
		/// the maximum.
		/// </summary>
		private static void DrawTrackbar(Graphics g, Widget widget)
		{
			Image cursor = widget.GetImage(CursorImageIndex);
			Image bar = widget.GetImage(BarImageIndex);
			Image left = widget.GetImage(LeftImageIndex);
			Image right = widget.GetImage(RightImageIndex);
			if (cursor == null || bar == null || left == null || right == null)
			{
				return;
			}
			Point p = widget.Position;
			int barTop = p.Y + (widget.SizeC.Height - bar.Height) / 2;
			g.DrawImage(left, p.X, barTop, left.Width, left.Height);
			g.DrawImage(bar, new Rectangle(p.X + left.Width, barTop, widget.SizeC.Width - left.Width - right.Width, bar.Height));
			g.DrawImage(right, p.X + widget.SizeC.Width - right.Width, barTop, right.Width, right.Height);

			int cursorX = p.X + ValueOffset(widget);
			if (widget.LevelIndicator && widget.LevelHeight > 0 && cursorX > p.X)
			{
				Rectangle level = new Rectangle(p.X, barTop + (bar.Height - widget.LevelHeight) / 2, cursorX - p.X, widget.LevelHeight);
				using (LinearGradientBrush brush = new LinearGradientBrush(level, widget.LevelColorBegin, widget.LevelColorEnd, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, level);
				}
			}
			widget.CursorRect = new Rectangle(cursorX - cursor.Width / 2, p.Y + (widget.SizeC.Height - cursor.Height) / 2, cursor.Width, cursor.Height);
			g.DrawImage(cursor, widget.CursorRect);
		}

		private static int ValueOffset(Widget widget)
		{
			int range = widget.TrackBarMaxValue - widget.TrackBarMinValue;
			if (range <= 0)
			{
				return 0;
			}
			int value = Math.Max(widget.TrackBarMinValue, Math.Min(widget.TrackBarMaxValue, widget.TrackBarValue));
			return (int)((long)(value - widget.TrackBarMinValue) * widget.SizeC.Width / range);
		}
		#endregion

		#region Mouse
		private Widget HitTest(Point location)
		{
			// The last added is on top
			for (int i = widgets.Count - 1; i >= 0; i--)
			{
				Widget widget = widgets[i];
				if (widget.Show && widget.Enable && widget.Type != Widget.ControlKind.GroupBox && widget.Type != Widget.ControlKind.TextBox && widget.ClickRect.Contains(location))
				{
					return widget;
				}
			}
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			pressedWidget = HitTest(e.Location);
			if (pressedWidget != null)
			{
				if (pressedWidget.Type == Widget.ControlKind.Button)
				{
					pressedWidget.ImageIndex = Widget.ImageState.Down;
					Invalidate();
				}
				else if (pressedWidget.Type == Widget.ControlKind.TrackBar)
				{
					MoveTrackbar(pressedWidget, e.X);
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (pressedWidget != null)
			{
				if (pressedWidget.Type == Widget.ControlKind.TrackBar)
				{
					MoveTrackbar(pressedWidget, e.X);
				}
				return;
			}
			Widget widget = HitTest(e.Location);
			if (widget != hoverWidget)
			{
				SetHover(hoverWidget, false);
				hoverWidget = widget;
				SetHover(hoverWidget, true);
				toolTip.SetToolTip(this, hoverWidget != null ? hoverWidget.ToolTipText : null);
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hoverWidget != null && pressedWidget == null)
			{
				SetHover(hoverWidget, false);
				hoverWidget = null;
				Invalidate();
			}
		}

		/// <summary>
		/// The release raises CheckedChanged only over the widget that was pressed; a check box
		/// turns over first.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Widget widget = pressedWidget;
			pressedWidget = null;
			if (widget == null || !widget.Show || !widget.Enable)
			{
				return;
			}
			bool inside = widget.ClickRect.Contains(e.Location);
			if (widget.Type == Widget.ControlKind.Button)
			{
				widget.ImageIndex = inside ? Widget.ImageState.Over : Widget.ImageState.Normal;
				Invalidate();
				if (inside)
				{
					OnCheckedChanged(widget.Name, false);
				}
			}
			else if (widget.Type == Widget.ControlKind.CheckBox && inside)
			{
				bool check = widget.ImageIndex != Widget.ImageState.Down;
				widget.ImageIndex = check ? Widget.ImageState.Down : Widget.ImageState.Over;
				Invalidate();
				OnCheckedChanged(widget.Name, check);
			}
		}

		/// <summary>
		/// The hover image shows on a button, and on a check box that is not checked.
		/// </summary>
		private static void SetHover(Widget widget, bool over)
		{
			if (widget != null && widget.Enable && widget.ImageIndex != Widget.ImageState.Down && (widget.Type == Widget.ControlKind.Button || widget.Type == Widget.ControlKind.CheckBox))
			{
				widget.ImageIndex = over ? Widget.ImageState.Over : Widget.ImageState.Normal;
			}
		}

		private void MoveTrackbar(Widget widget, int x)
		{
			int value = widget.TrackBarMinValue;
			if (widget.SizeC.Width > 0)
			{
				value += (int)((long)(x - widget.Position.X) * (widget.TrackBarMaxValue - widget.TrackBarMinValue) / widget.SizeC.Width);
			}
			value = Math.Max(widget.TrackBarMinValue, Math.Min(widget.TrackBarMaxValue, value));
			if (value != widget.TrackBarValue)
			{
				widget.TrackBarValue = value;
				Invalidate();
				if (ValueChanged != null)
				{
					ValueChanged(this, new ValueChangedEventArgs(widget.Name, value));
				}
			}
		}

		private void OnCheckedChanged(string name, bool check)
		{
			if (CheckedChanged != null)
			{
				CheckedChanged(this, new CheckedChangedEventArgs(name, check));
			}
		}
		#endregion
	}
}
