using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Animation
{
	/// <summary>
	/// Tab control that paints its own tabs and highlights the hovered tab.
	/// </summary>
	public class ThemedTabControl : System.Windows.Forms.TabControl
	{
		#region Private data members

		private const int BorderOverlap=5;			// Tab moved over border of 5
		private const int CornerSize=3;			// Size of the tab's cut corners
		private System.Drawing.Color backGroundColor;
		private System.Drawing.Color darkBackGroundColor;
		private System.Collections.ArrayList tabRegions;
		private int nHovering;

		#endregion

		#region Construtor / Destructor

		/// <summary>
		/// Override constructor
		/// </summary>
		public ThemedTabControl()
		{
			// Enable double-buffered user painting
			SetStyle( ControlStyles.UserPaint, true );
			// Skips the separate erase step, so the background and tabs are painted in one pass.
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.DoubleBuffer, true );
			// Repaints the whole control when it is resized.
			SetStyle( ControlStyles.ResizeRedraw, true );

			// Initialize some colors to paint with
			backGroundColor = System.Drawing.SystemColors.Control;
			darkBackGroundColor = System.Drawing.SystemColors.ControlDark;
			// -1 means no tab is hovered.
			nHovering = -1;
		}

		#endregion

		#region Control's overrided methods

		/// <summary>
		/// Overrided OnPaint method, with Doublebuffering
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);

			Draw(e.Graphics);
		}

		/// <summary>
		/// Overrided OnMouseMove method. Set the index of the tab the mous ojust pass over
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			bool bRepaint = false;
			int nLast = nHovering;
			base.OnMouseMove (e);
			nHovering = -1;

			// Hover is detected only after the first paint has built the region cache. The cache
			// is indexed by tab index, so it must hold one region per tab.
			if( null != tabRegions && tabRegions.Count > 0 )
			{
				for( int nIndex = 0; nIndex < TabCount && nIndex < tabRegions.Count; nIndex++ )
				{
					Region r = (Region) tabRegions[nIndex];
					// The position is read from the current cursor rather than from e.
					Point ptPos = this.PointToClient(Control.MousePosition);
					if ( r != null && r.IsVisible( ptPos ) )
					{
						if( nLast != nIndex )
							bRepaint = true;

						nHovering = nIndex;
						break;
					}
				}
			}

			// Repaints only when the hovered tab changes, not on every mouse move.
			if( nHovering != nLast )
				bRepaint = true;

			if( bRepaint )
				this.Invalidate();
		}

		/// <summary>
		/// Overrided OnMouseLeave method. Remove the "just over tab" tab
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave (e);

			// Clears the highlight when the cursor leaves; there is no repaint if nothing was
			// highlighted.
			if( nHovering != -1 )
			{
				nHovering = -1;
				this.Invalidate();
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets background color
		/// </summary>
		public System.Drawing.Color BackGroundColor
		{
			get{ return backGroundColor; }
			// Setters do not invalidate; new colours appear on the next paint.
			set{ backGroundColor = value;}
		}


		/// <summary>
		/// Gets or sets dark background color
		/// </summary>
		public System.Drawing.Color DarkBackGroundColor
		{
			get{ return darkBackGroundColor; }
			set{ darkBackGroundColor = value;}
		}

		#endregion

		#region Private methods

			#region Painting methods

		/// <summary>
		/// Method used to paint the tab control
		/// </summary>
		/// <param name="g">GDI+ object to paint in</param>
		private void Draw(Graphics g)
		{
			if( !Visible )
				return;

			// Get som usefull rectangles
			Rectangle tabClient = this.ClientRectangle;
			Rectangle DisplayClient = this.DisplayRectangle;

			// Fill background rectangle
			Brush control = new SolidBrush(backGroundColor);
			// The whole client area is filled here because the control paints itself entirely.
			g.FillRectangle(control, tabClient);
			control.Dispose();

			int nDelta = SystemInformation.Border3DSize.Width;
			Pen border = new Pen(System.Drawing.SystemColors.ControlDark);
			// Inflating by the 3D border width puts the outline just outside the page area.
			DisplayClient.Inflate(nDelta, nDelta);
			g.DrawRectangle(border, DisplayClient);
			border.Dispose();

			// Save current clip
			System.Drawing.Region clip = g.Clip;

			Rectangle rtClip;
			// Bug with DisplayClient.Width
			int width = DisplayClient.Width + 5;
			// The clip spans the page's horizontal range and the full height, so parts of tabs
			// beyond the page's left or right edge are not drawn. The +5 and -5 cancel out.
			rtClip = new Rectangle(DisplayClient.Left, tabClient.Top, width - 5, tabClient.Height);

			// Set clip to border only
			g.SetClip(rtClip);

			// Draw only tabs and a rectangle when selected 
			if( null == tabRegions )
			{
				// Regions are built only while the cache is null, so tab rectangles are captured
				// once. ResetTabRegions clears the cache so the next paint rebuilds it.
				tabRegions = new ArrayList();

				for( int i = 0; i < TabCount; i++ )
				{
					// Get tab's rectangle
					Rectangle tr = GetTabRect(i);

					// Convert rectangle into region and save it into collection
					Region region = new Region(tr);
					tabRegions.Add(region);
				}
			}

			for( int i = 0; i < TabCount; i++ )
				// Paint current tab
				Draw(g, TabPages[i], i);

			// Restore clipping
			g.Clip = clip;

			// These lines are drawn after the clip is restored so they are not cut off. The page's
			// top edge is drawn on both sides of the selected tab but not under it, which joins
			// the tab to the page.
			if( null != SelectedTab )
			{
				// Fix offset of clipping and paint button surface
				Pen dark = new Pen(System.Drawing.SystemColors.ControlDark);
				g.DrawLine( dark, DisplayClient.Left, DisplayClient.Top, DisplayClient.Left, DisplayClient.Bottom );
				rtClip = GetTabRect(SelectedIndex);
				g.DrawLine( dark, DisplayClient.Left, DisplayClient.Top, rtClip.Left, DisplayClient.Top );
				g.DrawLine( dark, rtClip.Right, DisplayClient.Top, DisplayClient.Right, DisplayClient.Top );
				dark.Dispose();

				// Fix offset of clipping and paint button surface
				DisplayClient.Offset(1, 1);
				// The white highlight runs one pixel inside the dark outline, along the left edge
				// and along the top edge to the right of the selected tab.
				DisplayClient.Width -= 2;
				DisplayClient.Height -= 2;
				Pen white = new Pen(System.Drawing.Color.White);
				g.DrawLine( white, DisplayClient.Left, DisplayClient.Top + 1, DisplayClient.Left, DisplayClient.Bottom );
				rtClip = GetTabRect(SelectedIndex);
				g.DrawLine( white, rtClip.Right, DisplayClient.Top, DisplayClient.Right, DisplayClient.Top );
				white.Dispose();
			}
		}

			#region Drawing tab-related methods

		/// <summary>
		/// Method used to paint one individual tab
		/// </summary>
		/// <param name="g">GDI+ object to use for drawing</param>
		/// <param name="tabPage">TabPage object to represent the tab</param>
		/// <param name="nIndex">Index of the TabPage object</param>
		private void Draw(Graphics g, TabPage tabPage, int nIndex)
		{
			// Get tab rectangle
			Rectangle rt = GetTabRect(nIndex);
			// The text rectangle is kept separately as floats so the image offset can shift it.
			RectangleF rtText = (RectangleF)GetTabRect(nIndex);

			// Check if the tab is selected
			bool bSelected = SelectedIndex == nIndex ? true : false;

			// Initialize points
			Point[] points = new Point[7];
			Point[] points1 = new Point[7];
			if(Alignment == TabAlignment.Top)
			{
				points[0] = new Point(rt.Left, rt.Bottom);		// - initial
				// The sides start CornerSize pixels below the top and the top edge starts CornerSize
				// pixels in, e.g. 3.
				points[1] = new Point(rt.Left, rt.Top + CornerSize);	// - arrow high 
				points[2] = new Point(rt.Left + CornerSize, rt.Top);	// - poiont 
				points[3] = new Point(rt.Right - CornerSize, rt.Top);	// - point 
				points[4] = new Point(rt.Right, rt.Top + CornerSize);	// - arrow high
				points[5] = new Point(rt.Right, rt.Bottom);		// - increase the right width 
				points[6] = new Point(rt.Left , rt.Bottom);		// - a very simle low closure

				// The same outline one pixel inside, used for the white highlight on a selected
				// top tab.
				points1[0] = new Point(rt.Left + 1, rt.Bottom);
				points1[1] = new Point(rt.Left + 1, rt.Top + CornerSize);
				points1[2] = new Point(rt.Left + CornerSize, rt.Top + 1);
				points1[3] = new Point(rt.Right - CornerSize, rt.Top + 1);
				points1[4] = new Point(rt.Right - 1, rt.Top + CornerSize);
				points1[5] = new Point(rt.Right - 1, rt.Bottom);
				points1[6] = new Point(rt.Left + 1, rt.Bottom);
			}
			else
			{
				points[0] = new Point(rt.Left,  rt.Top);
				points[1] = new Point(rt.Right, rt.Top);
				points[2] = new Point(rt.Right, rt.Bottom - CornerSize);
				points[3] = new Point(rt.Right - CornerSize, rt.Bottom);
				points[4] = new Point(rt.Left + CornerSize, rt.Bottom);
				points[5] = new Point(rt.Left, rt.Bottom - CornerSize);
				points[6] = new Point(rt.Left,  rt.Top);

				points1[0] = new Point(rt.Left,  rt.Top);
				points1[1] = new Point(rt.Right, rt.Top);
				points1[2] = new Point(rt.Right, rt.Bottom - CornerSize);
				points1[3] = new Point(rt.Right - CornerSize, rt.Bottom);
				points1[4] = new Point(rt.Left + CornerSize, rt.Bottom);
				points1[5] = new Point(rt.Left, rt.Bottom - CornerSize);
				points1[6] = new Point(rt.Left,  rt.Top);
			}

			// Fill polygon of tab with color depending upon whether it is selected or not
			Brush bs;
			if( bSelected == false )
				bs = new SolidBrush(darkBackGroundColor);
			else
				bs = new SolidBrush(backGroundColor);

			g.FillPolygon(bs, points);
			// The hover strip below is drawn only on unselected tabs. It is 2 pixels high at
			// rt.Top + 2 and inset 2 pixels on each side (width - 4).
			bs.Dispose();

			// Fill background of selected tab for high graphics also
			if( false == bSelected && -1 != nHovering && nIndex == nHovering )
				g.FillRectangle( new SolidBrush(backGroundColor), new Rectangle(rt.Left + 2, rt.Top + 2, rt.Width - 4, 2) );

			// Draw polygon depending on wether it is selected
			g.DrawPolygon( SystemPens.ControlDark, points );

			if( bSelected == true )
			{
				g.DrawPolygon( new Pen(Color.White), points1 );

				Pen p = new Pen(backGroundColor);

				switch( Alignment )
				{
					// Lines in the background colour over the tab's edge facing the page erase the
					// border between them. The bottom layout covers three rows, the top layout
					// two.
					case TabAlignment.Top:
						// Horizontal line to clip off bottoms of tabs
						g.DrawLine( p, rt.Left + 1, rt.Bottom, rt.Right - 1, rt.Bottom );
						g.DrawLine( p, rt.Left + 1, rt.Bottom + 1, rt.Right - 1, rt.Bottom + 1 );
						break;

					case TabAlignment.Bottom:
						g.DrawLine( p, rt.Left + 1, rt.Top, rt.Right - 1, rt.Top );
						g.DrawLine( p, rt.Left + 1, rt.Top - 1, rt.Right - 1, rt.Top - 1 );
						g.DrawLine( p, rt.Left + 1, rt.Top - 2, rt.Right - 1, rt.Top - 2 );
						break;
				};

				p.Dispose();
			}

			// Draw image if it is defined
			if( tabPage.ImageIndex >= 0 && null != ImageList && null != ImageList.Images[tabPage.ImageIndex] )
			{
				int nAddLeft = 8;
				int nAddIns = 2;
				Image img = ImageList.Images[tabPage.ImageIndex];
				Rectangle rtImage = new Rectangle(rt.X + nAddLeft, rt.Y + 1, img.Width, img.Height);

				// Text starts after an 8-pixel margin, the image and a 2-pixel gap. A 16-pixel
				// image moves the text 26 pixels right and narrows it by the same amount.
				float fOffSet = nAddLeft + img.Width + nAddIns;
				// Centres the image vertically; the base Y already carries a 1-pixel offset.
				rtImage.Y += (rt.Height - img.Height)/2 ;

				// Recalculate offset of the text's rectangle
				rtText.X += fOffSet;
				rtText.Width -= fOffSet;

				g.DrawImage(img, rtImage);
			}

			// Set format of string.
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;

			// Set text color
			bs = new SolidBrush(tabPage.ForeColor);

			// Draw string
			g.DrawString(tabPage.Text, Font, bs, rtText, fmt);

			// The focus rectangle is drawn only on the selected tab while the control has focus,
			// inset 3 pixels on each side.
			if( true == Focused )
				if( bSelected == true )
				{
					Rectangle rti = GetTabRect(nIndex);
					Rectangle rtf = new Rectangle( rti.Left + 3, GetTabRect(nIndex).Top + 3, GetTabRect(nIndex).Width - 6, GetTabRect(nIndex).Height - 6  );
					ControlPaint.DrawFocusRectangle( g, rtf );
				}
		}
		#endregion
			#endregion

		#endregion

		#region Other's public methods

		/// <summary>
		/// Public amethod to cleanup this object
		/// </summary>
		public void ResetTabRegions()
		{
			// Hover is cleared too, since its index may not match the rebuilt tabs.
			nHovering = -1;

			if( null != tabRegions )
			{
				tabRegions.Clear();
				tabRegions = null;
			}
		}

		#endregion
	}
}
