/*
 * Implements SMS over a RAPI connection to a handheld. Sending packs the PDU's recipient, text and
 * acknowledgement flag into a TLV command for the device, while the nested SimSmsMemory lists,
 * reads, writes and deletes stored PDUs by one-byte slot id. Connect must run first: it creates
 * the static encoders that SendPdu uses and captures the device store that SimSmsMemory reaches
 * through its owner's r_rapi field. Phone memory, reading, listing, text mode and SMS centre calls
 * just return null, false or zero. SimSmsMemory keeps a local list of loaded PDUs and a used-slot
 * count, and its create and delete calls update both alongside the device.
 */
using System;
using System.Text;

using App.Configuration;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Phonebook;
using App.Storage;
using AutoClickHazardousDevice;
using Channels;
using Devices;
using SmartConnect;

namespace App.VCardMessaging
{
        public class RapiSmsTransport : SmsApiBase
        {
            /// <summary>
            /// Set by Connect and cleared by Disconnect. Every device call in SimSmsMemory goes
            /// through this field, so those calls need a prior Connect.
            /// </summary>
            private RapiContactStore r_rapi;

            protected SimSmsMemory simMemory;
            protected SimSmsMemory phoneMemory;

            /// <summary>
            /// Static, so one Connect sets them for every instance; SendPdu relies on Encode to
            /// write the recipient and text as UTF-16.
            /// </summary>
            private static UnicodeEncoding Encode;
            private static ASCIIEncoding msEncodeASCII;

            public RapiSmsTransport(RapiDriver iDriver, IConfigStore iCfg)
            {
                // Passing this lets the SIM store reach the owner's r_rapi for its device calls.
                simMemory   = new SimSmsMemory(iDriver, iCfg, this);
                // There is no phone store, so PhoneMemory returns null.
                phoneMemory = null;
            }

            public bool Connect(Channel iChannel)
            {               
                Encode = new UnicodeEncoding();
				msEncodeASCII = new ASCIIEncoding();
                // A channel that is not a RapiChannel makes the member access throw. A device
                // object that is not a RapiContactStore leaves r_rapi null, which Initialize then
                // reports as false.
                r_rapi = (iChannel as RapiChannel).ceRapi as RapiContactStore;
                return true;
            }

            public bool Initialize(Channel iChannel)
            {
                // Reports whether Connect found a usable device store.
                return r_rapi != null;
            }

            /// <summary>
            /// Drops the device store taken by Connect.
            /// </summary>
            public bool Disconnect(Channel iChannel)
            {
                r_rapi = null;
                return true;
            }

            /// <summary>
            /// A handheld's SMS transport has no modem to reset.
            /// </summary>
            public bool ResetModem(Channel iChannel)
            {
                return false;
            }

            public bool IsSending(Channel iChannel)
            {
                return false;
            }

            public int SendPdu(Channel iChannel, byte[] iPduContent)
            {
                int replyID = 0;
                RapiChannel gsmChannel = (iChannel as RapiChannel);
                RapiContactStore rapi = (gsmChannel.ceRapi as RapiContactStore);
                // Progress is raised at 10, 40, 70 and 100 out of 100 as the command is built,
                // sent and confirmed.
                gsmChannel.RaiseProgress("SendSms", 100, 10);

                // The PDU is decoded only to recover its recipient, text and acknowledgement flag;
                // the raw PDU itself is not sent.
                PduDecoder oSms = new PduDecoder(iPduContent, false, false);

                // Each Tlv is serialised as one tag byte, a two-byte big-endian length and then
                // the value bytes, all appended into one stream.
                TlvBuffer tlvstream = new TlvBuffer();

                // Tag 16 carries 1 here, while the MMS sender puts 2 under the same tag.
                tlvstream.Add(new Tlv(16, new byte[] { 1 }));
                tlvstream.Add(new Tlv(17, Encode.GetBytes(oSms.Recipient)));
                tlvstream.Add(new Tlv(20, Encode.GetBytes(oSms.Text)));
                tlvstream.Add(new Tlv(22, new byte[] { 1 }));
                // Tag 23 is 2 when an acknowledgement is requested and 0 otherwise.
                tlvstream.Add(new Tlv(23, (oSms.RequireAck) ? new byte[] { 2 } : new byte[] { 0 }));
                gsmChannel.RaiseProgress("SendSms", 100, 40);

                byte[] cmdStream = tlvstream.ToArray();
                byte[] outStream;

                // Uses the channel's own store rather than r_rapi, but the static Encode used
                // above still has to have been created by Connect.
                rapi.SendSmsMessage(cmdStream, out outStream);
                // The first two reply bytes form a big-endian id, e.g. 0x01, 0x2C gives 300.
                replyID = outStream[0] * 256 + outStream[1];
                gsmChannel.RaiseProgress("SendSms", 100, 70);

                // The same reply buffer is handed to WaitForMessageSent before the final 100%
                // progress is raised.
                rapi.WaitForMessageSent(outStream);
                gsmChannel.RaiseProgress("SendSms", 100, 100);

                return replyID;
            }

            public int SendSms(Channel iChannel, byte[] iPduContent)
            {
                // Same path as SendPdu; the bytes are treated as an SMS PDU.
                return SendPdu(iChannel, iPduContent);
            }

            public bool IsReceiving(Channel iChannel)
            {
                return false;
            }

            /// <summary>
            /// Set SMS keywords to catch from callback.
            /// </summary>
            /// <remarks>
            /// To catch an unsollicited event, a keyword should be passed to a native api and not be processed anymore by this class
            /// </remarks>
            /// <param name="iChannel">I: Communication media instance.</param>
            /// <param name="mids">I: Numberic ID of Event, separated by ','</param>
            /// <param name="dcss">I: Not used.</param>
            /// <returns>Flag indicating if method succeeds.</returns>            
            public bool SetTextMode(Channel iChannel, int mode, string mids, string dcss)
            {
                return false;
            }

            public System.Collections.ICollection ReadMessages(Channel iChannel, string memory, int index, bool ignoreTZ, out int msgCounter)
            {
                msgCounter = 0;
                return null;
            }

            public System.Collections.ICollection ListMessages(Channel iChannel, string pdu, int index, bool ignoreTZ)
            {
                return null;
            }

            public bool SetSmsCenter(Channel iChannel, string newSMSC, string code)
            {
                return false;
            }

            /// <summary>
            /// SIM storage is always available after construction; phone storage is always null.
            /// </summary>
            public ISmsStorage SimMemory { get { return simMemory; } }
            public ISmsStorage PhoneMemory { get { return phoneMemory; } }
            public IMessageStore StorageApi { get { return null; } }
            public string SMSCNumber { get { return null; } }

            public bool HasHeaderSupport { get { return false; } }

            /// <summary>
            /// Query if Communication Channel supports Unsollicited Event state.
            /// </summary>
            /// <returns>Returns state <c>True</c> if it's supported, <c>False</c> otherwise.</returns>
            public bool SupportSmsUnsollicitedEvent
            {
                get { return false; }
            }

            /// <summary>
            /// A stored PDU record holding its slot id, status and raw content. The status starts
            /// as All until it is read from or written to the device.
            /// </summary>
            protected class SmsPdu : ISmsPdu
            {
                private byte[] mContent;
                private App.SyncAt.MessageStatus mStatus;
                private int mId;

                public SmsPdu(int id)
                {
                    mId = id;
                    mStatus = App.SyncAt.MessageStatus.All;
                }

                public SmsPdu(int id, byte[] content)
                {
                    mId = id;
                    mStatus = App.SyncAt.MessageStatus.All;
                    mContent = content;
                }

                public int Id { get { return mId; } set { mId = value; } }
                public byte[] Content { get { return mContent; } set { mContent = value; } }
                public App.SyncAt.MessageStatus Status { get { return mStatus; } set { mStatus = value; } }
            }

        #region class SimSmsMemory

        /// <summary>
        /// Device-backed SMS storage: ReadAll reloads the slot header and reads each filled slot,
        /// while CreatePdu and DeletePdu change the device first and then the local list and count.
        /// </summary>
        protected class SimSmsMemory : ISmsStorage
        {
            protected RapiSmsTransport smsApi;
            /// <summary>
            /// Holds only PDUs that this store loaded or created; DeletePdu ignores any others.
            /// </summary>
            protected System.Collections.Generic.List<SmsPdu> pduList;

            protected RapiDriver driver;
            protected IConfigStore config;

            /// <summary>
            /// memoryUsed and memoryTotal come from the device header, and CreatePdu and DeletePdu
            /// adjust memoryUsed locally; startIndex stays -1 until the first load.
            /// </summary>
            protected int memoryUsed;
            protected int memoryTotal;
            protected int startIndex;

            private CeRapiDesktop CeRapiInstance       { get { return DeviceSession.CeRapiInstance; } }

            public bool NeedToLoadMessage { get { return needToLoad; } }
            /// <summary>
            /// Starts true and is cleared by the first loadPdu; nothing in this class sets it
            /// again.
            /// </summary>
            protected bool needToLoad = true;

            public SimSmsMemory(RapiDriver iDriver, IConfigStore iCfg, RapiSmsTransport iApi)
            {
                smsApi = iApi;
                driver = iDriver;
                config = iCfg;

                memoryUsed = 0;
                memoryTotal = 0;
                startIndex = -1;

                pduList = new System.Collections.Generic.List<SmsPdu>();
            }

            public void ReadByStatus(Channel iChannel, App.SyncAt.MessageStatus status)
            {
                // The status filter is ignored and every stored message is read.
                ReadAll(iChannel);
            }

            public void ReadAll(Channel iChannel)
            {
                // loadPdu replaces the list, so calling ReadAll again does not duplicate entries.
                loadPdu();

                // Walks slot ids upward from startIndex and stops after memoryTotal slots or once
                // memoryUsed filled slots are found. For example, with total 10, used 2, start 1
                // and slots 1 and 4 filled, it reads slots 1 to 4 and stops.
                for (int p = 0, i = 0; i < memoryTotal && p < memoryUsed; i++)
                {
                    SmsPdu pdu = new SmsPdu(startIndex + i);
                    getRapiPdu(pdu);

                    // Empty content marks a free slot, which is skipped and not counted.
                    if (pdu.Content.Length == 0) continue;

                    pduList.Add(pdu);
                    p++;
                }
            }

            /// <summary>
            /// Deletes the message from the SIM. PDUs not loaded in the list
            /// are ignored.
            /// </summary>
            public void DeletePdu(Channel iChannel, ISmsPdu iPdu)
            {
                SmsPdu pdu = (SmsPdu)iPdu;
                // Contains compares by reference because SmsPdu does not override Equals, so only
                // instances taken from this store's list are deleted.
                if (!pduList.Contains(pdu)) return;

                deletePdu(pdu);
                pduList.Remove(pdu);
                // Keeps the local count in step without reloading from the device.
                memoryUsed--;
            }

            public ISmsPdu SendStoredPdu(Channel iChannel, byte[] iContent, App.SyncAt.MessageStatus iStatus, out int id)
            {
                // Not supported: id is set to -1 and null is returned.
                id = -1;
                return null;
            }

            public ISmsPdu CreatePdu(Channel iChannel, byte[] iContent, App.SyncAt.MessageStatus iStatus)
            {
                // The device writes the PDU first and assigns its slot id; only then is it added
                // locally.
                SmsPdu pdu = addPdu(iContent, iStatus);
                pduList.Add(pdu);
                memoryUsed++;

                return pdu;
            }

            public void UpdatePdu(Channel iChannel, ISmsPdu ioPdu)
            {
                SmsPdu pdu = (SmsPdu)ioPdu;
                // Rereads status and content from the device into the same object.
                getRapiPdu(pdu);
                
                // Empty content means the slot is now empty, which is raised as a RadioException.
                if((pdu.Content != null) && (pdu.Content.Length == 0))
                    throw new RadioException();
            }

            public ISmsPdu[] Pdus { get { return pduList.ToArray(); } }
            public int MemoryUsed { get { return memoryUsed; } }
            public int MemoryTotal { get { return memoryTotal; } }

            #region Private internals

            /// <summary>
            /// 加载RAPI SMS Pdu信息
            /// </summary>
            private void loadPdu()
            {
                // Cleared before the device call, so it stays false even if the call throws.
                needToLoad = false;

                byte[] inBuffer = new byte[0];
                byte[] outBuffer;

                // An empty request; the reply begins with the total, used and start-index bytes,
                // each in 0 to 255.
                smsApi.r_rapi.ListPdus(inBuffer, out outBuffer);

                memoryTotal  = outBuffer[0] & 0xFF;
                memoryUsed   = outBuffer[1] & 0xFF;
                startIndex = outBuffer[2] & 0xFF;

                if (Log.IsDebug)
                {
                    Log.LogDebug(String.Format("Pdu Memory Used/Total: {0}/{1}, Start index: {2}", memoryUsed, memoryTotal, startIndex));
                }

                // reset pdu list
                pduList = new System.Collections.Generic.List<SmsPdu>(memoryUsed);
            }

            private void getRapiPdu(SmsPdu pdu)
            {
                byte[] tBuffer, outBuffer;

                tBuffer = new byte[1];
                // Only the low byte of the id is sent, so id 300 addresses slot 44.
                tBuffer[0] = (byte)(pdu.Id & 0xFF);

                smsApi.r_rapi.ReadPdu(tBuffer, out outBuffer);

                // The reply's first byte is the status and the rest is the content; a one-byte
                // reply gives empty content.
                pdu.Status = (App.SyncAt.MessageStatus) outBuffer[0];
                pdu.Content = new byte[outBuffer.Length - 1];

                Array.Copy(outBuffer, 1, pdu.Content, 0, outBuffer.Length - 1);
            }

            private SmsPdu addPdu(byte[] content, App.SyncAt.MessageStatus iStatus)
            {
                //add
                SmsPdu pdu;

                byte[] tBuffer = new byte[content.Length + 1];
                // The write request is the status byte followed by the raw PDU bytes.
                tBuffer[0] = (byte)iStatus;
                content.CopyTo(tBuffer, 1);

                byte[] outBuffer;
                smsApi.r_rapi.WritePdu(tBuffer, out outBuffer);

                // The device returns the new slot id in the first reply byte.
                int newID = outBuffer[0] & 0xFF;

                pdu = new SmsPdu(newID, content);
                pdu.Status = iStatus;

                return pdu;
            }

            private void deletePdu(SmsPdu pdu)
            {
                byte[] tBuffer;

                tBuffer = new byte[1];
                tBuffer[0] = (byte)(pdu.Id & 0xFF);

                // No reply is read; the caller updates the local list and count itself.
                smsApi.r_rapi.DeletePdu(tBuffer);
            }
            #endregion //Private internals
        }
        #endregion
        }
}
