/*
 * Base class for controls whose look comes from a ButtonNode in a SkinArchive. The constructor
 * copies name, bounds, font and colours from the node, reads padding and alignment switches out of
 * its Parameter string, and loads one ImageState per visual state. ImageState pairs a source
 * bitmap with a crop area and draws that area either at the origin or stretched into a target
 * rectangle. OnPaint draws the current state image and the text at Bounds, in host form
 * coordinates, which lets Redraw paint straight onto the host window. Enabled, Text and Visible
 * changes all lead to Redraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace App.Controls
{
    public class SkinnedControl : Control
    {
        protected ButtonNode Data;
        protected ImageState NormalImage;
        protected ImageState PressedImage;
        protected ImageState DefaultImage;
        protected ImageState FocusedImage;
        protected ImageState HighlightedImage;
        protected ImageState DisabledImage;
        protected ImageState CurrentImage;
        protected SkinArchive Archive;
        protected SkinForm HostForm;
        protected int PaddingLeft;
        protected int PaddingRight;
        protected int PaddingTop;
        protected int PaddingBottom;
        protected StringFormat TextFormat;
        protected String ToolTipValue;
        protected Boolean MustShowHandCursorFlag;
        #region skin,ImageState类

        /// <summary>
        /// Holds a bitmap plus the rectangle of it that belongs to one state. The state counts as
        /// valid only when a bitmap was obtained.
        /// </summary>
        protected class ImageState
        {
            protected Bitmap Source;
            protected Rectangle Area;            

            /// <summary>
            /// The archive image is fetched only when the skin gives a non-empty source area. An
            /// empty area leaves Source null, so every Draw call on this state does nothing.
            /// </summary>
            public ImageState(SkinArchive iFile, ControlNode.VisualState iState)
            {
                Area = iState.Image.SourceArea;
                if (!Area.IsEmpty)
                {
                    Source = iFile.GetImage(iState.Image.FilePath);
                }
            }

            /// <summary>
            /// Takes the bitmap and area as given, with no archive lookup. An empty rect here makes
            /// Draw(Graphics, Rectangle) use the whole bitmap.
            /// </summary>
            public ImageState(Bitmap image,Rectangle rect, ControlNode.VisualState iState)
            {
                Area = rect;
                Source = image;
            }

            /// <summary>
            /// Draws the crop area unscaled at (0,0); an area of (20,40,30,10) lands as a 30x10
            /// block in the top-left corner.
            /// </summary>
            public void Draw(Graphics iGraph)
            {
                if (IsValid)
                {
                    Rectangle destRect = new Rectangle(0, 0, Area.Width, Area.Height);
                    iGraph.DrawImage(Source, destRect, Area, GraphicsUnit.Pixel);
                }
            }

            /// <summary>
            /// Stretches the source area into iDestRect; for example, a 30x10 area drawn into 60x20
            /// is scaled twice in each direction. The whole-bitmap branch is reached only through
            /// the bitmap constructor, because the archive constructor leaves Source null for an
            /// empty area.
            /// </summary>
            public void Draw(Graphics iGraph, Rectangle iDestRect)
            {
                if (IsValid)
                {
                    if (!Area.IsEmpty)
                    {
                        iGraph.DrawImage(Source, iDestRect, Area, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        iGraph.DrawImage(Source, iDestRect, new Rectangle(0, 0, Source.Width, Source.Height), GraphicsUnit.Pixel);
                    }
                }
            }

            public Boolean IsValid
            {
                get { return (!(Source == null)); }                
            }

            /// <summary>
            /// Copies Area out of Source pixel by pixel into a new bitmap of the same format,
            /// mapping (Area.X + x, Area.Y + y) to (x, y). Area must lie within Source or GetPixel
            /// throws, and the per-pixel calls make this slow for large areas.
            /// </summary>
            public Bitmap BitmapClone
            {
                get 
                {
                    Bitmap newBitmap = null;
                    newBitmap = new Bitmap(Area.Width,Area.Height,Source.PixelFormat);
                    if (IsValid)
                    {
                        for (Int32 x = 0; x < Area.Width; x++)
                        {
                            for (Int32 y = 0; y < Area.Height; y++)
                            {
                                newBitmap.SetPixel(x, y, Source.GetPixel(Area.X + x , Area.Y + y));
                            }
                        }
                    }
                    return newBitmap;
                }
            }
        }

        #endregion

        #region SkinnedControl构造函数

        public SkinnedControl(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
        {
            HostForm = iForm;
            Archive = iFile;
            Data = iData;

            // Bounds come from the skin rectangle, which OnPaint and Redraw treat as coordinates
            // on the host form.
            Name = Data.Name;
            Bounds = Data.Rect;
            // Transparent support must be switched on before BackColor is set to Transparent
            // below; otherwise the setter throws ArgumentException.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Font = Data.Font;
            ForeColor = Data.StateDefault.Style.TextColor;
            BackColor = Color.Transparent;
            Enabled = true;
            Visible = true;

            TextFormat = new StringFormat();
            // Each switch is searched for anywhere in Parameter, and the first match wins; a
            // missing switch leaves its padding at 0. A Parameter containing LEFT:4, TOP:2 and
            // ALIGN:CENTER gives PaddingLeft 4, PaddingTop 2 and centred text. A digit run too
            // large for Int32 makes Int32.Parse throw, and a null Parameter makes Regex.Match
            // throw.
            Match m = Regex.Match(iData.Parameter, "LEFT:(?<val>\\d+)");
            if (m.Success)
            {
                PaddingLeft = Int32.Parse(m.Groups["val"].Value);
            }

            m = Regex.Match(iData.Parameter, "RIGHT:(?<val>\\d+)");
            if (m.Success)
            {
                PaddingRight = Int32.Parse(m.Groups["val"].Value);
            }

            m = Regex.Match(iData.Parameter, "TOP:(?<val>\\d+)");
            if (m.Success)
            {
                PaddingTop = Int32.Parse(m.Groups["val"].Value);
            }

            m = Regex.Match(iData.Parameter, "BOTTOM:(?<val>\\d+)");
            if (m.Success)
            {
                PaddingBottom = Int32.Parse(m.Groups["val"].Value);
            }
            // Text that does not fit is cut off with an ellipsis character.
            TextFormat.Trimming = StringTrimming.EllipsisCharacter;
            m = Regex.Match(iData.Parameter, "ALIGN:(?<val>\\w+)");
            if (m.Success)
            {
                // Only the first letter of the ALIGN value counts: C centres the text, R
                // right-aligns it, and anything else, such as LEFT, keeps the default near
                // alignment.
                switch (m.Groups["val"].Value[0])
                {
                    case 'C':
                        TextFormat.Alignment = StringAlignment.Center;
                        break;
                    case 'R':
                        TextFormat.Alignment = StringAlignment.Far;
                        break;
                    default:
                        break;
                }
            }
            // LoadStateImages is virtual, so a subclass override runs here, before that subclass's
            // own constructor body.
            LoadStateImages();
            CurrentImage = NormalImage;
            Paint += new PaintEventHandler(HandlePaint);            
            EnabledChanged += new EventHandler(HandleStateChanged); 
            TextChanged += new EventHandler(HandleStateChanged);
            VisibleChanged += new EventHandler(HandleStateChanged);
        }

        private void HandleStateChanged(Object sender, EventArgs e)
        {
            Redraw();
        } 

        /// <summary>
        /// Raises Click from code. Handlers receive null instead of an EventArgs instance, so they
        /// must not read it.
        /// </summary>
        public void RaiseClick()
        {
            OnClick(null);
        }

        #endregion

        #region SkinnedControl方法

        /// <summary>
        /// Builds one ImageState per state from the archive and makes Normal the current one; the
        /// constructor calls this.
        /// </summary>
        public virtual void LoadStateImages()
        {

            NormalImage = new ImageState(Archive, Data.StateNormal);
            PressedImage = new ImageState(Archive, Data.StatePressed);
            DefaultImage = new ImageState(Archive, Data.StateDefault);
            FocusedImage = new ImageState(Archive, Data.StateFocused);
            HighlightedImage = new ImageState(Archive,Data.StateHighlighted);
            DisabledImage = new ImageState(Archive,Data.StateDisabled);
            CurrentImage = NormalImage;
        }

        /// <summary>
        /// Makes every state share one bitmap with the same area at (0,0), sized to the control's
        /// current Size, so all states look alike. Size must already be final, because a later
        /// resize does not update the areas.
        /// </summary>
        public void LoadStateImagesFromBitmap(Bitmap bitmap)
        {
            NormalImage = new ImageState(bitmap, new Rectangle(0,0,Size.Width,Size.Height) ,Data.StateNormal);
            PressedImage = new ImageState(bitmap, new Rectangle(0, 0, Size.Width, Size.Height), Data.StatePressed);
            DefaultImage = new ImageState(bitmap, new Rectangle(0, 0, Size.Width, Size.Height), Data.StateDefault);
            FocusedImage = new ImageState(bitmap, new Rectangle(0, 0, Size.Width, Size.Height), Data.StateFocused);
            HighlightedImage = new ImageState(bitmap, new Rectangle(0, 0, Size.Width, Size.Height), Data.StateHighlighted);
            DisabledImage = new ImageState(bitmap, new Rectangle(0, 0, Size.Width, Size.Height), Data.StateDisabled);
            CurrentImage = NormalImage;
        }

        /// <summary>
        /// Under a layered host, the form repaints the area itself. Otherwise the control draws
        /// immediately on the host window. Copying the host's Image under Bounds first wipes what
        /// the control drew before; without it, transparent pixels of the new state would show the
        /// old state beneath.
        /// </summary>
        public void Redraw()
        {
            if (HostForm.IsLayered)
            {
                HostForm.Invalidate(Bounds);
            }
            else
            {
                using (Graphics g = Graphics.FromHwnd(HostForm.Handle))
                {
                    g.DrawImage(HostForm.Image, Bounds, Bounds, GraphicsUnit.Pixel);

                    PaintControl(g);
                }
            }
        }

        /// <summary>
        /// Draws the state image unscaled at the origin of the supplied Graphics. A disabled
        /// control uses DisabledImage whatever CurrentImage is.
        /// </summary>
        private void HandlePaint(object sender, PaintEventArgs e)
        {
            if (Enabled)
            {
                CurrentImage.Draw(e.Graphics);
            }
            else
            {
                DisabledImage.Draw(e.Graphics);
            }
        }

        /// <summary>
        /// Paints through OnPaint with the given Graphics and passes Bounds as the clip rectangle,
        /// so the Graphics must use host form coordinates, as the one from Redraw does.
        /// </summary>
        public virtual void PaintControl(Graphics iGraphics)
        {
            InvokePaint(this, new PaintEventArgs(iGraphics, Bounds));
        }

        protected override void OnPaint(PaintEventArgs pea)
        {
            Graphics g = pea.Graphics;
            if (Enabled)
            {
                // The state image is stretched over Bounds, which are in the parent's coordinates.
                CurrentImage.Draw(g, Bounds);
            }
            else
            {
                DisabledImage.Draw(g, Bounds);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                SolidBrush fontColorBrush = null;
                Color cor;
                if (Data != null)
                {
                    // The colour follows which ImageState is current, tested in this order. A
                    // disabled control whose CurrentImage is NormalImage skips the Normal branch
                    // and reaches the disabled one. One left on HighlightedImage, PressedImage or
                    // FocusedImage keeps that state's colour.
                    if (CurrentImage == HighlightedImage)
                    {
                        cor = Data.StateHighlighted.Style.TextColor;
                    }
                    else if (CurrentImage == NormalImage && Enabled)
                    {
                        cor = Data.StateNormal.Style.TextColor;
                    }
                    else if (CurrentImage == PressedImage)
                    {
                        cor = Data.StatePressed.Style.TextColor;
                    }
                    else if (CurrentImage == FocusedImage)
                    {
                        cor = Data.StateFocused.Style.TextColor;
                    }
                    else if (CurrentImage == DisabledImage || !Enabled)
                    {
                        cor = Data.StateDisabled.Style.TextColor;
                    }
                    else
                    {
                        cor = Data.StateDefault.Style.TextColor;
                    }
                    fontColorBrush = new SolidBrush(cor);
                }


                // An Int32.MaxValue width measures the text as one unwrapped line; only its height
                // is used below.
                SizeF sz = g.MeasureString(Text, Font, int.MaxValue);
                RectangleF rec;
                Rectangle bounds = Bounds;
                // The text box starts PaddingLeft in and PaddingTop down, spans Bounds.Width minus
                // both side paddings, and is as tall as the measured text minus both vertical
                // paddings. With Bounds (10,10,100,30), paddings 4/4/2/2 and a 16 px line, it is
                // (14,12,92,12).
                rec = new RectangleF(bounds.Left + PaddingLeft, Bounds.Top + PaddingTop, Bounds.Width - (PaddingLeft + PaddingRight), sz.Height - (PaddingTop + PaddingBottom));

                // ANTIALIASING:1 is matched case-insensitively and switches this Graphics to
                // ClearType grid fitting for the text.
                if (Parameter.ToUpper().IndexOf("ANTIALIASING:1") >= 0)
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                }

                g.DrawString(Text, Font, fontColorBrush, rec, TextFormat);
            }
        }
        #endregion

        #region 虚方法

        /// <summary>
        /// These are empty hooks for subclasses to override; nothing in this class calls them.
        /// </summary>
        public virtual void HandleMouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void HandleMouseUp(object sender, MouseEventArgs e)
        {
        }

        public virtual void HandleMouseMove(object sender, MouseEventArgs e)
        {
        }

        public virtual void HandleTick(object sender, EventArgs e)
        {
        }

        public virtual void HandleActivate(object sender, EventArgs e)
        {
        }

        #endregion

        #region SkinnedControl属性

        /// <summary>
        /// These are default answers that subclasses can override.
        /// </summary>
        public virtual Boolean IsDisplayItem
        {
            get { return true; }
        }

        public virtual Boolean IsBackground
        {
            get { return false; }
        }

        public Int32 Id
        {
            get { return Data.Id; }
        }

        public String Parameter
        {
            get { return Data.Parameter; }
        }

        /// <summary>
        /// Only stores the text; ButtonBase hides this property with one that also updates a
        /// ToolTip.
        /// </summary>
        public String ToolTipText
        {
            get { return ToolTipValue; }
            set { ToolTipValue = value; }
        }

        /// <summary>
        /// Returns the rectangle from the skin, not the current Bounds, so the value stays the same
        /// if the control is moved.
        /// </summary>
        public Rectangle Skin_Bounds
        {
            get { return Data.Rect; }
        }

        public Boolean MustShowHandCursor
        {
            get { return MustShowHandCursorFlag; }
        }

        #endregion
    }
}
