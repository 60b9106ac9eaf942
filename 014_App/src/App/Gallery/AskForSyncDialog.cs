/*
 * Modal sync prompt. The caller sets AlertText, shows the form and, once it closes, reads
 * DialogResult and AlwaysAsk. DialogResult is OK for Now and Cancel for Later, and AlwaysAsk holds
 * the checkbox state taken when either button was clicked. OnLoaded widens the form when the
 * checkbox crowds the Now button, then fits the form's height to the message.
 */
namespace App.Gallery
{
    using System;
    using System.Windows;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class AskForSyncDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button f_Later;
        private System.Windows.Forms.Button f_Now;
        private System.Windows.Forms.CheckBox f_AlwaysAskCheck;
        private System.Windows.Forms.Label f_Text;
		private bool _AlwaysAsk;

		public string AlertText
		{
			set
			{
				f_Text.Text = value;
			}
		}

		public bool AlwaysAsk
		{
			get
			{
				return _AlwaysAsk;
			}
		}

        public AskForSyncDialog()
        {
            InitializeComponent();
            App.Localization.ControlLocalizer.Localize(App.Logging.Localizer2.Localizer, this);
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // A negative gap means the checkbox's right edge comes within 20 px of the Now button,
            // and the form grows by the shortfall. For example, Now.Left 156 and a checkbox Right
            // of 150 give -14, so Width grows by 14.
            int
                nDeltaX = f_Now.Left - f_AlwaysAskCheck.Right - 20;
            if (nDeltaX < 0)
                this.Width -= nDeltaX;

            // ----------
            int
                nDeltaY = f_Text.Height;

            // The label's width is capped at the form width minus its left margin on both sides,
            // so AutoSize wraps the text. The form height then changes by exactly the label's
            // height change.
            f_Text.MaximumSize = new Size(this.Width - f_Text.Left * 2, 1000);

            f_Text.AutoSize = true;

            nDeltaY -= f_Text.Height;
            this.Height -= nDeltaY;

            // --------------
            this.BringToFront();
        }

        private void OnLater(object sender, EventArgs e)
        {
			// The checkbox is read before DialogResult is set, because setting DialogResult closes
			// a modal form.
			_AlwaysAsk = f_AlwaysAskCheck.Checked;
            this.DialogResult = DialogResult.Cancel;
        }
        private void OnNow(object sender, EventArgs e)
        {
			_AlwaysAsk = f_AlwaysAskCheck.Checked;
			this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.f_Later = new System.Windows.Forms.Button();
            this.f_Now = new System.Windows.Forms.Button();
            this.f_AlwaysAskCheck = new System.Windows.Forms.CheckBox();
            this.f_Text = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // f_Later
            // 
            this.f_Later.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.f_Later.Location = new System.Drawing.Point(278, 107);
            this.f_Later.Name = "f_Later";
            this.f_Later.Size = new System.Drawing.Size(112, 23);
            this.f_Later.TabIndex = 1;
            this.f_Later.Text = "_LB_SYNC_LATER";
            this.f_Later.UseVisualStyleBackColor = true;
            this.f_Later.Click += new System.EventHandler(this.OnLater);
            // 
            // f_Now
            // 
            this.f_Now.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.f_Now.AutoSize = true;
            this.f_Now.Location = new System.Drawing.Point(156, 107);
            this.f_Now.Name = "f_Now";
            this.f_Now.Size = new System.Drawing.Size(104, 23);
            this.f_Now.TabIndex = 2;
            this.f_Now.Text = "_LB_SYNC_NOW";
            this.f_Now.UseVisualStyleBackColor = true;
            this.f_Now.Click += new System.EventHandler(this.OnNow);
            // 
            // f_AlwaysAskCheck
            // 
            this.f_AlwaysAskCheck.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.f_AlwaysAskCheck.AutoSize = true;
            this.f_AlwaysAskCheck.Checked = true;
            this.f_AlwaysAskCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.f_AlwaysAskCheck.Location = new System.Drawing.Point(12, 111);
            this.f_AlwaysAskCheck.Name = "f_AlwaysAskCheck";
            this.f_AlwaysAskCheck.Size = new System.Drawing.Size(123, 17);
            this.f_AlwaysAskCheck.TabIndex = 3;
            this.f_AlwaysAskCheck.Text = "_LB_ALWAYS_ASK";
            this.f_AlwaysAskCheck.UseVisualStyleBackColor = true;
            // 
            // f_Text
            // 
            this.f_Text.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.f_Text.Location = new System.Drawing.Point(12, 9);
            this.f_Text.Name = "f_Text";
            this.f_Text.Size = new System.Drawing.Size(378, 83);
            this.f_Text.TabIndex = 4;
            // 
            // AskForSyncDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 136);
            this.Controls.Add(this.f_Text);
            this.Controls.Add(this.f_AlwaysAskCheck);
            this.Controls.Add(this.f_Now);
            this.Controls.Add(this.f_Later);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskForSync";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_SYNCALERT";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
