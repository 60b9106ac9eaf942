/*
 * Provides a Bluetooth channel variant whose constructor replaces the socket built by the base
 * with one for the service number in BTSOCKET_OBEX_SYNCML_SERVICE, re-reading the same reply and
 * write timeouts.
 */
using SmartConnect;
using App.Contacts;
using App.Ndis;

namespace AutoClickHazardousDevice
{
	public class BluetoothSyncMlChannel : App.Obex2.BluetoothChannel
	{
		public BluetoothSyncMlChannel(PhoneDriver iDriver, DeviceCatalog.Port iPortInfo) : base(iDriver, iPortInfo)
		{
			this.driver = iDriver;
			this.socket = new BluetoothSocketPort((BluetoothSocketPort.StackType)this.portInfo.BluetoothStackType,
				(BluetoothSocketPort.ObexFtpService)(int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_OBEX_SYNCML_SERVICE", "0"))));
			
			this.replyTimeout = int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_REPLY_TIMEOUT", "2000"));
			this.writeTimeout = int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_WRITE_TIMEOUT", "100"));
		}
	}
}
