/*
 * Draws a menu's items onto a skinned SkinForm2 popup when the skin archive has a menu layout for
 * the given name, and falls back to the standard ContextMenuStrip display when it does not. Open
 * menus form a chain linked through parentMenu. The static activeMenu is the deepest open menu,
 * and rootMenu is the one opened without a parent. Mouse events from any popup are routed to
 * activeMenu, which passes them up the chain when the pointer is not over its own items. The root
 * starts a shared 50 ms timer that opens a submenu once an item has been hovered long enough.
 * CloseMenusUntil closes menus from the deepest one upward.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using App.Contacts2;

namespace App.Controls
{
	/// <summary>
	/// Summary description for ContextMenu.
	/// </summary>
	public class SkinContextMenu : ContextMenuStrip
	{
		/// <summary>
		/// Set from DateTime.Now.Ticks whenever the selection changes, and read by OpenSubmenu as
		/// the start of the hover delay.
		/// </summary>
		protected long lastSelectTicks;
		public delegate void CloseCallback();

		#region Variables

		/// <summary>
		/// Skin data and images. They are loaded in the constructor only when the archive has a
		/// menu with this layout name.
		/// </summary>
		protected SkinArchive skinFile;
		protected string layoutName;
		protected MenuNode menuData;
		protected SkinRegionImage separatorImage;
		protected SkinRegionImage activeImage;
		protected SkinRegionImage popupImage;
		protected SkinRegionImage checkImage;
		
		protected Brush normalBrush;
		protected Brush grayedBrush;
		protected Brush activeBrush;
		protected Font boldFont;
		protected Font regularFont;
		
		/// <summary>
		/// Content size in pixels, not counting the popup's client offset. UpdateSelection uses it
		/// for a quick range check before searching itemBounds.
		/// </summary>
		protected int totalHeight;
		protected int totalWidth;
		protected int imageColumnWidth;

		protected SkinForm2 popupForm;
		/// <summary>
		/// Holds one rectangle per item, in the same order as Items and already offset by
		/// ClientTopLeft. It is sized in ShowAt, so Items must not change while the popup is shown,
		/// because PaintItems indexes Items by these positions.
		/// </summary>
		protected Rectangle[] itemBounds;
		/// <summary>
		/// The index of the highlighted item, or -1 when no item is highlighted.
		/// </summary>
		protected int selectedIndex;
		protected SkinContextMenu parentMenu;

		/// <summary>
		/// Both are shared by every instance. activeMenu is the deepest open popup and receives all
		/// routed mouse and timer events. rootMenu is set only for a menu opened without a parent.
		/// </summary>
		static protected SkinContextMenu activeMenu;
		static protected SkinContextMenu rootMenu;
		
		/// <summary>
		/// Created only by the root menu and disposed once CloseMenusUntil empties the chain.
		/// Submenus rely on it ticking to open their own children.
		/// </summary>
		static protected System.Windows.Forms.Timer closeTimer;
		protected int textOffsetY;

		protected CloseCallback closeCallback;
		/// <summary>
		/// Starts true when the root opens. It is cleared once the pointer is found over an item or
		/// a click is processed, and HandleMouseUp ignores a release while it is still true.
		/// </summary>
		protected bool captureActive;

		/// <summary>
		/// Read by the mouse handlers to ignore presses and releases that arrive too soon after the
		/// popup opened.
		/// </summary>
		protected DateTime lastOpenTime;
		/// <summary>
		/// The index, in parentMenu, of the item that opened this submenu. It stays -1 for a root
		/// menu.
		/// </summary>
		protected int parentItemIndex = -1;
		/// <summary>
		/// Maps each item to whether it has dropdown items. The value is worked out on first use
		/// and not refreshed, so items added to a dropdown later are not seen as a submenu.
		/// </summary>
		protected Hashtable submenuCache = new Hashtable();
		protected bool hideImages;
		#endregion


		public SkinContextMenu(SkinArchive iFile, string iName)
		{
			this.skinFile = iFile;
			this.layoutName = iName;

			// When FindMenu returns null, the images stay null and ShowAt uses base.Show instead
			// of the skinned popup.
			this.menuData = skinFile.FindMenu(iName);
			if (this.menuData != null)
			{
				this.separatorImage = new SkinRegionImage(skinFile, this.menuData.SeparatorImage);
				this.activeImage = new SkinRegionImage(skinFile, this.menuData.ActiveImage);
				this.popupImage = new SkinRegionImage(skinFile, this.menuData.PopupImage);
				this.checkImage = new SkinRegionImage(skinFile, this.menuData.CheckImage);
			}
		}

		public bool HideImages
		{
			get {return this.hideImages;}
			set {this.hideImages = value;}
		}

		public void ShowAt(Point iPos, CloseCallback iCloseEvent)
		{
			this.ShowAt(iPos, null, -1, iCloseEvent);
		}

		public void ShowAt(Point iPos)
		{
			this.ShowAt(iPos, null, -1, null);
		}

		// Setup form on the closest screen of the menu
		protected void KeepFormOnScreen(Form iForm)
		{
			// Picks the screen whose bounds overlap the form by the largest area. The primary
			// screen is used when no screen overlaps the form.
			Screen iCurScreen = Screen.PrimaryScreen;
			int iOverlap = 0;
			Rectangle rFormBounds = iForm.Bounds;
			foreach(Screen iScreen in Screen.AllScreens)
			{
				Rectangle rTemp = rFormBounds;
				rTemp.Intersect(iScreen.Bounds);
				if (!rTemp.IsEmpty)
				{
					int area = rTemp.Width * rTemp.Height;
					if (area > iOverlap)
					{
						iCurScreen = iScreen;
						iOverlap   = area;
					}
				}
			}

			// Adjust screen
			if (rFormBounds.Right > iCurScreen.WorkingArea.Right)
			{
				// The form is shifted back by its overhang. For example, with a working-area right
				// edge of 1920 and a form at X=1800 that is 200 wide, the right edge is 2000, so X
				// becomes 1720.
				rFormBounds.X -= rFormBounds.Right - iCurScreen.WorkingArea.Right;
			}
			
			if (rFormBounds.Bottom > iCurScreen.WorkingArea.Bottom)
			{
				rFormBounds.Y -= rFormBounds.Bottom - iCurScreen.WorkingArea.Bottom;
			}

			// The left and top clamps run after the right and bottom shifts. A form larger than
			// the working area therefore ends up aligned to the left and top edges.
			if (rFormBounds.X < iCurScreen.WorkingArea.X)
			{
				rFormBounds.X = iCurScreen.WorkingArea.X;
			}

			if (rFormBounds.Y < iCurScreen.WorkingArea.Y)
			{
				rFormBounds.Y = iCurScreen.WorkingArea.Y;
			}

			if (rFormBounds != iForm.Bounds)
				iForm.Bounds = rFormBounds;
		}

		/// <summary>
		/// Builds the popup and measures every item before showing it. iParent and iParentItem link
		/// a submenu into the chain, and a null iParent makes this menu the root.
		/// </summary>
		public void ShowAt(Point iPos, SkinContextMenu iParent, int iParentItem, CloseCallback iCloseEvent)
		{
			if (this.menuData == null)
			{
				base.Show(iPos);
				return;
			}

			this.closeCallback = iCloseEvent;
			this.selectedIndex = -1;
			this.popupForm = new SkinForm2(this.skinFile, this.menuData);

			this.popupForm.ShowInTaskbar = false;

			this.popupForm.Closed += new System.EventHandler(this.HandlePopupClosed);
			this.popupForm.SkinPaint += new SkinForm2.SkinPaintHandler(this.HandleSkinPaint);

			this.regularFont = FontLoader.LoadFont(this.menuData.CaptionFont);
			this.boldFont = new Font(this.regularFont, FontStyle.Bold);
			this.normalBrush = new SolidBrush(this.menuData.NormalStyle.TextColor);
			this.grayedBrush = new SolidBrush(this.menuData.GrayedStyle.TextColor);
			this.activeBrush = new SolidBrush(this.menuData.ActiveStyle.TextColor);

			int max = 0;
			int count = 0;

			Graphics g = this.popupForm.CreateGraphics();
			int fontHeight = 0;

			// Rows are stacked in item order. Separators take the separator image height, and
			// other items take the active image height. For example, heights of 20, 6 and 20 give
			// Y offsets of 0, 20 and 26 and a total height of 46.
			this.itemBounds = new Rectangle[this.Items.Count];

			this.imageColumnWidth = 0;

			foreach(ToolStripItem item in this.Items)
			{
				if (item is ToolStripSeparator)
				{
					this.itemBounds[count].Height = this.separatorImage.Height;
				}
				else
				{
					this.itemBounds[count].Height = this.activeImage.Height;

					SizeF size = g.MeasureString(item.Text, this.regularFont, Int32.MaxValue);
					int width = (int) size.Width;

					// The text's vertical offset comes from the first measured item only. For
					// example, an active image 24 high and a font 16 high give an offset of 4.
					if (fontHeight == 0)
					{
						fontHeight = (int) size.Height;
						this.textOffsetY = (this.activeImage.Height - fontHeight) / 2;
					}

					if (width > max)
						max = width;

					if (item is ToolStripMenuItem)
					{
						ToolStripMenuItem im = (ToolStripMenuItem) item;
						if (im.Image != null)
						{
							// Only the first item that has an image sets the column width, and
							// later images do not widen it. The hideImages check below forces the
							// width back to 0.
							if (imageColumnWidth == 0)
								imageColumnWidth = Math.Max(im.Image.Width, this.imageColumnWidth);

						}
					}
				}
                if (this.hideImages)
                    imageColumnWidth = 0;

				count++;
			}

			g.Dispose();

			// The row width is the widest text plus the check column, the submenu-arrow column and
			// the image column. PaintItems uses the same column order: image, then check, then
			// text, with the arrow at the right edge.
			max += this.checkImage.Width + this.popupImage.Width + this.imageColumnWidth;

			int y = 0;

			for (int i=0; i<count; i++)
			{
				this.itemBounds[i].X = this.popupForm.ClientTopLeft.X;
				this.itemBounds[i].Y = y + this.popupForm.ClientTopLeft.Y;
				this.itemBounds[i].Width = max;

				y += this.itemBounds[i].Height;
			}

			this.totalHeight = y;
			this.totalWidth = max;

			this.popupForm.MouseEnter += new System.EventHandler(this.HandleMouseEnter);
			this.popupForm.MouseMove  += new MouseEventHandler(this.HandleMouseMove);
			this.popupForm.MouseDown  += new MouseEventHandler(this.HandleMouseDown);
			this.popupForm.MouseUp    += new MouseEventHandler(this.HandleMouseUp);

			this.popupForm.Deactivate += new EventHandler(this.HandleDeactivate);

			// This is set before Show. When the popup activates and the parent popup deactivates,
			// the parent's HandleDeactivate therefore sees that it is no longer activeMenu and
			// closes nothing.
			activeMenu = this;

			this.popupForm.SuspendLayout();

			this.popupForm.MinimumSize   = new Size(10, 10);
			this.popupForm.StartPosition = FormStartPosition.Manual;
			this.popupForm.Location      = iPos;
			this.popupForm.ClientSize    = new Size(this.totalWidth, this.totalHeight);
			this.KeepFormOnScreen(this.popupForm);

			this.popupForm.ResumeLayout();

			this.parentMenu = iParent;
			this.parentItemIndex = iParentItem;

			if (iParent == null)
			{
				rootMenu = this;
				// Timer control the mouse away event especially for the parentless menu with left-click
				closeTimer = new System.Windows.Forms.Timer();
				closeTimer.Interval = 50;
				closeTimer.Tick += new EventHandler(this.HandleTimerTick);
				closeTimer.Enabled = true;

				// Capturing the mouse makes the root popup receive clicks outside every menu.
				// ProcessClick then closes the whole chain.
				this.popupForm.Capture = true;
				this.captureActive = true;
			}

			
			this.popupForm.TopMost = true;
			this.popupForm.TopLevel = true;
			this.popupForm.Show();
			
			this.popupForm.BringToFront();
			this.popupForm.Invalidate();

			this.lastOpenTime = DateTime.Now;
		}
		

		private void HandleSkinPaint(System.Drawing.Graphics iGraphics)
		{
			this.PaintItems(iGraphics);
		}

		/// <summary>
		/// Only the deepest menu reacts. Losing focus there closes every open menu.
		/// </summary>
		private void HandleDeactivate(object sender, System.EventArgs e)
		{
			if (activeMenu == this)
			{
				this.CloseMenusUntil(null);
			}
		}

		private void HandleMouseEnter(object sender, System.EventArgs e)
		{
			// The mouse left the controls but we need to restore mouse capture
			this.popupForm.Capture = true;
		}

		private void PaintItems(Graphics iGraphics)
		{
			int i;
			for (i=0; i<this.itemBounds.Length; i++)
			{
				if (this.Items[i] is ToolStripSeparator)
				{
					this.separatorImage.Draw(iGraphics, this.itemBounds[i]);
				}
				else if (this.Items[i] is ToolStripMenuItem)
				{
					ToolStripMenuItem item = (ToolStripMenuItem) this.Items[i];
					
					// A disabled item keeps the grayed text and never gets the highlight image,
					// even when it is the selected item.
					Brush iBrush = this.normalBrush;
					if (item.Enabled == false)
					{ 
						iBrush = this.grayedBrush;
					}
					else if (i == this.selectedIndex)
					{
						iBrush = activeBrush; // Text color
						this.activeImage.Draw(iGraphics, this.itemBounds[i]);
					}

					if (item.Checked)
					{
						// The check mark sits just right of the image column and is centred
						// vertically in the row.
						Rectangle checkRect = new Rectangle(this.popupForm.ClientTopLeft.X  + this.imageColumnWidth, this.itemBounds[i].Top + (this.itemBounds[i].Height - this.checkImage.Height) / 2, this.checkImage.Width, this.checkImage.Height);
						this.checkImage.Draw(iGraphics, checkRect);
					}

					if (item.Image != null && !this.hideImages )
					{
						Rectangle imageRect = new Rectangle(this.popupForm.ClientTopLeft.X, this.itemBounds[i].Top + (this.itemBounds[i].Height - item.Image.Height) / 2, item.Image.Width, item.Image.Height);
						iGraphics.DrawImage(item.Image, imageRect, 0,0, item.Image.Width, item.Image.Height, GraphicsUnit.Pixel);
					}

					// The same cached submenu test is also used in OpenSubmenu and ProcessClick.
					bool SubMenu = item != null && (this.submenuCache.ContainsKey(item) ? (bool) this.submenuCache[item] : (item.DropDownItems != null && item.DropDownItems.Count > 0));

					this.submenuCache[item] = SubMenu;

					// Setup submenu arrow
					if (SubMenu)
					{
						Rectangle r = new Rectangle(this.itemBounds[i].Right -this.popupImage.Width , this.itemBounds[i].Top + (this.itemBounds[i].Height - this.popupImage.Height) / 2, this.popupImage.Width, this.popupImage.Height);
						this.popupImage.Draw(iGraphics, r);
					}

					// Text starts after the image and check columns. The '&' characters are
					// removed below because DrawString would otherwise draw them literally.
					RectangleF textRect = (RectangleF) this.itemBounds[i];
					textRect.X = (float) (this.checkImage.Width + this.imageColumnWidth + this.popupForm.ClientTopLeft.X);
					textRect.Y += this.textOffsetY;

					
					if (boldFont == null)
						boldFont = new Font(regularFont.FontFamily, regularFont.Size, FontStyle.Bold);

					iGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
					// ExtendedMenuItem entries marked DefaultItem are drawn in bold.
					if (item is Animation.ExtendedMenuItem)
					{
						iGraphics.DrawString(item.Text.Replace("&", ""), ((Animation.ExtendedMenuItem) item).DefaultItem ? boldFont : regularFont, iBrush, textRect);
					}
					else
						iGraphics.DrawString(item.Text.Replace("&", ""), regularFont, iBrush, textRect);
				}
			}
		}

		/// <summary>
		/// Called on every timer tick for activeMenu. When nothing is selected here, the call moves
		/// up to the parent, because the pointer may have returned to a parent popup.
		/// </summary>
		private void OpenSubmenu()
		{
			// Check if we must display a new child menu
			if (this.selectedIndex != -1)
			{
				// Ticks are 100 ns units, so dividing by 10000 gives milliseconds. For example, a
				// selection made 1,200,000 ticks ago gives 120 ms, which passes the 100 ms hover
				// delay.
				if (((System.DateTime.Now.Ticks - lastSelectTicks) / 10000) > 100)
				{
					// Delete all menus below myself
					if (activeMenu != this)
					{
						// A deeper menu is closed when its opening item is no longer selected in
						// its own parent, so hovering a different row removes the stale submenu.
						if (activeMenu.parentItemIndex != activeMenu.parentMenu.selectedIndex)
						{
							this.CloseMenusUntil(this);
						}
					}

					if (this.Items.Count > 0 && this.Items[this.selectedIndex] is ToolStripMenuItem)
					{
						// Found hovering spot
						ToolStripMenuItem item = (ToolStripMenuItem) this.Items[this.selectedIndex];

						bool SubMenu = item != null && (this.submenuCache.ContainsKey(item) ? (bool) this.submenuCache[item] : (item.DropDownItems != null && item.DropDownItems.Count > 0));

						this.submenuCache[item] = SubMenu;

						// Check for submenu
						if (SubMenu)
						{
							// A child is opened only from the deepest menu. A menu that still has
							// a child open does not open another one.
							if (activeMenu == this)
							{
								SkinContextMenu test = new SkinContextMenu(this.skinFile, this.layoutName);
								test.AllowMerge = true;

								// Merge moves the dropdown's items into the new menu, and
								// RevertMerge in CloseMenusUntil returns them. The child is placed
								// at the item's right edge minus 5 pixels, level with the item's
								// top.
								ToolStripManager.Merge(item.DropDown, test);
								test.ShowAt(this.popupForm.PointToScreen(new Point(this.itemBounds[this.selectedIndex].Right - 5, this.itemBounds[this.selectedIndex].Top)), this, this.selectedIndex, null);
							}
						}
					}
				}
			}
			else if (this.parentMenu != null)
			{
				this.parentMenu.OpenSubmenu();
			}
		}

		private bool HasSelfParent(SkinContextMenu iMenu)
		{
			if (iMenu != null)
			{
				for (;iMenu.parentMenu != null; iMenu = iMenu.parentMenu)
				{
					if (iMenu.parentMenu == iMenu)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Closes menus from activeMenu up the parent chain until it reaches iMenu. iMenu must
		/// therefore be null or a menu in that chain. Passing null also clears rootMenu and stops
		/// the shared timer.
		/// </summary>
		private void CloseMenusUntil(SkinContextMenu iMenu)
		{
			// Closed the submenu until the specified one (or all if null)
			while (activeMenu != iMenu)
			{
				SkinContextMenu test = activeMenu;
				activeMenu = activeMenu.parentMenu;
				
				// Closing the popup raises HandlePopupClosed, which runs the close callback before
				// the merge is reverted.
				test.popupForm.Close();
				ToolStripManager.RevertMerge(test);
			}

			if (activeMenu == null)
			{
				rootMenu = null;
				if (closeTimer != null)
				{
					closeTimer.Enabled = false;
					closeTimer.Dispose();
					closeTimer = null;
				}
			}
		}

		private Point MousePos
		{
			get {return this.popupForm.PointToClient(Control.MousePosition);}
		}

		/// <summary>
		/// On a change, this records the hover start time and repaints only the old and new rows. A
		/// valid selection also makes the parent select the item that opened this menu, so the
		/// whole path stays highlighted.
		/// </summary>
		private void SetSelection(int iNewSel)
		{
			try
			{
				if (iNewSel != this.selectedIndex)
				{
					this.lastSelectTicks = System.DateTime.Now.Ticks;

					if (this.selectedIndex != -1 && this.selectedIndex < this.itemBounds.Length)
					{
						// Deselect last one
						popupForm.Invalidate(this.itemBounds[this.selectedIndex]);
					}
				
					this.selectedIndex = iNewSel;
					if (this.selectedIndex != -1 && this.selectedIndex < this.itemBounds.Length)
					{
						this.popupForm.Invalidate(this.itemBounds[this.selectedIndex]);

						if (this.parentMenu != null)
						{
							this.parentMenu.SetSelection(this.parentItemIndex);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any failure while repainting is logged, and the selection falls back to -1.
				Log.LogError("{0}: {1}/{2}/{3}.", e.Message, iNewSel, this.selectedIndex, this.itemBounds.Length);
				this.selectedIndex = -1;
			}
		}

		private void UpdateSelection()
		{
			int found    = -1;
			Point mpos   = this.MousePos;

			// A coarse bounds check runs before the per-row search. A point on the 0 edge counts
			// as outside.
			if (mpos.X > 0 &&
				mpos.X < this.totalWidth + this.popupForm.ClientTopLeft.X)
			{
				if (mpos.Y > 0 &&
					mpos.Y < this.totalHeight + this.popupForm.ClientTopLeft.Y)
				{
					for (int i=0; i<this.itemBounds.Length; i++)
					{
						if (this.itemBounds[i].Contains(mpos))
						{
							found = i;
							this.captureActive = false; // Cancel MouseAway timer
							break;
						}
					}
				}
			}

			this.SetSelection(found);

			// When nothing here is under the pointer, the parent checks its own rows, because the
			// pointer may be over a parent popup.
			if (this.selectedIndex == -1 && this.parentMenu != null)
			{
				// Hovering beyond my menu
				this.parentMenu.UpdateSelection();
			}
		}

		/// <summary>
		/// Runs on the deepest menu first. A click with no selection moves up to the parents, and
		/// the root closes everything when nothing in the chain is selected.
		/// </summary>
		private void ProcessClick()
		{
			// Click flag
			this.captureActive = false;

			if (this.selectedIndex != -1)
			{
				ToolStripItem mi = this.Items[this.selectedIndex];
				bool SubMenu = mi is ToolStripMenuItem && (this.submenuCache.ContainsKey(mi) ? (bool) this.submenuCache[mi] : ((ToolStripMenuItem) mi).DropDownItems != null && ((ToolStripMenuItem) mi).DropDownItems.Count > 0);

				this.submenuCache[mi] = SubMenu;

				// Clicking an item that has a submenu does nothing, because hovering opens that
				// submenu.
				if (SubMenu)
					return;

				// All popups are closed before the item's click handler runs.
				this.CloseMenusUntil(null); // Clear all menus
				mi.PerformClick();
				return;
			}

			if (this.parentMenu != null)
			{
				this.parentMenu.ProcessClick();
			}
			else
			{
				this.CloseMenusUntil(null); // Clear all menus
			}
			
		}

		private void HandleMouseDown(object sender, MouseEventArgs e)
		{
			if (activeMenu != null)
			{
				// A press within 50 ms of the deepest popup opening is ignored.
				if (System.DateTime.Now.Subtract(activeMenu.lastOpenTime).TotalMilliseconds > 50)
				{
					activeMenu.ProcessClick(); // Process click (Faster response)
				}
			}
			else
			{
				this.CloseMenusUntil(null);
			}
		}

		private void HandleMouseUp(object sender, MouseEventArgs e)
		{
            // A release is handled only after 500 ms since this popup opened, and only once
            // captureActive has been cleared by hovering an item or by an earlier click.
            if (System.DateTime.Now.Subtract(this.lastOpenTime).TotalMilliseconds > 500 && activeMenu != null)
            {
                if (this.captureActive == false)
                {
                    activeMenu.ProcessClick();
                }
            }
		}

		private void HandleMouseMove(object sender, MouseEventArgs e)
		{
			if (activeMenu != null)
			{
				activeMenu.UpdateSelection();
			}
		}

		private void HandleTimerTick(object sender, System.EventArgs e)
		{
			if (activeMenu != null)
			{
				activeMenu.OpenSubmenu();
			}
		}

		/// <summary>
		/// Only menus shown with a callback have one. Submenus opened by OpenSubmenu pass null.
		/// </summary>
		private void HandlePopupClosed(object sender, System.EventArgs e)
		{
			if (this.closeCallback != null)
			{
				this.closeCallback();
			}
		}
	}
}
