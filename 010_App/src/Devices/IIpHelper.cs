using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Devices 
{
    /// <summary>
    /// IUnknown-based: methods map to vtable slots in declared order, so keep the order.
    /// </summary>
    [Guid("A7B88840-A812-11cf-8011-00A0C90A8F78")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIpHelper
    {
        /// <summary>
        /// PreserveSig hands back each HRESULT as a plain int; failures do not throw, so callers
        /// must test the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AddAddress([In]int dwIpAddr);
        
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RemoveAddresses();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetAddressCount();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ListAddresses();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnableAddress();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int DisableAddress();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ResetAddresses();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int FlushAddresses();
    }
}
