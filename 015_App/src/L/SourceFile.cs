namespace L
{
    using System.IO;
    using k;

    /// <summary>
    /// A file on the phone, as its 010 driver lists it (CellBroadcast.IFileItem).
    /// </summary>
    public class SourceFile
    {
        private readonly CellBroadcast.IFileItem item;

        public SourceFile(CellBroadcast.IFileItem iItem)
        {
            item = iItem;
        }

        public CellBroadcast.IFileItem Item
        {
            get { return item; }
        }

        /// <summary>Name without extension.</summary>
        public string GetName() { return item.Name; }
        /// <summary>Extension.</summary>
        public string GetExtension() { return item.Extension; }
        /// <summary>Size in bytes.</summary>
        public int GetSize() { return item.Size; }
        /// <summary>Checksum.</summary>
        public int GetCheckSum() { return item.CheckSum; }
        /// <summary>Id of the file on the phone.</summary>
        public string GetId() { return item.Id; }
        public bool CanDelete() { return item.CanDelete; }
        public bool CanRename() { return item.CanRename; }
        public FileAttributes GetAttributes() { return item.Attributes; }

        /// <summary>
        /// Checks that the file is still on the phone before it is read.
        /// </summary>
        public void CheckExists(ChannelHandle iChannel)
        {
            if (!item.IsValid || !item.CanRead)
            {
                throw new FileNotFoundException("The file is no longer on the phone", item.Name);
            }
        }

        /// <summary>
        /// Copies the file's contents from the phone into the stream.
        /// </summary>
        public void Download(ChannelHandle iChannel, Stream oOutput)
        {
            item.Download(iChannel.Channel, oOutput);
        }

        public SourceFile Rename(ChannelHandle iChannel, string iNewName)
        {
            return new SourceFile(item.Rename(iChannel.Channel, iNewName));
        }

        public void Delete(ChannelHandle iChannel)
        {
            item.Delete(iChannel.Channel);
        }
    }
}
