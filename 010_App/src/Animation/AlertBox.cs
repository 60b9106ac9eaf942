namespace Animation {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;


	using App.Obex2;

	/// <summary>
	/// Summary description for AlertBox.
	/// </summary>
	public class AlertBox : Form {

		/// <summary>
		/// Buttons are laid out right to left in array order; m_Buttons[0] is the rightmost.
		/// </summary>
		private AlertButton[] m_Buttons;
		private AlertButton m_ClickedButton;

		/// <summary>AlertBox default constructor, initializes working memory for AlertBox </summary>
		protected AlertBox() {			

			InitializeComponent();

			m_textLabel.Text = string.Empty;
			m_textLabel.Visible = true;

			// An empty array means no buttons are laid out, and only the owner code can close the
			// form.
			m_Buttons = new AlertButton[0];

			m_iconBox.BackgroundImage = null;

			m_ClickedButton = null;

		}


		/// <summary>
		/// AlertBox constructor
		/// the form is modal AlertBx will return the path Name of the Clicked button once closed
		/// </summary>
		/// <param name="text">displayed in the text box</param>
		/// <param name="caption">displayed in the title bar</param>
		/// <param name="buttons">the "check" buttons to check against user requets</param>
		/// <param name="image">the icon used to decorate the form</param>
		protected AlertBox(string text, string caption, AlertButton[] buttons, Image image) : this()
		{
			// buttons must not be null, because AddRange and the layout use it directly.
			this.Text = caption;
			m_textLabel.Text = text;
			m_iconBox.BackgroundImage = image;
			m_Buttons = buttons;
			this.Controls.AddRange(m_Buttons);
			m_ClickedButton = null;
		}

		//*************************************************
		//*************************************************
		private void l_compute_layout() {

			// The icon is hidden when no image was given, but the text still starts after the icon
			// box's width.
			m_iconBox.Visible = (m_iconBox.BackgroundImage != null);

			m_iconBox.Location = new Point(LayoutHelper.XSpace,LayoutHelper.YSpace);	//position on top of layout

			m_textLabel.Visible = true;
			m_textLabel.TextAlign = ContentAlignment.TopLeft;;

			// The text sits to the right of the icon, half a vertical space lower.
			m_textLabel.Location = new Point(			m_iconBox.Location.X + m_iconBox.Size.Width + LayoutHelper.XSpace,	m_iconBox.Location.Y + (LayoutHelper.YSpace / 2));

			m_textLabel.BackColor = Color.Transparent;
			m_textLabel.AutoSize = true;

			//compute button's relative location
			int l_spc = 11;		//space between two button along the line
			//compute location for proper alignment
			Point location;
			{	//compute buttons location on the client area
				// The button positions are computed from the client area after styling, which is
				// why OnLoad calls this.
				Rectangle i_ClientSize = this.DisplayRectangle;
				location = new Point(		i_ClientSize.Width - LayoutHelper.XSpace, 
											this.DisplayRectangle.Height - LayoutHelper.YSpace);
				//align along the inferior horizontal line of the form and assume this point will be the base for other buttons
				if(m_Buttons.Length > 0)
				{
					// Only the first button's height is used, so all buttons are expected to be
					// the same height.
					location.Y -= m_Buttons[0].Height;
					foreach(AlertButton i_Button in m_Buttons)
					{
						// For example, two 75-pixel buttons with right edge R are placed at R-75
						// and R-161, since each gap is 11.
						location.X -= i_Button.Width;
						i_Button.Location = location;
						i_Button.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
						i_Button.BringToFront();
						// The handler is attached here and not in the constructor, so it is added
						// once per form load.
						i_Button.Click += new System.EventHandler(this.m_eventHandlerButtonClick);
						location.X -= l_spc;
					}
				}
				// Turning AutoSize off here lets the width set below take effect.
				AutoSizeMode = AutoSizeMode.GrowAndShrink;
				this.AutoSize = false;
				//increase alert box width if the text is to wide...
				if((m_textLabel.Left + m_textLabel.Width) > this.Width)
				{
					// The form only grows and never shrinks, to fit the text plus an 11-pixel
					// margin.
					this.Width = l_spc + m_textLabel.Left + m_textLabel.Width;
				}
				
				// CenterToParent runs last, so it centres on the final size.
				CenterToParent();
			}
		}
		//*************************************************
		private void m_eventHandlerButtonClick(object sender, EventArgs e)
		{
			// The clicked button must be stored before Close, so AlertBoxResult is already set
			// while the form closes.
			m_ClickedButton = (AlertButton)sender;
			//close the window
			Close();
		}

		/// <summary>
		/// Show an alert window
		/// </summary>
		/// <param name="owner">window(form) asking for the dialog</param>
		/// <param name="text">Text that will be displayed in the text area</param>
		/// <param name="caption">Caption for the title window</param>
		/// <param name="buttons">Buttons shown in the alert</param>
		/// <returns>The alert window</returns>
		public static AlertBox Display(IWin32Window owner, string text, string caption, AlertButton[] buttons) {
			return Display(owner, text, caption, buttons, (System.Drawing.Image)null);
		}

		/// <summary>
		/// Show an alert window
		/// </summary>
		/// <param name="owner">window(form) asking for the dialog</param>
		/// <param name="text">Text that will be displayed in the text area</param>
		/// <param name="caption">Caption for the title window</param>
		/// <param name="buttons">Buttons shown in the alert</param>
		/// <param name="icon">Icon used to signal event</param>
		/// <returns>The alert window</returns>
		public static AlertBox Display(IWin32Window owner, string text, string caption, AlertButton[] buttons, Icon icon) {
			// A null icon falls through to the image overload as no image.
			return Display(owner, text, caption, buttons, (icon == null ? null : icon.ToBitmap()));
		}

		/// <summary>
		/// Show an alert window
		/// </summary>
		/// <param name="owner">window(form) asking for the dialog</param>
		/// <param name="text">Text that will be displayed in the text area</param>
		/// <param name="caption">Caption for the title window</param>
		/// <param name="buttons">Buttons shown in the alert</param>
		/// <param name="image">Icon image used to signal event</param>
		/// <returns>The alert window</returns>
		public static AlertBox Display(IWin32Window owner, string text, string caption, AlertButton[] buttons, Image image) {
			// The form is shown without waiting, so Display returns at once. AlertBoxResult stays
			// null until a button closes the form.
			AlertBox al = new AlertBox(text, caption, buttons, image);
			// With no owner, the form has no owner window.
			if(owner == null) {
				al.Show();
			} else {
				al.Show(owner);
			}
			return al;
		}

		/// <summary>Button clicked in the AlertBox</summary>
		public AlertButton AlertBoxResult {
			// This is null until a button is clicked; the button's Name is its result key.
			get { 
				return m_ClickedButton;
			}
 
		}

		/// <summary>The message to display in the AlertBox</summary>
		public string Message {
			get {
				return m_textLabel.Text;	//dynamic
			}
		}



		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label m_textLabel;
		private System.Windows.Forms.PictureBox m_iconBox;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.m_textLabel = new System.Windows.Forms.Label();
			this.m_iconBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconBox)).BeginInit();
            this.SuspendLayout();
			// 
			// m_textLabel
			// 
            this.m_textLabel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right);
            this.m_textLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_textLabel.Location = new System.Drawing.Point(51, 9);
            this.m_textLabel.Name = "_textLabel";
            this.m_textLabel.Size = new System.Drawing.Size(233, 43);
            this.m_textLabel.TabIndex = 5;
            this.m_textLabel.Text = "label1";
            this.m_textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_iconBox
			// 
            this.m_iconBox.Location = new System.Drawing.Point(13, 13);
            this.m_iconBox.Name = "_iconBox";
            this.m_iconBox.Size = new System.Drawing.Size(32, 32);
            this.m_iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_iconBox.TabIndex = 3;
            this.m_iconBox.TabStop = false;
			// 
			// AlertBox
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(296, 94);
            this.ControlBox = false;
            this.Controls.Add(this.m_iconBox);
            this.Controls.Add(this.m_textLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertBox";
            this.ShowInTaskbar = false;
            this.Text = "AlertBox";
            ((System.ComponentModel.ISupportInitialize)(this.m_iconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// The layout runs at load time, because button and label sizes are only final after
		/// styling.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			SuspendLayout();
            // The style is applied before layout so the measured sizes include it.
            if (ThemeStyler.CanApplyStyle)
            {
                ThemeStyler.ApplyStyle(this, PlatformInfo.IsThemeActive);
            }
			//position controls on the screen
			l_compute_layout();
			ResumeLayout();
		}
	}
}
