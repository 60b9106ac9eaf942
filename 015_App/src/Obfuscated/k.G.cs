namespace k
{
    /// <summary>
    /// Driver file section holding capabilities (SIM_CAPABILITIES, FILESYSTEM...), read through
    /// Connections.DriverFile.
    /// </summary>
    public class G : Connections.DriverFile
    {
        public G(App.Configuration.IConfigStore iStore)
            : base(iStore)
        {
        }
    }
}
