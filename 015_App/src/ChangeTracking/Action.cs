using System;
using Drivers;
using App.CallLists;

namespace ChangeTracking
{
    /// <summary>
    /// Event that informs that action is asynchronous and 
    /// that has been completed
    /// </summary>
    public class PhoneActionEvent : MonitoringEventArgs 
    {
        /// <summary>
        /// Constructs phone action complete event
        /// </summary>
        /// <param name="phoneDeviceAction">Phone action</param>
        public PhoneActionEvent(CallModel phoneDeviceAction): base(PhoneEventKind.PhoneAction, phoneDeviceAction)
        {
        }

        /// <summary>
        /// Returns action 
        /// </summary>
        public CallModel Action {
            // Returns the action given to the constructor, or null if null was given.
            get { return EventTag as CallModel;}
        }
    }
    
    /// <summary>
    /// Event that informs that call action is asynchronous and has been completed
    /// </summary>
    public class CallActionEvent : MonitoringEventArgs 
    {
        /// <summary>
        /// Action
        /// </summary>
        protected CallQueuedAction action;
    
        /// <summary>
        /// Constructs call action event
        /// </summary>
        /// <param name="phoneDeviceCallAction">Phone call action</param>
        public CallActionEvent(CallQueuedAction phoneDeviceCallAction): base(PhoneEventKind.CallAction, phoneDeviceCallAction)
        {
        }

        /// <summary>
        /// Returns action 
        /// </summary>
        public CallQueuedAction Action {
            // Read back from EventTag as set by the base constructor, so it is null when the event
            // was built with null.
            get { return EventTag as CallQueuedAction;}
        }
    }
}
