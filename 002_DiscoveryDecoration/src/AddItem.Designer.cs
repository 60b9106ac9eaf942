using System;

namespace DiscoveryDecoration
{
    partial class AddItem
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
            this.f_cbDevicePathPatterns = new System.Windows.Forms.ComboBox();
            this.f_cbDeviceNamePattern = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // f_btOK
            // 
            this.f_btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.f_btOK.Location = new System.Drawing.Point(328, 80);
            this.f_btOK.Name = "f_btOK";
            this.f_btOK.Size = new System.Drawing.Size(75, 23);
            this.f_btOK.TabIndex = 4;
            this.f_btOK.Text = "OK";
            this.f_btOK.UseVisualStyleBackColor = true;
            this.f_btOK.Click += new System.EventHandler(this.f_btOK_Click);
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
            // f_cbDevicePathPatterns
            // 
            this.f_cbDevicePathPatterns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.f_cbDevicePathPatterns.Location = new System.Drawing.Point(108, 13);
            this.f_cbDevicePathPatterns.MaxLength = 260;
            this.f_cbDevicePathPatterns.Name = "f_cbDevicePathPatterns";
            this.f_cbDevicePathPatterns.Size = new System.Drawing.Size(376, 21);
            this.f_cbDevicePathPatterns.TabIndex = 2;
            this.f_cbDevicePathPatterns.SelectedIndexChanged += new System.EventHandler(this.f_cbDevicePathPatterns_SelectedIndexChanged);
            this.f_cbDevicePathPatterns.TextUpdate += new System.EventHandler(this.f_cbUpdateBtOk_TextUpdate);
            // 
            // f_cbDeviceNamePattern
            // 
            this.f_cbDeviceNamePattern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.f_cbDeviceNamePattern.Items.AddRange(new object[] {
            "abc",
            "def",
            "ghi"});
            this.f_cbDeviceNamePattern.Location = new System.Drawing.Point(108, 46);
            this.f_cbDeviceNamePattern.MaxLength = 260;
            this.f_cbDeviceNamePattern.Name = "f_cbDeviceNamePattern";
            this.f_cbDeviceNamePattern.Size = new System.Drawing.Size(376, 21);
            this.f_cbDeviceNamePattern.TabIndex = 3;
            this.f_cbDeviceNamePattern.SelectedIndexChanged += new System.EventHandler(this.f_cbDeviceNamePattern_SelectedIndexChanged);
            this.f_cbDeviceNamePattern.TextUpdate += new System.EventHandler(this.f_cbUpdateNameBtOk_TextUpdate);
            // 
            // AddItem
            // 
            this.AcceptButton = this.f_btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.f_btCancel;
            this.ClientSize = new System.Drawing.Size(496, 115);
            this.ControlBox = false;
            this.Controls.Add(this.f_cbDeviceNamePattern);
            this.Controls.Add(this.f_cbDevicePathPatterns);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.f_btCancel);
            this.Controls.Add(this.f_btOK);
            this.Name = "AddItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Patterns editor";
            this.Load += new System.EventHandler(this.AddItem_Load);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button f_btOK;
        private System.Windows.Forms.Button f_btCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox f_cbDevicePathPatterns;
        private System.Windows.Forms.ComboBox f_cbDeviceNamePattern;
    }
}
