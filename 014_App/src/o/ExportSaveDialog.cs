namespace o
{
    using System.Windows.Forms;

    /// <summary>
    /// The save dialog of the exports: title (SetTitle), filter list (SetFilter), a panel of options shown with it
    /// (SetOptionsPanel), then the file (GetFileName()) and filter (FilterIndex) chosen.
    /// </summary>
    public class ExportSaveDialog
    {
        private readonly SaveFileDialog dialog = new SaveFileDialog();
        private Control panel;
        private string filter = "";

        public void SetTitle(string iTitle)
        {
            dialog.Title = iTitle;
        }

        /// <summary>The chosen file.</summary>
        public string GetFileName()
        {
            return dialog.FileName;
        }

        /// <summary>The filter list, "Text (*.txt)|*.txt|...".</summary>
        public string GetFilter()
        {
            return filter;
        }

        public void SetFilter(string iFilter)
        {
            filter = iFilter ?? "";
        }

        /// <summary>A panel of options shown below the dialog.</summary>
        public void SetOptionsPanel(Control iPanel)
        {
            panel = iPanel;
        }

        /// <summary>The filter chosen, from 1.</summary>
        public int FilterIndex
        {
            get { return dialog.FilterIndex; }
        }

        /// <summary>
        /// Shows the options panel, then the dialog; a filter list ending in separators is trimmed.
        /// </summary>
        public DialogResult ShowDialog()
        {
            dialog.Filter = filter.TrimEnd('|');
            if (panel != null)
            {
                using (Form options = new Form())
                {
                    options.FormBorderStyle = FormBorderStyle.FixedDialog;
                    options.StartPosition = FormStartPosition.CenterParent;
                    options.Text = dialog.Title;
                    options.ClientSize = new System.Drawing.Size(panel.Width, panel.Height + 36);
                    Button ok = new Button();
                    ok.DialogResult = DialogResult.OK;
                    ok.Text = "OK";
                    ok.Location = new System.Drawing.Point(panel.Width - ok.Width - 8, panel.Height + 6);
                    options.AcceptButton = ok;
                    options.Controls.Add(panel);
                    options.Controls.Add(ok);
                    if (options.ShowDialog() != DialogResult.OK)
                    {
                        options.Controls.Remove(panel);
                        return DialogResult.Cancel;
                    }
                    options.Controls.Remove(panel);
                }
            }
            return dialog.ShowDialog();
        }
    }
}
