/*
 * Represents a finished call in the log, adding a status to the number and the three dates kept by
 * CallRecordBase. The status decides whether a duration is reported and whether the call counts as
 * incoming. Save and Load handle the same five fields in the same order through the binary call
 * writer and reader, so a record written by Save can be read back by Load.
 */
namespace App.CallLog
{
    using App.CallHistory;
    using App.Telephony;
    using i;
    using j;
    using p;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    public class CallRecord : CallRecordBase
    {
        protected CallStatus callStatus;
        protected bool isComingFromPhoneDevice;

        public CallRecord()
        {
            this.callStatus = CallStatus.Unknown;
            this.isComingFromPhoneDevice = true;
        }

        public CallRecord(DeviceCall call, CallStatus cs) : base(call)
        {
            this.callStatus = cs;
            this.isComingFromPhoneDevice = true;
        }

        public CallRecord(CallEntry call, CallStatus status) : base(call)
        {
            this.callStatus = status;
            this.isComingFromPhoneDevice = true;
        }

        public CallStatus CallState
        {
            get
            {
                return this.callStatus;
            }
        }
        public TimeSpan Duration
        {
            get
            {
                // Only answered or transferred incoming calls and completed outgoing calls have a
                // duration. Both dates must be set, and the end must not come before the start.
                // Example: a start of 10:00:00 and an end of 10:02:30 give 2 min 30 s, while a
                // missing end gives zero.
                switch (this.callStatus)
                {
                    case CallStatus.IncomingReplied:
                    case CallStatus.IncomingTransfered:
                    case CallStatus.OutgoingTerminated:
                    {
                        TimeSpan interval = TimeSpan.Zero;
                        if (((this.dateOfCallStart != DateTime.MinValue) && (this.dateOfCallEnd != DateTime.MinValue)) && (this.dateOfCallEnd >= this.dateOfCallStart))
                        {
                            interval = this.dateOfCallEnd - this.dateOfCallStart;
                        }
                        return interval;
                    }
                }
                return TimeSpan.Zero;
            }
        }
        public override string Number
        {
            get
            {
                return this.number;
            }
        }
        public override DateTime DateOfCall
        {
            get
            {
                return this.dateOfCall;
            }
        }
        public override DateTime DateOfCallEnd
        {
            get
            {
                return this.dateOfCallEnd;
            }
        }
        public override DateTime DateOfCallStart
        {
            get
            {
                return this.dateOfCallStart;
            }
        }
        public override string ToString()
        {
            return string.Format("Number:{0}, Status:{1}, StartDate:{2}, EndDate:{3}", new object[] { this.number, this.callStatus.ToString(), this.dateOfCallStart.ToString(), this.dateOfCallEnd.ToString() });
        }

        public void Save(Stream oStream)
        {
            // Stream layout: the number, the status as an int, then DateOfCall, start and end,
            // each as a DateTime.ToBinary long. Load must read them in exactly this order.
            BinaryCallWriter writer = new BinaryCallWriter(oStream);
            writer.Write(this.number);
            // The enum's position value is stored, from 0 for IncomingReplied up to 7 for Unknown,
            // so reordering or inserting CallStatus members changes how saved records are read.
            writer.Write((int) this.callStatus);
            writer.Write(this.dateOfCall.ToBinary());
            writer.Write(this.dateOfCallStart.ToBinary());
            writer.Write(this.dateOfCallEnd.ToBinary());
            writer.Flush();
        }

        public bool Load(Stream iStream)
        {
            bool success = false;
            BinaryCallReader reader = new BinaryCallReader(iStream);
            // Only SystemException is caught, and fields read before the failure keep their new
            // values even though false is returned.
            try
            {
                this.number = reader.ReadString();
                this.callStatus = (CallStatus) reader.ReadInt32();
                this.dateOfCall = DateTime.FromBinary(reader.ReadInt64());
                this.dateOfCallStart = DateTime.FromBinary(reader.ReadInt64());
                this.dateOfCallEnd = DateTime.FromBinary(reader.ReadInt64());
                success = true;
                return success;
            }
            catch (SystemException)
            {
                success = false;
            }
            return success;
        }

        public bool IsIncoming
        {
            get
            {
                // Only the four Incoming statuses count; the plain Transfered and Unknown statuses
                // are not treated as incoming.
                return ((((this.callStatus == CallStatus.IncomingMissed) || (this.callStatus == CallStatus.IncomingRejected)) || (this.callStatus == CallStatus.IncomingReplied)) || (this.callStatus == CallStatus.IncomingTransfered));
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Every constructor sets this to true, and only code in the same assembly can change it.
        /// </summary>
        public bool IsComingFromPhoneDevice
        {
            get
            {
                return this.isComingFromPhoneDevice;
            }
            internal set
            {
                this.isComingFromPhoneDevice = value;
            }
        }
        public enum CallStatus
        {
            IncomingReplied,
            IncomingRejected,
            IncomingMissed,
            IncomingTransfered,
            OutgoingTerminated,
            OutgoingAborted,
            Transfered,
            Unknown
        }

        public enum CallSource
        {
            Undefined,
            PhoneDevice,
            Application
        }
    }
}
