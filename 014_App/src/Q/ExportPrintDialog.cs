namespace Q
{
    using System.Drawing.Printing;
    using System.Windows.Forms;

    /// <summary>
    /// The print dialog of the exports, with the panel of the print styles shown before it.
    /// </summary>
    public class ExportPrintDialog
    {
        private readonly PrintDialog dialog = new PrintDialog();
        private Control panel;
        private bool selection;

        /// <summary>True when the selection may be printed.</summary>
        public bool GetAllowSelection()
        {
            return dialog.AllowSelection;
        }

        public void SetAllowSelection(bool iAllow)
        {
            dialog.AllowSelection = iAllow;
        }

        /// <summary>Starts with the selection chosen.</summary>
        public void SetSelectionChosen(bool iSelection)
        {
            selection = iSelection;
        }

        /// <summary>The panel of the print styles.</summary>
        public void SetStylePanel(Control iPanel)
        {
            panel = iPanel;
        }

        /// <summary>The document printed.</summary>
        public void SetDocument(PrintDocument iDocument)
        {
            dialog.Document = iDocument;
        }

        /// <summary>
        /// Shows the style panel, then the print dialog.
        /// </summary>
        public DialogResult ShowDialog()
        {
            if (panel != null)
            {
                using (Form styles = new Form())
                {
                    styles.FormBorderStyle = FormBorderStyle.FixedDialog;
                    styles.StartPosition = FormStartPosition.CenterParent;
                    styles.ClientSize = new System.Drawing.Size(panel.Width, panel.Height + 36);
                    Button ok = new Button();
                    ok.DialogResult = DialogResult.OK;
                    ok.Text = "OK";
                    ok.Location = new System.Drawing.Point(panel.Width - ok.Width - 8, panel.Height + 6);
                    styles.AcceptButton = ok;
                    styles.Controls.Add(panel);
                    styles.Controls.Add(ok);
                    DialogResult result = styles.ShowDialog();
                    styles.Controls.Remove(panel);
                    if (result != DialogResult.OK)
                    {
                        return DialogResult.Cancel;
                    }
                }
            }
            // Set once the document is given: the dialog shows the document's own settings.
            if (dialog.PrinterSettings != null)
            {
                dialog.PrinterSettings.PrintRange = selection ? PrintRange.Selection : PrintRange.AllPages;
            }
            return dialog.ShowDialog();
        }
    }
}
