namespace App.Ndis
{
    /// <summary>
    /// Calling line identification restriction (the n of AT+CLIR): the subscription's default,
    /// the number hidden, or the number shown.
    /// </summary>
    public enum NetworkSetting
    {
        Unknown = -1,
        SubscriptionDefault = 0,
        Restricted = 1,
        Allowed = 2
    }
}
