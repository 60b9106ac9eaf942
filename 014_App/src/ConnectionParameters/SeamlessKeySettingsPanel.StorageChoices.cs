using System;
using App.Localization;
using App.Logging;
using App.Sims;

namespace ConnectionParameters
{
    public partial class SeamlessKeySettingsPanel
    {
        /// <summary>
        /// Texts in the user's language and the choices kept in the preferences; a choice the user
        /// changes is marked changed.
        /// </summary>
        private void SetText()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            checkBoxStorePrefs.Checked = UserPreferences.StorePrefsOnSeamlessKey;
            checkBoxStoreCache.Checked = UserPreferences.StoreCacheOnSeamlessKey;
            checkBoxRemoveHDCache.Checked = UserPreferences.RemoveCacheFromHardDisk;
            checkBoxStorePrefs.CheckedChanged += delegate { _storePrefsOnSeamlessKeyChanged = true; };
            checkBoxStoreCache.CheckedChanged += delegate { _storeCacheOnSeamlessKeyChanged = true; };
            checkBoxRemoveHDCache.CheckedChanged += delegate { _removeCacheFromHardDiskChanged = true; };
        }

        public bool StorePrefsOnSeamlessKey
        {
            get { return checkBoxStorePrefs.Checked; }
        }

        public bool StoreCacheOnSeamlessKey
        {
            get { return checkBoxStoreCache.Checked; }
        }

        public bool RemoveCacheFromHardDisk
        {
            get { return checkBoxRemoveHDCache.Checked; }
        }
    }
}
