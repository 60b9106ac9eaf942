using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Animation
{
	/// <summary>
	/// Alignment of the line
	/// </summary>
	public enum	LineAlign
	{
		/// <summary>
		/// at the top
		/// </summary>
		Top,
		/// <summary>
		/// at the Middle
		/// </summary>
		Middle,
		/// <summary>
		/// at the bottom
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Present standard Line ( Absent in .NET Framework )
	///
	/// </summary>
public class SeparatorLine : UserControl
	{
		#region Private Fields
		private string	m_strTitle;
		private int	m_nTextLeftMargin;
		private IContainer	components;
		private LineAlign	m_tAlignement = LineAlign.Middle;
		#endregion

		/// <summary>
		/// Constructor
		/// default is middle alignement
		/// </summary>
		public SeparatorLine()
		{
			InitializeComponent();
      
			m_strTitle = "";
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
			base.OnPaintBackground(e);
			if (this.Visible)
				DrawLine( e.Graphics );
		}

		protected override void OnResize( System.EventArgs e )
		{
			base.OnResize (e);
			if (this.Visible)
			{
				// Fits the height to one text line plus 2 pixels for the two-pixel line, so
				// resizing to any other height is overridden.
				this.Height = this.Font.Height + 2;
				this.Invalidate();
			}
		}

		private void DrawLine( Graphics g )
		{
			if (!this.Visible || g == null)
				return;
			// Line vertical alignement
			int iLineVAlignement = 0;
			switch( m_tAlignement )
			{
				case LineAlign.Top:
					iLineVAlignement = 0;
					break;
				case LineAlign.Middle:
					Size MyCtrlSize = this.Size;
					// With a Middle alignment and a height of 15, the line sits at y 7.
					iLineVAlignement = Convert.ToInt32( MyCtrlSize.Height/2 );
					break;
				case LineAlign.Bottom:
					// Leaves room for the white highlight line drawn one pixel lower.
					iLineVAlignement = this.Size.Height - 2;
					break;
			}

			int iWidthOfTitle = 0;
			if (m_strTitle != "")
			{
				// The measurement is limited to the width minus twice the margin, but the text is
				// drawn unclipped at x 0.
				SizeF ZefText = g.MeasureString( m_strTitle, this.Font, this.Width - TitleLeftSpace*2, StringFormat.GenericDefault );
				iWidthOfTitle = (int)ZefText.Width;
				g.DrawString( m_strTitle, this.Font, new SolidBrush( this.ForeColor ),0,1);
			}
			// A white line drawn one pixel below the dim gray one gives the separator an etched
			// look; it starts 2 pixels after the caption.
			g.DrawLine( new  Pen( Color.White, 1 ), iWidthOfTitle+2, iLineVAlignement+1, this.Width, iLineVAlignement+1 );
			g.DrawLine( new  Pen( Color.DimGray, 1 ), iWidthOfTitle+2, iLineVAlignement, this.Width, iLineVAlignement );
		}
		/// <summary>
		/// Z Align of the line
		/// at the top, the middle or the bottom
		/// </summary>
		[DefaultValue(LineAlign.Middle)]
		[Category("Appearance"), Description("The vertical alignement of the line within the space of the control")]
		public LineAlign	LineVerticalAlign
		{
			get{ return m_tAlignement; }
			set{ m_tAlignement = value; this.Invalidate(); }
		}
		/// <summary>
		/// returns the title of the line
		/// </summary>
		[Category("Appearance"), Description("The caption text displayed before the line")]
		public string Caption
		{
				get{ return m_strTitle; }
				// Setting the caption does not invalidate the control, so the new text appears
				// only on the next repaint.
				set{ m_strTitle = value; }
		}
		/// <summary>
		/// returns the title of the line
		/// </summary>
		public override string Text
		{
			get
			{
				return Caption;
			}
			set
			{
				Caption = value;
			}
		}

		/// <summary>
		/// returns the distance between the title and the line
		/// </summary>
		[Category("Appearance"), Description("The distance in pixels between text and line")]
		public int TitleLeftSpace
		{
			get{ return m_nTextLeftMargin; }
			set{ m_nTextLeftMargin = value; }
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// EasyLine
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EasyLine";
			this.Size = new System.Drawing.Size(356, 80);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
