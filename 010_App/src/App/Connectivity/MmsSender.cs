/*
 * Sends MMS PDUs to an MMSC over a dial-up RAS connection opened on a modem device. The
 * constructor picks the RAS connection by SIM number and keeps the device serial. Cancel finds the
 * device, dials, and opens an MmscSession from the dialed local address to the MMSC, following
 * redirects. SendPdu posts through that session, Release disconnects it and hangs up, and Stop
 * aborts both from outside. progressStep counts steps across these calls and is reported with a
 * maximum of -1.
 */
namespace App.Connectivity {
    using App.Configuration;
    using App.Contacts;
    using App.Contacts2;
    using App.Hotspots;
    using App.Modem;
    using App.Ndis;
    using App.Storage;
    using ConnectionModel;
    using SmartConnect;
    using System;
    using System.Net;

    public class MmsSender : MmsTransaction {
        protected RasConnection Connection;
        protected bool Aborted;
        protected MmscSession Session;
        protected string DeviceSerial;
        protected IConfigStore Transfer;
        private int progressStep;
        /// <summary>
        /// The cast throws InvalidCastException when the driver is not a PhoneDriver. Connection
        /// can be null, and Start then returns false.
        /// </summary>
        public MmsSender(AtDriver iDriver) {
            this.Connection = RasConnection.ForSimNumber(iDriver.SimNumber);
            this.DeviceSerial = ((PhoneDriver) iDriver).SerialNumber;
        }

        /// <summary>
        /// Every step is reported under the SendingToPhone state. Nothing is reported when no
        /// delegate is set.
        /// </summary>
        protected void ReportProgress(int iPos, int iMax, int target, int unit) {
            if (this.progressDelegate != null) {
                this.progressDelegate(SendingState.SendingToPhone, iPos, iMax, target, unit);
            }
        }

        public override bool Start(Channel iChannel) {
            return (this.Connection != null);
        }

        public override void Stop() {
            Log.LogInfo("MMS.Abort.");
            this.Aborted = true;
            if (this.Session != null) {
                this.Session.Abort();
            }
            if (this.Connection != null) {
                this.Connection.Hangup();
            }
        }

        public override void Cancel() {
            Log.LogInfo("MMS.BeginSend.");
            IDeviceConnection device = ModemDevice.FindDevice(this.DeviceSerial);
            if (device == null) {
                Log.LogError("MMS.BeginSend: RAS device not found for {0}.", new object[] { this.DeviceSerial });
                throw new StackException();
            }
            try {
                // The counter is reset so the connect steps report 1 to 4, and Release and SendPdu
                // continue counting from there.
                this.progressStep = 0;
                this.ReportProgress(++this.progressStep, -1, 0, 0);
                string localIp = this.Connection.Connect(device);
                this.ReportProgress(++this.progressStep, -1, 0, 0);
                // The local endpoint uses the address returned by Connect, with port 0, so any
                // free local port is taken.
                IPEndPoint localEP = new IPEndPoint(IPAddress.Parse(localIp), 0);
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(this.Connection.MmscIp), this.Connection.MmscPort);
                if (Log.IsDebug) {
                    Log.LogDebug(string.Format("MMS.BeginSend: localIP:{0} - remoteIp:{1}.", localEP.ToString(), remoteEP.ToString()));
                }
                this.ReportProgress(++this.progressStep, -1, 0, 0);
                // Only a RedirectException repeats the loop, with remoteEP replaced by the
                // redirect target, and there is no limit on redirects. Any other exception hangs
                // up, clears Session and rethrows. The outer catch then logs it again and hangs up
                // a second time.
                while (true) {
                    try {
                        this.Session = new MmscSession(localEP, remoteEP, this.Connection.MmscUrl);
                        this.Session.SaveMMSToDisk = this.saveMmsToDisk;
                        this.Session.Connect();
                        this.ReportProgress(++this.progressStep, -1, 0, 0);
                        return;
                    } catch (RedirectException exception) {
                        Log.LogError("{0} {1}", new object[] { exception.Message, exception.StackTrace });
                        remoteEP = exception.EndPoint;
                    } catch (Exception exception2) {
                        Log.LogError("{0} {1}", new object[] { exception2.Message, exception2.StackTrace });
                        this.Connection.Hangup();
                        this.Session = null;
                        throw;
                    }
                    // This is reached only after a redirect.
                    Log.LogWarning("MMS.BeginSend: always in loop!");
                }
            } catch (Exception exception3) {
                Log.LogError("{0} {1}", new object[] { exception3.Message, exception3.StackTrace });
                this.Connection.Hangup();
                this.Session = null;
                throw;
            }
        }

        public override void Release() {
            Log.LogInfo("MMS.EndSend.");
            if (this.Session != null) {
                // Each step is reported only when its session or connection exists.
                this.ReportProgress(++this.progressStep, -1, 0, 0);
                this.Session.Disconnect();
            }
            if (this.Connection != null) {
                this.ReportProgress(++this.progressStep, -1, 0, 0);
                this.Connection.Hangup();
            }
        }

        public override bool RequiresChannel {
            get {
                return false;
            }
        }

        /// <summary>
        /// Both ids are always returned empty. A null Session means Cancel has not completed, and
        /// that case is raised as a HardwareException.
        /// </summary>
        protected override void SendPdu(Channel iChannel, byte[] iPdu, out string oTransactionId, out string oMsgId) {
            Log.LogInfo("MMS.SendPdu.");
            oTransactionId = "";
            oMsgId = "";
            if (this.Session == null) {
                throw new HardwareException();
            }
            this.ReportProgress(++this.progressStep, -1, 0, 0);
            this.Session.Post(iPdu);
        }
    }
}
