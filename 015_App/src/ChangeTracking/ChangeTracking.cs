/*
 * Declares enums for event filtering levels and for phone event kinds, covering call, connection
 * and monitoring events.
 */
namespace ChangeTracking
{
    public enum EventFilter
    {
        IgnoreAll,
        RingDetect,
        AllEvents
    }

    public enum PhoneEventKind
    {
        CallStatus,
        CallAction,
        PhoneAction,
        MonitoringStateChanged,
        UnSolicitedRingEvent,
        PhoneDisconnected,
        PhoneConnected,
        LowComProblem
    }
}
