/*
 * Groups an init-string text box and a pool panel so that a caller can read and set both through
 * two properties. InitString and Pools pass straight through to the child controls, so the values
 * are always those currently shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConnectionParameters
{
    public partial class PoolSelectionControl : UserControl
    {
        private IContainer components;
        private bool poolsEnabled = true;
        private Label labelTitle;
        private TextBox textBoxInitString;
        private Label labelInitString;
        private PictureBox pictureBoxInitString;
        private EasyLine easyLine1;
        private Panel panelPools;
        /// <summary>
        /// InitializeComponent runs first, so the controls it creates are in place when
        /// LoadSettings runs.
        /// </summary>
        public PoolSelectionControl()
        {
            InitializeComponent();
            LoadSettings();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        /// <summary>
        /// Reads and writes the text box directly, so the value is whatever is currently typed.
        /// </summary>
        public string InitString
        {
            get
            {
                return textBoxInitString.Text;
            }
            set
            {
                textBoxInitString.Text = value;
            }
        }
        public IList<ActiveSync.ControlFile> Pools
        {
            get
            {
                // Both accessors hand the list straight through to poolPanel, so the property keeps no
                // copy of its own.
                return poolPanel.Pools;
            }
            set
            {
                poolPanel.Pools = value;
            }
        }
        /// <summary>
        /// Write-only. The value is kept in poolsEnabled.
        /// </summary>
        public bool EnablePools
        {
            set
            {
                poolsEnabled = value;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
