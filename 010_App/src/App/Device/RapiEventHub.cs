/*
 * Fans out connection notifications to subscribers. Each of the eight public methods invokes every
 * handler of one event, in subscription order, and returns 0. The method names don't match the
 * events they raise, so go by the body: GetAddressCount raises Active, and RemoveAddresses raises
 * Terminated. Only AddAddress carries data, passing its int to each IPChange handler.
 */
using System;
using System.Runtime.InteropServices;
using ActiveSync;
using App.Core;
using App.Hotspots;
using App.Obex2;
using App.SyncAt;
using CellBroadcast;
using CountedFields;
using Devices;
using SmartConnect;

namespace App.Device
{
    /// <summary>
    /// Receives the connection notifications and passes them to the registered handlers.
    /// </summary>
    [Guid("C6659361-1625-4746-931C-36014B146679")]
    internal class RapiEventHub : IIpHelper
    {
        public event SimpleNotification Active;
        public event CompletionCallback Answer;
        public event FolderUpdatedHandler Disconnect;
        public event NotifyHandler Error;
        public event PhonebookChanged Inactive;
        public event IpAddressHandler IPChange;
        public event StatusChangedHandler Listen;
        public event SignalCallback Terminated;

        public RapiEventHub()
        {
        }

        public int GetAddressCount()
        {
            // GetInvocationList is called on the event field directly, so the event needs at least
            // one subscriber first; with none the field is null and the call throws. Handlers run
            // one at a time, so an exception in one skips the later ones and reaches the caller.
            foreach (Delegate handler in Active.GetInvocationList())
            {
                ((SimpleNotification)handler)();
            }
            // The 0 result is the same whatever the handlers do.
            return 0;
        }

        public int EnableAddress()
        {
            foreach (Delegate handler in Answer.GetInvocationList())
            {
                ((CompletionCallback)handler)();
            }
            return 0;
        }

        public int ResetAddresses()
        {
            foreach (Delegate handler in Disconnect.GetInvocationList())
            {
                ((FolderUpdatedHandler)handler)();
            }
            return 0;
        }

        public int FlushAddresses()
        {
            foreach (Delegate handler in Error.GetInvocationList())
            {
                ((NotifyHandler)handler)();
            }
            return 0;
        }

        public int ListAddresses()
        {
            foreach (Delegate handler in Inactive.GetInvocationList())
            {
                ((PhonebookChanged)handler)();
            }
            return 0;
        }

        public int AddAddress(int dwIpAddr)
        {
            foreach (Delegate handler in IPChange.GetInvocationList())
            {
                ((IpAddressHandler)handler)(dwIpAddr);
            }
            return 0;
        }

        public int DisableAddress()
        {
            foreach (Delegate handler in Listen.GetInvocationList())
            {
                ((StatusChangedHandler)handler)();
            }
            return 0;
        }

        public int RemoveAddresses()
        {
            foreach (Delegate handler in Terminated.GetInvocationList())
            {
                ((SignalCallback)handler)();
            }
            return 0;
        }
    }
}
