/*
 * Holds WISPr login and password text and flags whether either text box was edited. The flag is
 * never reset here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ConnectionParameters
{
    public partial class WisprCredentialsPanel : UserControl
    {
        private Color _darkBackGroundColor;

        bool _changed = false;

        public WisprCredentialsPanel()
        {
            InitializeComponent();
        }

        public Color DarkBackGroundColor
        {
            get { return _darkBackGroundColor; }
            set { _darkBackGroundColor = value; }
        }

        /// <summary>
        /// ReadOnly(true) marks the property read-only in the designer's property grid.
        /// </summary>
        [ReadOnly(true)]
        public bool Changed
        {
            get { return _changed; }
        }

        public string Login
        {
            get { return tbWisprLogin.Text; }
            // Setting Text to a different value raises TextChanged, so loading stored credentials
            // through Login or Password also sets Changed.
            set { tbWisprLogin.Text = value; }
        }

        public string Password
        {
            get { return tbWisprPassword.Text; }
            set { tbWisprPassword.Text = value; }
        }

        private void WisprCredentials_TextChanged(object sender, EventArgs e)
        {
            _changed = true;
        }

        private void TextBoxes_Changed(object sender, EventArgs e)
        {
            _changed = true;
        }
    }
}
