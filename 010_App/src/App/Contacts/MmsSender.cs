/*
 * Sends an MMS through the phone's AT sync client. The PDU is first uploaded as an object of the
 * MMS category. A configurable send command then names the returned object id, and the code waits
 * for an unsolicited result line that carries an error code and a transaction id. Command texts,
 * reply patterns and timeouts come from the settings store, with built-in defaults. ActiveChannel
 * holds the channel of the running operation, so Stop can abort it and set the Cancelled flag that
 * the wait loop polls.
 */
using System;
using App.Storage;
using System.Text.RegularExpressions;
using App.Configuration;
using App.Contacts.Sim;
using App.Contacts2;
using App.Ndis;
using CellBroadcast;
using CountedFields;

namespace App.Contacts
{
    public class MmsSender : MmsTransaction
    {
        /// <summary>
        /// Stop sets this and each send clears it at its start. The wait loop for the send result
        /// ends as soon as it is true.
        /// </summary>
        protected bool Cancelled = false;

        protected App.Core.SyncClientDriver PhoneDriver;

        protected PhoneSyncClient Sync;

        protected IConfigStore Settings;

        /// <summary>
        /// Non-null only while an upload, delete or send is running. Stop copies it into a local,
        /// so its null check and the Abort call use the same reference.
        /// </summary>
        protected AtChannel ActiveChannel;

        public MmsSender(App.Core.SyncClientDriver iDriver, IConfigStore iCfg)
        {
            PhoneDriver = iDriver;

            Sync = iDriver.SyncAT;

            Settings = iCfg;
        }

        public override bool Start(Channel iChannel)
        {
            AtChannel kpi = (AtChannel)iChannel;

            // Without MMS category support the sender cannot be used, and the driver drops it when
            // this returns false.
            if (!Sync.IsCategorySupported("MMS"))
            {
                return false;
            }

            string rep = kpi.Query(Settings.GetStringOrDefault("KPSSENDQ_CMD", "AT+KPSSEND?"));

            // The reply must equal the expected text exactly (default "OK"), so any extra text in
            // the reply counts as failure.
            return rep == Settings.GetStringOrDefault("KPSSENDQ_REP", "OK");
        }

        public override void Stop()
        {
            AtChannel kpi = ActiveChannel;

            Cancelled = true;

            if (kpi != null)
            {
                kpi.Abort();
            }
        }

        protected void DeleteMessage(Channel iChannel, string iId)
        {
            ActiveChannel = (AtChannel)iChannel;

            try
            {
                Sync.DeleteObject(ActiveChannel, iId);
            }
            finally
            {
                ActiveChannel = null;
            }
        }

        protected void OnProgress(int iPos, int iMax, int target, int unit)
        {
            if (progressDelegate != null)
            {
                progressDelegate(SendingState.SendingToPhone, iPos, iMax, target, unit);
            }
        }

        protected string SendPdu(Channel iChannel, byte[] iPdu)
        {
            ActiveChannel = (AtChannel)iChannel;

            try
            {
                return Sync.UploadObjectData(ActiveChannel, "MMS", null, iPdu);
            }
            finally
            {
                ActiveChannel = null;
            }
        }

        protected override void SendPdu(Channel iChannel, byte[] iPdu, out string oTransactionId, out string oMsgId)
        {
            ActiveChannel = (AtChannel)iChannel;

            try
            {
                Cancelled = false;

                oTransactionId = "";

                oMsgId = "";

                ActiveChannel.ProgressDel = new Channel.ProgressHandler(this.OnProgress);

                // The upload helper clears ActiveChannel in its finally block, so it is set again
                // on the next line before the send command goes out.
                string v = this.SendPdu(iChannel, iPdu);

                ActiveChannel = ((AtChannel)iChannel);

                ((Channel)ActiveChannel).ProgressDel = null;

                // Other users of the channel that lock SyncRoot are kept out until the result line
                // for this send has been read.
                lock (ActiveChannel.SyncRoot)
                {
                    int r = int.Parse(Settings.GetStringOrDefault("KPSSEND_TO", "30000"));

                    int t2 = int.Parse(Settings.GetStringOrDefault("KPSSEND_PER_KB_TO", "1000"));

                    // The {id} placeholder receives the object id returned by the upload. The same
                    // id is later put into the result pattern, so only the result for this object
                    // matches.
                    string t = Settings.GetStringOrDefault("KPSSEND_CMD", "AT+KPSSEND=\"{id}\"").Replace(@"{id}", v);

                    string s = ActiveChannel.SendCommand(t, r);

                    Match rep = Regex.Match(s, Settings.GetStringOrDefault("KPSSEND_REP", "\\+KPSSEND: 1"));

                    if (!rep.Success)
                    {
                        throw ActiveChannel.CreateErrorFromReply(s);
                    }

                    //  prise en compte du temps que dure l'envoi des données dans le timeout de réception du KPSSR
                    ActiveChannel.CheckOk();
                    // With the defaults and a 5000-byte PDU, 5000/1024 is 4, so r becomes 30000 +
                    // 4*1000 = 34000 ms. Integer division drops the remainder, so a PDU under 1024
                    // bytes adds nothing.
                    r = r + (t2 * (iPdu.Length / 1024));

                    // decoupage du timeout pour n'envoyer qu'un seul pourcentage en sortie.
                    r = (r / 500);

                    s = null;

                    // r now counts 500 ms reads: 34000/500 is 68, and because the loop runs while
                    // r >= 0 it makes up to 69 reads. Each pass reports a keepalive with position
                    // -1 so the caller's progress display stays alive.
                    while ((s == null) && (r >= 0) && !Cancelled)
                    {
                        r = r - 1;

                        s = ActiveChannel.ReadReply(500);

                        if (progressDelegate != null)
                            progressDelegate(SendingState.SendingToServer, -1, -1, 0, 0);//keepalive 
                    }

                    // Cancellation is checked before the reply, so a reply that arrived in the
                    // same pass is discarded.
                    if (Cancelled)
                    {
                        throw new GsmOtherException();
                    }

                    // Getting no reply within all the reads is reported as the device being gone.
                    if (s == null)
                    {
                        throw new DeviceNotFoundException(PhoneDriver.DeviceModel);
                    }

                    t = Settings.GetStringOrDefault("KPSSR_UNSOL", "\\+KPSSR: \"{id}\",(?<error>[\\d]+),\"(?<trid>[\\w\\d]*)\"").Replace("{id}", v);

                    rep = Regex.Match(s, t);

                    if (!rep.Success)
                    {
                        throw ActiveChannel.CreateErrorFromReply(s);
                    }

                    // A non-zero error field is the phone's failure code and is passed on in the
                    // exception. Zero means sent: trid becomes oTransactionId, while oMsgId stays
                    // empty.
                    int l = int.Parse(rep.Groups["error"].Value);

                    if (l != 0)
                    {
                        throw new GsmErrorException(FileErrorCode.UNKNOWN, l, "");
                    }

                    oTransactionId = rep.Groups["trid"].Value;
                }
            }
            finally
            {
                ActiveChannel = null;
            }
        }
    }
}
