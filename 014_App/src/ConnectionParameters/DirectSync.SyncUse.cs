using System;
using App.Localization;
using App.Logging;
using App.Sims;
using JaldeVel;

namespace ConnectionParameters
{
    public partial class DirectSyncPanel
    {
        /// <summary>
        /// Texts in the user's language, and the kinds of synchronisation offered (direct or
        /// SmartSync), the one in the preferences selected.
        /// </summary>
        private void InitializeTexts()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            comboBoxPims.Items.Add(new SyncManagerEntry(PrefSyncUse.DirectSync, Localizer2.GetString("LB_DIRECTSYNC")));
            comboBoxPims.Items.Add(new SyncManagerEntry(PrefSyncUse.SmartSync, Localizer2.GetString("LB_SMARTSYNC")));
            foreach (SyncManagerEntry entry in comboBoxPims.Items)
            {
                if (entry.ManagerType == UserPreferences.SyncUse)
                {
                    comboBoxPims.SelectedItem = entry;
                }
            }
            m_isChanged = false;
        }

        /// <summary>
        /// The kind of synchronisation chosen; NotAvailable when none is.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public PrefSyncUse SelectedSyncUse
        {
            get
            {
                SyncManagerEntry entry = comboBoxPims.SelectedItem as SyncManagerEntry;
                return entry != null ? entry.ManagerType : PrefSyncUse.NotAvailable;
            }
        }

        private void comboBoxPims_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_isChanged = true;
        }
    }
}
