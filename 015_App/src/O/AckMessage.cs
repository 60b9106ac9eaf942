namespace O
{
    using System;

    /// <summary>
    /// A delivery report received for a sent message (App.Obex.SmsMessage of 010).
    /// </summary>
    public class AckMessage
    {
        private readonly App.Obex.SmsMessage ack;

        public AckMessage(App.Obex.SmsMessage iAck)
        {
            ack = iAck;
        }

        /// <summary>Recipient of the sent message, who the report is about.</summary>
        public string Sender { get { return ack.Sender; } }

        /// <summary>Reference of the sent message.</summary>
        public int Token { get { return ack.Ref; } }

        /// <summary>Outcome: 0 delivered, anything else not delivered.</summary>
        public int Value { get { return ack.Value; } }

        /// <summary>When the message was sent.</summary>
        public DateTime Date { get { return ack.RecvDate; } }

        /// <summary>When it was delivered.</summary>
        public DateTime AckDate { get { return ack.AckDate; } }

        /// <summary>The report as the phone keeps it: its g.Pdu[], or its Phone.SmsMessage on a
        /// text phone. The message store keeps it to delete the report later.</summary>
        public object Source
        {
            get { return ack.Pdus != null ? (object)Array.ConvertAll(ack.Pdus, p => new g.Pdu(p)) : (ack.Texto != null ? new Phone.SmsMessage(ack.Texto) : null); }
        }

        public string GetSender()
        {
            return ack.Sender;
        }
    }
}
