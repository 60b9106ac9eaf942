namespace k
{
    using System.Windows.Forms;

    /// <summary>
    /// A row of the error page of the progress window: the file, then the error text.
    /// </summary>
    public class ErrorRow : ListViewItem
    {
        private readonly ColumnTypes.FailedFile entry;

        public ErrorRow(ColumnTypes.FailedFile iEntry)
        {
            entry = iEntry;
            Text = iEntry.FileName;
            SubItems.Add(iEntry.Comment);
        }

        public ColumnTypes.FailedFile Entry
        {
            get { return entry; }
        }
    }
}
