/*
 * Keeps a process-wide list of callbacks and broadcasts suspend and resume events to them. A
 * static flag makes repeated Suspend calls do nothing until Resume runs, and Resume does nothing
 * unless a suspend was broadcast first.
 */
using System.Collections.Generic;
using App.Contacts2;

namespace App.Obex2
{
    public class PowerNotifier
    {
        public enum PowerEventKind
        {
            Suspend,
            Resume
        }

        public delegate void PowerEventHandler(PowerEventKind iEvent);

        /// <summary>
        /// Handlers run in the order they were added; a handler added twice runs twice, and Remove
        /// drops only its first occurrence.
        /// </summary>
        protected static List<PowerEventHandler> handlers = new List<PowerEventHandler>();
        private static bool suspended = false;

        public static void AddHandler(PowerEventHandler iHandler)
        {
            handlers.Add(iHandler);
        }

        public static void RemoveHandler(PowerEventHandler iHandler)
        {
            handlers.Remove(iHandler);
        }

        public static void Suspend()
        {
            if (!suspended)
            {
                if (Log.IsDebug)
                    Log.LogDebug("SUSPEND");

                // Handlers must not add or remove handlers during the broadcast, because the list
                // is being enumerated. The flag changes only after every handler returns, so if
                // one throws, the state stays as it was.
                foreach (PowerEventHandler i in handlers)
                {
                    if (Log.IsDebug)
                        Log.LogDebug("SUSPEND 2");

                    i(PowerEventKind.Suspend);
                }
                suspended = true;
            }
        }

        public static void Resume()
        {
            if (suspended)
            {
                if (Log.IsDebug)
                    Log.LogDebug("RESUME");

                foreach (PowerEventHandler i in handlers)
                {
                    if (Log.IsDebug)
                        Log.LogDebug("RESUME 2");

                    i(PowerEventKind.Resume);
                }
                suspended = false;
            }
        }
    }
}
