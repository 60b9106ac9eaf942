/*
 * Builds a panel holding two R99QosPanel editors, the first for the requested QoS and the second
 * for the minimum QoS, and exposes each of their fields as a property. The constructor creates the
 * controls and then fills every drop-down list. The minimum editor's lists leave out the
 * subscribed entry, except in traffic handling priority. The error-ratio lists hold RatioOption
 * items whose shown text differs from their code value. Callers therefore pick these items by code
 * through SelectSduErrorRatio and SelectResidualBer, and read the codes back through the read-only
 * ratio properties. The other properties pass selected indexes or text straight through to the
 * inner controls.
 */
namespace ConnectionParameters
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using App.Localization;
	using App.Logging;

	/// <summary>
	/// Index-valued properties are positions in the lists filled by InitLocalization, so one index
	/// can mean different entries in the two editors: the requested traffic class list has 5 items
	/// with subscribed at index 4, while the minimum one has only 4.
	/// </summary>
	public class R99QosParameters : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBoxRequested;
		private System.Windows.Forms.GroupBox groupBoxMinimum;
		/// <summary>
		/// Editor for the requested values; its traffic class, delivery order and delivery of
		/// erroneous SDUs lists end with an extra subscribed entry.
		/// </summary>
		private R99QosPanel r99Qos1;
		/// <summary>
		/// Editor for the minimum values; its lists hold only the concrete choices, except traffic
		/// handling priority.
		/// </summary>
		private R99QosPanel r99Qos2;

		/// <summary>
		/// Choices for the SDU error ratio lists of both editors; rebuilt by InitRatioArrays and
		/// searched by SelectSduErrorRatio.
		/// </summary>
		ArrayList ratioArray1 = new ArrayList();
		/// <summary>
		/// Choices for the residual BER lists of both editors; searched by SelectResidualBer.
		/// </summary>
		ArrayList ratioArray2 = new ArrayList();

		/// <summary>
		/// Pairs the text shown in a combo box with the code stored for it; ComboBox displays an
		/// object item through its ToString, which returns the shown text.
		/// </summary>
		public class RatioOption
		{
			private string _displayedValue;
			/// <summary>
			/// Code of the form mantissa E exponent, read against the shown text: "7E3" goes with
			/// 7*10^-3, and "0E0" goes with the subscribed entry.
			/// </summary>
			private string _ratioValue;

			public RatioOption(string displayedValue, string ratioValue)
			{
				_displayedValue = displayedValue;
				_ratioValue = ratioValue;
			}

			public override string ToString()
			{
				return _displayedValue;
			}

			public string DisplayedValue
			{
				get {return _displayedValue;}
				set {_displayedValue = value;}
			}

			public string RatioValue
			{
				get {return _ratioValue;}
				set {_ratioValue = value;}
			}


		}

		public R99QosParameters()
		{
			// InitializeComponent must run first, because InitLocalization fills lists of r99Qos1
			// and r99Qos2, which stay null until InitializeComponent creates them.
			InitializeComponent();

			InitLocalization();
		}
		
		private void InitLocalization()
		{
			// Register localizer
			this.Dock = System.Windows.Forms.DockStyle.Fill;
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);

			// The requested traffic class list gets four classes, then the subscribed entry at
			// index 4.
			r99Qos1.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_1"));
			r99Qos1.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_2"));
			r99Qos1.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_3"));
			r99Qos1.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_4"));
			r99Qos1.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
		
			r99Qos1.ComboBoxDeliveryOrder.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_1"));
			r99Qos1.ComboBoxDeliveryOrder.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_2"));
			r99Qos1.ComboBoxDeliveryOrder.Items.Add(Localizer2.Localizer.Translate("LB_SUBSCRIBED"));

			r99Qos1.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_1"));
			r99Qos1.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_2"));
			r99Qos1.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ERREUR"));
			r99Qos1.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_SUBSCRIBED"));

			// Here the subscribed entry comes first, at index 0, followed by priorities 1 to 3, in
			// both editors.
			r99Qos1.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
			r99Qos1.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("1"));
			r99Qos1.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("2"));
			r99Qos1.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("3"));


			// Minimum lists omit the subscribed entry in traffic class, delivery order and
			// delivery of erroneous SDUs, so each of these lists is one item shorter than its
			// requested counterpart.
			r99Qos2.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_1"));
			r99Qos2.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_2"));
			r99Qos2.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_3"));
			r99Qos2.ComboBoxTrafficClass.Items.Add(Localizer2.Localizer.Translate("LB_TRAFFIC_CLASS_4"));
		
			r99Qos2.ComboBoxDeliveryOrder.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_1"));
			r99Qos2.ComboBoxDeliveryOrder.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_2"));

			r99Qos2.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_1"));
			r99Qos2.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ORDER_2"));
			r99Qos2.ComboBoxDeliveryofErr.Items.Add(Localizer2.Localizer.Translate("LB_DELIVERY_ERREUR"));

			r99Qos2.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("LB_SUBSCRIBED"));
			r99Qos2.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("1"));
			r99Qos2.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("2"));
			r99Qos2.ComboBoxTrafficHandlingPriority.Items.Add(Localizer2.Localizer.Translate("3"));


			// Runs last so that every ratio list gets the translated subscribed text and an
			// initial selection.
			InitRatioArrays();
		}

		private void InitRatioArrays()
		{
			// Clearing first keeps a repeated call from doubling the entries.
			ratioArray1.Clear();
			// Index 0 is the subscribed entry in both arrays, and it is what each SelectedIndex =
			// 0 below picks.
			ratioArray1.Add(new RatioOption(Localizer2.Localizer.Translate("LB_SUBSCRIBED"),"0E0"));
			ratioArray1.Add(new RatioOption("10^-2","1E2"));
			ratioArray1.Add(new RatioOption("7*10^-3","7E3"));
			ratioArray1.Add(new RatioOption("10^-3","1E3"));
			ratioArray1.Add(new RatioOption("10^-4","1E4"));
			ratioArray1.Add(new RatioOption("10^-5","1E5"));
			ratioArray1.Add(new RatioOption("10^-6","1E6"));
			// Entries are not in order of size: 10^-1 sits last, at index 7, so a higher index
			// does not mean a smaller ratio.
			ratioArray1.Add(new RatioOption("10^-1","1E1"));

			ratioArray2.Clear();
			ratioArray2.Add(new RatioOption(Localizer2.Localizer.Translate("LB_SUBSCRIBED"),"0E0"));
			ratioArray2.Add(new RatioOption("5*10^-2","5E2"));
			ratioArray2.Add(new RatioOption("10^-2","1E2"));
			ratioArray2.Add(new RatioOption("5*10^-3","5E3"));
			ratioArray2.Add(new RatioOption("4*10^-3","4E3"));
			ratioArray2.Add(new RatioOption("10^-3","1E3"));
			ratioArray2.Add(new RatioOption("10^-4","1E4"));
			ratioArray2.Add(new RatioOption("10^-5","1E5"));
			ratioArray2.Add(new RatioOption("10^-6","1E6"));
			ratioArray2.Add(new RatioOption("6*10^-8","6E8"));

			// Both editors' SDU error ratio lists receive the same RatioOption instances from
			// ratioArray1, which lets SelectSduErrorRatio assign SelectedItem with items taken
			// from that array.
			r99Qos1.ComboBoxSDUErrorRatio.Items.Clear();
			foreach(RatioOption curItem in ratioArray1)
				r99Qos1.ComboBoxSDUErrorRatio.Items.Add(curItem);
			// Selecting index 0 gives a non-null SelectedItem, which the read-only ratio
			// properties rely on.
			r99Qos1.ComboBoxSDUErrorRatio.SelectedIndex = 0;

			r99Qos2.ComboBoxSDUErrorRatio.Items.Clear();
			foreach(RatioOption curItem in ratioArray1)
				r99Qos2.ComboBoxSDUErrorRatio.Items.Add(curItem);
			r99Qos2.ComboBoxSDUErrorRatio.SelectedIndex = 0;

			// Residual BER lists in both editors share the instances of ratioArray2 in the same
			// way.
			r99Qos1.ComboBoxResidualBER.Items.Clear();
			foreach(RatioOption curItem in ratioArray2)
				r99Qos1.ComboBoxResidualBER.Items.Add(curItem);
			r99Qos1.ComboBoxResidualBER.SelectedIndex = 0;


			r99Qos2.ComboBoxResidualBER.Items.Clear();
			foreach(RatioOption curItem in ratioArray2)
				r99Qos2.ComboBoxResidualBER.Items.Add(curItem);
			r99Qos2.ComboBoxResidualBER.SelectedIndex = 0;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		#region Requested R99Qos Properties

		/// <summary>
		/// Index into the requested traffic class list (0 to 4). ComboBox throws
		/// ArgumentOutOfRangeException outside -1 to Count-1, and -1 clears the selection.
		/// </summary>
		public int RequestedComboBoxTrafficClass
		{
			get {return r99Qos1.ComboBoxTrafficClass.SelectedIndex;}
			set {r99Qos1.ComboBoxTrafficClass.SelectedIndex = value;}
		}

		public int RequestedComboBoxDeliveryOrder
		{
			get { return r99Qos1.ComboBoxDeliveryOrder.SelectedIndex;}
			set { r99Qos1.ComboBoxDeliveryOrder.SelectedIndex = value;}
		}

		/// <summary>
		/// Text is passed through unchanged; no number check is made here.
		/// </summary>
		public string RequestedTextBoxMaxSDUSize
		{
			get {return r99Qos1.TextBoxMaxSDUSize.Text;}
			set {r99Qos1.TextBoxMaxSDUSize.Text = value;}
		}

		/// <summary>
		/// Position in ratioArray1 order; SelectSduErrorRatio and RequestedSDUErrorRatio work with
		/// codes instead.
		/// </summary>
		public int RequestedComboBoxSDUErrorRatio
		{
			get {return r99Qos1.ComboBoxSDUErrorRatio.SelectedIndex;}
			set {r99Qos1.ComboBoxSDUErrorRatio.SelectedIndex = value;}
		}

		public int RequestedComboBoxResidualBER
		{
			get {return r99Qos1.ComboBoxResidualBER.SelectedIndex;}
			set {r99Qos1.ComboBoxResidualBER.SelectedIndex = value;}
		}

		public string RequestedTextBoxTransferDelay
		{
			get {return r99Qos1.TextBoxTransferDelay.Text;}
			set {r99Qos1.TextBoxTransferDelay.Text = value;}
		}

		public string RequestedTextBoxMaxUpload
		{
			get {return r99Qos1.TextBoxMaxUpload.Text;}
			set {r99Qos1.TextBoxMaxUpload.Text = value;}
		}

		public string RequestedTextBoxMaxDownload
		{
			get {return r99Qos1.TextBoxMaxDownload.Text;}
			set {r99Qos1.TextBoxMaxDownload.Text = value;}
		}

		public string RequestedTextBoxGuaranteedBitRateUpload
		{
			get {return r99Qos1.TextBoxGuaranteedBitRateUpload.Text;}
			set {r99Qos1.TextBoxGuaranteedBitRateUpload.Text = value;}
		}

		public string RequestedTextBoxGuaranteedBitRateDownload
		{
			get {return r99Qos1.TextBoxGuaranteedBitRateDownload.Text;}
			set {r99Qos1.TextBoxGuaranteedBitRateDownload.Text = value;}
		}

		public int RequestedComboBoxDeliveryofErr
		{
			get {return r99Qos1.ComboBoxDeliveryofErr.SelectedIndex;}
			set {r99Qos1.ComboBoxDeliveryofErr.SelectedIndex = value;}
		}

		public int RequestedComboBoxTrafficHandlingPriority
		{
			get {return r99Qos1.ComboBoxTrafficHandlingPriority.SelectedIndex;}
			set {r99Qos1.ComboBoxTrafficHandlingPriority.SelectedIndex = value;}
		}
		#endregion

		#region Minimum R99Qos Properties
		/// <summary>
		/// The minimum traffic class list has 4 items, so valid indexes are 0 to 3, against 0 to 4
		/// for the requested one.
		/// </summary>
		public int MinimumComboBoxTrafficClass
		{
			get {return r99Qos2.ComboBoxTrafficClass.SelectedIndex;}
			set {r99Qos2.ComboBoxTrafficClass.SelectedIndex = value;}
		}

		/// <summary>
		/// The minimum delivery order list holds two items, so only 0 and 1 select an entry.
		/// </summary>
		public int MinimumComboBoxDeliveryOrder
		{
			get { return r99Qos2.ComboBoxDeliveryOrder.SelectedIndex;}
			set { r99Qos2.ComboBoxDeliveryOrder.SelectedIndex = value;}
		}

		public string MinimumTextBoxMaxSDUSize
		{
			get {return r99Qos2.TextBoxMaxSDUSize.Text;}
			set {r99Qos2.TextBoxMaxSDUSize.Text = value;}
		}

		public int MinimumComboBoxSDUErrorRatio
		{
			get {return r99Qos2.ComboBoxSDUErrorRatio.SelectedIndex;}
			set {r99Qos2.ComboBoxSDUErrorRatio.SelectedIndex = value;}
		}

		public int MinimumComboBoxResidualBER
		{
			get {return r99Qos2.ComboBoxResidualBER.SelectedIndex;}
			set {r99Qos2.ComboBoxResidualBER.SelectedIndex = value;}
		}

		public string MinimumTextBoxTransferDelay
		{
			get {return r99Qos2.TextBoxTransferDelay.Text;}
			set {r99Qos2.TextBoxTransferDelay.Text = value;}
		}

		public string MinimumTextBoxMaxUpload
		{
			get {return r99Qos2.TextBoxMaxUpload.Text;}
			set {r99Qos2.TextBoxMaxUpload.Text = value;}
		}

		public string MinimumTextBoxMaxDownload
		{
			get {return r99Qos2.TextBoxMaxDownload.Text;}
			set {r99Qos2.TextBoxMaxDownload.Text = value;}
		}

		public string MinimumTextBoxGuaranteedBitRateUpload
		{
			get {return r99Qos2.TextBoxGuaranteedBitRateUpload.Text;}
			set {r99Qos2.TextBoxGuaranteedBitRateUpload.Text = value;}
		}

		public string MinimumTextBoxGuaranteedBitRateDownload
		{
			get {return r99Qos2.TextBoxGuaranteedBitRateDownload.Text;}
			set {r99Qos2.TextBoxGuaranteedBitRateDownload.Text = value;}
		}

		public int MinimumComboBoxDeliveryofErr
		{
			get {return r99Qos2.ComboBoxDeliveryofErr.SelectedIndex;}
			set {r99Qos2.ComboBoxDeliveryofErr.SelectedIndex = value;}
		}

		public int MinimumComboBoxTrafficHandlingPriority
		{
			get {return r99Qos2.ComboBoxTrafficHandlingPriority.SelectedIndex;}
			set {r99Qos2.ComboBoxTrafficHandlingPriority.SelectedIndex = value;}
		}
		#endregion

		/// <summary>
		/// Compares each code in ratioArray1 with both arguments by ordinal string equality, and
		/// sets the requested and minimum selections independently. A code with no match, such as
		/// "2E3" or null, leaves that editor's selection as it was. For example, ("1E3", "0E0")
		/// selects 10^-3 at index 3 in the requested list and the subscribed entry at index 0 in
		/// the minimum list.
		/// </summary>
		public void SelectSduErrorRatio(string requestedSduErrorRatio, string minimumSduErrorRatio)
		{
			// update requested lists ratios drop down lists
			foreach (RatioOption curItem in ratioArray1)
			{
				if (curItem.RatioValue == requestedSduErrorRatio)
					r99Qos1.ComboBoxSDUErrorRatio.SelectedItem = curItem;

				if (curItem.RatioValue == minimumSduErrorRatio)
					r99Qos2.ComboBoxSDUErrorRatio.SelectedItem = curItem;
			}	

		}

		/// <summary>
		/// Matches the same way over ratioArray2; for example, "6E8" selects 6*10^-8, the last
		/// entry at index 9.
		/// </summary>
		public void SelectResidualBer(string requestedResidualBER, string minimumResidualBER)
		{
			// update requested lists ratios drop down lists
			foreach (RatioOption curItem in ratioArray2)
			{
				if (curItem.RatioValue == requestedResidualBER)
					r99Qos1.ComboBoxResidualBER.SelectedItem = curItem;

				if (curItem.RatioValue == minimumResidualBER)
					r99Qos2.ComboBoxResidualBER.SelectedItem = curItem;
			}	

		}


		/// <summary>
		/// Returns the code of the selected requested item, e.g. "7E3" when 7*10^-3 is shown. It
		/// needs a selection: with SelectedIndex -1, the cast yields null and reading RatioValue
		/// throws NullReferenceException.
		/// </summary>
		[ReadOnly(true)]
		public string RequestedSDUErrorRatio
		{
			get {return ((this.r99Qos1.ComboBoxSDUErrorRatio.SelectedItem) as RatioOption).RatioValue;}
		}

		/// <summary>
		/// Same as RequestedSDUErrorRatio for the minimum editor; it also needs a selection.
		/// </summary>
		[ReadOnly(true)]
		public string MinimumSDUErrorRatio
		{
			get {return ((this.r99Qos2.ComboBoxSDUErrorRatio.SelectedItem) as RatioOption).RatioValue;}
		}

		/// <summary>
		/// Returns the code of the requested residual BER selection, e.g. "5E2" for 5*10^-2; it
		/// needs a selection.
		/// </summary>
		[ReadOnly(true)]
		public string RequestedResidualBER
		{
			get {return ((this.r99Qos1.ComboBoxResidualBER.SelectedItem) as RatioOption).RatioValue;}
		}

		/// <summary>
		/// Same for the minimum residual BER list; it needs a selection.
		/// </summary>
		[ReadOnly(true)]
		public string MinimumResidualBER
		{
			get {return ((this.r99Qos2.ComboBoxResidualBER.SelectedItem) as RatioOption).RatioValue;}
		}

		private void OnRequestedTrafficClassChanged(object sender, EventArgs e)
		{
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; base.Dispose releases the child
			// controls.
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
			this.groupBoxRequested = new System.Windows.Forms.GroupBox();
			this.groupBoxMinimum = new System.Windows.Forms.GroupBox();
			this.r99Qos2 = new R99QosPanel();
			this.r99Qos1 = new R99QosPanel();
			this.groupBoxRequested.SuspendLayout();
			this.groupBoxMinimum.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxRequested
			// 
			this.groupBoxRequested.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxRequested.Controls.Add(this.r99Qos1);
			this.groupBoxRequested.Location = new System.Drawing.Point(3, 2);
			this.groupBoxRequested.Name = "groupBox1";
			this.groupBoxRequested.Size = new System.Drawing.Size(608, 168);
			this.groupBoxRequested.TabIndex = 0;
			this.groupBoxRequested.TabStop = false;
			this.groupBoxRequested.Text = "_LB_REQUESTED_R99QOS";
			// 
			// groupBoxMinimum
			// 
			this.groupBoxMinimum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxMinimum.Controls.Add(this.r99Qos2);
			this.groupBoxMinimum.Location = new System.Drawing.Point(3, 175);
			this.groupBoxMinimum.Name = "groupBox2";
			this.groupBoxMinimum.Size = new System.Drawing.Size(608, 168);
			this.groupBoxMinimum.TabIndex = 1;
			this.groupBoxMinimum.TabStop = false;
			this.groupBoxMinimum.Text = "_LB_MINIMUM_R99QOS";
			// 
			// r99Qos2
			// 
			this.r99Qos2.Location = new System.Drawing.Point(6, 14);
			this.r99Qos2.Name = "r99Qos2";
			this.r99Qos2.Size = new System.Drawing.Size(590, 150);
			this.r99Qos2.TabIndex = 0;
			// 
			// r99Qos1
			// 
			this.r99Qos1.Location = new System.Drawing.Point(6, 14);
			this.r99Qos1.Name = "r99Qos1";
			this.r99Qos1.Size = new System.Drawing.Size(590, 150);
			this.r99Qos1.TabIndex = 0;
			this.r99Qos1.TrafficClassChanged += new System.EventHandler(this.OnRequestedTrafficClassChanged);
			// 
			// CxnParametersR99Qos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxMinimum);
			this.Controls.Add(this.groupBoxRequested);
			this.Name = "CxnParametersR99Qos";
			this.Size = new System.Drawing.Size(615, 344);
			this.groupBoxRequested.ResumeLayout(false);
			this.groupBoxMinimum.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
