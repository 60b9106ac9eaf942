namespace i
{
    using System;
    using M;

    /// <summary>
    /// Calls with times, as the phone's call lists give them, and the parameters of a call
    /// forwarding change.
    /// </summary>
    public class CallTimeline
    {
        /// <summary>
        /// A call of the phone's call lists with its start time and duration.
        /// </summary>
        public class TimedCall : p.DeviceCall
        {
            private readonly DateTime startTime;
            private readonly TimeSpan duration;

            public TimedCall(CallDirectionKind iDirection, CallState iState, string iNumber, int iNumberType, DateTime iStartTime, TimeSpan iDuration)
                : base(-1, iState, iDirection, iNumber, iNumberType, false)
            {
                startTime = iStartTime;
                duration = iDuration;
            }

            public DateTime GetStartTime()
            {
                return startTime;
            }

            public TimeSpan GetDuration()
            {
                return duration;
            }
        }

        /// <summary>
        /// What to set for one call forwarding: enable it to a number, or cancel it.
        /// </summary>
        public class CallForwardingParameter
        {
            public CallForwardingParameter(q.ForwardingReason iReason, G.ForwardingClass iClass, bool iEnable, string iNumber, int iNoReplyTime)
            {
                Reason = iReason;
                Class = iClass;
                Enable = iEnable;
                Number = iNumber;
                NoReplyTime = iNoReplyTime;
            }

            public q.ForwardingReason Reason { get; private set; }

            public G.ForwardingClass Class { get; private set; }

            public bool Enable { get; private set; }

            public string Number { get; private set; }

            /// <summary>
            /// Seconds before an unanswered call is forwarded.
            /// </summary>
            public int NoReplyTime { get; private set; }
        }
    }
}
