namespace App.Contacts.Phone {
    using System.Security;
    
    
    /// <summary>
    /// Internal, so only code in this assembly can implement or call it.
    /// </summary>
    internal interface IDeviceLocator
    {
        long LocateDevice(global::App.Configuration.IConfigStore msSection, string strDevicePath);
    }
}
