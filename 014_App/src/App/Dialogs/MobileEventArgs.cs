/*
 * Event data naming a mobile device and why it was selected, either as a connected mobile or as an
 * outphone mobile. The parameterless constructor gives a null mobile with UnknownEvent, so a
 * handler should check CauseEvent before relying on Mobile.
 */
using System;

using Drivers;
namespace App.Dialogs
{
    public class MobileEventArgs : EventArgs
    {
        public enum MobileSelectionEvent
        {
            ConnectedMobileSelected,
            OutphoneMobileSelected,
            UnknownEvent
        }

        private IDevice mobile;
        private MobileSelectionEvent causeEvent;

        public IDevice Mobile
        {
            get { return mobile; }
        }

        public MobileSelectionEvent CauseEvent
        {
            get { return causeEvent; }
        }

        public MobileEventArgs() :
            base()
        {
            mobile = null;
            causeEvent = MobileSelectionEvent.UnknownEvent;
        }

        public MobileEventArgs(MobileSelectionEvent causeEvent, IDevice phone) :
            base()
        {
            mobile = phone;
            this.causeEvent = causeEvent;
        }
    }
}
