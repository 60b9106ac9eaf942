/*
 * Defines a connectable device contract: identity details, capability flags, connection state and
 * a transport kind.
 */
namespace Drivers
{
    public interface IDevice
    {
        /// <summary>
        /// Name is the only settable property here.
        /// </summary>
        string Name { get; set; }

        string Manufacturer { get; }

        string Model { get; }

        string SerialNumber { get; }

        bool CanManageCalls { get; }

        bool CanBackupPhotos { get; }

        bool IsConnected { get; }

        M.SessionHandler.TransportKind TransportType { get; }

        void Connect();

        void Disconnect();
    }
}
