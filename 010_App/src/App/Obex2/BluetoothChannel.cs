/*
 * Implements a channel over a Bluetooth socket. The OBEX FTP service number comes from
 * BTSOCKET_OBEX_FTP_SERVICE, and the default reply and write timeouts come from settings with
 * fallbacks of 2000 and 100. The stored six-byte address doubles as the open state. OpenPort
 * connects to the port's address and copies it in. ClosePort acts only while that copy is
 * non-zero, closing the socket, releasing the catalog port and removing the channel from the
 * driver.
 */
using SmartConnect;
using App.Contacts;
using App.Contacts2;
using App.Obex;
using App.Ndis;
using CountedFields;

namespace App.Obex2
{
	public class BluetoothChannel : Channel
	{
		protected PhoneDriver driver;
		protected BluetoothSocketPort socket;

		protected int replyTimeout;
		protected int writeTimeout;
		/// <summary>
		/// The stored address is all zeros while the channel is closed; IsOpen and ClosePort both
		/// test it through IsMacEmpty.
		/// </summary>
		protected byte[] macAddress = new byte[6]; // MAC or 0

		public override PhoneDriver Driver
		{
			get
			{
				return this.driver;
			}
		}

		public override object SyncRoot
		{
			get
			{
				return this.socket;
			}
		}

		public bool IsOpen
		{
			get
			{
				return (! IsMacEmpty(this.macAddress));
			}
		}

		// devices are identified by their mac addresses
		public BluetoothChannel(PhoneDriver iDriver, DeviceCatalog.Port iPortInfo)
			: base(iPortInfo)
		{
			this.driver = iDriver;
			// int.Parse throws on a non-numeric setting, so a bad value makes construction fail.
			this.socket = new BluetoothSocketPort((BluetoothSocketPort.StackType)this.portInfo.BluetoothStackType,
				(BluetoothSocketPort.ObexFtpService)(int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_OBEX_FTP_SERVICE", "0"))));

			this.replyTimeout = int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_REPLY_TIMEOUT", "2000"));
			this.writeTimeout = int.Parse(this.driver.IniFile.MainSection.GetStringOrDefault("BTSOCKET_WRITE_TIMEOUT", "100"));
		}

		/// <summary>
		/// This public method hides the base's protected NotifyListeners. It waits on the socket
		/// for the text, up to the reply timeout, and does not call any listener.
		/// </summary>
		public virtual void NotifyListeners(string iText)
		{
			this.socket.WaitForText(iText, this.replyTimeout);
		}

		public override byte[] ReadBytes(int iLen, int iTimeout)
		{
			// A negative timeout selects the configured reply timeout, while zero and positive
			// values are passed through unchanged.
			return this.socket.ReadBytes(iLen, iTimeout < 0 ? this.replyTimeout : iTimeout);
		}

		public override void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout)
		{
			if (iTimeout < 0)
			{
				iTimeout = this.writeTimeout;
			}

			this.socket.WriteBytes(iData, iPos, iLen, iTimeout);
		}

		protected override void ClosePort()
		{
			if (!this.IsMacEmpty(this.macAddress))
			{
				Log.LogInfo("Channel {0} closed", this.portName);
				this.socket.Close();
				DeviceCatalog.ReleasePort(this.portInfo.Name);
				// A fresh zeroed array marks the channel closed, so a second ClosePort does
				// nothing.
				this.macAddress = new byte[6];
				this.driver.RemoveChannel(this);
			}
		}

		protected void ConnectSocket(byte[] bdAddr)
		{
			this.driver.IniFile.MainSection.ReadInt("BTSOCKET_OPEN_RETRY", 2);

			// Failures with EIO, EOPEN, EREAD or EWRITE are retried up to 10 times, one second
			// apart, giving at most 11 attempts. Any other error, or a further failure once the
			// retries are used up, is rethrown.
			int RetryInfiniteLoop = 10;
			while (true)
			{
				try
				{
					this.socket.SetBdAddress(bdAddr);
					break;
				}
				catch (LowLevelException iEx)
				{
					if (((iEx.ErrCode == FileErrorCode.EIO) || (iEx.ErrCode == FileErrorCode.EOPEN) || (iEx.ErrCode == FileErrorCode.EREAD) ||
						 (iEx.ErrCode == FileErrorCode.EWRITE)) && (RetryInfiniteLoop > 0))
					{
						RetryInfiniteLoop--;
						System.Threading.Thread.Sleep(1000);
						continue;
					}
					else
					{
						throw iEx;
					}

				}

			}

		}

		protected bool IsMacEmpty(byte[] bdAddr)
		{
			foreach (byte b in bdAddr)
			{
				if (b != 0)
				{
					return false;
				}
			}

			return true;
		}

		protected override void OpenPort()
		{
			// Open right bluetooth service
			this.ConnectSocket(this.portInfo.MacAddress);
			try
			{
				int i;
				// At most six bytes are copied; if the port address is shorter, the remaining
				// stored bytes keep their previous values.
				for (i = 0; i < this.portInfo.MacAddress.Length && i < this.macAddress.Length; ++i)
				{
					this.macAddress[i] = this.portInfo.MacAddress[i];
				}
			}
			finally
			{
				// If the stored address is still empty here, including when the copy threw, the
				// socket just connected is closed, since the channel would otherwise count as
				// closed while connected.
				if (this.IsMacEmpty(this.macAddress))
				{
					this.socket.Close();
				}
			}
		}

		protected override void ReopenPort()
		{
			// Reopening repeats the full connect and address copy.
			this.OpenPort();
		}


	}
}
