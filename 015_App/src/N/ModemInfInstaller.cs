namespace N
{
    using ConnectionModel;
    using App.Contacts.Phone;

    /// <summary>
    /// The TAPI manager of the engine (010's TapiManager2): the modem description file (.inf) and
    /// the Windows 9x install path its modems are installed from, and the TAPI lines of the
    /// modems, which the phones' modems (ModemDevice) attach to.
    /// </summary>
    public class ModemInfInstaller : TapiManager2
    {
        /// <summary>
        /// Sets the modem description file of the product.
        /// </summary>
        public static void SetInfPath(string iInfPath)
        {
            ModemInfPath = iInfPath;
            k.Logger.Log("ModemInfInstaller: modem description {0}", iInfPath);
        }

        /// <summary>
        /// Sets the Windows 9x install path of the modems; empty for none.
        /// </summary>
        public static void SetWin9xInstallPath(string iPath)
        {
            Modem9xInstPath = iPath;
        }

        /// <summary>
        /// Starts following the TAPI lines of the modems (TapiManager2's Initialize starts the
        /// detection), for the modems of the phones.
        /// </summary>
        public void StartDetection()
        {
            ModemDevice.TapiManager = this;
            Initialize();
        }

        protected override void ReleaseResources(bool disposing)
        {
            if (disposing && ModemDevice.TapiManager == this)
            {
                ModemDevice.TapiManager = null;
            }
            base.ReleaseResources(disposing);
        }
    }
}
