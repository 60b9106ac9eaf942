using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using System.Windows.Forms;

namespace Animation
{
    /// <summary>
    /// Windows shell drag and drop: the OLE drop target registration, the data object, stream,
    /// storage and lock bytes COM interfaces, the file descriptor structures and the global memory
    /// and HDROP calls (ole32, kernel32, shell32).
    /// </summary>
    public static class ShellDragNative
    {
        #region Clipboard formats

        /// <summary>
        /// Clipboard formats of the files dragged from the shell or a mail client.
        /// </summary>
        public static class ClipboardFormat
        {
            public static readonly DataFormats.Format CFSTR_FILEDESCRIPTORA = DataFormats.GetFormat("FileGroupDescriptor");
            public static readonly DataFormats.Format CFSTR_FILEDESCRIPTORW = DataFormats.GetFormat("FileGroupDescriptorW");
            public static readonly DataFormats.Format CFSTR_FILECONTENTS = DataFormats.GetFormat("FileContents");
        }

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public class FormatEtc
        {
            public ushort cfFormat;
            public IntPtr ptd;
            public int dwAspect;
            public int lindex;
            public int tymed;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class StgMedium
        {
            public int tymed;
            public IntPtr unionmember;
            public IntPtr pUnkForRelease;
        }

        /// <summary>
        /// STATSTG of a stream, a storage or lock bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class StreamStatInfo
        {
            public IntPtr pwcsName;
            public int type;
            /// <summary>Size in bytes.</summary>
            public long ebc;
            public FILETIME mtime;
            public FILETIME ctime;
            public FILETIME atime;
            public int grfMode;
            public int grfLocksSupported;
            public Guid clsid;
            public int grfStateBits;
            public int reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sizel
        {
            public int cx;
            public int cy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Pointl
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FileGroupDescriptor
        {
            public int cItems;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FileDescriptorA
        {
            public uint dwFlags;
            public Guid clsid;
            public Sizel sizel;
            public Pointl pointl;
            public uint dwFileAttributes;
            public FILETIME ftCreationTime;
            public FILETIME ftLastAccessTime;
            public FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FileDescriptorW
        {
            public uint dwFlags;
            public Guid clsid;
            public Sizel sizel;
            public Pointl pointl;
            public uint dwFileAttributes;
            public FILETIME ftCreationTime;
            public FILETIME ftLastAccessTime;
            public FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
        }

        /// <summary>
        /// A file descriptor read from either the ANSI or the Unicode form.
        /// </summary>
        public class FileDescriptor
        {
            public uint dwFlags;
            public Guid clsid;
            public Sizel sizel;
            public Pointl pointl;
            public uint dwFileAttributes;
            public FILETIME ftCreationTime;
            public FILETIME ftLastAccessTime;
            public FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public string cFileName;
        }

        #endregion

        #region COM interfaces

        /// <summary>
        /// IDropTarget.
        /// </summary>
        [ComImport, Guid("00000122-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDropTargetHandler
        {
            [PreserveSig]
            int DragEnter([In, MarshalAs(UnmanagedType.Interface)] object pDataObj, int grfKeyState, long pt, ref int pdwEffect);

            [PreserveSig]
            int DragOver(int grfKeyState, long pt, ref int pdwEffect);

            [PreserveSig]
            int DragLeave();

            [PreserveSig]
            int Drop([In, MarshalAs(UnmanagedType.Interface)] object pDataObj, int grfKeyState, long pt, ref int pdwEffect);
        }

        /// <summary>
        /// IDataObject.
        /// </summary>
        [ComImport, Guid("0000010E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDataObject
        {
            [PreserveSig]
            int GetData([In] FormatEtc pformatetcIn, [Out] StgMedium pmedium);

            [PreserveSig]
            int GetDataHere([In] FormatEtc pformatetc, [In, Out] StgMedium pmedium);

            [PreserveSig]
            int QueryGetData([In] FormatEtc pformatetc);

            [PreserveSig]
            int GetCanonicalFormatEtc([In] FormatEtc pformatectIn, [Out] FormatEtc pformatetcOut);

            [PreserveSig]
            int SetData([In] FormatEtc pformatetc, [In] StgMedium pmedium, int fRelease);

            [PreserveSig]
            int EnumFormatEtc(int dwDirection, out IntPtr ppenumFormatEtc);

            [PreserveSig]
            int DAdvise([In] FormatEtc pformatetc, int advf, IntPtr pAdvSink, out int pdwConnection);

            [PreserveSig]
            int DUnadvise(int dwConnection);

            [PreserveSig]
            int EnumDAdvise(out IntPtr ppenumAdvise);
        }

        /// <summary>
        /// IStream; A(stat, flag) is Stat and A(buffer, count) is Read.
        /// </summary>
        [ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDataStream
        {
            void A(IntPtr pv, int cb);

            void Write(IntPtr pv, int cb);

            void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition);

            void SetSize(long libNewSize);

            void CopyTo(IDataStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten);

            void Commit(int grfCommitFlags);

            void Revert();

            void LockRegion(long libOffset, long cb, int dwLockType);

            void UnlockRegion(long libOffset, long cb, int dwLockType);

            void A([Out] StreamStatInfo pstatstg, int grfStatFlag);

            void Clone(out IDataStream ppstm);
        }

        /// <summary>
        /// IStorage; A(ciid, iids, snb, dest) is CopyTo and A(flags) is Commit.
        /// </summary>
        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDataStorage
        {
            IDataStream CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, int reserved1, int reserved2);

            IDataStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, int reserved2);

            IDataStorage CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, int reserved1, int reserved2);

            IDataStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pstgPriority, uint grfMode, IntPtr snbExclude, int reserved);

            void A(int ciidExclude, Guid[] rgiidExclude, IntPtr snbExclude, IDataStorage pstgDest);

            void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IDataStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, int grfFlags);

            void A(int grfCommitFlags);

            void Revert();

            void EnumElements(int reserved1, IntPtr reserved2, int reserved3, out IntPtr ppenum);

            void DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

            void RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);

            void SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, FILETIME pctime, FILETIME patime, FILETIME pmtime);

            void SetClass(ref Guid clsid);

            void SetStateBits(int grfStateBits, int grfMask);

            void Stat([Out] StreamStatInfo pstatstg, int grfStatFlag);
        }

        /// <summary>
        /// ILockBytes on global memory; A() is Flush and A(stat, flag) is Stat.
        /// </summary>
        [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDataObjectHandle
        {
            void ReadAt(long ulOffset, IntPtr pv, int cb, IntPtr pcbRead);

            void WriteAt(long ulOffset, IntPtr pv, int cb, IntPtr pcbWritten);

            void A();

            void SetSize(long cb);

            void LockRegion(long libOffset, long cb, int dwLockType);

            void UnlockRegion(long libOffset, long cb, int dwLockType);

            void A([Out] StreamStatInfo pstatstg, int grfStatFlag);
        }

        #endregion

        #region Calls

        public static bool Succeeded(int hr)
        {
            return hr >= 0;
        }

        public static bool Failed(int hr)
        {
            return hr < 0;
        }

        [DllImport("kernel32.dll", ExactSpelling = true)]
        public static extern IntPtr GlobalLock(HandleRef hMem);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalUnlock(HandleRef hMem);

        [DllImport("shell32.dll", EntryPoint = "DragQueryFileW", ExactSpelling = true)]
        public static extern uint DragQueryFile(IntPtr hDrop, uint iFile, byte[] lpszFile, int cch);

        [DllImport("ole32.dll", ExactSpelling = true)]
        public static extern void ReleaseStgMedium(StgMedium pmedium);

        /// <summary>
        /// RegisterDragDrop.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "RegisterDragDrop", ExactSpelling = true)]
        public static extern int RegisterDragDrop(HandleRef hwnd, IDropTargetHandler pDropTarget);

        /// <summary>
        /// RevokeDragDrop.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "RevokeDragDrop", ExactSpelling = true)]
        public static extern int RevokeDragDrop(HandleRef hwnd);

        /// <summary>
        /// CreateILockBytesOnHGlobal.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal", ExactSpelling = true, PreserveSig = false)]
        public static extern IDataObjectHandle CreateILockBytesOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease);

        /// <summary>
        /// StgCreateDocfileOnILockBytes.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "StgCreateDocfileOnILockBytes", ExactSpelling = true, PreserveSig = false)]
        public static extern IDataStorage StgCreateDocfileOnILockBytes(IDataObjectHandle plkbyt, uint grfMode, int reserved);

        /// <summary>
        /// GetHGlobalFromILockBytes.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "GetHGlobalFromILockBytes", ExactSpelling = true, PreserveSig = false)]
        public static extern IntPtr GetHGlobalFromILockBytes(IDataObjectHandle plkbyt);

        #endregion
    }
}
