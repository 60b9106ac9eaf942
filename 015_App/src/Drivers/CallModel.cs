using System;
using App.Sims;
using App.CallHistory;

namespace Drivers
{
    /// <summary>
    /// Base class for all phone device actions
    /// </summary>
    public class CallModel
    {
        /// <summary>
        /// default number of time to retry the action if it fails
        /// </summary>
        public const int DefaultNumberOfRetry = 3;

        /// <summary>
        /// Phone action type 
        /// </summary>
        protected PhoneCommand action;

        /// <summary>
        /// Action status
        /// </summary>
        protected TransferState actionStatus;

        /// <summary>
        /// Call Handled by the action
        /// </summary>
        protected CallEntry handledCall;

        /// <summary>
        /// Action parameters
        /// </summary>
        protected object parameters;

        /// <summary>
        /// Action result
        /// </summary>
        protected object result;

        /// <summary>
        /// maximum nuber of retry for this action
        /// </summary>
        protected int maxNumberOfRetry;

        /// <summary>
        /// Constructs phone device action
        /// </summary>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallModel(PhoneCommand action, object parameters) : this(null, action, parameters, DefaultNumberOfRetry) 
        {
        }

        /// <summary>
        /// Constructs phone device action
        /// </summary>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallModel(PhoneCommand action, object parameters, int numberOfRetry) : this(null, action, parameters, numberOfRetry) 
        {
        }

        /// <summary>
        /// Constructs phone device action
        /// </summary>
        /// <param name="call">Call handled by the action</param>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallModel(CallEntry call, PhoneCommand action, object parameters) : this(call, action, parameters, DefaultNumberOfRetry) 
        {
        }
            
        /// <summary>
        /// Constructs phone device action
        /// </summary>
        /// <param name="call">Call handled by the action</param>
        /// <param name="action">Action type</param>
        /// <param name="parameters">Action parameters</param>
        public CallModel(CallEntry call, PhoneCommand action, object parameters, int numberOfRetry) 
        {
            // The call may be null, because the constructors that take no call pass null here.
            this.action = action;
            handledCall = call;
            // Every action starts as New with no result. Whoever runs it moves the status and
            // stores the outcome through the public setters.
            actionStatus = TransferState.New;
            this.parameters = parameters;
            result = null;
            // Only negative counts fall back to the default, and zero is kept as no retries.
            // Example: -1 gives 3, 0 gives 0, 5 gives 5.
            maxNumberOfRetry = numberOfRetry < 0 ? DefaultNumberOfRetry : numberOfRetry;
        }

        /// <summary>
        /// Action parameters
        /// </summary>
        public object Parameters {
            get { return parameters; }
        }
        
        /// <summary>
        /// Action result
        /// </summary>
        public object Result {
            get { return result; }
            // Settable from outside so the code that completes the action can record its outcome
            // on the action itself.
            set { result = value; }
        }

        /// <summary>
        /// Action type
        /// </summary>
        public PhoneCommand Action {
            get { return action; }
        }
        
        /// <summary>
        /// Action status
        /// </summary>
        public TransferState ActionStatus    {
            get { return actionStatus; }
            // No transition rules are enforced here, so any status can be set at any time.
            set { actionStatus = value; }
        }

        /// <summary>
        /// Maxumum number of retry attempts
        /// </summary>
        public int MaxNumberOfRetry {
            // Fixed at construction, so the retry limit cannot change while the action is queued.
            get { return maxNumberOfRetry; }
        }

        /// <summary>
        /// Call handled by the action
        /// </summary>
        public CallEntry HandledCall {
            get { return handledCall; }
            // Settable so an action built without a call can be bound to one later.
            set { handledCall = value; }
        }
    }
}
