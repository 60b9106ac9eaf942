/*
 * Channel that does no real I/O: opening, reopening and writing do nothing, and reads return no
 * data. Closing gives the port back to DeviceCatalog and unregisters the channel from its driver.
 */
using App.Contacts;
using App.Contacts2;
using SmartConnect;

namespace App.Core
{
    public class PortChannel : Channel
    {
		private object sync;
        protected PhoneDriver driver;

		public PortChannel(PhoneDriver iDriver, DeviceCatalog.Port iPortInfo) : base(iPortInfo)
		{
			// A private lock for each instance, exposed through SyncRoot, so callers that lock one
			// channel do not block other channels.
			this.sync = new object();
            driver = iDriver;
		}

        public override PhoneDriver Driver
        {
            get
            {
                return driver;
            }
        }

		/// <summary>
		/// Called to finish a connection.
		/// </summary>
		protected override void ClosePort()
		{
			// Frees the catalog entry by port name before the driver drops its reference to this
			// channel.
			DeviceCatalog.ReleasePort(portInfo.Name);

			driver.RemoveChannel(this);
		}


		/// <summary>
		/// called to connect to device
		/// </summary>
		protected override void OpenPort()
		{
		}


		protected override void ReopenPort()
		{	
		}


		public override byte[] ReadBytes(int iLen, int iTimeout)
		{
            // Always an empty array, never null, whatever iLen or iTimeout is.
            byte[] result = new byte[0];

            return result;
		}


        public override void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout)
        {
        }


		public override object SyncRoot
		{
			get
			{
				return this.sync;
			}
		}
    }
}
