namespace App.Configuration
{
    /// <summary>
    /// vCard version written: 2.1 (also the rules of vCalendar 1.0) or 3.0.
    /// </summary>
    public enum VCardVersion2
    {
        vCard21,
        vCard30
    }
}
