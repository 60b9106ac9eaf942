using System;
using System.Runtime.InteropServices;

namespace App.Contacts.Phone {

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("5A6F1EC0-2DB1-11D0-8C39-00C04FD9126B")]
    internal interface IProtectedStorage {
        /// <summary>
        /// Return Type: DWORD->unsigned int
        /// ppProperties: RTL_QUERY_REGISTRY_TABLE*
        /// </summary>
        uint GetInfo(ref global::App.Contacts2.ObjectIdentity ppProperties);

        /// <summary>
        /// Return Type: DWORD->unsigned int
        /// dwParam: DWORD->unsigned int
        /// pcbData: DWORD*
        /// ppbData: BYTE**
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint GetProvParam(uint dwParam, ref uint pcbData, ref uint ppbData, uint dwFlags);

        /// <summary>
        /// Return Type: DWORD->unsigned int
        /// dwParam: DWORD->unsigned int
        /// cbData: DWORD->unsigned int
        /// pbData: const BYTE*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint SetProvParam(uint dwParam, uint cbData, uint pbData, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pInfo: const STOREINFO*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint CreateType(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::ConnectionModel.ValueBlock pInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// ppInfo: DWORD**
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint GetTypeInfo(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref uint ppInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint DeleteType(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pSubtype: const GUID*
        /// pInfo: const STOREINFO*
        /// pRules: const SECURITYRULES*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint CreateSubtype(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::System.Guid pSubtype, ref global::ConnectionModel.ValueBlock pInfo, ref global::App.Connectivity.UIntTriple pRules, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pSubtype: const GUID*
        /// ppInfo: DWORD**
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint GetSubtypeInfo(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::System.Guid pSubtype, ref uint ppInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pSubtype: const GUID*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint DeleteSubtype(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::System.Guid pSubtype, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pSubtype: const GUID*
        /// ppRules: DWORD**
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint GetSubtypeRules(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::System.Guid pSubtype, ref uint ppRules, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// pSubtype: const GUID*
        /// pRules: const SECURITYRULES*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint SetSubtypeRules(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, ref global::System.Guid pSubtype, ref global::App.Connectivity.UIntTriple pRules, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint EnumTypes(global::App.Contacts.Simulator.RegistryHive Key, uint dwFlags, [MarshalAs(UnmanagedType.Interface)]
        ref global::App.Core.IGuidEnumerator ppenum);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pType: const GUID*
        /// dwFlags: DWORD->unsigned int
        /// ppenum: IEnumPStoreTypes**
        /// </summary>
        uint EnumSubtypes(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pType, uint dwFlags, [MarshalAs(UnmanagedType.Interface)]
        ref global::App.Core.IGuidEnumerator ppenum);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// szItemName: LPCWSTR->WCHAR*
        /// pPromptInfo: DWORD->unsigned int
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint DeleteItem(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)]
        string szItemName, uint pPromptInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// szItemName: LPCWSTR->WCHAR*
        /// pcbData: DWORD*
        /// ppbData: BYTE**
        /// pPromptInfo: DWORD->unsigned int
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint ReadItem(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)]
        string szItemName, ref uint pcbData, ref IntPtr ppbData, IntPtr pPromptInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// szItemName: LPCWSTR->WCHAR*
        /// cbData: DWORD->unsigned int
        /// pbData: const BYTE*
        /// pPromptInfo: DWORD->unsigned int
        /// dwDefaultConfirmationStyle: DWORD->unsigned int
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint WriteItem(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)]
        string szItemName, uint cbData, IntPtr pbData, IntPtr pPromptInfo, uint dwDefaultConfirmationStyle, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// szItemName: LPCWSTR->WCHAR*
        /// ModeFlags: DWORD->unsigned int
        /// pPromptInfo: const PST_PROMPTINFO*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint OpenItem(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)]
        string szItemName, uint ModeFlags, ref global::App.Modem.CalendarEventArgs pPromptInfo, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// szItemName: LPCWSTR->WCHAR*
        /// dwFlags: DWORD->unsigned int
        /// </summary>
        uint CloseItem(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, [MarshalAs(UnmanagedType.LPWStr)]
        string szItemName, uint dwFlags);

        /// <summary>
        /// Return Type: HRESULT
        /// Key: HKEY
        /// pItemType: const GUID*
        /// pItemSubtype: const GUID*
        /// dwFlags: DWORD->unsigned int
        /// ppenum: IEnumPStoreItems**
        /// </summary>
        int EnumItems(global::App.Contacts.Simulator.RegistryHive Key, ref global::System.Guid pItemType, ref global::System.Guid pItemSubtype, uint dwFlags, [MarshalAs(UnmanagedType.Interface)]
        ref global::App.Ndis.IStringEnumerator ppenum);
    }
}
