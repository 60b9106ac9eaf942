/*
 * Reads, changes and restores the string value UserInit stored under the HKEY_LOCAL_MACHINE subkey
 * named by deviceDriverKey. The constructor reads the current value once and keeps it in
 * originalUserInit. SetUserInitString can then overwrite the value, and RestoreUserInitString
 * later writes the kept value back. Each method requires deviceDriverKey to be non-null. Registry
 * failures of the caught types are logged and reported as null or false instead of being thrown;
 * other exception types propagate.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using App.Contacts2;
using App.Obex2;

namespace App.Phonebook
{
    /// <summary>
    /// Access to TAPI property.
    /// </summary>
    public class TapiLine
    {
        private string lineName;
        private string deviceDriverKey;
        private string originalUserInit;

        /// <summary>
        /// Returns null when the key name is null, the subkey cannot be opened, the value is
        /// missing or not a string, or a SecurityException occurs. The subkey is opened read-only.
        /// </summary>
        public string GetUserInitString()
        {
            String userInit = null;
            if (deviceDriverKey != null)
            {
                try
                {
                    // Obtain the key
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(deviceDriverKey);

                    // Obtain the value
                    if (rk != null)
                    {
                        // The as-cast yields null for a value of another kind, such as a DWORD.
                        userInit = rk.GetValue("UserInit") as string;
                        rk.Close();
                    }
                    else
                    {
                        Log.LogWarning("GetUserInitString : Registry OpenKey fails");
                    }
                }
                catch (System.Security.SecurityException se)
                {
                    Log.LogError("GetUserInitString : Registry fail : " + se.Message);
                }
            }
            else
            {
                Log.LogWarning("GetUserInitString : Tapi registry key not available");
            }
            return userInit;
        }

        public bool SetUserInitString(string userInit)
        {
            if (deviceDriverKey != null)
            {
                // On Windows 2000, a value longer than 48 characters is not truncated. It is
                // replaced by an empty string and a warning is logged; for example, a 60-character
                // string is written as empty.
                if (PlatformInfo.IsWin2000 && userInit.Length > 48)
                {
                    userInit = "";
                    Log.LogWarning("SetUserInitString : current version is Windows 2000. UserInit is too long");
                }

                RegistryKey rk = Registry.LocalMachine;

                // With admin rights, the current user is first granted read and set-value access
                // on the key. The write below is attempted either way, and without the grant it may
                // fail for non-admin users.
                if (PlatformInfo.HasAdministrationPrivileges)
                {
                    try
                    {
                        // The key is opened writable here only to change its access control.
                        // Failures in this block are logged and do not stop the SetValue attempt
                        // below.
                        using (RegistryKey key = rk.OpenSubKey(deviceDriverKey, true))
                        {
                            // Obtain the key and set the value
                            if (key != null)
                            {
                                RegistrySecurity rs = new RegistrySecurity();
                                rs = key.GetAccessControl();
                                // Adds an allow rule with read and set-value rights for the
                                // current Windows user. The rule applies to this key only, because
                                // inheritance and propagation are off.
                                rs.AddAccessRule(new RegistryAccessRule(
                                    WindowsIdentity.GetCurrent().User,
                                    RegistryRights.ReadKey | RegistryRights.SetValue,
                                    InheritanceFlags.None,
                                    PropagationFlags.None,
                                    AccessControlType.Allow));
                                key.SetAccessControl(rs);
                            }
                            else
                            {
                                Log.LogWarning("SetUserInitString : Registry OpenKey fails");
                            }
                        }
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        Log.LogError("SetUserInitString : User can not change access control: " + uae.Message);
                    }
                    catch (PlatformNotSupportedException pnse)
                    {
                        // A registry without access control (Mono's): the value is written as is.
                        Log.LogError("SetUserInitString : Registry has no access control: " + pnse.Message);
                    }
                    catch (System.Security.SecurityException se)
                    {
                        Log.LogError("SetUserInitString : Registry fail : " + se.Message);
                    }
                }
                else
                {
                    Log.LogWarning("SetUserInitString : User has no administration privileges");
                }

                try
                {
                    // The key is reopened writable for the write itself. True is returned only
                    // when SetValue completes; logged failures fall through to false.
                    using (RegistryKey key = rk.OpenSubKey(deviceDriverKey, true))
                    {
                        // Obtain the key and set the value
                        if (key != null)
                        {
                            key.SetValue("UserInit", userInit, RegistryValueKind.String);
                            return true;
                        }
                        else
                        {
                            Log.LogWarning("SetUserInitString : Registry OpenKey fails");
                        }
                    }
                }
                catch (UnauthorizedAccessException uae)
                {
                    Log.LogError("SetUserInitString : User can not set value: " + uae.Message);
                }
                catch (System.Security.SecurityException se)
                {
                    Log.LogError("SetUserInitString : Registry SetValue fails : " + se.Message);
                }
            }
            else
            {
                Log.LogWarning("SetUserInitString : Tapi registry key not available");
            }
            return false;
        }

        public bool RestoreUserInitString()
        {
            // Nothing is restored unless the constructor captured a value. If UserInit was missing
            // or unreadable when this object was built, originalUserInit is null and the method
            // logs an error and returns false.
            if (originalUserInit != null && deviceDriverKey != null)
            {
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(deviceDriverKey, true))
                    {
                        // Obtain the key and set the value
                        if (key != null)
                        {
                            // The captured value is written back with the same string kind that
                            // SetUserInitString uses.
                            key.SetValue("UserInit", originalUserInit, RegistryValueKind.String);
                            return true;
                        }
                        else
                        {
                            Log.LogWarning("RestoreUserInitString: Registry OpenKey fails");
                        }
                    }
                }
                catch (System.Security.SecurityException se)
                {
                    Log.LogError("RestoreUserInitString : Registry Open fail : " + se.Message);
                }
            }
            else
            {
                Log.LogError("RestoreUserInitString : Init Strings are not valids");
            }
            return false;
        }

        public TapiLine(string lineName, string deviceDriverKey)
        {
            this.lineName = lineName;
            this.deviceDriverKey = deviceDriverKey;
            // The value is read here, before any SetUserInitString call on this instance, so the
            // restore target is the value present at construction.
            originalUserInit = GetUserInitString();
        }

        /// <summary>
        /// Read only property to obtain the line name.
        /// </summary>
        public string Name
        {
            get
            {
                return lineName;
            }
        }

        /// <summary>
        /// Read only property to obtain the Device Driver Key.
        /// </summary>
        public string DeviceDriverKey
        {
            get
            {
                return deviceDriverKey;
            }
        }
    }
}
