/*
 * Shows and edits a connected phone's four call-forwarding cases: unconditional, busy, no reply
 * and not reachable. Each case is a tri-state check box plus a number box, and the no-reply case
 * also has a delay combo box. Reads and writes run as chains through the forwarding service:
 * RDPEvent receives each progress event, stores the result, and starts the request for the next
 * reason in the fixed order unconditional, busy, no reply, not reachable. The StatusN fields and
 * saved settings hold the last values the device confirmed, and ParamReset drops them all. While a
 * chain runs, a news form is open and the panel is disabled; closing that form re-enables the
 * panel and starts a fresh status read. ProgressEvent subscribers can stop a chain by returning
 * false.
 */
namespace ConnectionParameters
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Logging;
    using App.SmartFilterUi;
    using App.Contacts;
    using Wispr;
    using Calls;

    using App.CallLists;
    using App.Sims;
    using ChangeTracking;
    using Drivers;
    using G;
    using I;
    using q;
    /// <summary>
    /// Settings panel for the call forwarding features of the connected device
    /// </summary>
    public partial class CallForwardingPanel : UserControl
    {
        #region local types
        /// <summary>
        /// Unknown means the value has not been read from the device; SetCfFeature shows it as an
        /// indeterminate, disabled check box with an empty, disabled number box.
        /// </summary>
        private enum ForwardingStatus
        {
            Disabled = 0,
            Enabled = 1,
            Unknown = 2
        }

        /// <summary>
        /// Raised by RDPEvent for every progress event of a query or set for one reason. Returning
        /// false stops the chain at that reason and ends the running action.
        /// </summary>
        public delegate bool ForwardingChangedHandler(ForwardingReason forwardingReason, TransferState status);

        #endregion local types
        
        // Constants
        private const int C_COMBOBOX_START_VALUE = 20; // 20 seconds
        /// <summary>
        /// The no-reply delay list is built from STEP up to END in steps of STEP, giving the six
        /// items 5, 10, 15, 20, 25 and 30. START_VALUE (20) is the fallback selection when the
        /// device's value is not one of them.
        /// </summary>
        private const int C_COMBOBOX_END_VALUE = 30; // 30 seconds
        private const int C_COMBOBOX_STEP_VALUE = 5; // 5 seconds, end when max vluae is 30 seconds

        // Parameter settings changed?
        private bool bModified = false;
        /// <summary>
        /// Invoked once per handled forwarding event, before the panel decides whether to go on
        /// with the next reason.
        /// </summary>
        public event ForwardingChangedHandler ProgressEvent;

        // CallForwarding status... 
        ForwardingStatus Status1;
        /// <summary>
        /// Status1 to Status4 belong to unconditional, busy, no reply and not reachable, in that
        /// order, as RDPEvent assigns them. SetCallForwardingNumberAndFeature sends only rows whose
        /// status is not Unknown.
        /// </summary>
        ForwardingStatus Status2;
        ForwardingStatus Status3;
        ForwardingStatus Status4;

        // Saved call forwarding settings
        CallForwardingSetting FwdSetting, FwdBusySetting, FwdNotReachSetting, NoReplySetting;
        /// <summary>
        /// Long timeout in milliseconds (50000, about 50 seconds) after which a tick closes the
        /// news form. The saved settings declared above hold the last values the device confirmed
        /// and are used to restore a row when a set fails.
        /// </summary>
        int TimeoutInterval;

        /// <summary>
        /// Holds the device only when it is a PhoneBase; any other IDevice is stored as null.
        /// </summary>
        private PhoneBase _device;
        /// <summary>
        /// Forwarding service through which all reads and writes go; each method that uses it
        /// returns early or sends nothing when it is null. Dispose releases it.
        /// </summary>
        private ForwardingService _mastermind;
        /// <summary>
        /// News form shown while an action runs; null when no action is open.
        /// </summary>
        private ucNewsForm _actionsFrm;
        /// <summary>
        /// Closes the news form on tick. It is started by ActionState(true) and stopped in
        /// _actionsFrm_Closed.
        /// </summary>
        System.Windows.Forms.Timer tmrTimeout;
        private IContainer components;
        private EasyLine easyLine2;
        private System.Windows.Forms.Button btCallForwardingSettingsCheckAllStatus;
        private System.Windows.Forms.TextBox textBoxFwdAlways;
        private System.Windows.Forms.TextBox textBoxFwdBusy;
        private System.Windows.Forms.TextBox textBoxFwdNotReach;
        private System.Windows.Forms.CheckBox checkBoxFwdAlways;
        private System.Windows.Forms.CheckBox checkBoxFwdBusy;
        private System.Windows.Forms.CheckBox checkBoxFwdNotReach;
        private System.Windows.Forms.Button btCallForwardingSettingsApply;
        private System.Windows.Forms.Label comboBoxLabel;
        private System.Windows.Forms.CheckBox checkBoxFwdNoReply;
        private System.Windows.Forms.TextBox textBoxFwdNoReply;
        private System.Windows.Forms.ComboBox comboBoxTime;
        private System.Windows.Forms.Button btCallForwardingSettingsCancel;
        private System.Windows.Forms.PictureBox pictureBoxCallDivert;
        
        /// <summary>
        /// Starts with no device and no service, so every row begins in whatever state the designer
        /// left until a device is assigned.
        /// </summary>
        public CallForwardingPanel()
        {
            _device = null;
            _mastermind = null;
            _actionsFrm = null;
            _asyncEvents = Localizer2.AsyncEventList;
            InitializeComponent();

            //Assign some Constants
            this.Dock = DockStyle.Fill;

            // The timer is created here but not started; it runs only between ActionState(true)
            // and the form's Closed event.
            tmrTimeout = new System.Windows.Forms.Timer();
            TimeoutInterval = 50000;
            tmrTimeout.Interval = TimeoutInterval;
            tmrTimeout.Tick += new EventHandler(tmrTimeout_Tick);
        }

        /// <summary>
        /// Assigning a different device calls ParamReset, so values read from the previous phone
        /// are dropped from both the fields and the controls.
        /// </summary>
        public IDevice CurrentDevice
        {
            get
            {
                return _device;
            }
            set
            {
                // The check compares references. Assigning the same device again keeps the
                // displayed states. A value that is not a PhoneBase is stored as null and
                // still clears the panel.
                if ((object)_device != (object)(value as PhoneBase))
                {
                    _device = value as PhoneBase;
                    ParamReset();
                }
            }
        }

        /// <summary>
        /// Keeps the three buttons consistent with pending edits: Apply and Cancel are enabled only
        /// while edits are pending, and Check all is enabled only when there are none.
        /// </summary>
        private bool NeedApply
        {
            set
            {
                bModified = value;
                this.btCallForwardingSettingsApply.Enabled = bModified;
                this.btCallForwardingSettingsCancel.Enabled = bModified;
                this.btCallForwardingSettingsCheckAllStatus.Enabled = !bModified;
            }
            get
            {
                return bModified;
            }
        }

        /// <summary>
        /// Forgets every known state and saved setting and shows all rows as Unknown. Called on
        /// device change, on disconnect or communication problems, and from the Cancel button.
        /// </summary>
        private void ParamReset()
        {
            Status1 = ForwardingStatus.Unknown;
            Status2 = ForwardingStatus.Unknown;
            Status4 = ForwardingStatus.Unknown;
            Status3 = ForwardingStatus.Unknown;

            FwdSetting = null;
            FwdBusySetting = null;
            FwdNotReachSetting = null;
            NoReplySetting = null;

            SetCfFeature(ForwardingReason.CallForwardingUnconditional, 
                ForwardingStatus.Unknown, null, 0);
            SetCfFeature(ForwardingReason.CallForwardingOnMsIsBusy, 
                ForwardingStatus.Unknown, null, 0);
            // This call, with delay 0, disables and hides the delay combo box and label.
            SetCfFeature(ForwardingReason.CallForwardingOnNoReply, 
                ForwardingStatus.Unknown, null, 0);
            // Calling the no-reply row again with START_VALUE, still Unknown, leaves the delay
            // controls disabled but shows them again, because SetCfFeature hides them only when
            // timeToWait is 0.
            SetCfFeature(ForwardingReason.CallForwardingOnNoReply, 
                ForwardingStatus.Unknown, null, C_COMBOBOX_START_VALUE);
            SetCfFeature(ForwardingReason.CallForwardingOnMsNotReachable, 
                ForwardingStatus.Unknown, null, 0);

            // Must come after the SetCfFeature calls: their programmatic Text and CheckState
            // changes raise the change handlers, which set NeedApply to true.
            NeedApply = false;
        }

        /// <summary>
        /// check the status
        /// </summary>
        private void DoCheckAllCFStatus()
        {
            // The finally block also runs after the early return, so the grandparent's
            // ActionState(true) is called even when no service is set.
            try
            {
                // Without a service nothing is sent. Otherwise PerformUserAction gets RDPEvent as
                // its progress callback, so the events of this read come back to this panel.
                if (_mastermind == null)
                {
                    return;
                }

                // Read all CF params.....
                _mastermind.PerformUserAction(new ForwardingService.ProgressDelegate(RDPEvent));
                ForwardingService.SetWaitCursor(ref _mastermind);
            }
            finally
            {
                // Only a grandparent of type ucCallForwardingSetting is notified; with any other
                // grandparent the call is skipped.
                if (this.Parent.Parent is ucCallForwardingSetting)
                {
                    ((ucCallForwardingSetting)this.Parent.Parent).ActionState(true);
                }
            }
        }

        /// <summary>
        /// Sets the CF features and stuff
        /// </summary>
        /// <param name="forwardingReason"></param>
        /// <param name="status"></param>
        /// <param name="number"></param>
        /// <param name="timeToWait"></param>
        private void SetCfFeature(ForwardingReason forwardingReason,
            ForwardingStatus status, string number, int timeToWait)
        {
            //processed variables
            CheckBox cbSwitch = null;
            TextBox tbNumber = null;

            // Maps the reason to its row controls. Any other reason leaves both controls null, so
            // the two blocks below do nothing.
            switch (forwardingReason)
            {
                case ForwardingReason.CallForwardingUnconditional:
                    cbSwitch = checkBoxFwdAlways;
                    tbNumber = textBoxFwdAlways;
                    break;

                case ForwardingReason.CallForwardingOnMsIsBusy:
                    cbSwitch = checkBoxFwdBusy;
                    tbNumber = textBoxFwdBusy;
                    break;

                case ForwardingReason.CallForwardingOnNoReply:
                    cbSwitch = checkBoxFwdNoReply;
                    tbNumber = textBoxFwdNoReply;
                    break;

                case ForwardingReason.CallForwardingOnMsNotReachable:
                    cbSwitch = checkBoxFwdNotReach;
                    tbNumber = textBoxFwdNotReach;
                    break;

                default:
                    break;
            }

            if (cbSwitch != null)
            {
                // Disabled and Enabled both leave the check box editable, differing only in the
                // checked state.
                if (status == ForwardingStatus.Disabled)
                {
                    cbSwitch.CheckState = CheckState.Unchecked;
                    cbSwitch.Enabled = true;
                }
                else if (status == ForwardingStatus.Enabled)
                {
                    cbSwitch.CheckState = CheckState.Checked;
                    cbSwitch.Enabled = true;
                }
                // Unknown state
                else 
                {
                    // An unknown state cannot be toggled by the user until a read has returned a
                    // real value.
                    cbSwitch.CheckState = CheckState.Indeterminate;
                    cbSwitch.Enabled = false;
                }
            }

            if (tbNumber != null)
            {
                if ((status == ForwardingStatus.Disabled) ||
                    (status == ForwardingStatus.Enabled))
                {
                    // A null number is shown as an empty box. The 30-character limit applies only
                    // while the row is known.
                    tbNumber.Text = (number != null) ? number : string.Empty;
                    tbNumber.Enabled = true;
                    tbNumber.MaxLength = 30;
                }
                else
                {
                    // Unknown clears the number, so a stale value is never left editable.
                    tbNumber.Text = string.Empty;
                    tbNumber.Enabled = false;
                }
            }

            // Only the no-reply row owns the delay combo box and its label.
            if (forwardingReason == ForwardingReason.CallForwardingOnNoReply)
            {
                // The list is rebuilt only for a known state with a nonzero delay. Example:
                // Enabled with 25 fills 5..30 and selects index 4. With 7, which is in range but
                // not in the list, IndexOf gives -1 and 20 at index 3 is selected. With 40, which
                // is out of range, 20 is selected directly.
                if ((status != ForwardingStatus.Unknown) && (timeToWait != 0))
                {
                    // Clearing first keeps repeated calls from appending the six values again.
                    comboBoxTime.Items.Clear();
                    comboBoxTime.Enabled = true;
                    comboBoxLabel.Enabled = true;
                    comboBoxTime.Show();
                    comboBoxLabel.Show();
                    // Set up the default value 
                    int i;
                    for (i = C_COMBOBOX_STEP_VALUE; i <= C_COMBOBOX_END_VALUE; i += C_COMBOBOX_STEP_VALUE)
                    {
                        comboBoxTime.Items.Add(i);
                    }
                    // timeToWait must be valid!
                    if ( (timeToWait >= C_COMBOBOX_STEP_VALUE) 
                        && (timeToWait <= C_COMBOBOX_END_VALUE) )
                    {
                        // The items are boxed ints, so IndexOf finds timeToWait by value.
                        int TmpIndex = comboBoxTime.Items.IndexOf(timeToWait);// Logic TimeToWait is in range 5..30
                        if (TmpIndex > -1)
                        {
                            comboBoxTime.SelectedIndex = TmpIndex;
                        }
                        else
                        {
                            comboBoxTime.SelectedIndex = comboBoxTime.Items.IndexOf(C_COMBOBOX_START_VALUE);
                        }
                    }
                    else
                    {
                        comboBoxTime.SelectedIndex = comboBoxTime.Items.IndexOf(C_COMBOBOX_START_VALUE);
                    }
                }
                else
                {
                    // Unknown or zero delay disables the controls, but only a zero delay hides
                    // them. Unknown with a nonzero delay stays visible and greyed, as ParamReset
                    // relies on.
                    comboBoxTime.Enabled = false;
                    comboBoxLabel.Enabled = false;
                    if (timeToWait == 0)
                    {
                            comboBoxTime.Hide();
                            comboBoxLabel.Hide();
                    }
                }
            }
        }
        /// <summary>
        /// Cross check data validity when input has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Wired to the four text boxes, the four check boxes, the delay combo box and the
            // no-reply TextAlignChanged, so any edit marks the panel as pending. The filter below
            // runs only for the text boxes.
            this.NeedApply = true;

            // Is the changed input a number????
            if ((sender == this.textBoxFwdAlways) ||
                (sender == this.textBoxFwdBusy) ||
                (sender == this.textBoxFwdNoReply) ||
                (sender == this.textBoxFwdNotReach))
            {
                TextBox tb = sender as TextBox;
                if (tb != null)
                {
                    // check whether at least one entered char isn't in list of valid chars
                    foreach (char c in tb.Text.ToCharArray())
                    {
                        // Allowed are '+', ',', digits, '*', '#' and 'A' to 'D'. Only the first
                        // invalid character is removed per call, but assigning Text raises
                        // TextChanged again and re-runs this handler. For example, "12a4b" becomes
                        // "124b", and the nested call then yields "124".
                        if (!"+,0123456789*#ABCD".Contains(c.ToString()))
                        {
                            // The loop stops right after the edit because it walks a copy of the
                            // old text, whose positions no longer match.
                            tb.Text = tb.Text.Remove(tb.Text.IndexOf(c), 1);
						
                            // exit for-each
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closing the form raises Closed, so both timeout and normal end finish in
        /// _actionsFrm_Closed.
        /// </summary>
        private void tmrTimeout_Tick(object sender, EventArgs e)
        {
            if (_actionsFrm != null)
            {
                _actionsFrm.Close();
            }
        }

        /// <summary>
        /// Common end of every action: stops the timer so it cannot close a later form, starts a
        /// new read, releases the form and re-enables the panel.
        /// </summary>
        private void _actionsFrm_Closed(object sender, EventArgs e)
        {
            if (tmrTimeout != null)
            {
                tmrTimeout.Stop();
            }

            // Closing the form starts a fresh read of all reasons through the service, so the rows
            // reflect the device after the action.
            DoCheckAllCFStatus();

            // Action notification is done
            if ((_actionsFrm != null) && (!_actionsFrm.IsDisposed))
            {
                // Disposed after the read is started; the reference is cleared so ActionState can
                // later create a new form.
                _actionsFrm.Dispose();
                _actionsFrm = null;
            }

            // reenable activex-control and child controls
            if (!(this.Enabled))
            {
                // Undoes the disable done by ActionState(true).
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Async event handling
        /// </summary>
        /// <param name="eventArgs"></param>
        private void RDPEvent(object eventArgs)
        {
            // Events of any other type are ignored.
            MonitoringEventArgs curEventArgs = eventArgs as MonitoringEventArgs;

            if (curEventArgs == null)
            {
                return; // with next event
            }

            // device is gone, forget all known states
            if ((curEventArgs.EventType == PhoneEventKind.PhoneDisconnected)
                || (curEventArgs.EventType == PhoneEventKind.LowComProblem))
            {
                // Resets the rows, but the method still returns at the next check because these
                // are not PhoneAction events.
                ParamReset();
            }

            if (curEventArgs.EventType != PhoneEventKind.PhoneAction)
            {
                return;
            }

            PhoneActionEvent serviceEventArgs = eventArgs as PhoneActionEvent;
            if (serviceEventArgs == null)
            {
                return;
            }

            CallModel serviceEvent = serviceEventArgs.Action;
            TransferState opState = serviceEvent.ActionStatus;
            // Done and Failed end the step for this reason; other states only report progress to
            // ProgressEvent.
            bool bFinished = (opState == TransferState.Done) || (opState == TransferState.Failed);
            bool bMsgBox = false;
            // Stays true unless a ProgressEvent subscriber returns false.
            bool bContinue = true;

            if (serviceEvent.Action == PhoneCommand.GetCallForwarding)
            {
                if (serviceEvent.Parameters.GetType() == typeof(object[]))
                {
                    object[] queryArgs = (object[])serviceEvent.Parameters;
                    // A query event carries two arguments, the first being the boxed
                    // ForwardingReason. Anything else is ignored.
                    if ((queryArgs != null) && (queryArgs.Length == 2) && (queryArgs[0] != null)
                        && (queryArgs[0].GetType() == typeof(ForwardingReason)))
                    {
                        ForwardingReason cfReason = (ForwardingReason)queryArgs[0];
                        CallForwardingSetting cfSetting = serviceEvent.Result as CallForwardingSetting;
                        ForwardingStatus cfState = ForwardingStatus.Unknown;
                        // Only a Done query with a returned setting updates state. Failed or
                        // intermediate events keep the old values and leave the row as displayed.
                        bool isPayloadValid = (opState == TransferState.Done) && (cfSetting != null);

                        if (isPayloadValid)
                        {
                            // GetStatus is a bool here: true maps to Enabled and false to
                            // Disabled.
                            switch (cfSetting.GetStatus())
                            {
                                case true:
                                    cfState = ForwardingStatus.Enabled;
                                    break;
                                case false:
                                    cfState = ForwardingStatus.Disabled;
                                    break;
                                default:
                                    cfState = ForwardingStatus.Unknown;
                                    break;
                            }
                        }

                        // Each branch stores its result and, once finished, queries the next
                        // reason, so a full read runs unconditional, busy, no reply and then not
                        // reachable.
                        if (cfReason == ForwardingReason.CallForwardingUnconditional)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            // Save the CF data only if valid, keep old if not valid
                            if (isPayloadValid)
                            {
                                // Invalid data keeps the earlier setting and state, so a failed
                                // read does not wipe a known value.
                                FwdSetting = cfSetting;
                                Status1 = cfState;
                            }

                            if (bContinue && bFinished)
                            {
                                // an unconditional forwarding overrides all others
                                if (cfState == ForwardingStatus.Enabled)
                                {
                                    Status2 = ForwardingStatus.Unknown;
                                    Status3 = ForwardingStatus.Unknown;
                                    Status4 = ForwardingStatus.Unknown;

                                    SetCfFeature(ForwardingReason.CallForwardingOnMsIsBusy, ForwardingStatus.Unknown, null, 0);
                                    SetCfFeature(ForwardingReason.CallForwardingOnNoReply, ForwardingStatus.Unknown, null, 0);
                                    SetCfFeature(ForwardingReason.CallForwardingOnMsNotReachable, ForwardingStatus.Unknown, null, 0);
                                    bMsgBox = true;
                                }
                                else
                                {
                                    // The reply for busy comes back through this same method.
                                    CheckStatusAllCF(ForwardingReason.CallForwardingOnMsIsBusy);
                                }
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnMsIsBusy)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isPayloadValid)
                            {
                                FwdBusySetting = cfSetting;
                                Status2 = cfState;
                            }

                            if (bContinue && bFinished)
                            {
                                CheckStatusAllCF(ForwardingReason.CallForwardingOnNoReply);
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnNoReply)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isPayloadValid)
                            {
                                NoReplySetting = cfSetting;
                                Status3 = cfState;
                            }

                            if (bContinue && bFinished)
                            {
                                CheckStatusAllCF(ForwardingReason.CallForwardingOnMsNotReachable);
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnMsNotReachable)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isPayloadValid)
                            {
                                FwdNotReachSetting = cfSetting;
                                Status4 = cfState;
                            }

                            // last one of the query sequence
                            if (bFinished)
                            {
                                // Ends the read even if ProgressEvent returned false, because this
                                // is the last reason anyway.
                                bMsgBox = true;
                            }
                        }

                        // Set the CF params displayed, for the given FwdReason
                        if (isPayloadValid)
                        {
                            // Shows the device's number and, for no reply, its delay for the
                            // reason just read.
                            SetCfFeature(cfReason, cfState, cfSetting.GetNumber(), cfSetting.GetNoReplyTime());
                        }
                    }
                }
            }
            else if ((serviceEvent.Action == PhoneCommand.SetCallForwarding)
                && (serviceEvent.Parameters.GetType() == typeof(object[])))
            {
                // A set event carries one argument, the CallForwardingSetting that was sent.
                object[] setArgs = (object[])serviceEvent.Parameters;
                // A set event must carry exactly one CallForwardingSetting argument.
                if ((setArgs != null) && (setArgs.Length == 1) && (setArgs[0] != null)
                    && (setArgs[0].GetType() == typeof(CallForwardingSetting)))
                {
                    bool isSetDone = false;
                    if (serviceEvent.Result != null)
                    {
                        // Success needs both a true Result and a Done state; a null Result counts
                        // as not done.
                        isSetDone = (bool)serviceEvent.Result && (opState == TransferState.Done);
                    }

                    CallForwardingSetting cfMessage = setArgs[0] as CallForwardingSetting;
                    if (cfMessage != null)
                    {
                        ForwardingReason cfReason = cfMessage.GetReason();
                        // Defaults used if the reason matches no branch: Unknown, empty number and
                        // zero delay, which restore the row as Unknown on failure.
                        ForwardingStatus oldState = ForwardingStatus.Unknown;
                        string oldNumber = "";
                        int oldTime = 0;

                        if (cfReason == ForwardingReason.CallForwardingUnconditional)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            // Keep the new data, or restore the old one
                            if (isSetDone)
                            {
                                // On success the sent setting becomes the saved one, so later
                                // failures restore to it.
                                FwdSetting = cfMessage;
                            }
                            else
                            {
                                // Reads the state and number to restore from the last saved
                                // setting for this reason.
                                oldState = (FwdSetting.GetStatus()) ? ForwardingStatus.Enabled : ForwardingStatus.Disabled;
                                oldNumber = FwdSetting.GetNumber();
                            }

                            if (bContinue && bFinished)
                            {
                                // an unconditional forwarding overrides all others
                                if ((cfMessage.GetStatus()) && (opState == TransferState.Done))
                                {
                                    Status2 = ForwardingStatus.Unknown;
                                    Status3 = ForwardingStatus.Unknown;
                                    Status4 = ForwardingStatus.Unknown;

                                    SetCfFeature(ForwardingReason.CallForwardingOnMsIsBusy, Status2, null, 0);
                                    SetCfFeature(ForwardingReason.CallForwardingOnNoReply, Status3, null, 0);
                                    SetCfFeature(ForwardingReason.CallForwardingOnMsNotReachable, Status4, null, 0);
                                    bMsgBox = true;
                                }
                                else
                                {
                                    SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnMsIsBusy);
                                }
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnMsIsBusy)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isSetDone)
                            {
                                FwdBusySetting = cfMessage;
                            }
                            else
                            {
                                oldState = (FwdBusySetting.GetStatus()) ? ForwardingStatus.Enabled : ForwardingStatus.Disabled;
                                oldNumber = FwdBusySetting.GetNumber();
                            }

                            if (bContinue && bFinished)
                            {
                                SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnNoReply);
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnNoReply)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isSetDone)
                            {
                                NoReplySetting = cfMessage;
                            }
                            else
                            {
                                oldState = (NoReplySetting.GetStatus()) ? ForwardingStatus.Enabled : ForwardingStatus.Disabled;
                                oldNumber = NoReplySetting.GetNumber();
                                // Only the no-reply row restores a delay; the other rows restore
                                // with delay 0, which hides the delay controls only when this row
                                // is the one being restored.
                                oldTime = NoReplySetting.GetNoReplyTime();
                            }

                            if (bContinue && bFinished)
                            {
                                SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnMsNotReachable);
                            }
                        }
                        else if (cfReason == ForwardingReason.CallForwardingOnMsNotReachable)
                        {
                            if (ProgressEvent != null)
                            {
                                bContinue = ProgressEvent(cfReason, opState);
                            }

                            if (isSetDone)
                            {
                                FwdNotReachSetting = cfMessage;
                            }
                            else
                            {
                                oldState = (FwdNotReachSetting.GetStatus()) ? ForwardingStatus.Enabled : ForwardingStatus.Disabled;
                                oldNumber = FwdNotReachSetting.GetNumber();
                            }

                            // last one of the apply sequence
                            if (bContinue && bFinished)
                            {
                                // The last set of the apply chain ends the action.
                                bMsgBox = true;
                            }
                        }

                        // Show the old CF params again, the change has failed
                        if (opState == TransferState.Failed)
                        {
                            // Only a Failed set restores the display. Example: the user unchecks
                            // busy and the set fails, so oldState from FwdBusySetting (Enabled)
                            // re-checks the box and restores its number.
                            SetCfFeature(cfReason, oldState, oldNumber, oldTime);
                        }
                    }
                }
            }

            // A stopped chain is treated like a finished one, so the action is closed below.
            if (!bContinue)
            {
                bMsgBox = true;
            }

            // Ending the action only makes sense while a news form is open.
            if (_actionsFrm != null)
            {
                if (bMsgBox)
                {
                    // Save the new state
                    NeedApply = false;

                    // After NeedApply cleared the buttons, a stopped chain re-enables Cancel and
                    // keeps Apply off, so the user can drop the partly applied edits with
                    // ParamReset.
                    if (!bContinue)
                    {
                        btCallForwardingSettingsCancel.Enabled = true;
                        btCallForwardingSettingsApply.Enabled = false;
                    }

                    // Shortens the timer, so the next tick closes the form and _actionsFrm_Closed
                    // runs.
                    ActionState(false);
                }
            }
        }

        /// <summary>
        /// Get detailed Infos about the corresponding Cf settings 
        /// 
        /// </summary>
        /// <param name="forwardingReason"></param>
        private void CheckStatusAllCF(ForwardingReason forwardingReason)
        {
            // Only the four known reasons are queried, always for the voice class; any other value
            // sends nothing.
            if (_mastermind != null)
            {
                switch (forwardingReason)
                {
                    case ForwardingReason.CallForwardingUnconditional:
                    case ForwardingReason.CallForwardingOnMsIsBusy:
                    case ForwardingReason.CallForwardingOnNoReply:
                    case ForwardingReason.CallForwardingOnMsNotReachable:
                        break;

                    default:
                        return;
                }

				// RDPEvent handles the GetCallForwarding event for this reason and starts the next
				// query from there.
				_mastermind.GetCallForwarding(forwardingReason, ForwardingClass.Voice);
            }
        }

        /// <summary>
        /// Sends the cf params of the given reason, or goes on with the next reason if its status is unknown
        /// </summary>
        /// <param name="forwardingReason"></param>
        private void SetCallForwardingNumberAndFeature(ForwardingReason forwardingReason)
        {
            // Sends the edited values for one reason. Rows still Unknown are skipped by recursing
            // to the next reason, so the chain reaches the first known row. For example, with
            // Status1 Unknown and Status2 Enabled, a call for unconditional sends busy.
            if (_mastermind != null)
            {
                CallForwardingSetting callForwardingParams;

                switch (forwardingReason)
                {
                    case ForwardingReason.CallForwardingUnconditional:
                        if (Status1 != ForwardingStatus.Unknown)
                        {                                                  
							// The constructor values are placeholders; status, number and number
							// type are overwritten from the row's controls below.
							callForwardingParams = new CallForwardingSetting(ForwardingReason.CallForwardingUnconditional, ForwardingClass.Voice, false, "", NumberTypeNational, 0);
							callForwardingParams.SetStatus(checkBoxFwdAlways.Checked);
							callForwardingParams.SetNumber(textBoxFwdAlways.Text);
							// A number starting with '+' is sent as international, for example
							// "+123"; anything else is sent as national.
							callForwardingParams.SetNumberType(textBoxFwdAlways.Text.IndexOf('+') == 0 ? NumberTypeInternational : NumberTypeNational);
				
                            _mastermind.SetCallForwarding(callForwardingParams);
                        }
                        else
                        {
                            SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnMsIsBusy);
                        }
                        break;

                    case ForwardingReason.CallForwardingOnMsIsBusy:
                        if (Status2 != ForwardingStatus.Unknown)
                        {
							callForwardingParams = new CallForwardingSetting(ForwardingReason.CallForwardingOnMsIsBusy, ForwardingClass.Voice, false, "", NumberTypeNational, 0);
							callForwardingParams.SetStatus(checkBoxFwdBusy.Checked);
							callForwardingParams.SetNumber(textBoxFwdBusy.Text);
							callForwardingParams.SetNumberType(textBoxFwdBusy.Text.IndexOf('+') == 0 ? NumberTypeInternational : NumberTypeNational);
					
							_mastermind.SetCallForwarding(callForwardingParams);
                        }
                        else
                        {
                            SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnNoReply);
                        }
                        break;
                    case ForwardingReason.CallForwardingOnNoReply:
                        if (Status3 != ForwardingStatus.Unknown)
                        {
						    callForwardingParams = new CallForwardingSetting(ForwardingReason.CallForwardingOnNoReply, ForwardingClass.Voice, false, "", NumberTypeNational, 0);
							callForwardingParams.SetStatus(checkBoxFwdNoReply.Checked);
							callForwardingParams.SetNumber(textBoxFwdNoReply.Text);
							callForwardingParams.SetNumberType(textBoxFwdNoReply.Text.IndexOf('+') == 0 ? NumberTypeInternational : NumberTypeNational);
							// An empty selection is sent as delay 0.
							callForwardingParams.SetNoReplyTime(comboBoxTime.SelectedItem != null ? (int)comboBoxTime.SelectedItem : 0);
							
							_mastermind.SetCallForwarding(callForwardingParams);
                        }
                        else
                        {
                            SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingOnMsNotReachable);
                        }
                        break;
                    case ForwardingReason.CallForwardingOnMsNotReachable:
                        if (Status4 != ForwardingStatus.Unknown)
                        {
							callForwardingParams = new CallForwardingSetting(ForwardingReason.CallForwardingOnMsNotReachable, ForwardingClass.Voice, false, "", NumberTypeNational, 0);
							callForwardingParams.SetStatus(checkBoxFwdNotReach.Checked);
							callForwardingParams.SetNumber(textBoxFwdNotReach.Text);
							callForwardingParams.SetNumberType(textBoxFwdNotReach.Text.IndexOf('+') == 0 ? NumberTypeInternational : NumberTypeNational);
					
							_mastermind.SetCallForwarding(callForwardingParams);
                        }
                        else
                        {
                            // If the last row is Unknown, nothing is sent and the action ends here
                            // instead of in RDPEvent.
                            ActionState(false);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// true opens the news form, disables the panel and starts the long timeout. false shortens
        /// the timeout so the form closes soon.
        /// </summary>
        private void ActionState(bool onOff)
        {
            if (onOff)
            {
                // Any earlier form is released first so only one is open at a time.
                if ((_actionsFrm != null) && (!_actionsFrm.IsDisposed))
                {
                    _actionsFrm.Dispose();
                    _actionsFrm = null;
                }

                _actionsFrm = new ucNewsForm(this, System.IO.FileAccess.Write);
                // The Closed handler is the single place where the panel is re-enabled.
                _actionsFrm.Closed += new EventHandler(this._actionsFrm_Closed);
                _actionsFrm.Show(this);
                // The whole panel, including every child control, stays disabled until the form
                // closes.
                this.Enabled = false; // Disable child control

                // Start Timeout counter
                if (tmrTimeout != null)
                {
                    // Reset to the long interval because the end of an earlier action may have
                    // left the short one.
                    tmrTimeout.Interval = TimeoutInterval;
                    tmrTimeout.Start();
                }
            }
            else
            {
                if (tmrTimeout != null)
                {
                    // The timer is not started here; the shorter interval only takes effect if an
                    // action's timer is already running.
                    tmrTimeout.Interval = 1854;
                }

            }
        }

        /// <summary>
        /// Check all button, enabled only when no edits are pending.
        /// </summary>
        private void btnCallForwardingSettingsCheckAllStatus_Click(object sender, EventArgs e)
        {
            StartCheckAllStatus();
        }

        /// <summary>
        /// Apply button, enabled only while edits are pending.
        /// </summary>
        private void btCallForwardingSettingsApply_Click(object sender, EventArgs e)
        {
            ApplyCallForwardingParams();
        }

        /// <summary>
        /// The Cancel button does not restore the last read values; it resets every row to Unknown.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            ParamReset();
        }

        public void ResetView()
        {
        }

        /// <summary>
        /// Besides the designer components, the forwarding service is released and cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (_mastermind != null)
            {
                _mastermind.Dispose();
                _mastermind = null;
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Designer layout. Every edit control routes its change event to TextBox_TextChanged, and
        /// the captions are set to the _LB_ strings shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCallForwardingSettingsCheckAllStatus = new System.Windows.Forms.Button();
            this.textBoxFwdAlways = new System.Windows.Forms.TextBox();
            this.textBoxFwdBusy = new System.Windows.Forms.TextBox();
            this.textBoxFwdNotReach = new System.Windows.Forms.TextBox();
            this.checkBoxFwdAlways = new System.Windows.Forms.CheckBox();
            this.checkBoxFwdBusy = new System.Windows.Forms.CheckBox();
            this.checkBoxFwdNotReach = new System.Windows.Forms.CheckBox();
            this.btCallForwardingSettingsApply = new System.Windows.Forms.Button();
            this.comboBoxLabel = new System.Windows.Forms.Label();
            this.checkBoxFwdNoReply = new System.Windows.Forms.CheckBox();
            this.textBoxFwdNoReply = new System.Windows.Forms.TextBox();
            this.comboBoxTime = new System.Windows.Forms.ComboBox();
            this.easyLine2 = new EasyLine();
            this.btCallForwardingSettingsCancel = new System.Windows.Forms.Button();
            this.pictureBoxCallDivert = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCallDivert)).BeginInit();
            this.SuspendLayout();
            // 
            // btCallForwardingSettingsCheckAllStatus
            // 
            this.btCallForwardingSettingsCheckAllStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btCallForwardingSettingsCheckAllStatus.Location = new System.Drawing.Point(3, 272);
            this.btCallForwardingSettingsCheckAllStatus.Name = "btCallForwardingSettingsCheckAllStatus";
            this.btCallForwardingSettingsCheckAllStatus.Size = new System.Drawing.Size(108, 23);
            this.btCallForwardingSettingsCheckAllStatus.TabIndex = 33;
            this.btCallForwardingSettingsCheckAllStatus.Text = "_LB_CHECK_ALL";
            this.btCallForwardingSettingsCheckAllStatus.UseVisualStyleBackColor = true;
            this.btCallForwardingSettingsCheckAllStatus.Click += new System.EventHandler(this.btnCallForwardingSettingsCheckAllStatus_Click);
            // 
            // textBoxFwdAlways
            // 
            this.textBoxFwdAlways.Location = new System.Drawing.Point(95, 63);
            this.textBoxFwdAlways.Name = "textBoxFwdAlways";
            this.textBoxFwdAlways.Size = new System.Drawing.Size(80, 20);
            this.textBoxFwdAlways.TabIndex = 38;
            this.textBoxFwdAlways.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxFwdBusy
            // 
            this.textBoxFwdBusy.Location = new System.Drawing.Point(95, 114);
            this.textBoxFwdBusy.Name = "textBoxFwdBusy";
            this.textBoxFwdBusy.Size = new System.Drawing.Size(80, 20);
            this.textBoxFwdBusy.TabIndex = 39;
            this.textBoxFwdBusy.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxFwdNotReach
            // 
            this.textBoxFwdNotReach.Location = new System.Drawing.Point(95, 216);
            this.textBoxFwdNotReach.Name = "textBoxFwdNotReach";
            this.textBoxFwdNotReach.Size = new System.Drawing.Size(80, 20);
            this.textBoxFwdNotReach.TabIndex = 40;
            this.textBoxFwdNotReach.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // checkBoxFwdAlways
            // 
            this.checkBoxFwdAlways.AutoSize = true;
            this.checkBoxFwdAlways.Location = new System.Drawing.Point(74, 42);
            this.checkBoxFwdAlways.Name = "checkBoxFwdAlways";
            this.checkBoxFwdAlways.Size = new System.Drawing.Size(171, 17);
            this.checkBoxFwdAlways.TabIndex = 46;
            this.checkBoxFwdAlways.Text = "_LB_FWD_UNCONDITIONAL";
            this.checkBoxFwdAlways.UseVisualStyleBackColor = true;
            this.checkBoxFwdAlways.CheckedChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // checkBoxFwdBusy
            // 
            this.checkBoxFwdBusy.AutoSize = true;
            this.checkBoxFwdBusy.Location = new System.Drawing.Point(74, 93);
            this.checkBoxFwdBusy.Name = "checkBoxFwdBusy";
            this.checkBoxFwdBusy.Size = new System.Drawing.Size(111, 17);
            this.checkBoxFwdBusy.TabIndex = 47;
            this.checkBoxFwdBusy.Text = "_LB_FWD_BUSY";
            this.checkBoxFwdBusy.UseVisualStyleBackColor = true;
            this.checkBoxFwdBusy.CheckedChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // checkBoxFwdNotReach
            // 
            this.checkBoxFwdNotReach.AutoSize = true;
            this.checkBoxFwdNotReach.Location = new System.Drawing.Point(74, 195);
            this.checkBoxFwdNotReach.Name = "checkBoxFwdNotReach";
            this.checkBoxFwdNotReach.Size = new System.Drawing.Size(162, 17);
            this.checkBoxFwdNotReach.TabIndex = 48;
            this.checkBoxFwdNotReach.Text = "_LB_FWD_NOREACHABLE";
            this.checkBoxFwdNotReach.UseVisualStyleBackColor = true;
            this.checkBoxFwdNotReach.CheckedChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // btCallForwardingSettingsApply
            // 
            this.btCallForwardingSettingsApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCallForwardingSettingsApply.Location = new System.Drawing.Point(210, 272);
            this.btCallForwardingSettingsApply.Name = "btCallForwardingSettingsApply";
            this.btCallForwardingSettingsApply.Size = new System.Drawing.Size(108, 23);
            this.btCallForwardingSettingsApply.TabIndex = 51;
            this.btCallForwardingSettingsApply.Text = "_LB_APPLY";
            this.btCallForwardingSettingsApply.UseVisualStyleBackColor = true;
            this.btCallForwardingSettingsApply.Click += new System.EventHandler(this.btCallForwardingSettingsApply_Click);
            // 
            // comboBoxLabel
            // 
            this.comboBoxLabel.Location = new System.Drawing.Point(181, 168);
            this.comboBoxLabel.Name = "comboBoxLabel";
            this.comboBoxLabel.Size = new System.Drawing.Size(91, 13);
            this.comboBoxLabel.TabIndex = 55;
            this.comboBoxLabel.Text = "_LB_TIME";
            this.comboBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxFwdNoReply
            // 
            this.checkBoxFwdNoReply.AutoSize = true;
            this.checkBoxFwdNoReply.Location = new System.Drawing.Point(74, 144);
            this.checkBoxFwdNoReply.Name = "checkBoxFwdNoReply";
            this.checkBoxFwdNoReply.Size = new System.Drawing.Size(133, 17);
            this.checkBoxFwdNoReply.TabIndex = 54;
            this.checkBoxFwdNoReply.Text = "_LB_FWD_NOREPLY";
            this.checkBoxFwdNoReply.UseVisualStyleBackColor = true;
            this.checkBoxFwdNoReply.CheckedChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxFwdNoReply
            // 
            this.textBoxFwdNoReply.Location = new System.Drawing.Point(95, 165);
            this.textBoxFwdNoReply.Name = "textBoxFwdNoReply";
            this.textBoxFwdNoReply.Size = new System.Drawing.Size(80, 20);
            this.textBoxFwdNoReply.TabIndex = 53;
            this.textBoxFwdNoReply.TextAlignChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.textBoxFwdNoReply.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // comboBoxTime
            // 
            this.comboBoxTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTime.FormattingEnabled = true;
            this.comboBoxTime.Location = new System.Drawing.Point(278, 164);
            this.comboBoxTime.Name = "comboBoxTime";
            this.comboBoxTime.Size = new System.Drawing.Size(47, 21);
            this.comboBoxTime.TabIndex = 52;
            this.comboBoxTime.SelectedIndexChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_CALL_FWD_SETTINGS";
            this.easyLine2.Location = new System.Drawing.Point(1, 3);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(431, 15);
            this.easyLine2.TabIndex = 21;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // btCallForwardingSettingsCancel
            // 
            this.btCallForwardingSettingsCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCallForwardingSettingsCancel.Location = new System.Drawing.Point(324, 272);
            this.btCallForwardingSettingsCancel.Name = "btCallForwardingSettingsCancel";
            this.btCallForwardingSettingsCancel.Size = new System.Drawing.Size(108, 23);
            this.btCallForwardingSettingsCancel.TabIndex = 56;
            this.btCallForwardingSettingsCancel.Text = "_LB_CANCEL";
            this.btCallForwardingSettingsCancel.UseVisualStyleBackColor = true;
            this.btCallForwardingSettingsCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // pictureBoxCallDivert
            // 
            this.pictureBoxCallDivert.Location = new System.Drawing.Point(19, 43);
            this.pictureBoxCallDivert.Name = "pictureBoxCallDivert";
            this.pictureBoxCallDivert.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxCallDivert.TabIndex = 57;
            this.pictureBoxCallDivert.TabStop = false;
            // 
            // CallForwardingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxCallDivert);
            this.Controls.Add(this.btCallForwardingSettingsCancel);
            this.Controls.Add(this.comboBoxLabel);
            this.Controls.Add(this.checkBoxFwdNoReply);
            this.Controls.Add(this.textBoxFwdNoReply);
            this.Controls.Add(this.comboBoxTime);
            this.Controls.Add(this.btCallForwardingSettingsApply);
            this.Controls.Add(this.checkBoxFwdNotReach);
            this.Controls.Add(this.checkBoxFwdBusy);
            this.Controls.Add(this.checkBoxFwdAlways);
            this.Controls.Add(this.textBoxFwdNotReach);
            this.Controls.Add(this.textBoxFwdBusy);
            this.Controls.Add(this.textBoxFwdAlways);
            this.Controls.Add(this.btCallForwardingSettingsCheckAllStatus);
            this.Controls.Add(this.easyLine2);
            this.Name = "CallForwardingParameters";
            this.Size = new System.Drawing.Size(435, 298);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCallDivert)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
