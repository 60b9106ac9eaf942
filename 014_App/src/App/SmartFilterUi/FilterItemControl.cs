/*
 * Provides one editable row of a smart filter: a field drop-down, an operator drop-down, a value
 * box, and remove and add buttons. FillItems loads the drop-downs with wrapper items whose
 * ToString supplies the localized labels from FilterEvaluator, and the Field, Rule and Value
 * properties read and set the row through those items. Pressing remove or add calls the subscribed
 * delegate with the row's Index, which leaves the actual insertion or removal to the handler.
 * Validate checks the row and marks the first invalid control through the ErrorProvider, and the
 * change handlers clear those marks as the user corrects the input.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using App.Export;
using App.SmartFilterUi;

namespace App.SmartFilterUi
{
	public class FilterItemControl : UserControl
	{
		#region Declarations

		private RemoveRequestedHandler removeRequested;
		private AddRequestedHandler addRequested;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cboField;
		private System.Windows.Forms.ComboBox cboRule;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ErrorProvider errorProvider;

		#endregion

		#region Public interfaces

		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}
		/// <summary>
		/// Passed unchanged to the remove and add handlers; it stays -1 when the parameterless
		/// constructor is used and nothing assigns it.
		/// </summary>
		private int index = -1;

		/// <summary>
		/// Returns Undefined when nothing is selected. The setter selects the first item with that
		/// field and leaves the selection unchanged if none matches, for example for Undefined.
		/// </summary>
		public ContactField Field
		{
			get
			{
				if (this.cboField.SelectedItem == null)
					return ContactField.Undefined;

				return ((FieldItem)this.cboField.SelectedItem).Field;
			}
			set
			{
				foreach (FieldItem item in this.cboField.Items)
				{
					if (item.Field == value)
					{
						this.cboField.SelectedItem = item;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Works like Field. Selecting a different rule fires cboRule_SelectedIndexChanged, which
		/// enables or disables the value box.
		/// </summary>
		public FilterOperator Rule
		{
			get
			{
				if (this.cboRule.SelectedItem == null)
					return FilterOperator.Undefined;

				return ((RuleItem)this.cboRule.SelectedItem).Rule;
			}
			set
			{
				foreach (RuleItem item in this.cboRule.Items)
				{
					if (item.Rule == value)
					{
						this.cboRule.SelectedItem = item;
						break;
					}
				}
			}
		}

		public string Value
		{
			get { return this.tbValue.Text; }
			set { this.tbValue.Text = value; }
		}

		#endregion

		#region Events and event handlers

		/// <summary>
		/// Assigning adds the handler to the ones already held instead of replacing them, so
		/// setting it twice makes one click call both. The getter returns the combined delegate.
		/// </summary>
		public RemoveRequestedHandler ControlRemoveMe
		{
			get { return this.removeRequested; }

			set { this.removeRequested += value; }
		}

		/// <summary>
		/// Subscribes the same way as ControlRemoveMe.
		/// </summary>
		public AddRequestedHandler ControlAddMore
		{
			get { return this.addRequested; }

			set { this.addRequested += value; }
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public FilterItemControl()
		{
			// InitializeComponent must run first, because it creates the combo boxes that
			// FillItems adds to.
			this.InitializeComponent();
			this.FillItems();
		}

		public FilterItemControl(int iIndex)
		{
			this.index = iIndex;

			this.InitializeComponent();
			this.FillItems();
		}

		public void SetAddEnabled(bool iAllow)
		{
			this.btnAdd.Enabled = iAllow;
		}

		public void SetRemoveEnabled(bool iAllow)
		{
			this.btnRemove.Enabled = iAllow;
		}

		/// <summary>
		/// Checks field, operator and value in that order and returns at the first failure, so
		/// later controls keep whatever error mark they had. An empty value fails only when the
		/// operator needs one; IsEmpty with an empty box passes. Passing an empty string to
		/// SetError removes the mark.
		/// </summary>
		public bool Validate()
		{
			if (this.cboField.SelectedItem == null)
			{
				this.errorProvider.SetError(this.cboField, App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FILTER_FIELD_NOT_VALID"));
				return false;
			}
			else
				this.errorProvider.SetError(this.cboField, "");

			if (this.cboRule.SelectedItem == null)
			{
				this.errorProvider.SetError(this.cboRule, App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FILTER_CRITERIA_NOT_VALID"));
				return false;
			}
			else
				this.errorProvider.SetError(this.cboRule, "");

			if ((this.tbValue.Text.Length == 0) && (this.IsValueRequired()))
			{
				this.errorProvider.SetError(this.tbValue, App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FILTER_VALUE_NOT_VALID"));
				return false;
			}
			else
				this.errorProvider.SetError(this.tbValue, "");

			return true;
		}

		/// <summary>
		/// The items are added in this fixed order, which is their order in the drop-downs. Nothing
		/// is selected afterwards, so Field and Rule start as Undefined.
		/// </summary>
		private void FillItems()
		{
			// Fields

			this.cboField.Items.Add(new FieldItem(ContactField.Name));
			this.cboField.Items.Add(new FieldItem(ContactField.FirstName));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressPOBox));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressStreet));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressLocality));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressRegion));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressPostal));
			this.cboField.Items.Add(new FieldItem(ContactField.AddressCountry));
			this.cboField.Items.Add(new FieldItem(ContactField.Telephone));
			this.cboField.Items.Add(new FieldItem(ContactField.eMail));
			this.cboField.Items.Add(new FieldItem(ContactField.URL));
			this.cboField.Items.Add(new FieldItem(ContactField.Org));
			this.cboField.Items.Add(new FieldItem(ContactField.FullName));
			this.cboField.Items.Add(new FieldItem(ContactField.Title));
			this.cboField.Items.Add(new FieldItem(ContactField.Group));
			this.cboField.Items.Add(new FieldItem(ContactField.IM));

			// Rules

			this.cboRule.Items.Add(new RuleItem(FilterOperator.IsEmpty));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.IsNotEmpty));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.Has));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.HasNot));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.Is));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.IsNot));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.StartsWith));
			this.cboRule.Items.Add(new RuleItem(FilterOperator.EndsWith));
		}

		/// <summary>
		/// Only IsEmpty and IsNotEmpty need no value. With no rule selected, Rule is Undefined and
		/// a value counts as required.
		/// </summary>
		private bool IsValueRequired()
		{
			bool required = true;

			switch (this.Rule)
			{
				case FilterOperator.IsEmpty:
				case FilterOperator.IsNotEmpty:
					required = false;
					break;
			}

			return required;
		}

		#region Private Events and Methods

		/// <summary>
		/// The field value has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboField_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cboField.SelectedItem != null)
				this.errorProvider.SetError(this.cboField, "");
		}

		/// <summary>
		/// The rule value has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboRule_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Disables the value box for IsEmpty and IsNotEmpty; its text is kept, not cleared.
			this.tbValue.Enabled = this.IsValueRequired();

			if (this.cboRule.SelectedItem != null)
				this.errorProvider.SetError(this.cboRule, "");
		}

		/// <summary>
		/// The value text has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tbValue_TextChanged(object sender, EventArgs e)
		{
			// Clears the value error once text appears, but only when the current operator
			// requires a value.
			if (this.tbValue.Text.Length > 0)
			{
				if (this.IsValueRequired())
					this.errorProvider.SetError(this.tbValue, "");
			}
		}

		/// <summary>
		/// The remove control button has been clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Nothing happens when no handler has been subscribed.
			if (this.removeRequested != null)
				this.removeRequested(this.index);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (this.addRequested != null)
				this.addRequested(this.index);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Disposing the designer container also disposes the ErrorProvider it owns.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The DropDownList style on both combo boxes stops free typing. So SelectedItem is only
		/// ever null or one of the FieldItem or RuleItem objects added by FillItems, which the
		/// casts in Field and Rule rely on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cboField = new System.Windows.Forms.ComboBox();
			this.cboRule = new System.Windows.Forms.ComboBox();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			//
			// cboField
			//
			this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboField.FormattingEnabled = true;
			this.cboField.Location = new System.Drawing.Point(5, 3);
			this.cboField.Name = "cboField";
			this.cboField.Size = new System.Drawing.Size(161, 21);
			this.cboField.TabIndex = 0;
			this.cboField.SelectedIndexChanged += new System.EventHandler(this.cboField_SelectedIndexChanged);
			//
			// cboRule
			//
			this.cboRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRule.FormattingEnabled = true;
			this.cboRule.Location = new System.Drawing.Point(172, 3);
			this.cboRule.Name = "cboRule";
			this.cboRule.Size = new System.Drawing.Size(138, 21);
			this.cboRule.TabIndex = 1;
			this.cboRule.SelectedIndexChanged += new System.EventHandler(this.cboRule_SelectedIndexChanged);
			//
			// tbValue
			//
			this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbValue.Location = new System.Drawing.Point(316, 4);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(172, 20);
			this.tbValue.TabIndex = 2;
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			//
			// btnRemove
			//
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Location = new System.Drawing.Point(494, 4);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(20, 20);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "-";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			//
			// btnAdd
			//
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Location = new System.Drawing.Point(515, 4);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(20, 20);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Text = "+";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			//
			// errorProvider
			//
			this.errorProvider.ContainerControl = this;
			//
			// SmartFilterItem
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.cboRule);
			this.Controls.Add(this.cboField);
			this.Name = "SmartFilterItem";
			this.Size = new System.Drawing.Size(542, 27);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Public Event Handler Delegates

		/// <summary>
		/// Signature for the row asking its owner to remove it; the argument is the row's Index.
		/// </summary>
		public delegate void RemoveRequestedHandler(int iIndex);

		/// <summary>
		/// Signature for the row asking its owner to add a row, also carrying the row's Index.
		/// </summary>
		public delegate void AddRequestedHandler(int iIndex);

		#endregion

		#region Private Event Handler Classes

		/// <summary>
		/// A class for filter field combobox items.
		/// </summary>
		private class FieldItem
		{
			private ContactField field;

			public ContactField Field
			{
				get { return this.field; }
			}

			public FieldItem(ContactField iField)
			{
				this.field = iField;
			}

			/// <summary>
			/// The combo box shows the result of ToString as the item text, so each entry displays
			/// the localized field label, and an unmapped field shows blank.
			/// </summary>
			public override string ToString()
			{
				return FilterEvaluator.GetFieldText(this.field);
			}
		}

		/// <summary>
		/// A class for filter rule combobox items.
		/// </summary>
		private class RuleItem
		{
			private FilterOperator rule;

			public FilterOperator Rule
			{
				get { return this.rule; }
			}

			public RuleItem(FilterOperator iRule)
			{
				this.rule = iRule;
			}

			/// <summary>
			/// Likewise supplies the localized operator label shown in the rule drop-down.
			/// </summary>
			public override string ToString()
			{
				return FilterEvaluator.GetRuleText(this.rule);
			}
		}

		#endregion
	}
}
