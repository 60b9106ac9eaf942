using System;
namespace App.Contacts.Phone 
{
    /// <summary>
    /// Error is write-only, so implementers receive a failure but never expose it.
    /// </summary>
    public interface IChannel 
    {
        string Id
        {
            get;
            set;
        }
        
        global::App.Configuration.CalendarEntry VEvent
        {
            get;
        }

        Exception Error
        {
            set;
        }
    }		
}
