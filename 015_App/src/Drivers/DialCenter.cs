using System;
using System.Collections;
using System.Collections.Generic;
using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Sims;
using App.Telephony;
using ChangeTracking;

namespace Drivers
{
	/// <summary>
	/// <P>Public interface to DialCenter functions.
	/// </summary>
	public class DialCenter : IDisposable
	{
		private PhoneDeviceMonitor monitor;
		protected EventFilter monitoringMode;
		private static Dictionary<DialCenter, DialCenter> instances;
		/// <summary>
		/// <P>Event handler delegate
		/// </summary>
		public delegate void DialCenterEventHandler(object sender, MonitoringEventArgs e);
		/// <summary>
		/// <P>Handlers notified of the last DialCenter event.
		/// </summary>
		private DialCenter.DialCenterEventHandler dialCenterEvent;
		/// <summary>
			/// <P>Initializes the registry of DialCenter instances.
			/// </summary>
		static DialCenter()
		{
			instances = new Dictionary<DialCenter, DialCenter>();
		}

		/// <summary>
		/// Each instance shares the device monitor returned for this phone and registers itself in
		/// the static registry, so MonitoringMode can combine the filters of every live instance on
		/// the same device. The instance's own filter starts from the monitor's current mode, so a
		/// new instance never changes what the device reports.
		/// </summary>
		public DialCenter(PhoneBase iPhone)
		{
			k.Logger.A("Instanciate DialCenter for {0}", new object[] { iPhone.Name });
			this.monitor = PhoneDeviceMonitor.GetInstance(iPhone);
			this.monitoringMode = this.monitor.MonitoringMode;
			// The instance is both key and value. Add throws on a duplicate key, but a new object
			// cannot already be present, so this only grows the registry; Dispose is what removes
			// the entry again.
			instances.Add(this, this);
			// Subscribe last, after registration and mode setup, so no event reaches this instance
			// before its fields are set.
			this.monitor.PhoneDeviceEvent += new PhoneDeviceMonitor.PhoneDeviceEventHandler(this.OnPhoneDeviceEvent);
		}

		/// <summary>
		/// <P>Dispose the DialCenter instance and set the reference to null.
		/// </summary>
		public static void Release(ref DialCenter dialCenterInst)
		{
			if (dialCenterInst == null)
			{
				return;
			}
			else
			{
				(dialCenterInst).Dispose();
				// Clears the caller's variable, so a second Release on the same variable takes the
				// null branch and returns.
				dialCenterInst = null;
				return;
			}
		}

		/// <summary>
		/// Undoes the constructor in reverse: unsubscribe, leave the registry, then hand the
		/// monitor back. The null check means a DialCenter whose monitor is already null does
		/// nothing here.
		/// </summary>
		public void Dispose()
		{
			if ((this.monitor != null))
			{
				// A new delegate over the same target and method compares equal, so this removes
				// the handler added in the constructor.
				this.monitor.PhoneDeviceEvent -= new PhoneDeviceMonitor.PhoneDeviceEventHandler(this.OnPhoneDeviceEvent);
				instances.Remove(this);
				// The field is passed by ref so the release can update this instance's reference
				// to the shared monitor.
				PhoneDeviceMonitor.ReleaseInstance(ref this.monitor);
			}
		}
        /// <summary>
        /// The event that will be raised by the DialCenter instance to
        /// indicate DialCenter control event (eg inner transition states)
        /// </summary>
        public event DialCenter.DialCenterEventHandler DialCenterEvent
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose each other's Combine or Remove.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
                this.dialCenterEvent = (DialCenter.DialCenterEventHandler)System.Delegate.Combine(this.dialCenterEvent, (System.Delegate)value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
                this.dialCenterEvent = (DialCenter.DialCenterEventHandler)System.Delegate.Remove(this.dialCenterEvent, (System.Delegate)value);
            }
            
        }
        /// <summary>
        /// <P>Configure which kind of events are required for DialCenter monitoring.
        /// <P>Use value EventFilter.AllEvents to be notified of all events.
		/// <P>Use value EventFilter.RingDetect to be notified only of ring detection events.
		/// </summary>
        /// <PARAM NAME="value">
        /// <P>Global DialCenter event mask: AllEvents or RingDetect.
        /// </PARAM>
		public EventFilter MonitoringMode
        {
			get
			{
                return this.monitoringMode;
            }
            set
            {
				// This instance's filter is stored first, so the loop below already sees the new
				// value when it reads this instance from the registry.
				this.monitoringMode = value;
				// Comparison is against the device's current mode, not this instance's previous
				// value; when they already match, nothing on the shared monitor changes.
				EventFilter num1 = this.monitor.MonitoringMode;
				if (num1 != value)
				{
					// The device mode is the widest filter any registered instance asks for:
					// AllEvents beats RingDetect, which beats IgnoreAll. Example: instances asking
					// RingDetect, IgnoreAll and AllEvents give AllEvents; RingDetect and IgnoreAll
					// alone give RingDetect; an empty registry leaves the device mode unchanged.
					EventFilter num2 = EventFilter.IgnoreAll;
					foreach ( DialCenter dialCenter in instances.Values )
					{
						EventFilter num3 = dialCenter.MonitoringMode;
						// Once AllEvents is reached it is kept, because the RingDetect branch
						// below only applies while the result is still IgnoreAll.
						if ((num3 == EventFilter.AllEvents) && (num2 != EventFilter.AllEvents))
						{
							num2 = EventFilter.AllEvents;
						}
						if ((num3 == EventFilter.RingDetect) && (num2 == EventFilter.IgnoreAll))
						{
							num2 = EventFilter.RingDetect;
						}
						// The monitor is written on every pass, so it holds the running result;
						// after the last instance it holds the combined mode.
						this.monitor.MonitoringMode = num2;
					}
				}
            }
        }
        /// <summary>
        /// <P>Get wrapper for Phone property
        /// </summary>
        public PhoneBase Phone
        {
            get {
                return this.monitor.Phone;
            }
        }
        /// <summary>
        /// <P>Get wrapper for PhoneDevice property
        /// </summary>
        public DeviceController PhoneDevice
        {
            get {
                return this.monitor.PhoneDevice;
            }
        }
        /// <summary>
        /// <P>Get reference to DialCenter's call history
        /// </summary>
        public CallLog2 CallsHistory
        {
            get {
                return this.monitor.CallsHistory;
            }
        }
        /// <summary>
        /// <P>Indicate whether the DialCenter is actively monitoring for phone device telephony events or not
        /// </summary>
        public bool IsMonitoring
        {
            get {
                // Checks the monitor first, so this property stays readable with a null monitor,
                // unlike the other wrappers here that dereference it directly.
                return ((this.monitor != null) && (this.monitor.MonitoringStatus == PhoneDeviceMonitor.MonitoringState.Started));
            }
        }
        /// <summary>
        /// <P>Indicate the maximal number of simultaneous Calls supported by DialCenter
        /// </summary>
        public int MaxSimultaneousCalls
        {
            get {
                return this.monitor.MaxSimultaneousCalls;
            }
        }
        /// <summary>
        /// Indicates whether a new call can be dialed
        /// </summary>
        /// <returns>
        /// <P>True if a new call can be currently dialed by the user (CurrentCallsCount &lt; MaxSimultaneousCalls).
        /// <P>False otherwise (already MaxSimultaneousCalls managed calls).
        /// </returns>
        public bool CanMakeANewDial
        {
            get {
                // Example: with 2 calls tracked and a maximum of 3, a new dial is allowed; at 3 of
                // 3 it is not.
                return (this.monitor.CurrentCallsCount < this.monitor.MaxSimultaneousCalls);
            }
        }
        /// <summary>
        /// <P>Activate pending calls. Call is set active only if there is no current active call, in other case call will be set to waiting.
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance of the call to activate
        /// </PARAM>
        /// <returns>
        /// <P>True if the activate action has been submitted: currentCall isnt null.
        /// <P>False otherwise: currentCall is null.
        /// </returns>
        public bool ActivateCall(CallEntry currentCall)
        {
            var flag = currentCall != null;
            if (flag)
            {
                this.ExecuteCallAction(PhoneCommand.Activate, currentCall);
            }
            return flag;
        }

        /// <summary>
        /// <P>Activate pending calls. Call is set active only if there is no current active call, in other case call will be set to waiting.
        /// </summary>
        /// <PARAM NAME="callId">
        /// <P>Id of the call to activate
        /// </PARAM>
        /// <returns>
        /// <P>True if the activate action has been submitted: there is at least one call item and the call exists.
        /// <P>False otherwise: no call items or the call is not found.
        /// </returns>
        public bool ActivateCallById(int callId)
        {
            // The count is checked before the lookup, so with no calls the id is never looked up
            // and false is returned.
            var flag = CurrentCalls > 0;
            if (flag)
            {
                // An unknown id yields the lookup's result; ActivateCall then returns false if
                // that result is null.
                flag = this.ActivateCall(GetCallById(callId));
            }
            return flag;
        }

        /// <summary>
        /// <P>Answer an incoming call. Currently active or held calls are put on hold before the call is answered.
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance of the call to answer
        /// </PARAM>
        /// <returns>
        /// <P>True if the accept incoming call action has been submitted: there is an incoming call and there is no pending action.
        /// <P>False otherwise: one previous condition isnt OK or there is already a pending action.
        /// </returns>
        public bool AnswerCall(CallEntry currentCall)
        {
            // Only the incoming count and an empty action slot are checked; the call passed in is
            // not checked against null here.
            var flag = ((CurrentIncomingCalls > 0) && (this.monitor.CurrentQueuedAction == 0));
            if (flag)
            {
                this.ExecuteCallAction(PhoneCommand.Answer, currentCall);
            }
            return flag;
        }

        /// <summary>
        /// <P>Answer an incoming call. Currently active or held calls are put on hold before the call is answered.
        /// </summary>
        /// <PARAM NAME="callId">
        /// <P>Id of the call to answer
        /// </PARAM>
        /// <returns>
        /// <P>True if the accept incoming call action has been submitted: there is an incoming call and there is no pending action.
        /// <P>False otherwise: one previous condition isnt OK or there is already a pending action.
        /// </returns>
        public bool AnswerCallById(int callId)
        {
            var flag = CurrentCalls > 0;
            if (flag)
            {
                // After the count check, AnswerCall applies its own incoming and pending-action
                // conditions to the looked-up call.
                flag = this.AnswerCall(GetCallById(callId));
            }
            return flag;
        }

        /// <summary>
        /// Builds a three-way conference call from a dialing/held call and the currently active call.
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to add to the conference call
        /// </PARAM>
        /// <returns>
        /// <P>True if the conference action has been submitted: the currentCall exists.
        /// <P>False otherwise: currentCall is null.
        /// </returns>
        public bool ConferenceCall(CallEntry currentCall)
        {
            var flag = currentCall != null;
            if (flag)
            {
                this.ExecuteCallAction(PhoneCommand.Conference, currentCall);
            }
            return flag;
        }

        /// <summary>
        /// <P>Dials the specified number.
        /// </summary>
        /// <PARAM NAME="number">
        /// <P>A string containing the number to be called
        /// </PARAM>
        /// <returns>
        /// <P>True if the dial action has been submitted: the number has a valid format.
        /// <P>False otherwise: the number format is incorrect.
        /// </returns>
        public bool DialNumber(string number)
        {
            bool result = false;

            // The number is passed by ref, so the check can rewrite it; the rewritten number is
            // what gets dialed or logged.
            if (I.PhoneNumberValidator.Normalize(ref number))
            {
                // Dial is the only action here queued with an explicit retry count, 1, and it has
                // no call entry yet, so null is passed.
                this.ExecuteCallActionWithRetry(PhoneCommand.Dial, null, number, (short)1);
                result = true;
            }
            else
            {
                PhoneDeviceMonitor.logger.WarningFormat("Dialer Form: Incorrect number format '{0}'. Can not make the call", new object[] { number });
            }
            return result;
        }

        /// <summary>
        /// <P>Hangs up the specified call.
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to hang up
        /// </PARAM>
        /// <returns>
        /// <P>True if the hang up action has been submitted: there is at least one call item.
        /// <P>False otherwise: no call items.
        /// </returns>
        public bool HangUpCall(CallEntry currentCall)
        {
            // Only the call count is checked; the call entry itself is passed on as given.
            var flag = CurrentCalls > 0;
            if (flag)
            {
                this.ExecuteCallAction(PhoneCommand.HangUp, currentCall);
            }
            return flag;
        }

        /// <summary>
        /// <P>Hangs up the call with the specified id.
        /// </summary>
        /// <PARAM NAME="callId">
        /// <P>Id of the call to hang up
        /// </PARAM>
        /// <returns>
        /// <P>True if the hang up action has been submitted: there is at least one call item.
        /// <P>False otherwise: no call items.
        /// </returns>
        public bool HangUpCallById(int callId)
        {
            var flag = CurrentCalls > 0;
            if (flag)
            {
                flag = this.HangUpCall(GetCallById(callId));
            }
            return flag;
        }

		/// <summary>
        /// <P>Hangs up every call currently in memory.
		/// </summary>
        public void HangUpAllCalls()
        {
            // Each hang-up is queued separately, one per call in the list at the time of
            // iteration; the returned flags are ignored.
            foreach (CallEntry call in CurrentCallList)
            {
                HangUpCall(call);
            }
        }

        /// <summary>
        /// <P>Put current call on hold. The held call can be put back in the talking state by activating it, or dropped while it is on hold.
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to be put on hold
        /// </PARAM>
        /// <returns>
        /// <P>True if the hold action has been submitted: the currentCall exists.
        /// <P>False otherwise: currentCall is null.
        /// </returns>
        public bool HoldCall(CallEntry currentCall)
        {
            var flag = currentCall != null;
            if (flag)
            {
                this.ExecuteCallAction(PhoneCommand.Hold, currentCall);
            }
            return flag;
        }

        /// <summary>
        /// <P>Put current call on hold. The held call can be put back in the talking state by activating it, or dropped while it is on hold.
        /// </summary>
        /// <PARAM NAME="callId">
        /// <P>Id of the call to be put on hold
        /// </PARAM>
        /// <returns>
        /// <P>True if the hold action has been submitted: the call exists.
        /// <P>False otherwise: the call is not found.
        /// </returns>
        public bool HoldCallById(int callId)
        {
            // There is no count check here; an unknown id reaches HoldCall as whatever the lookup
            // returns, and a null there gives false.
            var flag = this.HoldCall(GetCallById(callId));
            return flag;
		}
		
        /// <summary>
        /// <P>Sends DTMF tones
        /// </summary>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to send the tones
        /// </PARAM>
        /// <PARAM NAME="number">
        /// <P>String containing the DTMF sequence
        /// </PARAM>
        /// <returns>
        /// <P>True if the send DTMF action has been submitted: the currentCall is active.
        /// <P>False otherwise: currentCall is null or not active.
        /// </returns>
        public bool SendDtmf(CallEntry currentCall, string number)
        {
            bool result = false;
            // Tones are queued only for a call that is Active; held, dialing or incoming calls
            // return false without queuing anything.
            if ((currentCall != null) && (currentCall.CallState == M.CallState.Active))
            {
				this.ExecuteCallActionWithParameters(PhoneCommand.Dmtf, currentCall, number);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// <P>Sends DTMF tones
        /// </summary>
        /// <PARAM NAME="callId">
        /// <P>Id of the CallEntry instance to send the tones
        /// </PARAM>
        /// <PARAM NAME="number">
        /// <P>String containing the DTMF sequence
        /// </PARAM>
        /// <returns>
        /// <P>True if the send DTMF action has been submitted: the call is active.
        /// <P>False otherwise: the call is not found or not active.
        /// </returns>
        public bool SendDtmfById(int callId, string number)
        {
            var flag = this.SendDtmf(GetCallById(callId), number);
            return flag;
        }

        /// <summary>
        /// <P>Set device speaker volume to specified value
        /// </summary>
        /// <PARAM NAME="volumeLevel">
        /// <P>Volume level from PhoneDevice.HandsetSpeakerMinVolume to HandsetSpeakerMaxVolume
        /// </PARAM>
        /// <returns>
        /// <P>True if the send set volume action has been submitted to phone: PhoneDevice.HasSpeakerVolumeMinMax = True
        /// <P>False otherwise: one previous condition isnt OK.
        /// </returns>
        public bool SetVolume(short volumeLevel)
        {
            var flag = false;
            // All four volume methods share this gate and the same SetVolume command; only the
            // parameter string tells them apart.
            if ((this.monitor != null) && this.monitor.PhoneDevice.HasSpeakerVolumeMinMax)
            {
				// An absolute level is sent as a plain number, for example 5 becomes "5".
				this.ExecuteActionWithParameters(PhoneCommand.SetVolume, string.Format("{0}", volumeLevel));
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// <P>Set device speaker volume to specified percentage
        /// </summary>
        /// <PARAM NAME="volumePercent">
        /// <P>Volume percentage from 0 to 100
        /// </PARAM>
        /// <returns>
        /// <P>True if the send set volume action has been submitted to phone: PhoneDevice.HasSpeakerVolumeMinMax = True
        /// <P>False otherwise: one previous condition isnt OK.
        /// </returns>
        public bool SetVolumePercent(short volumePercent)
        {
            var flag = false;
            if ((this.monitor != null) && this.monitor.PhoneDevice.HasSpeakerVolumeMinMax)
            {
				// A percentage carries a trailing percent sign, for example 40 becomes "40%",
				// which distinguishes it from an absolute level.
				this.ExecuteActionWithParameters(PhoneCommand.SetVolume, string.Format("{0}%", volumePercent));
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// <P>Adjust speaker volume level up
        /// </summary>
        /// <returns>
        /// <P>True if the adjust volume action has been submitted to phone: PhoneDevice.HasSpeakerVolumeMinMax = True
        /// <P>False otherwise: one previous condition isnt OK.
        /// </returns>
        public bool VolumeUp()
        {
            var flag = false;
            if ((this.monitor != null) && this.monitor.PhoneDevice.HasSpeakerVolumeMinMax)
            {
				// Relative steps are sent as the words UP and DOWN instead of a number.
				this.ExecuteActionWithParameters(PhoneCommand.SetVolume, "UP");
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// <P>Adjust speaker volume level down
        /// </summary>
        /// <returns>
        /// <P>True if the adjust volume action has been submitted to phone: PhoneDevice.HasSpeakerVolumeMinMax = True
        /// <P>False otherwise: one previous condition isnt OK.
        /// </returns>
        public bool VolumeDown()
        {
            var flag = false;
            if ((this.monitor != null) && this.monitor.PhoneDevice.HasSpeakerVolumeMinMax)
            {
				this.ExecuteActionWithParameters(PhoneCommand.SetVolume, "DOWN");
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// <P>Mute or unmute device microphone
        /// </summary>
        /// <PARAM NAME="mute">
        /// <P>True to mute, false to unmute
        /// </PARAM>
        /// <returns>
        /// <P>Always true once the mute action has been submitted.
        /// </returns>
        public bool SetMute(bool mute)
        {
            var flag = false;

			// The flag is passed as a boolean parameter and the method always returns true once
			// queued; the device's IsMute reflects the outcome only after the action is processed.
			this.ExecuteActionWithParameters(PhoneCommand.Mute, mute);
			flag = true;
			
            return flag;
        }
        /// <summary>
        /// <P>Wrapper for PhoneDevice.IsMute.
        /// <P>Mute or unmute device microphone
        /// </summary>
        public bool IsDeviceMute
        {
            set
            {
				// Setting queues a request; reading back immediately may still return the old
				// device state.
				this.ExecuteActionWithParameters(PhoneCommand.Mute, value);
            }
            get {
                return this.monitor.PhoneDevice.IsMute;
            }
        }

        /// <summary>
        /// <P>Starts or stops the hand free mode.
        /// </summary>
        /// <returns>
        /// <P>Always true once the hand free action has been submitted.
        /// </returns>
        public bool SetHandFree(bool handFree)
        {
            var flag = false;
            this.ExecuteActionWithParameters(PhoneCommand.HandFree, handFree);
            flag = true;
            return flag;
        }

        /// <summary>
        /// <P>Wrapper for PhoneDevice.IsHandFree.
        /// <P>Starts or stops the hand free mode.
        /// </summary>
        public bool IsDeviceHandFree
        {
            set
            {
                // Like IsDeviceMute, the setter queues an action while the getter reads the
                // device's current state.
                this.ExecuteActionWithParameters(PhoneCommand.HandFree, value);
            }
            get {
                return this.monitor.PhoneDevice.IsHandFree;
            }
        }
        
        /// <summary>
        /// <P>Suspends monitoring, clears the queued actions and resumes monitoring.
        /// </summary>
        public void ResetDevice()
        {
            // Monitoring is suspended before the queue is cleared so that no queued action is
            // processed while the queue is being emptied, then monitoring resumes.
            this.monitor.SuspendMonitoring();
            this.monitor.ClearQueuedActions();
            this.monitor.ResumeMonitoring();
        }

        /// <summary>
        /// Suspends the monitoring of telephony events.
        /// </summary>
        /// <returns>
        /// <P>Result of the suspend operation.
        /// </returns>
        public bool TryReset()
        {
            // Only suspends; the queue is left untouched and monitoring stays suspended until
            // TryRelease or ResetDevice resumes it.
            return this.monitor.SuspendMonitoring();
        }

        /// <summary>
        /// Resumes the monitoring of telephony events.
        /// </summary>
        /// <returns>
        /// <P>Result of the resume operation.
        /// </returns>
        public bool TryRelease()
        {
            return this.monitor.ResumeMonitoring();
        }
        /// <summary>
        /// <P>Indicates the overall monitoring status of the DialCenter module: stopped, pending start, started or pending stop (watch for intermediate states).
        /// </summary>
        public PhoneDeviceMonitor.MonitoringState MonitoringStatus
        {
            get {
                return this.monitor.MonitoringStatus;
            }
        }

        /// <summary>
        /// <P>Clears the queued actions.
        /// </summary>
        public void StopMonitoring()
        {
            // Only the queued actions are cleared; the monitoring state is not changed by this
            // call.
            this.monitor.ClearQueuedActions();
        }

        /// <summary>
        /// <P>Update call and phone device settings (handset volume, speaker volume, callwaiting...).
        /// <P>Useful when the user wants to refresh phone device settings (and not only general line status as already done)
        /// </summary>
        public void UpdateCallSettings()
        {
			this.ExecuteAction(PhoneCommand.UpdateCallSettings);
        }

        /// <summary>
        /// <P>Accepts any previously received call forwarding indication
        /// </summary>
        public void RefreshCallState()
        {
            this.monitor.ClearCallForwardingSettings();
        }

        /// <summary>
        /// Ask DialCenter to retrieve the call forwarding info as a refresh
        /// </summary>
        /// <PARAM NAME="forwardingReason">
        /// <P>Indicate for which reason (no reply, busy, temp unavailable...) the user wants the call forwarding information
        /// </PARAM>
        /// <PARAM NAME="forwardingClass">
        /// <P>Bearer class for which reason the user wants the call forwarding information
        /// </PARAM>
        public void GetCallForwarding(q.ForwardingReason forwardingReason, G.ForwardingClass forwardingClass)
        {
            // Reason and class travel as a two-element array in this order.
            this.ExecuteActionWithParameters(PhoneCommand.GetCallForwarding, new object[] {
                        forwardingReason,
                        forwardingClass});
        }

        /// <summary>
        /// Ask DialCenter to update forwarding parameters
        /// </summary>
        /// <PARAM NAME="cfParameter">
        /// <P>Indicate call forwarding parameters to be set
        /// </PARAM>
        public void SetCallForwarding(i.CallTimeline.CallForwardingParameter cfParameter)
        {
            // The parameter is wrapped in a one-element array, matching the array form used for
            // GetCallForwarding.
            this.ExecuteActionWithParameters(PhoneCommand.SetCallForwarding, new object[] {
                        cfParameter});
        }

        /// <summary>
        /// Ask DialCenter to update forwarding parameters, given as the phone reports them (the
        /// form the monitor's SetCallForwarding action takes).
        /// </summary>
        public void SetCallForwarding(I.CallForwardingSetting cfSetting)
        {
            this.ExecuteActionWithParameters(PhoneCommand.SetCallForwarding, new object[] {
                        cfSetting});
        }

        /// <summary>
        /// <P>Queues an action with no parameter
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        protected void ExecuteAction(PhoneCommand action)
        {
            // Actions queued without an explicit retry count pass -1.
            this.monitor.EnqueueAction(action, null, -1);
        }

        /// <summary>
        /// <P>Queues an action
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        /// <PARAM NAME="parameters">
        /// <P>Parameters needed to perform action.
        /// </PARAM>
        protected void ExecuteActionWithParameters(PhoneCommand action, object parameters)
        {
            this.monitor.EnqueueAction(action, parameters, -1);
        }

        /// <summary>
        /// <P>Queues an action
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        /// <PARAM NAME="parameters">
        /// <P>Parameters needed to perform action.
        /// </PARAM>
        /// <PARAM NAME="numberOfRetry">
        /// <P>Number of action retries in case of error
        /// </PARAM>
        protected void ExecuteActionWithRetry(PhoneCommand action, object parameters, int numberOfRetry)
        {
            this.monitor.EnqueueAction(action, parameters, numberOfRetry);
        }

        /// <summary>
        /// <P>Queues an action with one call item
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to be handled.
        /// </PARAM>
        protected void ExecuteCallAction(PhoneCommand action, CallEntry currentCall)
        {
            this.monitor.EnqueueCallAction(action, currentCall, null, -1);
        }

        /// <summary>
        /// <P>Queues an action with one call item and some parameters
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to be handled.
        /// </PARAM>
        /// <PARAM NAME="parameters">
        /// <P>Parameters needed to perform action.
        /// </PARAM>
        protected void ExecuteCallActionWithParameters(PhoneCommand action, CallEntry currentCall, object parameters)
        {
            this.monitor.EnqueueCallAction(action, currentCall, parameters, -1);
        }

        /// <summary>
        /// <P>Queues an action with one call item and some parameters
        /// </summary>
        /// <PARAM NAME="action">
        /// <P>Action to be put in queue and process.
        /// </PARAM>
        /// <PARAM NAME="currentCall">
        /// <P>CallEntry instance to be handled.
        /// </PARAM>
        /// <PARAM NAME="parameters">
        /// <P>Parameters needed to perform action
        /// </PARAM>
        /// <PARAM NAME="numberOfRetry">
        /// <P>Number of action retries in case of error
        /// </PARAM>
        protected void ExecuteCallActionWithRetry(PhoneCommand action, CallEntry currentCall, object parameters, short numberOfRetry)
        {
            // The short retry count is widened to int for the monitor.
            this.monitor.EnqueueCallAction(action, currentCall, parameters, Convert.ToInt32(numberOfRetry));
        }

		/// <summary>
        /// <P>Retrieve a CallRecord object from the phone device monitor
        /// </summary>
        /// <PARAM NAME="needToBeRefreshed">
        /// <P>Indicate if the information will need first to be retrieved from device
        /// </PARAM>
        /// <returns>
		/// <P>CallRecord object, or null if there is no monitor
        /// </returns>
        public CallRecord GetCallInfo(bool needToBeRefreshed)
        {
            if (this.monitor != null)
            {
                // The flag is passed through, so when it is true the record may first be fetched
                // from the device.
                return this.monitor.GetLastDialedCall(needToBeRefreshed);
            }	
			else
			{
				return null;
			}
        }
		/// <summary>
		/// <P>Indicates the current number of call items.
		/// </summary>
		public int CurrentCalls
        {
			get {
                return this.monitor.CurrentCallsCount;
            }
        }

		/// <summary>
		/// <P>Returns the list of calls actually in memory
		/// </summary>
		public ArrayList CurrentCallList
        {
			get {
                return this.monitor.CurrentCallList;
            }
        }

		/// <summary>
		/// <P>Returns the list of calls actually in memory with a given status
		/// </summary>
		public ArrayList GetCallList(M.CallState callStatus)
        {
            return this.monitor.GetCallsByState(callStatus);
        }

		/// <summary>
		/// <P>Indicates the number of calls actually in memory with a given status
		/// </summary>
		public int CountCalls(M.CallState callStatus)
        {
            return this.monitor.CountCallsByState(callStatus);
        }

		/// <summary>
		/// <P>Indicates the current number of incoming call items.
		/// </summary>
		public int CurrentIncomingCalls
        {
			get {
                return this.monitor.CurrentIncomingCalls;
            }
        }
		/// <summary>
		/// <P>Indicates the current number of waiting call items.
		/// </summary>
		public int CurrentWaitingCalls
        {
			get {
                return this.monitor.CurrentWaitingCalls;
            }
        }
		/// <summary>
		/// <P>Indicates the current number of active call items.
		/// </summary>
		public int CurrentActiveCalls
        {
			get {
                return this.monitor.CurrentActiveCalls;
            }
        }
		/// <summary>
		/// <P>Indicates the current number of alerting call items.
		/// </summary>
		public int CurrentAlertingCalls
        {
			get {
                return this.monitor.CurrentAlertingCalls;
            }
        }
		/// <summary>
		/// <P>Indicates the current number of dialing call items.
		/// </summary>
		public int CurrentDialingCalls
        {
			get {
                return this.monitor.CurrentDialingCalls;
            }
        }
		/// <summary>
		/// <P>Returns the CallEntry instance corresponding to the callID, if it exists in memory
		/// </summary>
		public CallEntry GetCallById(int callId)
        {
            return this.monitor.GetCall(callId);
        }

        /// <summary>
        /// <P>Returns an array of CallRecord instances, limited by numberOfCalls
        /// </summary>
        /// <PARAM NAME="numberOfCalls">
        /// <P>Indicating the number of call items to return
        /// </PARAM>
        /// <returns>
        /// <P>An array of CallRecord instances
        /// </returns>
        public CallRecord[] GetLastCalls(int numberOfCalls)
        {
            // The count is passed through unchanged; how many records come back is decided by the
            // monitor.
            return this.monitor.GetRecentCalls(numberOfCalls);
        }

		/// <summary>
		/// Forwards monitor events to this instance's subscribers with this DialCenter as sender,
		/// so handlers can tell which instance sharing the device raised it.
		/// </summary>
		private void OnPhoneDeviceEvent(object sender, MonitoringEventArgs e)
        {
            if ((this.dialCenterEvent != null))
            {
                this.dialCenterEvent(this, e);
            }
        }
    }
}
