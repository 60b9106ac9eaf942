/*
 * Event data that pairs a phone with the SyncCommand for it; neither value can be changed after
 * construction.
 */
using System;

namespace App.Logging
{
    public class PhoneActionEventArgs : EventArgs
    {
        private global::App.CallLists.PhoneBase connectedPhone;
        private SyncCommand syncCommand;

        public global::App.CallLists.PhoneBase phone
        {
            get { return connectedPhone; }
        }

        public SyncCommand action
        {
            get { return syncCommand; }
        }

        /// <summary>
        /// Leaves phone null and action at its default value.
        /// </summary>
        public PhoneActionEventArgs()
        {
        }

        public PhoneActionEventArgs(global::App.CallLists.PhoneBase phone, SyncCommand action)
        {
            this.connectedPhone = phone;
            syncCommand = action;
        }
    }
}
