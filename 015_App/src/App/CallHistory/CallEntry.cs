namespace App.CallHistory
{
    using App.Telephony;
    using K;
    using M;
    using p;

    /// <summary>
    /// Call as seen live from the device, with id, state and direction. A number-only entry is the
    /// placeholder of a dial: id -1, unknown state, outgoing, so that the phone's call replaces it.
    /// </summary>
    public class CallEntry : CallRecordBase
    {
        protected CallState callState;
        protected CallDirectionKind callDirection;
        protected int callId;

        public CallEntry(string callNumber) : base(callNumber)
        {
            // Repeats the base constructor's null-to-empty mapping.
            this.number = (callNumber == null) ? string.Empty : callNumber;
            this.callId = -1;
            this.callState = CallState.Unknown;
            this.callDirection = CallDirectionKind.Outgoing;
        }

        public CallEntry(DeviceCall call) : base(call)
        {
            this.callId = call.GetCallId();
            this.callState = call.GetState();
            this.callDirection = call.GetDirection();
        }

        public CallState CallState
        {
            get
            {
                return this.callState;
            }
            set
            {
                this.callState = value;
            }
        }
        public CallDirectionKind CallDirection
        {
            get
            {
                return this.callDirection;
            }
        }
        public int CallId
        {
            get
            {
                return this.callId;
            }
        }
    }
}
