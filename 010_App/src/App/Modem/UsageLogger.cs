/*
 * Reports device identifiers to the license server through the base class's Server, but only those
 * whose cached record has gone stale. The constructor turns the configured usage strings into
 * kinds, and an empty result turns logging off. DoLog reads, for each identifier, a cached
 * version, hardware id and joined license keys through SerialPortWrapper under the "VER-", "HID-"
 * and "LKS-" prefixes. Identifiers whose cache differs from the current values are sent in one
 * batch. The cache is rewritten only after the server answers Success, so a failed call sends the
 * same identifiers again next time.
 */
using System;
using System.Collections.Generic;

using Quasato.WebServices.LicensesServer;
using App.Obex;
using App.Obex2;

namespace App.Modem
{
    public class UsageLogger : LicenseClientBase
    {
        public enum UsageKind
        {
            IMEI, // The device is using an IMEI
            IMSI, // The device is using an IMSI
        }

        /// <summary>
        /// Parsed kinds. Only the count matters to DoLog: when it is zero, every call is treated as
        /// having nothing to log.
        /// </summary>
        private List<UsageKind> usages = new List<UsageKind>();

        public UsageLogger(string serverUrl, int productId, System.Version version, string[] usages, string key, string iv) :
            base(serverUrl, productId, version, key, iv, "UsagesLogger")
        {
            if (this.Logger != null)
                foreach (string usage in usages)
                    this.Logger.Warning("Usage :" + usage);

            // Strings matching neither name are dropped without notice, and repeated names add
            // repeated entries.
            foreach (string usage in usages)
            {
                // The comparison ignores case, so "imei" and "Imei" both select IMEI.
                if (String.Compare(usage, "IMEI", true) == 0)
                {
                    this.usages.Add(UsageKind.IMEI);
                    continue;
                }

                if (String.Compare(usage, "IMSI", true) == 0)
                {
                    this.usages.Add(UsageKind.IMSI);
                    continue;
                }
            }
        }

        /// <summary>
        /// Each get returns a new array, so callers cannot change the parsed list through it.
        /// </summary>
        public UsageKind[] Usages
        {
            get { return this.usages.ToArray(); }
        }

        /// <summary>
        /// With no license keys the joined key string is empty, and it is compared against the
        /// cached "LKS-" value in that form.
        /// </summary>
        public void LogUsage(UsageKind usage, string[] identifiers)
        {
            LogUsageWithKeys(usage, identifiers, null);
        }

        public void LogUsageWithKeys(UsageKind usage, string[] identifiers, string[] licenseKeys)
        {
            // A failure is only reported to the logger; the caller gets no result.
            if (!DoLog(usage, identifiers, licenseKeys))
                if (this.Logger != null) this.Logger.Error("Error on DoLog");
        }

        /// <summary>
        /// Returns true when there is nothing to do or the server was called, whatever the server
        /// answered. Returns false only when Server is null or an exception is caught. The usage
        /// argument is not checked against the configured kinds; only whether any kind was
        /// configured is checked.
        /// </summary>
        protected bool DoLog(UsageKind usage, string[] identifiers, string[] licenseKeys)
        {
            //Return true if nothing to log or off
            if (identifiers.Length == 0 || usages.Count == 0)
            {
                return true;
            }

            if (this.Server == null)
            {
                return false;
            }

            // Every key gets a trailing ';', so {"A","B"} joins to "A;B;". This is the exact form
            // later stored under "LKS-".
            string licenseKeysStrJoined = "";
            if (licenseKeys != null && licenseKeys.Length > 0)
            {
                foreach (string licenseKey in licenseKeys)
                    licenseKeysStrJoined += licenseKey + ";";
            }

            try
            {
                List<string> idToLog = new List<string>();

                // The hardware id is read once, so the same value is compared and then stored for
                // every identifier.
                string cachedUniqueId = this.CachedHardwareId;

                foreach (string id in identifiers)
                {
                    string cachedVersion = SerialPortWrapper.ReadStringValue(this.ProductId, "VER-" + id, "");
                    string cachedHardwareId = SerialPortWrapper.ReadStringValue(this.ProductId, "HID-" + id, "");
                    string cachedLicenseKeys = SerialPortWrapper.ReadStringValue(this.ProductId, "LKS-" + id, "");

                    // A missing cached version is read as 0.0.0.0. That mismatches any current
                    // version whose major, minor or build is nonzero, so a first-seen identifier
                    // is always logged.
                    System.Version cachedVersionTyped = new System.Version(cachedVersion.Length != 0 ? cachedVersion : "0.0.0.0");

                    if (cachedVersionTyped.Major != this.Version.Major
                        || cachedVersionTyped.Minor != this.Version.Minor
                        || cachedVersionTyped.Build != this.Version.Build
                        || String.Compare(cachedHardwareId, cachedUniqueId, true) != 0
                        || String.Compare(cachedLicenseKeys, licenseKeysStrJoined, true) != 0)
                    {
                        //cached values differs from global one
                        idToLog.Add(id);
                    }
                }

                if (this.Logger != null)
                {
                    foreach (string id in idToLog)
                    {
                        this.Logger.Warning("Logging usage: " + id);
                    }
                }

                if (idToLog.Count > 0)
                {
                    // All stale identifiers go in one call. The raw licenseKeys array is sent, not
                    // the joined string.
                    Quasato.WebServices.LicensesServer.Client.ErrorCodesEnum transactionResult = Server.LogUsagesWithLicenseKeys((int)usage, this.ProductId, cachedUniqueId, idToLog.ToArray(), this.Version.ToString(), licenseKeys);
                    if (transactionResult == Quasato.WebServices.LicensesServer.Client.ErrorCodesEnum.Success)
                    {
                        // Writing the cache only after Success lets failed or rejected identifiers
                        // be retried on the next call.
                        foreach (string id in idToLog)
                        {
                            SerialPortWrapper.CheckStringValue(this.ProductId, "VER-" + id, this.Version.ToString());
                            SerialPortWrapper.CheckStringValue(this.ProductId, "HID-" + id, cachedUniqueId);
                            SerialPortWrapper.CheckStringValue(this.ProductId, "LKS-" + id, licenseKeysStrJoined);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (this.Logger != null) this.Logger.Error("DoLog failure. Exception :" + e);
                return false;
            }
            return true;
        }
    }
}
