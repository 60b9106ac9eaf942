using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
	/// <summary>
	/// Extended parameters of a dial-up profile, the last tab of the connection parameters page:
	/// the compressions that the dial-up link negotiates.
	/// </summary>
	public class ExtendedParametersPanel : System.Windows.Forms.UserControl
	{
		private EasyLine easyLine1;
		private PictureBox pictureBoxCompression;
		private CheckBox checkBoxIPHeaderCompression;
		private CheckBox checkBoxSoftwareCompression;

		public ExtendedParametersPanel()
		{
			InitializeComponent();
		}

		public bool IPHeaderCompression
		{
			get { return checkBoxIPHeaderCompression.Checked; }
			set { checkBoxIPHeaderCompression.Checked = value; }
		}

		public bool SoftwareCompression
		{
			get { return checkBoxSoftwareCompression.Checked; }
			set { checkBoxSoftwareCompression.Checked = value; }
		}

		private void InitializeComponent()
		{
			this.easyLine1 = new EasyLine();
			this.pictureBoxCompression = new PictureBox();
			this.checkBoxIPHeaderCompression = new CheckBox();
			this.checkBoxSoftwareCompression = new CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompression)).BeginInit();
			this.SuspendLayout();
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_EXTENDED_PARAMETERS";
			this.easyLine1.Location = new Point(0, 3);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new Size(560, 15);
			this.easyLine1.TabIndex = 0;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// pictureBoxCompression
			// 
			this.pictureBoxCompression.Location = new Point(14, 24);
			this.pictureBoxCompression.Name = "pictureBoxCompression";
			this.pictureBoxCompression.Size = new Size(39, 40);
			this.pictureBoxCompression.TabStop = false;
			// 
			// checkBoxIPHeaderCompression
			// 
			this.checkBoxIPHeaderCompression.AutoSize = true;
			this.checkBoxIPHeaderCompression.Location = new Point(66, 27);
			this.checkBoxIPHeaderCompression.Name = "checkBoxIPHeaderCompression";
			this.checkBoxIPHeaderCompression.TabIndex = 1;
			this.checkBoxIPHeaderCompression.Text = "_LB_IP_HEADER_COMPRESSION";
			this.checkBoxIPHeaderCompression.UseVisualStyleBackColor = true;
			// 
			// checkBoxSoftwareCompression
			// 
			this.checkBoxSoftwareCompression.AutoSize = true;
			this.checkBoxSoftwareCompression.Location = new Point(66, 50);
			this.checkBoxSoftwareCompression.Name = "checkBoxSoftwareCompression";
			this.checkBoxSoftwareCompression.TabIndex = 2;
			this.checkBoxSoftwareCompression.Text = "_LB_SOFTWARE_COMPRESSION";
			this.checkBoxSoftwareCompression.UseVisualStyleBackColor = true;
			// 
			// E
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.easyLine1);
			this.Controls.Add(this.pictureBoxCompression);
			this.Controls.Add(this.checkBoxIPHeaderCompression);
			this.Controls.Add(this.checkBoxSoftwareCompression);
			this.Name = "E";
			this.Size = new Size(560, 344);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompression)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
