/*
 * Shows the fields of a standard connection profile (name, user name, password, domain, phone
 * number, and analog or digital line) and exposes each field as a property that reads or writes
 * its control. ValidateField marks one field at a time with an ErrorProvider message. The
 * constructor builds the controls and then runs InitLocalization.
 */
namespace ConnectionParameters
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using App.Logging;

	public partial class StandardConnectionParameters : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Identifies the field for ValidateField to mark; only ProfileName and PhoneNumber produce
		/// a message.
		/// </summary>
		public enum ConnectionField
		{
			ProfileName,
			Login,
			PassWord,
			Domain,
			PhoneNumber,
			AnalogicConnection
		}


		#region Standard Properties

		#region ConnectionParametersInformation

		/// <summary>
		/// Clears every error first, so at most one field shows an error after a call; for Login,
		/// PassWord, Domain and AnalogicConnection the call only clears. The caller decides that
		/// the field is invalid, because the method does not check the text itself.
		/// </summary>
		public void ValidateField(ConnectionField ctrl)
		{
			errorProvider1.Clear();
			switch (ctrl)
			{
				case ConnectionField.ProfileName:
					// The translated message has its $LB_SMARTCONNECT$ token replaced by the
					// current name, so a profile named "Office" shows that name inside the
					// message.
					errorProvider1.SetError(this.textBoxConnectionName, Localizer2.Localizer.Translate("ER_INVALID_POOL_NAME").Replace("$LB_SMARTCONNECT$", textBoxConnectionName.Text));
					break;
				case ConnectionField.PhoneNumber:
					errorProvider1.SetError(this.textBoxTelephoneNumber, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
					break;
				case ConnectionField.Login :
				case ConnectionField.PassWord :
				case ConnectionField.Domain:
				case ConnectionField.AnalogicConnection:
					break;
				default :
					break;
			}

		}

		public string ProfileName
		{
			get {return textBoxConnectionName.Text;}
			set {textBoxConnectionName.Text = value;}
		}

		public string Login
		{
			get {return textBoxUserName.Text;}
			set {textBoxUserName.Text = value;}
		}

		public string PassWord
		{
			get {return textBoxPassword.Text;}
			set {textBoxPassword.Text = value;}
		}

		public string Domain
		{
			get {return textBoxDomain.Text;}
			set {textBoxDomain.Text = value;}
		}

		public string PhoneNumber
		{
			get {return textBoxTelephoneNumber.Text;}
			set {textBoxTelephoneNumber.Text = value;}
		}

		/// <summary>
		/// Reads only the analog button, so with neither button checked the property reports false.
		/// </summary>
		public bool AnalogicConnection
		{
			get 
			{
				if (radioButtonAnalog.Checked == true)
					return true;
				return false;

			}
			set 
			{
				// Both buttons are set so that exactly one is checked after any assignment.
				if (value == true)
				{
					radioButtonAnalog.Checked = true;
					radioButtonDigital.Checked = false;
				}
				else
				{
					radioButtonAnalog.Checked = false;
					radioButtonDigital.Checked = true;
				}

			}

		}

		public bool RequestConnectionInformation
		{
			get
			{
				return false;
			}
			set
			{
				checkBoxConnectionInformation.Checked = value;
			}

		}

		#endregion

		#endregion


		public StandardConnectionParameters()
		{
			InitializeComponent();

			InitLocalization();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne pas utiliser un éditeur de code 
		/// pour modifier cette méthode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.radioButtonDigital = new System.Windows.Forms.RadioButton();
			this.radioButtonAnalog = new System.Windows.Forms.RadioButton();
			this.textBoxTelephoneNumber = new System.Windows.Forms.TextBox();
			this.labelTelephoneNumber = new System.Windows.Forms.Label();
			this.pictureBoxDialNumber = new System.Windows.Forms.PictureBox();
			this.checkBoxConnectionInformation = new System.Windows.Forms.CheckBox();
			this.textBoxDomain = new System.Windows.Forms.TextBox();
			this.labelDomain = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.labelUserName = new System.Windows.Forms.Label();
			this.pictureBoxAuthentification = new System.Windows.Forms.PictureBox();
			this.pictureBoxConnection = new System.Windows.Forms.PictureBox();
			this.textBoxConnectionName = new System.Windows.Forms.TextBox();
			this.labelConnectionName = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.easyLine4 = new EasyLine();
			this.easyLine3 = new EasyLine();
			this.easyLine1 = new EasyLine();
			this.easyLine2 = new EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAuthentification)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// radioButtonDigital
			// 
			this.radioButtonDigital.Location = new System.Drawing.Point(229, 317);
			this.radioButtonDigital.Name = "radioButtonDigital";
			this.radioButtonDigital.Size = new System.Drawing.Size(157, 20);
			this.radioButtonDigital.TabIndex = 16;
			this.radioButtonDigital.TabStop = true;
			this.radioButtonDigital.Text = "_LB_DIGITAL";
			this.radioButtonDigital.UseVisualStyleBackColor = true;
			// 
			// radioButtonAnalog
			// 
			this.radioButtonAnalog.Location = new System.Drawing.Point(66, 317);
			this.radioButtonAnalog.Name = "radioButtonAnalog";
			this.radioButtonAnalog.Size = new System.Drawing.Size(157, 20);
			this.radioButtonAnalog.TabIndex = 15;
			this.radioButtonAnalog.TabStop = true;
			this.radioButtonAnalog.Text = "_LB_ANALOG";
			this.radioButtonAnalog.UseVisualStyleBackColor = true;
			// 
			// textBoxTelephoneNumber
			// 
			this.textBoxTelephoneNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTelephoneNumber.Location = new System.Drawing.Point(229, 224);
			this.textBoxTelephoneNumber.Name = "textBoxTelephoneNumber";
			this.textBoxTelephoneNumber.Size = new System.Drawing.Size(311, 20);
			this.textBoxTelephoneNumber.TabIndex = 13;
			// 
			// labelTelephoneNumber
			// 
			this.labelTelephoneNumber.AutoSize = true;
			this.labelTelephoneNumber.Location = new System.Drawing.Point(63, 227);
			this.labelTelephoneNumber.Name = "labelTelephoneNumber";
			this.labelTelephoneNumber.Size = new System.Drawing.Size(150, 13);
			this.labelTelephoneNumber.TabIndex = 12;
			this.labelTelephoneNumber.Text = "_LB_TELEPHONE_NUMBER";
			// 
			// pictureBoxDialNumber
			// 
			this.pictureBoxDialNumber.Location = new System.Drawing.Point(11, 227);
			this.pictureBoxDialNumber.Name = "pictureBoxDialNumber";
			this.pictureBoxDialNumber.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxDialNumber.TabIndex = 59;
			this.pictureBoxDialNumber.TabStop = false;
			// 
			// checkBoxConnectionInformation
			// 
			this.checkBoxConnectionInformation.AutoSize = true;
			this.checkBoxConnectionInformation.Location = new System.Drawing.Point(66, 169);
			this.checkBoxConnectionInformation.Name = "checkBoxConnectionInformation";
			this.checkBoxConnectionInformation.Size = new System.Drawing.Size(261, 17);
			this.checkBoxConnectionInformation.TabIndex = 10;
			this.checkBoxConnectionInformation.Text = "_LB_REQUEST_CONNECTION_INFORMATION";
			this.checkBoxConnectionInformation.UseVisualStyleBackColor = true;
			this.checkBoxConnectionInformation.Visible = false;
			// 
			// textBoxDomain
			// 
			this.textBoxDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxDomain.Location = new System.Drawing.Point(229, 145);
			this.textBoxDomain.Name = "textBoxDomain";
			this.textBoxDomain.Size = new System.Drawing.Size(311, 20);
			this.textBoxDomain.TabIndex = 9;
			// 
			// labelDomain
			// 
			this.labelDomain.AutoSize = true;
			this.labelDomain.Location = new System.Drawing.Point(63, 148);
			this.labelDomain.Name = "labelDomain";
			this.labelDomain.Size = new System.Drawing.Size(111, 13);
			this.labelDomain.TabIndex = 8;
			this.labelDomain.Text = "_LB_USER_DOMAIN";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPassword.Location = new System.Drawing.Point(229, 121);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(311, 20);
			this.textBoxPassword.TabIndex = 7;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(63, 124);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(131, 13);
			this.labelPassword.TabIndex = 6;
			this.labelPassword.Text = "_LB_USER_PASSWORD";
			// 
			// textBoxUserName
			// 
			this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxUserName.Location = new System.Drawing.Point(229, 98);
			this.textBoxUserName.Name = "textBoxUserName";
			this.textBoxUserName.Size = new System.Drawing.Size(311, 20);
			this.textBoxUserName.TabIndex = 5;
			// 
			// labelUserName
			// 
			this.labelUserName.AutoSize = true;
			this.labelUserName.Location = new System.Drawing.Point(63, 101);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(99, 13);
			this.labelUserName.TabIndex = 4;
			this.labelUserName.Text = "_LB_USER_NAME";
			// 
			// pictureBoxAuthentification
			// 
			this.pictureBoxAuthentification.Location = new System.Drawing.Point(11, 101);
			this.pictureBoxAuthentification.Name = "pictureBoxAuthentification";
			this.pictureBoxAuthentification.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxAuthentification.TabIndex = 50;
			this.pictureBoxAuthentification.TabStop = false;
			// 
			// pictureBoxConnection
			// 
			this.pictureBoxConnection.Location = new System.Drawing.Point(11, 23);
			this.pictureBoxConnection.Name = "pictureBoxConnection";
			this.pictureBoxConnection.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxConnection.TabIndex = 69;
			this.pictureBoxConnection.TabStop = false;
			// 
			// textBoxConnectionName
			// 
			this.textBoxConnectionName.Location = new System.Drawing.Point(66, 42);
			this.textBoxConnectionName.Name = "textBoxConnectionName";
			this.textBoxConnectionName.Size = new System.Drawing.Size(474, 20);
			this.textBoxConnectionName.TabIndex = 2;
			this.textBoxConnectionName.TextChanged += new System.EventHandler(this.OnConnectionNameChanged);
			// 
			// labelConnectionName
			// 
			this.labelConnectionName.AutoSize = true;
			this.labelConnectionName.Location = new System.Drawing.Point(63, 23);
			this.labelConnectionName.Name = "labelConnectionName";
			this.labelConnectionName.Size = new System.Drawing.Size(140, 13);
			this.labelConnectionName.TabIndex = 1;
			this.labelConnectionName.Text = "_LB_NAME_CONNECTION";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// easyLine4
			// 
			this.easyLine4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine4.Caption = "_LB_CONNECTION_TITLE";
			this.easyLine4.Location = new System.Drawing.Point(2, 2);
			this.easyLine4.Name = "easyLine4";
			this.easyLine4.Size = new System.Drawing.Size(555, 15);
			this.easyLine4.TabIndex = 0;
			this.easyLine4.TitleLeftSpace = 0;
			// 
			// easyLine3
			// 
			this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine3.Caption = "_LB_CONNECTION_TYPE_TITLE";
			this.easyLine3.Location = new System.Drawing.Point(4, 288);
			this.easyLine3.Name = "easyLine3";
			this.easyLine3.Size = new System.Drawing.Size(553, 15);
			this.easyLine3.TabIndex = 14;
			this.easyLine3.TitleLeftSpace = 0;
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_DIAL_TITLE";
			this.easyLine1.Location = new System.Drawing.Point(4, 206);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(553, 15);
			this.easyLine1.TabIndex = 11;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// easyLine2
			// 
			this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine2.Caption = "_LB_AUTHENTIFICATION_TITLE";
			this.easyLine2.Location = new System.Drawing.Point(3, 80);
			this.easyLine2.Name = "easyLine2";
			this.easyLine2.Size = new System.Drawing.Size(554, 15);
			this.easyLine2.TabIndex = 3;
			this.easyLine2.TitleLeftSpace = 0;
			// 
			// CxnParametersStandard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBoxConnection);
			this.Controls.Add(this.textBoxConnectionName);
			this.Controls.Add(this.labelConnectionName);
			this.Controls.Add(this.easyLine4);
			this.Controls.Add(this.radioButtonDigital);
			this.Controls.Add(this.radioButtonAnalog);
			this.Controls.Add(this.easyLine3);
			this.Controls.Add(this.textBoxTelephoneNumber);
			this.Controls.Add(this.labelTelephoneNumber);
			this.Controls.Add(this.pictureBoxDialNumber);
			this.Controls.Add(this.easyLine1);
			this.Controls.Add(this.checkBoxConnectionInformation);
			this.Controls.Add(this.textBoxDomain);
			this.Controls.Add(this.labelDomain);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxUserName);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.pictureBoxAuthentification);
			this.Controls.Add(this.easyLine2);
			this.Name = "CxnParametersStandard";
			this.Size = new System.Drawing.Size(560, 344);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAuthentification)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private System.Windows.Forms.RadioButton radioButtonDigital;
		private System.Windows.Forms.RadioButton radioButtonAnalog;
		private EasyLine easyLine3;
		private System.Windows.Forms.TextBox textBoxTelephoneNumber;
		private System.Windows.Forms.Label labelTelephoneNumber;
		private System.Windows.Forms.PictureBox pictureBoxDialNumber;
		private EasyLine easyLine1;
		private System.Windows.Forms.CheckBox checkBoxConnectionInformation;
		private System.Windows.Forms.TextBox textBoxDomain;
		private System.Windows.Forms.Label labelDomain;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.PictureBox pictureBoxAuthentification;
		private EasyLine easyLine2;
		private System.Windows.Forms.PictureBox pictureBoxConnection;
		private System.Windows.Forms.TextBox textBoxConnectionName;
		private System.Windows.Forms.Label labelConnectionName;
		private EasyLine easyLine4;
		/// <summary>
		/// Created inside components, so Dispose releases it; ValidateField sets and clears its
		/// messages.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;

	}
}
