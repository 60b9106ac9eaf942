namespace K
{
    using System;

    /// <summary>
    /// One change to write to the events of a phone: the entry to write (null to delete) and the
    /// phone's id of the event, which a write replaces with the id the phone gives.
    /// </summary>
    public interface IEventOperation
    {
        string Id { get; set; }

        Connections.VCalendarEntry VEvent { get; }

        Exception Error { set; }
    }
}
