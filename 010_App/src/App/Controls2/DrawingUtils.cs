using System; 
using System.Drawing.Drawing2D; 
using System.Drawing; 
using System.Drawing.Imaging; 

namespace App.Controls2
{
    
    /// <summary>
    /// helpers for common tasks used by the common controls.
    /// </summary>
    #region DrawingUtils class
    internal sealed class DrawingUtils
    {
        #region Source code
		/// <summary> 
		/// make the value packaged word type. 
		/// LowWord return lower 16bit value. 
		/// </summary> 
		public static int LowWord(int dwValue) 
		{ 
			// Pairs with HighWord to unpack a mouse LParam. Both results are unsigned 0..65535.
			return dwValue & 0xFFFF; 
		} 

		/// <summary> 
		/// make the value packaged word type. 
		/// HighWord return high 16bit value. 
		/// </summary> 
		public static int HighWord(int dwValue) 
		{ 
			return (dwValue >> 16) & 0xFFFF; 
        } 
        #endregion

        #region private constructor
		/// <summary>
		/// Only static helpers are offered, so no instances are made.
		/// </summary>
		private DrawingUtils() 
		{ 
		} 
        #endregion

        #region Generate Round Corner Rect
        /// <summary>
        /// Get the barren rectangle path with rounded corner
        /// </summary>
        /// <param name="baseRect">The size base rect</param>
        /// <param name="radius">Radius for corner</param>
        /// <returns>Generated path</returns>
        public static GraphicsPath CreateRoundedPath(RectangleF baseRect, float radius)
        {
            // A non-positive radius gives a plain rectangle.
            if (radius <= 0.0F)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(baseRect);
                path.CloseFigure();
                return path;
            }

            // A radius of at least half the short side cannot fit four separate corners, so a
            // capsule is used. Example: 40x10 with radius 5 or more.
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2)
                return CreateCapsulePath(baseRect);

            // Diameter of arc for rounded corner
            float diameter = radius * 2.0F;
            System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
            System.Drawing.RectangleF arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);

            // The corners are added clockwise from the top left. CloseFigure joins the arcs with
            // straight edges.
            GraphicsPath gPath = new GraphicsPath();
            // top left arc
            gPath.AddArc(arc, 180, 90);

            // top right arc
            arc.X = baseRect.Right - diameter;
            gPath.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = baseRect.Bottom - diameter;
            gPath.AddArc(arc, 0, 90);

            arc.X = baseRect.Left;
            gPath.AddArc(arc, 90, 90);

            gPath.CloseFigure();
            return gPath;
        }
        #endregion 

        #region Generate rounder capsule path
        /// <summary>
        /// Get the barren capsule path
        /// </summary>
        /// <param name="baseRect">size</param>
        /// <returns>capsule graphics path</returns>
        public static GraphicsPath CreateCapsulePath(System.Drawing.RectangleF baseRect)
        {
            GraphicsPath gPath = new GraphicsPath();

            try
            {
                float diameter;
                System.Drawing.RectangleF arc;

                // The arcs use the short side as diameter, and the longer sides become straight
                // edges between them.
                if (baseRect.Width > baseRect.Height)
                {
                    // Horizontal capsule
                    diameter = baseRect.Height;
                    System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
                    arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);

                    // left arc
                    gPath.AddArc(arc, 90, 180);

                    // right arc
                    arc.X = baseRect.Right - diameter;
                    gPath.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // Vertical capsule
                    diameter = baseRect.Width;
                    System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
                    arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);

                    // top arc
                    gPath.AddArc(arc, 180, 180);

                    // bottom arc
                    arc.Y = baseRect.Bottom - diameter;
                    gPath.AddArc(arc, 0, 180);
                }
                else
                {
                    // Circle
                    gPath.AddEllipse(baseRect);
                }
            }
            catch (System.Exception ex)
            {
                // If building the arcs throws, the path falls back to an ellipse in the same
                // rectangle.
                if (ex != null)
                    gPath.AddEllipse(baseRect);
            }
            finally
            {
                gPath.CloseFigure();
            }

            return gPath;
        }
        #endregion

        #region Create Gray Scale Image
        /// <summary>
        /// Create GrayScale image
        /// </summary>
        public static Bitmap ToGrayscale(Image image)
        {
            if (image == null)
                return null;
            // Create image
            Bitmap bitmap = new Bitmap(image.Width, image.Height);

            // Gray matrix
            ColorMatrix colorMatrix = new ColorMatrix(new float[][]{
                                                     new float[]{.3f,.3f,.3f,0,0},
                                                     new float[]{.59f,.59f,.59f,0,0},
                                                     new float[]{.11f,.11f,.11f,0,0},
                                                     new float[]{0,0,0,1,0}, 
                                                     new float[]{0,0,0,0,1}});

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix);

            // Draw image
            Graphics gfx = Graphics.FromImage(bitmap);
            // The caller owns the returned bitmap. The source image is left unchanged.
            gfx.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 
                0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);

            gfx.Dispose();
            attributes.Dispose();

            // Return image
            return bitmap;
        }
        #endregion
    }
    #endregion

}
