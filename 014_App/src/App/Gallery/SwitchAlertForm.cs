/*
 * Confirmation dialog that asks whether to switch now or later. It returns OK or Cancel as its
 * dialog result, and on load it resizes itself to fit the text it was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Gallery
{
    public partial class SwitchAlertForm : Form
    {
        private bool alwaysAsk;

        /// <summary>
        /// Sets the AlertText property.
        /// </summary>
        public string AlertText
        {
            set
            {
                textLabel.Text = value;
            }
        }
        public bool AlwaysAsk
        {
            get { return alwaysAsk; }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // A negative value means the check box plus a 20-pixel gap runs into the Now button.
            // With Now at 137 and the check box ending at 130, diff is -13, so the form widens by
            // 13.
            int diff = nowButton.Left - (alwaysAskCheck.Right + 20);
            if (diff < 0)
            {
                Width -= diff;
            }
            int old_height = textLabel.Height;
            // Caps the label's width at the form width minus equal margins, so auto-size wraps the
            // text and only its height changes; the form then shrinks or grows by that change.
            textLabel.MaximumSize = new Size(Width - textLabel.Left * 2, 1000);
            textLabel.AutoSize = true;
            int delta = old_height - textLabel.Height;
            Height -= delta;

            BringToFront();
        }

        private void OnLaterClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OnNowClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
