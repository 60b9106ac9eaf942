namespace App.Contacts2
{
    /// <summary>
    /// Root keys of a handheld's registry, with their HKEY values.
    /// </summary>
    public enum RegistryHive : uint
    {
        ClassesRoot = 0x80000000,
        CurrentUser = 0x80000001,
        LocalMachine = 0x80000002
    }
}
