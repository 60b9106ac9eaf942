/*
 * Hosts an interactive crop view that turns mouse, wheel and arrow-key input into moves of either
 * the picture or the selection frame held by a PreviewPanel2 instance, which does the geometry,
 * zoom and drawing. Hovering hit-tests the selection handles and the picture rectangle and stores
 * the chosen target and anchor in pObjectToChange and pAnchor. A later left-button drag passes the
 * pointer offset from pPointCursorPos, with those values, to MoveObject, then relayouts and
 * redraws. Each redraw also paints into the PreviewPanel's bitmap, and each cursor update posts
 * the callback delegate to the UI thread. Wheel zoom, ZoomValue and SelectionValue need a
 * successful LoadImage first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using App.Gallery;

namespace App.Core
{
    public class CropSelectionPanel : Control
    {
        // Delegate
        private Delegate pDelegate;

        // Control preview miniature
        private PreviewPanel previewCtl;

        public enum ArrowDirection
        {
            Left, Right, Up, Down
        }

        /// <summary>
        /// Defaults copied into the size fields by create(); the maximum and miniature sizes are
        /// also pushed to the picture object there.
        /// </summary>
        private readonly int xDefaultWidth = 480;
        private readonly int xDefaultHeight = 640;
        private readonly int xDefaultMinimumWidth = 32;
        private readonly int xDefaultMinimumHeight = 32;
        private readonly int xDefaultMaximumWidth = 1280;
        private readonly int xDefaultMaximumHeight = 1280;
        private readonly int xDefaultMiniSizeWidth = 128;
        private readonly int xDefaultMiniSizeHeight = 160;

        private Size pSizeSelectionMin;
        private Size pSizeSelectionMax; 
        private Size pSizeSelectionDefault; 
        private Size pSizeMiniature;

        private Color pBackPreview;
        private Color pBackFrameWork;

        /// <summary>
        /// Holds the picture, the selection frame and the zoom state; it is assigned once in
        /// create() and never reassigned in this class.
        /// </summary>
        private PreviewPanel2 imgCls;

        private bool pGlobalIsSet;
        /// <summary>
        /// This class only ever sets the flag to true, on any drag, zoom, rotation or property
        /// change; callers reset it through ImageHasChanged.
        /// </summary>
        private bool pImageChanged;

        private bool pImageLoaded;

        /// <summary>
        /// Last pointer position in client coordinates; drag steps, mouse-up and keyboard moves
        /// compute their offset from it, and calculateImagePosition replaces it afterwards so
        /// offsets stay incremental.
        /// </summary>
        private Point pPointCursorPos;

        private bool pResizeSelectionLeft;
        private bool pResizeSelectionRight;
        private bool pResizeSelectionTop;
        private bool pResizeSelectionBottom;
        private float pResizeSelectionRatio;

        /// <summary>
        /// Target and anchor chosen by the last hover hit-test in HandleMouseMove; a following
        /// left-button drag and mouse-up apply the move with these values.
        /// </summary>
        private Picture.ChangeTarget pObjectToChange;
        private Picture.AnchorPoint pAnchor;

        /// <summary>
        /// Auto mode: handles are ignored on hover, only the picture can be dragged, and the
        /// selection size is computed in the ResizeSelectionAuto setter.
        /// </summary>
        private bool pResizeSelectionAuto;

        private System.ComponentModel.IContainer components;

        public CropSelectionPanel(Delegate callback, PreviewPanel preview)
        {
            Dock            = DockStyle.Fill;
            BackColor       = Color.Black;
            DoubleBuffered  = true;
            Enabled         = true;
            Visible         = true;

            // create() runs before the handlers are attached, so imgCls exists before any resize
            // or paint event reaches this control.
            create();

            pDelegate = callback;
            previewCtl = preview;

            this.MouseMove += new MouseEventHandler(HandleMouseMove);
            this.MouseDown += new MouseEventHandler(HandleMouseDown);
            this.MouseUp += new MouseEventHandler(HandleMouseUp);
            this.Paint += new PaintEventHandler(this.HandlePaint);
            this.Resize += new EventHandler(this.HandleResize);
            this.HandleCreated += new EventHandler(HandleHandleCreated);
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            // Right and middle clicks are ignored; the press point is recorded first so the first
            // drag step measures from it.
            if (e.Button == MouseButtons.Left && imgCls != null) {
                calculateImagePosition(e.X, e.Y);
                if (pResizeSelectionAuto) {
                    PointF pointMouse = new PointF(e.X, e.Y);
                    // In auto mode, records which side handles lie under the press and the
                    // selection's width-to-height ratio; mouse-up clears these again.
                    pResizeSelectionTop = imgCls.GetSelection().GetTopHandle().Contains(pointMouse);
                    pResizeSelectionRight = imgCls.GetSelection().GetRightHandle().Contains(pointMouse);
                    pResizeSelectionBottom = imgCls.GetSelection().GetBottomHandle().Contains(pointMouse);
                    pResizeSelectionLeft = imgCls.GetSelection().GetLeftHandle().Contains(pointMouse);
                    pResizeSelectionRatio = imgCls.GetSelection().GetImageWidth() / imgCls.GetSelection().GetImageHeight();

                    pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;
                }
            }
        }

        void HandleMouseMove(object sender, MouseEventArgs e)
        {
            // With no picture object, only the cursor position and the callback are updated.
            if (imgCls == null)
            {
                calculateImagePosition(e.X, e.Y);
                return;
            }
            
            PointF pointMouse = new PointF(e.X, e.Y);
            if (e.Button == MouseButtons.Left)
            {
                pImageChanged = true;
                // Offset since the last recorded position, e.g. last (100,80) and now (106,77)
                // give (6,-3).
                PointF pf_1 = new PointF(pointMouse.X - pPointCursorPos.X, pointMouse.Y - pPointCursorPos.Y);
                
                if (pResizeSelectionAuto)
                {
                    pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;
                    pAnchor = Picture.AnchorPoint.Anchor_None;

                    RectangleF rectSelect = imgCls.GetPicture().RectImage();

                    // In auto mode a drag moves the picture only while the pointer is inside it;
                    // outside, the position is still tracked so the next step starts from here.
                    if (rectSelect.Contains(pointMouse))
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Center;
                        pObjectToChange = Picture.ChangeTarget.ObjectToChange_Image;
                        Cursor = Cursors.SizeAll;
                    }
                    else 
                    {
                        calculateImagePosition(e.X, e.Y);
                        return;
                    }
                }

                // Outside auto mode the target and anchor are those stored by the preceding hover
                // pass, since the hit-test below runs only while no button is held.
                imgCls.MoveObject
                (
                    pf_1,
                    pObjectToChange,
                    pAnchor
                );

                imgCls.ApplyZoomLayout();
                imgCls.FitZoom();

                // Draws straight onto the window during the drag instead of waiting for a Paint
                // event; the using block disposes the Graphics.
                using (Graphics dragGraphics = Graphics.FromHwnd(this.Handle))
                    RenderImage(dragGraphics, false);
            }
            else
            {
                // No button is held, so the four side handles of the selection are hit-tested
                // against the pointer.
                RectangleF rectTop = imgCls.GetSelection().GetTopHandle();
                bool bolOnTheTop = rectTop.Contains(pointMouse);

                RectangleF rectRight = imgCls.GetSelection().GetRightHandle();
                bool bolOnTheRight = rectRight.Contains(pointMouse);

                RectangleF rectBottom = imgCls.GetSelection().GetBottomHandle();
                bool bolOnTheBottom = rectBottom.Contains(pointMouse);

                RectangleF rectLeft = imgCls.GetSelection().GetLeftHandle();
                bool bolOnTheLeft = rectLeft.Contains(pointMouse);

                // The selection is the default target; below it is switched to the picture, or to
                // nothing, when no handle is hit.
                pObjectToChange = Picture.ChangeTarget.ObjectToChange_Selection;
                pAnchor = Picture.AnchorPoint.Anchor_None;

                if (!pResizeSelectionAuto)
                {
                    // Corners are tested before single sides because a corner point lies inside
                    // two side handles; testing an edge first would lose the diagonal anchor.
                    if (bolOnTheLeft && bolOnTheTop)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_TopLeft;
                        Cursor = Cursors.SizeNWSE;
                    }
                    else if (bolOnTheBottom && bolOnTheRight)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_BottomRight;
                        Cursor = Cursors.SizeNWSE;
                    }
                    else if (bolOnTheRight && bolOnTheTop)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_TopRight;
                        Cursor = Cursors.SizeNESW;
                    }
                    else if (bolOnTheBottom && bolOnTheLeft)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_BottomLeft;
                        Cursor = Cursors.SizeNESW;
                    }
                    else if (bolOnTheRight)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Right;
                        if (pResizeSelectionAuto)
                        {
                            Cursor = Cursors.SizeNWSE;
                        }
                        else
                        {
                            Cursor = Cursors.SizeWE;
                        }
                    }
                    else if (bolOnTheLeft)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Left;
                        if (pResizeSelectionAuto)
                        {
                            Cursor = Cursors.SizeNWSE;
                        }
                        else
                        {
                            Cursor = Cursors.SizeWE;
                        }
                    }
                    else if (bolOnTheTop)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Top;

                        if (pResizeSelectionAuto)
                        {
                            Cursor = Cursors.SizeNWSE;
                        }
                        else
                        {
                            Cursor = Cursors.SizeNS;
                        }
                    }
                    else if (bolOnTheBottom)
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Bottom;
                        if (pResizeSelectionAuto)
                        {
                            Cursor = Cursors.SizeNWSE;
                        }
                        else
                        {
                            Cursor = Cursors.SizeNS;
                        }

                    }
                    else
                    {
                        //Controlla se è all'interno dell'immagine per applicare la movimentazione
                        RectangleF rectImage = imgCls.GetPicture().RectImage();

                        // Not on any handle: inside the picture rectangle the hover selects a
                        // picture move, elsewhere nothing.
                        if (rectImage.Contains(pointMouse) && pResizeSelectionAuto == false)
                        {
                            pAnchor = Picture.AnchorPoint.Anchor_Center;
                            Cursor = Cursors.SizeAll;
                            pObjectToChange = Picture.ChangeTarget.ObjectToChange_Image;
                        }
                        else
                        {
                            pAnchor = Picture.AnchorPoint.Anchor_None;
                            Cursor = Cursors.Default;
                            pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;
                        }
                    }
                }
                else
                {
                    //Controlla se è all'interno dell'immagine per applicare la movimentazione
                    RectangleF rectImage = imgCls.GetPicture().RectImage();
                    // In auto mode the handles are skipped, so only the picture rectangle decides
                    // between moving the picture and doing nothing.
                    if (rectImage.Contains(pointMouse))
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_Center;
                        Cursor = Cursors.SizeAll;
                        pObjectToChange = Picture.ChangeTarget.ObjectToChange_Image;
                    }
                    else
                    {
                        pAnchor = Picture.AnchorPoint.Anchor_None;
                        Cursor = Cursors.Default;
                        pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;
                    }
                }
            }
            
            // Recording the position on every move keeps the next drag offset relative to this
            // event.
            calculateImagePosition(e.X, e.Y);
        }

        void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (imgCls != null)
            {
                PointF pointMouse = new PointF(e.X, e.Y);
                PointF pf_1 = new PointF(pointMouse.X - pPointCursorPos.X, pointMouse.Y - pPointCursorPos.Y);

                // Applies the offset from the last drag step to the release point; each move
                // already updated pPointCursorPos, so the step is zero when the pointer has not
                // moved since then.
                if (!pResizeSelectionAuto)
                {
                    imgCls.MoveObject
                    (
                          pf_1,
                          pObjectToChange,
                          pAnchor
                    );

                    imgCls.ApplyZoomLayout();
                    imgCls.FitZoom();
                    
                    calculateImagePosition(e.X, e.Y);

                    this.Invalidate();
                }

                // Clears the handle flags and the ratio taken at mouse-down.
                if (pResizeSelectionAuto)
                {
                    pResizeSelectionTop = false;
                    pResizeSelectionRight = false;
                    pResizeSelectionBottom = false;
                    pResizeSelectionLeft = false;
                    pResizeSelectionRatio = 0.0f;
                }
            }
        }

        /// <summary>
        /// Public handler; the owner must attach it. The wheel up zooms in and the wheel down zooms
        /// out, through ZoomIn and ZoomOut. It is ignored while the left button is held or
        /// before an image has loaded.
        /// </summary>
        public void HandleMouseWheel(object sender, MouseEventArgs e)
        {
            if (imgCls != null && pImageLoaded)
            {
                if (e.Button != MouseButtons.Left)
                    if (e.Delta > 0)                    
                        ZoomIn();
                    else
                        ZoomOut();
            }
        }

        private void HandlePaint(object sender, PaintEventArgs e)
        {
            RenderImage(e.Graphics, false);
        }

        private void HandleResize(object sender, EventArgs e)
        {
            // Recomputes the view area from the client size and hands it to the picture object;
            // ZoomIn and ZoomOut also call this with null arguments to relayout after a zoom step.
            Rectangle imageSize =
                getImageRectangle();

            imgCls.SetViewBounds
            (
                imageSize.Left,
                imageSize.Top,
                imageSize.Width,
                imageSize.Height
            );

            this.Invalidate();
        }

        private void HandleHandleCreated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only stored; unlike the maximum it is not forwarded to the picture object.
        /// </summary>
        public Size SetSelectionMinimum { 
            get { return pSizeSelectionMin; } 
            set { pSizeSelectionMin = value; } 
        }

        public Size SetSelectionMaximum {
            get { return pSizeSelectionMax; }
            set
            {
                // Forwarded at once when set; create() pushes the 1280x1280 default at
                // construction.
                pSizeSelectionMax = value;
                if (imgCls != null)
                    imgCls.MaximumImageSize = SetSelectionMaximum;
            }
        }

        public Size SetSelectionDefault {
            get { return pSizeSelectionDefault; } 
            set { pSizeSelectionDefault = value; } 
        }

        public Size SetMiniatureSize
        {
            get { return pSizeMiniature; }
            set
            {
                // Through imgCls.PreviewSize the miniature size also sets the aspect ratio used by
                // the ResizeSelectionAuto setter.
                pSizeMiniature = value;
                if (imgCls != null)
                    imgCls.PreviewSize = SetMiniatureSize;
            }
        }

        public Color BackPreview
        {
            get { return pBackPreview; }
            set 
            { 
                pBackPreview = value;
                if (imgCls != null)
                    imgCls.BackPreview = value;
            }
        }

        public Color BackFrameWork
        {
            get { return pBackFrameWork; }
            set 
            { 
                pBackFrameWork = value;
                // Also becomes this control's own background colour.
                BackColor = value;
                if (imgCls != null)
                    imgCls.GetSelection().BackFrameWork = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool PropertiesAvailable 
        { 
            get 
            {
                // True only after LoadImage loaded the file and retrieveImageProperties accepted
                // the original file's metadata.
                return pGlobalIsSet;
            } 
        }

        public bool ImageHasChanged
        {
            get { return pImageChanged; }
            set { pImageChanged = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool ImageLoaded
        {
            get { return pImageLoaded; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public Size ImageSize
        {
            get {
                // Truncates the picture's float size, e.g. 639.8 gives 639; unlike the readouts
                // below it does not require ImageLoaded.
                if (imgCls != null)
                    return new Size((int)imgCls.GetPicture().WidthImage(), (int)imgCls.GetPicture().HeightImage());
                else
                    return new Size(0,0);
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        public int ZoomValue
        {
            get
            {
                // Zoom factor as a truncated percentage, e.g. 1.255 gives 125; 100 until an image
                // is loaded.
                if (imgCls != null && pImageLoaded)
                    return (int)(imgCls.GetPicture().Zoom() * 100d);
                else
                    return 100;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        public Point CursorPosition 
        {
            get { return pPointCursorPos; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public Size SelectionValue {
            get {
                // Selection size truncated to whole pixels; (0,0) until an image is loaded.
                if (imgCls != null && pImageLoaded)
                    return new Size((int)imgCls.GetSelection().GetImageWidth(),
                        (int)imgCls.GetSelection().GetImageHeight());
                else
                    return new Size(0,0);
            }
        }

        /// <summary>
        /// Restituisce l'immagine selezionata priva della cornice
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public System.Drawing.Image GetSelectionWithOutFrame 
        {
            get 
            {
                if (imgCls != null)
                    return imgCls.GetSelection().GetRenderBitmap();
                else
                    return null;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        public System.Drawing.Image GetSelectionPreview
        {
            get
            {
                if (imgCls != null)
                    return imgCls.CreatePreviewBitmap();
                else
                    return null;
            }
        }
        
        [System.ComponentModel.ReadOnly(true)]
        public Image ImageSource 
        {
            get
            {
                if (imgCls != null)
                    return imgCls.GetPicture().OriginalImage;
                else
                    return null;
            }
            set
            {
                // A null value leaves the picture untouched but still marks the image as changed;
                // a value that is not a Bitmap makes the cast throw InvalidCastException.
                if (value != null)
                    imgCls.GetPicture().OriginalImage = (Bitmap) value;

                pImageChanged = true;
            }
        }

        public PropertyItem[] ImageProperties
        {
            get
            {
                if (imgCls != null)
                    return imgCls.ImageProperties;
                else
                    return null;
            }
            set
            {
                // Setting also marks the image as changed.
                imgCls.ImageProperties = value;
                pImageChanged = true;
            }
        }

        public bool ResizeSelectionAuto
        {
            get
            {
                return pResizeSelectionAuto;
            }
            set
            {
                // Either value marks the image as changed and invalidates; turning it on first
                // resizes the selection to the miniature's aspect ratio and relayouts.
                pResizeSelectionAuto = value;
                pImageChanged = true;
                if (value)
                {
                    // Calcola se la prima dimensione sarà la larghezza o l'altezza,
                    // semplicemente confrontando i rapporti larghezza/altezza contro altezza/larghezza
                    int miniatureWidth = imgCls.PreviewSize.Width;
                    int miniatureHeight = imgCls.PreviewSize.Height;
                    // Compares the miniature's width/height ratio with the selection's: the
                    // default 128x160 gives 0.8, so a wider selection takes the height branch and
                    // a narrower or equal one the width branch.
                    double ratioOnWidth = ((double)miniatureWidth / (double)miniatureHeight);
                    double ratioOnHeight =
                        ((double)imgCls.GetSelection().GetImageWidth() / (double)imgCls.GetSelection().GetImageHeight());

                    // A derived side counts as whole when it is within this tolerance of its
                    // floor.
                    double tollerance = 0.0000001;

                    int i = -1;
                    double heightValue = 0.0;
                    double widthValue = 0.0;

                    if (ratioOnHeight > ratioOnWidth)
                    {
                        // Calcola l'altezza partendo dal max disponibile e tornadolo
                        // indietro con decremento di 1.0 pixel fino all'impostarsi del parametro H intero per 
                        // L*H/f fino al raggiungimento dell'altezza disponibile per la miniatura
                        do
                        {
                            // Each pass lowers the truncated selection height by one pixel and
                            // derives the width from the miniature ratio, stopping once the width
                            // is whole or the height reaches the miniature height; e.g. a 700x483
                            // selection with a 128x160 miniature tries 483, 482 and 481 (widths
                            // 386.4, 385.6, 384.8) and stops at 480x384.
                            i++;
                            heightValue = (int)imgCls.GetSelection().GetImageHeight() - i;
                            widthValue = ((double)heightValue * (double)miniatureWidth / (double)miniatureHeight);
                            if (heightValue <= imgCls.PreviewSize.Height)
                                break;

                        } while (Math.Abs(Math.Floor(widthValue) - widthValue) > tollerance);
                    }
                    else
                    {
                        // Calcola la larghezza partendo dal max disponibile e tornadolo
                        // indietro con decremento di 1.0 pixel fino all'impostarsi del parametro L intero per 
                        // H*L/f fino al raggiungimento della larghezza disponibile per la miniatura
                        do
                        {
                            // Each pass lowers the width by one pixel and derives the height from
                            // the miniature ratio; it repeats only while the width exceeds
                            // MaximumImageSize.Width and the height is fractional, so e.g. a
                            // 480x640 selection with a 128x160 miniature and 1280 maximum ends at
                            // once with 480x600.
                            i++;
                            widthValue = (int)imgCls.GetSelection().GetImageWidth() - i;
                            heightValue = ((double)widthValue * (double)miniatureHeight / (double)miniatureWidth);
                        } while ((widthValue > imgCls.MaximumImageSize.Width) && Math.Abs(Math.Floor(heightValue) - heightValue) > tollerance);
                    }

                    // Applies the computed size to the selection, then turns the selection preview
                    // on and relayouts.
                    imgCls.GetSelection().SetImageHeight(
                        (float)heightValue);
                    imgCls.GetSelection().SetImageWidth(
                        (float)widthValue);

                    imgCls.GetSelection().ImagePreview(true);
                    imgCls.ApplyZoomLayout();
                    imgCls.FitZoom();
                }
                else
                    imgCls.GetSelection().ImagePreview(false);

                Invalidate();
            }
        }

        private void create()
        {
            // Fills each setting from the defaults above and builds the picture object; the
            // constructor calls this before storing the callback and the preview control.
            pSizeSelectionMin.Width     = xDefaultMinimumWidth;
            pSizeSelectionMin.Height    = xDefaultMinimumHeight;

            pSizeSelectionMax.Width     = xDefaultMaximumWidth;
            pSizeSelectionMax.Height    = xDefaultMaximumHeight;

            pSizeSelectionDefault.Width     = xDefaultWidth;
            pSizeSelectionDefault.Height    = xDefaultHeight;

            pSizeMiniature.Width            = xDefaultMiniSizeWidth;
            pSizeMiniature.Height           = xDefaultMiniSizeHeight;

            pBackPreview                    = Color.Black;
            pBackFrameWork                  = Color.Black;

            imgCls                          = new PreviewPanel2();

            pPointCursorPos                 = new Point(0, 0);

            pObjectToChange                 = Picture.ChangeTarget.ObjectToChange_None;
            pAnchor                         = Picture.AnchorPoint.Anchor_None;

            if (imgCls != null)
            {
                imgCls.PreviewSize = pSizeMiniature;
                imgCls.MaximumImageSize = pSizeSelectionMax;
            }
        }

        /// <summary>
        /// Client area with PreviewPanel2.DefaultOffset taken off the bottom; x and y are zero, so
        /// the doubled margins subtract nothing.
        /// </summary>
        private Rectangle getImageRectangle()
        {
            int x = 0;
            int y = 0;

            int W = this.ClientRectangle.Width - (x * 2);
            int H = this.ClientRectangle.Height - (y * 2) - PreviewPanel2.DefaultOffset;

            return new Rectangle(x, y, W, H);
        }

        private void calculateImagePosition(int mouseX, int mouseY) {
            // (-1,-1) keeps the stored position and only posts the callback, which RenderImage
            // relies on.
            if ( ( mouseX != -1)&&( mouseY != -1) )
                pPointCursorPos = new Point(mouseX,mouseY);            

            // BeginInvoke needs the window handle to exist and runs the delegate later on the UI
            // thread.
            BeginInvoke(pDelegate);
        }

        public void RefreshPreview(bool transparent) {
            Graphics formGraphics = Graphics.FromHwnd(this.Handle);
            if (formGraphics != null)
            {
                RenderImage(formGraphics, transparent);
                formGraphics.Dispose();
            }
        }

        private void RenderImage(Graphics graphic, bool transparent) {
            imgCls.DrawPreview(graphic, true, transparent);

            // Render sull'immagine di anteprema

            Graphics previewGraphic = Graphics.FromImage(previewCtl.PreviewImage);
            // Draws the current view scaled into the whole preview bitmap, then has the preview
            // control paint that bitmap.
            if (previewGraphic != null)
            {
                imgCls.DrawPreviewImage(previewGraphic, new RectangleF(
                    0.0f,
                    0.0f,
                    previewCtl.PreviewImage.Width,
                    previewCtl.PreviewImage.Height));

                previewGraphic.Dispose();
                previewCtl.RedrawPreview();
            }

            calculateImagePosition(-1, -1);
        }

        public bool LoadImage(string fileName, string originalFileName)
        {
            bool resultLoad = false;
            // Both flags are cleared first, so a failed load leaves ImageLoaded and
            // PropertiesAvailable false.
            pGlobalIsSet = false;
            pImageLoaded = false;

            if (imgCls != null)
            {
                imgCls.GetPicture().resetProperties();                
                imgCls.GetSelection().ImagePreview(false);

                pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;
                pAnchor = Picture.AnchorPoint.Anchor_None;

                resultLoad = imgCls.LoadImage(fileName);
                if (resultLoad)
                {
                    // Metadata is checked against originalFileName, which may differ from the
                    // loaded fileName, and counts only if the picture object also holds property
                    // items.
                    pGlobalIsSet = retrieveImageProperties(originalFileName);
                    if( pGlobalIsSet == true && imgCls.ImageProperties == null ) {
                        pGlobalIsSet = false;
                    }

                    // The preview rectangle is the preview control's full client area, while the
                    // view bounds come from this control's client area.
                    Rectangle previewLocation = previewCtl.ClientRectangle;
                    RectangleF previewSize = new RectangleF(
                        previewLocation.Left, 
                        previewCtl.ClientRectangle.Top, 
                        previewCtl.ClientRectangle.Width, 
                        previewCtl.ClientRectangle.Height);

                    imgCls.SetPreviewRect(previewSize);

                    Rectangle imgRect = getImageRectangle();
                    imgCls.SetViewBounds(
                        imgRect.Left,
                        imgRect.Top,
                        imgRect.Width,
                        imgRect.Height);
                    Invalidate();
                }
            }

            pImageLoaded = resultLoad;
            return resultLoad;
        }

        private bool retrieveImageProperties(string fileName) 
        {
            // Returns true only for a non-empty name with a .jpg, .jpeg, .tif, .tiff or .png
            // extension in any letter case while property items are present; fileName must not be
            // null.
            if (fileName.Length < 1 || imgCls == null)
                return false;

            string fileExtension = System.IO.Path.GetExtension(fileName).ToLower();

            if (ImageProperties != null && 
                (fileExtension == ".jpg" || fileExtension == ".jpeg" ||
                fileExtension == ".tif" || fileExtension == ".tiff" || fileExtension == ".png" ))
            {
                MetadataCollection wellCfg = new MetadataCollection(imgCls.ImageProperties);
                if (wellCfg != null)
                {
                    if (wellCfg.PropertyItems().Count == 0)
                    {
                        MetadataCollection cfg = new MetadataCollection(ImageProperties);
                    }
                    
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public bool RotateCounterClockwise()
        {
            if (imgCls != null)
            {
                pImageChanged = true;

                // Rotate270FlipNone turns the original bitmap in place by a quarter turn
                // counterclockwise; view bounds are then re-applied and a repaint is requested.
                imgCls.GetPicture().OriginalImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

                Rectangle previewSize = getImageRectangle();
                imgCls.SetViewBounds(
                    previewSize.Left, previewSize.Top, previewSize.Width, previewSize.Height);

                this.Invalidate();

                return true;
            }

            return false;
        }

        public bool RotateClockwise()
        {
            if (imgCls != null)
            {
                pImageChanged = true;

                // Rotate90FlipNone turns the original bitmap in place by a quarter turn clockwise.
                imgCls.GetPicture().OriginalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);

                Rectangle previewSize = getImageRectangle();
                imgCls.SetViewBounds(
                    previewSize.Left, previewSize.Top, previewSize.Width, previewSize.Height);

                this.Invalidate();

                return true;
            }

            return false;
        }

        #region zoom functions

        /// <summary>
        /// Zooms in. The change flag and layout update happen only when the
        /// zoom step succeeds.
        /// </summary>
        public bool ZoomIn()
        {
            bool resultZoomIn = false;

            if (imgCls != null)
            {
                resultZoomIn = imgCls.ZoomIn();

                if (resultZoomIn)
                {
                    pImageChanged = true;
                    // Re-applies the view bounds and invalidates, as a control resize would.
                    HandleResize(null, null);
                }
            }

            return resultZoomIn;
        }

        public bool ZoomOut()
        {
            bool resultZoomOut = false;
            
            if (imgCls != null)
            {
                resultZoomOut = imgCls.ZoomOut();
                if (resultZoomOut)
                {
                    pImageChanged = true;
                    HandleResize(null, null);
                }
            }

            return resultZoomOut;
        }

        #endregion

        /// <summary>
        /// Treats (X,Y) as a simulated pointer position: the picture is moved by its offset from
        /// pPointCursorPos and drawn at once, then target and anchor are reset before the new
        /// position is stored.
        /// </summary>
        private void moveImageToPosition(int X, int Y)
        { 
            PointF pointMouse = new PointF(X, Y);

            pImageChanged = true;
            pAnchor = Picture.AnchorPoint.Anchor_Center;
            pObjectToChange =
                Picture.ChangeTarget.ObjectToChange_Image;

            PointF pf_1 =
                new PointF(pointMouse.X - pPointCursorPos.X, pointMouse.Y - pPointCursorPos.Y);

            imgCls.MoveObject
           (
                 pf_1,
                 pObjectToChange,
                 pAnchor
           );

            imgCls.ApplyZoomLayout();
            imgCls.FitZoom();

            RenderImage(
                Graphics.FromHwnd(this.Handle), 
                false);

            pAnchor = Picture.AnchorPoint.Anchor_None;
            pObjectToChange = Picture.ChangeTarget.ObjectToChange_None;

            calculateImagePosition(X, Y);
        }

        public void MoveCursor(CropSelectionPanel.ArrowDirection dep, int delta, bool acceleratorPressed)
        {
            // Zero or negative delta does nothing; the accelerator multiplies the step by 10, e.g.
            // delta 2 becomes 20.
            if (delta > 0)
            {
                int newX = -1, newY = -1;

                // Offset incremento
                int offsetValue = 0;

                // Incremento di spostamento
                if (acceleratorPressed)
                    offsetValue = delta * 10;
                else
                    offsetValue = delta;

                switch (dep)
                {
                    case CropSelectionPanel.ArrowDirection.Left:
                        // Left and Up move only while that coordinate is above zero; otherwise it
                        // stays -1 and the check below drops the move.
                        if (pPointCursorPos.X > 0)
                        {
                            newX = pPointCursorPos.X - offsetValue;
                        }
                        newY = pPointCursorPos.Y;
                        break;

                    case CropSelectionPanel.ArrowDirection.Right:
                        newX = pPointCursorPos.X + offsetValue;
                        newY = pPointCursorPos.Y;
                        break;

                    case CropSelectionPanel.ArrowDirection.Up:
                        if (pPointCursorPos.Y > 0)
                        {
                            newY = pPointCursorPos.Y - offsetValue;
                        }
                        newX = pPointCursorPos.X;
                        break;

                    case CropSelectionPanel.ArrowDirection.Down:
                        newY = pPointCursorPos.Y + offsetValue;
                        newX = pPointCursorPos.X;
                        break;
                }

                // Negative targets are dropped too, e.g. X 5 with step 10 gives -5; Right and Down
                // have no upper bound here.
                if ((newX >= 0) && (newY >= 0))
                {
                    moveImageToPosition(newX, newY);
                }
            }
        }
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
