/*
 * Caches replies to AT commands in the inherited named-value store and ties them to the identity
 * of the device that produced them, held as four values: manufacturer, model, serial number and
 * revision. Each store call stamps the cached identity from the current device identity when no
 * cached identity is set yet. IsCached reports a hit only while the cached and current identities
 * match. SetDeviceInfo sets the current identity and clears the store when only the revision has
 * changed, and LoadDeviceInfo reads a saved cached identity back from the store. Storing, identity
 * handling and hits are all switched off while ManageCommandsCache is false.
 */
using System.Diagnostics;

namespace App.Configuration
{
    public class AtCommandCache : NamedValueStore
    {

        #region Cache...
        /// <summary>
        /// Off by default. While false, StoreValue, StoreBytes and LoadDeviceInfo do nothing,
        /// SetDeviceInfo returns false, and IsCached returns false.
        /// </summary>
        protected bool commandsCacheEnabled = false;

        /// <summary>
        /// Identity of the device the stored replies came from; it is compared field by field with
        /// the current identity below.
        /// </summary>
        protected string CachedRevision = "";
        protected string CachedManufacturer = "";
        protected string CachedModel = "";
        protected string CachedSerialNumber = "";

        /// <summary>
        /// Identity of the currently connected device, set through the Device* properties or
        /// SetDeviceInfo.
        /// </summary>
        protected string Revision = "";
        protected string Manufacturer = "";
        protected string Model = "";
        protected string SerialNumber = "";

        /// <summary>
        /// Return value true if Command is in cache
        /// </summary>
        /// <param name="entryKey"></param>
        /// <returns>bool</returns>
        public bool IsCached(string entryKey)
        {
            // A hit needs three things: the cache switched on, all four cached identity fields
            // equal to the current ones under string.CompareTo, and the key present in the
            // entries. The outcome is traced and logged either way, including when the cache is
            // off.
            bool res = false;
            if (ManageCommandsCache)
            {
                if (CachedManufacturer.CompareTo(Manufacturer) == 0 && CachedModel.CompareTo(Model) == 0 && CachedSerialNumber.CompareTo(SerialNumber) == 0 && CachedRevision.CompareTo(Revision) == 0)
                    res = entries.Contains(entryKey);
            }
            if (res)
            {
                Trace.WriteLine(string.Format("Use AT command <{0}> in cache.", entryKey));
                App.Contacts2.Log.LogInfo(string.Format("Use AT command <{0}> in cache.", entryKey));
            }
            else
            {
                Trace.WriteLine(string.Format("AT command <{0}> not found.", entryKey));
                App.Contacts2.Log.LogInfo(string.Format("AT command <{0}> not found.", entryKey));
            }
            return res;

        }


        public void StoreValue(string iEntryName, string iValue)
        {
            if (ManageCommandsCache)
            {
                // The cached identity is stamped only while all four fields are empty, so the
                // first stored reply fixes which device the cache belongs to and later stores keep
                // it.
                if (string.IsNullOrEmpty(CachedManufacturer) && string.IsNullOrEmpty(CachedModel) && string.IsNullOrEmpty(CachedSerialNumber) && string.IsNullOrEmpty(CachedRevision))
                {
                    CachedManufacturer = Manufacturer;
                    CachedSerialNumber = SerialNumber;
                    CachedModel = Model;
                    CachedRevision = Revision;
                }
                SetText(iEntryName, iValue);
            }
        }



        public void StoreBytes(string iEntryName, byte[] iValue)
        {
            if (ManageCommandsCache)
            {
                // Same one-time identity stamping as StoreValue, here for binary replies.
                if (string.IsNullOrEmpty(CachedManufacturer) && string.IsNullOrEmpty(CachedModel) && string.IsNullOrEmpty(CachedSerialNumber) && string.IsNullOrEmpty(CachedRevision))
                {
                    CachedManufacturer = Manufacturer;
                    CachedSerialNumber = SerialNumber;
                    CachedModel = Model;
                    CachedRevision = Revision;
                }
                SetBytes(iEntryName, iValue);
            }
        }

        /// <summary>
        /// Return value true if Cache is ok, false if it has to be cleared
        /// </summary>
        /// <param name="deviceManufacturer"></param>
        /// <param name="deviceModel"></param>
        /// <param name="deviceSerialNumber"></param>
        /// <param name="deviceRevision"></param>
        /// <returns></returns>
        public bool SetDeviceInfo(string deviceManufacturer, string deviceModel, string deviceSerialNumber, string deviceRevision)
        {
            // Returns true in three cases, tried in this order. Otherwise it returns false and
            // changes nothing, as it also does while the cache is off or GetNames returns null.
            bool r = false;
            if (ManageCommandsCache)
            {
                System.Collections.ICollection c = GetNames();
                if (c != null)
                {
                    // Case one: an empty store with no cached or current identity yet, so the
                    // passed identity simply becomes the current one.
                    if (c.Count == 0 && string.IsNullOrEmpty(CachedManufacturer) && string.IsNullOrEmpty(CachedModel) && string.IsNullOrEmpty(CachedSerialNumber) && string.IsNullOrEmpty(CachedRevision) && string.IsNullOrEmpty(Manufacturer) && string.IsNullOrEmpty(Model) && string.IsNullOrEmpty(SerialNumber) && string.IsNullOrEmpty(Revision))
                    {
                        DeviceManufacturer = deviceManufacturer;
                        DeviceSerialNumber = deviceSerialNumber;
                        DeviceModel = deviceModel;
                        DeviceRevision = deviceRevision;
                        r = true;
                    }
                    else if (c.Count > 0 && CachedManufacturer.CompareTo(deviceManufacturer) == 0 && CachedModel.CompareTo(deviceModel) == 0 && CachedSerialNumber.CompareTo(deviceSerialNumber) == 0 && CachedRevision.CompareTo(deviceRevision) != 0)
                    {
                        // Case two: the store holds entries for the same manufacturer, model and
                        // serial number but another revision, so every entry is dropped and only
                        // the revision fields are updated. For example, cached ("A","M","S","1")
                        // and a call with ("A","M","S","2") clears the store and leaves both
                        // revisions at "2".
                        base.Clear();
                        Trace.WriteLine("AT Commands cache cleared.");
                        App.Contacts2.Log.LogInfo("AT Commands cache cleared.");
                        CachedRevision = deviceRevision;
                        DeviceRevision = deviceRevision;
                        r = true;
                    } else if (string.IsNullOrEmpty(DeviceManufacturer) && string.IsNullOrEmpty(DeviceModel) && string.IsNullOrEmpty(DeviceSerialNumber) && string.IsNullOrEmpty(DeviceRevision))
                    {
                        // Case three: no current identity is set yet. A store with entries and a
                        // matching revision ends here on its first call. A store stamped for
                        // another device keeps its entries, and IsCached will then miss for it.
                        DeviceManufacturer = deviceManufacturer;
                        DeviceSerialNumber = deviceSerialNumber;
                        DeviceModel = deviceModel;
                        DeviceRevision = deviceRevision;
                        r = true;
                    }
                }
            }
            return r;

        }


        public void LoadDeviceInfo()
        {
            if (ManageCommandsCache)
            {
                // Reads the cached identity back from four fixed entry names in the store;
                // whatever GetText returns for a missing name becomes the field value.
                CachedRevision = GetText("CacheRevision");
                CachedManufacturer = GetText("CacheManufacturer");
                CachedModel = GetText("CacheModel");
                CachedSerialNumber = GetText("CacheSerialNumber");
            }
        }


        public string GetCachedValue(string iEntryName)
        {
            // Reads the entry without checking the enable flag or the device identity; IsCached is
            // the call that checks both.
            string r = GetText(iEntryName);
            if (Diagnostic)
            {
                App.Contacts2.Log.LogInfo(string.Format("Cache reply is: <{0}>.", r));
            }
            return r;
        }
        public byte[] GetCachedBytes(string iEntryName)
        {
            byte[] r = GetBytes(iEntryName);
            if (Diagnostic)
            {
                string s;
                if (r != null)
                {
                    // Only for the diagnostic log, the bytes are shown as ASCII text and a missing
                    // entry as NULL; the returned array is the one GetBytes gave.
                    s = System.Text.Encoding.ASCII.GetString(r);
                }
                else
                {
                    s = "NULL";
                }
                App.Contacts2.Log.LogInfo(string.Format("Cache reply is: <{0}>.", s));
            }
            return r;
        }
        #endregion


        #region public controls

        /// <summary>
        /// AT Commands will be cached to for better performances
        /// </summary>
        public bool ManageCommandsCache
        {
            get
            {
                return commandsCacheEnabled;
            }
            set
            {
                commandsCacheEnabled = value;
            }
        }

        /// <summary>
        /// The Device* properties read and write the current-identity fields directly, without
        /// touching the cached identity or the store.
        /// </summary>
        public string DeviceManufacturer
        {
            get
            {
                return Manufacturer;
            }

            set
            {
                Manufacturer = value;
            }
        }

        public string DeviceModel
        {
            get
            {
                return Model;
            }

            set
            {
                Model = value;
            }
        }

        public string DeviceSerialNumber
        {
            get
            {
                return SerialNumber;
            }

            set
            {
                SerialNumber = value;
            }
        }

        public string DeviceRevision
        {
            get
            {
                return Revision;
            }

            set
            {
                Revision = value;
            }
        }

        protected bool diagnosticEnabled = false;
        /// <summary>
        /// Only controls the extra log line carrying the reply in GetCachedValue and
        /// GetCachedBytes.
        /// </summary>
        public bool Diagnostic
        {
            get
            {
                return diagnosticEnabled;
            }
            set
            {
                diagnosticEnabled = value;
            }
        }
        #endregion

        public AtCommandCache()
        {
        }
    }

}
