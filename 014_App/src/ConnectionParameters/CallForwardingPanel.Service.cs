namespace ConnectionParameters
{
    using System;
    using System.ComponentModel;
    using App.Localization;
    using App.Logging;
    using Calls;
    using q;

    public partial class CallForwardingPanel
    {
        /// <summary>
        /// Type of number (+CCFC) of a number given with its international prefix, and of any
        /// other.
        /// </summary>
        private const int NumberTypeInternational = 145;
        private const int NumberTypeNational = 129;

        /// <summary>
        /// Where the phone's events reach the panel's thread.
        /// </summary>
        private ISynchronizeInvoke _asyncEvents;

        /// <summary>
        /// The call service of the panel's phone, created the first time the forwardings are read
        /// or sent and released with the panel; it turns the phone's events on, as the dialer's
        /// does, so that the phone's monitor runs the reads and writes queued on it.
        /// </summary>
        private ForwardingService Mastermind
        {
            get
            {
                if (_mastermind == null && _device != null)
                {
                    _mastermind = new ForwardingService(_device);
                    _mastermind.MonitoringMode = ChangeTracking.EventFilter.AllEvents;
                }
                return _mastermind;
            }
        }

        /// <summary>
        /// Reads the four forwardings of the phone, one after the other, a notice showing
        /// meanwhile.
        /// </summary>
        private void StartCheckAllStatus()
        {
            if (Mastermind == null)
            {
                return;
            }
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            ActionState(true);
            _mastermind.PerformUserAction(new ForwardingService.ProgressDelegate(RDPEvent));
        }

        /// <summary>
        /// Sends the forwardings as the panel shows them, one after the other from the
        /// unconditional one, a notice showing meanwhile; they are read again once it closes.
        /// </summary>
        private void ApplyCallForwardingParams()
        {
            if (Mastermind == null)
            {
                return;
            }
            ActionState(true);
            SetCallForwardingNumberAndFeature(ForwardingReason.CallForwardingUnconditional);
        }
    }
}
