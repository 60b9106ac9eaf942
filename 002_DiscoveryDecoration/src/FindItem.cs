using System;
using System.Windows.Forms;

namespace DiscoveryDecoration
{
    /// <summary>
    /// Asks for a device path and a device name to look up among the patterns.
    /// </summary>
    public partial class FindItem : Form
    {
        public FindItem()
        {
            InitializeComponent();
        }

        public string DevicePath
        {
            get { return f_tbDevicePath.Text; }
            set { f_tbDevicePath.Text = value; }
        }

        public string DeviceName
        {
            get { return f_tbDeviceName.Text; }
            set { f_tbDeviceName.Text = value; }
        }
    }
}
