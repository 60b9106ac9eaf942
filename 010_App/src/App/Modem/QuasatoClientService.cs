using System;
using System.Text;

namespace App.Modem
{
    /// <summary>
    /// The device service of a mass-storage phone, reached through the SCP library: asks it for
    /// the identifier (IMEI) of the phone behind a disk.
    /// </summary>
    internal class QuasatoClientService
    {
        protected string devicePath;

        public QuasatoClientService(string iDevicePath)
        {
            devicePath = iDevicePath;
        }

        /// <summary>
        /// The IMEI the service reports for the disk, or 0 when the service does not answer.
        /// </summary>
        public long QueryDeviceIdentifier()
        {
            ScpClient client = ScpClient.Instance;
            if (client == null || !client.Ping())
            {
                return 0;
            }
            byte[] reply = new byte[64];
            uint length = (uint)reply.Length;
            if (!client.GetData(devicePath, Encoding.ASCII.GetBytes("IMEI\0"), reply, ref length))
            {
                return 0;
            }
            long imei;
            string text = Encoding.ASCII.GetString(reply, 0, (int)Math.Min(length, (uint)reply.Length)).TrimEnd('\0', ' ');
            return long.TryParse(text, out imei) ? imei : 0;
        }
    }
}
