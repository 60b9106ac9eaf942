using System;
using System.Runtime.InteropServices;
using System.Text;
using App.Contacts2;
using App.Hotspots;
using App.Storage;
using CiscoVpn;

namespace CellBroadcast
{
    /// <summary>
    /// A key in the registry of the remote device.
    /// </summary>
    public sealed class Logger2
    {
        private string m_sName;
        private RegistryHive m_regHive;
        private uint m_hKey;
        private string[] m_hiveNames = new string[] { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE" };

        /// <summary>
        /// A null name becomes "", which stands for the hive root. BuildSubKeyName depends on this
        /// to add no leading separator.
        /// </summary>
        internal Logger2(RegistryHive regHive, string sName)
        {
            m_regHive = regHive;
            if (sName == null)
            {
                m_sName = "";
                return;
            }
            m_sName = sName;
        }

        ~Logger2()
        {
            // Releases a still-open remote key handle when the object is collected.
            Close();
        }

        /// <summary>
        /// Gets a sub key object without opening it.
        /// </summary>
        public Logger2 GetSubKey(string sSubKeyName)
        {
            return new Logger2(m_regHive, BuildSubKeyName(sSubKeyName));
        }

        /// <summary>
        /// Opens a sub key, returns null if the key was not found.
        /// </summary>
        public Logger2 OpenSubKey(string sSubKeyName)
        {
            // Opened with FullControl. Result 2 means the key was not found and gives null; other
            // failures throw inside Open.
            Logger2 subKey = new Logger2(m_regHive, BuildSubKeyName(sSubKeyName));
            // 2 = key not found
            if (subKey.Open(RegistryRights.FullControl) == 2)
            {
                subKey = null;
            }
            return subKey;
        }

        /// <summary>
        /// Opens a sub key, creating it when it does not exist yet.
        /// </summary>
        public Logger2 CreateSubKey(string sSubKeyName)
        {
            Logger2 subKey = new Logger2(m_regHive, BuildSubKeyName(sSubKeyName));
            int disposition;
            int hResult = RapiNativeMethods.CeRegCreateKeyEx((uint)m_regHive, subKey.m_sName, 0, null, 0, (int)RegistryRights.FullControl, IntPtr.Zero, out subKey.m_hKey, out disposition);
            Marshal.ThrowExceptionForHR(hResult);
            if (hResult != 0)
            {
                throw new RapiException();
            }
            return subKey;
        }

        /// <summary>
        /// Strips leading and trailing backslashes. Under "Software", "\Foo\" becomes
        /// "Software\Foo"; at the root, "\A" becomes "A".
        /// </summary>
        private string BuildSubKeyName(string sSubKeyName)
        {
            if (sSubKeyName.StartsWith("\\"))
            {
                sSubKeyName = sSubKeyName.TrimStart("\\".ToCharArray());
            }
            string sFullName;
            if (m_sName == "")
            {
                sFullName = sSubKeyName;
            }
            else
            {
                sFullName = m_sName + "\\" + sSubKeyName;
            }
            if (sFullName.EndsWith("\\"))
            {
                sFullName = sFullName.TrimEnd("\\".ToCharArray());
            }
            return sFullName;
        }

        /// <summary>
        /// Writes a value to the opened key.
        /// </summary>
        public void SetValue(string name, object value)
        {
            int hResult;
            int nType = 0;
            int nLength;
            StringBuilder sbData = new StringBuilder();
            // int is stored as REG_DWORD, string[] as REG_MULTI_SZ, and everything else as REG_SZ.
            if (value is int)
            {
                nType = 4;      // REG_DWORD
            }
            else if (value is string[])
            {
                nType = 7;      // REG_MULTI_SZ
            }
            else
            {
                nType = 1;      // REG_SZ
            }
            if (nType == 4)
            {
                // REG_DWORD data is the number's four bytes.
                int nData = (int)value;
                hResult = RapiNativeMethods.CeRegSetValueEx(m_hKey, name, IntPtr.Zero, nType, ref nData, 4);
            }
            else
            {
                // The value is sent as text, and nLength counts bytes including the terminator.
                sbData.Append(value);
                nLength = (sbData.Length + 1) * 2;
                hResult = RapiNativeMethods.CeRegSetValueEx(m_hKey, name, IntPtr.Zero, nType, sbData, nLength);
            }
            // Only negative HRESULTs throw here; a positive Win32 error code passes without an
            // exception.
            Marshal.ThrowExceptionForHR(hResult);
        }

        /// <summary>
        /// Reads a value from the opened key.
        /// </summary>
        public object GetValue(string name)
        {
            object value = null;
            int hResult;
            // Buffer of 300 characters; nSize is in/out and holds the returned size afterwards.
            int nSize = 300;
            int nType = 0;
            StringBuilder sbData = new StringBuilder(nSize);
            hResult = RapiNativeMethods.CeRegQueryValueEx(m_hKey, name, IntPtr.Zero, ref nType, sbData, ref nSize);
            Marshal.ThrowExceptionForHR(hResult);
            // Registry errors are positive codes, which ThrowExceptionForHR ignores, so a missing
            // value (2) returns null instead of throwing.
            if (hResult == 0)
            {
                if (nType == 4)
                {
                    // REG_DWORD data is four bytes, not text, so it is read again into a number.
                    int nData = 0;
                    nSize = 4;
                    hResult = RapiNativeMethods.CeRegQueryValueEx(m_hKey, name, IntPtr.Zero, ref nType, ref nData, ref nSize);
                    Marshal.ThrowExceptionForHR(hResult);
                    value = nData;
                }
                else
                {
                    value = sbData.ToString();
                }
            }
            return value;
        }

        internal int Open(RegistryRights regRights)
        {
            // A key that is already open is closed first, so reopening does not leak the earlier
            // handle.
            if (m_hKey != 0)
            {
                Close();
            }
            int hResult = RapiNativeMethods.CeRegOpenKeyEx((uint)m_regHive, m_sName, 0, (int)regRights, out m_hKey);
            Marshal.ThrowExceptionForHR(hResult);
            // 0 (success) and 2 (not found) go back to the caller. Any other positive code throws
            // a RapiException.
            switch (hResult)
            {
                case 0:
                case 2:
                    return hResult;
            }
            throw new RapiException();
        }

        /// <summary>
        /// Closes the key.
        /// </summary>
        public void Close()
        {
            if (m_hKey != 0)
            {
                int hResult = RapiNativeMethods.CeRegCloseKey(m_hKey);
                Marshal.ThrowExceptionForHR(hResult);
            }
            // Reset to 0, so repeated Close calls and the finalizer never close the same handle
            // twice.
            m_hKey = 0;
        }

        /// <summary>
        /// Full name of the key including the hive.
        /// </summary>
        public string Name
        {
            get
            {
                // The hive enum name and the path joined with a backslash. A root key gives a
                // trailing backslash, such as "LocalMachine\".
                return string.Format("{0}\\{1}", m_regHive.ToString(), m_sName);
            }
        }
    }
}
