/*
 * Provides the General settings page: options for starting up, showing live content, choosing a
 * language and choosing the action on connection. The constructor records the phone and whether it
 * supports P2P, then loads the settings. Before display, SettingsForm.FitGeneralPage calls
 * FitContentWidth, which adds the generated radio buttons, binds the language list, applies the
 * skin and measures every child control to produce NewWidth. The form then widens itself by any
 * excess. The owner-drawn language list shows LanguageItem entries, whose names are title-cased.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using App.Logging;
using B;
using Calls;
using App.CallLists;
using Drivers;
using RadioAction = App.Logging.GeneralSettings.RadioAction;

namespace ConnectionParameters
{
    public partial class GeneralPage : UserControl
    {
        /// <summary>
        /// Null when the device given to the constructor is not a PhoneBase.
        /// </summary>
        protected PhoneBase MobileDevice = null;

        /// <summary>
        /// Buttons built by AddRadioButton, each tagged with its RadioAction. They join the page's
        /// controls only when FitContentWidth runs.
        /// </summary>
        private List<RadioButton> _lstRB = new List<RadioButton>();
        /// <summary>
        /// Zero until FitContentWidth has run.
        /// </summary>
        int newWidth;
        bool _changeLanguage;
        bool _isMobileSupportP2P;
        RadioAction _eActionOnConnection = RadioAction.None;
        private SettingsForm _formParent;
        private IContainer components;
        private PictureBox pictureBoxGeneral;
        private EasyLine easyLine1;
        private CheckBox checkBoxRunMelrarexAtStartup;
        private EasyLine easyLine3;
        private PictureBox pictureBoxLanguages;
        private Label labelLanguage;
        private ComboBox comboBoxLanguages;
        private EasyLine easyLine2;
        private PictureBox pictureBoxAction;
        private CheckBox checkBoxAlwaysAsk;
        private CheckBox cbShowLiveContent;

        /// <summary>
        /// iPhone may be any IDevice. P2P support is only queried when it is a PhoneBase;
        /// otherwise it counts as unsupported.
        /// </summary>
        public GeneralPage(IDevice iPhone, SettingsForm parent)
        {
            // This call is required by the designer.
            InitializeComponent();
            _formParent = parent;
            MobileDevice = iPhone as PhoneBase;

            if (MobileDevice != null)
            {
                _isMobileSupportP2P = MobileDevice.SupportP2P();
            }
            else
            {
                _isMobileSupportP2P = false;
            }

            // LoadSettings runs last, after _formParent, MobileDevice and _isMobileSupportP2P are
            // all set.
            LoadSettings();
        }

        /// <summary>
        /// Stacks buttons vertically: ioTop moves to the new button's Bottom, so the next one
        /// starts right below it. For example, a button at top 160 with height 24 moves ioTop to
        /// 184.
        /// </summary>
        private void AddRadioButton(RadioAction iAction, string iText, int left, ref int ioTop)
        {
            RadioButton lRB = new RadioButton();
            lRB.Tag = iAction;
            lRB.Text = iText;
            lRB.Left = left;
            lRB.Top = ioTop;
            lRB.AutoSize = true;
            ioTop = lRB.Bottom;
            _lstRB.Add(lRB);
        }

        /// <summary>
        /// Linear search by Tag that returns null when no button matches. The unboxing cast needs
        /// every Tag to be a RadioAction, and AddRadioButton makes sure of that.
        /// </summary>
        private RadioButton GetRB(RadioAction iAction)
        {
            foreach (RadioButton lRB in _lstRB)
            {
                if ((RadioAction)lRB.Tag == iAction)
                {
                    return lRB;
                }
            }

            return null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void GeneralItem_MouseDown(object sender, EventArgs e)
        {
        }

        private void LanguagesComboBoxData_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectIndex = comboBoxLanguages.SelectedIndex;
        }

        /// <summary>
        /// Skips index -1 and out-of-range indexes. Each item is cast to LanguageItem, so the bound
        /// list must hold LanguageItem objects. The text is drawn in the page font with the colors
        /// for the item's state.
        /// </summary>
        private void comboBoxLanguages_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1 || e.Index >= comboBoxLanguages.Items.Count)
                return;

            e.DrawBackground();
            LanguageItem item = (LanguageItem)comboBoxLanguages.Items[e.Index];
            if (item == null)
                return;

            e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
            e.Graphics.DrawString(item.Text, this.Font, new SolidBrush(e.ForeColor), new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

            if ((e.State & DrawItemState.Focus) != 0)
            {
                e.DrawFocusRectangle();
            }
        }

        private void checkBoxAlwaysAsk_CheckedChanged(object sender, EventArgs e)
        {

        }

        public void FitContentWidth()
        {
            Controls.AddRange(_lstRB.ToArray());

                // The display and value members are set before DataSource, so the binding uses
                // Text and ISO from the start.
                comboBoxLanguages.DisplayMember = "Text";
                comboBoxLanguages.ValueMember = "ISO";
                comboBoxLanguages.DataSource = CurrentApp.LanguagesList;
        
            
            // Styling comes before the measuring loop, so widths are measured with the fonts in
            // effect after styling.
            Localizer2.CurSkin.ApplyStyleToControl(this);

            // Starting at the current Width means the result is never narrower than the page.
            int maxRight = Width;

            foreach (Control c in Controls)
            {
                Size size = TextRenderer.MeasureText(c.Text, c.Font);
                int right = c.Left + size.Width;
                // For radio buttons and check boxes, the non-text part is added back, so right
                // becomes Left plus Width. For example, Left 73, text 140 and Width 160 give 73 +
                // 140 + 20 = 233. The type test is exact, so subclasses are not matched.
                if (c.GetType() == typeof(RadioButton) || c.GetType() == typeof(CheckBox))
                {
                    right += c.Width - size.Width;
                }
                // Fonts whose name contains this substring get an extra 10 pixels of width.
                if (c.Font.Name.IndexOf("Nokia") != -1)
                {
                    right += 10;
                }

                if (right > maxRight)
                {
                    maxRight = right;
                }
            }

            // Both branches give the larger of Width and maxRight. For example, Width 460 and a
            // widest right edge of 520 make NewWidth 520.
            if (maxRight > Width)
            {
                newWidth = maxRight;
            }
            else
            {
                newWidth = Width;
            }
        }

        [ReadOnly(true)]
        public bool LanguageChanged
        {
            get
            {
                return _changeLanguage;
            }
        }

        public int NewWidth
        {
            get
            {
                return newWidth;
            }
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
            this.pictureBoxGeneral = new System.Windows.Forms.PictureBox();
            this.checkBoxRunMelrarexAtStartup = new System.Windows.Forms.CheckBox();
            this.pictureBoxLanguages = new System.Windows.Forms.PictureBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguages = new System.Windows.Forms.ComboBox();
            this.pictureBoxAction = new System.Windows.Forms.PictureBox();
            this.easyLine2 = new ConnectionParameters.EasyLine();
            this.easyLine3 = new ConnectionParameters.EasyLine();
            this.easyLine1 = new ConnectionParameters.EasyLine();
            this.checkBoxAlwaysAsk = new System.Windows.Forms.CheckBox();
            this.cbShowLiveContent = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLanguages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAction)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxGeneral
            // 
            this.pictureBoxGeneral.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxGeneral.Name = "pictureBoxGeneral";
            this.pictureBoxGeneral.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxGeneral.TabIndex = 5;
            this.pictureBoxGeneral.TabStop = false;
            // 
            // checkBoxRunMelrarexAtStartup
            // 
            this.checkBoxRunMelrarexAtStartup.AutoSize = true;
            this.checkBoxRunMelrarexAtStartup.Location = new System.Drawing.Point(73, 23);
            this.checkBoxRunMelrarexAtStartup.Name = "checkBoxRunMelrarexAtStartup";
            this.checkBoxRunMelrarexAtStartup.Size = new System.Drawing.Size(152, 17);
            this.checkBoxRunMelrarexAtStartup.TabIndex = 1;
            this.checkBoxRunMelrarexAtStartup.Text = "_LB_RUN_AT_STARTUP";
            this.checkBoxRunMelrarexAtStartup.UseVisualStyleBackColor = true;
            // 
            // pictureBoxLanguages
            // 
            this.pictureBoxLanguages.Location = new System.Drawing.Point(19, 92);
            this.pictureBoxLanguages.Name = "pictureBoxLanguages";
            this.pictureBoxLanguages.Size = new System.Drawing.Size(39, 37);
            this.pictureBoxLanguages.TabIndex = 33;
            this.pictureBoxLanguages.TabStop = false;
            // 
            // labelLanguage
            // 
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Location = new System.Drawing.Point(70, 92);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(138, 13);
            this.labelLanguage.TabIndex = 11;
            this.labelLanguage.Text = "_LB_SELECT_LANGUAGE";
            // 
            // comboBoxLanguages
            // 
            this.comboBoxLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLanguages.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguages.FormattingEnabled = true;
            this.comboBoxLanguages.Location = new System.Drawing.Point(274, 89);
            this.comboBoxLanguages.Name = "comboBoxLanguages";
            this.comboBoxLanguages.Size = new System.Drawing.Size(169, 21);
            this.comboBoxLanguages.TabIndex = 12;
            this.comboBoxLanguages.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxLanguages_DrawItem);
            this.comboBoxLanguages.SelectedIndexChanged += new System.EventHandler(this.LanguagesComboBoxData_SelectedIndexChanged);
            // 
            // pictureBoxAction
            // 
            this.pictureBoxAction.Location = new System.Drawing.Point(19, 156);
            this.pictureBoxAction.Name = "pictureBoxAction";
            this.pictureBoxAction.Size = new System.Drawing.Size(39, 37);
            this.pictureBoxAction.TabIndex = 35;
            this.pictureBoxAction.TabStop = false;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_ACTION_ON_CONNECTION";
            this.easyLine2.Location = new System.Drawing.Point(2, 135);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(456, 15);
            this.easyLine2.TabIndex = 34;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine3
            // 
            this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine3.Caption = "_LB_LANGUAGE";
            this.easyLine3.Location = new System.Drawing.Point(2, 68);
            this.easyLine3.Name = "easyLine3";
            this.easyLine3.Size = new System.Drawing.Size(456, 15);
            this.easyLine3.TabIndex = 13;
            this.easyLine3.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_GENERAL_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(456, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // checkBoxAlwaysAsk
            // 
            this.checkBoxAlwaysAsk.AutoSize = true;
            this.checkBoxAlwaysAsk.Location = new System.Drawing.Point(73, 258);
            this.checkBoxAlwaysAsk.Name = "checkBoxAlwaysAsk";
            this.checkBoxAlwaysAsk.Size = new System.Drawing.Size(80, 17);
            this.checkBoxAlwaysAsk.TabIndex = 36;
            this.checkBoxAlwaysAsk.Text = "checkBox1";
            this.checkBoxAlwaysAsk.UseVisualStyleBackColor = true;
            this.checkBoxAlwaysAsk.Visible = false;
            this.checkBoxAlwaysAsk.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysAsk_CheckedChanged);
            // 
            // cbShowLiveContent
            // 
            this.cbShowLiveContent.AutoSize = true;
            this.cbShowLiveContent.Location = new System.Drawing.Point(73, 46);
            this.cbShowLiveContent.Name = "cbShowLiveContent";
            this.cbShowLiveContent.Size = new System.Drawing.Size(172, 17);
            this.cbShowLiveContent.TabIndex = 37;
            this.cbShowLiveContent.Text = "_LB_SHOW_LIVE_CONTENT";
            this.cbShowLiveContent.UseVisualStyleBackColor = true;
            // 
            // GeneralPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbShowLiveContent);
            this.Controls.Add(this.checkBoxAlwaysAsk);
            this.Controls.Add(this.pictureBoxAction);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.comboBoxLanguages);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.easyLine3);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxLanguages);
            this.Controls.Add(this.checkBoxRunMelrarexAtStartup);
            this.Controls.Add(this.pictureBoxGeneral);
            this.Name = "General";
            this.Size = new System.Drawing.Size(460, 327);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLanguages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAction)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// A language entry for the combo box, shown through Text and bound through ISO, which is
    /// read-only.
    /// </summary>
    public class LanguageItem
    {
        string _strText = "";
        string _strISO = "";

        public LanguageItem(string name, string iso)
        {
            // Title-cased with the current culture when constructed, so "french" becomes "French".
            // The Text setter stores later values exactly as given.
            _strText = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name);
            _strISO = iso;
        }

        public string Text
        {
            get { return _strText; }
            set { _strText = value; }
        }

        public string ISO
        {
            get { return _strISO; }
        }
    }
}
