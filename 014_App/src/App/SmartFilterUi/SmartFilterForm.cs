/*
 * Edits a FilterSet in a dialog with three parts: a name, a match scope chosen from two ItemScope
 * values, and a vertical stack of FilterItemControl rows inside the rules group box. The
 * constructor fills the scope combo. OnShown copies the set's name, scope and clauses into the
 * rows, calling InsertAt for each clause after the first. Each row's add and remove requests come
 * back to OnAddControl and RemoveAt, which rebuild the group box, shift the later rows by one row
 * height, renumber them and resize the form. Closing with OK runs OkToClose, which checks every
 * row and, if all pass, replaces the set's contents.
 */
namespace App.SmartFilterUi
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using App.Core;
	using App.Localization;
	using App.Logging;
	using l;

	public class SmartFilterForm : Form
	{
		#region Private members
		/// <summary>
		/// The set passed to the constructor; only OkToClose writes to it, and only when the dialog
		/// closes with OK.
		/// </summary>
		private FilterSet m_Filters;
		private IContainer c_Container;
		private TextBox tbName;
		private Label lbName;
		private Button btnCancel;
		private Button btnOK;
		private GroupBox gbRules;
		private FilterItemControl smartFilterItem1;
		private ComboBox cboMatchRule;
		private Label lbMatchRule;
		#endregion Private members

		/// <summary>
		/// Combo entry wrapping an ItemScope; ToString supplies the shown text, and OkToClose reads
		/// MatchRule back from the selected entry.
		/// </summary>
		private class MatchRuleItem
		{
			private ItemScope m_MatchRule;
			public ItemScope MatchRule { get { return m_MatchRule; } }

			/// <summary>
			/// Construct a MatchRuleItem
			/// </summary>
			/// <param name="iMatch">The match rule of the item</param>
			public MatchRuleItem(ItemScope iMatch)
			{
				m_MatchRule = iMatch;
			}

			/// <summary>
			/// Return the match rule as the content for this item
			/// </summary>
			/// <returns>string of the content</returns>
			public override string ToString()
			{
				return FilterEvaluator.GetMatchModeText(m_MatchRule);
			}
		};
	
		/// <summary>
		/// Remove an item from the group box and update other items
		/// </summary>
		/// <param name="iIndex">index of the item to remove</param>
		private void RemoveAt(int iIndex)
		{
			// Rows are copied into a list so the group box can be cleared and refilled in the new
			// order. For example, with rows 0..2 and iIndex 1, row 2 moves up by the first row's
			// height and gets Index 1, and then row 1 is dropped.
			ArrayList list = new ArrayList();
			for (int i = 0; i < gbRules.Controls.Count; ++i)
			{
				list.Add(gbRules.Controls[i]);
			}
			
			if (list.Count == 0) {
				return;
			}

			// resize the form first
			Size = new Size(Size.Width, Size.Height - ((FilterItemControl)list[0]).Size.Height);

			// and the following items will have to bring everything up
			for (int i = iIndex + 1; i < list.Count; i++)
			{
				FilterItemControl item = (FilterItemControl)list[i];
				item.Location = new Point(item.Location.X, item.Location.Y - ((FilterItemControl)list[0]).Size.Height);
				item.Index = i - 1;
			}

			list.RemoveAt(iIndex);

			// Redraw
			gbRules.Controls.Clear();
			gbRules.Controls.AddRange((Control[])list.ToArray(typeof(Control)));
			
			// The first item can only be removed when it is not the only one
			((FilterItemControl)gbRules.Controls[0]).SetRemoveEnabled(gbRules.Controls.Count == 1 ? false : true);
			
			// All items allow adding more while there are fewer than 16
			for (int i = 0; i < gbRules.Controls.Count; i++)
			{
				((FilterItemControl)gbRules.Controls[i]).SetAddEnabled(gbRules.Controls.Count < 16 ? true : false);
			}
		}

		/// <summary>
		/// Handler of ControlAddMore event, insert a new control after the given one
		/// </summary>
		/// <param name="iIndex">index of the control that asked for a new one</param>
		private void OnAddControl(int iIndex)
		{
			// The new row goes directly after the requesting row, with an undefined field and rule
			// and an empty value.
			InsertAt(iIndex + 1, ContactField.Undefined, FilterOperator.Undefined, "");
		}

		public SmartFilterForm(FilterSet iFilter)
		{
			InitializeComponent();

			Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());

			ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);

			m_Filters = iFilter;

			cboMatchRule.Items.Add(new MatchRuleItem(ItemScope.All));
			cboMatchRule.Items.Add(new MatchRuleItem(ItemScope.One));

			// All is preselected; OnShown switches to the set's own scope if it matches a combo
			// entry.
			cboMatchRule.SelectedIndex = 0;
		}

		/// <summary>
		/// Insert a control to the group box and update other items
		/// </summary>
		/// <param name="iIndex">index to insert the new control</param>
		/// <param name="iField">'field' value of the control to add</param>
		/// <param name="iRule">'rule' value of the control to add</param>
		/// <param name="iValue">a string which is the 'value' value of the control to add</param>
		private void InsertAt(int iIndex, ContactField iField, FilterOperator iRule, string iValue)
		{
			// An iIndex equal to the row count appends at the end; a larger one inserts nothing.
			if (iIndex > gbRules.Controls.Count) return;

			ArrayList list = new ArrayList();
			for (int i = 0; i < gbRules.Controls.Count; ++i)
			{
				list.Add(gbRules.Controls[i]);
			}
			
			// With an empty box nothing is inserted, so the designer's first row must stay in
			// place.
			if (list.Count == 0) {
				return;
			}
			
			FilterItemControl item = new FilterItemControl(iIndex);

			if (item != null) {
				Localizer2.CurSkin.ApplyStyleToControl(item);
				item.ControlRemoveMe = new FilterItemControl.RemoveRequestedHandler(RemoveAt);
				item.ControlAddMore = new FilterItemControl.AddRequestedHandler(OnAddControl);
				item.Field = iField;
				item.Rule = iRule;
				item.Value = iValue;
				
				list.Insert(iIndex, item);

				// resize the form first
				Size = new Size(Size.Width, Size.Height + ((FilterItemControl)list[0]).Size.Height);

				// and the following items will have to bring everything down
				for (int i = iIndex - 1; i < list.Count - 1; i++)
				{
					FilterItemControl curItem = (FilterItemControl)list[i];
					FilterItemControl nextItem = (FilterItemControl)list[i + 1];
					nextItem.Location = new Point(curItem.Location.X, curItem.Location.Y + ((FilterItemControl)list[0]).Size.Height);
					nextItem.Index = i + 1;
				}

				// Redraw
				gbRules.Controls.Clear();
				gbRules.Controls.AddRange((Control[])list.ToArray(typeof(Control)));
			}

			// The first item can only be removed when it is not the only one
			((FilterItemControl)gbRules.Controls[0]).SetRemoveEnabled(gbRules.Controls.Count == 1 ? false : true);

			// All items allow adding more while there are fewer than 16
			for (int i = 0; i < gbRules.Controls.Count; i++)
			{
				((FilterItemControl)gbRules.Controls[i]).SetAddEnabled(gbRules.Controls.Count < 16 ? true : false);
			}
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			// The designer starts OK disabled, and setting tbName.Text in OnShown raises this
			// handler, so a set that already has a name opens with OK enabled.
			btnOK.Enabled = (tbName.Text.Length > 0);
		}

		private void OkToClose(object sender, FormClosingEventArgs e)
		{
			// If any row fails Validate, the close is cancelled and m_Filters is left unchanged.
			if (DialogResult == DialogResult.OK) {
				foreach (Control item in gbRules.Controls)
				{
					if (!((FilterItemControl)item).Validate()) {
						e.Cancel = true;
						return;
					}
				}

				// The old clauses are cleared and one clause is added per row. Each row has
				// already passed Validate in the loop above.
				m_Filters.Clear();
				
				m_Filters.Name = tbName.Text;

				m_Filters.MatchRule = ((MatchRuleItem)cboMatchRule.SelectedItem).MatchRule;

				foreach (Control item in gbRules.Controls) {
					if (((FilterItemControl)item).Validate()) {
						FilterClause nextItem = new FilterClause();
						nextItem.Field = ((FilterItemControl)item).Field;
						nextItem.Rule = ((FilterItemControl)item).Rule;
						nextItem.Value = ((FilterItemControl)item).Value;

						m_Filters.AddFilterItem(nextItem);
					}
				}
			}
		}

		private void OnShown(object sender, EventArgs e)
		{
			tbName.Text = m_Filters.Name;

			foreach (MatchRuleItem _Match in cboMatchRule.Items) {
				if (_Match.MatchRule == m_Filters.MatchRule) {
					cboMatchRule.SelectedItem = _Match;

					break;
				}
			}
			
			// Wires up the designer's row, replacing its Index of -1 with 0. Its remove button
			// stays off while it is the only row.
			smartFilterItem1.ControlRemoveMe = new FilterItemControl.RemoveRequestedHandler(RemoveAt);
			smartFilterItem1.ControlAddMore = new FilterItemControl.AddRequestedHandler(OnAddControl);
			smartFilterItem1.Index = 0;
			smartFilterItem1.SetRemoveEnabled(false);

			// Only sets in the new format load their clauses, and items[0] is read directly, so
			// such a set is expected to hold at least one clause. Otherwise the row keeps its
			// designer defaults.
			if (m_Filters.IsUsingNewFormat()) {
				FilterClause[] items = m_Filters.Items;

				smartFilterItem1.Field = items[0].Field;
				smartFilterItem1.Rule = items[0].Rule;
				smartFilterItem1.Value = items[0].Value;

				for (int i = 1; i < items.GetLength(0); i++) {
					// Each call sees i rows already present, so it appends at the end.
					InsertAt(i, items[i].Field, items[i].Rule, items[i].Value);
				}
			}
		} //OnShown

		protected override void Dispose(bool disposing)
		{
			if (disposing && (c_Container != null))
			{
				c_Container.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out one rule row in a 60-high group box anchored on all sides, so the box follows
		/// the height changes made by InsertAt and RemoveAt. The underscore texts are passed
		/// through ControlLocalizer.Localize in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbName = new System.Windows.Forms.TextBox();
			this.lbName = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbRules = new System.Windows.Forms.GroupBox();
			this.smartFilterItem1 = new FilterItemControl();
			this.cboMatchRule = new System.Windows.Forms.ComboBox();
			this.lbMatchRule = new System.Windows.Forms.Label();
			this.gbRules.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbName
			// 
			this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbName.Location = new System.Drawing.Point(11, 26);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(270, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// lbName
			// 
			this.lbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbName.Location = new System.Drawing.Point(9, 9);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(272, 14);
			this.lbName.TabIndex = 0;
			this.lbName.Text = "_LB_SMARTSYNC2_SMARTFILTER_FILTER_ID";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(498, 130);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "_LB_CANCEL";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(417, 130);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "_LB_OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// gbRules
			// 
			this.gbRules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbRules.Controls.Add(this.smartFilterItem1);
			this.gbRules.Location = new System.Drawing.Point(12, 52);
			this.gbRules.Name = "gbRules";
			this.gbRules.Size = new System.Drawing.Size(561, 60);
			this.gbRules.TabIndex = 4;
			this.gbRules.TabStop = false;
			this.gbRules.Text = "_LB_SMARTSYNC2_SMARTFILTER_RULES";
			// 
			// smartFilterItem1
			// 
			this.smartFilterItem1.ControlAddMore = null;
			this.smartFilterItem1.ControlRemoveMe = null;
			this.smartFilterItem1.Field = ContactField.Undefined;
			this.smartFilterItem1.Index = -1;
			this.smartFilterItem1.Location = new System.Drawing.Point(9, 19);
			this.smartFilterItem1.Name = "smartFilterItem1";
			this.smartFilterItem1.Rule = FilterOperator.Undefined;
			this.smartFilterItem1.Size = new System.Drawing.Size(542, 27);
			this.smartFilterItem1.TabIndex = 0;
			this.smartFilterItem1.Value = "";
			// 
			// cboMatchRule
			// 
			this.cboMatchRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cboMatchRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMatchRule.FormattingEnabled = true;
			this.cboMatchRule.Location = new System.Drawing.Point(287, 26);
			this.cboMatchRule.Name = "cboMatchRule";
			this.cboMatchRule.Size = new System.Drawing.Size(286, 21);
			this.cboMatchRule.TabIndex = 3;
			// 
			// lbMatchRule
			// 
			this.lbMatchRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbMatchRule.Location = new System.Drawing.Point(284, 9);
			this.lbMatchRule.Name = "lbMatchRule";
			this.lbMatchRule.Size = new System.Drawing.Size(272, 14);
			this.lbMatchRule.TabIndex = 2;
			this.lbMatchRule.Text = "_LB_SMARTSYNC2_SMARTFILTER_RULES_MATCH";
			// 
			// SmartFilter
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnCancel;
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(585, 165);
			this.ControlBox = false;
			this.Controls.Add(this.lbMatchRule);
			this.Controls.Add(this.gbRules);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cboMatchRule);
			this.Controls.Add(this.lbName);
			this.Controls.Add(this.tbName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmartFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_LB_SMARTSYNC2_SMARTFILTER";
			this.Shown += new System.EventHandler(this.OnShown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OkToClose);
			this.gbRules.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	};
}
