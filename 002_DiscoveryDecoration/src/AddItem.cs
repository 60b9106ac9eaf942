/*
 * Implements a modal dialog for picking a device path pattern and a device name pattern from the
 * patterns held by a FileParser, or for typing new ones. The caller may set DevicePathPattern and
 * DeviceNamePattern before showing the dialog; Load copies them into the two combo boxes and fills
 * the path list. Each change to the path text refills the name list with that path's sub-pattern
 * names, and each change in either box re-checks whether OK may be enabled. On OK the typed texts
 * are copied back into the two properties for the caller to read.
 */
using System;
using System.Windows.Forms;

namespace DiscoveryDecoration
{
    public partial class AddItem : Form
    {
        /// <summary>
        /// The parser's pattern list is read again on every path change, not copied once.
        /// </summary>
        public AddItem(FileParser fileParser)
        {
            m_fileParser = fileParser;
            InitializeComponent();
        }

        private void AddItem_Load(object sender, EventArgs e)
        {
            if (m_fileParser.Patterns.patterns != null)
            {
                f_cbDevicePathPatterns.BeginUpdate();
                foreach (DecorationFilePattern pattern in m_fileParser.Patterns.patterns)
                {
                    f_cbDevicePathPatterns.Items.Add(pattern.szDevicePath);
                }
                f_cbDevicePathPatterns.EndUpdate();
            }
            // Preset values only seed the box text; null or empty leaves the box blank.
            if (!string.IsNullOrEmpty(m_strDevicePathPattern))
            {
                f_cbDevicePathPatterns.Text = m_strDevicePathPattern;
            }
            if (!string.IsNullOrEmpty(m_strDeviceNamePattern))
            {
                f_cbDeviceNamePattern.Text = m_strDeviceNamePattern;
            }
            f_cbDevicePathPatterns.Focus();
            f_btOK.Enabled = false;
        }

        /// <summary>
        /// Only this path writes the properties, so Cancel leaves the caller's preset values
        /// unchanged.
        /// </summary>
        private void f_btOK_Click(object sender, EventArgs e)
        {
            m_strDevicePathPattern = f_cbDevicePathPatterns.Text;
            m_strDeviceNamePattern = f_cbDeviceNamePattern.Text;
            DialogResult = DialogResult.OK;
        }

        public string DevicePathPattern
        {
            get { return m_strDevicePathPattern; }
            set { m_strDevicePathPattern = value; }
        }

        public string DeviceNamePattern
        {
            get { return m_strDeviceNamePattern; }
            set { m_strDeviceNamePattern = value; }
        }

        private void f_cbUpdateBtOk_TextUpdate(object sender, EventArgs e)
        {
            UpdateOKButton();
            UpdateDeviceNameCombo();
        }

        private void f_cbUpdateNameBtOk_TextUpdate(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void f_cbDevicePathPatterns_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
            UpdateDeviceNameCombo();
        }

        private void f_cbDeviceNamePattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        /// <summary>
        /// Uses the first pattern whose szDevicePath equals the path text exactly with ==, so
        /// letter case matters; with no match the name list stays empty.
        /// </summary>
        private void UpdateDeviceNameCombo()
        {
            f_cbDeviceNamePattern.BeginUpdate();
            f_cbDeviceNamePattern.Items.Clear();
            if (m_fileParser.Patterns.patterns != null)
            {
                foreach (DecorationFilePattern pattern in m_fileParser.Patterns.patterns)
                {
                    if (pattern.szDevicePath == f_cbDevicePathPatterns.Text)
                    {
                        foreach (DecorationFileSubPattern subpattern in pattern.subPatternContainer.subPatterns)
                        {
                            f_cbDeviceNamePattern.Items.Add(subpattern.szDeviceName);
                        }
                        break;
                    }
                }
            }
            f_cbDeviceNamePattern.EndUpdate();
        }

        private void UpdateOKButton()
        {
            // For example, path "X" with an empty name keeps OK disabled.
            f_btOK.Enabled = !string.IsNullOrEmpty(f_cbDeviceNamePattern.Text) && !string.IsNullOrEmpty(f_cbDevicePathPatterns.Text);
        }

        private FileParser m_fileParser = null;
        private string m_strDevicePathPattern = null;
        private string m_strDeviceNamePattern = null;
    }
}
