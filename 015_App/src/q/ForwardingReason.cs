namespace q
{
    /// <summary>
    /// Condition of a call forwarding, with the values of CountedFields.CallForwardingType
    /// (3GPP TS 27.007 +CCFC reasons).
    /// </summary>
    public enum ForwardingReason
    {
        CallForwardingUnconditional = 0,
        CallForwardingOnMsIsBusy = 1,
        CallForwardingOnNoReply = 2,
        CallForwardingOnMsNotReachable = 3,
        AllCallForwarding = 4,
        AllConditionalCallForwarding = 5
    }
}
