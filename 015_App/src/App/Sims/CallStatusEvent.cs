using App.CallLists;
using App.CallHistory;
using ChangeTracking;

namespace App.Sims
{
    /// <summary>
    /// Always classed as CallStatus. ActiveCall is null when the event was built with a null call.
    /// </summary>
    public class CallStatusEvent : MonitoringEventArgs 
    {
        /// <summary>
        /// Constructs call status changed event
        /// </summary>
        /// <param name="call">Call tag</param>
        public CallStatusEvent(CallEntry call): base(PhoneEventKind.CallStatus, call)
        {
        }

        /// <summary>
        /// Returns active call (this might be null)
        /// </summary>
        public CallEntry ActiveCall    {
            get { return EventTag as CallEntry;}
        }
    }
}
