namespace App.Contacts2
{
    /// <summary>
    /// How the phone chose its network: the mode of AT+COPS.
    /// </summary>
    public enum RegistrationMode
    {
        Automatic = 0,
        Manual = 1,
        Deregistered = 2,
        FormatOnly = 3,
        ManualThenAutomatic = 4
    }
}
