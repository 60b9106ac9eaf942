/*
 * Lets the user choose whether the connected phone shows or hides its caller line ID, or leaves
 * that to the network default. Assigning a device or pressing Cancel calls UpdateFormByStatus,
 * which reads the value from the device controller when it supports line ID restriction, stores it
 * on the phone, sets the radios from it, and hides the section when there is no connected phone or
 * no support. Clicking a radio enables Apply and Cancel. Apply writes the checked choice to both
 * the controller and the phone, but only when it differs from what the phone holds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using App.Contacts;
using App.Localization;
using Calls;
using ColumnTypes;

using App.CallLists;
using Drivers;
using p;
namespace ConnectionParameters
{
    public class CallSettingsPanel : UserControl
    {
        /// <summary>
        /// Null when no device is set or the assigned device is not a PhoneBase.
        /// </summary>
        private PhoneBase _iPhone;
        /// <summary>
        /// Set by UpdateFormByStatus while a connected phone is present; SaveChanges writes the
        /// chosen value through it.
        /// </summary>
        private App.Sims.DeviceController _papcPrf;
        /// <summary>
        /// Backing field of NeedApply, true once a radio was clicked since the last load or save.
        /// </summary>
        private bool needApply;

        private IContainer components = null;
        private EasyLine easyLine2;
        private RadioButton radioButtonNetworkDefault;
        private RadioButton radioButtonShowNumber;
        private RadioButton radioButtonHideNumber;
        private Button btApply;
        private Button btCancel;

        public CallSettingsPanel()
        {
            this._iPhone = null;
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);

            // With no device yet, this hides the caller ID controls and disables both buttons.
            UpdateFormByStatus();
        }

        public IDevice CurrentDevice
        {
            get { return _iPhone; }
            set
            {

                // Because of the `as` cast, a device that is not a PhoneBase counts as null and
                // clears the panel. Assigning the same phone again skips the reload.
                if (_iPhone != value as PhoneBase)
                {
                    _iPhone = value as PhoneBase;
                    UpdateFormByStatus();
                }
            }
        }
        /// <summary>
        /// Ties the enabled state of Apply and Cancel to whether radio edits are unsaved.
        /// </summary>
        private bool NeedApply
        {
            get
            {
                return needApply;
            }

            set
            {
                needApply = value;
                btApply.Enabled = needApply;
                btCancel.Enabled = needApply;
            }
        }

        /// <summary>
        /// The controller's value takes precedence over the phone's stored one: when supported, it
        /// is copied to the phone and saved before the radios are set from the phone.
        /// </summary>
        private void UpdateFormByStatus()
        {
            bool sergVisible = false;

            if (_iPhone != null && _iPhone.IsConnected)
            {
                _papcPrf = App.Sims.DeviceController.GetOrCreate(_iPhone);

                if (_papcPrf.HasLineIdRestrictionSupport)
                {
                    _iPhone.CallerLineIdRestriction = (int)_papcPrf.LineIdRestriction;
                    _iPhone.SavePhoneInfo();
                }

                CallerLineIdRestriction = (LineIdRestrictionValue)_iPhone.CallerLineIdRestriction;
                sergVisible = _papcPrf.HasLineIdRestrictionSupport && !(CallerLineIdRestriction == LineIdRestrictionValue.Unknown);
            }

            // The heading and all three radios share one visibility, so with no connected phone
            // they are all hidden.
            easyLine2.Visible = radioButtonHideNumber.Visible = radioButtonNetworkDefault.Visible = radioButtonShowNumber.Visible = sergVisible;

            // A freshly loaded state counts as saved, so both buttons start disabled.
            NeedApply = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public LineIdRestrictionValue CallerLineIdRestriction
        {
            // Show maps to Allowed and network default maps to SubscriptionDefault. Anything else,
            // including no radio checked, reads as Restricted.
            get
            {
                if (radioButtonShowNumber.Checked)
                {
                    return LineIdRestrictionValue.Allowed;
                }

                if (radioButtonNetworkDefault.Checked)
                {
                    return LineIdRestrictionValue.SubscriptionDefault;
                }

                return LineIdRestrictionValue.Restricted;
            }

            // Every radio is cleared first. Any value other than Allowed or SubscriptionDefault,
            // Unknown included, checks Hide.
            set
            {
                radioButtonShowNumber.Checked = false;
                radioButtonNetworkDefault.Checked = false;
                radioButtonHideNumber.Checked = false;

                if (value == LineIdRestrictionValue.Allowed)
                {
                    radioButtonShowNumber.Checked = true;
                    return;
                }
                if (value == LineIdRestrictionValue.SubscriptionDefault)
                {
                    radioButtonNetworkDefault.Checked = true;
                    return;
                }
                else
                {
                    radioButtonHideNumber.Checked = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false only when no phone is set. For example, if the phone holds Restricted and
        /// Show is checked, Allowed goes to the controller and the phone, which is then saved. An
        /// unchanged value skips the write but still returns true.
        /// </summary>
        private bool SaveChanges()
        {
            if (_iPhone != null)
            {
                if ((int) CallerLineIdRestriction != _iPhone.CallerLineIdRestriction)
                {
                    _papcPrf.LineIdRestriction = CallerLineIdRestriction;
                    _iPhone.CallerLineIdRestriction = (int) CallerLineIdRestriction;
                    _iPhone.SavePhoneInfo();
                }

                return true;
            }

            return false;
        }

        public void ClearState()
        {
        }

        /// <summary>
        /// NeedApply is cleared only on a successful save, so with no phone Apply stays enabled.
        /// </summary>
        private void SaveBtn_Click(object sender, System.EventArgs e)
        {
            if (SaveChanges())
            {
                NeedApply = false;
            }
        }

        /// <summary>
        /// Cancel drops radio edits by reloading them from the device.
        /// </summary>
        private void userControlButton1_Click(object sender, EventArgs e)
        {
            UpdateFormByStatus();
            NeedApply = false;
        }

        /// <summary>
        /// Hooked to Click, not CheckedChanged, because setting Checked in code does not raise
        /// Click, so loading values never marks the panel dirty.
        /// </summary>
        private void RadioButtons_Click(object sender, EventArgs e)
        {
            NeedApply = true;
        }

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
            this.radioButtonNetworkDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonShowNumber = new System.Windows.Forms.RadioButton();
            this.radioButtonHideNumber = new System.Windows.Forms.RadioButton();
            this.easyLine2 = new EasyLine();
            this.btApply = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // radioButtonNetworkDefault
            // 
            this.radioButtonNetworkDefault.AutoSize = true;
            this.radioButtonNetworkDefault.Location = new System.Drawing.Point(75, 81);
            this.radioButtonNetworkDefault.Name = "radioButtonNetworkDefault";
            this.radioButtonNetworkDefault.Size = new System.Drawing.Size(214, 17);
            this.radioButtonNetworkDefault.TabIndex = 18;
            this.radioButtonNetworkDefault.TabStop = true;
            this.radioButtonNetworkDefault.Text = "_LB_NETWORK_DEFAULT_NUMBER";
            this.radioButtonNetworkDefault.UseVisualStyleBackColor = true;
            this.radioButtonNetworkDefault.Click += new System.EventHandler(this.RadioButtons_Click);
            // 
            // radioButtonShowNumber
            // 
            this.radioButtonShowNumber.AutoSize = true;
            this.radioButtonShowNumber.Location = new System.Drawing.Point(75, 35);
            this.radioButtonShowNumber.Name = "radioButtonShowNumber";
            this.radioButtonShowNumber.Size = new System.Drawing.Size(137, 17);
            this.radioButtonShowNumber.TabIndex = 19;
            this.radioButtonShowNumber.TabStop = true;
            this.radioButtonShowNumber.Text = "_LB_SHOW_NUMBER";
            this.radioButtonShowNumber.UseVisualStyleBackColor = true;
            this.radioButtonShowNumber.Click += new System.EventHandler(this.RadioButtons_Click);
            // 
            // radioButtonHideNumber
            // 
            this.radioButtonHideNumber.AutoSize = true;
            this.radioButtonHideNumber.Location = new System.Drawing.Point(75, 58);
            this.radioButtonHideNumber.Name = "radioButtonHideNumber";
            this.radioButtonHideNumber.Size = new System.Drawing.Size(133, 17);
            this.radioButtonHideNumber.TabIndex = 20;
            this.radioButtonHideNumber.TabStop = true;
            this.radioButtonHideNumber.Text = "_LB_MASK_NUMBER";
            this.radioButtonHideNumber.UseVisualStyleBackColor = true;
            this.radioButtonHideNumber.Click += new System.EventHandler(this.RadioButtons_Click);
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_CALLING";
            this.easyLine2.Location = new System.Drawing.Point(3, 3);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(373, 15);
            this.easyLine2.TabIndex = 17;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // btApply
            // 
            this.btApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btApply.Location = new System.Drawing.Point(152, 155);
            this.btApply.Name = "btCallerIdSettingsApply";
            this.btApply.Size = new System.Drawing.Size(108, 23);
            this.btApply.TabIndex = 53;
            this.btApply.Text = "_LB_APPLY";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.SaveBtn_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Location = new System.Drawing.Point(266, 155);
            this.btCancel.Name = "btCallerIdSettingsCancel";
            this.btCancel.Size = new System.Drawing.Size(108, 23);
            this.btCancel.TabIndex = 54;
            this.btCancel.Text = "_LB_CANCEL";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.userControlButton1_Click);
            // 
            // CallSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.radioButtonHideNumber);
            this.Controls.Add(this.radioButtonShowNumber);
            this.Controls.Add(this.radioButtonNetworkDefault);
            this.Controls.Add(this.easyLine2);
            this.Name = "Calls";
            this.Size = new System.Drawing.Size(377, 181);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
