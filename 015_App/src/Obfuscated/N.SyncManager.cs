namespace N
{
    /// <summary>
    /// Whether the product synchronizes the PIM data through SyncML.
    /// </summary>
    public class SyncManager
    {
        private static bool syncML;

        public static void C(bool iSyncML)
        {
            syncML = iSyncML;
        }

        public static bool UsesSyncML
        {
            get { return syncML; }
        }
    }
}
