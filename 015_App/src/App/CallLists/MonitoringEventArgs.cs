using System;
using Configuration;
using ChangeTracking;

namespace App.CallLists {
    
    /// <summary>
    /// Event data raised while watching a phone. The class is derived from the type once, in the
    /// constructor, and never changes afterwards.
    /// </summary>
    public class MonitoringEventArgs: EventArgs
    {
        protected CallEventKind eventClass;
        protected PhoneEventKind eventType;
        protected object eventTag;

        /// <summary>
        /// Constructs Phone Device event without event tag
        /// </summary>
        /// <param name="eventType">Type of event</param>
        public MonitoringEventArgs(PhoneEventKind eventType): this(eventType, null) {
        }

        /// <summary>
        /// Constructs Phone Device event
        /// </summary>
        /// <param name="eventType">Type of event</param>
        /// <param name="eventTag">Event tag (might be NULL)</param>
        public MonitoringEventArgs(PhoneEventKind eventType, object eventTag) {
            // The tag may be null. Derived events read it back with "as", so a null or wrong-typed
            // tag gives null rather than an exception.
            this.eventTag = eventTag;
            this.eventType = eventType;
            // Set event class
            switch (eventType) {
            case PhoneEventKind.CallAction: eventClass = CallEventKind.CallAction; break;
            case PhoneEventKind.CallStatus: eventClass = CallEventKind.CallStatus; break;
            case PhoneEventKind.PhoneAction: eventClass = CallEventKind.PhoneAction; break;
            // Every type other than these three is classed as unsolicited, including any new
            // PhoneEventKind value without its own case.
            default: eventClass = CallEventKind.UnSolicited; break;
            }
        }

        /// <summary>
        /// Event type
        /// </summary>
        public PhoneEventKind EventType {
            get { return eventType;}
        }
        
        /// <summary>
        /// Event class
        /// </summary>
        public CallEventKind EventClass {
            get { return eventClass;}
        }

        /// <summary>
        /// Event tag
        /// </summary>
        public object EventTag {
            get { return eventTag;}
        }
    }
}
