namespace I
{
    /// <summary>
    /// Driver file section of a feature (VOICE...), read through Connections.DriverFile.
    /// </summary>
    public class DriverConfig : Connections.DriverFile
    {
        public DriverConfig(App.Configuration.IConfigStore iStore)
            : base(iStore)
        {
        }
    }
}
