namespace CellBroadcast
{
    /// <summary>
    /// A TAPI line as the device monitor lists it: its name, ids, provider, top rate and the COM
    /// port it is attached to (0 until found).
    /// </summary>
    public class LineDevice
    {
        public string LineName;
        public uint PermanentLineId;
        public string ProviderInfo;
        public int MaxRate;
        public string DevSpecificField;
        public int PortNumber;
    }
}
