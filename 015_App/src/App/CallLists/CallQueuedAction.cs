using System;
using Drivers;
using App.Sims;
using App.CallHistory;

namespace App.CallLists
{
    /// <summary>
    /// Phone device action that handles call
    /// </summary>
    public class CallQueuedAction: CallModel
    {    
        /// <summary>
        /// Constructs call action 
        /// </summary>
        /// <param name="call">Call handled by the action</param>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallQueuedAction(CallEntry call, PhoneCommand action, object parameters) : base(call, action, parameters, DefaultNumberOfRetry) 
        {
        }
            
        /// <summary>
        /// Constructs call action 
        /// </summary>
        /// <param name="call">Call handled by the action</param>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallQueuedAction(CallEntry call, PhoneCommand action, object parameters, int numberOfRetry) : base(call, action, parameters, numberOfRetry)
        {
        }

        /// <summary>
        /// Call handled by the action
        /// </summary>
        public CallEntry Call {
            // Call and HandledCall read and write the same field, so setting either one changes
            // both.
            get { return handledCall; }
            set { handledCall = value; }
        }
    }
}
