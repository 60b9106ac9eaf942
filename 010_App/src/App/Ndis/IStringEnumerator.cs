using System;
using System.Runtime.InteropServices;

namespace App.Ndis {
    /// <summary>
    /// Enumerator of the item names of the protected storage (IEnumPStoreItems).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("5A6F1EC1-2DB1-11D0-8C39-00C04FD9126B")]
    internal interface IStringEnumerator {

        [PreserveSig]
        int Next(uint celt, out IntPtr rgelt, out uint pceltFetched);

        [PreserveSig]
        int Skip(uint celt);

        [PreserveSig]
        int Reset();

        [PreserveSig]
        int Clone([MarshalAs(UnmanagedType.Interface)] out IStringEnumerator ppenum);
    }
}
