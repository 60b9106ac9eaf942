namespace p
{
    /// <summary>
    /// Whether the caller's number is shown to the called party (+CLIR), with the values of
    /// App.Ndis.NetworkSetting.
    /// </summary>
    public enum LineIdRestrictionValue
    {
        Unknown = -1,
        SubscriptionDefault = 0,
        Restricted = 1,
        Allowed = 2
    }
}
