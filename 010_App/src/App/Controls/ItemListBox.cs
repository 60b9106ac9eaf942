/*
 * Draws a skinned list of ListItem rows, each with an optional icon and text, and tracks
 * selection, the row under the mouse and per-item icon blinking. The constructor cuts the skin's
 * default background into square icons, picks a text colour per draw state and sets the font,
 * whose setter derives capacity and row size. OnPaint lays rows out downward from Bounds and hands
 * each to PaintItem, which honours the icon visibility the blink timer toggles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App.Controls
{
	public class ItemListBox : ButtonBase
	{
		public ItemListBox(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
			: base (iFile, iData, iForm)
		{
			items = new ItemCollection(this);
			selectionMode = SelectionMode.MultiExtended;
			selectedItems = new SelectedItemCollection();
			focusedItem = null;
			listBox = new ListBox();
			imageList = new ImageList();
			this.blinkTimer = new System.Windows.Forms.Timer();
			this.blinkTimer.Enabled = false;
			this.blinkTimer.Tick += new System.EventHandler(this.blinkTimer_Tick);
			ButtonVisual image = new ButtonVisual(DisplayMode.Default, iFile, iData);
			Bitmap images = (Bitmap)image.Background;
			// Icons are square frames laid along the strip's longer side; a 16x64 strip gives
			// baseRes 16 and levelCount 4, cut at y = 0, 16, 32 and 48.
			int baseRes = Math.Min(images.Height, images.Width);
			int levelCount = Math.Max(images.Height, images.Width) / baseRes;
			Orientation imagesOrientation = (images.Height > images.Width) ? Orientation.Vertical : Orientation.Horizontal;
			imageList.ColorDepth = ColorDepth.Depth32Bit;
			imageList.ImageSize = new Size(baseRes, baseRes);
			for (int i = 0; i < levelCount; i++)
			{
				Rectangle imageRect;
				if (imagesOrientation == Orientation.Horizontal)
					imageRect = new Rectangle(baseRes * i, 0, baseRes, baseRes);
				else
					imageRect = new Rectangle(0, baseRes * i, baseRes, baseRes);
				Bitmap img = (Bitmap)images.Clone(imageRect, images.PixelFormat);
				imageList.Images.Add(img);
			}
			stateColors = new Dictionary<DrawItemState, Color>(5);
			stateColors.Add(DrawItemState.Default, ((LabelNode)iData).FontColor);
			// Assigning through this.Font runs the setter below, which computes capacity and
			// itemSize from Bounds at this point.
			this.Font = new Font("Arial", 11.0f, FontStyle.Bold);
			// Replaces the Default colour just added from FontColor; only the Default, Selected
			// and Disabled keys exist, matching the three states OnPaint produces.
			stateColors[DrawItemState.Default] = iData.StateDefault.StateStyle.TextColor;
			stateColors.Add(DrawItemState.Selected, iData.StatePressed.StateStyle.TextColor);
			stateColors.Add(DrawItemState.Disabled, iData.StateDisabled.StateStyle.TextColor);
			// A Capacity:N entry overrides the font-derived row count, but itemSize keeps the
			// height computed in the Font setter, so it only limits how many rows OnPaint draws.
			Match m = Regex.Match(iData.Parameter, "Capacity:(?<val>\\d+)");
			if (m.Success)
				capacity = int.Parse(m.Groups["val"].Value);
			else capacity = (int)Math.Floor(Bounds.Height / this.Font.Size);
			stringFormat = new StringFormat();
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.Alignment = StringAlignment.Near;
			MouseUp += new MouseEventHandler(this.ItemListBox_MouseUp);
			MouseMove += new MouseEventHandler(this.ItemListBox_MouseMove);

		}

		private void ItemListBox_MouseMove(object sender, MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			this.UpdateFocusedItem(pt);
		}
		private void ItemListBox_MouseUp(object sender, MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			// Only a right-button release opens a menu; the provider event takes precedence over
			// ContextMenuStrip, and a menu that is not a SkinContextMenu is not shown.
			if (e.Button == MouseButtons.Right)
			{
				ContextMenuStrip menu;
				if (ContextMenuProvider != null) {
					ContextMenuProvider(sender, out menu);
				} else
					menu = ContextMenuStrip;
				if (menu != null && typeof(SkinContextMenu).IsInstanceOfType(menu)) {
					SkinContextMenu menua = (SkinContextMenu)menu;
					menua.Show((ItemListBox)sender, pt);
				}
			}
		}

		private void UpdateFocusedItem(Point pt)
		{
			// Row index is the integer quotient of y by the row height; with 16-pixel rows, y = 40
			// gives row 2.
			int returnValue = pt.Y / itemSize.Height;
			if (returnValue < items.Count && returnValue > -1)
			{
				focusedItem = items[returnValue];
			}
			else
			{
				focusedItem = null;
			}
		}

		public new Font Font
		{
			get { return base.Font; }
			set {
				base.Font = value;
				// Capacity is how many font-size units fit in the height, and rows are never
				// shorter than an icon; a 110-pixel height, size 11 and 16-pixel icons give
				// capacity 10 and rows max(11, 16) = 16 high.
				this.capacity = (int)Math.Floor(Bounds.Height / Font.Size);
				this.itemSize.Height = Math.Max(Bounds.Height / Math.Max(capacity, 1), imageList.ImageSize.Height);
				this.itemSize.Width = Bounds.Width - imageList.ImageSize.Width - 4;
			}
		}

		protected override void OnPaint(PaintEventArgs pea)
		{
			Graphics g = pea.Graphics;
			Pen pen = new Pen(ForeColor);
			DrawBackground(g);

			switch (this.BorderStyle)
			{
			case BorderStyle.FixedSingle:
			case BorderStyle.Fixed3D:
				g.DrawRectangle(pen, Bounds);
				break;
			case BorderStyle.None:
			default:
				break;
			}

			for (int i = 0; i < items.Count; i++)
			{
				if (i < Capacity)
				{
					Rectangle rect =
						new Rectangle(Bounds.X, Bounds.Y + (itemSize.Height * i), Bounds.Width, itemSize.Height);
					DrawItemState state = DrawItemState.Default;
					if (this.SelectedItems.Contains(items[i]))
						state = DrawItemState.Selected;
					// Disabled overrides Selected, so a disabled list draws every row in the
					// disabled style.
					if (this.Enabled == false)
						state = DrawItemState.Disabled;
					DrawItemEventArgs drawArgs = new DrawItemEventArgs(g,
						this.Font,
						rect, i,
						state);
					PaintItem(this, drawArgs);
				}
			}
		}
		protected void PaintItem(object sender, DrawItemEventArgs drawArgs)
		{
			int i = drawArgs.Index;
			ListItem item = items[i];
			Graphics g = drawArgs.Graphics;
			Font font = (item.Font == null ? drawArgs.Font : item.Font);
			string s = item.Text;
			int imageCount = this.imageList.Images.Count;

			//아이콘 깜박임
			if (item.iconVisible && item.ImageIndex > -1 && item.ImageIndex < imageCount)
			{
				// The icon is skipped while the blink timer has hidden it or when its index is
				// outside the image list; ImageIndex -1 means no icon.
				Point iconLocation = new Point(Bounds.X + 3, this.Bounds.Y + (this.itemSize.Height * i));
				if (drawArgs.State == DrawItemState.Disabled)
				{
					ControlPaint.DrawImageDisabled(g, this.imageList.Images[item.ImageIndex],
						iconLocation.X, iconLocation.Y, this.BackColor);
				}
				else
				{
					g.DrawImageUnscaled(this.imageList.Images[item.ImageIndex], iconLocation);
				}
			}
			int yOffset = 0;
			// Text starts after a 3-pixel margin, the icon width and another 3 pixels, e.g. 22
			// pixels with 16-pixel icons, so rows align whether or not an item has an icon.
			int xOffset = 3 + imageList.ImageSize.Width + 3;
			int frameStrokeWidth = 1;
			SizeF textSize = g.MeasureString(s, font);
			RectangleF textRect = new RectangleF(
				Bounds.X + xOffset,
				(Bounds.Y + (this.itemSize.Height * i)) + yOffset,
				Bounds.Width - xOffset - frameStrokeWidth, textSize.Height);
			// Disabled text uses base.TextFormat; other states use stringFormat, which keeps each
			// row on one line and trims with an ellipsis.
			if (drawArgs.State == DrawItemState.Disabled)
			{
				ControlPaint.DrawStringDisabled(g, s, font,
					this.BackColor, textRect, base.TextFormat);
			}
			else
			{
				SolidBrush brush = new SolidBrush(this.stateColors[drawArgs.State]);
				g.DrawString(s, font, brush, textRect, this.stringFormat);
			}
		}

		public bool Blink
		{
			get { return blinkTimer.Enabled; }
			set
			{
				if (value)
					this.StartBlink();
				else
					this.StopBlink();
			}
		}

		private void StartBlink()
		{
			blinkTimer.Enabled = true;
			// An interval of 1 makes the first tick come almost at once; each tick then sets the
			// next interval itself.
			blinkTimer.Interval = 1;
		}

		private void StopBlink()
		{
			blinkTimer.Enabled = false;
			// Stopping shows every icon again and resets lastBlinkTime, so no icon is left hidden.
			foreach (ListItem item in items)
			{
				item.iconVisible = true;
				item.lastBlinkTime = DateTime.MinValue;
			}
			Invalidate();
		}

		private void blinkTimer_Tick(object sender, EventArgs e)
		{
			DateTime now = DateTime.Now;
			TimeSpan minFacter = TimeSpan.MaxValue;
			foreach (ListItem item in this.items)
			{
				TimeSpan difference;
				// A failed subtraction is treated as the longest possible elapsed time.
				try
				{
					difference = now - item.lastBlinkTime;
				}
				catch (Exception)
				{
					difference = TimeSpan.MaxValue;
				}

				// Items with a zero IconBlinkInterval never blink and do not affect the next
				// interval.
				if (item.IconBlinkInterval != TimeSpan.Zero)
				{
					TimeSpan differenceSinceIconBlinkInterval
						= difference - item.IconBlinkInterval;

					if (differenceSinceIconBlinkInterval.Milliseconds >= 0)
					{
						item.iconVisible = !item.iconVisible;
						item.lastBlinkTime = now;
					}
					else if (minFacter > differenceSinceIconBlinkInterval
						&& differenceSinceIconBlinkInterval.Milliseconds > 0)
					{
						minFacter = differenceSinceIconBlinkInterval;
					}
				}
			}
			// Repaints so PaintItem picks up the toggled iconVisible flags, then reschedules from
			// the smallest remaining difference found.
			Invalidate();
			blinkTimer.Interval = minFacter.Milliseconds;
		}



		public int Capacity
		{
			get { return capacity; }
			set {
				capacity = value;
				Invalidate();
			}
		}
		protected int capacity;

		#region Selection

		public virtual SelectionMode SelectionMode
		{
			get { return selectionMode; }
			set {
				selectionMode = value;
			}
		}
		protected SelectionMode selectionMode;

		public ListItem SelectedItem
		{
			get
			{
				if (selectedItems.Count <= 0)
					return null;
				return selectedItems[0];
			}
			set
			{
				if (selectionMode != SelectionMode.None)
				{
					// In One mode the new item replaces the selection, otherwise it is appended;
					// an item not in Items or already selected is ignored, and None mode changes
					// nothing.
					if (selectionMode == SelectionMode.One)
						selectedItems.Clear();
					if (!selectedItems.Contains(value) && items.Contains(value))
						selectedItems.Add(value);
				}
			}
		}

		public SelectedItemCollection SelectedItems
		{
			get { return selectedItems; }
		}
		protected SelectedItemCollection selectedItems;

		public ListItem FocusedItem
		{
			get { return focusedItem; }
			set { if (items.Contains(value)) focusedItem = value; }
		}
		protected ListItem focusedItem;

		#endregion

		public Size ItemSize
		{
			get { return itemSize; }
			set {
				itemSize = value;
				Invalidate();
			}
		}
		protected Size itemSize;

		public ImageList ImageList
		{
			get { return imageList; }
			set {
				imageList = value;
				Invalidate();
			}
		}
		protected ImageList imageList;

		public ItemCollection Items
		{
			get { return items; }
		}
		protected ItemCollection items;

		public class ItemCollection : List<ListItem> {
			private ItemListBox owner;

			public ItemCollection() {
				owner = null;
			}

			public ItemCollection(ItemListBox parent) {
				owner = parent;
			}

			public void AddItem(string text, int imageIndex) {
				Add(new ListItem(text, imageIndex));
			}

			public void AddText(string text) {
				Add(new ListItem(text));
			}

			/// <summary>
			/// Use this rather than Clear so the owner's selection keeps no items that have left
			/// the list.
			/// </summary>
			public void ClearItems() {
				if (owner != null) {
					owner.selectedItems.Clear();
				}
				Clear();
			}
		}

		public class SelectedItemCollection : List<ListItem>
		{
			public SelectedItemCollection()
			{
			}
		}

		#region Whole

		protected ListBox listBox;
		protected Font itemFont;

		protected System.Collections.Generic.Dictionary<DrawItemState, Color> stateColors;
		protected StringFormat stringFormat;

		private System.Windows.Forms.Timer blinkTimer;

		#endregion

		public event ContextMenuHandler ContextMenuProvider;
		public delegate void ContextMenuHandler(object sender, out ContextMenuStrip iMenu);
	}
}
