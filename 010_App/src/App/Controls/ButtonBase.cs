/*
 * Adds button-style background painting to SkinnedControl. Each ButtonVisual holds one visual
 * state's text colour and a bitmap cropped out of the skin archive image. The constructor builds
 * only the Normal visual and leaves the other visuals null, for subclasses such as
 * SkinnedPushButton to fill in. DrawBackground picks a visual from the Enabled, Pressed,
 * Highlighted and Focused flags and stretches it over Bounds, which are in the host form's
 * coordinates. ToolTipText keeps a ToolTip component in step with the stored text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    public class ButtonBase : SkinnedControl
    {
        /// <summary>
        /// Selects which ButtonNode state a ButtonVisual reads; the Default case also catches any
        /// value outside the listed ones.
        /// </summary>
        public enum DisplayMode
        {
            Default,
            Normal,
            Focused,
            Highlighted,
            Pressed,
            Disabled
        }

        /// <summary>
        /// Captures one state's text colour and cropped background once, at construction; later
        /// changes to the skin data do not reach it.
        /// </summary>
        protected class ButtonVisual
        {
            /// <summary>
            /// Copies m_Rect out of m_Bitmap into a new bitmap of the same pixel format, so a rect
            /// of (10,20,40,30) yields a 40x30 image whose top-left is source pixel (10,20). A null
            /// source or an empty rect returns null, which DrawBackground treats as nothing to
            /// draw.
            /// </summary>
            protected Bitmap CropBitmap(Bitmap m_Bitmap, Rectangle m_Rect)
            {
                Bitmap bitmap = null;
                if (m_Bitmap != null && !m_Rect.IsEmpty)
                {
                    bitmap = new Bitmap(m_Rect.Width, m_Rect.Height, m_Bitmap.PixelFormat);
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        gfx.DrawImage(m_Bitmap, new Rectangle(0, 0, m_Rect.Width, m_Rect.Height), m_Rect, GraphicsUnit.Pixel);
                    }
                }
                return bitmap;
            }

            /// <summary>
            /// Each case reads the matching state's text colour and crops that state's image area,
            /// so only the part of the archive image named by SourceArea is kept.
            /// </summary>
            public ButtonVisual(DisplayMode displayMode, SkinArchive iFile, ButtonNode iData)
            {
                switch (displayMode)
                {
                    case DisplayMode.Normal:
                        ForeColor = iData.StateNormal.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StateNormal.Image.FilePath), iData.StateNormal.Image.SourceArea);
                        break;
                    case DisplayMode.Disabled:
                        ForeColor = iData.StateDisabled.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StateDisabled.Image.FilePath), iData.StateDisabled.Image.SourceArea);
                        break;
                    case DisplayMode.Focused:
                        ForeColor = iData.StateFocused.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StateFocused.Image.FilePath), iData.StateFocused.Image.SourceArea);
                        break;
                    case DisplayMode.Pressed:
                        ForeColor = iData.StatePressed.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StatePressed.Image.FilePath), iData.StatePressed.Image.SourceArea);
                        break;
                    case DisplayMode.Highlighted:
                        ForeColor = iData.StateHighlighted.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StateHighlighted.Image.FilePath), iData.StateHighlighted.Image.SourceArea);
                        break;
                    case DisplayMode.Default:
                    default:
                        ForeColor = iData.StateDefault.Style.TextColor;
                        Background = CropBitmap(iFile.GetImage(iData.StateDefault.Image.FilePath), iData.StateDefault.Image.SourceArea);
                        break;
                }
                BackColor = Color.Transparent;
            }
            private Color foreColor;
            public Color ForeColor
            {
                get { return foreColor; }
                set { foreColor = value; }
            }

            private Color backColor;
            public Color BackColor
            {
                get { return backColor; }
                set { backColor = value; }
            }
            private Image background;
            public Image Background
            {
                get { return background; }
                set { background = value; }
            }

        }

        /// <summary>
        /// Only NormalStyle is set here. The other five stay null until a subclass builds them, and
        /// DrawBackground and SkinnedTextBox.OnPaint test them for null before use.
        /// </summary>
        protected ButtonVisual NormalStyle;
        protected ButtonVisual FocusedStyle;
        protected ButtonVisual HighlightedStyle;
        protected ButtonVisual DisabledStyle;
        protected ButtonVisual PressedStyle;
        protected ButtonVisual DefaultStyle;

        public ButtonBase(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
            : base(iFile, iData, iForm)
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through the paint overrides.
            // SupportsTransparentBackColor has to be on before BackColor is set to Transparent on
            // the next line, or that setter throws ArgumentException.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            NormalStyle = new ButtonVisual(DisplayMode.Normal, iFile, iData);
            FocusedStyle = null;
            HighlightedStyle = null;
            DisabledStyle = null;
            PressedStyle = null;
            DefaultStyle = null;
            borderStyle = BorderStyle.None;
            highlighted = false;
            pressed = false;
            ToolTipHelper = new ToolTip();
        }

        /// <summary>
        /// Highlighted and Pressed are plain flags. Setting them does not repaint, so callers must
        /// refresh afterwards, as SkinnedPushButton does.
        /// </summary>
        private bool highlighted;
        public bool Highlighted
        {
            get { return highlighted; }
            set { highlighted = value; }
        }

        private Boolean pressed;
        protected ToolTip ToolTipHelper;      
        public bool Pressed
        {
            get { return pressed; }
            set { pressed = value; }
        }
        /// <summary>
        /// Hides SkinnedControl.ToolTipText with new, so it takes effect only through a
        /// ButtonBase-typed reference. Assigning through a SkinnedControl reference stores the text
        /// without touching the ToolTip.
        /// </summary>
        public new String ToolTipText 
        {
            get { return ToolTipValue; }
            set { 
                ToolTipValue = value;
                // RemoveAll drops the previous binding first, so clearing the text leaves no stale
                // tip behind.
                ToolTipHelper.RemoveAll();
                // Null or empty text deactivates the ToolTip; any other text is bound to this
                // control and shown on hover.
                if (string.IsNullOrEmpty(ToolTipValue))
                {
                    ToolTipHelper.Active = false;
                }
                else
                {
                    ToolTipHelper.SetToolTip(this, ToolTipValue);                    
                    ToolTipHelper.Active = true;
                }
            }
        }

        private System.Windows.Forms.BorderStyle borderStyle = System.Windows.Forms.BorderStyle.None;
        public virtual System.Windows.Forms.BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                // Undefined enum values are rejected, but only when they differ from the current
                // value. The setter does not repaint, so a change shows at the next paint.
                if (borderStyle != value)
                {
                    if (!System.Enum.IsDefined(typeof(System.Windows.Forms.BorderStyle), value))
                        throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(System.Windows.Forms.BorderStyle));
                    borderStyle = value;
                    
                }
                    
            }
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // DrawBackground draws at Bounds, in the host form's coordinates as OnPaint does, so
            // the control's own Graphics is moved to match.
            pevent.Graphics.TranslateTransform(-Left, -Top);
            DrawBackground(pevent.Graphics);
            pevent.Graphics.TranslateTransform(Left, Top);
        }

        /// <summary>
        /// An enabled control uses the first available visual in the order pressed, highlighted,
        /// focused, normal, each only if its visual exists. For example, a pressed button with no
        /// PressedStyle falls through to the next state whose flag is set. The image is stretched
        /// over Bounds, so the Graphics must use parent coordinates.
        /// </summary>
        protected virtual void DrawBackground(Graphics g)
        {
            Image m_Background = null;

            if (Enabled)
            {
                if (Pressed && PressedStyle != null)
                {
                    m_Background = PressedStyle.Background;
                }
                else if (Highlighted && HighlightedStyle != null)
                {
                    m_Background = HighlightedStyle.Background;
                }
                else if (Focused && FocusedStyle != null)
                {
                    m_Background = FocusedStyle.Background;
                }
                else if (NormalStyle != null)
                {
                    m_Background = NormalStyle.Background;
                }

                if (m_Background != null)
                {
                    g.DrawImage(m_Background, Bounds);
                }
            }
            else
            {
                if (DisabledStyle != null)
                {
                    m_Background = DisabledStyle.Background;
                    if (m_Background != null)
                    {
                        g.DrawImage(m_Background, Bounds);
                    }
                }
                else if ((m_Background = NormalStyle.Background) != null)
                {
                    ControlPaint.DrawImageDisabled(g, m_Background, Bounds.X, Bounds.Y, BackColor);
                }
            }
        }
    }
}
