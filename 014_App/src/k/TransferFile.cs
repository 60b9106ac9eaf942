namespace k
{
    /// <summary>
    /// A file of a transfer as the progress window lists it: its name and its size.
    /// </summary>
    public class TransferFile
    {
        private string fileName = "";
        private int fileSize;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value ?? ""; }
        }

        public int FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }
    }
}
