namespace g
{
    /// <summary>
    /// A message kept in a phone memory in PDU form (SmartConnect.ISmsPdu of 010).
    /// </summary>
    public class Pdu
    {
        private readonly SmartConnect.ISmsPdu pdu;

        public Pdu(SmartConnect.ISmsPdu iPdu)
        {
            pdu = iPdu;
        }

        public SmartConnect.ISmsPdu Source
        {
            get { return pdu; }
        }

        /// <summary>Index of the message in its memory.</summary>
        public int Id
        {
            get { return pdu.Id; }
        }

        /// <summary>Status of the message.</summary>
        public Phone.SmsStatus GetStatus()
        {
            return (Phone.SmsStatus)(int)pdu.Status;
        }
    }
}
