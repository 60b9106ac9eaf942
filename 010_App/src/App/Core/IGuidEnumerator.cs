using System;
using System.Runtime.InteropServices;

namespace App.Core {
    /// <summary>
    /// Enumerator of the type and subtype GUIDs of the protected storage (IEnumPStoreTypes).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("789C1CBF-31EE-11D0-8C39-00C04FD9126B")]
    internal interface IGuidEnumerator {

        [PreserveSig]
        int Next(uint celt, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Guid[] rgelt, out uint pceltFetched);

        [PreserveSig]
        int Skip(uint celt);

        [PreserveSig]
        int Reset();

        [PreserveSig]
        int Clone([MarshalAs(UnmanagedType.Interface)] out IGuidEnumerator ppenum);
    }
}
