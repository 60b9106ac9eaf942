/*
 * Keeps one monitor per phone object and runs a background thread that carries out queued commands
 * on the device and keeps a table of live calls in step with the device's call list. Callers get a
 * shared instance from GetInstance and give it back with ReleaseInstance; the last release
 * disposes it, which stops the thread. Commands go into a queue of at most seven entries. On each
 * pass the thread runs every queued command with retries and then re-reads the device's calls. The
 * call table, keyed by call id with -1 for a dial the device has not yet reported, is merged with
 * each device list: new calls are added, changed states raise events, and calls that vanish are
 * archived into the capped call history and saved to the device. Unsolicited driver messages
 * (connect, RING, or null for a link fault) queue set-up commands, refresh calls or report
 * communication trouble.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Quasato;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using I;
using App.CallLists;
using M;
using App.Sims;
using p;
using K;
using q;
using Configuration;
using App.CallLog;
using App.Telephony;
using G;
using ChangeTracking;

using Connections;
using O;
using Drivers;
namespace App.CallHistory
{

	/// <summary>
	/// One instance per PhoneBase is kept in the static instances table. The constructor is
	/// protected, so outside callers go through GetInstance and ReleaseInstance, which keep
	/// referenceCount in step.
	/// </summary>
	public class PhoneDeviceMonitor : System.IDisposable
	{

		/// <summary>
		/// Upper bound on records kept in CallsHistory.FullCalls; ArchiveCall removes entries from
		/// index 0 until the count is back at or under this value.
		/// </summary>
		protected const int MaxCallHistory = 38160;
		/// <summary>
		/// Queue capacity checked under the queue lock by both enqueue methods; a request beyond it
		/// is dropped with only a debug log, and no exception reaches the caller.
		/// </summary>
		private const int MaxQueuedActions = 7;
		/// <summary>
		/// ManageCommException raises LowComProblem once the error count goes above this, that is
		/// on the eleventh failure in a row, and then starts counting from zero again.
		/// </summary>
		private const int MaxCommunicationErrors = 10;
		/// <summary>
		/// The loop refreshes the call list only once more than this many milliseconds have passed
		/// since lastPollTime, so at most about once a second.
		/// </summary>
		protected const int ActionTimeoutMs = 1000;
		/// <summary>
		/// Time each loop pass waits on stopEvent, which sets the pace of queue processing; Suspend
		/// and Resume also wait up to this long on the thread.
		/// </summary>
		private const int PollIntervalMs = 250;



		#region Public PhoneDeviceMonitor Events 

		public delegate void PhoneDeviceEventHandler(object sender, MonitoringEventArgs e);
		/// <summary>
		/// Raised only through RaiseMonitoringEvent, and handlers run on the raising thread: the
		/// monitor thread for call and action events, and the caller's thread for MonitoringStatus
		/// changes.
		/// </summary>
		public event PhoneDeviceEventHandler PhoneDeviceEvent;

		#endregion
		#region Private Fields
		/// <summary>
		/// Starts at ProductSettings.SimultaneousCalls, may be lowered by the driver's VOICE
		/// section, and never ends above the product setting.
		/// </summary>
		private int maxSimultaneousCalls; // Maximum number of simultaneous phone calls.
		/// <summary>
		/// Chooses what the loop does on each timed refresh; set through MonitoringMode so that
		/// changing it also starts or stops the thread.
		/// </summary>
		protected EventFilter monitoringMode;
		protected bool isSetUp;
		protected DeviceController deviceController; // Specific Phone DriverWrapper instance that handle calls.   
		protected PhoneBase phone;
		protected CallLog2 callLog;
		/// <summary>
		/// Consecutive device failures; reset to zero by any successful activation, action or
		/// refresh.
		/// </summary>
		protected int communicationErrors;
		/// <summary>
		/// Static, so every instance writes to the same logger, created once in the static
		/// constructor.
		/// </summary>
		public static Logger logger;
		private static string loggerName;
		/// <summary>
		/// Auto-reset, so a single Set from StopMonitoring is consumed by whichever wait in
		/// MonitorLoop sees it first.
		/// </summary>
		protected AutoResetEvent stopEvent;
		protected Thread monitorThread;
		/// <summary>
		/// Manual-reset and signaled while monitoring is not suspended. Because the handle is
		/// named, every instance opens the same system event, so Reset or Set from one monitor
		/// affects the loops of all monitors in the session.
		/// </summary>
		protected EventWaitHandle resumeEvent;
		/// <summary>
		/// Time of the last timed refresh; MonitorLoop compares it with ActionTimeoutMs.
		/// </summary>
		protected System.DateTime lastPollTime;
		/// <summary>
		/// Built once in the constructor, so RemoveUnsolicitedHandler gets the same delegate
		/// instance that AddUnsolicitedHandler received.
		/// </summary>
		protected global::k.ChannelHandle.UnsolicitedHandler unsolicitedHandler;
		/// <summary>
		/// True while unsolicitedHandler is registered with the driver; the subscribe and
		/// unsubscribe methods check it, so a second registration is never made.
		/// </summary>
		protected bool isSubscribed;
		/// <summary>
		/// Last connection state seen by MonitorLoop; a difference from the current state marks a
		/// connect or disconnect transition.
		/// </summary>
		protected bool wasConnected;
		protected MonitoringState monitoringStatus;
		/// <summary>
		/// Live calls keyed by int call id with CallEntry values; key -1 holds the placeholder
		/// created by Dial until the device reports the real call. Every read or write goes through
		/// a lock on SyncRoot.
		/// </summary>
		protected Hashtable activeCalls;
		protected ArrayList trackedCalls;
		/// <summary>
		/// Holds CallModel and CallQueuedAction objects, and ProcessQueuedActions reads every item
		/// as CallModel. It is guarded by a lock on SyncRoot.
		/// </summary>
		protected ArrayList queuedActions;
		/// <summary>
		/// Registry mapping each phone to its single monitor; entries are added by GetInstance and
		/// removed by FreeInstance.
		/// </summary>
		private static Dictionary<PhoneBase, PhoneDeviceMonitor> instances;
		/// <summary>
		/// Number of GetInstance calls not yet matched by ReleaseInstance; when it reaches zero the
		/// instance is freed.
		/// </summary>
		private int referenceCount;
		/// <summary>
		/// Cache of call forwarding settings, at most one per reason and class pair, kept current
		/// by UpdateCallForwardingSetting.
		/// </summary>
		protected ArrayList callForwardingSettings;

		#endregion
		#region Constructor and Destructor
		/// <summary>
		/// Runs before any instance exists, so GetInstance can use the registry and logger at once.
		/// </summary>
		static PhoneDeviceMonitor()
		{
			instances = new Dictionary<PhoneBase, PhoneDeviceMonitor>();
			loggerName = "CallCenter";
			logger = global::k.Logger.GetLogger(loggerName);
		}

		/// <summary>
		/// Sets the fields, binds the device controller, and tries to activate the device. An
		/// activation failure only counts as a communication error and does not stop construction.
		/// Then it computes the line capacity and, when the phone allows incoming calls, switches
		/// to RingDetect.
		/// </summary>
		protected PhoneDeviceMonitor(PhoneBase phone)
		{
			referenceCount = 0;
			this.monitoringStatus = MonitoringState.Stopped;
			this.monitoringMode = EventFilter.IgnoreAll;
			this.isSetUp = false;
			this.phone = phone;
			this.wasConnected = false;
			this.communicationErrors = 0;
			this.deviceController = DeviceController.GetOrCreate(this.phone);
			activeCalls = new Hashtable();
			queuedActions = new ArrayList();
			

			// Event Subscriber
			callForwardingSettings = new ArrayList();
			// The handler is created here but registered only later, by SubscribeUnsolicited from
			// the monitor thread.
			unsolicitedHandler = new global::k.ChannelHandle.UnsolicitedHandler(this.OnUnsolicitedReceived);
			this.isSubscribed = false;
			
			
			// Internal controls
			lastPollTime = System.DateTime.Now;
			stopEvent = new AutoResetEvent( false );
			// Created signaled so that a newly started loop is not treated as suspended.
			resumeEvent = new EventWaitHandle( true, EventResetMode.ManualReset, "NotSuspended");

			// Initialization of the physical mobile phone
			logger.Info("PhoneDeviceMonitor is initializing '" + this.phone.Name + "' ...");
			// A PhoneDeviceException is counted through ManageCommException rather than rethrown,
			// so an instance is returned even for a phone that cannot be reached.
			try
			{
				this.deviceController.Activate();
				this.communicationErrors = 0;

			}
			catch (PhoneDeviceException exp)
			{
				logger.Warn("PhoneDeviceMonitor encountered problems...");
				ManageCommException( exp );
			}


			// Get the line capacity of the device
			maxSimultaneousCalls = ProductSettings.SimultaneousCalls;
			// The driver file's VOICE section may override the product value, for example
			// MAX_SIMULTANEOUS_CALLS=1 gives 1; without the section or key the product value
			// stays.
			DriverConfig voiceFeatures = null;
			if( (phone != null) && (phone.DriverFile != null ) )
			{
				voiceFeatures = phone.DriverFile.GetSection("VOICE");
			}

			if( voiceFeatures != null )
			{
				maxSimultaneousCalls = voiceFeatures.GetInt("MAX_SIMULTANEOUS_CALLS", maxSimultaneousCalls );
			}
			// Clamp: a product value of 2 and a driver value of 4 give 2.
			if( maxSimultaneousCalls > ProductSettings.SimultaneousCalls )
			{
				maxSimultaneousCalls = ProductSettings.SimultaneousCalls;
			}


			// Assigning through the property while the status is still Stopped calls
			// StartMonitoring, so the thread starts from inside the constructor.
			if( this.phone.Prefs_AllowIncomingCalls == true )
			{
				this.MonitoringMode = EventFilter.RingDetect;
			}

		}

		/// <summary>
		/// Passes false, so only the phone and controller references are dropped; the wait handles
		/// and thread are not touched from the finalizer.
		/// </summary>
		~PhoneDeviceMonitor()
		{
			DisposeResources(false);
		}

		#endregion

		#region SubRoutines Specific to Singleton
		/// <summary>
		/// Returns the registered monitor for the phone, creating and registering one if needed,
		/// and counts one more reference each time. A null phone returns null and counts nothing.
		/// </summary>
		public static PhoneDeviceMonitor GetInstance(PhoneBase iPhone)
		{
			if( iPhone == null )
			{
				return null;
			}

			PhoneDeviceMonitor callCenterInst = null;

			Trace.Assert(iPhone != null, "Can't instanciate a PhoneDeviceMonitor with a null Device");

			if (instances.ContainsKey(iPhone))
			{
				logger.Debug("Get existing instance for PhoneDeviceMonitor linked to " + iPhone.Name);
				callCenterInst = instances[iPhone];
			}
			else
			{
				logger.Debug("Get new instance for PhoneDeviceMonitor linked to " + iPhone.Name);
				callCenterInst = new PhoneDeviceMonitor(iPhone);
				instances.Add( iPhone, callCenterInst );
			}
			// Counted for both new and existing instances; for example, three calls for the same
			// phone leave the count at 3.
			callCenterInst.referenceCount++;

			return callCenterInst;
		}

		/// <summary>
		/// Drops one reference and nulls the caller's variable through ref. For example, after two
		/// GetInstance calls, the first release leaves the count at 1 and the monitor running, and
		/// the second brings it to 0 and frees it.
		/// </summary>
		public static void ReleaseInstance(ref PhoneDeviceMonitor callCenterInst)
		{
			if( callCenterInst == null )
			{
				return;
			}
			PhoneBase iPhone = callCenterInst.Phone;
			logger.Debug("Release instance for VoiceCenter linked to " + iPhone.Name );

			// The decrement happens before the test; the monitor is freed only when this release
			// was the last one.
			if( --callCenterInst.referenceCount == 0 )
			{
				FreeInstance(iPhone);
			}
			callCenterInst = null;
		}

		/// <summary>
		/// Disposes and unregisters the phone's monitor whatever its reference count, so other
		/// holders are left with a disposed object. A phone that is not registered is ignored.
		/// </summary>
		public static void FreeInstance(PhoneBase iPhone)
		{
			if( iPhone == null)
			{
				return;
			}
			logger.Debug("Try to free instance for VoiceCenter linked to " + iPhone.Name );
			PhoneDeviceMonitor callCenterInst = null;
			instances.TryGetValue(iPhone, out callCenterInst);

			if( callCenterInst != null )
			{
				callCenterInst.Dispose();
				instances.Remove(iPhone);
				callCenterInst = null;
			}
		}

        public void Dispose()
        {
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue 
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
			// Finalization is suppressed first, so disposing of managed resources happens here
			// only once and never again from the finalizer.
			DisposeResources(true);
        }

		/// <summary>
		/// With disposing true it stops a Started thread before closing both wait handles, because
		/// the loop waits on them. In both cases the phone and controller references are then
		/// cleared.
		/// </summary>
		protected virtual void DisposeResources(bool disposing)
		{
			if( disposing )
			{
				logger.Info("Disposing the monitor for the mobile " + ( (phone != null ) ? phone.Name : "Unknown" ) );
				if( MonitoringStatus == MonitoringState.Started )
				{
					StopMonitoring();
				}

				if(stopEvent!=null)
				{
					stopEvent.Close();
					stopEvent = null;
				}
				if(resumeEvent!=null)
				{
					resumeEvent.Close();
					resumeEvent = null;
				}

			} // if (disposing)

			// Cleared last, since StopMonitoring above still uses the phone's driver when it
			// unsubscribes.
			phone = null;
			deviceController = null;


		}	

		#endregion

		#region Action Requests Methods
		/// <summary>
		/// numberOfRetry is the number of attempts made. ProcessQueuedActions makes no attempt when
		/// it is zero and marks the action Failed; a negative count gives the default of 3.
		/// </summary>
		public void EnqueueAction(PhoneCommand action, object parameter, int numberOfRetry)
		{
			// A queue that is null, as it would be in a derived type that clears it, makes the
			// request a no-op.
			if( queuedActions == null )
			{
				return;
			}
			lock(queuedActions.SyncRoot)
			{
				// The count is checked under the same lock as Add, so callers on several threads
				// cannot push the queue past MaxQueuedActions.
				if (queuedActions.Count < MaxQueuedActions ) // Limit to the number of possible action
				{ 
					logger.Debug( "Adding Action: " + action.ToString() );
					CallModel paction = new CallModel( action, parameter, numberOfRetry);
					queuedActions.Add(paction);
				}
				else
				{
					logger.Debug( "Maximum of queued action reached. (" + MaxQueuedActions.ToString() + ").Can not add action." ); 
				} 
			}
		}
		
		/// <summary>
		/// Same as EnqueueAction but wraps a specific call, which Dial, HangUp and Hold read back
		/// through CallQueuedAction.Call. The call may be null, as OnUnsolicitedReceived passes.
		/// </summary>
		public void EnqueueCallAction(PhoneCommand action, CallEntry call, object parameter, int numberOfRetry)
		{
			if( queuedActions == null )
			{
				return;
			}
			lock(queuedActions.SyncRoot)
			{
				if (queuedActions.Count < MaxQueuedActions ) // Limit to the number of possible action
				{ 
					logger.Debug( "Adding Action: " + action.ToString() );
					CallQueuedAction paction = new CallQueuedAction(call, action, parameter, numberOfRetry);
					queuedActions.Add(paction);
				}
				else
				{
					logger.Debug( "Maximum of queued action reached. (" + MaxQueuedActions.ToString() + ").Can not add action." ); 
				} 
			}
		}
		
		/// <summary>
		/// Drops only the actions still in the queue. A pass already running holds its own
		/// snapshot, so its actions still run, and its removal step then finds nothing to remove.
		/// </summary>
		public void ClearQueuedActions()
		{
			if( queuedActions == null )
			{
				return;
			}
			lock(queuedActions.SyncRoot)
			{
				logger.Debug( "Reset Queued actions. " );
				queuedActions.Clear();			
			}
		}

		

		
		/// <summary>
		/// Copies the queue under the lock and then runs the copy without it, so callers can
		/// enqueue while device commands are in progress. Each action raises Started and then Done
		/// or Failed. Only finished actions are removed afterwards, which keeps any action added
		/// during the pass for the next one. The pass ends by re-reading the device's calls.
		/// </summary>
		protected void ProcessQueuedActions()
		{
			if( queuedActions == null || queuedActions.Count == 0 )
			{
				return;
			}

			ArrayList actionList = null;
			lock(queuedActions.SyncRoot)
			{
				actionList = new ArrayList(queuedActions);
			}
			// The foreach casts every item to CallModel, so every queued object has to be one.
			foreach( CallModel action in actionList )
			{
				if( action == null )
				{
					continue;
				}
				
				// j counts failed attempts, starting at 1. It passes MaxNumberOfRetry when every
				// attempt has thrown or another exception ends the attempts. For example, with 2
				// tries and 2 failures, j is 3 and the action fails.
				int j = 1;
				// A Started event is raised for every attempt, so subscribers may see several
				// Started events for one action before its final status.
				for (int i = 1; i <= action.MaxNumberOfRetry; i++)
				{
	
					logger.Info( "Processing queued action: " + action.Action.ToString() + (( i > 1 ) ? " Retry " + Convert.ToString(i) : "" ));
					
					try
					{
						action.ActionStatus = TransferState.Started;
						RaiseMonitoringEvent( new PhoneActionEvent( action ) );

						this.ExecuteAction(action);
						// A success resets the failure count that ManageCommException builds up.
						this.communicationErrors = 0;
						
						action.ActionStatus = TransferState.Done;
						RaiseMonitoringEvent( new PhoneActionEvent( action ) );
						break;
					}
					catch (PhoneDeviceException exp)
					{
						j++;
						if( logger != null )
						{
							logger.Warn(  "Process action Exception: " + action.Action.ToString() + " (" + exp.Message + ")");
						}

						// Each failed attempt counts toward MaxCommunicationErrors, so one action
						// with three failing attempts adds three.
						ManageCommException( exp );
						
					}
					catch (Exception exp)
					{
						j = action.MaxNumberOfRetry + 1;
						if( logger != null )
						{
							logger.Warn(  "Process action Exception: " + action.Action.ToString() + " (" + exp.Message + ")");
						}
						break;
					}
				}
	
				// An action is marked Failed after every attempt failed, or at once when an
				// exception other than PhoneDeviceException is thrown.
				if (j > action.MaxNumberOfRetry)
				{
					if( logger != null )
					{
						logger.Warn(  "Process action: " + action.Action.ToString() + " failed" );
					}

					action.ActionStatus = TransferState.Failed;
					RaiseMonitoringEvent( new PhoneActionEvent( action ) );
				}
			}

			// Remove actions 
			lock(queuedActions.SyncRoot)
			{
				// Walks backwards so that RemoveAt does not shift the items still to be visited.
				for(int k = queuedActions.Count - 1; k >= 0; k-- )
				{
					CallModel action = queuedActions[k] as CallModel;
					if( action != null )
					{
						if( (action.ActionStatus == TransferState.Failed) 
							||( action.ActionStatus == TransferState.Done ) )
						{
							queuedActions.RemoveAt(k);
						}			
					}
				}
			}
			
			// Refreshes the call table right after the actions, so a Dial placeholder can be
			// matched with the device's real call within the same pass. A failure here is only
			// logged and is not counted as a communication error.
			try
			{
				ICollection deviceCalls = this.deviceController.GetCallList(); 
				SynchronizeCalls( deviceCalls );
			}
			catch (PhoneDeviceException exp)
			{
				if( logger != null )
				{
					logger.Warn(  "UpdateCallInfo After Actions encounter exception: " + exp.ToString() );
				}
			}
		}

		/// <summary>
		/// SubRoutine that process phone device action on a call by its call id
		/// </summary>
		/// <param name="pdA">PhoneDeviceAction Instance contains the Action to process</param>
		protected void ExecuteAction( CallModel pdA )
		{
			// Any case whose preconditions are not met returns without an exception, and
			// ProcessQueuedActions then reports that action as Done.
			if( deviceController == null )
			{
				return;
			}
			switch ( pdA.Action )
			{
				// Needs a string number that PhoneNumberValidator.Normalize accepts, which may
				// rewrite it through ref. It also needs an action queued through
				// EnqueueCallAction, because the placeholder is stored on CallQueuedAction.Call.
				case PhoneCommand.Dial:
					if (
						pdA.Parameters != null 
						&&
						pdA.Parameters.GetType() == typeof(string) 
						)		
					{
						string phone_number = pdA.Parameters as string;
						if (
							phone_number != null 
							&& 
							PhoneNumberValidator.Normalize( ref phone_number )
							&&
							activeCalls != null
							)
						{
							lock(activeCalls.SyncRoot)
							{
								// A placeholder left in Released state from an earlier failed dial
								// is removed first; a live placeholder makes this dial a no-op.
								CallEntry pending = activeCalls[-1] as CallEntry;
								if (pending != null && pending.CallState == CallState.Released)
								{
									activeCalls.Remove(-1);
								}
								if (!activeCalls.ContainsKey(-1))
								{
									// Dummy Call inserted till grey modems drivers are updated to return CallIndex.
									CallEntry prepare = new CallEntry( phone_number );
									prepare.CallState = CallState.Dialing;
									prepare.DateOfCall = System.DateTime.Now;
									prepare.Number = phone_number;

									(pdA as CallQueuedAction).Call = prepare;								
									activeCalls.Add(prepare.CallId, prepare);
									
									// The Dialing event goes out before the device is asked to
									// dial, so subscribers see the call even if dialing then
									// fails.
									RaiseMonitoringEvent( new CallStatusEvent(prepare) );
									try
									{
										deviceController.Dial( phone_number );
									}
									catch (Exception exp)
									{
										// Update the call into the callscenter
										CallEntry ac = activeCalls[-1] as CallEntry;
										ac.CallState = CallState.Released;
										throw exp;
									}
								}

							}
							
						}
					}
					break;

				// Does nothing when no calls are tracked. For a placeholder it ends the call and
				// marks the placeholder Released for SynchronizeCalls to archive. A real call is
				// rejected by id. With no call attached, the current call is ended.
				case PhoneCommand.HangUp:
					if( activeCalls.Count > 0 )
					{
						CallEntry callToHangUp = (pdA as CallQueuedAction).Call;
						if( callToHangUp != null )
						{
							// Preparing calls... are identified with the Id -1
							if(  callToHangUp.CallId == -1 )
							{
								deviceController.EndCall();
								
								lock(activeCalls.SyncRoot)
								{
									if( activeCalls[-1] != null )
									{
										CallEntry ac = activeCalls[-1] as CallEntry;
										if( ac != null )
										{
											ac.CallState = CallState.Released;
										}
									}
								}
							}
							else
							{
								this.deviceController.RejectCall( callToHangUp );
							}
						
						}
						else
						{
							deviceController.EndCall();
						}
					}
					break;

				// Activates only when at least one call is tracked.
				case PhoneCommand.Activate:
					if( this.activeCalls.Count >= 1 )
					{
						this.deviceController.Activate();
					}
					break;

				// With exactly two calls, HoldCall is sent for the other call instead of the named
				// one; for example, with calls 1 and 2 and a hold requested for 1, HoldCall(2) is
				// issued. With any other count the named call is used.
				case PhoneCommand.Hold:
					if( this.activeCalls.Count >= 1 )
					{
						CallEntry callToHold = (pdA as CallQueuedAction).Call;
						if (callToHold != null)
						{
							if (activeCalls.Count == 2)
							{
								foreach (CallEntry c in activeCalls.Values)
								{
									if (c != null && c.CallId != callToHold.CallId)
									{
										// MConnect can not execute HOLD, we need to UNHOLD the remaining call.
										deviceController.HoldCall(c);
										break;
									}
								}
							}
							else
							{
								deviceController.HoldCall(callToHold);
							}
						}
					}
					break;

				// Needs at least two tracked calls to merge.
				case PhoneCommand.Conference:
					if( this.activeCalls.Count >= 2 )
					{
						this.deviceController.ConferenceCall();
					}
					break;
		
				// Sends only the first character, so "12" sends '1'. An empty string throws an
				// exception that is not a PhoneDeviceException, so the action is marked Failed
				// without a retry.
				case PhoneCommand.Dmtf:
					if( this.CurrentCallsCount > 0 && 
						pdA.Parameters !=  null &&
						pdA.Parameters.GetType() == typeof(string) )
					{
						string dmtf = pdA.Parameters as string;
						if( dmtf != null )
						{
							this.deviceController.SendDtmfDigit( dmtf.ToCharArray()[0] );
						}
					}
					break;
				case PhoneCommand.Answer:
					if( this.CurrentIncomingCalls > 0 )
					{
						logger.Info("Monitoring Answer (Incoming Calls:"+ this.CurrentIncomingCalls+")...");
						this.deviceController.AcceptCall();
					}
					else
					{
						logger.Warn("Monitoring Answer avorted ! (Incoming Calls:"+ this.CurrentIncomingCalls+").");
					}
					break;

				// Accepts "NN%" as a percentage ("40%" gives 40), "UP" or "DOWN" for one step, or
				// a plain integer level. Any other text makes int.Parse throw, which fails the
				// action without a retry.
				case PhoneCommand.SetVolume:
					if( this.CurrentCallsCount > 0 &&
						pdA.Parameters !=  null &&
						pdA.Parameters is string )
					{
						string p = (string)pdA.Parameters;
						if( p.EndsWith("%"))
						{
							int percent = int.Parse(p.TrimEnd("%".ToCharArray()));
							this.deviceController.SetSpeakerVolumePercent(percent);
						}
						else if( p == "UP" )
						{
							this.deviceController.StepSpeakerVolume(true); // Increment Microphone Gain
						} 
						else if( p == "DOWN" )
						{
							this.deviceController.StepSpeakerVolume(false); // Decrement Microphone Gain
						}
						else
						{
							int gain = int.Parse(p);
							this.deviceController.SetSpeakerVolume(gain); // Set Microphone Gain
						}						
					}
					break;
				// Convert.ToBoolean takes a bool or the strings "True" and "False" in any letter
				// case; any other string throws a FormatException and the action fails.
				case PhoneCommand.Mute:
					if( this.CurrentCallsCount > 0 &&
						pdA.Parameters !=  null 
						)
					{
						bool mute = Convert.ToBoolean( pdA.Parameters );
						this.deviceController.SetMute(mute); // Update the Mute state of the microphone 
					}
					break;

				// Same parameter rules as Mute.
				case PhoneCommand.HandFree:
					if( this.CurrentCallsCount > 0 &&
						pdA.Parameters !=  null 
						)
					{
						bool free = Convert.ToBoolean( pdA.Parameters );
						this.deviceController.SetHandFree(free); // Update the hand free mode.
					}
					break;


				// InitParameters and InitSounds both reload the speaker volume from the device.
				case PhoneCommand.InitParameters:
					this.deviceController.LoadSpeakerVolume();
					break;

				case PhoneCommand.InitSounds:
					this.deviceController.LoadSpeakerVolume();
					break;

				case PhoneCommand.UpdateCallSettings:
					this.deviceController.Activate();
					break;

				// Expects exactly two items of exactly ForwardingReason and ForwardingClass. The
				// device's answer is returned through pdA.Result and merged into the cached
				// settings.
				case PhoneCommand.GetCallForwarding:
					if( pdA.Parameters !=  null &&
						pdA.Parameters.GetType() == typeof(object[]) 
						)
					{
						object[] parameters = (object[])pdA.Parameters;

						if(
							parameters != null && 
							parameters.Length == 2 && 
							parameters[0] != null && 
							parameters[0].GetType() == typeof(ForwardingReason) && 
							parameters[1] != null && 
							parameters[1].GetType() == typeof(ForwardingClass) 
							)
						{
							ForwardingReason cfType = (ForwardingReason)parameters[0];
							ForwardingClass telephonyFeatures = (ForwardingClass)parameters[1];

							CallForwardingSetting callForward = this.deviceController.GetCallForwardingStatus(cfType, telephonyFeatures);

							pdA.Result = callForward;

							this.UpdateCallForwardingSetting(callForward);
						}
					}
					break;

				// Expects a single CallForwardingSetting. pdA.Result receives the device's reply,
				// but the cache is updated with the requested setting whatever that reply was.
				case PhoneCommand.SetCallForwarding:
					if( pdA.Parameters !=  null &&
						pdA.Parameters.GetType() == typeof(object[]) 
						)
					{
						object[] parameters = (object[])pdA.Parameters;
						if(
							parameters != null && 
							parameters.Length == 1 && 
							parameters[0] != null 
							)
						{
							CallForwardingSetting aCallForwarding = parameters[0] as CallForwardingSetting;
							if( aCallForwarding != null )
							{
								pdA.Result = this.deviceController.SetCallForwardingStatus(aCallForwarding);
					
								this.UpdateCallForwardingSetting( aCallForwarding );
							}												
						}
					}
					break;

	
			}	
		}
		#endregion

		#region Call Requests Methods	
		/// <summary>
		/// Rejects every tracked call, but only while no monitor thread has been created. The first
		/// device failure stops the loop, so the remaining calls are left as they are.
		/// </summary>
		protected void StopAllCalls()
		{
			if( activeCalls == null )
			{
				return;
			}
			lock(activeCalls.SyncRoot)
			{
				if (monitorThread == null && activeCalls.Count > 0 && deviceController != null)
				{
					try
					{
						logger.Debug( "StopAllCall" );
						foreach (CallEntry activeCall in activeCalls.Values)
						{
							if( activeCall != null )
							{
								deviceController.RejectCall( activeCall );
							}
						}
					}
					catch (PhoneDeviceException exp)
					{ 
						logger.Warn("StopAllCall failed" + exp);
						ManageCommException( exp );
					}
				}
			}
		}

		/// <summary>
		/// Retrieve the current state of calls and stay tuned on it's modifications. 
		/// </summary>
		/// <param name="deviceCalls">Collection of calls sent by the modem</param>
		protected void SynchronizeCalls( ICollection deviceCalls )
		{
			// Nothing to do when both the device and the table are empty. An empty device list
			// with tracked calls still goes on, so the removal pass below archives every tracked
			// call except a live placeholder.
			if( deviceCalls == null || deviceCalls.Count == 0 )
			{
				if( activeCalls == null || activeCalls.Count == 0 )
				{
					return;
				}
			}

			lock(activeCalls.SyncRoot)
			{

				if( deviceCalls != null )
				{
					foreach( DeviceCall drvCall in deviceCalls )
					{
						if( drvCall == null )
						{
							continue;
						}

						CallEntry tempActiveCall = null;

						// Device ids of -1 or less are never matched by key, so such calls always
						// go down the new-call path.
						if( ( drvCall.GetCallId() > -1 ) && activeCalls.ContainsKey( drvCall.GetCallId() ) )
						{
							tempActiveCall = activeCalls[ drvCall.GetCallId() ] as CallEntry;
						}
						if( tempActiveCall == null )
						{
							CallEntry call = null;
							bool addCallAction = true;

							// Post-dial, we need to complete the placeholder call that has  
							// been created when user (Application) requested for the DIAL action.
							if( activeCalls.ContainsKey( -1 ) )
							{
								tempActiveCall = activeCalls[ -1 ] as CallEntry;

								// Is the same direction ?
								if( tempActiveCall.CallDirection == drvCall.GetDirection() )
								{
									// Do NOT fire another call added event
									// because the placeholder already exist.
									addCallAction = false;

									// Remove the placeholder and create the "real" call
									activeCalls.Remove( -1 );

									// Insert new call
									call = new CallEntry( drvCall );
									call.DateOfCall = tempActiveCall.DateOfCall;
									call.DateOfCallStart = tempActiveCall.DateOfCallStart;
									call.DateOfCallEnd = tempActiveCall.DateOfCallEnd;
									call.Number = tempActiveCall.Number;								
								}
								
								// Remove the placeholder in any case
								tempActiveCall = null;
							}
							// New call to insert into the "activeCalls" collection
							if( call == null )
							{
								// A call seen for the first time is timed from now.
								call = new CallEntry( drvCall );
								call.DateOfCall = System.DateTime.Now;
								call.DateOfCallStart = System.DateTime.Now;
								drvCall.GetState();
							}

							// Insert call in the collection
							activeCalls.Add( call.CallId, call );

							if( addCallAction )
							{
								// Raise the event
								RaiseMonitoringEvent( new CallStatusEvent( call ) ); 
							}
						}
						else
						{
							// Changing the number has to be 
							// considered as a new call 
							// for the call center
							if( tempActiveCall.Number != drvCall.GetNumber() )
							{
								// Remove the call
								activeCalls.Remove( tempActiveCall.CallId );
							
								// Add a new call
								CallEntry newCall = null;

								newCall = new CallEntry( drvCall );
								newCall.DateOfCall = System.DateTime.Now;
								newCall.DateOfCallStart = System.DateTime.Now;
								activeCalls.Add( newCall.CallId, newCall );
							
								// Raise the event
								RaiseMonitoringEvent( new CallStatusEvent( newCall ) ); 
							}
							else
							{
								// Paranoiac cleaning
								if( drvCall.GetDirection() == CallDirectionKind.Incoming )
								{
									if( tempActiveCall.CallState == CallState.Incoming 
										|| tempActiveCall.CallState == CallState.Waiting )
									{
										if( drvCall.GetState() == CallState.Active )
										{
											tempActiveCall.DateOfCallStart = System.DateTime.Now;
										}
									}
								}

								if( drvCall.GetDirection() == CallDirectionKind.Outgoing )
								{
									if( tempActiveCall.CallState == CallState.Dialing
										|| tempActiveCall.CallState == CallState.Alerting )
									{
										if( drvCall.GetState() == CallState.Active )
										{
											tempActiveCall.DateOfCallStart = System.DateTime.Now;
										}
									}
								}

								// On a state change the entry takes the device state. Becoming
								// Active also queues InitSounds for the call, and every change
								// raises an event.
								if( tempActiveCall.CallState != drvCall.GetState() )
								{

									tempActiveCall.CallState = drvCall.GetState();

									// When connecting, update sound settings.
									if( drvCall.GetState() == CallState.Active )
									{
										// When the call becomes Active, sound settings are queued.
										// An attempt count of -1 gives the default of 3 attempts.
										this.EnqueueCallAction( PhoneCommand.InitSounds, tempActiveCall, null, -1);
									}

									// Raise the event
									RaiseMonitoringEvent( new CallStatusEvent( tempActiveCall ) ); 
								}
							}
						}
					}
				}

				// Search for deleted calls (deleted calls can be retrieved using the GetLastCalls() method.
				if( deviceCalls != null )
				{
					int[] toRemove = new int[activeCalls.Count];
					int j = 0;

					foreach( CallEntry activeCall in activeCalls.Values )
					{
						if( activeCall.CallId >= -1 )
						{
							DeviceCall dc = FindDeviceCall( deviceCalls, activeCall );
							if( ( dc == null 
									&& activeCall.CallId != -1 )
									||
									( activeCall.CallId == -1 && activeCall.CallState == CallState.Released )
								)
							{
								// End of call has been detected
								this.ArchiveCall( activeCall );

								toRemove[j++] = activeCall.CallId;

							}
						}
					}
					for( int i = 0 ; i < j ; i++ )
					{
						activeCalls.Remove( toRemove[i] );
					}
				}
			}
		}

		/// <summary>
		/// SubRoutine that records an ended call into the calls history
		/// </summary>
		/// <param name="activeCall">Call that has ended</param>
		protected void ArchiveCall( CallEntry activeCall )
		{
			// Maps direction and last state to the history status: outgoing Active or Held gives
			// OutgoingTerminated, Dialing or Alerting gives OutgoingAborted; incoming Active or
			// Held gives IncomingReplied, Incoming gives IncomingMissed, Released gives
			// IncomingRejected. Any other mix stays Unknown.
			CallRecord.CallStatus commType = CallRecord.CallStatus.Unknown;
			
			if( activeCall == null )
			{
				return;
			}
			if( activeCall.CallDirection == CallDirectionKind.Outgoing )
			{
				// End of call. Let's see how it came !		 
				if( (activeCall.CallState == CallState.Active )|| 
					(activeCall.CallState == CallState.Held ) )
				{
					commType = CallRecord.CallStatus.OutgoingTerminated;
				}
				else if( (activeCall.CallState == CallState.Dialing) || 
					(activeCall.CallState == CallState.Alerting) )
				{
					commType = CallRecord.CallStatus.OutgoingAborted;
				}

			}
			else if( activeCall.CallDirection == CallDirectionKind.Incoming )
			{

				if( (activeCall.CallState == CallState.Active) || (activeCall.CallState == CallState.Held ) )
				{
					commType = CallRecord.CallStatus.IncomingReplied;
				}
				else if( (activeCall.CallState == CallState.Incoming ) )
				{
					commType = CallRecord.CallStatus.IncomingMissed;
				}
				else if( (activeCall.CallState == CallState.Released ) )
				{
					commType = CallRecord.CallStatus.IncomingRejected;
				}
			}

			// Record call duration
			activeCall.DateOfCallEnd = System.DateTime.Now;

			// Removed means inactive
			activeCall.CallState = CallState.Released; 

			// Raise the event
			if( activeCalls != null )
			{
				// The SyncRoot lock is re-entrant for the same thread, so taking it here is also
				// fine when the caller, SynchronizeCalls, already holds it.
				lock(activeCalls.SyncRoot)
				{
					RaiseMonitoringEvent( new CallStatusEvent( activeCall ) );
				}
			}

			// PhoneDeviceCallHistory
			CallRecord.CallStatus newCallType = commType;
			CallRecord phoneCall = new CallRecord( activeCall, newCallType );
			phoneCall.IsComingFromPhoneDevice = false;

			// The list is sorted oldest first so that the trim loop, which removes index 0, drops
			// the earliest records.
			CallsHistory.FullCalls.ApplySortOrder( CallRecordList.CallSortOrder.OldestFirst );
			CallsHistory.FullCalls.AddCall( phoneCall );
			
			// Shrink the historic collection if needed
			while (CallsHistory.FullCalls.Count > MaxCallHistory)
			{
				CallsHistory.FullCalls.RemoveCallAt(0);
			}

			// Save the historic to the modem memory
			deviceController.SaveCallsHistory(this.CallsHistory.FullCalls);

		}

		/// <summary>
		/// Archives every tracked call under the lock and then empties the table.
		/// </summary>
		protected void EndAllCalls()
		{
			if( activeCalls != null )
			{
				lock(activeCalls.SyncRoot)
				{
					if( activeCalls.Count > 0 )
					{
						foreach( CallEntry activeCall in activeCalls.Values )
						{
							if( activeCall != null )
							{
								ArchiveCall( activeCall );
							}
						}
					}
				}
				activeCalls.Clear();
			}
		}
		#endregion

		#region Private SubRoutine
		/// <summary>
		/// Linear search by call id; null entries and a null target never match.
		/// </summary>
		private DeviceCall FindDeviceCall( ICollection callsRef, CallEntry callToFind  )
		{
			foreach(DeviceCall c in callsRef)
			{
				if( (c != null) &&( callToFind!= null) && (callToFind.CallId == c.GetCallId() ))
				{
					return c;
				}
			}
			return null;
		}		
				
		/// <summary>
		/// Treats CallState as bit flags: a call matches when all of its state bits are inside the
		/// mask, so a mask of Incoming and Waiting combined matches calls in either state. It
		/// returns null, not an empty list, when no calls are tracked.
		/// </summary>
		public ArrayList GetCallsByState( CallState status )
		{
			if( activeCalls == null || activeCalls.Count == 0 )
			{
				return null;
			}
			ArrayList ret = new ArrayList(activeCalls.Count);

			lock(activeCalls.SyncRoot)
			{
				foreach( CallEntry call in activeCalls.Values )
				{
					if( (call.CallState & status) == call.CallState )
					{
						ret.Add( call );
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Same flag test as GetCallsByState, but it counts the matches and returns 0 when no calls
		/// are tracked.
		/// </summary>
		public int CountCallsByState(CallState status)
		{
			int ret = 0;
			if( activeCalls != null && activeCalls.Count > 0 )
			{
 
				lock(activeCalls.SyncRoot)
				{
					foreach( CallEntry call in activeCalls.Values )
					{
						if( (call.CallState & status) == call.CallState )
						{
							ret++;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Sorts the calls with the call comparer.
		/// </summary>
		/// <param name="calls">Calls to sort</param>
		private void SortCalls( ArrayList calls )
		{ 
			// Sorts in place with CallDateComparer; lists with fewer than two items are left as
			// they are.
			if( calls != null && calls.Count > 1 )
			{
				IComparer Com = new CallDateComparer();
				calls.Sort( Com );
			}
		}

		/// <summary>
		/// Get the last calls from the modem memory. 
		/// </summary>
		/// <param name="numberOfCalls">Number of call to return</param>
		/// <returns>An array of call records</returns>
		public CallRecord[] GetRecentCalls( int numberOfCalls)
		{
			// A count of zero or less returns null before CallsHistory is touched, so it does not
			// trigger the history's first load.
			if( numberOfCalls <= 0 )
			{
				return null;
			}

			return CallsHistory.GetLastCalls( numberOfCalls );
		}

		/// <summary>
		/// Get the last dialed number
		/// </summary>
		/// <param name="needToBeRefreshed">bool = true to refresh the history list</param>
		/// <returns>The last dialed call</returns>
		public CallRecord GetLastDialedCall( bool needToBeRefreshed )
		{
			// When asked, the dialed-calls list is reloaded from storage before the last one is
			// read.
			if( needToBeRefreshed )
			{
				CallsHistory.LoadDialedCalls( );
			}

			return CallsHistory.TheLastDialedCall;
		}

		public CallEntry GetCall( int callId )
		{
			CallEntry ret = null;
			if( activeCalls != null )
			{
				lock(activeCalls.SyncRoot)
				{
					// The Hashtable indexer gives null for an unknown id; id -1 returns the dial
					// placeholder if there is one.
					ret = activeCalls[ callId ] as CallEntry;
				}
			}
			return ret;
		}


		#endregion

		public CallLog2 CallsHistory
		{
			get
			{
				// Created on first use with the current controller, loading the stored lists and
				// the full call list once; later reads reuse that object.
				if( callLog == null )
				{
					callLog = new CallLog2(deviceController);
					callLog.LoadStorage( CallRecordList.CallStorage.AllCalls );
					callLog.LoadFullCalls();
				}
				return callLog;
			}
		}

		/// <summary>
		/// Copies status, number, no-reply time and number type into every cached entry with the
		/// same reason and class. When none matches, the passed object itself is added.
		/// </summary>
		private void UpdateCallForwardingSetting( CallForwardingSetting callForwarding )
		{
			if( callForwarding == null )
			{
				return;
			}
			if( callForwardingSettings != null )
			{
				lock(callForwardingSettings.SyncRoot)
				{
					bool retreived = false;
					foreach( CallForwardingSetting call in callForwardingSettings )
					{
						if(call != null && call.GetReason() == callForwarding.GetReason() && call.GetForwardingClass() == callForwarding.GetForwardingClass() )
						{
							call.SetStatus( callForwarding.GetStatus());
							call.SetNumber( callForwarding.GetNumber() );
							call.SetNoReplyTime( callForwarding.GetNoReplyTime() );
							call.SetNumberType( callForwarding.GetNumberType() );
							retreived = true;
						}
					}
					if( !retreived )
					{
						callForwardingSettings.Add( callForwarding );
					}
				}
			}

		}

		public void ClearCallForwardingSettings()
		{
			if( callForwardingSettings != null )
			{
				lock(callForwardingSettings.SyncRoot)
				{
					callForwardingSettings.Clear();
				}
			}
		}

		#region Monitoring
		/// <summary>
		/// Works only from Stopped and goes through Starting to Started, raising an event at each
		/// step. A thread that is still alive is reused. A new one is a background thread, so it
		/// does not keep the process running.
		/// </summary>
		public void StartMonitoring()
		{
			if( MonitoringStatus == MonitoringState.Stopped )
			{
				MonitoringStatus = MonitoringState.Starting;
				logger.Info("PhoneDeviceMonitor: Starting Monitoring.");
				if( monitorThread == null || !monitorThread.IsAlive )
				{
					// The resume event is signaled first, so the new loop does not start out
					// blocked as if suspended.
					resumeEvent.Set();
					monitorThread = new Thread( new ThreadStart( MonitorLoop ) );
					monitorThread.Name = GetType().Name;
					monitorThread.IsBackground = true;
					monitorThread.Start();
					logger.Info("Phone Device Monitor Thread started");
					logger.Info("PhoneDeviceMonitor: Monitoring is Started.");
				}
				else
				{
					logger.Info("Phone Device Monitor Thread Already Started");
				}
				MonitoringStatus = MonitoringState.Started;
				return;
			}
			logger.Info("Call Center Thread Already Started");
		}

		/// <summary>
		/// Signals stopEvent, then gives the thread seven seconds to finish and aborts it if it is
		/// still running. Unsubscribing afterwards covers a thread that was aborted before its own
		/// cleanup ran.
		/// </summary>
		public void StopMonitoring()
		{
			if( MonitoringStatus != MonitoringState.Stopping && MonitoringStatus != MonitoringState.Stopped )
			{
				MonitoringStatus = MonitoringState.Stopping;
				logger.Info("PhoneDeviceMonitor, Monitoring Status: " + MonitoringStatus.ToString());
				if( monitorThread != null && monitorThread.IsAlive )
				{
					stopEvent.Set();
					if( !monitorThread.Join( 7000 ) )
					{
						monitorThread.Abort();
						monitorThread.Join( 1000 );
					}
					if( isSubscribed )
					{
						UnsubscribeUnsolicited();
					}
					logger.Info("PhoneDeviceMonitor:  is stopped");
				}
				else
				{
					logger.Info("PhoneDeviceMonitor:  was already stopped");
				}
				CurrentCallList.Clear();
				MonitoringStatus = MonitoringState.Stopped;
				return;
			}
			logger.Info("PhoneDeviceMonitor:  was already stopped");
		}

		/// <summary>
		/// Resetting the shared resume event blocks the loop at its next WaitAny. Joining a thread
		/// that keeps running only waits out PollIntervalMs, giving an iteration already in
		/// progress time to reach that wait.
		/// </summary>
		public bool SuspendMonitoring()
		{
			bool ret = false;
			MonitoringStatus = MonitoringState.Suspending;
			logger.Info("PhoneDeviceMonitor: Suspending Monitoring...");
			ret = resumeEvent.Reset();
			if( ret )
			{
				if( monitorThread != null && monitorThread.IsAlive )
				{
					monitorThread.Join( PollIntervalMs );
				}
				MonitoringStatus = MonitoringState.Suspended;
				logger.Info("PhoneDeviceMonitor: Monitoring is Suspended.");
			}
			return ret;
		}

		/// <summary>
		/// Signals the resume event so WaitAny returns, then waits up to one poll interval before
		/// reporting Started.
		/// </summary>
		public bool ResumeMonitoring()
		{
			bool ret = false;
			MonitoringStatus = MonitoringState.Resuming;
			logger.Info("PhoneDeviceMonitor: Resuming Monitoring...");
			ret = resumeEvent.Set();
			if( ret )
			{
				if( monitorThread != null && monitorThread.IsAlive )
				{
					monitorThread.Join( PollIntervalMs );
				}
				MonitoringStatus = MonitoringState.Started;
				logger.Info("PhoneDeviceMonitor: Monitoring has Resumed.");
			}
			return ret;
		}

		/// <summary>
		/// Each pass waits up to PollIntervalMs for a stop request, then blocks while suspended,
		/// reports connect and disconnect transitions, runs the queue, and refreshes calls on the
		/// timer. Exceptions are logged and the loop goes on. It ends on a stop signal or closed
		/// handles and unsubscribes on the way out.
		/// </summary>
		protected void MonitorLoop()
		{
			WaitHandle[] waitHandles = new WaitHandle[] { resumeEvent, stopEvent };
			while( stopEvent != null && resumeEvent != null && !stopEvent.WaitOne( PollIntervalMs, false ) )
			{
				try
				{
					// Wait while suspended, leave when the stop is requested
					if( WaitHandle.WaitAny( waitHandles ) == 1 )
					{
						break;
					}
					TimeSpan elapsed = System.DateTime.Now - lastPollTime;
					// A connection change switches the unsolicited subscription on or off and
					// raises PhoneConnected or PhoneDisconnected.
					if( phone.IsConnectedSingle != wasConnected )
					{
						wasConnected = phone.IsConnected;
						if( !phone.IsConnectedSingle )
						{
							logger.Info("Monitoring detects phone disconnection");
							if( isSubscribed )
							{
								UnsubscribeUnsolicited();
							}
							RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.PhoneDisconnected ) );
						}
						else
						{
							logger.Info("Monitoring detects phone connection");
							if( !isSubscribed )
							{
								SubscribeUnsolicited();
							}
							RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.PhoneConnected ) );
						}
					}

					ProcessQueuedActions();

					// Timed refresh per mode: AllEvents always re-reads calls; RingDetect and
					// IgnoreAll re-read calls only while some are tracked, with RingDetect keeping
					// the subscription on and IgnoreAll turning it off. The timer restarts even
					// when the phone is disconnected.
					if( elapsed.TotalMilliseconds > ActionTimeoutMs )
					{
						if( phone.IsConnectedSingle )
						{
							if( monitoringMode == EventFilter.AllEvents )
							{
								RefreshCallInfo();
							}
							else if( monitoringMode == EventFilter.RingDetect )
							{
								if( CurrentCallList.Count > 0 )
								{
									logger.Info("PhoneDeviceMonitor, Refreshing calls info until all of them end (There is still " + CurrentCallList.Count + ").");
									RefreshCallInfo();
								}
								if( !isSubscribed )
								{
									SubscribeUnsolicited();
								}
							}
							else if( monitoringMode == EventFilter.IgnoreAll )
							{
								if( CurrentCallList.Count > 0 )
								{
									logger.Info("PhoneDeviceMonitor, Refreshing calls info until all of them end (There is still " + CurrentCallList.Count + ").");
									RefreshCallInfo();
								}
								if( isSubscribed )
								{
									UnsubscribeUnsolicited();
								}
							}
						}
						lastPollTime = System.DateTime.Now;
					}
				}
				catch (Exception exp)
				{
					logger.Error("'Monitor Events And Actions' catch exception:\n" + exp.ToString());
				}
			}
			if( isSubscribed )
			{
				UnsubscribeUnsolicited();
			}
		}

		/// <summary>
		/// Re-reads and merges the device's calls; success clears the failure count, and a device
		/// failure is counted.
		/// </summary>
		protected void RefreshCallInfo()
		{
			try
			{
				ICollection deviceCalls = deviceController.GetCallList();
				SynchronizeCalls( deviceCalls );
				communicationErrors = 0;
			}
			catch (PhoneDeviceException exp)
			{
				logger.Warn("Can not get call info." + exp);
				ManageCommException( exp );
			}
		}

		/// <summary>
		/// Registers the handler once; a failure leaves isSubscribed false, so the loop tries again
		/// on a later pass.
		/// </summary>
		protected void SubscribeUnsolicited()
		{
			if( !isSubscribed )
			{
				try
				{
					logger.Info("Subscribe for RING detection and others unsolicited commands.");
					phone.Driver.AddUnsolicitedHandler( unsolicitedHandler );
					isSubscribed = true;
				}
				catch (PhoneDeviceException exp)
				{
					logger.Warn("Unsolicited commands Subscribtion can not be done : " + exp);
					ManageCommException( exp );
				}
			}
		}

		/// <summary>
		/// The flag is cleared even when the phone or driver is gone, so the handler is not removed
		/// twice.
		/// </summary>
		protected void UnsubscribeUnsolicited()
		{
			if( isSubscribed )
			{
				if( phone != null && phone.Driver != null )
				{
					phone.Driver.RemoveUnsolicitedHandler( unsolicitedHandler );
				}
				isSubscribed = false;
			}
		}

		/// <summary>
		/// Handles driver unsolicited messages. A connect message queues set-up commands with the
		/// default attempts (-1). RING refreshes the calls. A null message means a link problem.
		/// </summary>
		protected void OnUnsolicitedReceived( object sender, string unsolicited )
		{
			// Messages are compared as exact strings; any other text is ignored.
			if( unsolicited == "<<<<CONNECT>>>>" )
			{
				EnqueueCallAction( PhoneCommand.InitParameters, null, null, -1 );
				EnqueueCallAction( PhoneCommand.UpdateCallSettings, null, null, -1 );
				return;
			}
			if( unsolicited == "RING" )
			{
				logger.Info("RING Event");
				RefreshCallInfo();
				// A RING with no incoming or waiting call left after the refresh is answered and
				// ended at once, and any error from that is ignored. Otherwise subscribers get
				// UnSolicitedRingEvent.
				if( CurrentIncomingCalls == 0 )
				{
					try
					{
						deviceController.AcceptCall();
						deviceController.EndCall();
					}
					catch (Exception)
					{
					}
				}
				else
				{
					RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.UnSolicitedRingEvent ) );
				}
			}
			else if( unsolicited == null )
			{
				// A null message is reported only while the phone reports being both connected and
				// connecting.
				if( Phone != null && Phone.IsConnected && Phone.IsConnecting )
				{
					logger.Warn("Communication problem");
					RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.LowComProblem ) );
				}
			}
		}

		protected void RaiseMonitoringEvent( MonitoringEventArgs e )
		{
			// With no subscribers nothing happens, not even the debug log.
			if( PhoneDeviceEvent != null )
			{
				// The log line adds number, direction, state and id for call events, and command
				// and status for action events.
				string details = "";
				if( e.EventClass == CallEventKind.CallStatus )
				{
					CallStatusEvent callEvent = e as CallStatusEvent;
					if( callEvent != null && callEvent.ActiveCall != null )
					{
						details = " - Number:" + callEvent.ActiveCall.Number
							+ " - Direction:" + callEvent.ActiveCall.CallDirection.ToString()
							+ " - Status:" + callEvent.ActiveCall.CallState.ToString()
							+ " - Call n°" + callEvent.ActiveCall.CallId;
					}
				}
				else if( e.EventClass == CallEventKind.CallAction )
				{
					PhoneActionEvent actionEvent = e as PhoneActionEvent;
					if( actionEvent != null && actionEvent.Action != null )
					{
						details = " - Action:" + actionEvent.Action.Action.ToString()
							+ "- Action Status:" + actionEvent.Action.ActionStatus;
					}
				}
				logger.Debug("RaiseMonitoringEvent: " + e.EventType.ToString() + details);
				PhoneDeviceEvent( this, e );
			}
		}

		/// <summary>
		/// For example, the eleventh failure without a success in between raises LowComProblem and
		/// resets the count, so the next report comes after eleven more failures.
		/// </summary>
		private void ManageCommException( PhoneDeviceException exp )
		{
			communicationErrors++;
			if( communicationErrors > MaxCommunicationErrors )
			{
				communicationErrors = 0;
				logger.Warn("Communication problem");
				RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.LowComProblem ) );
			}
		}
		#endregion

		#region Properties
		public EventFilter MonitoringMode
		{
			get
			{
				return monitoringMode;
			}
			// Any mode other than IgnoreAll starts a Stopped or Stopping monitor; IgnoreAll stops
			// one that is Started or Starting. The mode is stored before this, so the loop reads
			// the new value.
			set
			{
				monitoringMode = value;
				logger.Info("CallCenter, Events Monitoring Mode changed to :" + value.ToString());
				if( monitoringMode == EventFilter.IgnoreAll )
				{
					if( monitoringStatus == MonitoringState.Started || monitoringStatus == MonitoringState.Starting )
					{
						StopMonitoring();
					}
				}
				else if( monitoringStatus == MonitoringState.Stopped || monitoringStatus == MonitoringState.Stopping )
				{
					StartMonitoring();
				}
			}
		}

		public MonitoringState MonitoringStatus
		{
			get
			{
				return monitoringStatus;
			}
			// MonitoringStateChanged is raised only when the value actually changes.
			protected set
			{
				if( monitoringStatus != value )
				{
					monitoringStatus = value;
					RaiseMonitoringEvent( new MonitoringEventArgs( PhoneEventKind.MonitoringStateChanged ) );
				}
			}
		}

		public PhoneBase Phone
		{
			get
			{
				return phone;
			}
		}

		public DeviceController PhoneDevice
		{
			get
			{
				return deviceController;
			}
		}

		public int MaxSimultaneousCalls
		{
			get
			{
				return maxSimultaneousCalls;
			}
		}

		public int CurrentCallsCount
		{
			// Includes the dial placeholder and any Released entries not yet removed.
			get
			{
				if( activeCalls != null )
				{
					return activeCalls.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// The Waiting, Active, Dialing and Alerting counts use GetCallsByState and map its null
		/// result to 0.
		/// </summary>
		public int CurrentWaitingCalls
		{
			get
			{
				ArrayList calls = GetCallsByState( CallState.Waiting );
				if( calls != null )
				{
					return calls.Count;
				}
				return 0;
			}
		}

		public int CurrentActiveCalls
		{
			get
			{
				ArrayList calls = GetCallsByState( CallState.Active );
				if( calls != null )
				{
					return calls.Count;
				}
				return 0;
			}
		}

		public int CurrentDialingCalls
		{
			get
			{
				ArrayList calls = GetCallsByState( CallState.Dialing );
				if( calls != null )
				{
					return calls.Count;
				}
				return 0;
			}
		}

		public int CurrentAlertingCalls
		{
			get
			{
				ArrayList calls = GetCallsByState( CallState.Alerting );
				if( calls != null )
				{
					return calls.Count;
				}
				return 0;
			}
		}

		public int CurrentIncomingCalls
		{
			get
			{
				// Counts ringing calls, both Incoming and Waiting; Answer and RING handling depend
				// on it.
				int ret = CountCallsByState( CallState.Incoming );
				ret += CountCallsByState( CallState.Waiting );
				return ret;
			}
		}

		public int CurrentQueuedAction
		{
			get
			{
				if( queuedActions != null )
				{
					return queuedActions.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// A copy taken under the lock; changing the returned list does not change the call table.
		/// </summary>
		public ArrayList CurrentCallList
		{
			get
			{
				if( activeCalls != null )
				{
					ArrayList ret = new ArrayList();
					lock(activeCalls.SyncRoot)
					{
						foreach( CallEntry call in activeCalls.Values )
						{
							ret.Add( call );
						}
					}
					return ret.Clone() as ArrayList;
				}
				return null;
			}
		}

		public ArrayList CurrentActionList
		{
			get
			{
				ArrayList ret = null;
				if( queuedActions != null )
				{
					lock(queuedActions.SyncRoot)
					{
						// Shallow copy: the list is new, but the action objects are the same ones
						// the monitor thread updates.
						ret = queuedActions.Clone() as ArrayList;
					}
				}
				return ret;
			}
		}

		public CallForwardingSetting[] CallForwardingSettingList
		{
			get
			{
				if( callForwardingSettings != null )
				{
					ArrayList ret = null;
					lock(callForwardingSettings.SyncRoot)
					{
						ret = callForwardingSettings.Clone() as ArrayList;
					}
					// The array holds the cached objects themselves, so later updates by
					// UpdateCallForwardingSetting show through it.
					return (CallForwardingSetting[])ret.ToArray( typeof(CallForwardingSetting) );
				}
				return null;
			}
		}
		#endregion

		/// <summary>
		/// Starting, Stopping, Suspending and Resuming are set only while the matching method runs;
		/// the others are settled states.
		/// </summary>
		public enum MonitoringState : int
		{
			Starting = 0,
			Started = 1,
			Stopping = 2,
			Stopped = 3,
			Suspending = 4,
			Suspended = 5,
			Resuming = 6,
		}

	}
}
