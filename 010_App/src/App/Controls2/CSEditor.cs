/*
 * Implements two owner-drawn WinForms controls: a slider that builds its track from a tiled bar
 * image between two end images, and a button that swaps its background among per-state image
 * lists. Both read raw left-button and mouse-move messages in WndProc, track a pressed flag with
 * mouse capture, and then hand every message on to the base class. The slider keeps its value in
 * _Position and its thumb in rectSlider. Setting rectSlider to Rectangle.Empty makes the next
 * paint rebuild the track bitmap and recompute the thumb from the value, while mouse handling
 * moves the thumb directly and derives the value from its pixel offset. The button picks its
 * images by CurrentButtonIndex and falls back to a default gradient when a state has no image at
 * that index.
 */
using System; 
using System.Collections; 
using System.Drawing; 
using System.Drawing.Text; 
using System.Drawing.Imaging; 
using System.Drawing.Drawing2D; 
using System.ComponentModel; 
using System.Windows.Forms; 
 
namespace App.Controls2 
{ 
	/// <summary> 
	/// Slider Bar 
	/// </summary> 
	public class SliderBar : System.Windows.Forms.Control 
	{
        #region Image Indexes
        /// <summary>
        /// Background image index
        /// </summary>
        public const int BackgroundImageIndex = 0;
        /// <summary>
        /// Slider cursor image index
        /// </summary>
        public const int CursorImageIndex = 1;
        /// <summary>
        /// Left corner image index
        /// </summary>
        public const int LeftCornerImageIndex = 2;
        /// <summary>
        /// Right corner image index
        /// </summary>
        public const int RightCornerImageIndex = 3;
        #endregion

        #region Windows Messages
        /// <summary>
        /// Win32 message ids for mouse move, left button down and left button up, compared against
        /// Message.Msg in WndProc.
        /// </summary>
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        #endregion

        #region Private Fields
        /// <summary>
        /// maximum value
        /// </summary>
        int _maximum;
        /// <summary>
        /// minimum value
        /// </summary>
        int _minimum;
        /// <summary>
        /// current value
        /// </summary>
        int _Position;
        #endregion

        #region Constructor, Destructor
		/// <summary>
		/// Starts horizontal at 100x10 with range 0..100 and value 0. rectSlider is left empty so
		/// the first paint computes the thumb from the value, and moveMousePixel of -1 marks that
		/// no grab has happened yet.
		/// </summary>
		public SliderBar() 
        { 
            // Set horizontal by default 
            position = SliderOrientation.Horizontal; 
            // create invisiable slider rectangle 
            rectSlider = Rectangle.Empty; 
 
            // Init our default max and min 
            _maximum = 100; 
            // Minimum must stay below Maximum because the paint and mouse code divide by their
            // difference; the property setters keep that difference at least 1.
            _minimum = 0; 
            
            // Default mouse moving pixel is -1 
            moveMousePixel = -1; 
 
            // Resize height always is default 
            base.Size = new Size (100, 10); 
 
            // Custom draw style 
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true); 
 
            // Set cursor 
            base.Cursor = System.Windows.Forms.Cursors.Hand; 
 
            // allow tooltips 
            mpToolTip = new System.Windows.Forms.ToolTip(); 
            // The tooltip text starts as the current value, 0, but stays hidden until the ToolTip
            // property turns it on.
            mpToolTip.SetToolTip(this, _Position.ToString(System.Globalization.CultureInfo.CurrentCulture)); 
			mpToolTip.Active = false;
		} 
 
		/// <summary> 
		/// Clean up any resources being used. 
		/// </summary> 
		protected override void Dispose( bool disposing ) 
		{ 
			base.Dispose( disposing ); 
		} 
        #endregion

        #region Virutal Functions
		/// <summary> 
		/// OnMouseMessages. 
		/// </summary> 
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)] 
		protected override void WndProc(ref Message m) 
		{ 
			// Now detect left ctrl key down event 
			if (m.Msg == WM_LBUTTONDOWN) 
			{ 
				// detect mouse position 
				Point mousepoint = new Point(DrawingUtils.LowWord((int)m.LParam),DrawingUtils.HighWord((int)m.LParam)); 
 
				// check user select bar or silder 
				if(rectSlider.Contains(mousepoint)) 
				{ 
					// m_bDrop stays set until the button-up message, so a repeated down message
					// during a drag does not reset the grab offset.
					if(!m_bDrop) 
					{ 
						m_bDrop = true; 
						// Capturing the mouse keeps move messages arriving when the pointer leaves
						// the control, so a drag can run to either end.
						base.Capture = true; 
							
						switch(position) 
						{
	                        // In Horizontal mode we know 
	                        // where on the ball we picked up 
	                        // the silder 
	                        case SliderOrientation.Horizontal: 
	                            // moveMousePixel records where inside the thumb it was grabbed.
	                            // For example, a press at x=47 on a thumb at X=40 stores 7, so
	                            // later moves keep that point under the pointer instead of jumping
	                            // the thumb's left edge to it.
	                            moveMousePixel = mousepoint.X - rectSlider.X;
	                            break; 
	                        // In Vertical mode we know 
	                        // where on the ball we picked up 
	                        // the silder 
	                        case SliderOrientation.Vertical: 
	                            moveMousePixel = mousepoint.Y - rectSlider.Y;
	                            break;
						} 
					} 
				}					
				else // select bar to change value and curosr position 
				{ 
					// A click on the track outside the thumb centers the thumb on the click,
					// clamped so it stays one pixel inside each end.
					int offset = 0; 
					switch(position) 
					{ 
						case SliderOrientation.Horizontal: 
							// Example with Width 100 and a 10-pixel thumb at X=1: a click at x=50
							// gives offset 50-1-5=44 and X=45. A click at x=98 would push the
							// right edge to 103, so the offset becomes 100-11-1=88 and the right
							// edge lands at 99.
							if(rectSlider.Right + (mousepoint.X - rectSlider.X - rectSlider.Width/2) >= Width)  
							{ 
								offset = Width - rectSlider.Right - 1; 
							} 
							else if(rectSlider.Left + (mousepoint.X - rectSlider.X - rectSlider.Width/2) <= 0) 
							{ 
                                // Clamping at the left end puts the thumb at X=1; for example,
                                // from X=40 the offset is -39.
                                offset = (rectSlider.Left - 1) * -1; 
							} 
							else 
							{ 
								// Don't go over the end of the bar 
								offset = mousepoint.X - rectSlider.X - rectSlider.Width/2; 
							} 
							// calc offset to move slider 
							rectSlider.Offset(offset, 0); 
                            // Converts the thumb's pixel offset back to a value relative to
                            // Minimum. With X=45, range 0..100, Width 100 and a 10-pixel thumb,
                            // this is 44*100/90 = 48 by integer division. The -1 removes the
                            // one-pixel inset kept at the start of the track.
                            _Position = (rectSlider.X - 1)  * (_maximum - _minimum) / (Width - rectSlider.Width); 
							break; 
                        // We calc offset to slider rectangle size 
						case SliderOrientation.Vertical: 
							if(rectSlider.Bottom + (mousepoint.Y - rectSlider.Y - rectSlider.Height/2) >= Height)  
							{ 
								offset = Height - rectSlider.Bottom - 1; 
							} 
							else if(rectSlider.Top + (mousepoint.Y - rectSlider.Y - rectSlider.Height/2) <= 0) 
							{ 
								offset = (rectSlider.Top - 1) * -1; 
							} 
							else 
							{ 
								// Don't go over the end of the bar 
								offset = mousepoint.Y - rectSlider.Y - rectSlider.Height/2; 
							} 
							// calc offset to move slider 
							rectSlider.Offset(0, offset);
                            // Same conversion along the vertical axis, using the top edge and the
                            // height left after the thumb.
                            _Position = (rectSlider.Y - 1)  * (_maximum - _minimum) / (Height - rectSlider.Height); 
							break; 
					} 
                    // Add minimum value 
                    _Position += _minimum;
					// redraw slider bar 
					Invalidate(); 
					// ValueChanged fires only when the thumb actually moved. A click exactly at
					// the thumb's center gives offset 0 and raises no event, though the value is
					// still recomputed.
					if(offset != 0)
						OnValueChanged();
				} 
				// Every left press focuses the control, whether it hit the thumb or the track.
				Focus(); 
			} 
			// check button up to clear droped flag. 
			if (m.Msg == WM_LBUTTONUP) 
			{ 
				// Release ends any drag and frees the capture, whatever the press hit.
				base.Capture = false; 
				m_bDrop = false; 

                // OnValueChanged replaces the tooltip with the number during a drag; the custom
                // text, if one was set, is put back here on release.
                if(tempString != "")
                    mpToolTip.SetToolTip(this, tempString);
             } 

			// check button moving message 
			if (m.Msg == WM_MOUSEMOVE) 
			{ 
				// LowWord and HighWord mask 16 bits without sign extension. A captured pointer
				// left of or above the control therefore arrives as a large positive coordinate
				// and fails the range test below.
				Point mousepoint = new Point(DrawingUtils.LowWord((int)m.LParam),DrawingUtils.HighWord((int)m.LParam)); 
 
				bool bValid = false; 
				// bValid checks only the axis the slider runs along, so the pointer may stray off
				// the other axis while dragging.
				if(position == SliderOrientation.Horizontal) 
				{ 
					if(mousepoint.X >= 0 && mousepoint.X < Width) 
						bValid = true; 
				} 
				else 
				{ 
					if(mousepoint.Y >= 0 && mousepoint.Y < Height) 
						bValid = true; 
				} 
				// if droped flag is true 
				if(m_bDrop) 
				{ 
					// see if the mouse is still on th bar 
					if(bValid) 
					{
                        int offset = 0;
                        try
                        {
                            switch (position)
                            {
                                case SliderOrientation.Horizontal:
                                    // Dragging uses the same clamping as a track click, but
                                    // subtracts moveMousePixel instead of half the thumb, so the
                                    // grabbed point follows the pointer.
                                    if (rectSlider.Right + (mousepoint.X - rectSlider.X - moveMousePixel) >= Width)
                                    {
                                        offset = Width - rectSlider.Right - 1;
                                    }
                                    else if (rectSlider.Left + (mousepoint.X - rectSlider.X - moveMousePixel) <= 0)
                                    {
                                        offset = (rectSlider.Left - 1) * -1;
                                    }
                                    else
                                    {
                                        // Don't go over the end of the bar 
                                        offset = mousepoint.X - rectSlider.X - moveMousePixel;
                                    }

                                    rectSlider.Offset(offset, 0);
                                    // The divisor here is the control length minus the thumb minus
                                    // 2. For example, X=53 on a 100-wide control with a 10-pixel
                                    // thumb and range 0..100 gives 52*100/88 = 59.
                                    _Position = (rectSlider.X - 1) * (_maximum - _minimum) / (Width - rectSlider.Width - 2);
                                    break;
                                case SliderOrientation.Vertical:
                                    if (rectSlider.Bottom + (mousepoint.Y - rectSlider.Y - moveMousePixel) >= Height)
                                    {
                                        offset = Height - rectSlider.Bottom - 1;
                                    }
                                    else if (rectSlider.Top + (mousepoint.Y - rectSlider.Y - moveMousePixel) <= 0)
                                    {
                                        offset = (rectSlider.Top - 1) * -1;
                                    }
                                    else
                                    {
                                        // Don't go over the end of the bar 
                                        offset = mousepoint.Y - rectSlider.Y - moveMousePixel;
                                    }
                                    rectSlider.Offset(0, offset);
                                    // Vertical counterpart, using the top edge and the height
                                    // minus the thumb minus 2.
                                    _Position = (rectSlider.Y - 1) * (_maximum - _minimum) / (Height - rectSlider.Height - 2);
                                    break;
                            }
                        }
                        catch (System.Exception)
                        { }
                        finally
                        {
                            // Add minimum value to position
                            _Position += _minimum;
                            // redraw
                            Invalidate();
                            // The finally block runs after the switch even if it threw. It adds
                            // Minimum and repaints, and raises the event only for a non-zero
                            // offset.
                            if(offset != 0)
						        OnValueChanged();
                        }
					} 
				} 
			} 
 
			// Every message, including the three handled above, still reaches the base class, so
			// the normal Mouse events and default processing take place.
			base.WndProc(ref m); 
		} 
 
		/// <summary> 
		/// OnSizeChanged 
		/// </summary> 
		protected override void OnSizeChanged(EventArgs e) 
		{ 
			// Emptying rectSlider makes the next paint recompute the thumb for the new size and
			// makes OnPaintBackground redraw the track bitmap.
			rectSlider = Rectangle.Empty; 
 
			base.OnSizeChanged(e); 
		} 
 
		/// <summary> 
		/// OnPaintBackground 
		/// </summary> 
		protected override void OnPaintBackground(PaintEventArgs pevent) 
		{ 
			// An empty rectSlider doubles as the signal that the track bitmap needs rebuilding.
			// LoadResource does nothing unless a bar image and both corner images are set.
			if(rectSlider == Rectangle.Empty) 
				LoadResource(); 
			base.OnPaintBackground(pevent);
		} 
 
		/// <summary> 
		/// OnPaint 
		/// </summary> 
		protected override void OnPaint(PaintEventArgs e) 
		{ 
			// The indicator and thumb are drawn over the background the base class has already
			// painted from BackgroundImage.
			PaintBackground(e.Graphics); 
			base.OnPaint(e); 
		}

        /// <summary>
        /// OnEnabledChanged
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // LoadResource runs first so that backGroundImage refers to a freshly drawn track.
            // GetImageSource then returns that track when enabled, or a grayscale copy of it when
            // disabled, and the result becomes BackgroundImage.
            LoadResource();
            BackgroundImage = GetImageSource(BackgroundImageIndex);
            base.OnEnabledChanged(e);
        }
        #endregion

        #region Public Methods

        #region Public Properties
        /// <summary> 
        /// Default Loction 
        /// </summary> 
        public System.Drawing.Size DefaultLocation 
        { 
            get { return m_DefaultControlLocation; } 
            set { m_DefaultControlLocation = value; } 
        }

        /// <summary>
        /// ToolTip
        /// </summary>
        public bool ToolTip
        {
            get { return mpToolTip.Active; }
            set
            {
                // Turning the tooltip on or off also resets its text: the custom ToolTipText if
                // one is set, otherwise the current value.
                mpToolTip.Active = value;
                if (tempString == "")
                {
                    mpToolTip.SetToolTip(this, _Position.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }
                else
                {
                    mpToolTip.SetToolTip(this, tempString);
                }
            }
        }

        /// <summary>
        /// ToolTipText
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return tempString;
            }
            set
            {
                // Setting the text does not update the tooltip at once. It is applied when ToolTip
                // is set or on the next left-button release.
                tempString = value;
            }
        }

        /// <summary>
        /// Level Indicator
        /// </summary>
        public bool LevelIndicator
        {
            // Takes effect only when a BackgroundImage exists and LevelHeight is above 0.
            // PaintBackground then fills a strip from the start of the track to the thumb's
            // center.
            get { return m_IndicatorEnable; } 
            set { m_IndicatorEnable = value; } 
        }

        /// <summary>
        /// LevelColor
        /// </summary>
        public void SetLevelColors(Color begin, Color end)
        {
            // End colors for the indicator gradient, which runs across the bar's thickness (top to
            // bottom on a horizontal slider).
            m_BeginIndicatorColor = begin;
            m_EndIndicatorColor = end;
        }

        /// <summary>
        /// LevelHeight
        /// </summary>
        public int LevelHeight
        {
            // Thickness in pixels of the indicator strip. Setting ImageBar overwrites it with 4,
            // or with 0 when the image is null.
            get { return m_LevelHeight; } 
            set { m_LevelHeight = value; } 
        }

        /// <summary>
        /// Orientation 
        /// </summary>
        public SliderOrientation Orientation 
        { 
            get { return position; } 
            // Either branch swaps width and height, turning for example a 100x10 control into
            // 10x100 before the new orientation is stored.
            set 
            { 
                // We need to resize this control when change the position 
                if (position == SliderOrientation.Horizontal) 
                { 
                    // swap height and width, because we set this control  
                    // only support the height is always normal 
                    Size = new Size(Size.Height, Size.Width); 
                } 
                else 
                { 
                    Size = new Size(Size.Height, Size.Width); 
                } 
 
                // reset position 
                position = value; 
                // The thumb is rebuilt for the new axis on the next paint.
                rectSlider = Rectangle.Empty; 
                // redraw 
                Invalidate(); 
            } 
        } 
 
        /// <summary>  
        /// Bar image in the middle size. 
        /// </summary> 
        public Image ImageBar 
        { 
            get { return sourceMiddleImage; } 
            set 
            { 
                   // Reset indiactor hegiht to draw 
                   m_LevelHeight = 0; 
 
                // Set image 
                sourceMiddleImage = value; 
                if (value != null) 
                { 
                    // Check horizontal ? 
                    if (position == SliderOrientation.Horizontal) 
                    { 
                        // A blank bitmap spans the control's length and takes the bar image's
                        // thickness, and LoadResource later tiles the bar and corner images into
                        // it. For example, a 200-wide horizontal slider with an 8-pixel-high bar
                        // image gets a 200x8 bitmap.
                        BackgroundImage = new Bitmap(Width, sourceMiddleImage.Height); 
                    } 
                    else 
                    { 
                        BackgroundImage = new Bitmap(sourceMiddleImage.Width, Height); 
                    } 
                       // The control is resized to that bitmap, so a horizontal slider's height
                       // becomes the bar image's height.
                       MinimumSize = new Size(BackgroundImage.Width, BackgroundImage.Height); 
                       Size = new Size(BackgroundImage.Width, BackgroundImage.Height); 
 
                   	// default value for response height
					m_LevelHeight = 4;
                } 
                else 
                { 
                       // Without a bar image, the control returns to the 100x10 default and
                       // PaintBackground's gradient fallback.
                       Size = new Size(100, 10); 
                }
				// Reset slider bar
				rectSlider = Rectangle.Empty;
				Invalidate();
            } 
        } 
 
        /// <summary> 
        /// Image in the left side. 
        /// </summary> 
        public Image LeftCorner 
        { 
            get { return sourceLeftCornerImage; } 
            // Corner images take effect only at the next LoadResource, which runs when rectSlider
            // is empty or Enabled changes.
            set { sourceLeftCornerImage = value; } 
        } 
 
        /// <summary> 
        /// Image in the right side. 
        /// </summary> 
        public Image RightCorner 
        { 
            get { return sourceRightCornerImage; } 
            set { sourceRightCornerImage = value; } 
        } 
 
        /// <summary> 
        /// Slider ball image 
        /// </summary> 
        public Image ImageCursor 
        { 
            get { return sourceSlideImage; } 
            // The thumb image's size sets the thumb rectangle the next time it is computed.
            // Without one, a 10x10 thumb is filled with a green gradient.
            set { sourceSlideImage = value; } 
        } 
 
        /// <summary> 
        /// slider position value 
        /// </summary> 
        public int Value 
        { 
            get { return _Position;} 
            set 
            { 
                // Values outside Minimum..Maximum are ignored without error. An accepted value
                // raises no ValueChanged; it only empties rectSlider so the thumb is repositioned
                // on the next paint.
                if(value >= _minimum && value <= _maximum) 
                {
                    _Position = value; 
                    rectSlider = Rectangle.Empty; 
                    Invalidate(); 
                }
            }
        }

        /// <summary> 
        /// Get / Set Minimum 
        /// </summary> 
        public int Minimum 
        { 
            get { return _minimum;} 
            set
            {
                // Rejects negatives and anything not below Maximum, which keeps Maximum-Minimum at
                // least 1 for the divisions in the paint and mouse code. The current value is left
                // as it is.
                if (value >=0 && value < _maximum)
                {
                    _minimum = value;
                }
            }
        }

        /// <summary> 
        /// Get / Set Maximum 
        /// </summary> 
        public int Maximum
        {
            get { return _maximum; }
            set
            {
                // Must exceed Minimum, which is never negative, so the range stays at least 1
                // wide. As with Minimum, the current value is not adjusted.
                if (value >= 0 && value > _minimum)
                {
                    _maximum = value;
                }
            }
        } 
        #endregion 

		#region Delegate and Event
		/// <summary>
		/// Raised only for mouse-driven changes, with an empty name and the new value.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs> ValueChanged;

        #region Raise event
		protected virtual void OnValueChanged() 
		{
            // Each mouse-driven change shows the new number in the tooltip, replacing any custom
            // text until the button is released.
            mpToolTip.SetToolTip(this, _Position.ToString(System.Globalization.CultureInfo.CurrentCulture));
            // Event will be raised if the delgate is not null. 
			if (ValueChanged != null)
				ValueChanged(this, new ValueChangedEventArgs("", _Position)); 
        }
        #endregion Raise event

        #endregion Delegate and Event
        #endregion

        #region Private Methods
        #region Load Image and set all images
        /// <summary> 
        /// Load bar and slider image 
        /// </summary> 
        private void LoadResource() 
        { 
            // All four images must exist. When ImageBar was never set, BackgroundImage is normally
            // null and the gradient fallback is drawn instead.
            if(BackgroundImage == null || sourceMiddleImage == null || 
                sourceLeftCornerImage == null || sourceRightCornerImage == null) 
                return;

            // BackgroundImage 
            Graphics BackgroundGraphics = Graphics.FromImage(BackgroundImage); 
            if(BackgroundGraphics !=null) 
            { 
                BackgroundGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear; 
                // Dest rectangle 
                Rectangle rect = new Rectangle(0,0,sourceMiddleImage.Width,sourceMiddleImage.Height); 
                // fill rectangle 
                Rectangle fillRect; 
                // Calc rectangle by position 
                if(position == SliderOrientation.Horizontal) 
                    fillRect = new Rectangle(sourceLeftCornerImage.Width, 0, BackgroundImage.Width-(sourceLeftCornerImage.Width+sourceRightCornerImage.Width),BackgroundImage.Height);
                else
                    fillRect = new Rectangle(0,sourceLeftCornerImage.Height,BackgroundImage.Width,BackgroundImage.Height-(sourceLeftCornerImage.Height+sourceRightCornerImage.Height)); 
 
                // Fill it 
                TextureBrush br = new TextureBrush(sourceMiddleImage, rect); 
                // The bar image is tiled along the strip between the two corner images. For
                // example, a 200-wide bitmap with 6-pixel corners is filled from x=6 for 188
                // pixels.
                br.WrapMode = WrapMode.Tile; 
                BackgroundGraphics.FillRectangle(br, fillRect); 
 
                // Draw Image 
                backGroundImage= BackgroundImage; 
 
                // Draw left corner 
                if (position == SliderOrientation.Horizontal) 
                    BackgroundGraphics.DrawImage(GetImageSource(LeftCornerImageIndex), 
                        new Rectangle(0, 0, sourceLeftCornerImage.Width, BackgroundImage.Height), 
                        new Rectangle(0, 0, sourceLeftCornerImage.Width, sourceLeftCornerImage.Height), 
                        GraphicsUnit.Pixel); 
                else 
                    BackgroundGraphics.DrawImage(GetImageSource(LeftCornerImageIndex), 
                        new Rectangle(0, 0, BackgroundImage.Width, sourceLeftCornerImage.Height),
                        new Rectangle(0, 0, sourceLeftCornerImage.Width, sourceLeftCornerImage.Height),
                        GraphicsUnit.Pixel);

                // Draw right corner 
                if(position == SliderOrientation.Horizontal) 
                    BackgroundGraphics.DrawImage(GetImageSource(RightCornerImageIndex),
                        new Rectangle(BackgroundImage.Width - sourceRightCornerImage.Width,0,sourceRightCornerImage.Width ,BackgroundImage.Height),
                        new Rectangle(0,0,sourceRightCornerImage.Width ,sourceRightCornerImage.Height), 
                        GraphicsUnit.Pixel); 
                else 
                    BackgroundGraphics.DrawImage(GetImageSource(RightCornerImageIndex),
                        new Rectangle(0,BackgroundImage.Height - sourceRightCornerImage.Height,BackgroundImage.Width,sourceRightCornerImage.Height), 
                        new Rectangle(0,0,sourceRightCornerImage.Width ,sourceRightCornerImage.Height), 
                        GraphicsUnit.Pixel); 
 
                // The corners above are stretched to the bitmap's full thickness and come from
                // GetImageSource, so they are gray when disabled. All drawing goes straight into
                // BackgroundImage, changing the track bitmap in place.
                BackgroundGraphics.Dispose(); 
            } 
        }

        #endregion
        #region PaintBackground
        /// <summary> 
        /// PaintBackground on graphics object 
        /// </summary> 
        private void PaintBackground(Graphics g) 
        { 
            // Indiactor rectnalge 
            RectangleF recIndiactor=RectangleF.Empty; 
 
                // Anti alias 
                g.InterpolationMode = InterpolationMode.HighQualityBilinear; 
            g.SmoothingMode = SmoothingMode.AntiAlias; 
 
            // Slider bar size 
            Size sliderBarSize; 
            // The thumb size comes from the thumb image, otherwise a fixed 10x10.
            if(sourceSlideImage != null) 
                sliderBarSize = new Size(sourceSlideImage.Width, sourceSlideImage.Height); 
            else 
                sliderBarSize = new Size(10, 10);
            // Gradients run across the bar: top to bottom for a horizontal slider; the vertical
            // case below switches to left to right.
            LinearGradientMode gradientMode = LinearGradientMode.Vertical;
            int offset;
            // Check rectangle
            switch(position) 
            { 
                case SliderOrientation.Horizontal: 
                    // The thumb is recomputed only after rectSlider was emptied; otherwise the
                    // rectangle placed by the mouse code is kept.
                    if(rectSlider == Rectangle.Empty || rectSlider.Width == 0 || rectSlider.Height == 0) 
                   	{ 
                        // Maps the value onto the free track length. For example, value 50 in
                        // 0..100 on a 100-wide control with a 10-wide thumb gives 50*90/100 = 45.
                        // An offset of 0 is nudged to 1, and value 100 (90+10=100) becomes 89,
                        // which keeps the one-pixel inset the mouse code expects.
                        offset = (_Position - _minimum) * (ClientRectangle.Width - sliderBarSize.Width) / (_maximum - _minimum); 
						// Don't occure 0 position condition 
						if(offset == 0) 
							offset++; 
                        // X position somthing wrong, so we force a oddone 
						if(offset + sliderBarSize.Width == ClientRectangle.Width) 
							offset--; 
						// The horizontal thumb keeps the thumb image's own height and sits at the
						// top edge.
						rectSlider = new Rectangle(offset, 0, sliderBarSize.Width, sliderBarSize.Height); 
                    }
                    break;
                case SliderOrientation.Vertical:
                    gradientMode = LinearGradientMode.Horizontal;
                    if (rectSlider == Rectangle.Empty || rectSlider.Width == 0 || rectSlider.Height == 0)
                    {
                        // The vertical mapping uses the height left after the thumb, with the same
                        // integer rounding.
                        offset = (_Position - _minimum) * (ClientRectangle.Height - sliderBarSize.Height) / (_maximum - _minimum);
                        // Don't occure 0 position condition 
                        if (offset == 0)
                            offset++;
                        // X position somthing wrong, so we force a oddone 
                        if (offset + ClientRectangle.Width == ClientRectangle.Height)
                            offset--;
                        // The vertical thumb spans the full client width whatever the thumb
                        // image's width; DrawImage later stretches the image into it.
                        rectSlider = new Rectangle(0, offset, ClientRectangle.Width, sliderBarSize.Height);
                    }
                    break;
            } 
 
            // Enable control 
            if(Enabled) 
            { 
                // No backgdoun image 
                if(BackgroundImage == null) 
                { 
                    // Draw default background images 
                    g.FillRectangle(new LinearGradientBrush(ClientRectangle,Color.LightSkyBlue,Color.Blue,gradientMode),ClientRectangle);
                }
                else
                {
                    // Draw indiactor  
                    if (m_IndicatorEnable && m_LevelHeight > 0)
                    {
                        int iHeight;
                        if (position == SliderOrientation.Horizontal)
                        {
                            // On left and right side
                            iHeight = m_LevelHeight;
                            // The indicator strip is centered across the bar. With a 20-pixel-high
                            // bitmap and LevelHeight 4, it starts at y=8 and runs from x=0 to the
                            // thumb's center.
                            int yPosition = BackgroundImage.Height / 2 - iHeight / 2;
                            recIndiactor = new RectangleF(0, yPosition, rectSlider.Left + rectSlider.Width / 2, iHeight);
                        }
                        else
                        {
                            int iWidth = m_LevelHeight;
                            int xPosition = BackgroundImage.Width / 2 - iWidth / 2;
                            // The vertical strip runs from the top down to the thumb's center.
                            recIndiactor = new RectangleF(xPosition, 0, iWidth, rectSlider.Top + rectSlider.Height / 2);
                        }
                        // With radius 6, CreateRoundedPath returns a capsule whenever the strip's
                        // smaller side is 12 pixels or less, as with the default thickness of 4.
                        System.Drawing.Drawing2D.GraphicsPath pathRect = DrawingUtils.CreateRoundedPath(recIndiactor, 6.0f);
                        g.FillPath(
                            new LinearGradientBrush(recIndiactor, m_BeginIndicatorColor, m_EndIndicatorColor, gradientMode),
                            pathRect);
                    }
                }
            }
 
            // Without a thumb image, the thumb is a green gradient rectangle, drawn the same way
            // when disabled.
            if(sourceSlideImage == null) 
                g.FillRectangle(new LinearGradientBrush(rectSlider, Color.LightGreen, Color.Green, gradientMode), rectSlider); 
            else 
            { 
                // Draw Slider bar 
                g.InterpolationMode = InterpolationMode.HighQualityBilinear; 
                // When disabled, OnEnabledChanged has set a grayscale BackgroundImage, which is
                // stretched over the whole control here before the thumb is drawn.
                if(!Enabled && BackgroundImage != null) 
                    g.DrawImage(BackgroundImage,new Rectangle(0, 0, Width, Height),  
                        new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height),  
                        GraphicsUnit.Pixel); 
                // While disabled, GetImageSource makes a new grayscale copy of the thumb image on
                // every paint.
                g.DrawImage(GetImageSource(CursorImageIndex), rectSlider,  
                    new Rectangle(0, 0, sourceSlideImage.Width, sourceSlideImage.Height),  
                    GraphicsUnit.Pixel); 
            } 
        } 
        #endregion 
 
        #region Get all Images by type
        /// <summary> 
        /// Get image source 
        /// </summary> 
        private Image GetImageSource(int type) 
        { 
            Image img = null; 
            // When enabled, returns the stored image. When disabled, returns a new grayscale copy
            // from ToGrayscale, or null if the stored image is null. Unknown indexes return null.
            switch(type) 
            { 
                case BackgroundImageIndex: 
                    return (Enabled) ? backGroundImage : DrawingUtils.ToGrayscale(backGroundImage); 
                case CursorImageIndex: 
                    return (Enabled) ? sourceSlideImage : DrawingUtils.ToGrayscale(sourceSlideImage); 
                 case LeftCornerImageIndex: 
                    return (Enabled) ? sourceLeftCornerImage : DrawingUtils.ToGrayscale(sourceLeftCornerImage); 
                case RightCornerImageIndex: 
                     return (Enabled) ? sourceRightCornerImage : DrawingUtils.ToGrayscale(sourceRightCornerImage); 
                default: 
                    return img; 
            } 
        } 
        #endregion
        #endregion

		#region Private Fields 
 
        /// <summary>
        /// Images for the two track ends; on a vertical slider, LoadResource draws the left one at
        /// the top and the right one at the bottom.
        /// </summary>
        Image sourceLeftCornerImage;
        /// <summary>
        /// Right corner image
        /// </summary>
        Image sourceRightCornerImage;
        /// <summary>
        /// Slider image
        /// </summary>
        Image sourceSlideImage;
        /// <summary>
        /// Background image
        /// </summary>
        Image backGroundImage;
        /// <summary>
        /// Middle lane image
        /// </summary>
        Image sourceMiddleImage;
        /// <summary>
        /// Orentation
        /// </summary>
        SliderOrientation position;

        /// <summary>
        /// Indiactor color
        /// </summary>
        private Color m_BeginIndicatorColor;
        /// <summary>
        /// Indicator gradient end color, set together with the begin color by SetLevelColors; both
        /// stay Color.Empty until then.
        /// </summary>
        private Color m_EndIndicatorColor;
        /// <summary>
        /// Indicator height
        /// </summary>
        private int m_LevelHeight;
        /// <summary>
        /// Check indiactor enable flag
        /// </summary>
        private bool m_IndicatorEnable;

        /// <summary>
        /// positon of slider
        /// </summary>
        Rectangle rectSlider; 
		/// <summary> 
		/// Mouse moving position 
		/// </summary> 
		int moveMousePixel; 
 
		/// <summary> 
		/// May drop the slider ? 
		/// </summary> 
		private bool m_bDrop; 

        /// <summary>
        /// Default location size
        /// </summary>
        private Size m_DefaultControlLocation;

        /// <summary>
        /// Tooltip shared by the ToolTip property, the release handler and OnValueChanged.
        /// tempString holds the custom text, and the empty string means none is set.
        /// </summary>
        private ToolTip mpToolTip;
        private string tempString = "";
        #endregion
    }

	/// <summary> 
	/// Image control 
	/// </summary> 
	public class ImageButton : System.Windows.Forms.Control 
	{
        #region Windows Messages
        /// <summary>
        /// Win32 message ids for mouse move, left button down and left button up, checked in this
        /// control's WndProc.
        /// </summary>
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        #endregion

        #region Private Fields
        /// <summary>
        /// Current button
        /// </summary>
        int CurrentButtonIndex;
        /// <summary> 
        /// Image Array 
        /// </summary> 
        ArrayList arrayButtonImage;
        /// <summary> 
        /// Down Image 
        /// </summary> 
        ArrayList arrayDefaultImage;
        /// <summary> 
        /// Disable Image 
        /// </summary> 
        ArrayList arrayDisableImage;
        /// <summary> 
        /// Over Image 
        /// </summary> 
        ArrayList arrayOverImage;
        /// <summary> 
        /// Focus Image 
        /// </summary> 
        ArrayList arrayFocusImage;
        #endregion

        #region Drop Flag
        /// <summary>
        /// May drop it ?
        /// </summary>
        private bool m_bDrop;
        #endregion

        #region Default location size
        /// <summary>
        /// Default location size
        /// </summary>
        private Size m_DefaultControlLocation;
        #endregion

        #region ToolTip
        /// <summary>
        /// Here ToolTipText reaches the tooltip as soon as it is set. tempString is applied again
        /// when CurrentButton changes while the tooltip is active.
        /// </summary>
        private ToolTip mpToolTip;
        private string tempString = "";
        #endregion

        #region Components
        /// <summary> 
        /// Required designer variable. 
        /// </summary> 
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor
		/// <summary>
		/// Each state has its own image list, and the entries at CurrentButtonIndex form one button
		/// face. The control starts at 20x20 with a hidden tooltip.
		/// </summary>
		public ImageButton() 
		{ 
			arrayButtonImage = new ArrayList(); 
			arrayDefaultImage = new ArrayList(); 
			arrayDisableImage = new ArrayList(); 
			arrayOverImage = new ArrayList(); 
			arrayFocusImage = new ArrayList(); 
 
			base.Size = new Size(20, 20); 
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true); 
            base.Cursor = System.Windows.Forms.Cursors.Hand; 
 
            // allow tooltip 
            mpToolTip = new System.Windows.Forms.ToolTip(); 
			mpToolTip.Active = false; 
		} 

		/// <summary> 
		/// Clean up any resources being used. 
		/// </summary> 
		protected override void Dispose( bool disposing ) 
		{ 
			if( disposing ) 
			{ 
				if(components != null) 
				{ 
					components.Dispose(); 
				} 
			} 
			base.Dispose( disposing ); 
		}
        #endregion

        #region Virutal Functions

        #region Work with Windows Messages
		/// <summary> 
		/// This event will be rised while the button is mouse clicking, 
		/// must to override it from base class. 
		/// </summary> 
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)] 
		protected override void WndProc(ref Message m) 
		{ 
			// Now detect left ctrl key down event 
			if (m.Msg == WM_LBUTTONDOWN) 
			{ 
				// Pressing shows the down image for the current index and captures the mouse so
				// the release is seen even outside the control. A null image leaves the gradient
				// drawn in OnPaint.
				BackgroundImage = DownButton; 
				Focus(); 
				base.Capture = true; 
				m_bDrop = true; 
			} 
            
            if (m.Msg == WM_LBUTTONUP) 
			{ 
				// Release always shows the normal image, even while the pointer is still over the
				// button.
				BackgroundImage = NormalButton; 
				base.Capture = false; 
				m_bDrop = false; 
            }
 
			if (m.Msg == WM_MOUSEMOVE) 
			{ 
				Point mousepoint = new Point(DrawingUtils.LowWord((int)m.LParam),DrawingUtils.HighWord((int)m.LParam)); 
                // While not pressed, entering shows the over image and captures the mouse. Capture
                // keeps move messages coming after the pointer leaves, so the next move can
                // restore the normal image and release capture. While pressed, moves change
                // nothing. Coordinates left of or above the control decode as large values and
                // count as outside.
                if (ClientRectangle.Contains(mousepoint)) 
                {
                    if (!m_bDrop)
                    {
                        BackgroundImage = OverButton;
                        base.Capture = true;
                    }
                }
                else
                {
                    if(!m_bDrop)
                    { 
                        BackgroundImage = NormalButton;
                        base.Capture = false;
                    }
                } 
			} 
 
			// All messages continue to the base class, so Click and the Mouse events still fire.
			base.WndProc(ref m); 
		} 
		#endregion
 
		#region Size changed 
		/// <summary> 
		/// OnSizeChanged 
		/// </summary> 
		protected override void OnSizeChanged(EventArgs e) 
		{ 
			base.OnSizeChanged(e); 
		} 
		#endregion

        #region Paint Background
		/// <summary> 
		/// This function will be paint backgrond image 
		/// must to override it from base class. 
		/// </summary> 
		protected override void OnPaint(PaintEventArgs e) 
		{ 
            // With no image for the current state, a rounded blue gradient stands in; otherwise
            // the base class has already painted BackgroundImage.
            if (BackgroundImage == null)
            {
                // Draw defaule image 
                GraphicsPath pathRect = DrawingUtils.CreateRoundedPath(ClientRectangle, 5.0f);
                e.Graphics.FillPath(new LinearGradientBrush(ClientRectangle, Color.LightSkyBlue, Color.Blue, LinearGradientMode.Vertical),
                    pathRect);
            }

            base.OnPaint(e); 
		}
        #endregion

        #region On enable changed
        /// <summary>
        /// OnEnabledChanged
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Switches between the normal and disabled faces of the current index; either may be
            // null if its list is too short.
            if (Enabled)
            {
                BackgroundImage = NormalButton;
            }
            else
            {
                BackgroundImage = DisableButton;
            }

            base.OnEnabledChanged(e);
        }
        #endregion
        #endregion

        #region Public Methods

        #region Public Properties

        #region Default location size

        /// <summary> 
        /// Default Loction 
        /// </summary> 
        public System.Drawing.Size DefaultLocation
        {
            get { return m_DefaultControlLocation; }
            set { m_DefaultControlLocation = value; }
        }
        #endregion

        #region Current Button

        /// <summary> 
        /// Current button position 
        /// </summary> 
        public int CurrentButton 
        { 
            get { return CurrentButtonIndex; } 
            set 
            { 
                // The index must fall within the normal-image list. Other lists may be shorter and
                // then give null for that state.
                if (value >= 0 && value < arrayButtonImage.Count)
                {
                    CurrentButtonIndex = value;
                    // change image here 
                    if (Enabled)
                        BackgroundImage = NormalButton;
                    else
                        BackgroundImage = DisableButton;
                    // redraw 
                    Invalidate();
                    // Only a non-empty custom text is applied again, and only while the tooltip is
                    // active.
                    if (mpToolTip.Active == true)
                    {
                        if (tempString != "")
                        {
                            mpToolTip.SetToolTip(this, tempString);
                        }
                    }
                }
            } 
        } 
        #endregion 

        #region ToolTip 

        /// <summary> 
        /// ToolTip 
        /// </summary> 
        public bool ToolTip 
        { 
            get { return mpToolTip.Active; } 
            set { mpToolTip.Active = value; } 
        } 

        /// <summary>
        /// ToolTipText
        /// </summary>
        public string ToolTipText
        {
            // Reads back whatever text the tooltip currently holds for this control.
            get { return mpToolTip.GetToolTip(this); }
            set
            {
                tempString = value;
                mpToolTip.SetToolTip(this, tempString);
            }
        }
        #endregion
        #endregion

		/// <summary> 
		/// Remove all images. 
		/// </summary> 
		public void ClearButtons() 
		{ 
			// Empties every state list but leaves CurrentButtonIndex and the shown BackgroundImage
			// unchanged.
			arrayButtonImage.Clear(); 
			arrayDisableImage.Clear(); 
			arrayOverImage.Clear(); 
			arrayDefaultImage.Clear(); 
			arrayFocusImage.Clear(); 
		} 
 
		#region Add Button
        /// <summary> 
        /// Add Button 
        /// </summary> 
        /// <param name="button">Button image</param> 
        public void AddNormalButton(Image button) 
		{ 
			//Set image here 
			if(button != null) 
			{ 
				arrayButtonImage.Add(button); 
				// Only the first normal image becomes the visible background; later ones are
				// selected through CurrentButton.
				if(arrayButtonImage.Count == 1) 
					base.BackgroundImage = button; 
				// The size follows the image currently shown, which right after adding is normally
				// the first normal image, not necessarily the one just added.
				MinimumSize = new Size(BackgroundImage.Width, BackgroundImage.Height); 
				Size = new Size(BackgroundImage.Width, BackgroundImage.Height); 
			} 
			else 
			{ 
				// Resize back to default 
				Size = new Size(20, 20); 
			} 

			//Redraw it 
			Invalidate(); 
		}
		#endregion

		#region Set disable Button
		/// <summary> 
		/// Set disable Button 
		/// </summary> 
		/// <param name="button">Button image</param> 
		public void AddDisabledButton(Image button) 
		{ 
			//Set image here 
			if(button != null) 
				arrayDisableImage.Add(button); 
		} 
		#endregion
		#region Set OverButton
		/// <summary> 
		/// Set Over Button 
		/// </summary> 
		/// <param name="button">Button image</param> 
		public void AddOverButton(Image button) 
		{ 
			//Set image here 
			if(button != null) 
				arrayOverImage.Add(button); 
		} 
		#endregion 
		#region Set DownButton
        /// <summary> 
        /// Set Down Button 
        /// </summary> 
        /// <param name="button">Button image</param> 
        public void AddDownButton(Image button) 
		{ 
			//Set image here 
			if(button != null) 
				arrayDefaultImage.Add(button); 
		} 
		#endregion 
		#region Set Focus Button
		/// <summary> 
		/// Set Focus Button 
		/// </summary> 
		/// <param name="button">Button image</param> 
		public void AddFocusButton(Image button) 
		{ 
			//Set image here 
			if(button != null) 
				arrayFocusImage.Add(button); 
		} 
		#endregion
        #endregion

        #region Private Methods
        #region Get Normal Button
        /// <summary> 
        /// Normal Button 
        /// </summary> 
        [ReadOnly(true)]
        private Image NormalButton
        {
            get
            {
                // Each face getter returns null when its list has no entry at CurrentButtonIndex,
                // so a missing state image just leaves no background.
                if (arrayButtonImage.Count > CurrentButtonIndex)
                {
                    return (Image)arrayButtonImage[CurrentButtonIndex];
                }

                return null;
            }
        }
        #endregion

        #region Get Disable Button
        /// <summary> 
        /// Disable Button 
        /// </summary> 
        [ReadOnly(true)]
        private Image DisableButton
        {
            get
            {
                if (arrayDisableImage.Count > CurrentButtonIndex)
                {
                    return (Image)arrayDisableImage[CurrentButtonIndex];
                }

                return null;
            }
        }
        #endregion

        #region Get Over Button
        /// <summary> 
        /// Over Button 
        /// </summary> 
        [ReadOnly(true)]
        private Image OverButton
        {
            get
            {
                if (arrayOverImage.Count > CurrentButtonIndex)
                {
                    return (Image)arrayOverImage[CurrentButtonIndex];
                }

                return null;
            }
        }
        #endregion

        #region Get Down Buton
        /// <summary> 
        /// Down Button 
        /// </summary> 
        [ReadOnly(true)]
        private Image DownButton
        {
            get
            {
                // Down images live in arrayDefaultImage, which AddDownButton fills.
                if (arrayDefaultImage.Count > CurrentButtonIndex)
                {
                    return (Image)arrayDefaultImage[CurrentButtonIndex];
                }

                return null;
            }
        }
        #endregion

        #region Get Focus Buton
        /// <summary> 
        /// Focus Button 
        /// </summary> 
        [ReadOnly(true)]
        private Image FocusButton
        {
            get
            {
                if (arrayFocusImage.Count > CurrentButtonIndex)
                {
                    return (Image)arrayFocusImage[CurrentButtonIndex];
                }

                return null;
            }
        }
        #endregion
        #endregion
    }
} 
