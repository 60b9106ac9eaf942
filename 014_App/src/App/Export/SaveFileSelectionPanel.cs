/*
 * A user control with two radio buttons that chooses whether an export covers all items or only
 * the selected ones. The choice is held in m_Selection. Setting either property calls
 * UpdateRadioStates, which syncs the buttons with the stored values. While SelectedEnabled is
 * false, the Selected button is disabled and the value is forced to All. When the user clicks a
 * button, the CheckedChanged handler writes the choice back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Localization;
using l;

namespace App.Export
{
    public class SaveFileSelectionPanel : System.Windows.Forms.UserControl
    {
        #region Fields (6) 

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The default of All matches the designer, which checks _rdAll at start.
        /// </summary>
        private ExportSelection m_Selection = ExportSelection.All;
        /// <summary>
        /// When this is false, the export is limited to All; see UpdateRadioStates.
        /// </summary>
        private bool m_SelectedEnabled = true;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton _rdSelected;
        private System.Windows.Forms.RadioButton _rdAll;

        #endregion Fields 

        #region Properties (2) 

        public bool SelectedEnabled
        {
            get { return m_SelectedEnabled; }
            set
            {
                m_SelectedEnabled = value;
                UpdateRadioStates();
            }
        }

        public ExportSelection Selection
        {
            get { return m_Selection; }
            set
            {
                m_Selection = value;
                UpdateRadioStates();
            }
        }

        #endregion Properties 

        #region Enumerations (1) 

        public enum ExportSelection : int
        {
            All = 0,
            Selected = 1
        }

        #endregion Enumerations 

        #region Constructors (1) 

        public SaveFileSelectionPanel()
        {
            InitializeComponent();
            UpdateRadioStates();
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
        }

        #endregion Constructors 

        #region Methods (3) 

        // Protected Methods (2) 

        protected void UpdateRadioStates()
        {
            _rdSelected.Enabled = SelectedEnabled;
            ExportSelection selection = Selection;
            _rdSelected.Checked = (SelectedEnabled && selection == ExportSelection.Selected);
            m_Selection = selection;
            if (!SelectedEnabled)
            {
                // Example: with SelectedEnabled false and Selection set to Selected, _rdSelected
                // ends up disabled and unchecked, m_Selection becomes All, and _rdAll is checked.
                m_Selection = ExportSelection.All;
            }
            _rdAll.Checked = (Selection == ExportSelection.All);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (1) 

        private void _radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The handler runs for both buttons, including the one being unchecked. Reading only
            // _rdAll gives the same answer in every call.
            m_Selection = (_rdAll.Checked) ? ExportSelection.All : ExportSelection.Selected;
        }

        #endregion Methods 

        #region Windows Form Designer generated code 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._rdSelected = new System.Windows.Forms.RadioButton();
            this._rdAll = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._rdSelected);
            this.groupBox1.Controls.Add(this._rdAll);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(427, 69);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "_LB_EXPORT_SELECTION";
            // 
            // _rdSelected
            // 
            this._rdSelected.AutoSize = true;
            this._rdSelected.Location = new System.Drawing.Point(6, 43);
            this._rdSelected.Name = "_rdSelected";
            this._rdSelected.Size = new System.Drawing.Size(156, 17);
            this._rdSelected.TabIndex = 3;
            this._rdSelected.Text = "_LB_EXPORT_SELECTED";
            this._rdSelected.UseVisualStyleBackColor = true;
            this._rdSelected.CheckedChanged += new System.EventHandler(this._radioButton_CheckedChanged);
            // 
            // _rdAll
            // 
            this._rdAll.AutoSize = true;
            this._rdAll.Checked = true;
            this._rdAll.Location = new System.Drawing.Point(6, 19);
            this._rdAll.Name = "_rdAll";
            this._rdAll.Size = new System.Drawing.Size(119, 17);
            this._rdAll.TabIndex = 2;
            this._rdAll.TabStop = true;
            this._rdAll.Text = "_LB_EXPORT_ALL";
            this._rdAll.UseVisualStyleBackColor = true;
            this._rdAll.CheckedChanged += new System.EventHandler(this._radioButton_CheckedChanged);
            // 
            // SaveFileSelectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "SaveFileSelectionPanel";
            this.Size = new System.Drawing.Size(427, 69);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
