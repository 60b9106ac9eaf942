using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Animation
{
	/// <summary>
	/// Extension of label control, but painted borders have rounded corners
	/// </summary>
	public class SmartLabel : UserControl
	{
		#region Private data member

		private System.Drawing.Color	fillingColor;
		private System.Drawing.Color	colorForeGround;
		private System.ComponentModel.IContainer components;
		private string text = "Sample text.";
		private System.Drawing.ContentAlignment textAlign = ContentAlignment.TopLeft;

		#endregion

		#region Constructors and destructors

		/// <summary>
		/// Standard constructor
		/// </summary>
		public SmartLabel()
		{
			InitializeComponent();

			fillingColor = Color.White;
			colorForeGround = this.ForeColor;
		}

		#endregion

		#region User control's overrided methods

		/// <summary>
		/// Repaint control and graphics included with correct background face
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
			base.OnPaintBackground (e);
        
			// The box and text are drawn during the background pass, so they appear without any
			// OnPaint override.
			if( this.Visible )
				Draw( e.Graphics );
		}

		#endregion

		#region Public overrided properties

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <value>The text associated with this control.</value>
		public override string Text
		{
			get 
			{ 
				return text; 
			}
			set
			{
				// Setting Text leaves error mode. The colour is taken from ForeColor at this
				// moment, so a later ForeColor change is not picked up until Text is set again.
				colorForeGround = this.ForeColor;
				
				text = value;

				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the text to display on this control in to error mode.
		/// </summary>
		/// <value>The text associated with this control in error mode.</value>
		public string TextError
		{
			get 
			{ 
				// Both modes share one text field; only the colour tells them apart.
				return text; 
			}
			set
			{
				// Error mode lasts until Text is next assigned.
				colorForeGround = Color.Red;

				text = value;

				Invalidate();
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets color to fill polygon with.
		/// </summary>
		/// <value>The color the polygon is filled with.</value>
		public System.Drawing.Color FillingColor
		{
			get 
			{ 
				return fillingColor; 
			}
			set
			{
				// Nothing is invalidated here, so a new fill colour shows only on the next
				// repaint.
				fillingColor = value;
			}
		}

		/// <summary>
		/// Gets or sets text align mode.
		/// </summary>
		/// <value>Text align mode.</value>
		[DefaultValue(ContentAlignment.TopLeft)]
		public System.Drawing.ContentAlignment TextAlign
		{
			get 
			{ 
				return textAlign; 
			}
			set
			{
				textAlign = value;

				Invalidate();
			}
		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// Draws polygon and text label
		/// </summary>
		/// <param name="g">Graphics to draw components within</param>
		private void Draw( Graphics g )
		{
			if( !this.Visible || null == g )
				return;

			// Set text alignment
			StringFormat sf = new StringFormat();

			switch( textAlign )
			{
				case ContentAlignment.TopLeft:
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Near;
					break;

				case ContentAlignment.MiddleLeft:
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					break;

				case ContentAlignment.BottomLeft:
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Far;
					break;

				case ContentAlignment.TopCenter:
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Near;
					break;

				case ContentAlignment.MiddleCenter:
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					break;

				case ContentAlignment.BottomCenter:
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Far;
					break;

				case ContentAlignment.TopRight:
					sf.Alignment = StringAlignment.Far;
					sf.LineAlignment = StringAlignment.Near;
					break;

				case ContentAlignment.MiddleRight:
					sf.Alignment = StringAlignment.Far;
					sf.LineAlignment = StringAlignment.Center;
					break;

				case ContentAlignment.BottomRight:
					sf.Alignment = StringAlignment.Far;
					sf.LineAlignment = StringAlignment.Far;
					break;

				// Reached only for values outside the nine ContentAlignment members.
				default:
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					break;
			};

			// Clears the corners outside the rounded box to BackColor.
			g.FillRectangle( new System.Drawing.SolidBrush(this.BackColor), this.ClientRectangle );

			// Width and height are reduced by 1 so the right and bottom border strokes stay inside
			// the client area. At the default 331x24 size the box is 330x23, and a radius of 5
			// gives rounded corners. A shorter side of 10 or less after the reduction switches to
			// a capsule.
			DrawRoundedRectangle( g, new System.Drawing.SolidBrush(fillingColor), this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1, 5, true );

			g.DrawString( Text, Font, new System.Drawing.SolidBrush(this.colorForeGround), this.ClientRectangle, sf );
		}

		/// <summary>
		/// Draws a polygon (paiting with a brush and drawing a border or not)
		/// </summary>
		/// <param name="graphic">Graphic where to draw polygon</param>
		/// <param name="brush">Brush with wich to paint polygon</param>
		/// <param name="x">Top left corner's x-axis coordinate</param>
		/// <param name="y">Top left corner's y-axis coordinate</param>
		/// <param name="width">Polygon's width</param>
		/// <param name="height">Polygon's height</param>
		/// <param name="radius">Polygon's corners' radius</param>
		/// <param name="drawBorder">Should draw border</param>
		private void DrawRoundedRectangle(System.Drawing.Graphics graphic, System.Drawing.Brush brush, int x, int y, int width, int height, int radius, bool drawBorder)
		{
			float fX = Convert.ToSingle(x);
			float fY = Convert.ToSingle(y);
			float fWidth = Convert.ToSingle(width);
			float fHeight = Convert.ToSingle(height);
			float fRadius = Convert.ToSingle(radius);
			// Same drawing in float coordinates.
			DrawRoundedRectangle(graphic, brush, fX, fY, fWidth, fHeight, fRadius, drawBorder);
		}

		/// <summary>
		/// Draws a polygon (paiting with a brush and drawing a border or not)
		/// </summary>
		/// <param name="graphic">Graphic where to draw polygon</param>
		/// <param name="brush">Brush with wich to paint polygon</param>
		/// <param name="x">Top left corner's x-axis coordinate</param>
		/// <param name="y">Top left corner's y-axis coordinate</param>
		/// <param name="width">Polygon's width</param>
		/// <param name="height">Polygon's height</param>
		/// <param name="radius">Polygon's corners' radius</param>
		/// <param name="drawBorder">Should draw border</param>
		public void DrawRoundedRectangle(System.Drawing.Graphics graphic, System.Drawing.Brush brush, float x, float y, float width, float height, float radius, bool drawBorder)
		{
			RectangleF rect = new RectangleF(x, y, width, height);
			System.Drawing.Drawing2D.GraphicsPath roundedRect = RoundedRect(rect, radius);

			try
			{
				// Filling comes before the border so the outline is drawn on top of the fill.
				graphic.FillPath(brush, roundedRect);

				if( drawBorder )
					graphic.DrawPath(SystemPens.ControlDark, roundedRect);
			}
			catch(System.Exception)
			{
				// Do nothing, maybe bad parameters
			}
		}

		/// <summary>
		/// Gives a rectangle with rounded corners
		/// </summary>
		/// <param name="baseRect">Dimensions of the rounded rectangle</param>
		/// <param name="radius">Radius of the imagined circle, tangent to corner lines</param>
		System.Drawing.Drawing2D.GraphicsPath RoundedRect(System.Drawing.RectangleF baseRect, float radius)
		{
			System.Drawing.Drawing2D.GraphicsPath path;

			// A zero or negative radius means square corners.
			if(radius <= 0.0F)
			{
				path = new System.Drawing.Drawing2D.GraphicsPath();
				path.AddRectangle(baseRect);
				path.CloseFigure();
				return path;
			}

			// Once the radius reaches half the shorter side, the corner arcs would meet or
			// overlap, so a capsule is drawn instead. For a 330x23 box this happens at a radius of
			// 11.5 or more.
			if(radius >= System.Math.Min(baseRect.Width, baseRect.Height) / 2.0)
				return GetCapsule(baseRect);
    
			// Each corner arc sits in a diameter-sized square moved to that corner. The arcs run
			// clockwise: top-left (180°), top-right (270°), bottom-right (0°), bottom-left (90°).
			float diameter = radius * 2.0F;
			SizeF sizeF = new SizeF(diameter, diameter);
			RectangleF arc = new RectangleF(baseRect.Location, sizeF);
			System.Drawing.Drawing2D.GraphicsPath drawPath = new System.Drawing.Drawing2D.GraphicsPath();

			drawPath.AddArc(arc, 180, 90);
			arc.X = baseRect.Right - diameter;
			drawPath.AddArc(arc, 270, 90);
    
			arc.Y = baseRect.Bottom - diameter;
			drawPath.AddArc(arc, 0, 90);
    
			arc.X = baseRect.Left;
			drawPath.AddArc(arc, 90, 90);
    
			// Closing adds the straight edge from the last arc back to the first; the other edges
			// join successive arcs.
			drawPath.CloseFigure();
    
			return drawPath;
		}

		/// <summary>
		/// Gives a rectangle with "capsular" corners
		/// </summary>
		/// <param name="baseRect">Dimensions of the rounded rectangle</param>
		System.Drawing.Drawing2D.GraphicsPath GetCapsule( RectangleF baseRect )
		{
			float diameter;
			RectangleF arc;
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

			try
			{
				// Wider than tall: half-circles as high as the rectangle form the left (90° to
				// 270°) and right (270° onward) ends.
				if(baseRect.Width > baseRect.Height)
				{
					diameter = baseRect.Height;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 90, 180);
					arc.X = baseRect.Right - diameter;
					path.AddArc(arc, 270, 180);
				}
				else if(baseRect.Width < baseRect.Height)
				{
					// Taller than wide: half-circles as wide as the rectangle form the top and
					// bottom ends.
					diameter = baseRect.Width;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 180, 180);
					arc.Y = baseRect.Bottom - diameter;
					path.AddArc(arc, 0, 180);
				}
				else
				{
					// Equal sides give a circle.
					path.AddEllipse(baseRect);
				}
			}
			catch (Exception)
			{
				// If building the arcs throws, an ellipse over the whole rectangle is used
				// instead.
				path.AddEllipse(baseRect);
			}
			finally
			{
				// Runs on every path, so the returned figure is always closed.
				path.CloseFigure();
			}

			return path;
		}

		#endregion
		
		#region Clean up
		
		/// <summary>
		/// Standard dispose method
		/// </summary>
		/// <param name="disposing">Whether this control instance has begun disposing</param>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if( null != components )
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SmartLabel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SmartLabel";
			this.Size = new System.Drawing.Size(331, 24);
			this.ResumeLayout(false);

		}
		
		#endregion
	}
}
