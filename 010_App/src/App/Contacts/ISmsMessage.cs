using System;

namespace App.Contacts 
{
    public interface ISmsMessage 
    {
        string ID
        {
            get;
        }
        
        string Text
        {
            get;
        }

        string Sender
        {
            get;
        }
        
        string Recipient
        {
            get;
        }
        
        DateTime SendDate
        {
            get;
        }

        DateTime ReceiveDate
        {
            get;
        }

        /// <summary>
        /// AckDate is a value type that can never be null, so check IsAck before using it.
        /// </summary>
        DateTime AckDate
        {
            get;
        }

        bool IsAck
        {
            get;
        }

        string Status
        {
            get;
        }
        
        /// <summary>
        /// Returns a Direction, whose only named values are Receive (0) and Send (2).
        /// </summary>
        global::ConnectionModel.Direction EnumStatus
        {
            get;
        }
        
        bool ReqStatusRep
        {
            get;
        }
    }
}
