/*
 * Holds the number and the three timestamps shared by live and logged calls, with
 * DateTime.MinValue marking a date that is not known. A record can start empty, from a number, as
 * a copy of another record, or from a device call, which fills the dates only for timed calls.
 */
namespace App.Telephony
{
    using i;
    using p;
    using System;

    public abstract class CallRecordBase
    {
        protected DateTime dateOfCall;
        protected DateTime dateOfCallStart;
        protected DateTime dateOfCallEnd;
        protected string number;

        protected CallRecordBase()
        {
            this.number = string.Empty;
            this.dateOfCall = DateTime.MinValue;
            this.dateOfCallEnd = DateTime.MinValue;
            this.dateOfCallStart = DateTime.MinValue;
        }

        protected CallRecordBase(string callNumber)
        {
            // A null number is stored as empty, so construction never leaves Number null.
            this.number = (callNumber == null) ? string.Empty : callNumber;
            this.dateOfCall = DateTime.MinValue;
            this.dateOfCallEnd = DateTime.MinValue;
            this.dateOfCallStart = DateTime.MinValue;
        }

        protected CallRecordBase(CallRecordBase call)
        {
            this.number = call.number;
            this.dateOfCall = call.dateOfCall;
            this.dateOfCallEnd = call.dateOfCallEnd;
            this.dateOfCallStart = call.dateOfCallStart;
        }

        protected CallRecordBase(DeviceCall call)
        {
            // For number type 0x91, a number without a leading '+' gets one, so "12345" becomes
            // "+12345". Other types, and numbers already starting with '+', are kept as given.
            if ((((int) call.GetNumberType() == 0x91) && (call.GetNumber() != null)) && ((call.GetNumber().Length >= 1) && (call.GetNumber()[0] != '+')))
            {
                this.number = "+" + call.GetNumber();
            }
            else if (call.GetNumber() != null)
            {
                this.number = call.GetNumber();
            }
            else
            {
                this.number = string.Empty;
            }
            // A timed call supplies the start and a duration, and the end is derived as start plus
            // duration; other calls leave both dates at MinValue.
            if (call is CallTimeline.TimedCall)
            {
                CallTimeline.TimedCall ca = call as CallTimeline.TimedCall;
                this.dateOfCallStart = ca.GetStartTime();
                this.dateOfCallEnd = this.dateOfCallStart + ca.GetDuration();
            }
            else
            {
                this.dateOfCallStart = DateTime.MinValue;
                this.dateOfCallEnd = DateTime.MinValue;
            }
            // The call date mirrors the start, so it is MinValue exactly when the start is.
            this.dateOfCall = this.dateOfCallStart;
        }

        public virtual string Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }
        public virtual DateTime DateOfCall
        {
            get
            {
                return this.dateOfCall;
            }
            set
            {
                this.dateOfCall = value;
            }
        }
        public virtual DateTime DateOfCallEnd
        {
            get
            {
                return this.dateOfCallEnd;
            }
            set
            {
                this.dateOfCallEnd = value;
            }
        }
        public virtual DateTime DateOfCallStart
        {
            get
            {
                return this.dateOfCallStart;
            }
            set
            {
                this.dateOfCallStart = value;
            }
        }
    }
}
