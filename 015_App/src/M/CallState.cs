namespace M
{
    using System;

    /// <summary>
    /// State of a call, with the values of App.Contacts.CallState (Released is its Terminated);
    /// Accepted is a call the phone has put through, active or held: the calls that call hold
    /// (+CHLD=2) holds or switches to.
    /// </summary>
    [Flags]
    public enum CallState : uint
    {
        Active = (uint)App.Contacts.CallState.Active,
        Held = (uint)App.Contacts.CallState.Held,
        Dialing = (uint)App.Contacts.CallState.Dialing,
        Alerting = (uint)App.Contacts.CallState.Alerting,
        Incoming = (uint)App.Contacts.CallState.Incoming,
        Waiting = (uint)App.Contacts.CallState.Waiting,
        Released = (uint)App.Contacts.CallState.Terminated,
        Unknown = (uint)App.Contacts.CallState.Unknown,
        Accepted = Active | Held
    }
}
