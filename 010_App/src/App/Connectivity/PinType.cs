namespace App.Connectivity
{
    /// <summary>
    /// Which SIM code: PIN (SC) or PIN2 (P2).
    /// </summary>
    public enum PinType
    {
        Pin,
        Pin2
    }
}
