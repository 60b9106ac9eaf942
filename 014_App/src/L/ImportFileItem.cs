namespace L
{
    using System.Windows.Forms;

    /// <summary>
    /// A row of the picture import list: one file (its name, its kind and its folder), ticked to
    /// be imported.
    /// </summary>
    internal class ImportFileItem : ListViewItem
    {
        private readonly global::App.Gallery.ProgressDialog.ImportedFile file;

        public ImportFileItem(global::App.Gallery.ProgressDialog.ImportedFile iFile)
            : base(iFile.GetShownName())
        {
            file = iFile;
            SubItems.Add(iFile.KindName);
            SubItems.Add(System.IO.Path.GetDirectoryName(iFile.GetPath()));
        }

        public global::App.Gallery.ProgressDialog.ImportedFile File
        {
            get { return file; }
        }
    }
}
