/*
 * Container that paints a rounded rectangle with an offset shadow as its background. Each paint
 * draws into a transparent bitmap: corner squares in the background brush, then the shadow shape,
 * then the bordered main shape. The bitmap is then copied onto the control. The three constructors
 * supply the brushes as defaults, as given brushes or from colours, and SetColors replaces them.
 * CreateRoundedPath builds the outline from four corner arcs, a plain rectangle when the radius is
 * zero or less, or a capsule when the radius reaches half the shorter side.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Gallery
{
  public class RoundedPanel : ContainerControl
  {
    /// <summary>
    /// The main shape is shrunk by this many pixels and the shadow is shifted by it, so the shadow
    /// shows along the bottom and right edges.
    /// </summary>
    const int ShadowOffset = 4;
    Brush mainBrush, shadowBrush, backgroundBrush;
    Point defaultLocation;
    Size originalSize;

    public RoundedPanel(): base()
    {
      this.SetPaintStyles();
      this.mainBrush = new SolidBrush(Color.Gray);
      this.shadowBrush = new SolidBrush(Color.DarkBlue);
      this.backgroundBrush = new SolidBrush(Color.White);
    }

    /// <summary>
    /// Uses the brushes as given, and SetColors later disposes them. A null shadow or main brush
    /// skips that layer when painting.
    /// </summary>
    public RoundedPanel(Brush brush, Brush shadowbrush, Brush bkgndbrush): base()
    {
      this.SetPaintStyles();
      this.mainBrush = brush;
      this.shadowBrush = shadowbrush;
      this.backgroundBrush = bkgndbrush;
    }

    public RoundedPanel(Color color, Color shadowcolor, Color bkgndcolor): base(){
      this.SetPaintStyles();
      this.mainBrush = new SolidBrush(color);
      this.shadowBrush = new SolidBrush(shadowcolor);
      this.backgroundBrush = new SolidBrush(bkgndcolor);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // Size of the square corner patches filled with backgroundBrush. It is separate from the arc
      // radius of 5 used for the shapes.
      int radius = 8;
      Bitmap bmp = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      if (bmp != null)
      {
        bmp.MakeTransparent();
        Graphics myGraphics = Graphics.FromImage(bmp);

        if (myGraphics != null)
        {
          myGraphics.FillRectangle(new SolidBrush(Color.Transparent), new Rectangle(0, 0, this.Width, this.Height));

          // Paints the four corners in the background colour so the area outside the rounded arcs
          // is not left transparent.
          Rectangle r = new Rectangle(0, 0, radius, radius);
          myGraphics.FillRectangle(this.backgroundBrush, r);

          r = new Rectangle(this.Width - radius, 0, radius, radius);
          myGraphics.FillRectangle(this.backgroundBrush, r);

          r = new Rectangle(0, this.Height - radius, radius, radius);
          myGraphics.FillRectangle(this.backgroundBrush, r);

          r = new Rectangle(this.Width - radius, this.Height - radius, radius, radius);
          myGraphics.FillRectangle(this.backgroundBrush, r);

          if (this.shadowBrush != null)
          {
            // Shadow rectangle: for a 200×100 control it spans x 4–200 and y 4–100, while the main
            // shape spans 0–196 and 0–96.
            this.DrawRoundedShape(myGraphics, this.shadowBrush, ShadowOffset, ShadowOffset, this.Width - ShadowOffset, this.Height - ShadowOffset, 5, false);
          }

          if (mainBrush != null)
          {
            this.DrawRoundedShape(myGraphics, mainBrush, 0, 0, this.Width - ShadowOffset, this.Height - ShadowOffset, 5, true);
          }
            
          myGraphics.Dispose();
        }

        // Copies the finished bitmap at one-to-one scale over the whole control.
        e.Graphics.DrawImage(bmp, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.Width, this.Height), GraphicsUnit.Pixel);
        bmp.Dispose();    
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
    }

    /// <summary>
    /// User painting in WM_PAINT with double buffering draws each frame off-screen. ResizeRedraw
    /// repaints the whole control on resize, because the shape depends on its size.
    /// </summary>
    private void SetPaintStyles()
    {
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.ContainerControl, true);
    }

    /// <summary>
    /// Converts the integer geometry and forwards to the float overload.
    /// </summary>
    private void DrawRoundedShape(Graphics graphic, Brush brush, int x, int y, int width, int height, int radius, bool drawBorder){
      float xx = Convert.ToSingle(x);
      float yy = Convert.ToSingle(y);
      float w = Convert.ToSingle(width);
      float h = Convert.ToSingle(height);
      float r = Convert.ToSingle(radius);
      this.DrawRoundedShape(graphic, brush, xx, yy, w, h, r, drawBorder);
    }

    /// <summary>
    /// Fills the path and optionally outlines it in black; any exception from filling or drawing is
    /// swallowed.
    /// </summary>
    public void DrawRoundedShape(Graphics graphic, Brush brush, float x, float y, float width, float height, float radius, bool drawBorder){
      RectangleF rect = new RectangleF(x, y, width, height);
      GraphicsPath graphicsPath = this.CreateRoundedPath(rect, radius);
      try {
        graphic.FillPath(brush, graphicsPath);
        if (drawBorder) {
          graphic.DrawPath(new Pen(Color.Black), graphicsPath);
        }
      } catch(Exception ){
      }
    }

    /// <summary>
    /// For radius 5 on a 196×96 rectangle, the diameter is 10. The arcs go top-left from 180°,
    /// top-right at x 186 from 270°, bottom-right at y 86 from 0° and bottom-left at x 0 from 90°.
    /// The capsule threshold here is min(196, 96) / 2 = 48.
    /// </summary>
    private GraphicsPath CreateRoundedPath(RectangleF baseRect, float radius){
      GraphicsPath graphicsPath;
      if (radius <= 0f){
        graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(baseRect);
        graphicsPath.CloseFigure();
        return graphicsPath;
      }
      if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0)){
        return this.CreateCapsulePath(baseRect);
      }
      float diameter = radius * 2f;
      SizeF sizeF = new SizeF(diameter, diameter);
      RectangleF rect = new RectangleF(baseRect.Location, sizeF);
      GraphicsPath path = new GraphicsPath();
      path.AddArc(rect, 180f, 90f);
      rect.X = baseRect.Right - diameter;
      path.AddArc(rect, 270f, 90f);
      rect.Y = baseRect.Bottom-diameter;
      path.AddArc(rect, 0f, 90f);
      rect.X = baseRect.Left;
      path.AddArc(rect, 90f, 90f);
      path.CloseFigure();
      return path;
    }

    /// <summary>
    /// A wider rectangle gets half-circles of its height on the left and right, a taller one gets
    /// half-circles of its width on the top and bottom, and a square becomes an ellipse. If adding
    /// the arcs throws, an ellipse is added instead. The figure is closed in every case.
    /// </summary>
    private GraphicsPath CreateCapsulePath(RectangleF baseRect){
      float diameter;
      RectangleF arc;
      GraphicsPath path = new GraphicsPath();
      try {
        try{
          if (baseRect.Width > baseRect.Height){
            diameter = baseRect.Height;
            SizeF sizeF = new SizeF(diameter, diameter);
            arc = new RectangleF(baseRect.Location, sizeF);
            path.AddArc(arc, 90f, 180f);
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270f, 180f);
          } else if (baseRect.Width < baseRect.Height){
            diameter = baseRect.Width;
            SizeF sizeF = new SizeF(diameter, diameter);
            arc = new RectangleF(baseRect.Location, sizeF);
            path.AddArc(arc, 180f, 180f);
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0f, 180f);
          } else{
            path.AddEllipse(baseRect);
          }
        } catch(Exception ){
          path.AddEllipse(baseRect);
        }
      } finally{
        path.CloseFigure();
      }
      return path;
    }

    /// <summary>
    /// Stored only; painting in this class never reads it.
    /// </summary>
    public Size OriginalSize
    {
      get {
        return originalSize;
      }
      set {
        originalSize = value;
      }
    }

    public Point DefaultLocation
    {
      get { 
        return defaultLocation;
      }
      set {
        defaultLocation = value;
      }
    }

    /// <summary>
    /// Disposes each existing brush, including brushes handed to the brush constructor, and then
    /// creates solid replacements. It does not request a repaint, so the new colours appear on the
    /// next paint.
    /// </summary>
    public void SetColors(Color cbrush, Color cshadowbrush, Color cbkgndbrush){
      if (mainBrush != null)
      {
        mainBrush.Dispose();
      }
      this.mainBrush = new SolidBrush(cbrush);
      if (this.shadowBrush != null)
      {
        this.shadowBrush.Dispose();
      }
      this.shadowBrush = new SolidBrush(cshadowbrush);
      if (this.backgroundBrush != null)
      {
        this.backgroundBrush.Dispose();
      }
      this.backgroundBrush = new SolidBrush(cbkgndbrush);
    }
  }
}
