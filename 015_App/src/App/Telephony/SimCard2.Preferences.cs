namespace App.Telephony
{
    using System.IO;

    internal partial class SimCard2
    {
        /// <summary>
        /// Reads what IsReady wrote in the SIM's cache folder, so that a SIM seen before keeps its
        /// abilities while its phone is away.
        /// </summary>
        protected void LoadPreferences()
        {
            string file = Path.Combine(this.SimCacheFolder, SimInfoFileName);
            if (!File.Exists(file))
            {
                return;
            }
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                if (!this.simPrefs.Load(stream))
                {
                    return;
                }
            }
            this.simPrefs.TryGetValue("HasSimContacts", out this.hasSimContacts);
            this.simPrefs.TryGetValue("HasMMSimContacts", out this.hasMMSimContacts);
            this.simPrefs.TryGetValue("HasSimVCards", out this.hasSimVCards);
        }
    }
}
