namespace f
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// Identifier of this machine for the product, kept in the registry under the product's key
    /// and created on first use.
    /// </summary>
    public class MachineIdentity
    {
        private const string ValueName = "MachineId";

        /// <summary>
        /// The identifier, created when missing; 0 when the registry cannot be written.
        /// </summary>
        public static int a()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + App.CallHistory.ProductSettings.InternalPath))
                {
                    if (key == null)
                    {
                        return 0;
                    }
                    object v = key.GetValue(ValueName);
                    int id = v == null ? 0 : Convert.ToInt32(v);
                    if (id == 0)
                    {
                        id = (Environment.MachineName + Guid.NewGuid()).GetHashCode() & 0x7FFFFFFF;
                        if (id == 0)
                        {
                            id = 1;
                        }
                        key.SetValue(ValueName, id, RegistryValueKind.DWord);
                    }
                    return id;
                }
            }
            catch (Exception e)
            {
                k.Logger.LogError("MachineIdentity: {0}", e.Message);
                return 0;
            }
        }
    }
}
