/*
 * Shows a borderless form whose look and child controls come from a named layout in a skin
 * archive. When the background image has an alpha channel and the platform is not Win9x, the
 * window is created as a layered window. It is then painted by composing the background and every
 * visible control into one bitmap and handing that bitmap to UpdateLayeredWindow. Otherwise the
 * form is clipped to a region taken from the image and painted normally. Controls whose layout
 * names start with BTN become real child controls, and every other prefix is drawn and hit-tested
 * by the form itself. Presses on empty space drag the window, and a 500 ms timer shows tooltips
 * for the hovered control.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using App.Contacts2;

namespace App.Controls
{
	/// <summary>
	/// Summary description for SkinForm.
	/// </summary>
	public class SkinForm : SkinFormBase
	{
		private System.ComponentModel.Container components = null;
		private SkinArchive skin;
		private Bitmap backgroundImage; // Background Image
		private Rectangle backgroundArea; // Background area
		/// <summary>
		/// Copied from the static s_bIsLayered when CreateParams is read while the handle is
		/// created.
		/// </summary>
		private bool isLayered;
		private LayoutNode layout; // Form info
		/// <summary>
		/// hoverBtn is the drawn control under the pointer. curBtn is the last control pressed, and
		/// it receives the matching mouse-up.
		/// </summary>
		private SkinnedControl hoverBtn;
		private SkinnedControl curBtn;

		/// <summary>
		/// Static and shared by every SkinForm. It holds the result of the most recent
		/// DetectLayeredSupport call, which CreateParams reads for the form being built.
		/// </summary>
		private static bool s_bIsLayered;
		/// <summary>
		/// trackStart is the press point in screen coordinates, and trackLocation is the form's
		/// location at that press. A drag moves the form by the difference between them.
		/// </summary>
		private bool tracking;
		private Point trackStart;
		private Point trackLocation;
		private ToolTip toolTip;

		/// <summary>
		/// The control whose tooltip the timer will show. The timer runs only while this is not
		/// null.
		/// </summary>
		private SkinnedControl toolTipControl;

		private System.Windows.Forms.Timer toolTipTimer;

		/// <summary>
		/// Evaluated as the argument to base(...), so it runs before the base constructor and sets
		/// s_bIsLayered in time for CreateParams. Only a 32-bit image with alpha, either straight
		/// or premultiplied, on a non-Win9x platform turns layering on.
		/// </summary>
		protected static object DetectLayeredSupport(SkinArchive iFile, string iName)
		{
			s_bIsLayered = false;

			if (App.Obex2.PlatformInfo.IsWin9x == false)
			{
				LayoutNode lFormInfo = iFile.FindLayout(iName);
				if (lFormInfo != null)
				{
					Bitmap lSkinImage = iFile.GetImage(lFormInfo.Background.FilePath);
					if (lSkinImage != null)
					{
						s_bIsLayered =
							lSkinImage.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb ||
							lSkinImage.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppPArgb;
					}
				}
				else
					Log.LogWarning("SkinForm Image not found:" + iName);				
			}

			// The null return is the value passed to the base constructor.
			return null;
		}

		/// <summary>
		/// Drawn controls keyed by layout name. Hashtable.Add throws on a duplicate name, so two
		/// non-button controls cannot share a name.
		/// </summary>
		private Hashtable controlTable = new Hashtable();

		public SkinForm(SkinArchive iFile, string iName) : base(DetectLayeredSupport(iFile, iName))
		{
			this.skin = iFile;
			LayoutNode lFormInfo = this.skin.FindLayout(iName);

			this.InitializeComponent();

			// The tooltip and its timer are added to this container, so Dispose releases them
			// along with it.
			this.components = new System.ComponentModel.Container();
			this.toolTip = new ToolTip(this.components);
			this.toolTip.Active = true;
			this.toolTip.ShowAlways = true;



			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = iName;
					
			if (lFormInfo != null)
			{
				this.ApplyLayout(lFormInfo);
			}

			this.MouseDown += new MouseEventHandler(this.HandleMouseDown);
			this.MouseUp += new MouseEventHandler(this.HandleMouseUp);
			this.MouseMove += new MouseEventHandler(this.HandleMouseMove);
			this.MouseEnter += new System.EventHandler(this.HandleMouseEnter);
			this.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);

			// The timer starts only in SetToolTipControl. Because it is not stopped on Tick, the
			// tip is shown again every 500 ms until HideToolTip stops it.
			this.toolTipTimer = new System.Windows.Forms.Timer(this.components);
			this.toolTipTimer.Enabled = false;
			this.toolTipTimer.Interval = 500;
			this.toolTipTimer.Tick += new System.EventHandler(this.HandleToolTipTick);
		}

		public Image Image
		{
			get
			{
				return this.backgroundImage;
			}
		}

		public bool IsLayered
		{
			get
			{
				return this.isLayered;
			}
		}

		/// <summary>
		/// Looks first among the child controls by key and then in controlTable. It returns null
		/// when the name is found in neither. The Set and Trigger methods below do nothing for an
		/// unknown name.
		/// </summary>
		public SkinnedControl FindControl(string iId)
		{
			SkinnedControl iCtrl = this.Controls[iId] as SkinnedControl;
			if (iCtrl == null)
			{
				iCtrl = (SkinnedControl)this.controlTable[iId];
			}
			return iCtrl;
		}

		public void SetControlVisible(string iId, bool iValue)
		{
			SkinnedControl iCtrl = this.FindControl(iId);
			if (iCtrl != null)
			{
				iCtrl.Visible = iValue;
			}
			
		}

		public void SetControlEnabled(string iId, bool iValue)
		{
			SkinnedControl iCtrl = this.FindControl(iId);
			if (iCtrl != null)
			{
				iCtrl.Enabled = iValue;
			}
		}


		public void AddControlClick(string iId, EventHandler iEvent)
		{
			SkinnedControl iCtrl = this.FindControl(iId);
			if (iCtrl != null)
			{
				iCtrl.Click += iEvent;
			}	
	
		}

		public void TriggerControl(string iId)
		{
			SkinnedControl iCtrl = this.FindControl(iId);
			if (iCtrl != null)
			{
				iCtrl.RaiseClick();
			}
		}

		protected void CreateControl(ButtonNode iData)
		{
			// If it's a button, we handle it here
			if (iData.Name.Length > 3)
			{
				Control obj;
				// The first three characters pick the control type. Names of three characters or
				// fewer, and unknown prefixes, create nothing.
				switch (iData.Name.Substring(0, 3))
				{
					case "BTN" :
						obj = new PopupButton(this.skin, iData, this);
						break;
					case "IND" :
						obj = new LevelGauge(this.skin, iData, this);
						break;
					case "NOT" :
						obj = new CyclingButton(this.skin, iData, this);
						break;
					case "IMG" :
						obj = new BackgroundGauge(this.skin, iData, this);
						break;
					case "TBC" :
						obj = new SkinnedEditBox(this.skin, iData, this);
						break;
					case "LBC" :
						obj = new ItemListBox(this.skin, iData, this);
						break;
					case "LVC" :
						obj = new SkinnedListBox(this.skin, iData, this);
						break;
					case "WEB" :
						obj = new WebMessageControl(this.skin, iData, this);
						break;
					case "SBC" :
						obj = new Slider(this.skin, iData, this);
						break;

					default:
						obj = null;
						break;
				}

				if (obj != null)
				{
					// ButtonBase controls become real child windows, with a child index derived
					// from their Id. Every other control is stored in controlTable and painted and
					// hit-tested by this form.
					if (obj is ButtonBase)
					{
						this.SuspendLayout();
						this.Controls.Add(obj);
						this.Controls.SetChildIndex(obj, int.MaxValue - ((SkinnedControl) ((ButtonBase)obj)).Id);
						this.ResumeLayout();

						
					}
					else
						this.controlTable.Add(iData.Name, obj);
				}
			}
		}

		/// <summary>
		/// Runs after ApplyLayout, because it reads layout and expects every type-4 child to
		/// be found by FindControl. A name that was skipped or never created gives null here.
		/// </summary>
		public void InitializeControls()
		{
			this.backgroundImage =  this.skin.GetImage(this.layout.Background.FilePath);

			foreach(ControlNode iChild in this.layout.Children)
			{
				int iType = iChild.Type;
				if (iType == ControlNode.NodeTypeButton)
				{
					SkinnedControl lCtrl = this.FindControl(((ButtonNode)iChild).Name);
					if (lCtrl != null)
						lCtrl.LoadStateImages();
				}
			}
		}

		// Recursivity to add controls
		protected void ApplyLayout(LayoutNode iData)
		{
			// When the background image cannot be loaded, nothing else is applied: no size is set
			// and no controls are created.
			this.layout = iData;
			
			// Set background
			this.backgroundImage = this.skin.GetImage(this.layout.Background.FilePath);
			
			if (this.backgroundImage != null)
			{
				// Set position and size
				this.backgroundArea = this.layout.Background.Area;
				this.ClientSize = this.backgroundArea.Size;

				// Insert controls
				foreach(ControlNode iChild in iData.Children)
				{
					int iType = iChild.Type;
					if (iType == ControlNode.NodeTypeButton)
					{
						this.CreateControl((ButtonNode)iChild);
					}
				}

				// At this point isLayered has been set by CreateParams, which ran while the handle was
				// created earlier in the constructor.
				if (isLayered == false)
				{

					// A non-layered form is clipped to the image's region, so that areas outside
					// the region are not part of the window.
					this.Region = skin.GetImageRegion(this.layout.Background.FilePath);

					// The region must be translated
					bool isWin9x = App.Obex2.PlatformInfo.IsWin9x;
					bool isWin2000 = App.Obex2.PlatformInfo.IsWin2000;
					if ( isWin9x || isWin2000 )
					{
						// On Win9x and Windows 2000 the region is moved by the border and caption
						// sizes. For example, a 3D border of 2 and a border of 1 move it 3 pixels
						// to the right.
						int scrapX = SystemInformation.Border3DSize.Width + SystemInformation.BorderSize.Width;
						int scrapY = SystemInformation.Border3DSize.Height + SystemInformation.BorderSize.Height + SystemInformation.CaptionHeight;

 
						Log.LogInfo("Region Translated X={0}  Y={1}", scrapX, scrapY);
						this.Region.Translate(scrapX, scrapY);
					}
				}
				else
				{
					// A layered window is recomposed each time it becomes visible.
					this.VisibleChanged += new System.EventHandler(this.HandleVisibleChanged);
				}
			}
		}
		
		/// <summary>
		/// Calls HandlePaint with null arguments. The layered branch does not use them, while the
		/// non-layered branch returns without drawing when e is null.
		/// </summary>
		private void HandleVisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible == true)
				this.HandlePaint((object) null, (PaintEventArgs) null);
		}

 
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			// 
			// SkinForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "SkinForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		}
		#endregion

		protected override CreateParams CreateParams
		{
			get
			{
				// Reads the static flag set by DetectLayeredSupport. The value is copied here so
				// that later forms cannot change it for this one.
				this.isLayered = s_bIsLayered;
				CreateParams cp = base.CreateParams;

				if (this.isLayered)
				{
					cp.ExStyle |= 0x00080000; // WS_EX_LAYERED.
				}
                else
                {
                    Log.LogInfo("A non layered window was created");
                }

				return cp;
			}
		}

		private void SetBitmap(Bitmap bitmap, byte opacity)
		{
			SetBitmap(bitmap, opacity, IntPtr.Zero);
		}

		private void SetBitmap(Bitmap bitmap, byte opacity, IntPtr memDc)
		{
			// Only Format32bppArgb bitmaps are pushed, and any other format leaves the window
			// unchanged.
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
				return;

			IntPtr screenDc;
			try
			{
				screenDc = LayeredWindowNative.GetDC(IntPtr.Zero);
			}
			catch (TypeLoadException)
			{
				// Stand-in for the layered window where user32 has none (X11 under Mono): the
				// form draws the composed bitmap with its own painting, over its child windows
				// too, which a layered window does not draw by themselves.
				using (Graphics g = this.CreateGraphics())
				{
					g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
				}
				foreach (Control child in this.Controls)
				{
					using (Graphics g = child.CreateGraphics())
					{
						g.DrawImage(bitmap, new Rectangle(Point.Empty, child.Size), child.Bounds, GraphicsUnit.Pixel);
					}
				}
				return;
			}
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
			// A DC passed in by the caller is reused and left open. Only a DC created here is
			// deleted in the finally block.
			bool freeMemDC = (memDc == IntPtr.Zero);

			if (freeMemDC)
				memDc = LayeredWindowNative.CreateCompatibleDC(screenDc);
      
			try
			{
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = LayeredWindowNative.SelectObject(memDc, hBitmap);

				LayeredWindowNative.NativeSize size = new LayeredWindowNative.NativeSize(bitmap.Width, bitmap.Height);
				LayeredWindowNative.NativePoint pointSource = new LayeredWindowNative.NativePoint(0, 0);
				LayeredWindowNative.NativePoint topPos = new LayeredWindowNative.NativePoint(this.Left, this.Top);
				LayeredWindowNative.BlendFunction blend = new LayeredWindowNative.BlendFunction();

				blend.BlendOp = LayeredWindowNative.AcSrcOver;
				blend.BlendFlags = 0;
				// With AcSrcAlpha each pixel's own alpha is used, and opacity scales the whole
				// window. A value of 255, as HandlePaint passes, leaves the per-pixel alpha
				// unchanged.
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = LayeredWindowNative.AcSrcAlpha;
				LayeredWindowNative.UpdateLayeredWindow(this.Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, LayeredWindowNative.UlwAlpha);
        
			}
			finally
			{
				// The selected bitmap is swapped back out before it is deleted, and the screen DC
				// is always released.
				LayeredWindowNative.ReleaseDC(IntPtr.Zero, screenDc);

				if (hBitmap != IntPtr.Zero)
				{          
					LayeredWindowNative.SelectObject(memDc, oldBitmap);
					LayeredWindowNative.DeleteObject(hBitmap);
				}
          
				if (freeMemDC)
					LayeredWindowNative.DeleteDC(memDc);
			}
		}

		
		public bool Tracking
		{
			get
			{ 
				return this.tracking;
			}
		}


		private ButtonBase HitTest(Point iPos)
		{
			ButtonBase iFound = null;

			foreach(SkinnedControl iCtrl in this.controlTable.Values)
			{
				if (iCtrl is ButtonBase)
				{
					ButtonBase iBtn = (ButtonBase) iCtrl;
					if (iBtn.Visible == true)
					{
						if (iBtn.Bounds.Contains(iPos) == true)
						{
							iFound = iBtn;
							break;
						}
					}
				}
			}

			return iFound;
		}
		
		/// <summary>
		/// Searches only controlTable, not the child windows. It returns the first visible control
		/// that is not a display item and whose bounds contain the point, or null.
		/// </summary>
		private SkinnedControl FindControlAt(MouseEventArgs iEvent)
		{
			foreach(SkinnedControl iCtrl in this.controlTable.Values)
			{
				if (iCtrl.Visible == true && 
					!iCtrl.IsDisplayItem )
				{
					if (iCtrl.Bounds.Contains(iEvent.X, iEvent.Y) == true)
						return iCtrl;
				}
			}

			return null;
		}


		/// <summary>
		/// The layered branch composes everything into a copy of the background and pushes it to
		/// the window. The non-layered branch draws into the paint event's Graphics, and child
		/// windows paint themselves.
		/// </summary>
		private void HandlePaint(object sender, PaintEventArgs e)
		{
			if (this.backgroundImage == null)
				return;

			Bitmap childrenbmp;

			if (this.isLayered)
			{
				// Copy original bitmap
				childrenbmp = new Bitmap(this.backgroundImage);

				// Create graphics object for the new bitmap
				Graphics childGraphics = Graphics.FromImage(childrenbmp);

				// Keyed by Id, so drawing runs in ascending Id order and higher Ids end up on top.
				// For an Id that appears twice, the first one seen wins, and controlTable is read
				// before the child windows.
				SortedList<int, SkinnedControl> ctrls = new SortedList<int, SkinnedControl>();

				foreach(SkinnedControl ctrl in this.controlTable.Values)
				{
					if (ctrl.Visible == true)
					{
						try
						{
							if ( !ctrls.ContainsKey(ctrl.Id) )
								ctrls.Add(ctrl.Id, ctrl);
						}
						catch (ArgumentException)
						{
						}
					}
				}

				foreach (System.Windows.Forms.Control ctrl in this.Controls)
				{
					if (ctrl.Visible == true)
					{
						try
						{
							if (ctrl is ButtonBase)
							{
								ButtonBase bn = ctrl as ButtonBase;
								if ( !ctrls.ContainsKey(bn.Id) )
									ctrls.Add(bn.Id, bn);
							}
						}
						catch (ArgumentException)
						{
						}
					}
				}

				foreach (SkinnedControl ctrl in ctrls.Values)
				{
					ctrl.BringToFront();
					if (ctrl is ButtonBase)
					{
						// Child buttons are painted into the composed bitmap through InvokePaint.
						// A layered window does not draw its child windows by itself.
						this.InvokePaint((System.Windows.Forms.Control) ctrl, new System.Windows.Forms.PaintEventArgs(childGraphics, ctrl.Bounds));
					}
					else
						ctrl.PaintControl(childGraphics);
				}

				SetBitmap(childrenbmp, 255);

			}
			else 
			{
				// A null e, as HandleVisibleChanged passes, draws nothing here.
				if (e != null)
				{
					Graphics g = e.Graphics;
					g.DrawImage(this.backgroundImage, 0, 0, this.Width, this.Height);

					foreach (SkinnedControl iCtrl in this.controlTable.Values)
					{
						iCtrl.PaintControl(e.Graphics);
					}
				}
			}
		}

		private void HandleMouseDown(object sender, MouseEventArgs e)
		{
			this.HideToolTip();

			// Change this to action the correct object whose bounds match
			// the point clicked.
			SkinnedControl iCtrl = this.FindControlAt(e);
			// LevelGauge controls never take a click. A press on one, or on empty space, starts a window
			// drag instead.
			if (iCtrl != null && iCtrl.GetType() != typeof(LevelGauge))
			{
				// Track object about to be click
				this.curBtn = iCtrl;

			// curBtn stays set after the release, and HandleMouseUp uses it only when no drag is
			// in progress.
			SkinnedControl curButton = curBtn as SkinnedControl;
			if (curButton != null)
				curButton.HandleMouseDown((SkinnedControl) curButton, e);
			}
			else
			{
				// Track window move
				this.tracking = true;

				// Stored in screen coordinates so that the drag offset stays correct while the
				// form itself moves.
				this.trackStart = this.PointToScreen(new Point(e.X, e.Y));
				this.trackLocation = this.Location;
			}

		}

		private void HandleMouseUp(object sender, MouseEventArgs e)
		{
			if (this.tracking == true)
			{
				// Track window move
				this.tracking = false;

				return;
			}

			SkinnedControl curButton = curBtn as SkinnedControl;
			if (curButton != null)
			{
				curButton.HandleMouseUp((SkinnedControl) curButton, e);
			}
		}

		/// <summary>
		/// Overridable, so that a derived form can supply tooltip text other than the control's
		/// own.
		/// </summary>
		protected virtual string GetToolTipText(SkinnedControl iBtn)
		{
			return iBtn.ToolTipText;
		}

		private void HandleMouseMove(object sender, MouseEventArgs e)
		{
			if (this.tracking == true)
			{
				// Track window move
				Point iCur = this.PointToScreen(new Point(e.X, e.Y));
				Point iLoc = this.trackLocation;

				// For example, a press at screen (100,100) with the form at (50,50), followed by a
				// move to (130,90), puts the form at (80,40).
				iLoc.X += iCur.X - this.trackStart.X;
				iLoc.Y += iCur.Y - this.trackStart.Y;
				if (this.Location != iLoc)
				{
					this.Location = iLoc;
				}

				return;
			}

			// Change this to action the correct object whose bounds match
			// the point clicked.
			SkinnedControl iCtrl = this.FindControlAt(e);
			this.SetToolTipControl(iCtrl);

			// When the hovered control changes, the one being left gets HandleActivate and the new
			// one gets HandleTick. While the pointer stays on the same control, that control gets
			// HandleMouseMove instead.
			if (iCtrl != this.hoverBtn)
			{
				SkinnedControl hBtn = this.hoverBtn as SkinnedControl;
				if (hBtn != null)
					hBtn.HandleActivate((SkinnedControl) hBtn, e);

				this.hoverBtn = iCtrl;
				SkinnedControl bBtn = this.hoverBtn as SkinnedControl;
				
				if (bBtn != null)
					bBtn.HandleTick((SkinnedControl) bBtn, e);
			}
			else
			{
				SkinnedControl bBtn = this.hoverBtn as SkinnedControl;

				if (bBtn != null)
				{
					if (bBtn.Enabled && bBtn.Visible && bBtn.MustShowHandCursor)
						Cursor.Current = Cursors.Hand;
					bBtn.HandleMouseMove((SkinnedControl) bBtn, e);
				}
			}
		}

		private void HandleMouseLeave(object sender, EventArgs e)
		{
			SkinnedControl hBtn = this.hoverBtn as SkinnedControl;
			if (hBtn != null)
			{
				hBtn.HandleActivate((SkinnedControl) hBtn, e); 
				this.hoverBtn = null;
			}

			// Leaving the form ends any drag, so a release outside the form does not leave
			// tracking on.
			this.tracking = false;
		}

		private void HandleMouseEnter(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The tip is placed at the control's left edge, 10 pixels below its bottom, in form
		/// coordinates.
		/// </summary>
		private void HandleToolTipTick(object sender, EventArgs e)
		{
			Point offsetpos = new Point(this.toolTipControl.Left, this.toolTipControl.Bottom + 10);
			this.toolTip.Show(this.GetToolTipText(this.toolTipControl), (IWin32Window) this, offsetpos);

		}

		/// <summary>
		/// Also makes ctrl the current tooltip control, which restarts the timer.
		/// </summary>
		public void SetToolTip(SkinnedControl ctrl, string text)
		{
			if (this.toolTip != null && ctrl != null)
			{
				this.SetToolTipControl(ctrl);

				this.toolTip.SetToolTip((System.Windows.Forms.Control) ctrl, text);
			}
		}

		/// <summary>
		/// Selecting the same control again leaves the running timer alone. A change hides the old
		/// tip first, and null leaves the timer stopped.
		/// </summary>
		private void SetToolTipControl(SkinnedControl iBtn)
		{
			if (iBtn != this.toolTipControl)
			{
				this.HideToolTip();
				this.toolTipControl = iBtn;

				if (this.toolTipControl != null)
				{
					this.toolTipTimer.Start();
				}
			}
		}

		private void HideToolTip()
		{
			this.toolTipTimer.Stop();
			this.toolTip.RemoveAll();
		}

		# region GDI for Alpha

		/// <summary>
		/// Win32 declarations used by SetBitmap. On a platform without user32, GetDC throws
		/// TypeLoadException, which SetBitmap catches.
		/// </summary>
		private class LayeredWindowNative
		{
			public const Int32 UlwColorKey = 0x00000001;
			public const Int32 UlwAlpha	= 0x00000002;
			public const Int32 UlwOpaque	= 0x00000004;

			public const byte AcSrcOver	= 0x00;
			public const byte AcSrcAlpha	= 0x01;

			public const Int32 WmNcHitTest = 0x0084;
			public const Int32 WmNcLButtonDown = 0x00A1;
			public const Int32 WsExLayered = 0x00080000;
			public const Int32 WsExBit20 = 0x00100000;

			[DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern NativeBool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref NativePoint pptDst, ref NativeSize psize, IntPtr hdcSrc, ref NativePoint pprSrc, Int32 crKey, ref BlendFunction pblend, Int32 dwFlags);

			[DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, Int32 crKey, Int32 bAlpha, uint dwFlags);

			[DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern IntPtr GetDC(IntPtr hWnd);

			[DllImport("user32.dll", ExactSpelling=true)]
			public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

			[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

			[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern NativeBool DeleteDC(IntPtr hdc);

			[DllImport("gdi32.dll", ExactSpelling=true)]
			public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

			[DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
			public static extern NativeBool DeleteObject(IntPtr hObject);

			public struct NativePoint
			{
				public Int32 X;
				public Int32 Y;
				public NativePoint(Int32 x, Int32 y)
				{
					this.X = x;
					this.Y = y;
				}
			}

			// Declare the SIZE struct.
			public struct NativeSize
			{
				public Int32 FontFactory;
				public Int32 Height;
				public NativeSize(Int32 cx, Int32 cy)
				{
					this.FontFactory = cx;
					this.Height = cy;
				}
			}

			public enum NativeBool : int
			{
				False	= 0,
				True	= 1
			}

			[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct BlendFunction
			{
				public byte BlendOp;
				public byte BlendFlags;
				public byte SourceConstantAlpha;
				public byte AlphaFormat;
			}

			[StructLayout(LayoutKind.Sequential, Pack=1)]
			private struct BlendFunctionPadded
			{
				public byte BlendOp;
				public byte BlendFlags;
				public byte SourceConstantAlpha;
				public byte AlphaFormat;
			}
		}
		#endregion
	}
}
