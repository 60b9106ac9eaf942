/*
 * Keeps a picture and its selection frame laid out and drawn inside an on-screen output rectangle.
 * LoadImage scales the picture down to MaximumImageSize, copies the resulting size into the frame,
 * and computes a screen zoom so that the frame fits the rectangle less a margin. SetViewBounds
 * recomputes that zoom for a new rectangle and hands it to both objects. The drawing methods
 * render the picture and frame into an offscreen bitmap and then copy it to the caller's Graphics;
 * that bitmap is cached and reused while the rectangle size stays the same. Once the screen zoom
 * is set to anything other than 1, later writes are ignored until LoadImage or SetViewBounds
 * clears the zoomed flag.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;


#endregion

namespace App.Core
{
    public class PreviewPanel2
    {
        /// <summary>
        /// ZoomIn and ZoomOut add or subtract this amount from the picture's own zoom on each call.
        /// </summary>
        public static readonly float ZoomStep = 0.05f;  // Zoom constant
        /// <summary>
        /// Seeds marginT and marginL; DefaultOffset seeds marginW.
        /// </summary>
        public static readonly int DefaultMargin = 20;
        public static readonly int DefaultOffset = 20;

        /// <summary>
        /// Screen area the preview occupies. Its size sets the cached bitmap size, and its size
        /// less twice marginT on each axis is the space FitZoom fits the frame into.
        /// </summary>
        private RectangleF outputRectangle;
        private float marginW;
        private float marginL;
        private float marginT;
        /// <summary>
        /// Starts at 0 and is written only through the ZoomScreen property, whose setter honours
        /// bZoomed.
        /// </summary>
        private float zoomScreen; // ZoomScreen; zoom when visualize image on GUI

        /// <summary>
        /// While set, writes to ZoomScreen are ignored; only LoadImage and SetViewBounds clear it.
        /// </summary>
        private bool bZoomed;  // True if user enlarges/reduces zoom
        private PreviewFrame marginSelector;
        private Picture imageEntity;

        /// <summary>
        /// Per axis, the size of the rectangle passed to SetPreviewRect divided by PreviewSize;
        /// DrawPreviewImage scales the frame's content size by it.
        /// </summary>
        private float previewScaleX;  // Preview horizontal scale
        private float previewScaleY;  // Preview vertical scale
        private float previewLeft;  // Preview left 
        private float previewTop;  // Preview top
        private float previewWidth;  // Preview actual width
        private float previewHeight; // Image preview height
        private Size previewSize;
        private Size maximumImageSize;
        /// <summary>
        /// Offscreen bitmap reused between draws; currentPreviewSize records the outputRectangle
        /// size it was built for, so a change in either dimension forces a new one.
        /// </summary>
        private Bitmap currentPreview;
        private SizeF currentPreviewSize;
        private System.Drawing.Color bgColor;
        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------
        public PreviewPanel2()
        {
            marginT = DefaultMargin;

            bgColor = System.Drawing.Color.LightBlue;
            // The frame is given this panel as its host before anything else uses it.
            marginSelector = new PreviewFrame();
            marginSelector.SetHost(this);
            imageEntity = new Picture();
            outputRectangle = new RectangleF();
            previewSize = new Size(0, 0);
            maximumImageSize = new Size(0, 0);
            marginL = DefaultMargin;
            marginW = DefaultOffset;
            currentPreview = null;
            currentPreviewSize = new SizeF(0, 0);
        }

        public System.Drawing.Color BackPreview
        {
        get
        {
            return bgColor;
        }
        set
        {
            bgColor = value;
        }
        }

        /// <summary>
        /// Returns marginT, the margin FitZoom subtracts twice from each axis of outputRectangle.
        /// </summary>
        public float GetMargin()
        {
            return marginT;
        }

        //----------------------------------------------------------------------
        //  Return reference of the picture
        //----------------------------------------------------------------------
        public Picture GetPicture()
        {
            return imageEntity;
        }
        public bool LoadImage(string imageFullPath)
        {
            bool retcode = false;
            // Released so the next draw rebuilds the cache against the new image.
            if (currentPreview != null)
                currentPreview.Dispose();
            currentPreview = null;

            if (imageEntity != null)
            {
                imageEntity.SetImage(imageFullPath);
                
                // Order matters: the picture is scaled to MaximumImageSize before its size is
                // copied into the frame, and bZoomed is cleared just before FitZoom so the new
                // zoom is accepted. ApplyZoomLayout is not called here.
                FitImageToMaximum();
                SyncSelectionToPicture();
                bZoomed = false;
                FitZoom();
                retcode = true;
            }
            return retcode;
        }

        public PreviewFrame GetSelection()
        {
            return (marginSelector);
        }

        /// <summary>
        /// Replacing the rectangle clears bZoomed so FitZoom may write a new zoom, then
        /// ApplyZoomLayout passes that zoom and the rectangle to the picture and the frame.
        /// </summary>
        public void SetViewBounds(int x, int y, int w, int h)
        {
            outputRectangle = new RectangleF(x, y, w, h);
            bZoomed = false;
            FitZoom();
            ApplyZoomLayout();
        }

        /// <summary>
        /// Forwards a drag vector, with the current screen zoom, to the picture or the frame as
        /// chosen by obj; any other target does nothing.
        /// </summary>
        public void MoveObject(PointF moveVect, Picture.ChangeTarget obj, Picture.AnchorPoint anchor)
        {
            if (obj == Picture.ChangeTarget.ObjectToChange_Image)
            {
                imageEntity.ShiftImage(moveVect, anchor, ZoomScreen);
            }
            if (obj == Picture.ChangeTarget.ObjectToChange_Selection)
            {
                marginSelector.ResizeByMove(moveVect, anchor, ZoomScreen);
            }
        }


        /// <summary>
        /// Same as DrawMovedObjectAnchored with the anchor fixed at the centre.
        /// </summary>
        public void DrawMovedObject(Graphics g, PointF moveVect, Picture.ChangeTarget obj, bool drawOnScreen)
        {
            DrawMovedObjectAnchored(g, moveVect, obj, Picture.AnchorPoint.Anchor_Center, drawOnScreen);
        }

        /// <summary>
        /// Draws one frame of an interactive move: the object being moved is drawn displaced by
        /// moveVect at the given anchor, and the other one is drawn in its stored state. While the
        /// picture has no bitmap nothing is drawn, not even the background.
        /// </summary>
        public void DrawMovedObjectAnchored(Graphics g, PointF moveVect, Picture.ChangeTarget obj, Picture.AnchorPoint anchor, bool drawOnScreen)
        {
            Image img = imageEntity.GetBitmap();
            if (img != null)
            {
                // Rebuilt only when the cache is missing or outputRectangle has a different width
                // or height; a change of position alone reuses it.
                if ((currentPreview == null) || (currentPreviewSize.Width != outputRectangle.Width) || (currentPreviewSize.Height != outputRectangle.Height))
                {
                    if (currentPreview != null)
                        currentPreview.Dispose();

                    currentPreview = null;
                    currentPreview = new Bitmap((int)outputRectangle.Width, (int)outputRectangle.Height, PixelFormat.Format32bppArgb);
                    currentPreviewSize.Width = outputRectangle.Width;
                    currentPreviewSize.Height = outputRectangle.Height;
                }

                Graphics tmpGraphics = Graphics.FromImage(currentPreview);
                tmpGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                ImageAttributes ia = new ImageAttributes();
                // TileFlipXY mirrors pixels beyond the source edge, so scaling the bitmap does not
                // blend a faint border into its edges.
                ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                tmpGraphics.Clear(bgColor);

                // The moved picture is drawn with the offset and anchor; otherwise the picture is
                // drawn with the bitmap's width and height.
                if (obj == Picture.ChangeTarget.ObjectToChange_Image)
                {
                    imageEntity.RenderToGraphics(tmpGraphics, moveVect, anchor);
                }
                else
                {
                    imageEntity.RenderToGraphics(tmpGraphics, currentPreview.Width, currentPreview.Height);
                }
                // The frame gets the resizing draw only when it is the moved object, and its
                // normal draw otherwise.
                if (obj == Picture.ChangeTarget.ObjectToChange_Selection)
                {
                    marginSelector.DrawResizing(tmpGraphics, moveVect, anchor, ZoomScreen);
                }
                else
                {
                    marginSelector.Draw(tmpGraphics);
                }

                Rectangle destRect = new Rectangle((int)outputRectangle.Left, (int)outputRectangle.Top, (int)outputRectangle.Width, (int)outputRectangle.Height);
                // Copies the whole offscreen bitmap into outputRectangle on the target.
                g.DrawImage(currentPreview, destRect, 0, 0, currentPreview.Width, currentPreview.Height, GraphicsUnit.Pixel, ia);
                RectangleF previewSelectRect = new RectangleF();
                // Picture left and top are divided by ZoomScreen while width and height pass
                // unchanged; a left of 40 at zoom 0.5 gives an X of 80.
                previewSelectRect.X = imageEntity.GetImgLeft() / ZoomScreen;
                previewSelectRect.Y = imageEntity.GetImgTop() / ZoomScreen;
                previewSelectRect.Width = imageEntity.GetImgWidth();
                previewSelectRect.Height = imageEntity.GetImgHeight();

                // transparent is always false on this path; DrawPreview passes its own flag.
                marginSelector.DrawImage(img, previewSelectRect, drawOnScreen, false);

                tmpGraphics.Dispose();
            }
        }


        /// <summary>
        /// Uses the same cache, picture and frame drawing as the move path, but here the frame's
        /// DrawImage runs before the offscreen bitmap is copied to g rather than after.
        /// </summary>
        public void DrawPreview(Graphics g, bool drawOnScreen, bool transparent)
        {
            Image img = imageEntity.GetBitmap();
            if (img != null)
            {
                if ((currentPreview == null) || (currentPreviewSize.Width != outputRectangle.Width) || (currentPreviewSize.Height != outputRectangle.Height))
                {
                    if (currentPreview != null)
                        currentPreview.Dispose();

                    currentPreview = null;
                    currentPreview = new Bitmap((int)outputRectangle.Width, (int)outputRectangle.Height, PixelFormat.Format32bppArgb);
                    currentPreviewSize.Width = outputRectangle.Width;
                    currentPreviewSize.Height = outputRectangle.Height;
                }

                Graphics tmpGraphics = Graphics.FromImage(currentPreview);
                tmpGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                tmpGraphics.Clear(bgColor);
                ImageAttributes ia = new ImageAttributes();
                ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                Rectangle destRect = new Rectangle((int)outputRectangle.Left, (int)outputRectangle.Top, (int)outputRectangle.Width, (int)outputRectangle.Height);

                imageEntity.RenderToGraphics(tmpGraphics, currentPreview.Width, currentPreview.Height);
                marginSelector.Draw(tmpGraphics);

                RectangleF previewSelectRect = new RectangleF();
                previewSelectRect.X = imageEntity.GetImgLeft() / ZoomScreen;
                previewSelectRect.Y = imageEntity.GetImgTop() / ZoomScreen;
                previewSelectRect.Width = imageEntity.GetImgWidth();
                previewSelectRect.Height = imageEntity.GetImgHeight();

                marginSelector.DrawImage(img, previewSelectRect, drawOnScreen, transparent);

                g.DrawImage(currentPreview, destRect, 0, 0, currentPreview.Width, currentPreview.Height, GraphicsUnit.Pixel, ia);
                tmpGraphics.Dispose();
            }
        }

        //----------------------------------------------------------------------
        // Set Image zoom according to zoom rule
        // 
        // If the selection is higher or wider than the output rectangle
        // (less the margins), the zoom is the output dimension divided by the
        // selection dimension; otherwise zoom = 1
        //----------------------------------------------------------------------
        public void FitZoom()
        {
            // Every assignment below goes through ZoomScreen, so it takes effect only while
            // bZoomed is false.
            bool needZoomH = false;
            bool needZoomW = false;
            // marginT is used for both axes; an 800 by 600 rectangle leaves 760 by 560.
            float finalHeight = outputRectangle.Height - marginT * 2;	// Margin
            float finalWidth = outputRectangle.Width - marginT * 2;	// Margin

            if (marginSelector.GetImageHeight() > finalHeight)
                needZoomH = true;

            if (marginSelector.GetImageWidth() > finalWidth)
                needZoomW = true;

            // A 1000 by 400 frame exceeds only the width and gets 760 / 1000 = 0.76; a frame that
            // fits both axes gets 1.
            if (needZoomH)
            {
                if (needZoomW)
                {
                    // We can zoom both sides!
                    float ZoomH = finalHeight;

                    // If GetAspectRatio() times the available height stays below the available
                    // width, the height sets the zoom; otherwise the width does.
                    if ((marginSelector.GetAspectRatio() * ZoomH) < finalWidth)
                    {
                        // We can calc zoom according to height
                        ZoomScreen = ZoomH / marginSelector.GetImageHeight();
                    }
                    else
                    {
                        // We can calc zoom according to width
                        float ZoomW = finalWidth;
                        ZoomScreen = ZoomW / marginSelector.GetImageWidth();
                    }
                }
                else
                {
                    // We can calc zoom according to height
                    float ZoomH = finalHeight;
                    ZoomScreen = ZoomH / marginSelector.GetImageHeight();
                }
            }
            else
            {
                if (needZoomW)
                {
                    float ZoomW = finalWidth;
                    ZoomScreen = ZoomW / marginSelector.GetImageWidth();
                }
                else
                    ZoomScreen = 1;
            }
        }

        /// <summary>
        /// FitZoom must run first for a new zoom to reach the picture and the frame.
        /// </summary>
        public void ApplyZoomLayout()
        {
            imageEntity.UpdateLayout(ZoomScreen, outputRectangle);
            marginSelector.UpdateLayout(ZoomScreen, outputRectangle);
        }

        /// <summary>
        /// Chooses the picture's proportional size so that it fits MaximumImageSize, then moves the
        /// picture to 0,0. MaximumImageSize starts at 0 by 0, so it needs a real value before
        /// LoadImage; otherwise both dimensions count as too large and the computed factor is 0.
        /// </summary>
        public void FitImageToMaximum()
        {
            bool needResizeH = false;
            bool needResizeW = false;

            if (imageEntity.GetHeight() > MaximumImageSize.Height)
                needResizeH = true;

            if (imageEntity.GetWidth() > MaximumImageSize.Width)
                needResizeW = true;

            // Reset to 1 before any factor is applied; every branch below sets it again.
            imageEntity.SetProportionalImageSize(1.0f);
            if (needResizeH && needResizeW)
            {
                float resizeH;
                float resizeW;

                resizeH = MaximumImageSize.Height;
                // With both too large, the height limit is used unless GetRatio() times the
                // maximum height exceeds the maximum width by 0.001 or more. For a 1600 by 1000
                // image, an 800 by 600 maximum and a ratio of 1.6, 960 - 800 = 160, so the width
                // wins and the factor is 800 / 1600 = 0.5.
                if (((imageEntity.GetRatio() * resizeH) - (float)MaximumImageSize.Width) < 0.001) // true if the ratio is kepted extending height to proportion
                {
                    imageEntity.SetProportionalImageSize(resizeH / imageEntity.GetHeight());
                }
                else
                {
                    resizeW = MaximumImageSize.Width;
                    imageEntity.SetProportionalImageSize(resizeW / imageEntity.GetWidth());
                }
            }
            else
                if (needResizeH)
            {
                float resizeH = MaximumImageSize.Height;
                imageEntity.SetProportionalImageSize(resizeH / imageEntity.GetHeight());
            }
            else
                if (needResizeW)
            {
                float resizeW = MaximumImageSize.Width;
                imageEntity.SetProportionalImageSize(resizeW / imageEntity.GetWidth());
            }
            else
                imageEntity.SetProportionalImageSize(1.0f);
            imageEntity.SetLeft(0.0f);
            imageEntity.SetTop(0.0f);
        }

        /// <summary>
        /// LoadImage runs this after scaling the picture and before FitZoom, so the frame holds the
        /// picture's scaled width and height.
        /// </summary>
        public void SyncSelectionToPicture()
        {
            marginSelector.AssignImageHeight(imageEntity.GetImgHeight());
            marginSelector.AssignImageWidth(imageEntity.GetImgWidth());
        }

        //-------------------------------------------------------------------
        // Set Preview size
        // This function set area size
        //-------------------------------------------------------------------
        public void SetPreviewRect(RectangleF re)
        {
            // The scales are this rectangle's size over PreviewSize: a 400-wide rectangle against
            // an 800-wide PreviewSize gives previewScaleX 0.5. The division is in floating point,
            // so a zero PreviewSize gives infinity rather than an exception.
            previewLeft = re.X;
            previewTop = re.Y;
            previewWidth = re.Width;
            previewHeight = re.Height;
            previewScaleX = previewWidth / PreviewSize.Width;
            previewScaleY = previewHeight / PreviewSize.Height;
        }

        /// <summary>
        /// Scales the frame's rendered bitmap by the preview scales, centres it in a temporary
        /// bitmap the size of the preview rectangle, then copies that bitmap unscaled to g at
        /// outputRectangle's top-left corner. Nothing is drawn while the frame has no rendered
        /// bitmap.
        /// </summary>
        public void DrawPreviewImage(Graphics g, RectangleF previewSize)
        {
            SetPreviewRect(previewSize);

            if (marginSelector.GetRenderBitmap() != null)
            {
                Bitmap bmp = new Bitmap((int)previewWidth, (int)previewHeight, PixelFormat.Format32bppArgb);

                if (bmp != null)
                {
                    Graphics tmpGraphics = Graphics.FromImage(bmp);
                    if (tmpGraphics != null)
                    {
                        tmpGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        tmpGraphics.Clear(bgColor);

                        ImageAttributes ia = new ImageAttributes();
                        ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                        SizeF tmpPrvSize = PreviewSize;
                        tmpPrvSize = new SizeF(tmpPrvSize.Width, PreviewSize.Height);
                        // The frame sizes its content against PreviewSize before its content width
                        // and height are read.
                        marginSelector.FitToContent(tmpPrvSize);

                        // Takes the ceiling of the scaled size times 1000, then divides by 1000 in
                        // integers, which truncates: 401.2 gives 401200 / 1000 = 401.
                        int ImageWidthToDraw = (int)System.Math.Ceiling(((marginSelector.GetContentWidth() * this.previewScaleX) * 1000)) / 1000;
                        int ImageHeightToDraw = (int)System.Math.Ceiling(((marginSelector.GetContentHeight() * previewScaleY) * 1000)) / 1000;


                        int gooddw = ImageWidthToDraw % 2;
                        int gooddh = ImageHeightToDraw % 2;

                        // Odd sizes are made even, so 401 becomes 402.
                        if (gooddw > 0)  // correct if the width will be odd
                        {
                            ImageWidthToDraw = ImageWidthToDraw + 1;
                        }
                        if (gooddh > 0)  // correct if the height will be odd
                        {
                            ImageHeightToDraw = ImageHeightToDraw + 1;
                        }

                        // Centres the image: previewWidth 500 and width 402 give an offset of 49.
                        int offsetW = (int)(previewWidth - ImageWidthToDraw) / 2;
                        int offsetH = (int)(previewHeight - ImageHeightToDraw) / 2;
                        Rectangle r;
                        r = new Rectangle(offsetW, offsetH, ImageWidthToDraw, ImageHeightToDraw);
                        tmpGraphics.DrawImage(marginSelector.GetRenderBitmap(), r, 0, 0, marginSelector.GetRenderBitmap().Width, marginSelector.GetRenderBitmap().Height, GraphicsUnit.Pixel, ia);
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        // The temporary bitmap is drawn at its own size, so the preview
                        // rectangle's left and top do not move it.
                        g.DrawImage(bmp, outputRectangle.Left, outputRectangle.Top);
                        tmpGraphics.Dispose();
                    }
                    bmp.Dispose();
                }
            }
        }

        /// <summary>
        /// After FitToContent against PreviewSize, returns a new bitmap of the frame's content size
        /// holding the rendered bitmap scaled to fit, or null when the frame has nothing rendered.
        /// The panel keeps no reference to it, so the caller must dispose it.
        /// </summary>
        public Bitmap CreatePreviewBitmap()
        {
            Bitmap bmp = null;
            if (marginSelector.GetRenderBitmap() != null)
            {
                SizeF tmpPrvSize = PreviewSize;
                tmpPrvSize = new SizeF(tmpPrvSize.Width, PreviewSize.Height);
                marginSelector.FitToContent(tmpPrvSize);

                bmp = new Bitmap((int)marginSelector.GetContentWidth(), (int)marginSelector.GetContentHeight(), PixelFormat.Format32bppArgb);

                Graphics tmpGraphics = Graphics.FromImage(bmp);
                if (tmpGraphics != null)
                {
                    tmpGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;


                    ImageAttributes ia = new ImageAttributes();
                    ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);


                    Rectangle r;
                    r = new Rectangle(0, 0, (int)marginSelector.GetContentWidth(), (int)marginSelector.GetContentHeight());
                    tmpGraphics.DrawImage(marginSelector.GetRenderBitmap(), r, 0, 0, marginSelector.GetRenderBitmap().Width, marginSelector.GetRenderBitmap().Height, GraphicsUnit.Pixel, ia);

                    tmpGraphics.Dispose();
                }
            }
            return bmp;
        }

        public Size PreviewSize
        {
            get { return this.previewSize; }
            set { this.previewSize = value; }
        }


        public Size MaximumImageSize
        {
            get { return this.maximumImageSize; }
            set { this.maximumImageSize = value; }
        }
        /// <summary>
        /// Returns marginL, which starts at DefaultMargin; GetOffsetY returns marginW, which starts
        /// at DefaultOffset.
        /// </summary>
        public float GetOffsetX()
        {
            return marginL;
        }
        public float GetOffsetY()
        {
            return marginW;
        }

        /// <summary>
        /// Caps the picture's resolution at 96: 300 gives 96 and 72 stays 72.
        /// </summary>
        public double GetClampedResolutionX()
        {
            if (GetResolutionX() > 96.0)
                return 96.0;
            else
                return GetResolutionX();
        }

        public double GetClampedResolutionY()
        {
            if (GetResolutionY() > 96.0)
                return 96.0;
            else
                return GetResolutionY();
        }
        public double GetResolutionX()
        {
            return imageEntity.GetHorizontalResolution();
        }
        public double GetResolutionY()
        {
            return imageEntity.GetVerticalResolution();
        }

        /// <summary>
        /// Steps the picture's own zoom, not ZoomScreen, down by ZoomStep while it is above 0.25.
        /// From 0.26 it reaches 0.21, so it can pass the floor by less than one step. Returns
        /// whether a step was taken.
        /// </summary>
        public bool ZoomOut()
        {
            bool ret_code = false;
            float tmpZ = GetPicture().GetZoom();

            if (tmpZ > 0.25)
            {
                tmpZ = tmpZ - ZoomStep;
                GetPicture().SetProportionalImageSize(tmpZ);
                ret_code = true;
            }

            return ret_code;
        }

        /// <summary>
        /// Steps up by ZoomStep while the zoom is below 7.0, so 6.99 becomes 7.04. Returns false
        /// once the limit is reached.
        /// </summary>
        public bool ZoomIn()
        {
            bool ret_code = false;
            float tmpZ = GetPicture().GetZoom();

            if (tmpZ < 7.0)
            {
                tmpZ = tmpZ + ZoomStep;
                GetPicture().SetProportionalImageSize(tmpZ);
                ret_code = true;
            }
            return ret_code;
        }

        /// <summary>
        /// Passes through to the picture; with no picture, reads give null and writes are dropped.
        /// </summary>
        public PropertyItem[] ImageProperties
        {
            get
            {
                if (this.imageEntity != null)
                    return this.imageEntity.ImageProperties;
                else
                    return null;
            }
            set
            {
                if (this.imageEntity != null)
                    this.imageEntity.ImageProperties = value;
            }
        }

        //----------------------------------------------------------------------
        // Image zoom on screen
        //----------------------------------------------------------------------
        private float ZoomScreen
        {
            get
            {
                return zoomScreen;
            }
            // A value other than 1 sets bZoomed, so the first such value after a reset sticks; a
            // value of exactly 1 leaves the flag clear and can still be replaced.
            set
            {
                if (!bZoomed)
                {
                    if (value != 1.0)
                        bZoomed = true;

                    zoomScreen = value;
                }
            }
        }
    }
}
