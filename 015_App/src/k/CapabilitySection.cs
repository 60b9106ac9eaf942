namespace k
{
    /// <summary>
    /// Driver file section holding capabilities (SIM_CAPABILITIES, FILESYSTEM...), read through
    /// Connections.DriverFile.
    /// </summary>
    public class CapabilitySection : Connections.DriverFile
    {
        public CapabilitySection(App.Configuration.IConfigStore iStore)
            : base(iStore)
        {
        }
    }
}
