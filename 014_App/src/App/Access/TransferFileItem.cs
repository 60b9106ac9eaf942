namespace App.Access
{
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// A row of the file list of the progress window: the file name and its size, as a count or
    /// in kilobytes depending on the transfer unit.
    /// </summary>
    public class TransferFileItem : ListViewItem
    {
        private readonly global::k.TransferFile file;

        public TransferFileItem(global::k.TransferFile iFile, App.Gallery.SyncProgressForm.TransferUnit iUnit)
        {
            file = iFile;
            Text = iFile.FileName;
            if (iUnit == App.Gallery.SyncProgressForm.TransferUnit.FileSizeInKo)
            {
                SubItems.Add(string.Format(CultureInfo.CurrentCulture, "{0:f1} KB", iFile.FileSize / 1024d));
            }
            else
            {
                SubItems.Add(iFile.FileSize.ToString(CultureInfo.CurrentCulture));
            }
        }

        public global::k.TransferFile File
        {
            get { return file; }
        }
    }
}
