namespace j
{
    /// <summary>
    /// Preferences of a phone, with the settings the engine stores for it under fixed keys.
    /// </summary>
    public class PhonePreferences : i.Preferences
    {
        public enum PreferenceKey
        {
            VolumeLevel
        }

        public void SetInteger(PreferenceKey iKey, int iValue)
        {
            SetValue(iKey.ToString(), iValue);
        }

        /// <summary>
        /// The stored value, or iDefault when none is stored.
        /// </summary>
        public void GetInteger(PreferenceKey iKey, out int oValue, int iDefault)
        {
            if (!TryGetValue(iKey.ToString(), out oValue))
            {
                oValue = iDefault;
            }
        }
    }
}
