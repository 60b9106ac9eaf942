/*
 * Keeps the SmartConnect data set's tables in step with one another: which connection profiles sit
 * in which pools, which profiles are kept out of the Internet pool, and the per-device strategy
 * rows. The public methods first check isInitialized, then read or edit DataTable rows through
 * Select filter expressions. Edits are committed with AcceptChanges, and when an exception is
 * caught the pending changes are undone with RejectChanges. AddProfileForDeviceId resolves a
 * device row and hands it to AddProfileToStrategy, which writes strategy rows and then places the
 * profile in pools, reading GetProfilesFromPools to choose an Order. OnConnectionManagerEvent
 * forwards connection events and moves the shared connectionState, dataConnectionRequested and
 * activeStrategy state between retrying through LaunchDataConnection and ending with a Terminated
 * event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Timers;

using ActiveSync;
using App.Connectivity;
using App.Contacts.Simulator;
using App.Hotspots;
using App.Obex;
using App.Phonebook;
using App.Storage;
using AutoClickHazardousDevice;
using CountedFields;
using DriveSwitching;
using SmartConnect;
using Quasato.Connection;
using ConnectionState = Quasato.Connection.ConnectionState;

namespace Quasato.SmartConnect {
    /// <summary>
    /// Implements SmartConnect manager.
    /// </summary>
    public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>
    {
        #region PUBLIC Methods
        /// <summary>
        /// Get all the pools containing a connection profile.
        /// </summary>
        /// <param name="profileName">The profile name.</param>
        /// <returns>List of pools in specified priority.</returns>
        public IList<ControlFile> GetPoolsFromProfile(string profileName)
        {
            // Before initialization the result is null, the same value returned when no pool holds
            // the profile, so callers cannot tell the two cases apart.
            if (isInitialized == false) {
                if (logger != null)
                    logger.Debug("GetPoolsFromProfile (1): Not initialized.");
                return null;
            }

            // A null or empty name is rejected here, so GetPoolsFromProfile2 is only ever reached
            // from this overload with a real name.
            if (String.IsNullOrEmpty(profileName)){
                if (logger != null)
                    logger.Debug("GetPoolsFromProfile (1): Wrong parameters.");
                return null;
            }

            // The second argument is passed as null; the pool lookup itself is done by
            // GetPoolsFromProfile2.
            return GetPoolsFromProfile2(profileName, null);
        } // GetPoolsFromProfile (1)

        /// <summary>
        /// Get all the connection profiles conained in a pool.
        /// </summary>
        /// <param name="poolId">The pool id.</param>
        /// <returns>List of profiles in specified priority.</returns>
        public IList<ProfileSummary> GetProfilesFromPools(int poolId)
        {
            // Entry tracing is written at Info level, but only when the logger's severity is
            // Debug, so nothing is logged at normal severities.
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.Info("GetProfilesFromPools.");

            if (isInitialized == false) {
                if (logger != null)
                    logger.Debug("GetProfilesFromPools: Not initialized.");
                return null;
            }

            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.InfoFormat("GetProfilesFromPools: {0}.", new object[] { poolId });

            try {
                // The sort string orders rows by Priority first and Order second, both ascending.
                // For example, rows (Priority 2, Order 0), (1, 5) and (1, 2) come back as (1, 2),
                // (1, 5), (2, 0). AddProfileToStrategy depends on this order when it scans for an
                // insertion point.
                SmartConnectDataSet.ProfilesPoolsRow[] foundRows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(String.Format("PoolId = '{0}'", poolId), "Priority,Order");
                // An empty match gives null, not an empty list, so callers must test for null
                // before reading Count.
                if (foundRows == null || foundRows.Length == 0)
                    return null;
                IList<ProfileSummary> LPR = new List<ProfileSummary> ();
                foreach (SmartConnectDataSet.ProfilesPoolsRow Row in foundRows)
                    LPR.Add(new ProfileSummary(Row.ProfileId, Row.Priority, Row.Order, Row.ProfileName, Row.Bssid));
                if (LPR.Count == 0)
                    return null;
                return LPR;
            } catch (Exception ex) {
                // Any exception in the query or the conversion is only logged. The method then
                // falls through to the final return null, just as it does for a pool with no
                // profiles.
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);

            }

            return null;
        } // GetProfilesFromPools

        /// <summary>
        /// Remove a connection profile from a pool.
        /// </summary>
        /// <param name="profile">The connection profile.</param>
        /// <param name="poolId">The pool id.</param>
        public void RemoveProfileFromPool(ProfileSummary profile, Int32 poolId)
        {
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.Info("RemoveProfileFromPool.");

            if (isInitialized == false) {
                if (logger != null)
                    logger.Debug("RemoveProfileFromPool: Not initialized.");
                return;
            }

            if (profile == null) {
                if (logger != null)
                    logger.Debug("RemoveProfileFromPool: Wrong parameters.");
                return;
            }

            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.InfoFormat("RemoveProfileFromPool: {0}/{1}.", new object[] { profile.ProfileName, poolId });

            SmartConnectDataSet.ProfilesPoolsRow[] foundRows;

            try {
                // The profile name is escaped with EscapeFilterValue before it goes into the
                // filter, so a quote inside the name cannot end the string literal early. The pool
                // id is a number and is inserted as it is.
                foundRows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(String.Format("ProfileName = '{0}' AND PoolId = '{1}'", EscapeFilterValue(profile.ProfileName), poolId));
                if (foundRows == null || foundRows.Length == 0) {

                    if (logger != null)
                        logger.Debug("RemoveProfileFromPool: record not found.");
                    return;
                }

                // Only the first matching row is deleted. Any further rows with the same name and
                // pool stay in the table.
                foundRows[0].Delete();
                // Committing the table turns the Deleted row state into a real removal, so later
                // Select calls on ProfilesPools no longer see the row.
                dataSet.ProfilesPools.AcceptChanges();
            } catch (Exception ex) {
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);
                // RejectChanges is called on the whole data set, so it also drops uncommitted
                // edits in tables other than ProfilesPools.
                dataSet.RejectChanges();
            }
        } // RemoveProfileFromPool

        /// <summary>
        /// Reset list of profiles excluded from using internet.
        /// </summary>
        public void ResetExcludedProfilesFromInternet()
        {
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.Info("ResetExcludedProfilesFromInternet.");

            if (isInitialized == false) {
                if (logger != null)
                    logger.Debug("ResetExcludedProfilesFromInternet: Not initialized.");
                return;
            }

            try {
                // Clear removes every exclusion row, and AcceptChanges commits the emptied table.
                // After this, IsExcludedFromInternet checks made while building strategies start
                // from an empty list.
                dataSet.ExcludedProfilesFromInternetPool.Clear();
                dataSet.ExcludedProfilesFromInternetPool.AcceptChanges();
            } catch (Exception ex) {
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);
                dataSet.RejectChanges();
            }
        } // ResetExcludedProfilesFromInternet

        /// <summary>
        /// Disable profile from using internet.
        /// </summary>
        /// <param name="profile">Connection profile to update.</param>
        public void ExcludeProfilesFromInternet(ProfilesToUpdate profile)
        {
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.Info("ExcludeProfilesFromInternet.");

            if (isInitialized == false) {
                if (logger != null)
                    logger.Debug("ExcludeProfilesFromInternet: Not initialized.");
                return;
            }

            if (profile == null) {
                if (logger != null)
                    logger.Debug("ExcludeProfilesFromInternet: Wrong parameters.");
                return;
            }

            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.InfoFormat("ExcludeProfilesFromInternet: {0}.", new object[] { profile.Profile.Name });

            SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow Row;
            try {

                // The new row stays detached from the table until
                // AddExcludedProfilesFromInternetPoolRow is called. An exception before that point
                // leaves the table unchanged.
                Row = dataSet.ExcludedProfilesFromInternetPool.NewExcludedProfilesFromInternetPoolRow();

                // Every exclusion row is written with PoolId 0, whatever the profile type.
                Row.PoolId = 0;
                Row.ProfileName = profile.Profile.Name;

                // Get bssid
                if (profile.Profile is ConnectionProfileWirelessLan) {
                    // Only wireless LAN profiles carry a Bssid. A profile that matches none of the
                    // three tested types gets neither Bssid nor Priority assigned here.
                    Row.Bssid = ((ConnectionProfileWirelessLan) profile.Profile).Bssid;
                    Row.Priority = GetProfilesPriority(ProfileType.Wireless);
                } else if (profile.Profile is ConnectionProfileUmtsEdgeGprs) {
                    Row.Priority = GetProfilesPriority(ProfileType.UmtsEdgeGprs);
                } else if (profile.Profile is ConnectionProfileGsm) {
                    Row.Priority = GetProfilesPriority(ProfileType.Gsm);
                }

                // ProfileId is fixed at -1 and Order at Int32.MaxValue, so when sorted by Order
                // this row comes after any row with a smaller value.
                Row.ProfileId = -1;
                Row.Order = Int32.MaxValue;

                // Duplicates are not checked, so excluding the same profile twice adds two rows.
                dataSet.ExcludedProfilesFromInternetPool.AddExcludedProfilesFromInternetPoolRow(Row);
                dataSet.ExcludedProfilesFromInternetPool.AcceptChanges();
            } catch (Exception ex) {
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);
                dataSet.RejectChanges();
            }

            return;
        } // ExcludeProfilesFromInternet
        #endregion

        #region PRIVATE Methods
        /// <summary>
        /// Update Strategy according profile properties.
        /// </summary>
        /// <param name="name">The connection profile name.</param>
        /// <param name="book">The phone book.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="profileType">The profile type of this connection profile to import from.</param>
        /// <param name="pools">pools in wich to add the profile.</param>
        private void AddProfileForDeviceId (string name, string book, Int32 deviceId, ProfileType profileType, IList<ControlFile> pools)
        {
            // Get the device
            SmartConnectDataSet.DevicesRow2[] foundRows = (SmartConnectDataSet.DevicesRow2[]) dataSet.Devices.Select("deviceId = '" + deviceId.ToString() + "'");
            // An unknown device id aborts with a SmartConnectException whose message combines
            // catalog error 7 with the id. Nothing has been added to the data set at that point.
            if (foundRows == null || foundRows.Length == 0)
                throw new SmartConnectException(ErrorCatalog.GetErrorMessage(7L) + ": " + deviceId.ToString());

            // Only the first matching device is used. Hotspot type None and null SSID/BSSID are
            // passed, so for a wireless profile the copy step for other devices in
            // AddProfileToStrategy runs.
            AddProfileToStrategy (name, book, foundRows[0], profileType, HotspotType.None, pools, null, null);
        } // AddProfileForDeviceId

        /// <summary>
        /// Update Strategy according profile properties.
        /// </summary>
        /// <param name="name">The connection profile name.</param>
        /// <param name="book">The phone book.</param>
        /// <param name="device">The device.</param>
        /// <param name="profileType">The profile type of this connection profile to import from.</param>
        /// <param name="pools">pools in wich to add the profile.</param>
        private void AddProfileToStrategy (string name, string book, SmartConnectDataSet.DevicesRow2 device, ProfileType profileType, HotspotType wiFiProfileTypeId, IList<ControlFile> pools, string ssid, string bssid)
        {
            // This line is logged at Warning level on every call, whatever the logger's severity.
            if (logger != null)
                logger.Warning("UpgradeStrategy.");

            // The first strategy row is built for the given device. Its fields come from the
            // arguments and from the device row.
            SmartConnectDataSet.StrategyRow2 Row = dataSet.Strategy.NewStrategyRow();

            Row.DeviceId = device.DeviceId;
            Row.Name = name;
            Row.Book = book;
            // The transport priority comes from the first TransportsPriority row for the device's
            // transport type. If no row matches, indexing [0] throws, and because there is no try
            // block around it, the exception leaves this method before any row is added.
            Row.DeviceTransportPriority = ((SmartConnectDataSet.TransportsPriorityRow2[])dataSet.TransportsPriority.Select("TransportTypeId = '" + device.TransportTypeId + "'"))[0].Priority;
            Row.ProfileTypeId = (Int32) profileType;
            Row.Imsi = device.Imsi;
            Row.WirelessProfileTypeId = (Int32) wiFiProfileTypeId;
            Row.Ssid = ssid;
            Row.Bssid = bssid;

            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.InfoFormat(
                    "UpgradeStrategy: {0}: Add DeviceId:{1} Name:{2} - bssid:{3} - ProfileType:{4} - xport:{5} - WirelessProfileType:{6} - imsi:{7}.",
                    new object[] {
                        Row.Table.TableName,
                        Row.DeviceId,
                        Row.Name,
                        Row.Bssid == null ? "(null)" : Row.Bssid,
                        Row.ProfileTypeId,
                        Row.DeviceTransportPriority,
                        Row.WirelessProfileTypeId,
                        device.Imsi == null ? "(null)" : device.Imsi });

            // The strategy row is added but not yet committed. The final dataSet.AcceptChanges
            // commits it together with the pool edits.
            dataSet.Strategy.AddStrategyRow (Row);

            // We have to set this profile for other devices of the person if any
            if (profileType == ProfileType.Wireless && wiFiProfileTypeId == HotspotType.None) {
                // For a wireless profile without hotspot type, the other devices selected are
                // those whose WirelessDeviceTypeId is not 3 and whose serial number differs from
                // the source device.
                SmartConnectDataSet.DevicesRow2 [] devices = (SmartConnectDataSet.DevicesRow2[]) dataSet.Devices.Select (
                    String.Format ("WirelessDeviceTypeId <> '{0}' AND SerialNumber <> '{1}'",
                    3,
                    EscapeFilterValue(device.SerialNumber)));

                if (devices != null && devices.Length > 0) {
                    foreach (SmartConnectDataSet.DevicesRow2 DeviceRow in devices) {
                        // A device that already has a strategy row with this Bssid is skipped, so
                        // calling this method again for the same network does not duplicate rows
                        // on other devices.
                        SmartConnectDataSet.StrategyRow2[] foundStrategyRows = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(String.Format("deviceId = '{0}' AND Bssid = '{1}'", DeviceRow.DeviceId, EscapeFilterValue(bssid)));

                        // If not already done
                        if (foundStrategyRows != null && foundStrategyRows.Length == 0) {
                            // Row is reused here. After the loop it points to the last strategy
                            // row added, and that row, not the source device's row, is the one
                            // passed to GetPoolSettingsForStrategy and used for ProfileId and
                            // Priority in every pool entry below. For example, if the source
                            // device gets row A and two other devices get rows B and C, the pool
                            // entries use C.
                            Row = dataSet.Strategy.NewStrategyRow();

                            Row.DeviceId = DeviceRow.DeviceId;
                            Row.Name = name;
                            Row.Book = book;
                            // The priority is looked up with the source device's TransportTypeId,
                            // not DeviceRow's, so every copied row gets the same
                            // DeviceTransportPriority as the first row.
                            Row.DeviceTransportPriority = ((SmartConnectDataSet.TransportsPriorityRow2[])dataSet.TransportsPriority.Select("TransportTypeId = '" + device.TransportTypeId + "'"))[0].Priority;
                            Row.ProfileTypeId = (Int32) profileType;
                            Row.Imsi = DeviceRow.Imsi;
                            Row.WirelessProfileTypeId = (Int32) wiFiProfileTypeId;
                            Row.Ssid = ssid;
                            Row.Bssid = bssid;
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                logger.InfoFormat(
                                    "UpgradeStrategy: {0}: Add DeviceId:{1} Name:{2} - Bssid:{3} - ProfileType:{4} - xport:{5} - WirelessProfileType:{6} - imsi:{7}.",
                                    new object[] {
                                        Row.Table.TableName,
                                        Row.DeviceId,
                                        Row.Name,
                                        Row.Bssid == null ? "(null)" : Row.Bssid,
                                        Row.ProfileTypeId,
                                        Row.DeviceTransportPriority,
                                        Row.WirelessProfileTypeId,
                                        device.Imsi == null ? "(null)" : device.Imsi });

                            dataSet.Strategy.AddStrategyRow (Row);
                        }
                    }
                }
            }

            // A profile type can have be in multiple pools.
            SmartConnectDataSet.PoolProfileRow[] foundProfilesPoolsRow = GetPoolSettingsForStrategy(Row);
            // Each pool-settings row that matches the strategy row is moved into ProfilesPools. It
            // keeps its PoolId and Order, takes the profile's priority, and is then removed from
            // PoolSettings.
            if (foundProfilesPoolsRow != null && foundProfilesPoolsRow.Length != 0) {
                foreach (SmartConnectDataSet.PoolProfileRow PoolRow in foundProfilesPoolsRow) {
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.InfoFormat(
                            "UpgradeStrategy: {0}: Add {1}/{2} in {3} pool.",
                            new object[] {
                                Row.Table.TableName,
                                Row.Name,
                                Row.Bssid == null ? "(null)" : Row.Bssid,
                                ((SmartConnectDataSet.PoolsRow2[])dataSet.Pools.Select (String.Format ("PoolId = '{0}'", PoolRow.PoolId)))[0].Label });

                    try {
                        SmartConnectDataSet.ProfilesPoolsRow PPRow = dataSet.ProfilesPools.NewProfilesPoolsRow ();
                        PPRow.PoolId = PoolRow.PoolId;
                        PPRow.ProfileId = Row.ProfileId;
                        // The priority comes from the parent row over the
                        // ProfilesPriority_Strategy relation. If there is no parent, the
                        // dereference throws inside the try, and only this pool's pending insert
                        // is rolled back.
                        PPRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) Row.GetParentRow("ProfilesPriority_Strategy")).Priority;
                        PPRow.Order = PoolRow.Order;
                        PPRow.ProfileName = Row.Name;
                        PPRow.Bssid = Row.Bssid;

                        dataSet.ProfilesPools.AddProfilesPoolsRow(PPRow);
                        // Each pool row is committed on its own, so a failure while adding a later
                        // pool does not undo earlier ones.
                        dataSet.ProfilesPools.AcceptChanges();
                    } catch (Exception ex) {
                        if (logger != null)
                            logger.Debug(ex.Message + ex.StackTrace);
                        dataSet.ProfilesPools.RejectChanges();
                    }

                    // If pool exists, remove entry from list
                    if (pools != null) {
                        // The matched pool is removed from the caller's list, which changes the
                        // list passed in, so the loop over leftover pools below does not add a
                        // second entry to the same pool. The search breaks before removing, so the
                        // list is not changed while it is being enumerated.
                        ControlFile tofine = null;
                        foreach (ControlFile PI in pools)
                            if (PI.PoolId == PoolRow.PoolId) {
                                tofine = PI;
                                break;
                            }
                        if (tofine != null)
                            pools.Remove(tofine);
                    }

                    // Now remove old one
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.InfoFormat(
                            "UpgradeStrategy: {0}: Remove {1}/{2}.",
                            new object[] {
                                PoolRow.Table.TableName,
                                PoolRow.ProfileName,
                                PoolRow.Bssid == null ? "(null)" : PoolRow.Bssid });

                    // The pool-settings row is removed even when the insert above failed and was
                    // rolled back, so that setting is lost for this profile.
                    dataSet.PoolSettings.RemovePoolSettingsRow(PoolRow);
                }
            }

            // Add entry in pool for empty pools
            if (pools != null) {
                // Only pools not already filled from pool settings remain here. Pool 0 gets a
                // single entry keyed by name, and every other pool gets an entry placed by
                // priority.
                foreach (ControlFile PI in pools) {
                    // Pool 0 is the Internet pool. A profile excluded from Internet use is not
                    // added to it.
                    if (PI.PoolId == 0) {
                        /// Add new entries
                        if (IsExcludedFromInternet(Row) || profileType == ProfileType.Wireless && (
                            IsExcludedWirelessProfileTypesPriority(Row.WirelessProfileTypeId) ||
                            wiFiProfileTypeId == HotspotType.HotspotInTheAir)) {
                            /// Exclude (everyone should be able to use a Wi-Fi hotspot).
                        } else { /// Apply the pool selected
                            // The duplicate check matches pool 0 on ProfileName only, so two
                            // networks with the same name but different BSSIDs share one
                            // Internet-pool entry.
                            SmartConnectDataSet.ProfilesPoolsRow [] foundRow = null;

                            // Check that the patricular connection is not already there. Case for two identical networks.
                            foundRow = null;
                            foundRow = (SmartConnectDataSet.ProfilesPoolsRow[])
                                dataSet.ProfilesPools.Select (String.Format ("PoolId = '0' AND ProfileName = '{0}'", EscapeFilterValue(Row.Name)), "PoolId");

                            if (foundRow == null || foundRow.Length == 0) {
                                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    logger.InfoFormat(
                                        "UpgradeStrategy: {0}: Add {1}/{2} in Internet pool.",
                                        new object[] {
                                            Row.Table.TableName,
                                            Row.Name,
                                            Row.Bssid == null ? "(null)" : Row.Bssid });

                                try {
                                    SmartConnectDataSet.ProfilesPoolsRow PPRow = dataSet.ProfilesPools.NewProfilesPoolsRow ();
                                    PPRow.PoolId = 0;
                                    PPRow.ProfileId = Row.ProfileId;
                                    PPRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2)Row.GetParentRow ("ProfilesPriority_Strategy")).Priority;
                                    PPRow.ProfileName = Row.Name;
                                    /// Do not care about the order, bc nothing to do after the end.
                                    PPRow.Order = Int32.MaxValue;
                                    PPRow.Bssid = Row.Bssid;

                                    dataSet.ProfilesPools.AddProfilesPoolsRow(PPRow);
                                    dataSet.ProfilesPools.AcceptChanges();
                                } catch (Exception ex) {
                                    if (logger != null)
                                        logger.Debug(ex.Message + ex.StackTrace);
                                    dataSet.ProfilesPools.RejectChanges();
                                }
                            }
                        }

                    } else {
                        ///
                        /// Full up entries that does not match yet
                        ///
                        Int32 iParentPriority = ((SmartConnectDataSet.ProfilesPriorityRow2)Row.GetParentRow ("ProfilesPriority_Strategy")).Priority;
                        // iOrder stays 0 when the pool is empty or no member has a larger Priority
                        // value, so the profile is then placed at Order 0, the front. For example,
                        // with members (Priority 1, Order 3) and (Priority 4, Order 7), a new
                        // priority of 2 gives 7 - 1 = 6, while a new priority of 5 gives 0.
                        Int32 iOrder = 0;

                        // Find the first element wich priority is greater than the profile to incorporate.
                        IList<ProfileSummary> connectionsInPool = GetProfilesFromPools (PI.PoolId);
                        // The list comes sorted by Priority and then Order, so the first member
                        // with a larger Priority is the lowest such value and, within it, the
                        // lowest Order.
                        if (connectionsInPool != null && connectionsInPool.Count != 0) {
                            foreach (ProfileSummary Pr in connectionsInPool) {
                                // THE LOWER THE HIGHEST
                                if (Pr.Priority > iParentPriority) {
                                    // Math.Max keeps the order from going negative when the found
                                    // member has Order 0. Existing members are not renumbered, so
                                    // the new row can share an Order value with another row.
                                    iOrder = Math.Max (0, Pr.Order - 1);
                                    break;
                                }
                            }
                        }

                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            logger.InfoFormat(
                                "UpgradeStrategy: {0}: Add {1}/{2} in {3} pool.",
                                new object[] {
                                    Row.Table.TableName,
                                    Row.Name,
                                    Row.Bssid == null ? "(null)" : Row.Bssid,
                                    PI.Label });

                        try {
                            SmartConnectDataSet.ProfilesPoolsRow PPRow = dataSet.ProfilesPools.NewProfilesPoolsRow ();
                            Int32 iTmpPoolId = PI.PoolId;
                            // A PoolId of -1 is resolved by looking up the pool with the same
                            // Label in Pools. If no label matches, the row is stored with PoolId
                            // -1.
                            if (PI.PoolId == -1) {
                                SmartConnectDataSet.PoolsRow2 [] foundRows2 = (SmartConnectDataSet.PoolsRow2 [])
                                    dataSet.Pools.Select (String.Format ("Label = '{0}'", EscapeFilterValue(PI.Label)));
                                if (foundRows2 != null && foundRows2.Length > 0)
                                    iTmpPoolId = foundRows2[0].PoolId;
                            }

                            PPRow.PoolId = iTmpPoolId;
                            PPRow.ProfileId = Row.ProfileId;
                            PPRow.Priority = iParentPriority;
                            // The computed order is used here, while pool 0 entries always get
                            // Int32.MaxValue.
                            PPRow.Order = iOrder;
                            PPRow.ProfileName = Row.Name;
                            PPRow.Bssid = Row.Bssid;

                            dataSet.ProfilesPools.AddProfilesPoolsRow(PPRow);
                            dataSet.ProfilesPools.AcceptChanges();
                        } catch (Exception ex) {
                            if (logger != null)
                                logger.Debug(ex.Message + ex.StackTrace);
                            dataSet.ProfilesPools.RejectChanges();
                        }
                    }
                }
            } else  {
                /// Add new entries
                if (!IsExcludedFromInternet(Row)) {
                    // With no pool list, only the Internet pool is considered, using the same
                    // exclusion and same-name checks as the pool 0 case above.
                    if (profileType == ProfileType.Wireless && (
                        IsExcludedWirelessProfileTypesPriority(Row.WirelessProfileTypeId) ||
                        wiFiProfileTypeId == HotspotType.HotspotInTheAir)) {
                        /// Exclude (everyone should be able to use a Wi-Fi hotspot).
                    } else { /// Apply the pool selected
                        SmartConnectDataSet.ProfilesPoolsRow [] foundRow = null;

                        // Check that the patricular connection is not already there. Case for two identical networks.
                        foundRow = null;
                        // As above, the match is on name within pool 0, so a second network with
                        // the same name is not added again.
                        foundRow = (SmartConnectDataSet.ProfilesPoolsRow[])
                            dataSet.ProfilesPools.Select (String.Format ("PoolId = '0' AND ProfileName = '{0}'", EscapeFilterValue(Row.Name)), "PoolId");

                        if (foundRow == null || foundRow.Length == 0) {
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                logger.InfoFormat(
                                    "UpgradeStrategy: {0}: Add {1}/{2} in Internet pool.",
                                    new object[] {
                                        Row.Table.TableName,
                                        Row.Name,
                                        Row.Bssid == null ? "(null)" : Row.Bssid });

                            try {
                                SmartConnectDataSet.ProfilesPoolsRow PPRow = dataSet.ProfilesPools.NewProfilesPoolsRow ();
                                PPRow.PoolId = 0;
                                PPRow.ProfileId = Row.ProfileId;
                                PPRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2)Row.GetParentRow ("ProfilesPriority_Strategy")).Priority;
                                PPRow.ProfileName = Row.Name;
                                /// Do not care about the order, bc nothing to do after the end.
                                PPRow.Order = Int32.MaxValue;
                                PPRow.Bssid = Row.Bssid;

                                dataSet.ProfilesPools.AddProfilesPoolsRow(PPRow);
                                dataSet.ProfilesPools.AcceptChanges();
                            } catch (Exception ex) {
                                if (logger != null)
                                    logger.Debug(ex.Message + ex.StackTrace);
                                dataSet.ProfilesPools.RejectChanges();
                            }
                        }
                    }
                } // IsExcludedFromInternet
            }

            // This commits the strategy rows and the PoolSettings removals that were left pending,
            // so they become part of the data set that is dumped next.
            dataSet.AcceptChanges();
            // The dump runs after the commit, so it shows the final tables.
            DumpDatabase ();
        } // AddProfileToStrategy

        /// <summary>
        /// Handles the connection manager event.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="args">Event arguments.</param>
        private void OnConnectionManagerEvent (Object sender, ConnectionManagerEventArgs args)
        {
            // Null arguments are dropped silently, with no state change.
            if (args == null)
                return;
            // Network-layer events are ignored completely: they are neither forwarded nor allowed
            // to change connectionState.
            if (args.Type == (UInt32)ConnectionTypes.NetworkLayer)
                return;


            // Both the incoming state and the current connectionState are logged, which shows each
            // transition decided below.
            if (logger != null)
                logger.WarningFormat("OnConnectionManager: {0} - {1}/{2} - {3} - {4}.", new object[] { args.Name, args.State, connectionState, args.Type, args.ErrorDescription });

            try {
                if (ConnectionEventHandler != null) {
                    // Subscribers see the raw event before the state machine reacts. The event
                    // thread then waits 500 ms. An exception from a subscriber is logged and does
                    // not stop the state handling that follows.
                    ConnectionEventHandler(sender, args);
                    // For fast connections!!!!
                    System.Threading.Thread.Sleep(500);
                }
            } catch (Exception ex) {
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);
            }

            try {
                // If preparing
                if (connectionState == ConnectionStatus.StatePreparing) {
                    // While preparing, an Unknown or PreparingDevice event only advances the state
                    // to connecting. No other branch runs for that event.
                    if (args.State == ConnectionState.Unknown || args.State == ConnectionState.PreparingDevice) {
                        connectionState =  ConnectionStatus.StateConnecting;
                        return;
                    }
                } // StatePreparing

                // If connected
                if (args.State == ConnectionState.Connected) {
                    // Once connected, dataConnectionRequested is set to true, so a later
                    // Disconnected or Failed event ends the connection process instead of
                    // launching the next connection in the pools.
                    connectionState =  ConnectionStatus.StateConnected;
                    dataConnectionRequested = true;

                    dataConnectionStarted = false;
                    return;
                } // Connected

                // Disconnecting only records the state. The decision to retry or stop waits for
                // the Disconnected event.
                if (args.State == ConnectionState.Disconnecting) {
                    connectionState = ConnectionStatus.StateDisconnecting;
                    if (logger != null)
                        logger.Warning("OnConnectionManager: connection established ==> reset connection process.");
                    return;
                } else if (args.State == ConnectionState.Disconnected) {
                    // A repeated Disconnected event while the state is already disconnected does
                    // nothing, so a retry or Terminated event is raised once per disconnect.
                    if (connectionState != ConnectionStatus.StateDisconnected) {
                        connectionState = ConnectionStatus.StateDisconnected;

                        // With no single connection requested and an active strategy, the code
                        // waits 1 s and tries the next connection. With no strategy, it resets the
                        // selection and sends Terminated after 1.5 s.
                        if (dataConnectionRequested == false) {
                            if (activeStrategy != null) {
                                System.Threading.Thread.Sleep(1000);

                                if (logger != null)
                                    logger.Warning("OnConnectionManager: Launch a new connection.");
                                // Launch a new connection in the pools
                                LaunchDataConnection();
                            } else {
                                if (logger != null)
                                    logger.Warning("OnConnectionManager: Connection process is terminated.");

                                // Reset everything
                                ResetSelection();
                                // Generate event
                                System.Threading.Thread.Sleep(1500);
                                if (ConnectionEventHandler != null)
                                    ConnectionEventHandler(this, new ConnectionManagerEventArgs (ConnectionState.Terminated, "", "Terminated.", typeof(ConnectionProfile)));
                            }
                        } else {
                            if (logger != null)
                                logger.Warning("OnConnectionManager: unique connection launched ==> connection process is terminated.");

                            // Reset everything
                            ResetSelection();
                            // Generate event
                            System.Threading.Thread.Sleep(1500);
                            if (ConnectionEventHandler != null)
                                ConnectionEventHandler(this,new ConnectionManagerEventArgs (ConnectionState.Terminated, "", "Terminated.", typeof(ConnectionProfile)));
                        }
                    }
                } else if (args.State == ConnectionState.Failed && connectionState != ConnectionStatus.StateOnError) {
                    // Since it seems sometime failed is send multiple times, need to protect
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.InfoFormat("OnConnectionManager: State:{0} - Stack:{1}", new object[] { connectionState, new StackTrace(true) });

                    // Setting the error state first means duplicate Failed events fail the
                    // condition above and are ignored until the state changes again.
                    connectionState = ConnectionStatus.StateOnError;
                    // The data connection is released before any retry, so LaunchDataConnection
                    // starts from a released connection.
                    OnDataConnectionReleased(false);

                    // Try next connection
                    if (dataConnectionRequested == false) {
                        // The retry rules match the Disconnected case, but this branch has no wait
                        // before the final event, and when stoppedByUser is set it reports
                        // NatEstablishmentStart instead of Terminated.
                        if (activeStrategy != null) {
                            System.Threading.Thread.Sleep(1000);

                            if (logger != null)
                                logger.Warning("OnConnectionManager: smartconnect ==> Launch a new connection.");

                            // Launch a new connection in the pools
                            LaunchDataConnection();
                        } else {
                            if (logger != null)
                                logger.Warning("OnConnectionManager: smartconnect ==> Connection process is terminated.");

                            // Generate event
                            if (ConnectionEventHandler != null)
                                ConnectionEventHandler(this, new ConnectionManagerEventArgs(stoppedByUser ? ConnectionState.NatEstablishmentStart : ConnectionState.Terminated, "", args.ErrorDescription, typeof(ConnectionProfile)));
                        }

                    } else {
                        if (logger != null)
                            logger.Warning("OnConnectionManager: unique connection launched ==> Connection process is terminated.");

                        // In this branch the Unknown event, carrying the failure text, is sent
                        // before ResetSelection, which is the reverse of the order used on
                        // disconnect.
                        if (ConnectionEventHandler != null)
                            ConnectionEventHandler(this, new ConnectionManagerEventArgs (ConnectionState.Unknown, "", args.ErrorDescription, typeof(ConnectionProfile)));

                        // Reset everything
                        ResetSelection();
                    }
                } else if (connectionState == ConnectionStatus.StateDisconnecting ||
                    connectionState == ConnectionStatus.StateDisconnected) {

                    // An Unknown, PreparingDevice or Authenticating event that arrives after
                    // disconnecting or disconnect forces StopDataConnection(false) instead of
                    // reopening the connection process.
                    if (args.State == ConnectionState.Unknown || args.State == ConnectionState.PreparingDevice || args.State == ConnectionState.Authenticating) {
                        if (logger != null)
                            logger.DebugFormat("OnConnectionManager: Inconcistant connection state {0} / {1}.", new object[] { args.State, connectionState });

                        // To avoid infinite loop!
                        StopDataConnection(false); // Has to be terminated!
                        return;
                    }
                }
            } catch (Exception ex) {
                if (logger != null)
                    logger.Debug(ex.Message + ex.StackTrace);

                // On any exception the connection is released and the selection reset, and
                // subscribers get a Terminated event carrying the exception message, so the caller
                // is not left waiting.
                OnDataConnectionReleased(false);
                // Reset everything
                ResetSelection();
                // Generate event
                if (ConnectionEventHandler != null)
                    ConnectionEventHandler (this, new ConnectionManagerEventArgs (ConnectionState.Terminated, "Terminated.", ex.Message, typeof(ConnectionProfile)));
            }
        } // OnConnectionManagerEvent

        #endregion

        
    } // SmartConnectManager
}
