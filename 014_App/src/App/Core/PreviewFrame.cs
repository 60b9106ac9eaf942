/*
 * Models a resizable output frame drawn centred in a preview area, with its size kept in image
 * pixels and its on-screen rectangle derived from a zoom factor. SetHost must come first: it
 * stores the panel that supplies the size limits, label margin and background colour, and it is
 * the only place the label font is created. UpdateLayout turns the image size and zoom into the
 * centred frame rectangle, the handle strips and four mask rectangles. While a drag is in
 * progress, DrawResizing shows the would-be frame without changing state, and ResizeByMove then
 * commits the new size. Draw outlines the committed frame, and DrawImage renders a picture into an
 * off-screen bitmap of the frame's exact pixel size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App.Core
{
    public partial class PreviewFrame
    {
        /// <summary>
        /// Handle strips, each 2 * handleSize thick and centred on one edge of the frame; they are
        /// set by UpdateLayout in the same coordinates as frameX/frameY and are exposed through the
        /// Get...Handle methods.
        /// </summary>
        private System.Drawing.RectangleF leftHandle;
        private System.Drawing.RectangleF rightHandle;
        private System.Drawing.RectangleF topHandle;
        private System.Drawing.RectangleF bottomHandle;
        /// <summary>
        /// Four rectangles that together cover the bounding area outside the frame: the top and
        /// bottom masks span the full width, and the left and right masks fill only the band level
        /// with the frame. They are computed by UpdateLayout.
        /// </summary>
        private System.Drawing.RectangleF leftMask;
        private System.Drawing.RectangleF rightMask;
        private System.Drawing.RectangleF topMask;
        private System.Drawing.RectangleF bottomMask;

        private System.Drawing.Color frameColor = System.Drawing.Color.SteelBlue; //coin du cadre
        /// <summary>
        /// Outline colour used while the frame is selected; selection takes priority over the limit
        /// colour in both Draw and DrawResizing.
        /// </summary>
        private System.Drawing.Color selectedFrameColor = System.Drawing.Color.DarkOrange;
        /// <summary>
        /// The mask brushes are built from this colour at alpha 100, both in the constructor and in
        /// the BackFrameWork setter.
        /// </summary>
        private System.Drawing.Color backFrameColor = System.Drawing.Color.SteelBlue;
        /// <summary>
        /// Colour of the outline when a size limit is reached (see Draw and DrawResizing).
        /// </summary>
        private System.Drawing.Color limitFrameColor = System.Drawing.Color.Red;
        private System.Drawing.Color limitCornerColor = System.Drawing.Color.Red;

        /// <summary>
        /// Both label colours can be replaced at draw time by AdjustLabelColors when they match the
        /// host background.
        /// </summary>
        private System.Drawing.Color labelColor = System.Drawing.Color.White;
        private System.Drawing.Color limitLabelColor = System.Drawing.Color.Red;

        /// <summary>
        /// All three pens are 3 pixels wide and are built once in the constructor from the colours
        /// above.
        /// </summary>
        private System.Drawing.Pen framePen;
        private System.Drawing.Pen selectedFramePen;
        private System.Drawing.Pen limitFramePen;

        /// <summary>
        /// The label brushes are rebuilt whenever their colour changes; the two mask brushes always
        /// share one colour.
        /// </summary>
        private System.Drawing.Brush labelBrush;
        private System.Drawing.Brush limitLabelBrush;
        private System.Drawing.Brush outerMaskBrush;
        private System.Drawing.Brush innerMaskBrush;

        /// <summary>
        /// Created only in SetHost, with a pixel size tied to the host margin; DrawSizeLabel draws
        /// with it.
        /// </summary>
        private System.Drawing.Font labelFont;

        /// <summary>
        /// Supplies the maximum image size, the minimum size (through its offsets), the label
        /// margin and the background colour. When it is null, the size limits used during resizing
        /// stay at 0.
        /// </summary>
        private PreviewPanel2 host = null;

        /// <summary>
        /// Half the thickness of each handle strip; with no host, labels are also placed 5 *
        /// handleSize (25 px) above the frame.
        /// </summary>
        private float handleSize = (float)5;

        /// <summary>
        /// Frame top-left corner divided by zoom, so in unzoomed units relative to the bounding
        /// rect; DrawImage subtracts it to move image coordinates into the frame's own bitmap.
        /// </summary>
        private float originX = (float)0;
        private float originY = (float)0;
        /// <summary>
        /// The frame size in image pixels; the on-screen size is this value times the zoom.
        /// </summary>
        private float imageWidth = (float)0; //width
        private float imageHeight = (float)0; //height
        /// <summary>
        /// The size DrawImage last created renderBitmap with; it lets DrawImage skip reallocating
        /// when the size has not changed.
        /// </summary>
        private float bitmapWidth = (float)0;
        private float bitmapHeight = (float)0;
        /// <summary>
        /// The frame's on-screen rectangle, measured from the bounding rect's top-left corner
        /// (frameX and frameY are offsets within it, not absolute coordinates).
        /// </summary>
        private float frameX = (float)0;
        private float frameY = (float)0;
        private float frameWidth = (float)0;
        private float frameHeight = (float)0;

        /// <summary>
        /// Set through SetSelected; only changes which pen outlines the frame.
        /// </summary>
        private bool isSelected = false;

        /// <summary>
        /// Off-screen ARGB bitmap the size of the image; it is reallocated by UpdateLayout,
        /// ResizeByMove and DrawImage whenever the size changes, and disposed by ReleaseResources.
        /// </summary>
        private System.Drawing.Bitmap renderBitmap = null;

        // pour dessiner l'image dans la miniature
        private float contentOffsetX = (float)0;
        /// <summary>
        /// Written only by FitToContent: the scaled content size, plus the offsets that centre it
        /// in the thumbnail area.
        /// </summary>
        private float contentOffsetY = (float)0;
        private float contentWidth = (float)0;
        private float contentHeight = (float)0;

        //constructeur
        public PreviewFrame()
        {
            // Pens and brushes come from the colour fields as they are at construction time; later
            // colour changes go through AdjustLabelColors or BackFrameWork.
            framePen = new System.Drawing.Pen(frameColor, (float)3);
            selectedFramePen = new System.Drawing.Pen(selectedFrameColor, (float)3);
            limitFramePen = new System.Drawing.Pen(limitFrameColor, (float)3);

            labelBrush = new System.Drawing.SolidBrush(labelColor);
            limitLabelBrush = new System.Drawing.SolidBrush(limitLabelColor);

            // Same RGB as backFrameColor at alpha 100 (out of 255), so the masks tint what lies
            // under them rather than hiding it.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(100, backFrameColor.R, backFrameColor.G, backFrameColor.B);
            innerMaskBrush = new System.Drawing.SolidBrush(color);
            outerMaskBrush = new System.Drawing.SolidBrush(color);
        }

        /// <summary>
        /// A null parent is ignored, which keeps any earlier host and font. The font size is 0.9
        /// times the host margin in pixels; for example, a margin of 20 gives an 18 px Arial label.
        /// </summary>
        public void SetHost(PreviewPanel2 parent)
        {
            if (parent != null)
            {
                this.host = parent;
                System.Drawing.FontFamily fontFamily = new FontFamily("Arial");
                labelFont = new System.Drawing.Font(fontFamily, 0.9f * parent.GetMargin(), FontStyle.Regular, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Keeps the labels readable: when the host background has the same RGB as a label colour
        /// (alpha is ignored), that colour is replaced. A grey label turns white if it is black and
        /// black otherwise, so the default white becomes black. Any other colour rotates its
        /// channels (R,G,B) to (G,B,R), so red (255,0,0) becomes blue (0,0,255). It runs before
        /// every label is drawn, and a colour only changes again if the background later matches
        /// the new one.
        /// </summary>
        private void AdjustLabelColors()
        {
            if (host != null)
            {
                if (host.BackPreview != Color.Empty)
                {
                    if (host.BackPreview.R == labelColor.R && host.BackPreview.G == labelColor.G && host.BackPreview.B == labelColor.B)
                    {
                        byte rr, gg, bb;
                        rr = 0;
                        gg = 255;
                        bb = 0;
                        if (labelColor.R == labelColor.G && labelColor.G == labelColor.B && labelColor.B == labelColor.R)
                        {
                            if (labelColor.R == 0)
                            {
                                rr = 255;
                                gg = 255;
                                bb = 255;
                            }
                            else
                            {
                                rr = 0;
                                gg = 0;
                                bb = 0;
                            }
                        }
                        else
                        {
                            rr = labelColor.G;
                            gg = labelColor.B;
                            bb = labelColor.R;
                        }

                        // The old brush is disposed before the new one is assigned, so repeated
                        // adjustments do not pile up GDI+ brushes.
                        labelColor = System.Drawing.Color.FromArgb(rr, gg, bb);
                        if (labelBrush != null)
                        {
                            labelBrush.Dispose();
                        }
                        labelBrush = null;
                        labelBrush = new System.Drawing.SolidBrush(labelColor);
                    }
                    // The limit label has no grey case; it always rotates its channels, so red on
                    // a red background becomes blue.
                    if (host.BackPreview.R == limitLabelColor.R && host.BackPreview.G == limitLabelColor.G && host.BackPreview.B == limitLabelColor.B)
                    {

                        byte rr, gg, bb;
                        rr = limitLabelColor.G;
                        gg = limitLabelColor.B;
                        bb = limitLabelColor.R;

                        limitLabelColor = System.Drawing.Color.FromArgb(rr, gg, bb);
                        if (limitLabelBrush != null)
                        {
                            limitLabelBrush.Dispose();
                        }
                        limitLabelBrush = null;
                        limitLabelBrush = new System.Drawing.SolidBrush(limitLabelColor);
                    }
                }
            }
        }



        /// <summary>
        /// Disposes the pens, brushes, font and bitmap listed here and nulls each one, so a second
        /// call skips them. After this, drawing would use null objects, so call it only once the
        /// frame is no longer painted.
        /// </summary>
        public void ReleaseResources()
        {
            if (labelBrush != null)
            {
                labelBrush.Dispose();
            }
            labelBrush = null;
            if (limitLabelBrush != null)
            {
                limitLabelBrush.Dispose();
            }
            limitLabelBrush = null;
            if (innerMaskBrush != null)
            {
                innerMaskBrush.Dispose();
            }
            innerMaskBrush = null;
            if (outerMaskBrush != null)
            {
                outerMaskBrush.Dispose();
            }
            outerMaskBrush = null;
            if (framePen != null)
            {
                framePen.Dispose();
            }
            framePen = null;
            if (limitFramePen != null)
            {
                limitFramePen.Dispose();
            }
            limitFramePen = null;
            if (labelFont != null)
            {
                labelFont.Dispose();
            }
            labelFont = null;

            if (renderBitmap != null)
            {
                renderBitmap.Dispose();
                renderBitmap = null;
            }
        }

        /// <summary>
        /// The same value sizes the handle strips in UpdateLayout.
        /// </summary>
        public float GetHandleSize()
        {
            return handleSize;
        }

        /// <summary>
        /// Unzoomed top-left of the frame, valid after UpdateLayout.
        /// </summary>
        public float GetOriginX() { return originX; }

        public float GetOriginY()
        {
            return originY;
        }

        public float GetImageWidth()
        {
            return imageWidth;
        }

        /// <summary>
        /// The size setters change only the image size; the frame rectangle, handles and masks
        /// follow on the next UpdateLayout, and the bitmap follows on the next UpdateLayout,
        /// ResizeByMove or DrawImage.
        /// </summary>
        public void SetImageWidth(float fSaw)
        {
            imageWidth = fSaw;
        }

        /// <summary>
        /// The integer overloads only widen to float; they behave like the float versions.
        /// </summary>
        public void SetImageWidth(int fSaw)
        {
            imageWidth = (float)fSaw;
        }

        public float GetImageHeight()
        {
            return imageHeight;
        }

        public void SetImageHeight(float fSah)
        {
            imageHeight = fSah;
        }

        public void SetImageHeight(int fSah)
        {
            imageHeight = (float)fSah;
        }

        /// <summary>
        /// Same effect as SetImageWidth(float).
        /// </summary>
        public void AssignImageWidth(float value)
        {
            imageWidth = value;
        }

        public void AssignImageHeight(float value)
        {
            imageHeight = value;
        }

        public float GetFrameX() { return frameX; }

        public float GetFrameY() { return frameY; }

        public float GetFrameWidth() { return frameWidth; }

        public float GetFrameHeight() { return frameHeight; }

        /// <summary>
        /// Width over height in image pixels, for example 1920 / 1080 ≈ 1.78; it returns 0 instead
        /// of dividing when the height is 0.
        /// </summary>
        public float GetAspectRatio()
        {
            if (this.GetImageHeight() != 0)
            {
                return this.GetImageWidth() / this.GetImageHeight();
            }
            return 0;
        }

        /// <summary>
        /// Setting this rebuilds both mask brushes from the new colour at alpha 100.
        /// </summary>
        public System.Drawing.Color BackFrameWork
        {
            get
            {
                return backFrameColor;
            }
            set
            {
                backFrameColor = value;
                System.Drawing.Color color = System.Drawing.Color.FromArgb(100, backFrameColor.R, backFrameColor.G, backFrameColor.B);
                innerMaskBrush = new System.Drawing.SolidBrush(color);
                outerMaskBrush = new System.Drawing.SolidBrush(color);
            }
        }

        /// <summary>
        /// Centres the frame in the bounding rect at the given zoom, then rebuilds the handles,
        /// masks and bitmap. Example: zoom 0.5, image 800x600, bounding rect (0,0,1000,700) gives a
        /// 400x300 frame at (300,200) and an origin of (600,400). Call it again after any size
        /// change so the on-screen values match imageWidth and imageHeight.
        /// </summary>
        public void UpdateLayout(float zoom, System.Drawing.RectangleF boundingrect)
        {
            this.frameWidth = zoom * imageWidth;
            this.frameHeight = zoom * imageHeight;

            // Only the bounding rect's width and height are used here, not its position; so frameX
            // and frameY are offsets within it, while the masks below add boundingrect.X and Y
            // back.
            this.frameX = (float)(boundingrect.Right - boundingrect.Left) / 2f;
            this.frameY = (float)(boundingrect.Bottom - boundingrect.Top) / 2f;

            this.frameX = this.frameX - (float)this.frameWidth / 2f;
            this.frameY = this.frameY - (float)this.frameHeight / 2f;

            // Dividing by zoom expresses the frame corner in image units; with the example above,
            // 300 / 0.5 = 600.
            originX = (float)frameX / (float)zoom;
            originY = (float)frameY / (float)zoom;

            // Crop Frame ---------------------------------------------------------------------------------------
            this.leftHandle.X = this.frameX - this.handleSize;
            // Each handle strip straddles its edge by handleSize on both sides and overhangs the
            // corners. With handleSize 5 and the example frame, the left strip is at (295,195) and
            // is 10 wide and 310 tall.
            this.leftHandle.Y = this.frameY - this.handleSize;
            this.leftHandle.Width = this.handleSize * 2;
            this.leftHandle.Height = this.frameHeight + this.handleSize * 2;

            this.rightHandle.X = this.frameWidth + this.frameX - this.handleSize;
            this.rightHandle.Y = this.frameY - this.handleSize;
            this.rightHandle.Width = this.handleSize * 2;
            this.rightHandle.Height = this.frameHeight + this.handleSize * 2;

            this.topHandle.X = this.frameX - this.handleSize;
            this.topHandle.Y = this.frameY - this.handleSize;
            this.topHandle.Width = this.frameWidth + this.handleSize * 2;
            this.topHandle.Height = this.handleSize * 2;

            this.bottomHandle.X = this.frameX - this.handleSize;
            this.bottomHandle.Y = this.frameY + this.frameHeight - this.handleSize;
            this.bottomHandle.Width = this.frameWidth + this.handleSize * 2;
            this.bottomHandle.Height = this.handleSize * 2;
            //--------------------------------------------------------------------------

            this.topMask.X = boundingrect.X;
            // The top mask runs from the top of the bounding rect down to the frame's top edge,
            // across the full width.
            this.topMask.Y = boundingrect.Y;
            this.topMask.Width = boundingrect.Width;
            this.topMask.Height = frameY; //top 

            this.bottomMask.X = boundingrect.X;
            // The bottom mask starts at the frame's bottom edge and fills what remains of the
            // bounding height.
            this.bottomMask.Y = boundingrect.Y + frameY + this.frameHeight;
            this.bottomMask.Width = boundingrect.Width;
            this.bottomMask.Height = boundingrect.Height - frameY - this.frameHeight;// bottom

            this.rightMask.X = boundingrect.X + this.frameX + this.frameWidth;
            // The side masks cover only the rows level with the frame, so they meet the top and
            // bottom masks without overlapping them.
            this.rightMask.Y = boundingrect.Y + this.frameY;
            this.rightMask.Width = boundingrect.Width - this.frameX - this.frameWidth;
            this.rightMask.Height = this.frameHeight;//right

            this.leftMask.X = boundingrect.X;
            this.leftMask.Y = boundingrect.Y + this.frameY;
            this.leftMask.Width = this.frameX;
            this.leftMask.Height = this.frameHeight; //left

            if (renderBitmap != null)
            {
                // The bitmap is compared with the float size, so any fractional size counts as a
                // mismatch and forces a new bitmap.
                if (this.imageWidth != renderBitmap.Width || this.imageHeight != renderBitmap.Height)
                {
                    renderBitmap.Dispose();
                    renderBitmap = null;
                }
            }

            if (this.imageWidth > 0 && this.imageHeight > 0 && renderBitmap == null)
            {
                // Float sizes are truncated to whole pixels for the bitmap; no bitmap is made
                // while either side is 0 or negative.
                renderBitmap = new System.Drawing.Bitmap((int)this.imageWidth, (int)this.imageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }
        }

        /// <summary>
        /// Commits a drag to the image size. moveVect is in screen pixels, so it is divided by
        /// zoom; it is also doubled because the frame stays centred, which means moving one edge
        /// moves the opposite edge too. Results are clamped between the host's offsets (minimum)
        /// and its maximum size. Without a host, both limits are 0, so every result clamps to 0.
        /// </summary>
        public void ResizeByMove(System.Drawing.PointF moveVect, Picture.AnchorPoint anchor, float zoom)
        {
            float maxWidth, maxHeight, minHeight, minWidth;
            maxHeight = 0;
            maxWidth = 0;
            minHeight = 0;
            minWidth = 0;
            if (host != null)
            {
                maxWidth = (float)host.MaximumImageSize.Width;
                maxHeight = (float)host.MaximumImageSize.Height;

                minWidth = (float)(host.GetOffsetX());
                minHeight = (float)(host.GetOffsetY());
            }

            //top
            if (anchor == Picture.AnchorPoint.Anchor_Top || anchor == Picture.AnchorPoint.Anchor_Undefined || anchor == Picture.AnchorPoint.Anchor_TopRight)
            {
                // The top group (Top, Undefined, TopRight) grows when dragged upward. Example:
                // zoom 0.5, height 600, moveVect.Y -10 gives 600 - (-10 * 2 / 0.5) = 640, which is
                // then clamped.
                if ((this.imageHeight - moveVect.Y * 2 / zoom) > maxHeight)
                {
                    this.imageHeight = maxHeight;
                }
                else if ((this.imageHeight - moveVect.Y * 2 / zoom) < minHeight)
                {
                    this.imageHeight = minHeight; ;
                }
                else
                {
                    this.imageHeight = this.imageHeight - moveVect.Y * 2 / zoom;
                }
            }
            //bottom
            else if (anchor == Picture.AnchorPoint.Anchor_Bottom || anchor == Picture.AnchorPoint.Anchor_BottomLeft || anchor == Picture.AnchorPoint.Anchor_BottomRight)
            {
                // The bottom group (Bottom, BottomLeft, BottomRight) grows when dragged downward;
                // the clamp order is the same: maximum first, then minimum.
                if ((this.imageHeight + moveVect.Y * 2 / zoom) > maxHeight)
                {
                    this.imageHeight = maxHeight;
                }
                else if ((this.imageHeight + moveVect.Y * 2 / zoom) < minHeight)
                {
                    this.imageHeight = minHeight;
                }
                else
                {
                    this.imageHeight = this.imageHeight + moveVect.Y * 2 / zoom;
                }
            }
            //left
            if (anchor == Picture.AnchorPoint.Anchor_Left || anchor == Picture.AnchorPoint.Anchor_Undefined || anchor == Picture.AnchorPoint.Anchor_BottomLeft)
            {
                // The width test is separate from the height test, so corner anchors change both
                // sizes in one call. The left group (Left, Undefined, BottomLeft) grows when
                // dragged left.
                if ((this.imageWidth - moveVect.X * 2 / zoom) > maxWidth)
                {
                    this.imageWidth = maxWidth;
                }
                else if ((this.imageWidth - moveVect.X * 2 / zoom) < minWidth)
                {
                    this.imageWidth = minWidth;
                }
                else
                {
                    this.imageWidth = this.imageWidth - moveVect.X * 2 / zoom;
                }
            }
            //right
            else if (anchor == Picture.AnchorPoint.Anchor_Right || anchor == Picture.AnchorPoint.Anchor_TopRight || anchor == Picture.AnchorPoint.Anchor_BottomRight)
            {
                // The right group (Right, TopRight, BottomRight) grows when dragged right.
                if ((this.imageWidth + moveVect.X * 2 / zoom) > maxWidth)
                {
                    this.imageWidth = maxWidth;
                }
                else if ((this.imageWidth + moveVect.X * 2 / zoom) < minWidth)
                {
                    this.imageWidth = minWidth;
                }
                else
                {
                    this.imageWidth = this.imageWidth + moveVect.X * 2 / zoom;
                }
            }

            int tempWidth, tempHeight;
            // Makes the integer part of each size even by adding 1 when it is odd; any fraction is
            // kept, so 641.3 becomes 642.3.
            tempWidth = (int)this.imageWidth % 2;
            tempHeight = (int)this.imageHeight % 2;

            if (tempWidth > 0)
                this.imageWidth = this.imageWidth + 1;
            if (tempHeight > 0)
                this.imageHeight = this.imageHeight + 1;

            if (renderBitmap != null)
            {
                // The bitmap is reallocated here, not only in UpdateLayout, so GetRenderBitmap
                // matches the new size straight after a resize.
                if (this.imageWidth != renderBitmap.Width || this.imageHeight != renderBitmap.Height)
                {
                    renderBitmap.Dispose();
                    renderBitmap = null;
                }
            }

            if (this.imageWidth > 0 && this.imageHeight > 0 && renderBitmap == null)
            {
                renderBitmap = new System.Drawing.Bitmap((int)this.imageWidth, (int)this.imageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }
        }

        /// <summary>
        /// Draws the frame a drag would produce, without changing any field, using the same anchor
        /// groups as ResizeByMove but in screen units. Its limit tests divide the whole on-screen
        /// size by zoom, which equals ResizeByMove's test because frameHeight is imageHeight times
        /// zoom. Either limit, minimum or maximum, turns on the limit pen and label colours.
        /// </summary>
        public void DrawResizing(System.Drawing.Graphics g, System.Drawing.PointF moveVect, Picture.AnchorPoint anchor, float zoom)
        {
            float y, x, height, width;
            y = this.frameY;
            x = this.frameX;
            width = this.frameWidth;
            height = this.frameHeight;

            float newwidth, newheight;
            newwidth = 0;
            newheight = 0;
            float maxWidth, maxHeight, minHeight, minWidth;
            maxHeight = 0;
            maxWidth = 0;
            minHeight = 0;
            minWidth = 0;
            bool isWidthAtLimit, isHeightAtLimit;
            isWidthAtLimit = false;
            isHeightAtLimit = false;

            if (host != null)
            {
                maxWidth = (float)host.MaximumImageSize.Width;
                maxHeight = (float)host.MaximumImageSize.Height;
                minWidth = (float)host.GetOffsetX();
                minHeight = (float)host.GetOffsetY();
            }
            //top
            if (anchor == Picture.AnchorPoint.Anchor_Top || anchor == Picture.AnchorPoint.Anchor_Undefined || anchor == Picture.AnchorPoint.Anchor_TopRight)
            {
                // At a limit, newheight is the change needed to reach the limit exactly on screen,
                // and y moves by half of it so the frame stays centred. Example: zoom 0.5, height
                // 300, maximum 700 gives newheight 50, y up by 25 and height 350.
                if ((height - moveVect.Y * 2) / zoom > maxHeight)
                {
                    newheight = maxHeight * zoom - height;
                    y = y - newheight / 2;
                    height = height + newheight;
                    isHeightAtLimit = true;
                }
                else if ((height - moveVect.Y * 2) / zoom < minHeight)
                {
                    newheight = minHeight * zoom - height;
                    y = y - newheight / 2;
                    height = height + newheight;
                    isHeightAtLimit = true;
                }
                else
                {
                    // Inside the limits, the dragged top edge follows the mouse and the height
                    // shrinks by twice the move, so the bottom edge mirrors it.
                    y = y + moveVect.Y;
                    height = height - moveVect.Y * 2;
                }
            }
            //bottom
            else if (anchor == Picture.AnchorPoint.Anchor_Bottom || anchor == Picture.AnchorPoint.Anchor_BottomLeft || anchor == Picture.AnchorPoint.Anchor_BottomRight)
            {
                // The bottom group mirrors the top group: the top edge moves opposite to the drag
                // so the frame stays centred.
                if ((height + moveVect.Y * 2) / zoom > maxHeight)
                {
                    newheight = maxHeight * zoom - height;
                    y = y - newheight / 2;
                    height = height + newheight;
                    isHeightAtLimit = true;
                }
                else if ((height + moveVect.Y * 2) / zoom < minHeight)
                {
                    newheight = minHeight * zoom - height;
                    y = y - newheight / 2;
                    height = height + newheight;
                    isHeightAtLimit = true;
                }
                else
                {
                    // The top edge moves up by the same amount the bottom edge moves down.
                    y = y - moveVect.Y;
                    height = height + moveVect.Y * 2;
                }
            }

            //left
            if (anchor == Picture.AnchorPoint.Anchor_Left || anchor == Picture.AnchorPoint.Anchor_Undefined || anchor == Picture.AnchorPoint.Anchor_BottomLeft)
            {
                // The left group uses the same delta and half-shift method horizontally.
                if ((width - moveVect.X * 2) / zoom > maxWidth)
                {
                    newwidth = (float)maxWidth * zoom - width;
                    x = x - newwidth / 2;
                    width = width + newwidth;
                    isWidthAtLimit = true;
                }
                else if ((width - moveVect.X * 2) / zoom < minWidth)
                {
                    newwidth = (float)minWidth * zoom - width;
                    x = x - newwidth / 2;
                    width = width + newwidth;
                    isWidthAtLimit = true;
                }
                else
                {
                    x = x + moveVect.X;
                    width = width - moveVect.X * 2;
                }
            }
            //right
            else if (anchor == Picture.AnchorPoint.Anchor_Right || anchor == Picture.AnchorPoint.Anchor_TopRight || anchor == Picture.AnchorPoint.Anchor_BottomRight)
            {
                // For the right group, x moves left as the right edge moves right, keeping the
                // frame centred.
                if ((width + moveVect.X * 2) / zoom > maxWidth)
                {
                    newwidth = maxWidth * zoom - width;
                    x = x - newwidth / 2;
                    width = width + newwidth;
                    isWidthAtLimit = true;
                }
                else if ((width + moveVect.X * 2) / zoom < minWidth)
                {
                    newwidth = (float)minWidth * zoom - width;
                    x = x - newwidth / 2;
                    width = width + newwidth;
                    isWidthAtLimit = true;
                }
                else
                {
                    x = x - moveVect.X;
                    width = width + moveVect.X * 2;
                }
            }

            System.Drawing.Pen pen;
            // Selection takes priority over the limit colour, so a selected frame at its limit is
            // drawn orange, not red.
            if (IsSelectedFrame() == true)
                pen = selectedFramePen;
            else if (isWidthAtLimit == true || isHeightAtLimit == true)
                pen = limitFramePen;
            else
                pen = framePen;


            g.DrawRectangle(pen, x, y, width, height);
            // The label shows the would-be size in image pixels, truncated; for example, a width
            // of 350 at zoom 0.5 reads 700.
            this.DrawSizeLabel(g, x, y, width, height, (int)(width / zoom), (int)(height / zoom), isWidthAtLimit, isHeightAtLimit);
        }

        /// <summary>
        /// Outlines the committed frame as last placed by UpdateLayout and labels it with the
        /// stored image size.
        /// </summary>
        public void Draw(System.Drawing.Graphics g)
        {
            bool isMinWidth, isMinHeight;
            isMinWidth = false;
            isMinHeight = false;

            if (host != null)
            {
                // Only the maximum is tested here: each flag is set when the image size has
                // reached or passed the host maximum on that axis, so a frame at its minimum is
                // not drawn in the limit colour.
                if (host.MaximumImageSize.Width <= this.imageWidth)
                {
                    isMinWidth = true;
                }
                if (host.MaximumImageSize.Height <= this.imageHeight)
                {
                    isMinHeight = true;
                }
            }


            System.Drawing.Pen pen;
            if (IsSelectedFrame() == true)
                pen = selectedFramePen;
            else if (isMinWidth == true || isMinHeight == true)
                pen = limitFramePen;
            else
                pen = framePen;

            float ewidth = this.frameWidth;
            float eheight = this.frameHeight;

            float ey = this.frameY;
            float ex = this.frameX;
            g.DrawRectangle(pen, ex, ey, ewidth, eheight);
            // The label values are truncated image sizes, so a width of 642.3 is shown as 642.
            this.DrawSizeLabel(g, ex, ey, ewidth, eheight, (int)this.imageWidth, (int)this.imageHeight, isMinWidth, isMinHeight);
        }

        /// <summary>
        /// Writes "width x height" just above the frame's top-left corner as three separately
        /// measured pieces, each placed where the previous one ends. Each number switches to the
        /// limit brush on its own flag, while the separator always uses the normal brush. The text
        /// sits one host margin above y, or 25 px above it without a host.
        /// </summary>
        public void DrawSizeLabel(System.Drawing.Graphics g, float x, float y, float w, float h, int resW, int resH, bool isMaxWidth, bool isMaxHeight)
        {
            string width = "";
            string ln = " x ";
            string height = "";

            width = string.Format("{0}", resW);
            height = string.Format("{0}", resH);

            float newx = x;
            float newy = y;

            // Runs before the brushes are picked, so a brush replaced to contrast with the
            // background is the one used.
            this.AdjustLabelColors();

            System.Drawing.Brush brush;
            if (isMaxWidth == true)
            {
                brush = limitLabelBrush;
            }
            else
            {
                brush = labelBrush;
            }

            System.Drawing.PointF pf = new System.Drawing.PointF(0, 0);
            if (host != null)
            {
                pf = new System.Drawing.PointF(newx, newy - host.GetMargin());
                g.DrawString(width, labelFont, brush, pf);
            }
            else
            {
                pf = new System.Drawing.PointF(newx, newy - handleSize * 5);
                g.DrawString(width, labelFont, brush, pf);
            }

            // MeasureString gives the drawn width of the previous piece, so each piece starts
            // right after it.
            System.Drawing.SizeF sf = g.MeasureString(width, labelFont);
            newx = newx + sf.Width;

            if (host != null)
            {
                pf = new System.Drawing.PointF(newx, newy - host.GetMargin());
                g.DrawString(ln, labelFont, labelBrush, pf);
            }
            else
            {
                pf = new System.Drawing.PointF(newx, newy - handleSize * 5);
                g.DrawString(ln, labelFont, labelBrush, pf);
            }

            sf = g.MeasureString(ln, labelFont);
            newx = newx + sf.Width;

            if (isMaxHeight == true)
                brush = limitLabelBrush;
            else
                brush = labelBrush;

            if (host != null)
            {
                pf = new System.Drawing.PointF(newx, newy - host.GetMargin());
                g.DrawString(height, labelFont, brush, pf);
            }
            else
            {
                pf = new System.Drawing.PointF(newx, newy - handleSize * 5);
                g.DrawString(height, labelFont, brush, pf);
            }

        }

        /// <summary>
        /// Renders imgToDraw into renderBitmap, which is the frame's own pixel grid. imgRect is
        /// given in the same unzoomed units as the origin, so subtracting the origin places it
        /// relative to the frame. Example: origin (600,400) and imgRect.X 650 give bitmap x 50. The
        /// opaque path clears with the host background, so a host must be set; nothing happens
        /// while either image side is 0.
        /// </summary>
        public void DrawImage(System.Drawing.Image imgToDraw, System.Drawing.RectangleF imgRect, bool drawOnScreen, bool transparent)
        {
            if (imageWidth != 0 && imageHeight != 0)
            {
                // This is tracked through bitmapWidth and bitmapHeight rather than the bitmap
                // itself, so after UpdateLayout or ResizeByMove has already rebuilt the bitmap,
                // the first DrawImage call may build it once more.
                if (imageWidth != bitmapWidth || imageHeight != bitmapHeight)
                {
                    if (renderBitmap != null)
                    {
                        renderBitmap.Dispose();
                        renderBitmap = null;
                    }

                    renderBitmap = new Bitmap((int)imageWidth, (int)imageHeight, PixelFormat.Format32bppArgb);
                    bitmapWidth = imageWidth;
                    bitmapHeight = imageHeight;
                }

                Graphics g = System.Drawing.Graphics.FromImage(renderBitmap);

                // The opaque path fills with the preview background; the transparent path leaves
                // empty areas at alpha 0.
                if (transparent != true)
                {
                    g.Clear(host.BackPreview);
                }
                else
                {
                    g.Clear(System.Drawing.Color.Transparent);
                }

                ImageAttributes imageAttibutes = new ImageAttributes();
                // Mirrored tiling makes bilinear sampling at the source edges reuse edge pixels,
                // rather than blending in empty pixels when the image is scaled.
                imageAttibutes.SetWrapMode(WrapMode.TileFlipXY);

                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

                imgRect.X = imgRect.X - originX;
                imgRect.Y = imgRect.Y - originY;

                // The destination is truncated to whole pixels, so fractional positions and sizes
                // move by up to one pixel.
                System.Drawing.Rectangle destRect = new System.Drawing.Rectangle((int)imgRect.Left, (int)imgRect.Top, (int)imgRect.Width, (int)imgRect.Height);
                g.DrawImage(imgToDraw, destRect, 0, 0, imgToDraw.Width, imgToDraw.Height, System.Drawing.GraphicsUnit.Pixel, imageAttibutes);
                g.Dispose();
            }
        }

        /// <summary>
        /// Returns the frame's own bitmap, not a copy. Resizes and ReleaseResources dispose it, so
        /// callers should fetch it again instead of keeping it.
        /// </summary>
        public System.Drawing.Bitmap GetRenderBitmap() { return renderBitmap; }


        /// <summary>
        /// Scales the image to fit inside the thumbnail size while keeping its aspect ratio, never
        /// enlarging it, then centres it. Example: a 1920x1080 image in 320x240 first fits the
        /// height (240 tall, 426.7 wide). That is still too wide, so it refits the width: 320x180,
        /// with offsets (0,30). An image that already fits keeps its own size.
        /// </summary>
        public void FitToContent(System.Drawing.SizeF miniContentRes)
        {
            bool over_x, over_y;
            over_x = false; over_y = false;

            if (miniContentRes.Height < this.imageHeight) { over_y = true; }
            if (miniContentRes.Width < this.imageWidth) { over_x = true; }

            // When both sides are too big, scaling to the height may still leave the width too
            // wide, so the width is checked again and wins if it is.
            if (over_y && over_x == true)
            {
                this.contentHeight = miniContentRes.Height;
                this.contentWidth = (float)miniContentRes.Height / (float)this.imageHeight * (float)this.imageWidth;

                if (miniContentRes.Width < this.contentWidth)
                {
                    this.contentWidth = miniContentRes.Width;
                    this.contentHeight = (float)miniContentRes.Width / (float)this.imageWidth * (float)this.imageHeight;
                }
            }
            else if (over_y)
            {
                this.contentHeight = miniContentRes.Height;
                this.contentWidth = (float)miniContentRes.Height / (float)this.imageHeight * (float)this.imageWidth;
            }
            else if (over_x)
            {
                this.contentWidth = miniContentRes.Width;
                this.contentHeight = (float)miniContentRes.Width / (float)this.imageWidth * (float)this.imageHeight;
            }
            else
            {
                this.contentWidth = (float)this.imageWidth;
                this.contentHeight = (float)this.imageHeight;
            }

            // The offsets split the leftover space evenly; they are negative only if the content
            // is larger than the area, which the branches above prevent once the image has a
            // non-zero size.
            this.contentOffsetX = ((float)miniContentRes.Width - (float)this.contentWidth) / 2;
            this.contentOffsetY = ((float)miniContentRes.Height - (float)this.contentHeight) / 2;
        }

        public float GetContentOffsetX() { return contentOffsetX; }
        public float GetContentOffsetY() { return contentOffsetY; }

        public float GetContentWidth() { return contentWidth; }
        public float GetContentHeight() { return (float)this.contentHeight; }

        /// <summary>
        /// RectangleF is a struct, so these return copies; changing a returned rectangle does not
        /// move the handle.
        /// </summary>
        public System.Drawing.RectangleF GetLeftHandle() { return leftHandle; }

        public System.Drawing.RectangleF GetRightHandle() { return rightHandle; }

        public System.Drawing.RectangleF GetTopHandle() { return topHandle; }

        public System.Drawing.RectangleF GetBottomHandle() { return bottomHandle; }

        /// <summary>
        /// Read by Draw and DrawResizing to choose the selected pen.
        /// </summary>
        public bool IsSelectedFrame() { return isSelected; }
        public void SetSelected(bool mode) { isSelected = mode; }
    }
}
