namespace p
{
    using M;

    /// <summary>
    /// A call as the phone reports it: a call of the 010 telephony service (App.SyncAt.ICall),
    /// or a call taken from the phone's call lists.
    /// </summary>
    public class DeviceCall
    {
        private readonly int callId;
        private readonly CallState state;
        private readonly CallDirectionKind direction;
        private readonly string number;
        private readonly int numberType;
        private readonly bool multiParty;

        public DeviceCall(int iCallId, CallState iState, CallDirectionKind iDirection, string iNumber, int iNumberType, bool iMultiParty)
        {
            callId = iCallId;
            state = iState;
            direction = iDirection;
            number = iNumber;
            numberType = iNumberType;
            multiParty = iMultiParty;
        }

        /// <summary>
        /// A call reported by the 010 telephony service.
        /// </summary>
        public DeviceCall(App.SyncAt.ICall iCall)
            : this(iCall.CallId, (CallState)(uint)iCall.Status,
                  iCall.Direction == App.Contacts.Phone.SmsDirection.MobileOriginated ? CallDirectionKind.Outgoing : CallDirectionKind.Incoming,
                  iCall.Number, (int)iCall.Type, iCall.IsMultiParty)
        {
        }

        public int GetCallId()
        {
            return callId;
        }

        public CallState GetState()
        {
            return state;
        }

        public CallDirectionKind GetDirection()
        {
            return direction;
        }

        public string GetNumber()
        {
            return number;
        }

        /// <summary>
        /// Type of the number (145 international, 129 national).
        /// </summary>
        public int GetNumberType()
        {
            return numberType;
        }

        public bool IsMultiParty()
        {
            return multiParty;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", callId, state, direction, number);
        }
    }
}
