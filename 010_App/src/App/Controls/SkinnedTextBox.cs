/*
 * Shows text on a skinned background without taking focus. OnPaint draws the background through
 * ButtonBase.DrawBackground, then an optional one-pixel border, then the text inside the border
 * and the parsed paddings, coloured from the state visuals. Alignment, LineAlignment and Multiline
 * write straight into the shared TextFormat that SkinnedControl filled from the ALIGN switch.
 * ClearText and AppendText change Text, whose TextChanged event makes SkinnedControl redraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    public class SkinnedTextBox : ButtonBase
    {
        #region SkinnedTextBox构造函数

        public SkinnedTextBox(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
            : base(iFile, iData, iForm)
        {
            SetStyle(ControlStyles.Selectable, false);
            maxLength = 0;
            // The field is set directly, not through Multiline, so NoWrap stays unset and a new
            // box still wraps text until Multiline is assigned.
            multiline = false;
        }

        #endregion

        #region SkinnedTextBox方法

        public void ClearText()
        {
            Text = "";
        }

        public void AppendText(string text)
        {
            Text += text;
        }

        #endregion

        #region SkinnedTextBox属性

        private int maxLength;
        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                // Negative lengths are rejected; 0, the initial value, is accepted.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                maxLength = value;
            }
        }

        private Boolean multiline;
        public Boolean Multiline
        {
            get { return multiline; }
            set
            {
                multiline = value;
                if (multiline)
                {
                    // Clears only the NoWrap bit and leaves any other format flags as they were.
                    TextFormat.FormatFlags &= (~StringFormatFlags.NoWrap);
                }
                else
                {
                    TextFormat.FormatFlags = TextFormat.FormatFlags | StringFormatFlags.NoWrap;
                }
            }
        }

        public StringAlignment LineAlignment
        {
            get { return TextFormat.LineAlignment; }
            set { TextFormat.LineAlignment = value; }
        }

        public StringAlignment Alignment
        {
            get { return TextFormat.Alignment; }
            set { TextFormat.Alignment = value; }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs pea)
        {
            Graphics g = pea.Graphics;
            RectangleF rec;
            Pen pen = new Pen(ForeColor);

            DrawBackground(g);

            // Both border styles draw the same flat rectangle in ForeColor and shrink the text
            // area by one pixel on each side.
            switch (BorderStyle)
            {
                case BorderStyle.FixedSingle:
                case BorderStyle.Fixed3D:
                    g.DrawRectangle(pen, Bounds);
                    rec = new RectangleF(Bounds.Left + 1, Bounds.Top + 1, Bounds.Width - 2, Bounds.Height - 2);
                    break;
                default:
                    rec = new RectangleF(Bounds.Left, Bounds.Top, Bounds.Width, Bounds.Height);
                    break;
            }

            if (!string.IsNullOrEmpty(Text) && Data != null)
            {
                // Padding applies inside the border: Bounds (10,10,100,24) with FixedSingle and
                // PaddingLeft 3 give (11,11,98,22), then (14,11,95,22).
                rec = new RectangleF(rec.Left + PaddingLeft, rec.Top + PaddingTop, rec.Width - (PaddingLeft + PaddingRight), rec.Height - (PaddingTop + PaddingBottom));

                SolidBrush fontColorBrush;

                if (Enabled)
                {
                    // Text colour priority is focused, highlighted, normal, then the control's
                    // ForeColor. Unlike the background, Pressed does not affect it. A plain text
                    // box has only NormalStyle, so it uses the normal colour.
                    if (Focused && FocusedStyle != null)
                    {
                        fontColorBrush = new SolidBrush(FocusedStyle.ForeColor);
                    }
                    else if (Highlighted && HighlightedStyle != null)
                    {
                        fontColorBrush = new SolidBrush(HighlightedStyle.ForeColor);
                    }
                    else if (NormalStyle != null)
                    {
                        fontColorBrush = new SolidBrush(NormalStyle.ForeColor);
                    }
                    else
                    {
                        fontColorBrush = new SolidBrush(ForeColor);
                    }
                    g.DrawString(Text, Font, fontColorBrush, rec, TextFormat);
                }
                else
                {
                    if (DisabledStyle != null)
                    {
                        fontColorBrush = new SolidBrush(DisabledStyle.ForeColor);
                        g.DrawString(Text, Font, fontColorBrush, rec, TextFormat);
                    }
                    else
                    {
                        // Without a disabled visual, ControlPaint draws the text greyed relative
                        // to BackColor, which the base constructor set to Transparent.
                        ControlPaint.DrawStringDisabled(g, Text, Font, BackColor, rec, TextFormat);
                    }
                }                
            }
        }

        private System.ComponentModel.IContainer components;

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
