namespace I
{
    using G;
    using q;

    /// <summary>
    /// A call forwarding as the phone reports it (+CCFC): its condition, the calls it covers,
    /// whether it is active, the number calls go to and the delay before an unanswered call goes.
    /// </summary>
    public class CallForwardingSetting
    {
        private readonly ForwardingReason reason;
        private readonly ForwardingClass forwardingClass;
        private bool status;
        private string number;
        private int numberType;
        private int noReplyTime;

        public CallForwardingSetting(ForwardingReason iReason, ForwardingClass iClass, bool iStatus, string iNumber, int iNumberType, int iNoReplyTime)
        {
            reason = iReason;
            forwardingClass = iClass;
            status = iStatus;
            number = iNumber ?? "";
            numberType = iNumberType;
            noReplyTime = iNoReplyTime;
        }

        public ForwardingReason GetReason() { return reason; }
        public ForwardingClass GetForwardingClass() { return forwardingClass; }
        public bool GetStatus() { return status; }
        public string GetNumber() { return number; }
        public int GetNumberType() { return numberType; }
        public int GetNoReplyTime() { return noReplyTime; }

        public void SetStatus(bool iStatus) { status = iStatus; }
        public void SetNumber(string iNumber) { number = iNumber ?? ""; }
        public void SetNumberType(int iType) { numberType = iType; }
        public void SetNoReplyTime(int iSeconds) { noReplyTime = iSeconds; }

        public override string ToString()
        {
            return string.Format("{0}/{1}: {2} {3}", reason, forwardingClass, status ? "on" : "off", number);
        }
    }
}
