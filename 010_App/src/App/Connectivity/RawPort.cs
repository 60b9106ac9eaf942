/*
 * Wraps an operating-system serial port as a Channel for a PhoneDriver. The constructor builds the
 * RawSerialPort and reads its delay and timeouts from the driver's ini main section. OpenPort
 * opens the device with retries and records the path in openPath, and ClosePort undoes those
 * steps. IsOpen, OpenPort and ClosePort all depend on openPath as the open/closed state. Reads and
 * writes forward to the stream, and a negative timeout is replaced by the configured one.
 */
using App.Obex;
using App.SyncAt;
using SmartConnect;
using App.Ndis;
using App.Contacts;
using App.Contacts2;
using CountedFields;


namespace App.Connectivity
{
    public class RawPort : Channel
    {
        protected PhoneDriver driver;
        protected RawSerialPort stream;
        protected string openPath;
        protected int readTimeout;
        protected int writeTimeout;

        public override PhoneDriver Driver
        {
            get
            {
                return driver;
            }
        }

        public override object SyncRoot
        {
            get
            {
                // Callers that lock SyncRoot take the lock on the stream instance.
                return stream;
            }
        }

        public bool IsOpen
        {
            get
            {
                return openPath != null;
            }
        }

        public RawPort(PhoneDriver iDriver, DeviceCatalog.Port iPortInfo)
            : base(iPortInfo)
        {
            driver = iDriver;
            // int.Parse is applied to the ini text, so a missing key uses the default text but a
            // non-numeric value throws FormatException here. The second stream argument is true
            // only for QualcommNdis ports.
            stream = new RawSerialPort(int.Parse(driver.IniFile.MainSection.GetStringOrDefault("OBEX_READWRITE_DELAY", "0")), iPortInfo.Protocol == DeviceCatalog.ProtocolKind.QualcommNdis);
            readTimeout = int.Parse(driver.IniFile.MainSection.GetStringOrDefault("RAW_REPLY_TIMEOUT", "2000"));
            writeTimeout = int.Parse(driver.IniFile.MainSection.GetStringOrDefault("RAW_WRITE_TIMEOUT", "100"));
        }

        /// <summary>
        /// Send a text message over an operating system port.
        /// </summary>
        /// <param name="iText"></param>
        public virtual void NotifyListeners(string iText)
        {
            stream.WaitForText(iText, readTimeout);
        }

        public override byte[] ReadBytes(int iLen, int iTimeout)
        {
            // A negative timeout selects readTimeout. For example, -1 becomes 2000 ms with the
            // default RAW_REPLY_TIMEOUT.
            return stream.ReadBytes(iLen, (iTimeout < 0) ? readTimeout : iTimeout);
        }

        public override void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout)
        {
            if (iTimeout < 0)
            {
                iTimeout = writeTimeout;
            }
            stream.WriteBytes(iData, iPos, iLen, iTimeout);
        }

        /// <summary>
        /// Closes the stream, releases the port and removes the channel from the driver.
        /// </summary>
        protected override void ClosePort()
        {
            // The openPath guard makes a second close do nothing. The stream is closed before the
            // catalog lock is released, and the channel is removed from the driver last.
            if (openPath != null)
            {
                Log.LogInfo("Channel " + portName + " (" + openPath + ") Closed");
                stream.Close();
                DeviceCatalog.ReleasePort(openPath);
                openPath = null;
                driver.RemoveChannel(this);
            }
        }

        protected void OpenWithRetry(string iDevicePath)
        {
            // Each outer attempt allows up to 10 retries one second apart. With the default of 2
            // attempts, that is up to 20 waits before UnknownException. Because this is a
            // do-while, a value of 0 or less still runs one round.
            int attempt = driver.IniFile.MainSection.ReadInt("RAW_OPEN_RETRY", 2);
            do
            {
                int retry = 10;
                while (retry > 0)
                {
                    //error opening handle
                    try
                    {
                        stream.OpenDevice(iDevicePath);
                        return;
                    }
                    catch (LowLevelException exc)
                    {
                        // Only these four error codes are retried; any other LowLevelException is
                        // rethrown at once.
                        if (exc.ErrCode == FileErrorCode.EIO || exc.ErrCode == FileErrorCode.EOPEN ||
                            exc.ErrCode == FileErrorCode.EREAD || exc.ErrCode == FileErrorCode.EWRITE)
                        {
                            if (retry > 0)
                            {
                                retry--;
                                System.Threading.Thread.Sleep(1000);
                                continue;
                            }
                        }
                        throw exc;
                    }
                }

                attempt = attempt - 1;
            } while (attempt > 0);
            throw new App.Obex2.UnknownException();
        }

        protected override void OpenPort()
        {
            string name = portInfo.Name;
            OpenWithRetry(name);
            try
            {
                // openPath is set only after OpenWithRetry returns, so a failed open leaves IsOpen
                // false.
                openPath = name;
            }
            finally { if (openPath == null) stream.Close(); }
        }

        protected override void ReopenPort()
        {
            OpenPort();
        }
    }
}
