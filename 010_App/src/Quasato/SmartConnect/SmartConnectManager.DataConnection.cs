/*
 * Finds and starts a data connection, and stops it, using the SmartConnectDataSet tables.
 * LaunchDataConnection walks profile types, wireless priorities, transports and pool entries in
 * priority order, takes the first strategy whose device, transport and IMSI fit, and starts a
 * background thread to connect it. Shared fields carry the search position between calls:
 * activeStrategy holds the profile launched last, and cachedWirelessRows with pendingCount hold
 * the wireless priority list and the index reached in it, so a later launch resumes after the last
 * attempt. StopDataConnection, guarded by isStopping, runs DisconnectAsynchronously on a
 * background thread to disconnect with retries. The update methods rewrite priority columns and
 * then commit or roll back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Quasato.Connection;
using ActiveSync;
using App.Connectivity;
using App.Contacts.Phone;
using App.Contacts.Simulator;
using App.Core;
using App.Obex;
using App.Obex2;
using App.Storage;
using CountedFields;
using DriveSwitching;
using SmartConnect;
using ConnectionState = Quasato.Connection.ConnectionState;


namespace Quasato.SmartConnect
{
    /// <summary>
    /// Main Connection Manager Class
    /// </summary>
    public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>, IEnumerable
    {
        /// <summary>
        /// LaunchDataConnection function
        /// </summary>
        public void LaunchDataConnection()
        {
            // Clearing both flags first re-arms StopDataConnection, whose guard returns early
            // while isStopping is true, so a launch always ends any stop cycle still marked as
            // in progress.
            stoppedByUser = false;
            isStopping = false;

            // The launch is logged at Warning level so it shows up whatever the debug setting; the
            // detailed tracing below runs only when the logger severity is Debug.
            if (logger != null)
                logger.Warning("LaunchDataConnection.");

            // The throw sits outside the try blocks, so an uninitialized manager reaches the
            // caller as SmartConnectException code 5 rather than as the failure event at the end
            // of the method.
            if (!isInitialized)
            {
                if (logger != null)
                    logger.Debug("LaunchDataConnection: Not initialized.");
                throw new SmartConnectException(5L);
            }

            // From here the request counts as being served: the pending-request flag is cleared
            // and the started flag set before the search, and the failure path at the end resets
            // neither.
            dataConnectionRequested = false;
            dataConnectionStarted = true;

            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                logger.Info("LaunchDataConnection: Enter in try/catch.");

            try
            {
                // The value -1 means "no current profile": the later filters ProfileTypeId >= -1
                // and ProfileId > -1 or <> -1 then let every row with a non-negative id through,
                // so the search starts from the top.
                int currentProfileId = -1;
                int currentProfileTypeId = -1;

                try
                {
                    // When a strategy is still active, this launch continues the previous search.
                    // Its type id bounds which profile types are visited again, and its profile id
                    // is left out or stepped past below, so calling again after a failed attempt
                    // moves on to the next candidate instead of repeating it.
                    if (activeStrategy != null)
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("LaunchDataConnection: continue current connection process (Name:{0} - ProfileId:{1}, ProfileTypeId:{2}).",
                                activeStrategy.Name,
                                activeStrategy.ProfileId,
                                activeStrategy.ProfileTypeId);
                        }

                        currentProfileId = activeStrategy.ProfileId;
                        currentProfileTypeId = activeStrategy.ProfileTypeId;
                    }

                    // The wireless priority list is built once per search cycle and kept in the
                    // field across calls, with pendingCount as the index into it, so the two are
                    // always reset together. Example: rows with WirelessProfileTypeId 2, 0 and 5
                    // in Priority order get indexes 0 to 2, and pendingCount 1 means type 0 is
                    // being tried.
                    if (cachedWirelessRows == null)
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            logger.Info("LaunchDataConnection: First step of the connection process.");

                        cachedWirelessRows = (SmartConnectDataSet.WirelessProfilesPriorityRow2[])dataSet.WirelessProfilesPriority.Select("WirelessProfileTypeId > '-1'", "Priority");
                        pendingCount = 0;

                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("LaunchDataConnection: Set wirelessPriorities: {0} items.", 
                                cachedWirelessRows.Length);
                        }
                    }
                }
                catch (RowNotInTableException rntex)
                {
                    // A RowNotInTableException here comes from reading a row that is no longer in
                    // its table, such as the active strategy. The ids and the wireless index go
                    // back to their starting values so the search runs from the top, while
                    // cachedWirelessRows is left as it was.
                    if (logger != null)
                        logger.Debug(rntex.Message + rntex.StackTrace);

                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.Info("Restart from scratch.");

                    currentProfileId = -1;
                    currentProfileTypeId = -1;
                    pendingCount = 0;
                }

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    logger.Info("LaunchDataConnection: Enter in loop.");

                // Profile types are visited in Priority order, but the filter works on the type
                // id: only types whose id is at least the active strategy's type id are
                // considered. Example: resuming from a strategy of type 2 passes over types 0 and
                // 1 whatever their priority.
                foreach (SmartConnectDataSet.ProfilesPriorityRow2 profilesPriorityRow in
                    dataSet.ProfilesPriority.Select(string.Format("ProfileTypeId >= {0}", currentProfileTypeId), "Priority"))
                {
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        logger.InfoFormat("LaunchDataConnection: Process profiles for profile type {0} (pr:{1}).",
                            ((SmartConnectDataSet.ProfileTypesRow2)profilesPriorityRow.GetParentRow("ProfilesPriority_ProfileTypes")).Label,
                            profilesPriorityRow.Priority);
                    }

                    // A profile type that has a row in ExcludedProfileTypesPriority is skipped
                    // entirely for this launch.
                    SmartConnectDataSet.ExcludedProfileTypesPriorityRow[] excludedProfileTypesPriorityRows = 
                        (SmartConnectDataSet.ExcludedProfileTypesPriorityRow[])
                        dataSet.ExcludedProfileTypesPriority.Select(
                        string.Format("ProfileTypeId = '{0}'", profilesPriorityRow.ProfileTypeId));

                    if (excludedProfileTypesPriorityRows != null && excludedProfileTypesPriorityRows.Length != 0)
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("LaunchDataConnection: Process profiles for profile type {0} (pr:{1}) is marked as excluded, skip it.",
                                ((SmartConnectDataSet.ProfileTypesRow2)profilesPriorityRow.GetParentRow("ProfilesPriority_ProfileTypes")).Label,
                                profilesPriorityRow.Priority);
                        }

                        continue;
                    }

                    SmartConnectDataSet.StrategyRow2[] strategyRows = null;

                    // The wireless path applies only when the cached wireless list has rows. A
                    // WLAN profile type with no cached wireless rows falls through to the
                    // transport-based selection in the else branch, like any other type.
                    if (profilesPriorityRow.ProfileTypeId == (int)ProfileType.WirelessLAN && 
                        cachedWirelessRows != null &&
                        cachedWirelessRows.Length != 0)
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("LaunchDataConnection: Select strategies for Wireless profiles: {0} items.",
                                cachedWirelessRows.Length);
                        }

                        // Select strategies for Wireless profiles.
                        do
                        {
                            // Each pass examines the wireless priority at index pendingCount. The
                            // loop ends by break once usable strategies are found, or when
                            // pendingCount reaches the list length. The exclusion lookup matches
                            // the Priority column of ExcludedWirelessProfilesPriority against the
                            // index itself, not against a wireless type id.
                            SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow[] excludedWirelessProfileTypesPriorityRow =
                                (SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow[])
                                dataSet.ExcludedWirelessProfilesPriority.Select(
                                string.Format("Priority = '{0}'", pendingCount));

                            if (excludedWirelessProfileTypesPriorityRow != null && excludedWirelessProfileTypesPriorityRow.Length != 0)
                            {
                                if (logger != null)
                                    logger.WarningFormat("LaunchDataConnection: Wireless profile type {0} is excluded.",
                                        cachedWirelessRows[pendingCount].WirelessProfileTypeId);

                                // Moving to the next wireless level resets currentProfileId, so
                                // that level is searched from its first profile and not from the
                                // id carried over from the earlier one.
                                pendingCount++;

                                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                {
                                    logger.InfoFormat("LaunchDataConnection: Set currentWirelessPriority to {0} & reset profileId.",
                                        pendingCount);
                                }

                                currentProfileId = -1;
                            }
                            else
                            {
                                // With pools enabled only the current profile is left out
                                // (ProfileId <> id), since the order comes later from the pool
                                // rows; without pools the ids are walked upward (ProfileId > id).
                                // Example: after trying profile 4, pool mode can still return 2
                                // and 7, while non-pool mode returns only 7.
                                if (poolEnabled)
                                {
                                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    {
                                        logger.InfoFormat("Select clause: ProfileTypeId = '{0}' AND WirelessProfileTypeId = '{1}' AND ProfileId <> '{2}'",
                                            profilesPriorityRow.ProfileTypeId,
                                            cachedWirelessRows[pendingCount].WirelessProfileTypeId,
                                            currentProfileId);
                                    }

                                    strategyRows = (SmartConnectDataSet.StrategyRow2[])
                                        dataSet.Strategy.Select(
                                        string.Format("ProfileTypeId = '{0}' AND WirelessProfileTypeId = '{1}' AND ProfileId <> '{2}'",
                                        profilesPriorityRow.ProfileTypeId,
                                        cachedWirelessRows[pendingCount].WirelessProfileTypeId,
                                        currentProfileId), "DeviceTransportPriority");
                                }
                                else
                                {
                                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    {
                                        logger.InfoFormat("Select clause: ProfileTypeId = '{0}' AND WirelessProfileTypeId = '{1}' AND ProfileId > '{2}'",
                                            profilesPriorityRow.ProfileTypeId,
                                            cachedWirelessRows[pendingCount].WirelessProfileTypeId,
                                            currentProfileId);
                                    }

                                    // Without pools the order is DeviceTransportPriority within
                                    // this wireless level, and only profiles whose id is above the
                                    // one tried last qualify.
                                    strategyRows = (SmartConnectDataSet.StrategyRow2[])
                                        dataSet.Strategy.Select(
                                        string.Format("ProfileTypeId = '{0}' AND WirelessProfileTypeId = '{1}' AND ProfileId > '{2}'",
                                        profilesPriorityRow.ProfileTypeId,
                                        cachedWirelessRows[pendingCount].WirelessProfileTypeId,
                                        currentProfileId), "DeviceTransportPriority");
                                }

                                // No strategy at this wireless level moves the search to the next
                                // level; the do-while condition then stops the loop if that was
                                // the last one.
                                if (strategyRows == null || strategyRows.Length == 0)
                                {
                                    if (logger != null)
                                        logger.Error(string.Format("LaunchDataConnection: No strategy found for ProfileType:{0} - WirelessProfileType:{1} - profileId:{2}.",
                                        ((SmartConnectDataSet.ProfileTypesRow2[])dataSet.ProfileTypes.Select(
                                        string.Format("ProfileTypeId = '{0}'", profilesPriorityRow.ProfileTypeId)))[0].Label,
                                        ((SmartConnectDataSet.WirelessProfileTypesRow2[])dataSet.WirelessProfileTypes.Select(
                                        string.Format("WirelessProfileTypeId = '{0}'", cachedWirelessRows[pendingCount].WirelessProfileTypeId)))[0].Label,
                                        currentProfileId));

                                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                        DumpDatabase();

                                    // Same step as for an excluded level: advance the index and
                                    // drop the carried profile id.
                                    pendingCount++;

                                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    {
                                        logger.InfoFormat("LaunchDataConnection: Set currentWirelessPriority to {0} & reset profileId.",
                                        pendingCount);
                                    }

                                    currentProfileId = -1;
                                }
                                else
                                {
                                    // Process strategy rows got from given priority.
                                    if (poolEnabled)
                                    {
                                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                        {
                                            logger.InfoFormat("LaunchDataConnection: Use Pool, {0} Wireless profiles to process.",
                                            strategyRows.Length);
                                        }

                                        // Get Profiles in Pool.
                                        ArrayList resultList = new ArrayList();

                                        // Get common profiles.
                                        foreach (SmartConnectDataSet.StrategyRow2 strategyRow in strategyRows)
                                        {
                                            // In pool mode the candidates become the pool entries
                                            // of these strategies that belong to currentPoolId; a
                                            // strategy with several such entries is collected once
                                            // per entry.
                                            SmartConnectDataSet.ProfilesPoolsRow[] profilesPoolsRows =
                                                (SmartConnectDataSet.ProfilesPoolsRow[])strategyRow.GetChildRows("FK_Strategy_ProfilesPools");

                                            if (profilesPoolsRows != null && profilesPoolsRows.Length != 0)
                                            {
                                                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                                {
                                                    logger.InfoFormat("LaunchDataConnection: Strategy {0} in {1} pools.",
                                                        strategyRow.ProfileId,
                                                        profilesPoolsRows.Length);
                                                }

                                                foreach (SmartConnectDataSet.ProfilesPoolsRow pPRow in profilesPoolsRows)
                                                {
                                                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                                    {
                                                        logger.InfoFormat("LaunchDataConnection: Process pool item Id:{0} - Name:{1}/{2} - Pr:{3} - Bssid:{4} - Order:{5}.",
                                                            pPRow.PoolId,
                                                            pPRow.ProfileName,
                                                            pPRow.ProfileId,
                                                            pPRow.Priority,
                                                            pPRow.Bssid == null ? "(null)" : pPRow.Bssid,
                                                            pPRow.Order);
                                                    }

                                                    // Only entries of the pool currently in use count;
                                                    // entries that belong to other pools are logged and
                                                    // ignored.
                                                    if (pPRow.PoolId == currentPoolId)
                                                        resultList.Add(pPRow);
                                                }
                                            }
                                        }

                                        // No entry of the current pool at this wireless level
                                        // means the level is passed over. The continue jumps to
                                        // the do-while condition, which ends the loop if
                                        // pendingCount has reached the list length.
                                        if (resultList.Count == 0)
                                        {
                                            pendingCount++;

                                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                            {
                                                logger.InfoFormat("LaunchDataConnection: Set currentWirelessPriority to {0} & reset profileId.",
                                                pendingCount);
                                            }

                                            currentProfileId = -1;

                                            continue;
                                        }

                                        SmartConnectDataSet.ProfilesPoolsRow[] sortedPoolRows =
                                            (SmartConnectDataSet.ProfilesPoolsRow[])resultList.ToArray(typeof(SmartConnectDataSet.ProfilesPoolsRow));

                                        // RowOrderComparer sets the try order of the pool entries
                                        // and the parents are read back in that order, so the
                                        // attempts follow the pool order rather than
                                        // DeviceTransportPriority.
                                        Array.Sort(sortedPoolRows, new RowOrderComparer());

                                        // The array is rebuilt with one slot for each sorted pool
                                        // entry, replacing the strategies selected above.
                                        strategyRows = new SmartConnectDataSet.StrategyRow2[sortedPoolRows.Length];

                                        int index = 0;

                                        foreach (SmartConnectDataSet.ProfilesPoolsRow profilesPoolsRow in sortedPoolRows)
                                        {
                                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                            {
                                                logger.InfoFormat("LaunchDataConnection: Add pool item Id:{0} - Name:{1}/{2} - Pr:{3} - Bssid:{4} - Order:{5}.",
                                                            profilesPoolsRow.PoolId,
                                                            profilesPoolsRow.ProfileName,
                                                            profilesPoolsRow.ProfileId,
                                                            profilesPoolsRow.Priority,
                                                            profilesPoolsRow.Bssid == null ? "(null)" : profilesPoolsRow.Bssid,
                                                            profilesPoolsRow.Order);
                                            }

                                            // Each pool entry is mapped back to its parent
                                            // strategy through FK_Strategy_ProfilesPools, so a
                                            // strategy with two entries in the current pool
                                            // appears twice.
                                            strategyRows[index++] = (SmartConnectDataSet.StrategyRow2)profilesPoolsRow.GetParentRow("FK_Strategy_ProfilesPools");
                                        }

                                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                        {
                                            logger.InfoFormat("LaunchDataConnection: Found {0} Wireless profiles to process.",
                                            strategyRows.Length);
                                        }
                                    }
                                    else
                                    {
                                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                        {
                                            logger.InfoFormat("LaunchDataConnection: Found {0} Wireless profiles to process.",
                                            strategyRows.Length);
                                        }
                                    }
                                    // Exit the priority searching loop.
                                    break;
                                }
                            }
                        }
                        while (pendingCount != cachedWirelessRows.Length);

                        // No Wireless profile found to connect to.
                        if (pendingCount == cachedWirelessRows.Length)
                        {
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                logger.Info("LaunchDataConnection: No Wireless profiles found, continue.");

                            // Reset for next cycle (sync purpose).
                            cachedWirelessRows = null;
                            pendingCount = 0;
                            // Continue to next strategy.
                            continue;
                        }
                    }
                    else
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            logger.Info("LaunchDataConnection: Select strategies for non Wireless profiles.");

                        // Select strategies for non Wireless profiles, i.e. RAS and other. 
                        SmartConnectDataSet.TransportsPriorityRow2[] transportPriorities =
                            (SmartConnectDataSet.TransportsPriorityRow2[])dataSet.TransportsPriority.Select("TransportTypeId > '-1'", "Priority");

                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            DumpTransportsPriority(transportPriorities);

                        // Order by priority and not by rows order (ie. transportTypeId value).

                        List<SmartConnectDataSet.StrategyRow2> tmpList = new List<SmartConnectDataSet.StrategyRow2>();

                        // Each Select filters on a single DeviceTransportPriority value, so the
                        // combined list is grouped by transport in the order of
                        // transportPriorities. Example: if transport A has priority 1 and
                        // transport B priority 2, every strategy of A is tried before any of B.
                        foreach (SmartConnectDataSet.TransportsPriorityRow2 transportPriority in transportPriorities)
                        {
                            SmartConnectDataSet.StrategyRow2[] strategyRows_tmp = null;

                            // Same id rule as the wireless branch: pool mode leaves out only the
                            // current profile, non-pool mode continues with higher ids.
                            if (poolEnabled)
                            {
                                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                {
                                    logger.InfoFormat("Select clause: ProfileTypeId = '{0}' AND ProfileId <> '{1}' AND DeviceTransportPriority = '{2}'",
                                        profilesPriorityRow.ProfileTypeId,
                                        currentProfileId,
                                        transportPriority.TransportTypeId);
                                }

                                strategyRows_tmp = (SmartConnectDataSet.StrategyRow2[])
                                    dataSet.Strategy.Select(
                                    string.Format("ProfileTypeId = '{0}' AND ProfileId <> '{1}' AND DeviceTransportPriority = '{2}'",
                                    profilesPriorityRow.ProfileTypeId,
                                    currentProfileId,
                                    transportPriority.TransportTypeId),
                                    "DeviceTransportPriority");
                            }
                            else
                            {
                                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                {
                                    logger.InfoFormat("Select clause: ProfileTypeId = '{0}' AND ProfileId > '{1}' AND DeviceTransportPriority = '{2}'",
                                        profilesPriorityRow.ProfileTypeId,
                                        currentProfileId,
                                        transportPriority.TransportTypeId);
                                }

                                strategyRows_tmp = (SmartConnectDataSet.StrategyRow2[])
                                    dataSet.Strategy.Select(
                                    string.Format("ProfileTypeId = '{0}' AND ProfileId > '{1}' AND DeviceTransportPriority = '{2}'",
                                    profilesPriorityRow.ProfileTypeId,
                                    currentProfileId,
                                    transportPriority.TransportTypeId),
                                    "DeviceTransportPriority");
                            }

                            foreach (SmartConnectDataSet.StrategyRow2 row in strategyRows_tmp)
                            {
                                tmpList.Add(row);
                            }
                        }
                        
                        // The list is copied into the array the wireless branch also fills, so the
                        // checks below treat both branches alike.
                        strategyRows = new SmartConnectDataSet.StrategyRow2[tmpList.Count];
                        tmpList.CopyTo(strategyRows, 0);
                    }

                    // With no candidates the loop moves on to the next profile type; no continue
                    // is needed because the else branch holds all the remaining work.
                    if (strategyRows == null || strategyRows.Length == 0)
                    {
                        if (logger != null)
                            logger.ErrorFormat("LaunchDataConnection: No strategies for {0}.",
                            ((SmartConnectDataSet.ProfileTypesRow2)profilesPriorityRow.GetParentRow("ProfilesPriority_ProfileTypes")).Label);

                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            DumpDatabase();
                    }
                    else
                    {
                        // For non-WLAN types in pool mode, the transport-ordered candidates are
                        // filtered and reordered by the current pool's rows. WLAN candidates were
                        // already mapped through their pool entries above.
                        if (poolEnabled && profilesPriorityRow.ProfileTypeId != (int)ProfileType.WirelessLAN)
                        {
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                logger.InfoFormat("LaunchDataConnection: Select pool {0}.",
                                    currentPoolId);
                            }

                            SmartConnectDataSet.ProfilesPoolsRow[] profilesPoolsRows =
                                (SmartConnectDataSet.ProfilesPoolsRow[])dataSet.ProfilesPools.Select(
                                string.Format("PoolId = '{0}'", currentPoolId), "Order");

                            // An empty current pool throws. The outer catch logs it and the method
                            // ends on the failure path, so no later profile type is tried in this
                            // call.
                            if (profilesPoolsRows == null || profilesPoolsRows.Length == 0)
                            {
                                string error = string.Format("LaunchDataConnection: No profiles in {0}.",
                                    ((SmartConnectDataSet.ProfileTypesRow2)profilesPriorityRow.GetParentRow("ProfilesPriority_ProfileTypes")).Label);

                                if (logger != null)
                                    logger.Debug(error);

                                throw new Exception(error);
                            }

                            // The buffer is sized to every strategy and pool row pair, since a
                            // strategy can match more than one pool row, by BSSID or by name.
                            SmartConnectDataSet.StrategyRow2[] strategyRows1 = new SmartConnectDataSet.StrategyRow2[strategyRows.Length * profilesPoolsRows.Length];

                            // index counts the matches and doubles as the next write position in
                            // strategyRows1.
                            int index = 0;

                            // Pool rows drive the outer loop, so the result follows the pool Order
                            // column. A strategy matches a pool row by an equal non-empty Bssid or
                            // by Name equal to ProfileName. Example: strategies A and B with pool
                            // rows ordered B then A give B, A.
                            foreach (SmartConnectDataSet.ProfilesPoolsRow profilesPoolsRow in profilesPoolsRows)
                            {
                                foreach (SmartConnectDataSet.StrategyRow2 strategyRow in strategyRows)
                                {
                                    if ((!string.IsNullOrEmpty(strategyRow.Bssid) && strategyRow.Bssid == profilesPoolsRow.Bssid) ||
                                        (strategyRow.Name == profilesPoolsRow.ProfileName))
                                    {
                                        // A strategy with no pool rows of its own is dropped even
                                        // when its name or Bssid matches.
                                        if (strategyRow.GetChildRows("FK_Strategy_ProfilesPools").Length > 0)
                                            strategyRows1[index++] = strategyRow;
                                    }
                                }
                            }

                            // Without any match this profile type has no candidates left, and the
                            // search moves to the next type.
                            if (index == 0)
                            {
                                if (logger != null)
                                    logger.Debug(string.Format("LaunchDataConnection: No common profiles between {0} and .",
                                    ((SmartConnectDataSet.ProfileTypesRow2)profilesPriorityRow.GetParentRow("ProfilesPriority_ProfileTypes")).Label,
                                    profilesPriorityRow.ProfileTypeId));

                                continue;
                            }

                            // The buffer is trimmed to the matched count so the loop below meets
                            // no empty slots.
                            strategyRows = new SmartConnectDataSet.StrategyRow2[index];

                            Array.Copy(strategyRows1, strategyRows, index);
                        }

                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("LaunchDataConnection: Found {0} profiles.", strategyRows.Length);
                            DumpStrategies(strategyRows);
                        }

                        // Candidates are tried in array order and the first that passes every
                        // check is launched; any that fails a check is skipped with a debug
                        // message and the next one is tried.
                        foreach (SmartConnectDataSet.StrategyRow2 row in strategyRows)
                        {
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                logger.InfoFormat("LaunchDataConnection: Process strategy {0} - ProfileId:{1}.",
                                            row.Name,
                                            row.ProfileId);
                            }

                            // The strategy already active is never launched again, even when the
                            // id filters above let it through, such as after currentProfileId was
                            // reset.
                            if (activeStrategy == null || activeStrategy.ProfileId != row.ProfileId)
                            {
                                // A strategy needs a parent device row. Device and profile type
                                // must then agree: a USB device is used only with WLAN profiles,
                                // and any other transport only with dial-up or RAS profiles.
                                SmartConnectDataSet.DevicesRow2 devicesRow = (SmartConnectDataSet.DevicesRow2)row.GetParentRow("FK_Devices_Strategy");

                                if (devicesRow == null)
                                {
                                    if (logger != null)
                                        logger.DebugFormat("LaunchDataConnection: device {0} not found for {1}.",
                                        "(null)",
                                        row.Name);

                                    continue;
                                }
                                else if (devicesRow.TransportTypeId == (int)DeviceTransport.USB &&
                                    row.ProfileTypeId != (int)ProfileType.WirelessLAN)
                                {
                                    if (logger != null)
                                        logger.DebugFormat("LaunchDataConnection: Device:{0} & profile type:{1} do not match.",
                                        ((SmartConnectDataSet.Table1ChangingRow)((SmartConnectDataSet.TransportsPriorityRow2)devicesRow.GetParentRow("TransportsPriority_Devices")).
                                            GetParentRow("TransportsPriority_TransportTypes")).Label,
                                        ((SmartConnectDataSet.ProfileTypesRow2)((SmartConnectDataSet.ProfilesPriorityRow2)row.GetParentRow("ProfilesPriority_Strategy")).
                                            GetParentRow("ProfilesPriority_ProfileTypes")).Label);

                                    continue;
                                }
                                else if (devicesRow.TransportTypeId != (int)DeviceTransport.USB &&
                                    row.ProfileTypeId != (int)ProfileType.InternetNetworkDialUp &&
                                    row.ProfileTypeId != (int)ProfileType.RemoteAccessService)
                                {
                                    if (logger != null)
                                        logger.DebugFormat("LaunchDataConnection: Device:{0} & profile type:{1} do not match.",
                                        ((SmartConnectDataSet.Table1ChangingRow)((SmartConnectDataSet.TransportsPriorityRow2)devicesRow.GetParentRow("TransportsPriority_Devices")).
                                            GetParentRow("TransportsPriority_TransportTypes")).Label,
                                        ((SmartConnectDataSet.ProfileTypesRow2)((SmartConnectDataSet.ProfilesPriorityRow2)row.GetParentRow("ProfilesPriority_Strategy")).
                                            GetParentRow("ProfilesPriority_ProfileTypes")).Label);

                                    continue;
                                }
                                else if (row.ProfileTypeId == (int)ProfileType.InternetNetworkDialUp ||
                                    row.ProfileTypeId == (int)ProfileType.RemoteAccessService)
                                {
                                    // A dial-up or RAS strategy also needs an AuthorizedImsi
                                    // parent row; without one it is skipped as not authorized.
                                    SmartConnectDataSet.AuthorizedImsiRow2 authorizedImsiRow =
                                        (SmartConnectDataSet.AuthorizedImsiRow2)row.GetParentRow("AuthorizedImsi_Strategy");

                                    if (authorizedImsiRow == null)
                                    {
                                        if (logger != null)
                                            logger.DebugFormat("LaunchDataConnection: imsi {0} not authorized for {1}.",
                                            row.Imsi,
                                            row.Name);

                                        continue;
                                    }
                                }

                                // Update Connection
                                activeStrategy = row;

                                // Update current device
                                activeDevice = new WirelessDevice(
                                    devicesRow.Name,
                                    devicesRow.SerialNumber,
                                    (DeviceTransport)devicesRow.TransportTypeId,
                                    devicesRow.DeviceId,
                                    devicesRow.Imsi,
                                    (WirelessStandard)devicesRow.WirelessDeviceTypeId
                                    );

                                // The active strategy and device are set before the worker thread
                                // starts. The next LaunchDataConnection resumes from
                                // activeStrategy, and DisconnectAsynchronously snapshots it.
                                connectionState = ConnectionStatus.StatePreparing;

                                if (logger != null)
                                {
                                    logger.Warning(string.Format("Launch connection on {0}/{1}: Name:{2} - ProfileType:{3} - xport:{4} - wtype:{5} - status:{6}.",
                                        activeDevice.Name,
                                        activeDevice.SerialNumber,
                                        activeStrategy.Name,
                                        ((SmartConnectDataSet.ProfileTypesRow2)activeStrategy.GetParentRow("ProfilesPriority_Strategy").
                                            GetParentRow("ProfilesPriority_ProfileTypes")).Label,
                                        activeStrategy.DeviceTransportPriority,
                                        activeStrategy.WirelessProfileTypeId == -1 ?
                                            "-1" :
                                            ((SmartConnectDataSet.WirelessProfileTypesRow2)((SmartConnectDataSet.WirelessProfilesPriorityRow2)
                                                activeStrategy.GetParentRow("WirelessProfilesPriority_Strategy")).
                                                GetParentRow("WirelessProfilesPriority_WirelessProfilesType")).Label,
                                            connectionState));
                                }

                                try
                                {
                                    // A subscriber that throws is logged and ignored, so the
                                    // connection thread is still started.
                                    if (ConnectionEventHandler != null)
                                        ConnectionEventHandler(this, new ConnectionManagerEventArgs(
                                            ConnectionState.PreparingDevice, row.Name, "", GetType()));
                                }
                                catch (Exception eEvent)
                                {
                                    if (logger != null)
                                        logger.Debug(eEvent.Message + eEvent.StackTrace);
                                }

                                // The connection work runs on a background thread kept in
                                // asyncConnectionThread; IsBackground means it does not keep the
                                // process alive. The method returns as soon as the thread starts,
                                // so the result is not known here.
                                switch (row.ProfileTypeId)
                                {
                                    case (int)ProfileType.WirelessLAN:
                                        asyncConnectionThread = new Thread(new ThreadStart(this.ProcessWirelessConnection));
                                        asyncConnectionThread.Name = "ProcessWirelessConnection thread";
                                        asyncConnectionThread.IsBackground = true;
                                        asyncConnectionThread.Start();
                                        break;
                                    case (int)ProfileType.InternetNetworkDialUp:
                                    case (int)ProfileType.RemoteAccessService:
                                        asyncConnectionThread = new Thread(new ThreadStart(this.ProcessRasConnection));
                                        asyncConnectionThread.Name = "ProcessRasConnection thread";
                                        asyncConnectionThread.IsBackground = true;
                                        asyncConnectionThread.Start();
                                        break;

                                    // Any other profile type throws code 17, and the outer catch
                                    // turns it into the failure event below.
                                    default:
                                        if (logger != null)
                                            logger.DebugFormat("Profile type {0} not supported.",
                                        ((SmartConnectDataSet.Table1ChangingRow)((SmartConnectDataSet.TransportsPriorityRow2)row.GetParentRow("ProfilesPriority_Strategy")).
                                            GetParentRow("ProfilesPriority_Strategy")).Label);

                                        throw new SmartConnectException(17L);
                                }

                                // Returning here skips the failure handling at the end of the
                                // method.
                                return;
                            }
                        }
                    }
                }
            }
            catch (System.Data.RowNotInTableException rntex)
            {
                // RowNotInTableException and any other exception end the search; both fall through
                // to the failure handling below after logging.
                if (logger != null)
                    logger.Debug(rntex.Message + rntex.StackTrace);

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    logger.Info("Skip this connection.");
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Debug(e.Message + e.StackTrace);
            }

            // Reached when every profile type is used up or an exception stopped the search.
            // Clearing activeStrategy makes the next launch start from profile id -1, but
            // cachedWirelessRows and pendingCount keep their values unless the wireless list ran
            // out.
            activeDevice = null;
            activeStrategy = null;

            if (logger != null)
                logger.Debug("LaunchDataConnection: Connection process failed.");
            
            // Listeners get an Unknown state carrying ER_NO_PROFILE_TO_CONNECT. Unlike the
            // PreparingDevice event, this call is not wrapped, so an exception from a handler
            // reaches the caller.
            if (ConnectionEventHandler != null)
                ConnectionEventHandler(this, new ConnectionManagerEventArgs(
                    ConnectionState.Unknown, "", "ER_NO_PROFILE_TO_CONNECT", typeof(ConnectionProfile)));

        }

        /// <summary>
        /// StopDataConnection function
        /// </summary>
        /// <param name="aborted">True if the stop was made by user, False otherwise</param>
        public void StopDataConnection(bool aborted)
        {
            // Only the first stop runs while isStopping is set; repeated calls return quietly
            // until LaunchDataConnection clears the flag.
            if (!isStopping)
            {
                // The user-abort flag is stored in stoppedByUser, which LaunchDataConnection
                // clears again.
                stoppedByUser = aborted;
                isStopping = true;
            }
            else
            {
                return;
            }
            if (logger != null)
                logger.Warning("StopDataConnection.");

            // isStopping is already true when this throws, so further stop calls return early
            // until LaunchDataConnection clears the flag.
            if (!isInitialized)
            {
                if (logger != null)
                    logger.Debug("StopDataConnection: Not initialized.");

                throw new SmartConnectException(5L);
            }

            try
            {
                // The disconnection runs on a background thread so the caller does not wait for
                // the retry loop; if the thread cannot be started the error is logged, not thrown.
                asyncDisconnectionThread = new Thread(new ThreadStart(this.DisconnectAsynchronously));
                asyncDisconnectionThread.Name = "DataConnectionReleased thread";
                asyncDisconnectionThread.IsBackground = true;
                asyncDisconnectionThread.Start();
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Error(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Releases the current data connection.
        /// </summary>
        protected void DisconnectAsynchronously()
        {
            // The strategy, profile and book name are captured before ResetSelection, so the
            // disconnection works on the values in use at stop time whatever that call changes.
            SmartConnectDataSet.StrategyRow2 strategyRow = activeStrategy;
            ConnectionProfile connectionProfile = currentProfile;
            string label = bookName;

            ResetSelection();

            // With no strategy or no profile there is nothing to disconnect, and listeners still
            // receive a Disconnected event.
            if (strategyRow == null || connectionProfile == null)
            {
                OnConnectionManagerEvent(this, new ConnectionManagerEventArgs(
                    ConnectionState.Disconnected, "", "AsynchronousDisconnection", typeof(ConnectionProfile)));
                return;
            }

            // Any exception from the wait, the book selection or the disconnect calls reaches the
            // outer catch and is reported as Failed.
            try
            {
                WaitForConnectionTerminated();

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    logger.Info("AsynchronousDisconnection: " + label + "/" + connectionProfile.Name);

                // If the profile is not in the book now selected, the book saved at stop time is
                // selected again before Disconnect is called.
                if (connectionManager.GetProfile(connectionProfile.Name) == null)
                {
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.InfoFormat("AsynchronousDisconnection: profile not found, set the default profile book to {0}.",
                            label);

                    connectionManager.SelectBook(label);
                }

                // A first disconnect with a pause before the retry loop, which issues at least one
                // more.
                connectionManager.Disconnect(connectionProfile);
                Thread.Sleep(retryIntervalMs); // Let the connection process.
                //Second Attempt
                int loopCount = 0;
                // Disconnect repeats every retryIntervalMs until connectionState reads
                // StateDisconnected or the limit disconnectTimeout / 8 (integer division) is
                // passed. The post-increment runs before the state test, so loopCount ends equal
                // to the number of passes. Example: disconnectTimeout 40 gives limit 5; if the
                // state never changes there are 6 passes and loopCount is 6, while a disconnect
                // seen after the first pass leaves it at 1.
                do
                {
                    connectionManager.Disconnect(connectionProfile);
                    Thread.Sleep(retryIntervalMs);

                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        logger.InfoFormat("AsynchronousDisconnection: current state {0}.",
                            connectionState.ToString());
                }
                while (loopCount++ < (disconnectTimeout / 8) && connectionState != ConnectionStatus.StateDisconnected);

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    logger.InfoFormat("AsynchronousDisconnection: current state {0} - Loop counter: {1}.",
                        connectionState, loopCount);

                // The forced-disconnection event is raised only when loopCount is exactly 8.
                // Example: disconnectTimeout 56 gives a limit of 7, so a state that never changes
                // ends after eight passes with loopCount 8.
                if (loopCount == 8)
                {
                    OnConnectionManagerEvent(this, new ConnectionManagerEventArgs(
                    ConnectionState.Disconnected, connectionProfile.Name, "Force disconnection", typeof(ConnectionProfile)));
                }

                try
                {
                    // A WLAN profile whose Type flag is true is removed from the book saved at
                    // stop time, after the disconnect loop.
                    if ((connectionProfile is ConnectionProfileWirelessLan) == true)
                    {
                        if (((ConnectionProfileWirelessLan)connectionProfile).Type == true)
                        {
                            connectionManager.SelectBook(label);

                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                logger.InfoFormat("AsynchronousDisconnection: remove profile {0}.",
                                    connectionProfile.Name);

                            connectionManager.RemoveProfile(connectionProfile);
                        }
                    }
                }
                catch (Exception eProfile)
                {
                    if (logger != null)
                        logger.Debug(eProfile.Message + eProfile.StackTrace);

                    // A failure while removing the profile is reported as Disconnected with the
                    // error message, not as Failed, since the disconnect itself already ran.
                    OnConnectionManagerEvent(this, new ConnectionManagerEventArgs(
                        ConnectionState.Disconnected, connectionProfile.Name, eProfile.Message, typeof(ConnectionProfile)));
                }
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Debug(e.Message + e.StackTrace);

                // Errors outside the profile removal end with a Failed event that names the
                // profile and carries the message.
                OnConnectionManagerEvent(this, new ConnectionManagerEventArgs(
                    ConnectionState.Failed, connectionProfile.Name, e.Message, typeof(ConnectionProfile)));
            }
        }

        /// <summary>
        /// ModifyProfileTypesPriority function
        /// </summary>
        /// <param name="profileToModify">Profile to modify</param>
        /// <exception cref="SmartConnectException"/>
        public void ModifyProfileTypesPriority(NetworkProfile profileToModify)
        {
            if (logger != null)
                logger.WarningFormat("ModifyProfileTypesPriority.", profileToModify);

            // Code 5 is the not-initialized code every public method here throws; a null profile
            // raises code 3 below.
            if (!isInitialized)
            {
                if (logger != null)
                    logger.Debug("ModifyProfileTypesPriority: Not initialized.");

                throw new SmartConnectException(5L);
            }

            if (profileToModify == null)
            {
                if (logger != null)
                    logger.Debug("ModifyProfileTypesPriority: Not initialized.");

                throw new SmartConnectException(3L);
            }

            // ProfileId is used as a row position in ProfilesPriority, not as a key lookup, so the
            // id must equal the row's index. An out-of-range id throws inside the try and comes
            // back as SmartConnectException.
            try
            {
                ((SmartConnectDataSet.ProfilesPriorityRow2)dataSet.ProfilesPriority.Rows[profileToModify.ProfileId]).Priority =
                    profileToModify.Priority;

                // AcceptChanges on the whole data set commits this edit together with any other
                // pending change in any table.
                dataSet.AcceptChanges();
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Debug(e.Message + e.StackTrace);

                // RejectChanges likewise rolls back every uncommitted change in the data set, not
                // only this edit, before the error is thrown again as SmartConnectException with
                // the original message.
                dataSet.RejectChanges();
                throw new SmartConnectException(e.Message);
            }
        }

        /// <summary>
        /// Update Profiles Pool Priorities on DataSet.
        /// </summary>
        public void UpdateProfilesPoolPriority()
        {
            if (logger != null)
                logger.Warning("UpdateProfilesPoolPriority.");

            if (!isInitialized)
            {
                if (logger != null)
                    logger.Debug("UpdateProfilesPoolPriority: Not initialized.");

                throw new SmartConnectException(5L);
            }

            try
            {
                // Every pool row with a non-negative PoolId is reviewed in PoolId order. Select
                // returns an array, so deleting rows inside the loop does not disturb the
                // iteration.
                SmartConnectDataSet.ProfilesPoolsRow[] profilesPoolsRows =
                    (SmartConnectDataSet.ProfilesPoolsRow[])dataSet.ProfilesPools.Select(
                    "PoolId >= 0", "PoolId");

                if (profilesPoolsRows != null && profilesPoolsRows.Length != 0)
                {
                    SmartConnectDataSet.StrategyRow2 strategyRow;

                    foreach (SmartConnectDataSet.ProfilesPoolsRow profilesPoolsRow in profilesPoolsRows)
                    {
                        strategyRow = (SmartConnectDataSet.StrategyRow2)profilesPoolsRow.GetParentRow("FK_Strategy_ProfilesPools");

                        // A row is deleted when its strategy's profile type is excluded, or when
                        // the strategy has a wireless type other than -1 that is excluded.
                        // Otherwise its Priority is copied from the profile type's priority
                        // through GetProfilesPriority.
                        if (strategyRow != null && IsExcludedProfileTypesPriority(strategyRow.ProfileTypeId))
                        {
                            profilesPoolsRow.Delete();
                        }
                        else if (strategyRow.WirelessProfileTypeId != -1 &&
                            IsExcludedWirelessProfileTypesPriority(strategyRow.WirelessProfileTypeId))
                        {
                            profilesPoolsRow.Delete();
                        }
                        else if (strategyRow != null)
                        {
                            profilesPoolsRow.Priority = GetProfilesPriority((ProfileType)strategyRow.ProfileTypeId);
                        }
                    }
                }

                // Accepting changes on ProfilesPools turns the Delete calls into real removals and
                // commits the new priorities; on error the whole data set is rolled back instead.
                dataSet.ProfilesPools.AcceptChanges();
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Debug(e.Message + e.StackTrace);

                dataSet.RejectChanges();
                throw new SmartConnectException(e.Message);
            }
        }

        /// <summary>
        /// Update Wireless Profiles Pool Priorities on DataSet.
        /// </summary>
        public void UpdateWirelessProfilesPoolPriority()
        {
            if (logger != null)
                logger.Warning("UpdateWirelessProfilesPoolPriority.");

            if (!isInitialized)
            {
                if (logger != null)
                    logger.Debug("UpdateWirelessProfilesPoolPriority: Not initialized.");

                throw new SmartConnectException(5L);
            }

            try
            {
                // Only pool rows with a non-negative PoolId that carry a Bssid are reviewed,
                // ordered by PoolId.
                SmartConnectDataSet.ProfilesPoolsRow[] profilesPoolsRows =
                    (SmartConnectDataSet.ProfilesPoolsRow[])dataSet.ProfilesPools.Select(string.Format(
                    "PoolId >= 0 AND Bssid <> '' AND Bssid <> '{0}'", DBNull.Value),
                    "PoolId");

                if (profilesPoolsRows != null && profilesPoolsRows.Length != 0)
                {
                    SmartConnectDataSet.StrategyRow2 strategyRow;

                    foreach (SmartConnectDataSet.ProfilesPoolsRow profilesPoolsRow in profilesPoolsRows)
                    {
                        strategyRow = (SmartConnectDataSet.StrategyRow2)profilesPoolsRow.GetParentRow("FK_Strategy_ProfilesPools");

                        // A row whose strategy has an excluded wireless profile type is deleted,
                        // and the rest get Priority refreshed from their profile type. Unlike
                        // UpdateProfilesPoolPriority, the profile-type exclusion list is not
                        // consulted.
                        if (strategyRow != null && IsExcludedWirelessProfileTypesPriority(strategyRow.WirelessProfileTypeId))
                        {
                            profilesPoolsRow.Delete();
                        }
                        else if (strategyRow.WirelessProfileTypeId != -1 &&
                            IsExcludedWirelessProfileTypesPriority(strategyRow.WirelessProfileTypeId))
                        {
                            profilesPoolsRow.Delete();
                        }
                        else if (strategyRow != null)
                        {
                            profilesPoolsRow.Priority = GetProfilesPriority((ProfileType)strategyRow.ProfileTypeId);
                        }
                    }
                }

                // Commit and rollback work as in UpdateProfilesPoolPriority: deletions become
                // final on AcceptChanges, and any exception rolls back the whole data set and is
                // thrown again as SmartConnectException.
                dataSet.ProfilesPools.AcceptChanges();
            }
            catch (Exception e)
            {
                if (logger != null)
                    logger.Debug(e.Message + e.StackTrace);

                dataSet.RejectChanges();
                throw new SmartConnectException(e.Message);
            }
        }
    }
}
