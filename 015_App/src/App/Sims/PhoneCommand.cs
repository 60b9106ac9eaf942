/*
 * Enumerates phone commands, from call control such as Dial and HangUp to settings and call
 * forwarding.
 */
namespace App.Sims
{
    public enum PhoneCommand
    {
        Dial,
        Answer,
        HangUp,
        Conference,
        Hold,
        Activate,
        Dmtf,
        Mute,
        SetVolume,
        HandFree,
        InitParameters,
        InitSounds,
        UpdateCallSettings,
        SetCallForwarding,
        GetCallForwarding
    }
}
