namespace N
{
    /// <summary>
    /// Whether the product synchronizes the PIM data through SyncML: the switch of 010's SyncML
    /// driver (SyncMlDriver.Supported), which turns itself off when the SyncML component
    /// ("WPII-smlM-Component") does not load.
    /// </summary>
    public class SyncManager
    {
        public static void SetSyncMLSupported(bool iSyncML)
        {
            App.Device.SyncMlDriver.Supported = iSyncML;
        }
    }
}
