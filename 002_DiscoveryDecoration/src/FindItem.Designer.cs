using System;

namespace DiscoveryDecoration
{
    partial class FindItem
    {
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
            this.f_btOK = new System.Windows.Forms.Button();
            this.f_btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.f_tbDevicePath = new System.Windows.Forms.TextBox();
            this.f_tbDeviceName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // f_btOK
            // 
            this.f_btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.f_btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.f_btOK.Location = new System.Drawing.Point(328, 80);
            this.f_btOK.Name = "f_btOK";
            this.f_btOK.Size = new System.Drawing.Size(75, 23);
            this.f_btOK.TabIndex = 4;
            this.f_btOK.Text = "OK";
            this.f_btOK.UseVisualStyleBackColor = true;
            // 
            // f_btCancel
            // 
            this.f_btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.f_btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.f_btCancel.Location = new System.Drawing.Point(409, 80);
            this.f_btCancel.Name = "f_btCancel";
            this.f_btCancel.Size = new System.Drawing.Size(75, 23);
            this.f_btCancel.TabIndex = 5;
            this.f_btCancel.Text = "Cancel";
            this.f_btCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Device path";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Device name";
            // 
            // f_tbDevicePath
            // 
            this.f_tbDevicePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.f_tbDevicePath.Location = new System.Drawing.Point(108, 13);
            this.f_tbDevicePath.Name = "f_tbDevicePath";
            this.f_tbDevicePath.Size = new System.Drawing.Size(376, 20);
            this.f_tbDevicePath.TabIndex = 2;
            // 
            // f_tbDeviceName
            // 
            this.f_tbDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.f_tbDeviceName.Location = new System.Drawing.Point(108, 46);
            this.f_tbDeviceName.Name = "f_tbDeviceName";
            this.f_tbDeviceName.Size = new System.Drawing.Size(376, 20);
            this.f_tbDeviceName.TabIndex = 3;
            // 
            // FindItem
            // 
            this.AcceptButton = this.f_btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.f_btCancel;
            this.ClientSize = new System.Drawing.Size(496, 115);
            this.ControlBox = false;
            this.Controls.Add(this.f_tbDeviceName);
            this.Controls.Add(this.f_tbDevicePath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.f_btCancel);
            this.Controls.Add(this.f_btOK);
            this.Name = "FindItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button f_btOK;
        private System.Windows.Forms.Button f_btCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox f_tbDevicePath;
        private System.Windows.Forms.TextBox f_tbDeviceName;
    }
}
