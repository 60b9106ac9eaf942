using App.Contacts2;
using CountedFields;

namespace App.Core
{
    /// <summary>
    /// The files of a phone as a driver offers them: mounted on a channel, browsed from Root,
    /// synchronized and unmounted.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// Reads the folders the phone offers; false when there is nothing to browse.
        /// </summary>
        bool Mount(Channel iChannel);

        void Unmount(Channel iChannel);

        void Synchronize(Channel iChannel);

        IFileSystemItem Root
        {
            get;
        }
    }
}
