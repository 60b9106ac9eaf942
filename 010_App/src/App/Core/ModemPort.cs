/*
 * Serial-port channel to a modem. It opens the port through SerialPortWrapper with retries, and
 * forwards reads and writes using the driver's default timeouts. OpenPort retries transient I/O
 * errors and, after an abort, waits out a pause measured from the last close. ClosePort releases
 * the catalog port and removes the channel from its driver. A non-null openPortName is the sole
 * open marker that ClosePort, IsOpen and DropDtr test.
 */
using System;
using App.Contacts2;
using App.Contacts;
using SmartConnect;
using App.Storage;
using App.Contacts.Sim;
using CiscoVpn;
using App.Obex;
using CountedFields;
using App.Modem;
using App.Configuration;
using System.Diagnostics;


namespace App.Core
{
 public class ModemPort : Channel
 {
 protected const SerialPortWrapper.IoMode DefaultMode = SerialPortWrapper.IoMode.Timeout;
 protected AtDriver driver;
 protected SerialPortWrapper port;
 protected IniFile iniFile;
 protected string openPortName;
 protected int speed;
 protected SerialPortWrapper.IoMode mode;
 /// <summary>
 /// Stored as DateTime ticks divided by 100000. One tick is 100 ns, so each unit is 10 ms.
 /// </summary>
 protected long lastCloseTime;
 protected long creationTicks;

 /// <summary>
 /// The driver is cast to PhoneDriver to reach its IniFile, so a driver of another type fails here.
 /// </summary>
 public ModemPort(AtDriver iDriver, DeviceCatalog.Port iPortInfo)
 : base(iPortInfo)
 {
 driver = iDriver;
 port = new SerialPortWrapper();
 int outputBufferSize = 0;
 DeviceCatalog.TransportKind transportFor = iPortInfo.Transport;
 if (transportFor == DeviceCatalog.TransportKind.Usb)
 {
 outputBufferSize = ((PhoneDriver)driver).IniFile.MainSection.GetInt("USB_OUTPUT_BUFF_SIZE");
 }
 // A setting of zero, a negative one, or a non-USB transport leaves the wrapper's default output
 // buffer size.
 if (outputBufferSize > 0)
 {
 port.OutputBufferSize = outputBufferSize;
 }
 iniFile = ((PhoneDriver)iDriver).IniFile;
 }

 /// <summary>
 /// Only EIO, EOPEN, EREAD and EWRITE are retried, and any other error is rethrown at once. With
 /// retry starting at 10, there are up to 11 attempts. Between attempts the method waits 10 × 100
 /// ms, checking isAborting every 100 ms so an abort interrupts the wait with GsmOtherException.
 /// </summary>
 protected virtual void OpenWithRetry(string iPortName, int iSpeed, SerialPortWrapper.IoMode iMode)
 {
 int retry = 10;
 while (true)
 {
 try
 {
 port.Configure(iPortName, iSpeed, iMode);
 break;
 }
 catch (LowLevelException ex)
 {
 if ((ex.ErrCode != FileErrorCode.EIO && ex.ErrCode != FileErrorCode.EOPEN && ex.ErrCode != FileErrorCode.EREAD && ex.ErrCode != FileErrorCode.EWRITE) || retry <= 0)
 {
 throw ex;
 }
 retry--;
 for (int i = 0; i < 10; i++)
 {
 if (isAborting)
 {
 throw new GsmOtherException();
 }
 System.Threading.Thread.Sleep(100);
 }
 }
 }
 }

 protected override void OpenPort()
 {
 if (isAborting)
 {
 // For example, if the port closed 500 units ago, ticksPast is 500 and the thread sleeps 2000 −
 // 500 = 1500 ms before reopening.
 long ticksPast = DateTime.Now.Ticks / 100000L - lastCloseTime;
 if (ticksPast < 2000L)
 {
 System.Threading.Thread.Sleep((int)(2000L - ticksPast));
 }
 // The abort flag is cleared here so that OpenWithRetry does not immediately throw
 // GsmOtherException during its waits.
 isAborting = false;
 }
 OpenWithRetry(this.portInfo.Name, this.portInfo.Speed, SerialPortWrapper.IoMode.Timeout);
 this.openPortName = this.portInfo.Name;
 this.speed = this.portInfo.Speed;
 this.mode = SerialPortWrapper.IoMode.Timeout;
 }

 protected override void ReopenPort()
 {
 OpenPort();
 }

 public void HoldDtr(int iDuration)
 {
 port.DropDtr(iDuration);
 }

 public override void Close()
 {
 // The abort flag is cleared before base.Close, so a deliberate close does not trigger the delay
 // in the next OpenPort.
 isAborting = false;
 base.Close();
 }

 protected override void ClosePort()
 {
 // openPortName non-null marks the port as open. Clearing it makes a second ClosePort do nothing and
 // makes IsOpen false.
 if (openPortName != null)
 {
 Log.LogInfo("Channel " + this.portName + " (" + this.openPortName + ") Closed");
 port.Close();
 DeviceCatalog.ReleasePort(this.openPortName);
 this.openPortName = null;
 this.lastCloseTime = DateTime.Now.Ticks / 100000L;
 this.driver.RemoveChannel(this);
 }
 }

 public bool IsOpen
 {
 get { return !(openPortName == null); }
 }

 public string PortName
 {
 get { return this.openPortName; }
 }

 /// <summary>
 /// A negative timeout selects the driver's ReplyTimeout. The write methods below use WriteTimeOut
 /// the same way.
 /// </summary>
 public override byte[] ReadBytes(int iLen, int iTimeout)
 {
 return this.port.ReadBytes(iLen, iTimeout < 0 ? this.driver.ReplyTimeout : iTimeout);
 }

 public virtual byte[] ReadBlock(int iLen)
 {
 return this.port.ReadBytes(iLen, this.driver.ReplyTimeout);
 }

 public virtual void WriteBlock(byte[] iData, int iPos, int iLen)
 {
 this.port.WriteBytes(iData, iPos, iLen, this.driver.WriteTimeOut);
 }

 public virtual void WriteAll(byte[] iData)
 {
 this.port.WriteBytes(iData, 0, iData.Length, this.driver.WriteTimeOut);
 }

 public override void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout)
 {
 this.port.WriteBytes(iData, iPos, iLen, iTimeout < 0 ? this.driver.WriteTimeOut : iTimeout);
 }

 public virtual void WriteWithTimeout(byte[] iData, int iTimeout)
 {
 this.port.WriteBytes(iData, 0, iData.Length, iTimeout < 0 ? this.driver.WriteTimeOut : iTimeout);
 }

 /// <summary>
 /// DTR is dropped for 1000 only while the port is open. HoldDtr, by contrast, passes straight to
 /// the wrapper without checking.
 /// </summary>
 public virtual void DropDtr()
 {
 if (this.openPortName != null)
 {
 System.Diagnostics.Trace.WriteLine("DropDTR start");
 this.port.DropDtr(1000);
 System.Diagnostics.Trace.WriteLine("DropDTR end");
 }
 }

 public int ReadWriteDelay
 {
 get
 {
 return this.port.ReadWriteDelay;
 }
 set
 {
 this.port.ReadWriteDelay = value;
 }
 }

 public IniFile IniFile
 {
 get { return this.iniFile; }
 }

 public long CreationTime
 {
 get { return this.creationTicks; }
 }

 public override PhoneDriver Driver
 {
 get { return this.driver; }
 }

 /// <summary>
 /// Locking on SyncRoot locks the SerialPortWrapper instance itself.
 /// </summary>
 public override object SyncRoot
 {
 get { return port; }
 }

 public SerialPortWrapper Port
 {
 get { return this.port; }
 }
 }
}
