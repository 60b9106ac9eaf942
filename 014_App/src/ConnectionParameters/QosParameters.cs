/*
 * Shows two QosControl panels in titled group boxes, one for the requested quality of service and
 * one for the minimum accepted. Every property forwards to the SelectedIndex of a combo box: the
 * Requested ones use qos1 and the Minimum ones use qos2. Their values are therefore list
 * positions, not the texts shown. Localization runs after the controls are built and also docks
 * this control to fill its parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using App.Localization;

namespace ConnectionParameters
{
    public class QosParameters : System.Windows.Forms.UserControl
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private QosControl qos1;
        private QosControl qos2;
        #endregion

        #region Constructor, Destructor
        public QosParameters()
        {
            InitializeComponent();
            InitializeLocalization();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Docks this control to fill its parent, then passes it to ControlLocalizer.Localize with
        /// the shared Localizer2 localizer.
        /// </summary>
        private void InitializeLocalization()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
        }
        #endregion

        #region Event Handler
        protected override void OnLoad(EventArgs e)
        { 
            base.OnLoad(e);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes the zero-based SelectedIndex of the priority list on qos1, the
        /// requested panel. The four properties that follow use the same pattern for the other
        /// lists.
        /// </summary>
        public int RequestedComboBoxPriority
        {
            get { return qos1.ComboBoxPriority.SelectedIndex; }
            set { qos1.ComboBoxPriority.SelectedIndex = value; }
        }

        public int RequestedComboBoxLatency
        {
            get { return qos1.ComboBoxLatency.SelectedIndex; }
            set { qos1.ComboBoxLatency.SelectedIndex = value; }
        }

        public int RequestedComboBoxReliability
        {
            get { return qos1.ComboBoxReliability.SelectedIndex; }
            set { qos1.ComboBoxReliability.SelectedIndex = value; }
        }

        public int RequestedComboBoxPeak
        {
            get { return qos1.ComboBoxPeak.SelectedIndex; }
            set { qos1.ComboBoxPeak.SelectedIndex = value; }
        }

        public int RequestedComboBoxAverage
        {
            get { return qos1.ComboBoxAverage.SelectedIndex; }
            set { qos1.ComboBoxAverage.SelectedIndex = value; }
        }

        /// <summary>
        /// Same mapping as the Requested properties, but against qos2 in the minimum group box.
        /// </summary>
        public int MinimumComboBoxPriority
        {
            get { return qos2.ComboBoxPriority.SelectedIndex; }
            set { qos2.ComboBoxPriority.SelectedIndex = value; }
        }

        public int MinimumComboBoxLatency
        {
            get { return qos2.ComboBoxLatency.SelectedIndex; }
            set { qos2.ComboBoxLatency.SelectedIndex = value; }
        }

        public int MinimumComboBoxReliability
        {
            get { return qos2.ComboBoxReliability.SelectedIndex; }
            set { qos2.ComboBoxReliability.SelectedIndex = value; }
        }

        public int MinimumComboBoxPeak
        {
            get { return qos2.ComboBoxPeak.SelectedIndex; }
            set { qos2.ComboBoxPeak.SelectedIndex = value; }
        }

        public int MinimumComboBoxAverage
        {
            get { return qos2.ComboBoxAverage.SelectedIndex; }
            set { qos2.ComboBoxAverage.SelectedIndex = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// InitializeComponent here never assigns components, so the null check keeps Dispose from
        /// failing.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if( components != null )
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Children are added inside SuspendLayout and ResumeLayout pairs, so each container lays
        /// out once after all positions are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.qos1 = new QosControl();
            this.groupBox2 = new GroupBox();
            this.qos2 = new QosControl();

            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();


            this.SuspendLayout(); 
			// 
			// groupBox1
			// 
            this.groupBox1.Controls.Add(this.qos1);
            this.groupBox1.Location = new System.Drawing.Point(3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(600, 169);
            this.groupBox1.TabIndex = 32;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "_LB_REQUESTED_QOS";
			// 
            // qos1
			// 
            this.qos1.Location = new System.Drawing.Point(6, 19);
            this.qos1.Name = "qos1";
            this.qos1.Size = new System.Drawing.Size(585, 134);
            this.qos1.TabIndex = 0;
			//
			// groupBox2
			//
            this.groupBox2.Controls.Add(this.qos2);
            this.groupBox2.Location = new System.Drawing.Point(3, 176);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(600, 166);
            this.groupBox2.TabIndex = 33;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "_LB_MINIMUM_QOS";
			// 
            // qos2
			// 
            this.qos2.Location = new System.Drawing.Point(6, 26);
            this.qos2.Name = "qos2";
            this.qos2.Size = new System.Drawing.Size(585, 134);
            this.qos2.TabIndex = 1;
            // 
            // CxnParametersQos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "CxnParametersQos";
			this.Size = new System.Drawing.Size(615, 344);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        #endregion
    }
}
