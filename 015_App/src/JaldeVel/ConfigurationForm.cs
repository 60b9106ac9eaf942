/*
 * Declares enums for configuration choices: calendar view, color format, sync preference and mode,
 * smart-sync date unit, and system mode.
 */
namespace JaldeVel
{
    public enum CalendarView
    {
        List,
        Day,
        Week
    }

    public enum ColorFormat
    {
        NamedColor,
        ARGBColor
    }

    public enum PrefSyncUse
    {
        NotAvailable,
        DirectSync,
        SmartSync
    }

    public enum SyncMode
    {
        Ask,
        Auto,
        Manual
    }

    public enum SmartSyncDateType
    {
        Day,
        Month,
        Year
    }

    public enum SystemMode
    {
        MassStorage,
        Modem,
        None
    }
}
