using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConnectionParameters
{
	/// <summary>
	/// One set of 3G (R99) quality of service values: traffic class, delivery order, SDU sizes and
	/// error ratios, delays and bit rates. R99QosParameters holds two of them (requested and
	/// minimum) and fills the lists; the controls are exposed so that it reads and sets them.
	/// </summary>
	public class R99QosPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised when the traffic class choice changes.
		/// </summary>
		public event EventHandler TrafficClassChanged;

		public R99QosPanel()
		{
			InitializeComponent();
		}

		private void OnTrafficClassSelectedIndexChanged(object sender, EventArgs e)
		{
			if (TrafficClassChanged != null)
			{
				TrafficClassChanged(this, e);
			}
		}

		#region Public Properties
		[ReadOnly(true)]
		public ComboBox ComboBoxTrafficClass {
			get {
				return comboBoxTrafficClass;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxDeliveryOrder {
			get {
				return comboBoxDeliveryOrder;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxDeliveryofErr {
			get {
				return comboBoxDeliveryofErr;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxMaxSDUSize {
			get {
				return textBoxMaxSDUSize;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxSDUErrorRatio {
			get {
				return comboBoxSDUErrorRatio;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxResidualBER {
			get {
				return comboBoxResidualBER;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxTrafficHandlingPriority {
			get {
				return comboBoxTrafficHandlingPriority;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxTransferDelay {
			get {
				return textBoxTransferDelay;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxMaxUpload {
			get {
				return textBoxMaxUpload;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxMaxDownload {
			get {
				return textBoxMaxDownload;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxGuaranteedBitRateUpload {
			get {
				return textBoxGuaranteedBitRateUpload;
			}
		}

		[ReadOnly(true)]
		public TextBox TextBoxGuaranteedBitRateDownload {
			get {
				return textBoxGuaranteedBitRateDownload;
			}
		}

		#endregion

		#region Component Designer generated code
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent() {
			this.labelTrafficClass = new System.Windows.Forms.Label();
			this.comboBoxTrafficClass = new System.Windows.Forms.ComboBox();
			this.labelDeliveryOrder = new System.Windows.Forms.Label();
			this.comboBoxDeliveryOrder = new System.Windows.Forms.ComboBox();
			this.labelDeliveryofErr = new System.Windows.Forms.Label();
			this.comboBoxDeliveryofErr = new System.Windows.Forms.ComboBox();
			this.labelMaxSDUSize = new System.Windows.Forms.Label();
			this.textBoxMaxSDUSize = new System.Windows.Forms.TextBox();
			this.labelSDUErrorRatio = new System.Windows.Forms.Label();
			this.comboBoxSDUErrorRatio = new System.Windows.Forms.ComboBox();
			this.labelResidualBER = new System.Windows.Forms.Label();
			this.comboBoxResidualBER = new System.Windows.Forms.ComboBox();
			this.labelTrafficHandlingPriority = new System.Windows.Forms.Label();
			this.comboBoxTrafficHandlingPriority = new System.Windows.Forms.ComboBox();
			this.labelTransferDelay = new System.Windows.Forms.Label();
			this.textBoxTransferDelay = new System.Windows.Forms.TextBox();
			this.labelMaxUpload = new System.Windows.Forms.Label();
			this.textBoxMaxUpload = new System.Windows.Forms.TextBox();
			this.labelMaxDownload = new System.Windows.Forms.Label();
			this.textBoxMaxDownload = new System.Windows.Forms.TextBox();
			this.labelGuaranteedBitRateUpload = new System.Windows.Forms.Label();
			this.textBoxGuaranteedBitRateUpload = new System.Windows.Forms.TextBox();
			this.labelGuaranteedBitRateDownload = new System.Windows.Forms.Label();
			this.textBoxGuaranteedBitRateDownload = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// labelTrafficClass
			//
			this.labelTrafficClass.AutoSize = true;
			this.labelTrafficClass.Location = new System.Drawing.Point(4, 8);
			this.labelTrafficClass.Name = "labelTrafficClass";
			this.labelTrafficClass.TabIndex = 0;
			this.labelTrafficClass.Text = "_LB_QOS_TRAFFIC_CLASS";
			//
			// comboBoxTrafficClass
			//
			this.comboBoxTrafficClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTrafficClass.Location = new System.Drawing.Point(154, 5);
			this.comboBoxTrafficClass.Name = "comboBoxTrafficClass";
			this.comboBoxTrafficClass.Size = new System.Drawing.Size(135, 21);
			this.comboBoxTrafficClass.TabIndex = 1;
			this.comboBoxTrafficClass.SelectedIndexChanged += new System.EventHandler(this.OnTrafficClassSelectedIndexChanged);
			//
			// labelDeliveryOrder
			//
			this.labelDeliveryOrder.AutoSize = true;
			this.labelDeliveryOrder.Location = new System.Drawing.Point(4, 32);
			this.labelDeliveryOrder.Name = "labelDeliveryOrder";
			this.labelDeliveryOrder.TabIndex = 2;
			this.labelDeliveryOrder.Text = "_LB_QOS_DELIVERY_ORDER";
			//
			// comboBoxDeliveryOrder
			//
			this.comboBoxDeliveryOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDeliveryOrder.Location = new System.Drawing.Point(154, 29);
			this.comboBoxDeliveryOrder.Name = "comboBoxDeliveryOrder";
			this.comboBoxDeliveryOrder.Size = new System.Drawing.Size(135, 21);
			this.comboBoxDeliveryOrder.TabIndex = 3;
			//
			// labelDeliveryofErr
			//
			this.labelDeliveryofErr.AutoSize = true;
			this.labelDeliveryofErr.Location = new System.Drawing.Point(4, 56);
			this.labelDeliveryofErr.Name = "labelDeliveryofErr";
			this.labelDeliveryofErr.TabIndex = 4;
			this.labelDeliveryofErr.Text = "_LB_QOS_DELIVERY_ERR_SDU";
			//
			// comboBoxDeliveryofErr
			//
			this.comboBoxDeliveryofErr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDeliveryofErr.Location = new System.Drawing.Point(154, 53);
			this.comboBoxDeliveryofErr.Name = "comboBoxDeliveryofErr";
			this.comboBoxDeliveryofErr.Size = new System.Drawing.Size(135, 21);
			this.comboBoxDeliveryofErr.TabIndex = 5;
			//
			// labelMaxSDUSize
			//
			this.labelMaxSDUSize.AutoSize = true;
			this.labelMaxSDUSize.Location = new System.Drawing.Point(4, 80);
			this.labelMaxSDUSize.Name = "labelMaxSDUSize";
			this.labelMaxSDUSize.TabIndex = 6;
			this.labelMaxSDUSize.Text = "_LB_QOS_MAX_SDU_SIZE";
			//
			// textBoxMaxSDUSize
			//
			this.textBoxMaxSDUSize.Location = new System.Drawing.Point(154, 77);
			this.textBoxMaxSDUSize.Name = "textBoxMaxSDUSize";
			this.textBoxMaxSDUSize.Size = new System.Drawing.Size(135, 21);
			this.textBoxMaxSDUSize.TabIndex = 7;
			//
			// labelSDUErrorRatio
			//
			this.labelSDUErrorRatio.AutoSize = true;
			this.labelSDUErrorRatio.Location = new System.Drawing.Point(4, 104);
			this.labelSDUErrorRatio.Name = "labelSDUErrorRatio";
			this.labelSDUErrorRatio.TabIndex = 8;
			this.labelSDUErrorRatio.Text = "_LB_QOS_SDU_ERROR_RATIO";
			//
			// comboBoxSDUErrorRatio
			//
			this.comboBoxSDUErrorRatio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSDUErrorRatio.Location = new System.Drawing.Point(154, 101);
			this.comboBoxSDUErrorRatio.Name = "comboBoxSDUErrorRatio";
			this.comboBoxSDUErrorRatio.Size = new System.Drawing.Size(135, 21);
			this.comboBoxSDUErrorRatio.TabIndex = 9;
			//
			// labelResidualBER
			//
			this.labelResidualBER.AutoSize = true;
			this.labelResidualBER.Location = new System.Drawing.Point(4, 128);
			this.labelResidualBER.Name = "labelResidualBER";
			this.labelResidualBER.TabIndex = 10;
			this.labelResidualBER.Text = "_LB_QOS_RESIDUAL_BER";
			//
			// comboBoxResidualBER
			//
			this.comboBoxResidualBER.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxResidualBER.Location = new System.Drawing.Point(154, 125);
			this.comboBoxResidualBER.Name = "comboBoxResidualBER";
			this.comboBoxResidualBER.Size = new System.Drawing.Size(135, 21);
			this.comboBoxResidualBER.TabIndex = 11;
			//
			// labelTrafficHandlingPriority
			//
			this.labelTrafficHandlingPriority.AutoSize = true;
			this.labelTrafficHandlingPriority.Location = new System.Drawing.Point(299, 8);
			this.labelTrafficHandlingPriority.Name = "labelTrafficHandlingPriority";
			this.labelTrafficHandlingPriority.TabIndex = 12;
			this.labelTrafficHandlingPriority.Text = "_LB_QOS_TRAFFIC_HANDLING";
			//
			// comboBoxTrafficHandlingPriority
			//
			this.comboBoxTrafficHandlingPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTrafficHandlingPriority.Location = new System.Drawing.Point(449, 5);
			this.comboBoxTrafficHandlingPriority.Name = "comboBoxTrafficHandlingPriority";
			this.comboBoxTrafficHandlingPriority.Size = new System.Drawing.Size(135, 21);
			this.comboBoxTrafficHandlingPriority.TabIndex = 13;
			//
			// labelTransferDelay
			//
			this.labelTransferDelay.AutoSize = true;
			this.labelTransferDelay.Location = new System.Drawing.Point(299, 32);
			this.labelTransferDelay.Name = "labelTransferDelay";
			this.labelTransferDelay.TabIndex = 14;
			this.labelTransferDelay.Text = "_LB_QOS_TRANSFER_DELAY";
			//
			// textBoxTransferDelay
			//
			this.textBoxTransferDelay.Location = new System.Drawing.Point(449, 29);
			this.textBoxTransferDelay.Name = "textBoxTransferDelay";
			this.textBoxTransferDelay.Size = new System.Drawing.Size(135, 21);
			this.textBoxTransferDelay.TabIndex = 15;
			//
			// labelMaxUpload
			//
			this.labelMaxUpload.AutoSize = true;
			this.labelMaxUpload.Location = new System.Drawing.Point(299, 56);
			this.labelMaxUpload.Name = "labelMaxUpload";
			this.labelMaxUpload.TabIndex = 16;
			this.labelMaxUpload.Text = "_LB_QOS_MAX_UPLOAD";
			//
			// textBoxMaxUpload
			//
			this.textBoxMaxUpload.Location = new System.Drawing.Point(449, 53);
			this.textBoxMaxUpload.Name = "textBoxMaxUpload";
			this.textBoxMaxUpload.Size = new System.Drawing.Size(135, 21);
			this.textBoxMaxUpload.TabIndex = 17;
			//
			// labelMaxDownload
			//
			this.labelMaxDownload.AutoSize = true;
			this.labelMaxDownload.Location = new System.Drawing.Point(299, 80);
			this.labelMaxDownload.Name = "labelMaxDownload";
			this.labelMaxDownload.TabIndex = 18;
			this.labelMaxDownload.Text = "_LB_QOS_MAX_DOWNLOAD";
			//
			// textBoxMaxDownload
			//
			this.textBoxMaxDownload.Location = new System.Drawing.Point(449, 77);
			this.textBoxMaxDownload.Name = "textBoxMaxDownload";
			this.textBoxMaxDownload.Size = new System.Drawing.Size(135, 21);
			this.textBoxMaxDownload.TabIndex = 19;
			//
			// labelGuaranteedBitRateUpload
			//
			this.labelGuaranteedBitRateUpload.AutoSize = true;
			this.labelGuaranteedBitRateUpload.Location = new System.Drawing.Point(299, 104);
			this.labelGuaranteedBitRateUpload.Name = "labelGuaranteedBitRateUpload";
			this.labelGuaranteedBitRateUpload.TabIndex = 20;
			this.labelGuaranteedBitRateUpload.Text = "_LB_QOS_GUARANTEED_UPLOAD";
			//
			// textBoxGuaranteedBitRateUpload
			//
			this.textBoxGuaranteedBitRateUpload.Location = new System.Drawing.Point(449, 101);
			this.textBoxGuaranteedBitRateUpload.Name = "textBoxGuaranteedBitRateUpload";
			this.textBoxGuaranteedBitRateUpload.Size = new System.Drawing.Size(135, 21);
			this.textBoxGuaranteedBitRateUpload.TabIndex = 21;
			//
			// labelGuaranteedBitRateDownload
			//
			this.labelGuaranteedBitRateDownload.AutoSize = true;
			this.labelGuaranteedBitRateDownload.Location = new System.Drawing.Point(299, 128);
			this.labelGuaranteedBitRateDownload.Name = "labelGuaranteedBitRateDownload";
			this.labelGuaranteedBitRateDownload.TabIndex = 22;
			this.labelGuaranteedBitRateDownload.Text = "_LB_QOS_GUARANTEED_DOWNLOAD";
			//
			// textBoxGuaranteedBitRateDownload
			//
			this.textBoxGuaranteedBitRateDownload.Location = new System.Drawing.Point(449, 125);
			this.textBoxGuaranteedBitRateDownload.Name = "textBoxGuaranteedBitRateDownload";
			this.textBoxGuaranteedBitRateDownload.Size = new System.Drawing.Size(135, 21);
			this.textBoxGuaranteedBitRateDownload.TabIndex = 23;
			//
			// R99QosPanel
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelTrafficClass);
			this.Controls.Add(this.comboBoxTrafficClass);
			this.Controls.Add(this.labelDeliveryOrder);
			this.Controls.Add(this.comboBoxDeliveryOrder);
			this.Controls.Add(this.labelDeliveryofErr);
			this.Controls.Add(this.comboBoxDeliveryofErr);
			this.Controls.Add(this.labelMaxSDUSize);
			this.Controls.Add(this.textBoxMaxSDUSize);
			this.Controls.Add(this.labelSDUErrorRatio);
			this.Controls.Add(this.comboBoxSDUErrorRatio);
			this.Controls.Add(this.labelResidualBER);
			this.Controls.Add(this.comboBoxResidualBER);
			this.Controls.Add(this.labelTrafficHandlingPriority);
			this.Controls.Add(this.comboBoxTrafficHandlingPriority);
			this.Controls.Add(this.labelTransferDelay);
			this.Controls.Add(this.textBoxTransferDelay);
			this.Controls.Add(this.labelMaxUpload);
			this.Controls.Add(this.textBoxMaxUpload);
			this.Controls.Add(this.labelMaxDownload);
			this.Controls.Add(this.textBoxMaxDownload);
			this.Controls.Add(this.labelGuaranteedBitRateUpload);
			this.Controls.Add(this.textBoxGuaranteedBitRateUpload);
			this.Controls.Add(this.labelGuaranteedBitRateDownload);
			this.Controls.Add(this.textBoxGuaranteedBitRateDownload);
			this.Name = "R99QosPanel";
			this.Size = new System.Drawing.Size(590, 150);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// private data
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelTrafficClass;
		private System.Windows.Forms.ComboBox comboBoxTrafficClass;
		private System.Windows.Forms.Label labelDeliveryOrder;
		private System.Windows.Forms.ComboBox comboBoxDeliveryOrder;
		private System.Windows.Forms.Label labelDeliveryofErr;
		private System.Windows.Forms.ComboBox comboBoxDeliveryofErr;
		private System.Windows.Forms.Label labelMaxSDUSize;
		private System.Windows.Forms.TextBox textBoxMaxSDUSize;
		private System.Windows.Forms.Label labelSDUErrorRatio;
		private System.Windows.Forms.ComboBox comboBoxSDUErrorRatio;
		private System.Windows.Forms.Label labelResidualBER;
		private System.Windows.Forms.ComboBox comboBoxResidualBER;
		private System.Windows.Forms.Label labelTrafficHandlingPriority;
		private System.Windows.Forms.ComboBox comboBoxTrafficHandlingPriority;
		private System.Windows.Forms.Label labelTransferDelay;
		private System.Windows.Forms.TextBox textBoxTransferDelay;
		private System.Windows.Forms.Label labelMaxUpload;
		private System.Windows.Forms.TextBox textBoxMaxUpload;
		private System.Windows.Forms.Label labelMaxDownload;
		private System.Windows.Forms.TextBox textBoxMaxDownload;
		private System.Windows.Forms.Label labelGuaranteedBitRateUpload;
		private System.Windows.Forms.TextBox textBoxGuaranteedBitRateUpload;
		private System.Windows.Forms.Label labelGuaranteedBitRateDownload;
		private System.Windows.Forms.TextBox textBoxGuaranteedBitRateDownload;
	}
}
