namespace ColumnTypes
{
    /// <summary>
    /// A failed file of a transfer: its name and the text of its error.
    /// </summary>
    public class FailedFile
    {
        private string fileName = "";
        private string comment = "";

        public string FileName
        {
            get { return fileName; }
            set { fileName = value ?? ""; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value ?? ""; }
        }
    }
}
