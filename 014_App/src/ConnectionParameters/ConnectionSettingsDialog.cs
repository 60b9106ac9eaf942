/*
 * Holds the connection settings dialog's tab pages, colours and options, and records whether the
 * user changed anything. Change handlers for check boxes, list boxes and radios set the Changed
 * flag, and the check box handler also shows or hides the radio buttons on the Wi-Fi security tab.
 * UpdatePools builds one hidden radio per smart connect pool, once, on the first call that finds
 * pools. It preselects the first radio, and _objectSender then tracks the last pool radio clicked.
 * EnableWireless removes the wireless tab or puts it back as the first tab.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using App.Common;
using App.Contacts;
using App.Logging;

namespace ConnectionParameters
{
   public partial class ConnectionSettingsDialog : Form
    {
        private IContainer components = null;
        private Label label4;
        private EasyLine easyLine2;
        private Label labelBackTitle;

        private Button buttonSave;
        private Button buttonCancel;
        private TabPage tabPageWisprAuth;

        private TabPage tabPageFavorites;
        private CheckedListBox checkedListBoxFavorites;
        private TabPage tabPageWireless;
        private TabPage tabPageWifiSecurity;

        private CheckBox checkBoxAutoWifiSel;
        private CheckBox checkBoxReconnect;
        private CheckBox checkBoxUseSelectedWifiHotspot;

        private AdvancedSettingsDialog advancedSettingsDialog;
        private Label label2;
        private Label label1;
        private PictureBox pictureBoxBigLogo;
        private PictureBox pictureBox1;

        /// <summary>
        /// Set by each change handler and never cleared in this class; read through Changed.
        /// </summary>
        bool _changed = false;
        Color _backGroundColor = Color.White;

        /// <summary>
        /// The checked pool radio: the first generated one by default, then whichever one was
        /// clicked last.
        /// </summary>
        Object _objectSender = null;
        /// <summary>
        /// Makes UpdatePools create pool radios only once, on the first call that finds a nonempty
        /// pool list.
        /// </summary>
        bool _isPoolDownloaded = false;

        public bool Changed
        {
            get { return _changed; }
        }

        public Color DarkBackGroundColor
        {
            get { return _backGroundColor; }
            set
            {
                _backGroundColor = value;
                darkTabControl.DarkBackGroundColor = _backGroundColor;
            }
        }

        /// <summary>
        /// The getter reads the form's own BackColor, while the setter paints the tab control and
        /// the four tab pages.
        /// </summary>
        public Color BackColorDlg
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                darkTabControl.BackGroundColor = value;
                darkTabControl.BackColor = darkTabControl.BackGroundColor;

                tabPageWisprAuth.BackColor = darkTabControl.BackGroundColor;
                tabPageWireless.BackColor = darkTabControl.BackGroundColor;
                tabPageWifiSecurity.BackColor = darkTabControl.BackGroundColor;
                tabPageFavorites.BackColor = darkTabControl.BackGroundColor;
            }
        }

        public bool ShowWizardSmartConnect
        {
            get { return checkBoxAutoWifiSel.Checked; }
            set { checkBoxAutoWifiSel.Checked = value; }
        }

        public bool Reconnect
        {
            get { return checkBoxReconnect.Checked; }
            set { checkBoxReconnect.Checked = value; }
        }

        /// <summary>
        /// Write-only. False removes the wireless tab; true, when the tab is absent, puts it back
        /// at index 0 and selects it. Removing an absent tab or adding a present one does nothing.
        /// </summary>
        public bool EnableWireless
        {
            set
            {
                if (value == false && darkTabControl.TabPages.Contains(tabPageWireless))
                {
                    darkTabControl.TabPages.Remove(tabPageWireless);
                }
                else if (value == true && !darkTabControl.TabPages.Contains(tabPageWireless))
                {
                    // The existing pages are copied out, the collection is cleared, and they are
                    // re-added after the wireless tab, so it lands first while the others keep
                    // their order.
                    TabPage[] tab = new TabPage[darkTabControl.TabPages.Count];
                    for (int i = 0; i < darkTabControl.TabPages.Count; i++)
                    {
                        tab[i] = darkTabControl.TabPages[i];
                    }
                    darkTabControl.TabPages.Clear();
                    darkTabControl.TabPages.Add(tabPageWireless);
                    darkTabControl.TabPages.AddRange(tab);
                    darkTabControl.SelectTab(0);
                }
            }
        }

        void CheckedListBoxFormat_Changed(object sender, EventArgs e)
        {
            _changed = true;
        }

        private void RadioButtons_Changed(object sender, EventArgs e)
        {
            _changed = true;
            _objectSender = sender;
        }

        /// <summary>
        /// Whichever box fired, pool radio visibility is reapplied from the "use selected hotspot"
        /// check box.
        /// </summary>
        private void CheckBoxes_Changed(object sender, EventArgs e)
        {
            _changed = true;
            UpdatePoolControls(checkBoxUseSelectedWifiHotspot.Checked);
        }

        /// <summary>
        /// Radios start 10 px right of label1 and 15 px below the hotspot check box, each 17 + 5 =
        /// 22 px below the previous one. For example, three pools sit at offsets 0, 22 and 44, with
        /// tab indices label1.TabIndex + 1, + 2, + 3.
        /// </summary>
        private void UpdatePools()
        {
            Point controlStart, poolRadio;
            IList<ActiveSync.ControlFile> pools;

            controlStart = label1.Location;
            poolRadio = new Point(controlStart.X + 10, checkBoxUseSelectedWifiHotspot.Location.Y + checkBoxUseSelectedWifiHotspot.Size.Height + 15);
            pools = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager().GetPools();

            // An empty pool list leaves _isPoolDownloaded false, so a later call can still build
            // the radios.
            if (pools.Count != 0 && !_isPoolDownloaded)
            {
                int cRadio = 0;
                int hRadio = 0;

                _isPoolDownloaded = true;
                foreach (ActiveSync.ControlFile pool in pools)
                {
                    RadioButton rbtnPool = new RadioButton();

                    rbtnPool.AutoSize = true;
                    // Only the first pool radio starts checked and is recorded in _objectSender.
                    rbtnPool.Checked = cRadio == 0;

                    if (rbtnPool.Checked)
                    {
                        _objectSender = rbtnPool;
                    }

                    rbtnPool.Location = new System.Drawing.Point(poolRadio.X, poolRadio.Y + hRadio);
                    rbtnPool.Name = "rd_" + cRadio.ToString();
                    rbtnPool.Size = new System.Drawing.Size(47, 17);
                    rbtnPool.TabIndex = label1.TabIndex + cRadio + 1;
                    rbtnPool.TabStop = true;
                    // Stays hidden until UpdatePoolControls shows it.
                    rbtnPool.Visible = false;
                    rbtnPool.Text = Localizer2.Decode(pool.Label);
                    rbtnPool.UseVisualStyleBackColor = true;
                    rbtnPool.Click += new System.EventHandler(RadioButtons_Changed);

                    tabPageWifiSecurity.Controls.Add(rbtnPool);

                    cRadio++;
                    hRadio += rbtnPool.Size.Height + 5;
                }
            }
        }

        /// <summary>
        /// Acts on every RadioButton directly on the Wi-Fi security tab, not only the generated
        /// pool radios.
        /// </summary>
        private void UpdatePoolControls(bool show)
        {
            foreach (Control ctrl in tabPageWifiSecurity.Controls)
            {
                if (ctrl is RadioButton)
                {
                    (ctrl as RadioButton).Visible = show;
                }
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
    }
}
