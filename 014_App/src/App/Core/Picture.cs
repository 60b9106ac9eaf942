using System.Drawing;
using System.Drawing.Imaging;

namespace App.Core
{
    /// <summary>
    /// The picture of the picture editor: the original bitmap and its camera fields, the scale it
    /// is cut at (its zoom, 1 for its own size) and its offset from the centre of the view, in
    /// picture pixels. The view (PreviewPanel2) gives it the screen zoom and the output rectangle,
    /// and it draws itself centred there, shifted by its offset.
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// What a drag changes: nothing, the picture (moved) or the selection (resized).
        /// </summary>
        public enum ChangeTarget
        {
            ObjectToChange_None,
            ObjectToChange_Image,
            ObjectToChange_Selection
        }

        /// <summary>
        /// The part of the object that a drag holds. The top-left corner is also called
        /// Anchor_Undefined: the frame resizes it as both its top and its left edge.
        /// </summary>
        public enum AnchorPoint
        {
            Anchor_None,
            Anchor_Center,
            Anchor_TopLeft,
            Anchor_Top,
            Anchor_TopRight,
            Anchor_Right,
            Anchor_BottomRight,
            Anchor_Bottom,
            Anchor_BottomLeft,
            Anchor_Left,
            Anchor_Undefined = Anchor_TopLeft
        }

        private Bitmap originalImage;
        private PropertyItem[] properties;
        private float zoom = 1.0f;
        private float left;
        private float top;
        private float screenZoom = 1.0f;
        private RectangleF outputRect;

        /// <summary>
        /// Loads the picture file (the file is not kept open) with its camera fields, at its own
        /// size and centred.
        /// </summary>
        public void SetImage(string imageFullPath)
        {
            using (Image image = Image.FromFile(imageFullPath))
            {
                PropertyItem[] items = image.PropertyItems;
                properties = items != null && items.Length > 0 ? items : null;
                OriginalImage = new Bitmap(image);
            }
            zoom = 1.0f;
            left = 0.0f;
            top = 0.0f;
        }

        /// <summary>
        /// Forgets the camera fields, the zoom and the offset of the previous picture.
        /// </summary>
        public void resetProperties()
        {
            properties = null;
            zoom = 1.0f;
            left = 0.0f;
            top = 0.0f;
        }

        public Bitmap OriginalImage
        {
            get { return originalImage; }
            set
            {
                if (originalImage != null && originalImage != value)
                    originalImage.Dispose();
                originalImage = value;
            }
        }

        public Image GetBitmap()
        {
            return originalImage;
        }

        public PropertyItem[] ImageProperties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// Width of the original picture; 0 without one.
        /// </summary>
        public float GetWidth()
        {
            return originalImage != null ? originalImage.Width : 0;
        }

        public float GetHeight()
        {
            return originalImage != null ? originalImage.Height : 0;
        }

        /// <summary>
        /// Width over height of the original picture.
        /// </summary>
        public float GetRatio()
        {
            return GetHeight() != 0 ? GetWidth() / GetHeight() : 0;
        }

        public double GetHorizontalResolution()
        {
            return originalImage != null ? originalImage.HorizontalResolution : 96.0;
        }

        public double GetVerticalResolution()
        {
            return originalImage != null ? originalImage.VerticalResolution : 96.0;
        }

        /// <summary>
        /// The scale the picture is cut at, 1 for its own size.
        /// </summary>
        public void SetProportionalImageSize(float value)
        {
            zoom = value;
        }

        public float GetZoom()
        {
            return zoom;
        }

        public float Zoom()
        {
            return zoom;
        }

        public void SetLeft(float value)
        {
            left = value;
        }

        public void SetTop(float value)
        {
            top = value;
        }

        /// <summary>
        /// Size of the picture at its zoom, in picture pixels.
        /// </summary>
        public float GetImgWidth()
        {
            return GetWidth() * zoom;
        }

        public float GetImgHeight()
        {
            return GetHeight() * zoom;
        }

        public float WidthImage()
        {
            return GetImgWidth();
        }

        public float HeightImage()
        {
            return GetImgHeight();
        }

        /// <summary>
        /// Takes the view's screen zoom and output rectangle.
        /// </summary>
        public void UpdateLayout(float zoomScreen, RectangleF boundingrect)
        {
            screenZoom = zoomScreen > 0 ? zoomScreen : 1.0f;
            outputRect = boundingrect;
        }

        /// <summary>
        /// Left edge of the picture in the output rectangle, in screen pixels: centred, then
        /// shifted by its offset.
        /// </summary>
        public float GetImgLeft()
        {
            return (outputRect.Width - GetImgWidth() * screenZoom) / 2f + left * screenZoom;
        }

        public float GetImgTop()
        {
            return (outputRect.Height - GetImgHeight() * screenZoom) / 2f + top * screenZoom;
        }

        /// <summary>
        /// Where the picture stands on the view, for hit tests.
        /// </summary>
        public RectangleF RectImage()
        {
            return new RectangleF(outputRect.X + GetImgLeft(), outputRect.Y + GetImgTop(), GetImgWidth() * screenZoom, GetImgHeight() * screenZoom);
        }

        /// <summary>
        /// Moves the picture by a drag of moveVect screen pixels.
        /// </summary>
        public void ShiftImage(PointF moveVect, AnchorPoint anchor, float zoomScreen)
        {
            if (zoomScreen <= 0)
                return;
            left += moveVect.X / zoomScreen;
            top += moveVect.Y / zoomScreen;
        }

        /// <summary>
        /// Draws the picture where it stands on a view of width x height.
        /// </summary>
        public void RenderToGraphics(Graphics g, int width, int height)
        {
            RenderToGraphics(g, PointF.Empty, AnchorPoint.Anchor_None);
        }

        /// <summary>
        /// Draws the picture as it stands during a drag of moveVect screen pixels.
        /// </summary>
        public void RenderToGraphics(Graphics g, PointF moveVect, AnchorPoint anchor)
        {
            if (originalImage == null)
                return;
            RectangleF dest = new RectangleF(GetImgLeft() + moveVect.X, GetImgTop() + moveVect.Y, GetImgWidth() * screenZoom, GetImgHeight() * screenZoom);
            g.DrawImage(originalImage, dest);
        }
    }
}
