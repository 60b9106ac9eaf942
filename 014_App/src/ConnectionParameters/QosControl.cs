/*
 * Shows five drop-down lists of quality-of-service settings (priority, latency, reliability, peak
 * and average), each filled with localized text in a fixed order. The constructor first builds the
 * controls, then adds the items, so each choice is identified by its position in its list. The
 * lists are exposed through read-only properties that hand out the ComboBox itself, so a caller
 * reads or sets SelectedIndex directly. No selection is made here, so each list starts at -1.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using App.Logging;

namespace ConnectionParameters {
	/// <summary>
	/// Summary description for Qos.
	/// </summary>
	public class QosControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public QosControl() {
			// Must run first: it creates the combo boxes that the properties below return, and
			// they would be null before it.
			InitializeComponent();

			// fill priority
			ComboBoxPriority.Items.Add(		Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
			// Index 0 of priority, latency and reliability holds the same LB_SUBSCRIBED text, so
			// callers tell these lists apart by which combo they read, not by text; priority spans
			// indexes 0 to 3.
			ComboBoxPriority.Items.Add(		Localizer2.Localizer.Translate("LB_HIGH_PRIORITY"));
			ComboBoxPriority.Items.Add(		Localizer2.Localizer.Translate("LB_NORMAL_PRIORITY"));
			ComboBoxPriority.Items.Add(		Localizer2.Localizer.Translate("LB_LOW_PRIORITY"));
			// fill latency
			ComboBoxLatency.Items.Add(		Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
			// Latency has five items, so LB_CLASS_n sits at index n, e.g. LB_CLASS_3 at index 3.
			ComboBoxLatency.Items.Add(		Localizer2.Localizer.Translate("LB_CLASS_1"));
			ComboBoxLatency.Items.Add(		Localizer2.Localizer.Translate("LB_CLASS_2"));
			ComboBoxLatency.Items.Add(		Localizer2.Localizer.Translate("LB_CLASS_3"));
			ComboBoxLatency.Items.Add(		Localizer2.Localizer.Translate("LB_CLASS_4"));
			// fill reliability
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
			// Reliability has six items, so LB_GTP_CLASS_n sits at index n, e.g. class 5 at index
			// 5.
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_GTP_CLASS_1"));
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_GTP_CLASS_2"));
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_GTP_CLASS_3"));
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_GTP_CLASS_4"));
			ComboBoxReliability.Items.Add(	Localizer2.Localizer.Translate("LB_GTP_CLASS_5"));
			// fill peak
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_1"));
			// Peak has no subscribed entry, so LB_PEAK_n is at index n-1 and the ten items span 0
			// to 9.
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_2"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_3"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_4"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_5"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_6"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_7"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_8"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_9"));
			ComboBoxPeak.Items.Add(			Localizer2.Localizer.Translate("LB_PEAK_10"));
			// fill average
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_1"));
			// Average likewise starts at LB_AVERAGE_1, so its twenty items span indexes 0 to 19,
			// e.g. LB_AVERAGE_20 at index 19.
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_2"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_3"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_4"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_5"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_6"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_7"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_8"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_9"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_10"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_11"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_12"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_13"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_14"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_15"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_16"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_17"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_18"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_19"));
			ComboBoxAverage.Items.Add(		Localizer2.Localizer.Translate("LB_AVERAGE_20"));
		}

		#region Public Properties
		/// <summary>
		/// ReadOnly(true) only marks the property read-only in design-time property grids; the
		/// returned ComboBox can still be changed by callers.
		/// </summary>
		[ReadOnly(true)]
		public ComboBox ComboBoxPriority {			
			get {
				return comboBoxPriority;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxLatency {			
			get {
				return comboBoxLatency;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxReliability {			
			get {
				return comboBoxReliability;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxPeak {			
			get {
				return comboBoxPeak;
			}
		}

		[ReadOnly(true)]
		public ComboBox ComboBoxAverage {			
			get {
				return comboBoxAverage;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// components is disposed only on an explicit Dispose, not from a finalizer.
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
			this.labelAverage = new System.Windows.Forms.Label();
			this.comboBoxAverage = new System.Windows.Forms.ComboBox();
			this.labelPeak = new System.Windows.Forms.Label();
			this.comboBoxPeak = new System.Windows.Forms.ComboBox();
			this.labelReliability = new System.Windows.Forms.Label();
			this.comboBoxReliability = new System.Windows.Forms.ComboBox();
			this.labelLatency = new System.Windows.Forms.Label();
			this.comboBoxLatency = new System.Windows.Forms.ComboBox();
			this.labelPriority = new System.Windows.Forms.Label();
			this.comboBoxPriority = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			//
			// labelAverage
			//
			this.labelAverage.AutoSize = true;
			this.labelAverage.Location = new System.Drawing.Point(4, 113);
			this.labelAverage.Name = "labelAverage";
			this.labelAverage.Size = new System.Drawing.Size(112, 13);
			this.labelAverage.TabIndex = 8;
			this.labelAverage.Text = "_LB_QOS_AVERAGE";
			//
			// comboBoxAverage
			//
			this.comboBoxAverage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxAverage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAverage.FormattingEnabled = true;
			this.comboBoxAverage.Location = new System.Drawing.Point(170, 110);
			this.comboBoxAverage.Name = "comboBoxAverage";
			this.comboBoxAverage.Size = new System.Drawing.Size(305, 21);
			this.comboBoxAverage.TabIndex = 9;
			//
			// labelPeak
			//
			this.labelPeak.AutoSize = true;
			this.labelPeak.Location = new System.Drawing.Point(4, 86);
			this.labelPeak.Name = "labelPeak";
			this.labelPeak.Size = new System.Drawing.Size(89, 13);
			this.labelPeak.TabIndex = 6;
			this.labelPeak.Text = "_LB_QOS_PEAK";
			//
			// comboBoxPeak
			//
			this.comboBoxPeak.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPeak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPeak.FormattingEnabled = true;
			this.comboBoxPeak.Location = new System.Drawing.Point(170, 83);
			this.comboBoxPeak.Name = "comboBoxPeak";
			this.comboBoxPeak.Size = new System.Drawing.Size(305, 21);
			this.comboBoxPeak.TabIndex = 7;
			//
			// labelReliability
			//
			this.labelReliability.AutoSize = true;
			this.labelReliability.Location = new System.Drawing.Point(4, 59);
			this.labelReliability.Name = "labelReliability";
			this.labelReliability.Size = new System.Drawing.Size(125, 13);
			this.labelReliability.TabIndex = 4;
			this.labelReliability.Text = "_LB_QOS_RELIABILITY";
			//
			// comboBoxReliability
			//
			this.comboBoxReliability.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxReliability.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxReliability.FormattingEnabled = true;
			this.comboBoxReliability.Location = new System.Drawing.Point(170, 56);
			this.comboBoxReliability.Name = "comboBoxReliability";
			this.comboBoxReliability.Size = new System.Drawing.Size(305, 21);
			this.comboBoxReliability.TabIndex = 5;
			//
			// labelLatency
			//
			this.labelLatency.AutoSize = true;
			this.labelLatency.Location = new System.Drawing.Point(4, 32);
			this.labelLatency.Name = "labelLatency";
			this.labelLatency.Size = new System.Drawing.Size(110, 13);
			this.labelLatency.TabIndex = 2;
			this.labelLatency.Text = "_LB_QOS_LATENCY";
			//
			// comboBoxLatency
			//
			this.comboBoxLatency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxLatency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLatency.FormattingEnabled = true;
			this.comboBoxLatency.Location = new System.Drawing.Point(170, 29);
			this.comboBoxLatency.Name = "comboBoxLatency";
			this.comboBoxLatency.Size = new System.Drawing.Size(305, 21);
			this.comboBoxLatency.TabIndex = 3;
			//
			// labelPriority
			//
			this.labelPriority.AutoSize = true;
			this.labelPriority.Location = new System.Drawing.Point(4, 5);
			this.labelPriority.Name = "labelPriority";
			this.labelPriority.Size = new System.Drawing.Size(112, 13);
			this.labelPriority.TabIndex = 0;
			this.labelPriority.Text = "_LB_QOS_PRIORITY";
			//
			// comboBoxPriority
			//
			this.comboBoxPriority.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPriority.FormattingEnabled = true;
			this.comboBoxPriority.Location = new System.Drawing.Point(170, 2);
			this.comboBoxPriority.Name = "comboBoxPriority";
			this.comboBoxPriority.Size = new System.Drawing.Size(305, 21);
			this.comboBoxPriority.TabIndex = 1;
			//
			// Qos
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelAverage);
			this.Controls.Add(this.comboBoxAverage);
			this.Controls.Add(this.labelPeak);
			this.Controls.Add(this.comboBoxPeak);
			this.Controls.Add(this.labelReliability);
			this.Controls.Add(this.comboBoxReliability);
			this.Controls.Add(this.labelLatency);
			this.Controls.Add(this.comboBoxLatency);
			this.Controls.Add(this.labelPriority);
			this.Controls.Add(this.comboBoxPriority);
			this.Name = "Qos";
			this.Size = new System.Drawing.Size(480, 134);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		// private data
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each label sits on the same row as its combo, and the combos use DropDownList, so only
		/// the items added in the constructor can be picked.
		/// </summary>
		private System.Windows.Forms.Label labelAverage;
		private System.Windows.Forms.ComboBox comboBoxAverage;
		private System.Windows.Forms.Label labelPeak;
		private System.Windows.Forms.ComboBox comboBoxPeak;
		private System.Windows.Forms.Label labelReliability;
		private System.Windows.Forms.ComboBox comboBoxReliability;
		private System.Windows.Forms.Label labelLatency;
		private System.Windows.Forms.ComboBox comboBoxLatency;
		private System.Windows.Forms.Label labelPriority;
		private System.Windows.Forms.ComboBox comboBoxPriority;
	}
}
