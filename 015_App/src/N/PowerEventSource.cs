namespace N
{
    using Microsoft.Win32;

    /// <summary>
    /// Power events of the system (sleep and wake-up) handed to the engine's handlers.
    /// </summary>
    public class PowerEventSource
    {
        public enum PowerEventType
        {
            LOCK,
            UNLOCK
        }

        public delegate void PowerEventHandler(PowerEventType iEvent);

        private static PowerEventHandler handlers;

        private static bool hooked;

        /// <summary>
        /// Adds a handler; the system events are listened to from the first one on.
        /// </summary>
        public static void AddHandler(PowerEventHandler iHandler)
        {
            lock (typeof(PowerEventSource))
            {
                handlers += iHandler;
                if (!hooked)
                {
                    SystemEvents.PowerModeChanged += OnPowerModeChanged;
                    hooked = true;
                }
            }
        }

        /// <summary>
        /// Removes a handler; the system events are no longer listened to once none is left.
        /// </summary>
        public static void RemoveHandler(PowerEventHandler iHandler)
        {
            lock (typeof(PowerEventSource))
            {
                handlers -= iHandler;
                if (handlers == null && hooked)
                {
                    SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                    hooked = false;
                }
            }
        }

        /// <summary>
        /// Hands an event to the handlers.
        /// </summary>
        public static void Raise(PowerEventType iEvent)
        {
            PowerEventHandler h = handlers;
            if (h != null)
            {
                h(iEvent);
            }
        }

        private static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                Raise(PowerEventType.LOCK);
            }
            else if (e.Mode == PowerModes.Resume)
            {
                Raise(PowerEventType.UNLOCK);
            }
        }
    }
}
