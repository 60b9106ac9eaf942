using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
    /// <summary>
    /// Mini class managing an UserControl with a line, and a text. Useful for displaying horizontal blocks.
    /// </summary>
    public class EasyLine : System.Windows.Forms.UserControl
    {
        
        // The line position attribute
        private VerticalAlignment m_position = VerticalAlignment.Middle;
        
        private string m_szText;
		private int m_gap;
        private System.ComponentModel.IContainer components;

        public EasyLine()
        {
            InitializeComponent();
            m_szText = "";
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (this.Visible)
                PaintLine(e.Graphics);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.Visible)
            {
                this.Height = this.Font.Height + 2;
                this.Invalidate();
            }
        }

        private void PaintLine(Graphics g)
        {
            if (!this.Visible || g == null)
                return;

            int lineY;
            switch (m_position)
            {
                case VerticalAlignment.Top:
                    lineY = 0;
                    break;
                case VerticalAlignment.Middle:
                    lineY = Convert.ToInt32(this.Size.Height / 2);
                    break;
                case VerticalAlignment.Bottom:
                    lineY = this.Size.Height - 2;
                    break;
                default:
                    lineY = 0;
                    break;
            }

            int textWidth = 0;
            bool drawLine = true;
            if (m_szText != "")
            {
                SizeF fullSize = g.MeasureString(m_szText, this.Font);
                SizeF fitSize = g.MeasureString(m_szText, this.Font, this.Width - TitleLeftSpace * 2, StringFormat.GenericDefault);
                if (fitSize.Width < fullSize.Width)
                    drawLine = false;
                textWidth = (int)fitSize.Width;
                g.DrawString(m_szText, this.Font, new SolidBrush(this.ForeColor), 0f, 1f);
            }

            if (drawLine)
            {
                g.DrawLine(new Pen(Color.White, 1f), new Point(textWidth + 2, lineY + 1), new Point(this.Width, lineY + 1));
                g.DrawLine(new Pen(Color.DimGray, 1f), new Point(textWidth + 2, lineY), new Point(this.Width, lineY));
            }
        }

        [Description("The vertical alignement of the line within the space of the control")]
        [DefaultValue(VerticalAlignment.Middle)]
        [Category("Appearance")]
        public VerticalAlignment LineVerticalAlign
        {
            get { return m_position; }
            set
            {
                m_position = value;
                this.Invalidate();
            }
        }

        [Description("The caption text displayed before the line")]
        [Category("Appearance")]
        public string Caption
        {
            get { return m_szText; }
            set
            {
                m_szText = value;
                this.Invalidate();
            }
        }

        public override string Text
        {
            get { return Caption; }
            set { Caption = value; }
        }

        [Category("Appearance")]
        [Description("The distance in pixels between text and line")]
        public int TitleLeftSpace
        {
            get { return m_gap; }
            set { m_gap = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EasyLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EasyLine";
            this.Size = new System.Drawing.Size(356, 80);
            this.ResumeLayout(false);
        }

	} // class

	// VerticalAlignment stands in SettingsTypes.cs (the same values).

} // namespace
