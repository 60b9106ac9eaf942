namespace h
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// When each network device was last plugged in, kept in the user's registry under the
    /// product's key.
    /// </summary>
    public class DeviceRegistry
    {
        private static string KeyPath
        {
            get { return @"Software\" + App.CallHistory.ProductSettings.InternalPath + @"\Devices"; }
        }

        public static void UpdatePhoneLastPlugDateForPhone(string iFriendlyName, string iProductName, string iSerialNumber)
        {
            if (String.IsNullOrEmpty(iSerialNumber))
            {
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath + @"\" + iSerialNumber))
            {
                key.SetValue("FriendlyName", iFriendlyName ?? "");
                key.SetValue("ProductName", iProductName ?? "");
                key.SetValue("LastPlugDate", DateTime.Now.ToUniversalTime().ToString("o"));
            }
        }

        public static void RemovePhoneLastPlugDateForPhone(string iSerialNumber)
        {
            if (String.IsNullOrEmpty(iSerialNumber))
            {
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, true))
            {
                if (key != null)
                {
                    key.DeleteSubKeyTree(iSerialNumber, false);
                }
            }
        }
    }
}
