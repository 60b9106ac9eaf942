/*
 * Declares the stages of a transfer and the contract for a cached storage file that can be
 * refreshed, flushed, renamed and disposed.
 */
namespace Drivers
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Values run 0 to 3, so New is what an uninitialized TransferState field holds.
    /// </summary>
    public enum TransferState
    {
        New,
        Started,
        Done,
        Failed
    }

    public interface IStorageFile : IDisposable
    {
        void Refresh();

        void Flush();

        void D(Stream oOutput);

        void Rename(string newName);

        bool Synchronized { get; }

        string CacheFilePath { get; }

        Image Thumb { get; }

        FileAttributes Attributes { get; }

        bool CanRename { get; }

        bool CanDelete { get; }

        string UserInfo1 { get; set; }

        string UserInfo2 { get; set; }

        Exception LastException { get; set; }

        int Size { get; }

        string FullName { get; }

        string Name { get; }

        string Extension { get; }
    }
}
