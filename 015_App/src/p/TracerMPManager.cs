namespace p
{
    /// <summary>
    /// Parameters of a driver feature manager (the VOICE section), read through
    /// Connections.DriverFile.
    /// </summary>
    public class TracerMPManager : Connections.DriverFile
    {
        public TracerMPManager(App.Configuration.IConfigStore iStore)
            : base(iStore)
        {
        }
    }
}
