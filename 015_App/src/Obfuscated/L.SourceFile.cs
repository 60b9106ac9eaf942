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
        public string A() { return item.Name; }
        /// <summary>Extension.</summary>
        public string a() { return item.Extension; }
        /// <summary>Size in bytes.</summary>
        public int b() { return item.Size; }
        /// <summary>Checksum.</summary>
        public int C() { return item.CheckSum; }
        /// <summary>Id of the file on the phone.</summary>
        public string B() { return item.Id; }
        public bool c() { return item.CanDelete; }
        public bool f() { return item.CanRename; }
        public FileAttributes g() { return item.Attributes; }

        /// <summary>
        /// Checks that the file is still on the phone before it is read.
        /// </summary>
        public void D(ChannelHandle iChannel)
        {
            if (!item.IsValid || !item.CanRead)
            {
                throw new FileNotFoundException("The file is no longer on the phone", item.Name);
            }
        }

        /// <summary>
        /// Copies the file's contents from the phone into the stream.
        /// </summary>
        public void E(ChannelHandle iChannel, Stream oOutput)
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
