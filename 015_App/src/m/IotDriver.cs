namespace m
{
    /// <summary>
    /// Driver of a machine-to-machine module: a DeviceDriver whose connection state is reported to
    /// the connection manager as the module's own.
    /// </summary>
    public class IotDriver : g.DeviceDriver
    {
        public IotDriver(SmartConnect.PhoneDriver iDriver)
            : base(iDriver)
        {
        }
    }
}
