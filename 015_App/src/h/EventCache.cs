namespace h
{
    /// <summary>
    /// Record cache of an event store (calendar or to-do): Connections.RecordStorage with records
    /// 1 (capabilities) and 2 (fingerprint) reserved.
    /// </summary>
    public class EventCache : Connections.RecordStorage
    {
        public EventCache(string iPath)
            : base(iPath, 2)
        {
        }
    }
}
