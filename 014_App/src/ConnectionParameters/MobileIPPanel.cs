/*
 * A user control for Mobile IP settings: a home address, an NAI string, an association key and a
 * list of home agents stored as "address/mask" text. The public properties read and write the
 * child controls directly. The changed flag is set by text edits in the NAI and key boxes and by
 * adding or deleting home agents. Nothing shown here clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Calls;
using App.Logging;
using App.Common;

namespace ConnectionParameters
{
    /// <summary>
    /// User control used to edit the Phone MobileIP parameters.
    /// </summary>
    public partial class MobileIPPanel : UserControl
    {
        #region Properties & fields-
        
        /// <summary>
        /// Gets a value indicating whether the Mobile IP parameters changed
        /// </summary>
        public bool MobileIPChanged
        {
            get
            {
                // Stays true once any tracked edit happens, even if that edit is undone later.
                return changed;
            }
        }

        /// <summary>
        /// Gets or sets the home adress
        /// </summary>
        public string HomeAddress
        {
            get
            {
                // Both accessors pass straight through to the AddressInput control. Setting the
                // address does not mark the panel as changed.
                return this.smipaHomeAddress.GetAddress();
            }
            set
            {
                this.smipaHomeAddress.SetAddress(value);
            }
        }

        /// <summary>
        /// Gets or sets the NAI field.
        /// </summary>
        public string Nai
        {
            get
            {
                return this.tbNai.Text;
            }
            set
            {
                // Assigning the text raises TextChanged, so setting Nai from code also marks the
                // panel as changed.
                this.tbNai.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the association key
        /// </summary>
        public string AssociationKey
        {
            get
            {
                return this.tbAssociationKey.Text;
            }
            set
            {
                // Like Nai, a programmatic assignment raises TextChanged and sets the changed
                // flag.
                this.tbAssociationKey.Text = value;
            }
        }

        /// <summary>
        /// The value is only stored in the field here. Nothing in this class applies it to a
        /// control.
        /// </summary>
        public Color DarkBackGroundColor
        {
            get { return this.darkBackGroundColor; }
            set { this.darkBackGroundColor = value; }
        }

        ///<summary>
        ///Set/Retrieve The control first background color
        ///</summary>
        public Color BackColorDlg
        {
            get
            {
                return this.BackColor;
            }
            set
            {
                // Sets the control's own BackColor.
                this.BackColor = value;
            }
        }

        /// <summary>
        /// Backing field for MobileIPChanged.
        /// </summary>
        private bool changed;
        private Color darkBackGroundColor;

        private System.ComponentModel.IContainer components;
        private EasyLine easyLine1;
        private PictureBox pictureBoxMobileIP;
        private Label label1;
        private AddressInput smipaHomeAddress;
        private Label label2;
        private TextBox tbNai;
        private Label label3;
        private TextBox tbAssociationKey;
        private Label label4;
        private TextBox tbIPMask;
        private ListBox lbHomeAgents;
        private Button btAdd;
        private Button btDelete;
        private AddressInput smipaHomeAgent;
        private ErrorProvider errorProvider;
        private ToolTip toolTip;
        
        #endregion

        #region Private Methods

        private void tbNai_TextChanged(object sender, EventArgs e)
        {
            // Indicate Mobile Ip settings are changed.
            this.changed = true;
        }

        private void tbAssociationKey_TextChanged(object sender, EventArgs e)
        {
            // Indicate Mobile Ip settings are changed.
            this.changed = true;
        }

        /// <summary>
        /// The address and mask are joined without validation, and duplicates are allowed. Example:
        /// address text A with mask "24" adds the item "A/24". The agent address is then set to an
        /// empty string, but the mask text is kept for the next entry.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            // Indicate Mobile Ip settings are changed.
            this.changed = true;

            // Add home agent
            this.lbHomeAgents.Items.Add(this.smipaHomeAgent.GetAddress() + "/" + this.tbIPMask.Text);

            // Set field to default
            this.smipaHomeAgent.SetAddress("");
        }

        /// <summary>
        /// Does nothing when no item is selected.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            // Delete item?
            if(this.lbHomeAgents.SelectedIndex != -1)
            {
                // Indicate Mobile Ip settings are changed.
                this.changed = true;

                // After removal the first remaining item is selected, whatever position was
                // removed. Example: deleting index 2 of three items leaves two items with index 0
                // selected.
                this.lbHomeAgents.Items.RemoveAt(this.lbHomeAgents.SelectedIndex);

                // Selected element available?
                if(this.lbHomeAgents.Items.Count != 0)
                {
                    // Selecte the first
                    this.lbHomeAgents.SelectedIndex = 0;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets both address inputs to an all-255 starting value and the mask box to "24". The add
        /// and delete button images are loaded from the resources of MobileIPPanel. The error
        /// provider and tooltip are owned by components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileIPPanel));
            this.pictureBoxMobileIP = new PictureBox();
            this.label1 = new Label();
            this.smipaHomeAddress = new AddressInput();
            this.label2 = new Label();
            this.tbNai = new TextBox();
            this.label3 = new Label();
            this.tbAssociationKey = new TextBox();
            this.label4 = new Label();
            this.tbIPMask = new TextBox();
            this.lbHomeAgents = new ListBox();
            this.btAdd = new Button();
            this.btDelete = new Button();
            this.smipaHomeAgent = new AddressInput();
            this.errorProvider = new ErrorProvider(this.components);
            this.easyLine1 = new EasyLine();
            this.toolTip = new ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxMobileIP).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxMobileIP
            // 
            this.pictureBoxMobileIP.Location = new Point(19, 27);
            this.pictureBoxMobileIP.Name = "pictureBoxMobileIP";
            this.pictureBoxMobileIP.Size = new Size(39, 40);
            this.pictureBoxMobileIP.TabIndex = 8;
            this.pictureBoxMobileIP.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 85);
            this.label1.Name = "label1";
            this.label1.Size = new Size(192, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "_LB_MOBILE_IP_MOBILE_ADDRESS";
            // 
            // smipaHomeAddress
            // 
            this.smipaHomeAddress.SetAddress("255.255.255.255");
            this.smipaHomeAddress.Location = new Point(211, 77);
            this.smipaHomeAddress.Name = "smipaHomeAddress";
            this.smipaHomeAddress.Size = new Size(170, 28);
            this.smipaHomeAddress.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 128);
            this.label2.Name = "label2";
            this.label2.Size = new Size(112, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "_LB_MOBILE_IP_NAI";
            // 
            // tbNai
            // 
            this.tbNai.Location = new Point(212, 125);
            this.tbNai.Name = "tbNai";
            this.tbNai.Size = new Size(170, 20);
            this.tbNai.TabIndex = 1;
            this.tbNai.TextChanged += new EventHandler(this.tbNai_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 168);
            this.label3.Name = "label3";
            this.label3.Size = new Size(193, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "_LB_MOBILE_IP_ASSOCIATION_KEY";
            // 
            // tbAssociationKey
            // 
            this.tbAssociationKey.Location = new Point(212, 165);
            this.tbAssociationKey.Name = "tbAssociationKey";
            this.tbAssociationKey.Size = new Size(170, 20);
            this.tbAssociationKey.TabIndex = 2;
            this.tbAssociationKey.TextChanged += new EventHandler(this.tbAssociationKey_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 208);
            this.label4.Name = "label4";
            this.label4.Size = new Size(198, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "_LB_MOBILE_IP_HOME_ADDRESSES";
            // 
            // tbIPMask
            // 
            this.tbIPMask.Location = new Point(384, 205);
            this.tbIPMask.Name = "tbIPMask";
            this.tbIPMask.Size = new Size(29, 20);
            this.tbIPMask.TabIndex = 4;
            this.tbIPMask.Text = "24";
            // 
            // lbHomeAgents
            // 
            this.lbHomeAgents.FormattingEnabled = true;
            this.lbHomeAgents.Location = new Point(212, 245);
            this.lbHomeAgents.Name = "lbHomeAgents";
            this.lbHomeAgents.Size = new Size(170, 69);
            this.lbHomeAgents.TabIndex = 7;
            // 
            // btAdd
            // 
            this.btAdd.BackgroundImage = (Image)resources.GetObject("btAdd.BackgroundImage");
            this.btAdd.Location = new Point(419, 208);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new Size(16, 17);
            this.btAdd.TabIndex = 5;
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            // 
            // btDelete
            // 
            this.btDelete.BackgroundImage = (Image)resources.GetObject("btDelete.BackgroundImage");
            this.btDelete.Location = new Point(384, 245);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new Size(16, 17);
            this.btDelete.TabIndex = 6;
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new EventHandler(this.btDelete_Click);
            // 
            // smipaHomeAgent
            // 
            this.smipaHomeAgent.SetAddress("255.255.255.255");
            this.smipaHomeAgent.Location = new Point(211, 202);
            this.smipaHomeAgent.Name = "smipaHomeAgent";
            this.smipaHomeAgent.Size = new Size(170, 28);
            this.smipaHomeAgent.TabIndex = 3;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.easyLine1.Caption = "_LB_MOBILEIP_SETTINGS";
            this.easyLine1.Location = new Point(2, 6);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(436, 15);
            this.easyLine1.TabIndex = 6;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // MobileIPPanel
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.smipaHomeAgent);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lbHomeAgents);
            this.Controls.Add(this.tbIPMask);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbAssociationKey);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbNai);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.smipaHomeAddress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxMobileIP);
            this.Name = "MobileIPParameters";
            this.Size = new Size(440, 319);
            this.Load += new EventHandler(this.MobileIPParameters_Load);
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxMobileIP).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
