namespace App.Connectivity
{
   using System;
   using System.Runtime.InteropServices;
   using System.Runtime.InteropServices.ComTypes;
   using System.Security.Permissions;

   /// <summary>
   /// Wrapper class for the WinInet API functions InternetQueryOption and InternetSetOption, used to manipulate per-connection proxy settings.
   /// </summary>
   [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
   internal abstract class InternetNative
   {
      #region Win32 API bindings



      /// <summary>
      /// WinInet API function InternetQueryOption overloaded declaration
      /// </summary>
      [DllImport("wininet.dll", SetLastError = true)]
      internal static extern bool InternetQueryOption(IntPtr hInternet, int dwOption, ref InternetNative.ConnectionOptionList optionsList, ref Int32 bufferLength);


      /// <summary>
      /// WinInet API function InternetSetOption overloaded declaration
      /// </summary>
      [DllImport("wininet.dll", SetLastError = true)]
      internal static extern bool InternetSetOption(IntPtr hInternet, int dwOption, ref InternetNative.ConnectionOptionList optionsList, Int32 bufferLength);



      #endregion

      #region Constants

      #region P/Invoke enums

      /// <summary>
      /// WinInet API - one of this dictates what proxy settings to work with
      /// </summary>
      public enum ConnectionOptionName : int
      {
         INTERNET_PER_CONN_FLAGS = 1,
         INTERNET_PER_CONN_PROXY_SERVER = 2,
         INTERNET_PER_CONN_PROXY_BYPASS = 3,
         INTERNET_PER_CONN_AUTOCONFIG_URL = 4,
         INTERNET_PER_CONN_AUTODISCOVERY_FLAGS = 5,
         INTERNET_PER_CONN_AUTOCONFIG_SECONDARY_URL = 6,
         INTERNET_PER_CONN_AUTOCONFIG_RELOAD_DELAY_MINS = 7,
         INTERNET_PER_CONN_AUTOCONFIG_LAST_DETECT_TIME = 8,
         INTERNET_PER_CONN_AUTOCONFIG_LAST_DETECT_URL = 9,
         /// <summary>
         /// These two are not per-connection option names but top-level option numbers passed as
         /// dwOption, sharing this enum for convenience.
         /// </summary>
         INTERNET_OPTION_SETTINGS_CHANGED = 39,
         INTERNET_OPTION_PER_CONNECTION_OPTION = 75
      }


      /// <summary>
      /// WinInet API - INTERNET_PER_CONN_FLAGS flag that specifies what proxy access type is configured
      /// </summary>
      [FlagsAttribute]
      public enum ProxyTypes : int
      {
         /// <summary>
         /// These bits combine, so more than one access type can be set at once.
         /// </summary>
         PROXY_TYPE_DIRECT = 0x00000001,   // direct to net
         PROXY_TYPE_PROXY = 0x00000002,   // via named proxy
         PROXY_TYPE_AUTO_PROXY_URL = 0x00000004,   // autoproxy URL
         PROXY_TYPE_AUTO_DETECT = 0x00000008,   // use autoproxy detection
      }


      /// <summary>
      /// WinInet API - INTERNET_PER_CONN_AUTODISCOVERY_FLAGS flag that specifies what autodiscovery settings are configured for various detect types supported by Internet Explorer (AutoProxy v5 settings)
      /// </summary>
      [FlagsAttribute]
      public enum AutoProxyFlags : int
      {
         AUTO_PROXY_FLAG_USER_SET = 0x00000001,   // user changed this setting
         AUTO_PROXY_FLAG_ALWAYS_DETECT = 0x00000002,   // force detection even if its been detected before
         AUTO_PROXY_FLAG_DETECTION_RUN = 0x00000004,   // detection has been run
         AUTO_PROXY_FLAG_MIGRATED = 0x00000008,   // migration has been done
         AUTO_PROXY_FLAG_DONT_CACHE_PROXY_RESULT = 0x00000010,   // don't cache result of host=proxy name
         AUTO_PROXY_FLAG_CACHE_INIT_RUN = 0x00000020,   // don't initalize and run unless URL expired
         AUTO_PROXY_FLAG_DETECTION_SUSPECT = 0x00000040,   // if proxy detection is suspected to fail.
      }

      #endregion P/Invoke enums

      #region P/Invoke structures

      /// <summary>
      /// WinInet API - a single per-connection option and its value
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
      internal struct ConnectionOption
      {
         /// <summary>
         /// The three fields share offset 0, so the union is as wide as its largest member,
         /// FILETIME (8 bytes), and the struct's total size is what the native side expects for
         /// INTERNET_PER_CONN_OPTION.
         /// </summary>
         [StructLayout(LayoutKind.Explicit)]
         public struct OptionValue
         {
            [FieldOffset(0)]
            public System.Runtime.InteropServices.ComTypes.FILETIME FileTime;

            [FieldOffset(0)]
            public int IntValue;

            [FieldOffset(0)]
            public System.IntPtr PointerValue;
         }

         /// <summary>
         /// Computed once by the marshaller, so it follows the 4 or 8 byte pointer width of the
         /// running process rather than a fixed number.
         /// </summary>
         private static readonly int Size = Marshal.SizeOf(typeof(ConnectionOption));

         /// <summary>
         /// Selects which field of Value is read: FILETIME for the last detect time, IntValue for
         /// flags, PointerValue for strings.
         /// </summary>
         public ConnectionOptionName Option;
         public OptionValue Value;
      }

      /// <summary>
      /// WinInet API - one of these contains a particular proxy connection configuration
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
      internal struct ConnectionOptionList
      {
         /// <summary>
         /// Must hold the marshalled size of this struct, which depends on pointer width, and the
         /// same value is passed as the buffer length.
         /// </summary>
         public int Size;
         public IntPtr Connection;
         public int OptionCount;
         /// <summary>
         /// On failure, the native call writes here the index of the option that caused it.
         /// </summary>
         public int OptionError;
         /// <summary>
         /// Points to an unmanaged block of ConnectionOption entries laid out one after another;
         /// OptionCount must match the number of entries in it.
         /// </summary>
         public IntPtr Options;
      }
      #endregion P/Invoke structures

      #endregion
}
}
