/*
 * Keeps first-registration days for serials and for per-group computer ids, plus a last-seen day
 * stored as "LCD", all through SerialPortWrapper keyed by ProductId. Every day value counts whole
 * UTC days since DateTime.MinValue, and 0 means nothing is stored. The constructor advances LCD,
 * and IsClockValid reports whether today has fallen behind it. SetFirstRegisterDates seeds missing
 * dates locally; UpdateFromServer pulls earlier dates and the server time into the same entries.
 * CheckExpiration adds an offset to those first days and checks whether the latest resulting
 * expiration has passed. Group serials map to GUID computer ids stored under "CID-", which are
 * created on first use.
 */
using System;
using System.Collections.Generic;
using Quasato.WebServices.LicensesServer;
using App.Configuration;
using App.Obex;
using App.Obex2;

using System.Net.NetworkInformation;
using SerialNumber2 = App.Configuration.MachineLicense.SerialNumber2;

namespace ConnectionModel
{
    public class FirstRegisterDateManager : LicenseClientBase
    {
        /// <summary>
        /// When false, UpdateFromServer returns at once. No other method reads this flag.
        /// </summary>
        bool onlineCheck;

        public FirstRegisterDateManager(string serverUrl, int productId, System.Version version, bool onlineCheck, string key, string iv)
            : base(serverUrl, productId, version, key, iv, "RegisterDatesCacheManager")
        {
            if (this.Logger != null)
            {
                this.Logger.Warning("Online Check :" + onlineCheck);
            }

            // Stored before the LCD update. Each construction moves LCD forward to today when
            // today is later or nothing is stored yet.
            this.onlineCheck = onlineCheck;

            // Update last client days
            UpdateLastCurrentDay();
        }

        //Global validity method - do not call home
        public bool IsClockValid()
        {
            // result is true when the clock is behind; the method returns its negation.
            bool result = false;

            int daysLastCurrentDaySaved = SerialPortWrapper.ReadIntValue(this.ProductId, "LCD", 0);
            // Truncation drops the time of day: a moment 1.5 days after DateTime.MinValue gives 1.
            int daysToday = Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime() - DateTime.MinValue).TotalDays));

            if (this.Logger != null)
            {
                this.Logger.Warning("daysLastCurrentDaySaved: " + daysLastCurrentDaySaved);
                this.Logger.Warning("daysToday: " + daysToday);
            }

            // A day earlier than LCD means the clock was set back. The same day changes nothing,
            // and a later day moves LCD forward so the check keeps up with real time.
            if (daysToday < daysLastCurrentDaySaved)
            {
                result = true; //user changed date
            }
            else if (daysToday > daysLastCurrentDaySaved)
            {
                // Update last client days
                UpdateLastCurrentDay();
            }

            return !result;
        }

        //Offline call
        public void SetFirstRegisterDates(SerialNumber2[] serials)
        {
            // Writes today's day only where the stored value is 0, so an existing first date is
            // never overwritten. Serial classes other than Single and Group are skipped.
            int daysRegistered;
            string uniqueId;
            int daysRegisteredUniqueId;
            foreach (SerialNumber2 oSerial in serials)
            {
                if (oSerial.Class == SerialNumber2.SerialClass.Single)
                {
                    daysRegistered = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + oSerial.Value, 0);
                    if (daysRegistered == 0)
                    {
                        // The first entry in the array is used as the log message, so each
                        // serial's value and the day written are logged.
                        if (this.Logger != null) this.Logger.WarningFormat("Set first register date for serial {0} : {1}", new object[] { oSerial.Value, Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays)) });
                        SerialPortWrapper.CheckNumericValue(this.ProductId, "FRD-" + oSerial.Value, Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays)));
                    }
                }
                else if (oSerial.Class == SerialNumber2.SerialClass.Group)
                {
                    // This call also creates and stores a computer id for a group serial that has
                    // none yet.
                    uniqueId = this.GetOrCreateComputerId(oSerial.Value);
                    daysRegisteredUniqueId = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + uniqueId, 0);
                    if (!String.IsNullOrEmpty(uniqueId) && daysRegisteredUniqueId == 0)
                    {
                        if (this.Logger != null) this.Logger.WarningFormat("Set first register date for Computer Id {0} : {1}", new object[] { uniqueId, Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays)) });
                        SerialPortWrapper.CheckNumericValue(this.ProductId, "FRD-" + uniqueId, Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays)));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every serial has expired. A non-positive daysOffset returns false at
        /// once without looking at the serials.
        /// </summary>
        public bool CheckExpiration(SerialNumber2[] serials, int daysOffset)
        {
            if (daysOffset <= 0)
            {
                if (this.Logger != null) this.Logger.Warning("Feature Expired");
                return false;
            }

            // Starting at MinValue means an empty array, or one whose entries are all skipped,
            // returns true.
            DateTime globalExpirationDate = DateTime.MinValue;            

            foreach (SerialNumber2 oSerial in serials)
            {
                DateTime expirationDate;

                // These time-limited classes carry their own end date. Its UTC date counts
                // directly, and daysOffset is not applied.
                if (oSerial.Class == SerialNumber2.SerialClass.Date
                    || oSerial.Class == SerialNumber2.SerialClass.RelativeDate
                    || oSerial.Class == SerialNumber2.SerialClass.Time)
                {
                    if (this.Logger != null) this.Logger.WarningFormat("Temporary serial ({0}) end date in UTC: {1}", new object[] { oSerial.Value, oSerial.EndDate.ToUniversalTime().Date });

                    if (globalExpirationDate < oSerial.EndDate.ToUniversalTime().Date)
                        globalExpirationDate = oSerial.EndDate.ToUniversalTime().Date;
                }
                else if (oSerial.Class == SerialNumber2.SerialClass.Group)
                {
                    string uniqueId = GetOrCreateComputerId(oSerial.Value);
                    if (!String.IsNullOrEmpty(uniqueId))
                    {
                        int todayDays = Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays));
                        // With no stored date, today is used as the default, so such an id expires
                        // daysOffset days from today.
                        int firstRegisteredDays = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + uniqueId, todayDays);
                        // A first day later than today is logged and skipped, so it adds nothing
                        // to the global expiration.
                        if (firstRegisteredDays > todayDays)
                        {
                            //error - this customer could not have his computer id installed on the future!
                            if (this.Logger != null) this.Logger.ErrorFormat("UniqueId ({0}) installed in future. firstRegisteredDays: {1} - todayDays: {2}", new object[] { uniqueId, firstRegisteredDays, todayDays });
                        }
                        else
                        {
                            // Worked case: first day 100 with an offset of 30 gives MinValue plus
                            // 130 days. That counts as expired once today's day number reaches
                            // 131.
                            expirationDate = DateTime.MinValue.AddDays(firstRegisteredDays + daysOffset);

                            if (this.Logger != null) this.Logger.WarningFormat("Expiration date for UniqueId {0}: {1}", new object[] { uniqueId, expirationDate });

                            if (globalExpirationDate < expirationDate)
                                globalExpirationDate = expirationDate;
                        }
                    }
                }
                else
                {
                    // Every other class, Single included, is looked up by the serial value itself
                    // under "FRD-".
                    int todayDays = Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime().Date - DateTime.MinValue).TotalDays));
                    int firstRegisteredDays = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + oSerial.Value, todayDays);
                    if (firstRegisteredDays > todayDays)
                    {
                        //error - this customer could not have his serial installed on the future!
                        if (this.Logger != null) this.Logger.ErrorFormat("Serial ({0}) installed in future. firstRegisteredDays: {1} - todayDays: {2}", new object[] { oSerial.Value, firstRegisteredDays, todayDays });
                    }
                    else
                    {
                        expirationDate = DateTime.MinValue.AddDays(firstRegisteredDays + daysOffset);

                        if (this.Logger != null) this.Logger.WarningFormat("Expiration date for Serial {0}: {1}", new object[] { oSerial.Value, expirationDate });

                        if (globalExpirationDate < expirationDate)
                            globalExpirationDate = expirationDate;
                    }
                }
            }

            if (this.Logger != null) this.Logger.WarningFormat("Global expiration date: {0}", new object[] { globalExpirationDate });

            // The latest expiration decides, so any one serial still in date keeps the result
            // false. The comparison uses dates only, so the expiration day itself still counts as
            // valid.
            return (globalExpirationDate < DateTime.Now.ToUniversalTime().Date);
        }

        /// <summary>
        /// Passes false, which checks both standard serials and computer ids against the server and
        /// can update both. It still requires onlineCheck and a network.
        /// </summary>
        public void RegisterSerialsOffline(SerialNumber2[] serials)
        {
            UpdateFromServer(serials, false);
        }

        /// <summary>
        /// Passes true, which skips standard serials entirely and leaves the computer-id dates
        /// uncached.
        /// </summary>
        public void RegisterSerialsOnline(SerialNumber2[] serials)
        {
            UpdateFromServer(serials, true);
        }

        /// <summary>
        /// Exceptions from the server are caught inside, so a caller only sees the effect on stored
        /// values. Without onlineCheck or a network, nothing is stored.
        /// </summary>
        protected void UpdateFromServer(SerialNumber2[] serials, bool registerUniqueIdOnly)
        {
            if (!this.onlineCheck)
            {
                if (this.Logger != null) this.Logger.Warning("Online check is disabled. No Online Update possible");
                return;
            }

            //Verifica si hay red disponible
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                this.Logger.Error("No available network for updating first register date.");
                return;
            }

            //get list of serials and unique ids
            List<string> standardSerialsToCheck = new List<string>();
            List<string> groupSerailsToCheck = new List<string>();
            // Only Single and Group serials are collected; other classes take no part in server
            // updates.
            foreach (SerialNumber2 oSerial in serials)
            {
                if (oSerial.Class == SerialNumber2.SerialClass.Single)
                    standardSerialsToCheck.Add(oSerial.Value);

                if (oSerial.Class == SerialNumber2.SerialClass.Group)
                    groupSerailsToCheck.Add(oSerial.Value);

            }
            try
            {
                Quasato.WebServices.LicensesServer.FirstRegisterDate[] systemDates;

                // All standard serials are sent in one batch. When registerUniqueIdOnly is true,
                // or there are no such serials, the else branch only logs.
                if (!registerUniqueIdOnly && standardSerialsToCheck.Count > 0)
                {
                    systemDates = Server.GetFirstRegisterDate(standardSerialsToCheck.ToArray());
                    if (systemDates != null && systemDates.Length > 0)
                    {
                        foreach (Quasato.WebServices.LicensesServer.FirstRegisterDate systemDate in systemDates)
                        {
                            int daysCached = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + systemDate.LicenseKey, 0);
                            DateTime dateCached = DateTime.MinValue.AddDays(daysCached);

                            if (this.Logger != null)
                            {
                                this.Logger.WarningFormat("onlineRegisteredDate for serial {0} : {1}", new object[] { systemDate.LicenseKey, systemDate.RegisterDate });
                                this.Logger.WarningFormat("cachedRegisteredDate for serial {0} : {1}", new object[] { systemDate.LicenseKey, dateCached });
                            }
                            // Stored dates only move earlier. The server date is written when it
                            // is earlier than the cached one or when nothing is cached, and a
                            // later server date leaves the local value in place.
                            if (systemDate.RegisterDate < dateCached || daysCached == 0)
                            {
                                if (this.Logger != null) this.Logger.WarningFormat("updating cachedRegisteredDate for serial {0} with {1}", new object[] { systemDate.LicenseKey, systemDate.RegisterDate });

                                // Only the date part of the server value is stored, as a whole day
                                // number.
                                SerialPortWrapper.CheckNumericValue(this.ProductId, "FRD-" + systemDate.LicenseKey, Convert.ToInt32(Math.Truncate((systemDate.RegisterDate.Date - DateTime.MinValue).TotalDays)));
                            }
                        }
                    }
                }
                else
                {
                    this.Logger.Warning("No serial to test");
                }

                foreach (string sSerial in groupSerailsToCheck)
                {
                    string uniqueId = GetOrCreateComputerId(sSerial);
                    if (!String.IsNullOrEmpty(uniqueId))
                    {
                        // The server is asked about every group computer id, but the returned date
                        // is used only when registerUniqueIdOnly is false.
                        DateTime RegisterDate = Server.GetUniqueIdFirstRegisterDate(uniqueId);

                        //check registered date for unique id
                        if (!registerUniqueIdOnly)
                        {
                            int daysCached = SerialPortWrapper.ReadIntValue(this.ProductId, "FRD-" + uniqueId, 0);
                            DateTime dateCached = DateTime.MinValue.AddDays(daysCached);

                            if (this.Logger != null)
                            {
                                this.Logger.WarningFormat("onlineRegisteredDate for uniqueId {0}: {1}", new object[] { uniqueId, RegisterDate });
                                this.Logger.WarningFormat("cachedRegisteredDate for uniqueId {0}: {1}", new object[] { uniqueId, dateCached });
                            }
                            // Same rule as for standard serials: the earlier of the server and
                            // cached dates is kept.
                            if (RegisterDate < dateCached || daysCached == 0)
                            {
                                if (this.Logger != null) this.Logger.WarningFormat("updating cachedRegisteredDate for uniqueId {0} with {1}", new object[] { uniqueId, RegisterDate });

                                SerialPortWrapper.CheckNumericValue(this.ProductId, "FRD-" + uniqueId, Convert.ToInt32(Math.Truncate((RegisterDate.Date - DateTime.MinValue).TotalDays)));
                            }
                        }
                    }
                }

                // Server time runs after the serial checks, so an exception in those checks leaves
                // LCD unchanged.
                DateTime serverTime = Server.GetTime();

                // MinValue and MaxValue are treated as no answer, and LCD is then left alone.
                if (serverTime != DateTime.MinValue && serverTime != DateTime.MaxValue)
                {
                    // Update last client days
                    if (this.Logger != null) this.Logger.WarningFormat("Updating Last Current Day with UTC Server time: {0}", new object[] { serverTime });
                    int days = Convert.ToInt32(Math.Truncate((serverTime - DateTime.MinValue).TotalDays));
                    // Unlike UpdateLastCurrentDay, this write can move LCD backwards, to the
                    // server's day taken as given.
                    SerialPortWrapper.CheckNumericValue(this.ProductId, "LCD", days);
                }
            }
            catch (System.Exception exception)
            {
                // A failure partway through ends the update, but the entries already written stay
                // in place.
                if (this.Logger != null) this.Logger.ErrorFormat("Exception: {0}", new object[] { exception });
            }
        }

        /// <summary>
        /// Writes LCD only when today is later or nothing is stored, so LCD never moves back
        /// through this method.
        /// </summary>
        protected void UpdateLastCurrentDay()
        {
            int daysLastCurrentDaySaved = SerialPortWrapper.ReadIntValue(this.ProductId, "LCD", 0);
            int daysToday = Convert.ToInt32(Math.Truncate((DateTime.Now.ToUniversalTime() - DateTime.MinValue).TotalDays));

            if (this.Logger != null)
            {
                this.Logger.WarningFormat("daysLastCurrentDaySaved: {0}", new object[] { daysLastCurrentDaySaved });
                this.Logger.WarningFormat("daysToday: {0}", new object[] { daysToday });
            }

            if (daysToday > daysLastCurrentDaySaved || daysLastCurrentDaySaved == 0)
            {
                if (this.Logger != null) this.Logger.WarningFormat("Writing new Last Current Day Value: {0}", new object[] { daysToday });

                SerialPortWrapper.CheckNumericValue(this.ProductId, "LCD", daysToday);
            }
        }

        /// <summary>
        /// Each group serial gets one GUID, stored under "CID-" plus the serial. Later calls return
        /// the same value, which keeps the "FRD-" entries keyed by it stable.
        /// </summary>
        protected string GetOrCreateComputerId(string serial)
        {
            string uniqueId = SerialPortWrapper.ReadStringValue(this.ProductId, "CID-" + serial, "");
            if (String.IsNullOrEmpty(uniqueId))
            {
                uniqueId = Guid.NewGuid().ToString();
                SerialPortWrapper.CheckStringValue(this.ProductId, "CID-" + serial, uniqueId);
            }

            return uniqueId;
        }
    }
}
