namespace App.Sims
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using g;
    using O;

    /// <summary>
    /// The content of one SMS or MMS as the message store handles it: a wrapper over the message
    /// of 010 (App.Core.SmsMessage), which does the PDU and MMS encoding and decoding. The short
    /// members are the obfuscated names the message store calls: B() the receive date, C() the
    /// text, c() the sender.
    /// </summary>
    public class MessageContent
    {
        /// <summary>The kind of a message. MS_Message is the older name of Mms.</summary>
        public enum MessageKind
        {
            Sms = 0,
            Mms = 1,
            MS_Message = Mms,
        }

        private readonly App.Core.SmsMessage message;

        /// <summary>
        /// What the message was read from: the g.Pdu[] of a PDU phone, the Phone.SmsMessage of a
        /// text phone, or null for a message made here. The message store keeps it to delete the
        /// message from the phone later.
        /// </summary>
        private object source;

        public MessageContent()
            : this(new App.Core.SmsMessage())
        {
        }

        public MessageContent(App.Core.SmsMessage iMessage)
        {
            if (iMessage == null)
            {
                throw new ArgumentNullException("iMessage");
            }
            message = iMessage;
        }

        #region Properties

        /// <summary>The message of 010 wrapped.</summary>
        public App.Core.SmsMessage Message
        {
            get { return message; }
        }

        public MessageKind Type
        {
            get { return message.Type == App.Core.SmsMessage.MessageType.MMS ? MessageKind.Mms : MessageKind.Sms; }
        }

        public DateTime Date
        {
            get { return message.RecvDate; }
            set { message.RecvDate = value; }
        }

        public string Sender
        {
            get { return message.Sender ?? ""; }
            set { message.Sender = value; }
        }

        /// <summary>The address the message came from, as stored with the message key.</summary>
        public string Originator
        {
            get { return message.Sender ?? ""; }
        }

        public string[] Recipients
        {
            get { return message.Recipients; }
            set { message.Recipients = value; }
        }

        public string Text
        {
            get { return message.Text ?? ""; }
            set { message.Text = value; }
        }

        public string Subject
        {
            get { return message.Subject; }
            set { message.Subject = value; }
        }

        public string[] Storage
        {
            get { return message.Storage; }
            set { message.Storage = value; }
        }

        /// <summary>True for a multi-part SMS some part of which was missing.</summary>
        public bool IsPartial
        {
            get { return message.Incomplete; }
        }

        /// <summary>True when a delivery report is asked for.</summary>
        public bool StatusReport
        {
            get { return message.RequireAck; }
            set { message.RequireAck = value; }
        }

        public string[] Result
        {
            get { return message.Result; }
            set { message.Result = value; }
        }

        public object Source
        {
            get { return source; }
            set { source = value; }
        }

        #endregion

        #region Short members

        public DateTime B()
        {
            return message.RecvDate;
        }

        public void SetReceiveDate(DateTime iDate)
        {
            message.RecvDate = iDate;
        }

        /// <summary>Sets the SMSC written into the PDUs.</summary>
        public void SetSmsc(string iSmsc)
        {
            message.Smsc = iSmsc;
        }

        /// <summary>Whether a leading "+" of the SMSC is encoded.</summary>
        public void SetSmscEncodePlus(bool iEncodePlus)
        {
            message.SmscEncodePlusChar = iEncodePlus;
        }

        /// <summary>The submit PDUs (byte[] each) of the message; iHeaderSupport != 0 when the
        /// phone takes user data headers (concatenated SMS).</summary>
        public ArrayList GetSubmitPdus(int iHeaderSupport)
        {
            return message.GetSubmitPdus(iHeaderSupport != 0);
        }

        public string[] GetRecipients()
        {
            return message.Recipients ?? new string[0];
        }

        public string C()
        {
            return Text;
        }

        public string c()
        {
            return message.Sender;
        }

        public string[] GetStorage()
        {
            return message.Storage ?? new string[0];
        }

        public void SetText(string iText)
        {
            message.Text = iText;
        }

        public void SetStorage(string[] iStorage)
        {
            message.Storage = iStorage;
        }

        public string[] GetResults()
        {
            return message.Result ?? new string[0];
        }

        public void SetResults(string[] iResult)
        {
            message.Result = iResult;
        }

        #endregion

        #region Reading for display

        public string GetBody()
        {
            return Text;
        }

        public DateTime GetDate()
        {
            return message.RecvDate;
        }

        public string GetSender()
        {
            return message.Sender;
        }

        public string[] GetAttachmentNames()
        {
            return message.Enclosures ?? new string[0];
        }

        public byte[] GetAttachment(string iName)
        {
            return message.GetEnclosureData(iName);
        }

        #endregion

        #region Splitting read messages

        /// <summary>
        /// Splits the messages read from a text phone into messages (the ICollection returned,
        /// of MessageContent) and delivery receipts (oAcks, of O.AckMessage). oUseds, oOrphans
        /// and oUnsupported hold the Phone.SmsMessage read that were used, left alone, or not
        /// understood.
        /// </summary>
        public static ICollection SplitTexts(Phone.SmsMessage[] iTexts, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported)
        {
            Dictionary<App.Contacts.ISmsMessage, Phone.SmsMessage> byTexto = new Dictionary<App.Contacts.ISmsMessage, Phone.SmsMessage>();
            List<App.Contacts.ISmsMessage> textos = new List<App.Contacts.ISmsMessage>();
            foreach (Phone.SmsMessage t in iTexts ?? new Phone.SmsMessage[0])
            {
                if (t == null || t.Texto == null)
                {
                    continue;
                }
                textos.Add(t.Texto);
                byTexto[t.Texto] = t;
            }

            ArrayList acks, useds, orphans, unsupported;
            App.Core.SmsMessage[] parsed = App.Core.SmsMessage.CreateFromTexts(textos, out acks, out useds, out orphans, out unsupported);

            List<MessageContent> r = new List<MessageContent>();
            foreach (App.Core.SmsMessage m in parsed)
            {
                MessageContent c = new MessageContent(m);
                Phone.SmsMessage from;
                if (m.Texto != null && byTexto.TryGetValue(m.Texto, out from))
                {
                    c.source = from;
                }
                r.Add(c);
            }
            oAcks = WrapAcks(acks);
            oUseds = MapBack(useds, byTexto);
            oOrphans = MapBack(orphans, byTexto);
            oUnsupported = MapBack(unsupported, byTexto);
            return r;
        }

        /// <summary>Splits the PDUs read from a phone; see the overload with the memory flag.</summary>
        public static ICollection SplitPdus(Pdu[] iPdus, bool iIgnoreTimeZone, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported, out int oCount)
        {
            return SplitPdus(iPdus, iIgnoreTimeZone, false, out oAcks, out oUseds, out oOrphans, out oUnsupported, out oCount);
        }

        /// <summary>
        /// Splits the PDUs read from a phone into messages (MessageContent, each with the g.Pdu[]
        /// it was made of as Source) and delivery receipts (O.AckMessage). iMemoryFull tells the
        /// decoder the memory is full, so that multi-part messages missing parts are kept as
        /// partial messages. oCount counts the messages found.
        /// </summary>
        public static ICollection SplitPdus(Pdu[] iPdus, bool iIgnoreTimeZone, bool iMemoryFull, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported, out int oCount)
        {
            Dictionary<SmartConnect.ISmsPdu, Pdu> byPdu = new Dictionary<SmartConnect.ISmsPdu, Pdu>();
            List<SmartConnect.ISmsPdu> pdus = new List<SmartConnect.ISmsPdu>();
            foreach (Pdu p in iPdus ?? new Pdu[0])
            {
                if (p == null || p.Source == null)
                {
                    continue;
                }
                pdus.Add(p.Source);
                byPdu[p.Source] = p;
            }

            ArrayList acks, useds, orphans, unsupported;
            App.Core.SmsMessage[] parsed = App.Core.SmsMessage.ParsePdusWithMemoryFlag(pdus, iIgnoreTimeZone, iMemoryFull, out acks, out useds, out orphans, out unsupported, out oCount);

            List<MessageContent> r = new List<MessageContent>();
            foreach (App.Core.SmsMessage m in parsed)
            {
                MessageContent c = new MessageContent(m);
                List<Pdu> from = new List<Pdu>();
                foreach (SmartConnect.ISmsPdu p in m.Pdus ?? new SmartConnect.ISmsPdu[0])
                {
                    Pdu w;
                    from.Add(byPdu.TryGetValue(p, out w) ? w : new Pdu(p));
                }
                c.source = from.ToArray();
                r.Add(c);
            }
            oAcks = WrapAcks(acks);
            oUseds = MapBack(useds, byPdu);
            oOrphans = MapBack(orphans, byPdu);
            oUnsupported = MapBack(unsupported, byPdu);
            return r;
        }

        /// <summary>Reads an MMS from its PDU (as kept in the phone's MMS store).</summary>
        public static MessageContent FromMmsPdu(byte[] iMmsPdu)
        {
            return new MessageContent(App.Core.SmsMessage.FromMmsPdu(iMmsPdu));
        }

        private static ArrayList WrapAcks(ArrayList iAcks)
        {
            ArrayList r = new ArrayList();
            foreach (object o in iAcks)
            {
                App.Obex.SmsMessage a = o as App.Obex.SmsMessage;
                r.Add(a != null ? (object)new AckMessage(a) : o);
            }
            return r;
        }

        private static ArrayList MapBack<TKey, TValue>(ArrayList iItems, Dictionary<TKey, TValue> iMap)
        {
            ArrayList r = new ArrayList();
            foreach (object o in iItems)
            {
                TValue w;
                if (o is TKey && iMap.TryGetValue((TKey)o, out w))
                {
                    r.Add(w);
                }
                else
                {
                    r.Add(o);
                }
            }
            return r;
        }

        #endregion
    }
}
