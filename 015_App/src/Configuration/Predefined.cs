/*
 * Declares enums for call event kinds and message storage locations.
 */
namespace Configuration
{
    public enum CallEventKind
    {
        PhoneAction,
        UnSolicited,
        CallStatus,
        CallAction
    }

    public enum StorageLocation
    {
        Cache,
        Sim,
        Phone
    }
}
