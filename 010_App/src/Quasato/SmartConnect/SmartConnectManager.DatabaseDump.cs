/*
 * This part of SmartConnectManager enumerates network profiles from the shared dataSet, writes
 * debug dumps of its tables, and provides private helpers for pool lookup, internet-pool
 * exclusion, row deletion and selection reset. The dump methods only read, through Select and the
 * named parent and child relations. Their per-row Info lines appear only when logger is set and
 * its Severity equals Debug exactly. The lookup helpers build DataTable.Select filter strings from
 * values passed through EscapeFilterValue. They mostly report "nothing found" as null, but
 * GetPoolSettingsForStrategy returns an empty array when PoolSettings has rows and none match.
 */
namespace Quasato.SmartConnect
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;

  using ActiveSync;
  using App.Contacts.Simulator;
  using global::SmartConnect;

  /// <summary>
  /// Manage apps connectivities transport and profiles.
  /// </summary>
  public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>
  {
    #region Fields

    /// <summary>
    /// Name of the module.
    /// </summary>
    private static readonly string ModuleName = "SmartConnect";

    #endregion

    #region IEnumerable<NetworkProfile> Membres

    /// <summary>
    /// Return the prototype of all enumeration methodes.
    /// </summary>
    /// <returns>Returns the prototype of all enumeration methodes.</returns>
    public IEnumerator<NetworkProfile> GetEnumerator()
    {
      // The filter keeps rows with a non-negative ProfileTypeId, and the sort orders them by
      // ascending Priority. Because this is an iterator, Select runs on the first MoveNext rather
      // than when GetEnumerator is called. Its result is an array, so rows added during the
      // enumeration are not seen.
      foreach (SmartConnectDataSet.ProfilesPriorityRow2 priority in dataSet.ProfilesPriority.Select("ProfileTypeId >= 0", "Priority"))
      {
        // Every selected priority row needs a parent ProfileTypes row through this relation,
        // because Label is read from that parent without a null check.
        yield return new NetworkProfile(priority.ProfileTypeId,
          ((SmartConnectDataSet.ProfileTypesRow2) priority.GetParentRow("ProfilesPriority_ProfileTypes")).Label, priority.Priority);
      }
    }

    /// <summary>
    /// Return the prototype of all enumeration methodes.
    /// </summary>
    /// <returns>Returns the prototype of all enumeration methodes.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      // The non-generic enumerator delegates to the typed one, so both yield the same ordered
      // sequence.
      return GetEnumerator();
    }

    #endregion

    #region Methods

    #region DumpStrategies

    /// <summary>
    /// Dumps the strategies for the device.
    /// </summary>
    /// <param name="strategies">The strategies.</param>
    private void DumpStrategies(SmartConnectDataSet.StrategyRow2[] strategies)
    {
      // The check is an equality test against Debug, so any other severity suppresses these trace
      // lines entirely.
      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info(">>> DumpStrategies.");
      }

      // Null and empty input are reported through logger.Debug without the Severity test used for
      // the other lines, and nothing else happens.
      if (strategies == null || strategies.Length == 0)
      {
        if (logger != null)
        {
          logger.Debug("DumpStrategies: Null parameters.");
        }
      }
      else
      {
        foreach (SmartConnectDataSet.StrategyRow2 strategyRow in strategies)
        {
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.Info(string.Format("{0} - ProfileId:{1} - DeviceId:{2} - Name:{3} - Book:{4} - ProfileTypeId:{5} - WProfileTypeId:{6} - ssid:{7}/{8}",
                        strategyRow.Table.TableName,
                        strategyRow.ProfileId, strategyRow.DeviceId, strategyRow.Name, strategyRow.Book, strategyRow.ProfileTypeId, strategyRow.WirelessProfileTypeId, strategyRow.Ssid == null ? "(null)" : strategyRow.Ssid, strategyRow.Bssid == null ? "(null)" : strategyRow.Bssid));
          }

          // The pool rows are fetched through FK_Strategy_ProfilesPools even when severity is not
          // Debug. In that case they are only iterated and nothing is logged.
          SmartConnectDataSet.ProfilesPoolsRow[] poolRows = (SmartConnectDataSet.ProfilesPoolsRow[]) strategyRow.GetChildRows("FK_Strategy_ProfilesPools");

          // A strategy with no pools has already had its own line logged, so the loop just moves
          // on to the next strategy.
          if (poolRows == null || poolRows.Length == 0)
          {
            continue;
          }

          foreach (SmartConnectDataSet.ProfilesPoolsRow poolRow in poolRows)
          {
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
            {
              // The pool label comes from the parent Pools row, so each ProfilesPools row must
              // have that parent. Otherwise reading Label fails.
              logger.Info(string.Format("{0} - PoolId:{1}/{2} - ProfileId:{3} - Name:{4} - Priority:{5} - Bssid:{6}.", 
                poolRow.Table.TableName, poolRow.PoolId,
                ((SmartConnectDataSet.PoolsRow2) poolRow.GetParentRow("FK_Pools_ProfilesPools")).Label, poolRow.ProfileId, poolRow.ProfileName, poolRow.Priority, poolRow.Bssid == null ? "(null)" : poolRow.Bssid));
            }
          }
        }
      }

      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info("<<< DumpStrategies.");
      }
    }

    #endregion

    #region DumpTransportsPriority

    /// <summary>
    /// Dumps the transport priority.
    /// </summary>
    /// <param name="transportPriorities">The transport priorities.</param>
    private void DumpTransportsPriority(SmartConnectDataSet.TransportsPriorityRow2[] transportPriorities)
    {
      // The same enter, dump, exit pattern as DumpStrategies applies, here over transport priority
      // rows.
      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info(">>> DumpTransportsPriority.");
      }

      if (transportPriorities == null || transportPriorities.Length == 0)
      {
        if (logger != null)
        {
          logger.Debug("DumpTransportsPriority: Null parameters.");
        }
      }
      else
      {
        foreach (SmartConnectDataSet.TransportsPriorityRow2 transportPriorityRow in transportPriorities)
        {
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            // The transport label is read from the parent row of the
            // TransportsPriority_TransportTypes relation, which must exist for each row.
            logger.Info(string.Format("{0} - {1} - Priority:{2}.", transportPriorityRow.Table.TableName,
              ((SmartConnectDataSet.Table1ChangingRow) transportPriorityRow.GetParentRow("TransportsPriority_TransportTypes")).Label, transportPriorityRow.Priority));
          }
        }
      }

      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info("<<< DumpTransportsPriority.");
      }
    }

    #endregion

    #region DumpDatabase

    /// <summary>
    /// Dumps the database.
    /// </summary>
    private void DumpDatabase()
    {
      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info(">>> DumpDatabase.");
      }

      // Every Versions row is listed with the name of the table's first column and its DBVersion
      // value.
      foreach (System.Data.DataRow row in dataSet.Versions.Select())
      {
        SmartConnectDataSet.Table5ChangingRow versionRow = (SmartConnectDataSet.Table5ChangingRow) row;
        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
        {
          logger.Info(string.Format("{0} - {1} - {2}.", versionRow.Table.TableName,
                      versionRow.Table.Columns[0].ColumnName, versionRow.DBVersion));
        }
      }

      foreach (System.Data.DataRow row in dataSet.ProfilesPriority.Select())
      {
        SmartConnectDataSet.ProfilesPriorityRow2 priorityRow = (SmartConnectDataSet.ProfilesPriorityRow2) row;
        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
        {
          // The label is looked up by row position, not by key. ProfileTypeId must therefore equal
          // the row index in ProfileTypes. For example, an id of 2 reads the third row, and an id
          // past the last row throws IndexOutOfRangeException.
          logger.Info(string.Format("{0} - {1} - {2}.", priorityRow.Table.TableName,
                      ((SmartConnectDataSet.ProfileTypesRow2) dataSet.ProfileTypes.Rows[priorityRow.ProfileTypeId]).Label, priorityRow.Priority));
        }
      }

      foreach (System.Data.DataRow row in dataSet.WirelessProfilesPriority.Select())
      {
        SmartConnectDataSet.WirelessProfilesPriorityRow2 priorityRow = (SmartConnectDataSet.WirelessProfilesPriorityRow2) row;
        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
        {
          // This uses the same positional lookup, so WirelessProfileTypeId must match a row index
          // in WirelessProfileTypes.
          logger.Info(string.Format("{0} - {1} - {2}.", priorityRow.Table.TableName,
                      ((SmartConnectDataSet.WirelessProfileTypesRow2) dataSet.WirelessProfileTypes.Rows[priorityRow.WirelessProfileTypeId]).Label, priorityRow.Priority));
        }
      }

      foreach (System.Data.DataRow row in dataSet.WirelessDevicesPriority.Select())
      {
        SmartConnectDataSet.WirelessDevicesPriorityRow2 priorityRow = (SmartConnectDataSet.WirelessDevicesPriorityRow2) row;
        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
        {
          // WirelessDeviceTypeId is also used as a row index into WirelessDeviceTypes.
          logger.Info(string.Format("{0} - {1} - {2}.", priorityRow.Table.TableName,
                      ((SmartConnectDataSet.Table4Row) dataSet.WirelessDeviceTypes.Rows[priorityRow.WirelessDeviceTypeId]).Label, priorityRow.Priority));
        }
      }

      // When Devices has rows, strategies are reached only through their device, so a Strategy row
      // with no device in the table is not listed. Only an empty Devices table makes the else
      // branch dump the whole Strategy table.
      if (dataSet.Devices.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.Devices.Select())
        {
          SmartConnectDataSet.DevicesRow2 deviceRow = (SmartConnectDataSet.DevicesRow2) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.Info(string.Format("{0} - DeviceId:{1} - Name:{2} - SN:{3} - xportType:{4} - imsi:{5}.",
              deviceRow.Table.TableName, deviceRow.DeviceId, deviceRow.Name, deviceRow.SerialNumber, deviceRow.TransportTypeId, deviceRow.Imsi == null ? "(null)" : deviceRow.Imsi));
          }
          // Child strategies come through FK_Devices_Strategy. Each strategy's pools are then
          // dumped with the same layout as DumpStrategies, except that Bssid comes before
          // Priority.
          SmartConnectDataSet.StrategyRow2[] strategyRows = (SmartConnectDataSet.StrategyRow2[]) deviceRow.GetChildRows("FK_Devices_Strategy");
          if (strategyRows != null && strategyRows.Length != 0)
          {
            foreach (SmartConnectDataSet.StrategyRow2 strategyRow in strategyRows)
            {
              if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
              {
                logger.Info(string.Format("{0} - ProfileId:{1} - DeviceId:{2} - Name:{3} - Book:{4} - ProfileTypeId:{5} - WProfileTypeId:{6} - ssid:{7}/{8}.",
                            strategyRow.Table.TableName, strategyRow.ProfileId, strategyRow.DeviceId, strategyRow.Name, strategyRow.Book, strategyRow.ProfileTypeId, strategyRow.WirelessProfileTypeId, strategyRow.Ssid == null ? "(null)" : strategyRow.Ssid, strategyRow.Bssid == null ? "(null)" : strategyRow.Bssid));
              }

              SmartConnectDataSet.ProfilesPoolsRow[] poolRows = (SmartConnectDataSet.ProfilesPoolsRow[]) strategyRow.GetChildRows("FK_Strategy_ProfilesPools");

              if (poolRows == null || poolRows.Length == 0)
              {
                continue;
              }

              foreach (SmartConnectDataSet.ProfilesPoolsRow poolRow in poolRows)
              {
                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                {
                  logger.Info(string.Format("{0} - PoolId:{1}/{2} - ProfileId:{3} - Name:{4} - Bssid:{5} - Priority:{6}.",
                    poolRow.Table.TableName, poolRow.PoolId,
                    ((SmartConnectDataSet.PoolsRow2) poolRow.GetParentRow("FK_Pools_ProfilesPools")).Label, poolRow.ProfileId, poolRow.ProfileName, poolRow.Bssid == null ? "(null)" : poolRow.Bssid, poolRow.Priority));
                }
              }
            }
          }
          else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            // A device with no child strategies gets a single line naming it.
            logger.InfoFormat("No strategy for {0}.", new object[] { deviceRow.Name });
          }
        }
      }
      else
      {
        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
        {
          logger.InfoFormat("{0} is empty.", new object[] { dataSet.Devices.TableName });
        }

        // This is the fallback when Devices is empty. Each Strategy row is logged with a shorter
        // format that omits the wireless profile type and SSID.
        if (dataSet.Strategy.Rows.Count == 0)
        {
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("{0} is empty.", new object[] { dataSet.Strategy.TableName });
          }
        }
        else
        {
          foreach (System.Data.DataRow row in dataSet.Strategy.Select())
          {
            SmartConnectDataSet.StrategyRow2 strategyRow = (SmartConnectDataSet.StrategyRow2) row;
            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
            {
              logger.Info(string.Format("{0} - ProfileId:{1} - DeviceId:{2} - Name:{3} - Bssid:{4} - Book:{5} - ProfileType:{6}",
                strategyRow.Table.TableName,
                strategyRow.ProfileId, strategyRow.DeviceId, strategyRow.Name,
                strategyRow.Bssid == null ? "(null)" : strategyRow.Bssid, strategyRow.Book, strategyRow.ProfileTypeId));
            }
          }
        }
      }

      // Each remaining table follows one pattern: if it has rows, every row is logged; if it is
      // empty, a single "is empty" line naming the table is written.
      if (dataSet.AuthorizedImsi.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.AuthorizedImsi.Select())
        {
          SmartConnectDataSet.AuthorizedImsiRow2 authorizedImsi = (SmartConnectDataSet.AuthorizedImsiRow2) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("{0} - {1}", new object[] { authorizedImsi.Table.TableName, authorizedImsi.Imsi });
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.AuthorizedImsi.TableName });
      }

      if (dataSet.FriendlyHotspots.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.FriendlyHotspots.Select())
        {
          SmartConnectDataSet.FriendlyHotspotsRow friendlyHotspot = (SmartConnectDataSet.FriendlyHotspotsRow) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.Info(string.Format("{0} - {1} - {2}", friendlyHotspot.Table.TableName, friendlyHotspot.Ssid, friendlyHotspot.Bssid));
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.FriendlyHotspots.TableName });
      }

      if (dataSet.ExcludedProfileTypesPriority.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.ExcludedProfileTypesPriority.Select())
        {
          SmartConnectDataSet.ExcludedProfileTypesPriorityRow excludedProfileTypesPriority = (SmartConnectDataSet.ExcludedProfileTypesPriorityRow) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("{0} - {1}", new object[] { excludedProfileTypesPriority.Table.TableName, excludedProfileTypesPriority.ProfileTypeId });
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.ExcludedProfileTypesPriority.TableName });
      }

      if (dataSet.ExcludedWirelessProfilesPriority.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.ExcludedWirelessProfilesPriority.Select())
        {
          SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow excludedWirelessProfilesPriority = (SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("{0} - {1}", new object[] { excludedWirelessProfilesPriority.Table.TableName, excludedWirelessProfilesPriority.WirelessProfileTypeId });
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.ExcludedWirelessProfilesPriority.TableName });
      }

      if (dataSet.Pools.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.Pools.Select())
        {
          SmartConnectDataSet.PoolsRow2 pool = (SmartConnectDataSet.PoolsRow2) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("{0} - Id:{1} - Lb:{2} - ro:{3}.", new object[] { pool.Table.TableName, pool.PoolId, pool.Label, pool.Readonly });
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.Pools.TableName });
      }

      if (dataSet.PoolSettings.Count != 0)
      {
        foreach (System.Data.DataRow row in dataSet.PoolSettings.Select())
        {
          SmartConnectDataSet.PoolProfileRow ps = (SmartConnectDataSet.PoolProfileRow) row;
          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            // The pool label is found by a PoolId query on Pools, followed by taking the first
            // element. A PoolSettings row with no matching pool throws IndexOutOfRangeException,
            // but only under Debug severity, since the arguments are built inside the check.
            logger.InfoFormat("{0} - Id:{1} - Lb:{2} - Name:{3} - Bssid:{4} - Pr:{5}.",
                        new object[] { ps.Table.TableName, ps.PoolId, ((SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(string.Format("PoolId = '{0}'", ps.PoolId)))[0].Label, ps.ProfileName, ps.Bssid == null ? "(null)" : ps.Bssid, ps.Priority });
          }
        }
      }
      else if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("{0} is empty.", new object[] { dataSet.PoolSettings.TableName });
      }

      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info("<<< DumpDatabase.");
      }
    }

    #endregion

    /// <summary>
    /// Reinitialize state variables used by SelectStrategy and ReleaseConnect methods.
    /// </summary>
    private void ResetSelection()
    {
      // All four pieces of selection state are cleared together. After this, activeStrategy and
      // activeDevice are null and pendingCount is zero, whatever their values were before.
      dataConnectionRequested = false;
      activeStrategy = null;
      activeDevice = null;
      pendingCount = 0;
    }

    #region Private

    /// <summary>
    /// Get the specified strategy name pool settings.
    /// </summary>
    /// <param name="strategyRow">The strategy row.</param>
    /// <returns>The pool settings.</returns>
    private SmartConnectDataSet.PoolProfileRow[] GetPoolSettingsForStrategy(SmartConnectDataSet.StrategyRow2 strategyRow)
    {
      // An empty PoolSettings table gives null. A non-empty table with no match gives an empty
      // array from Select, so callers must handle both.
      if (dataSet.PoolSettings.Count == 0)
      {
        return null;
      }

      SmartConnectDataSet.PoolProfileRow[] poolSettings = null;
      // A null Bssid matches on profile name alone. For example, a strategy named Office with no
      // Bssid matches every Office row, whatever its Bssid. Only a null Bssid counts as missing
      // here; an empty string is still used in the filter. Results are sorted by PoolId in both
      // branches.
      if (strategyRow.Bssid != null)
      {
        poolSettings = (SmartConnectDataSet.PoolProfileRow[]) dataSet.PoolSettings.Select(
          string.Format("ProfileName = '{0}' AND Bssid = '{1}'", EscapeFilterValue(strategyRow.Name), EscapeFilterValue(strategyRow.Bssid)), "PoolId");
      }
      else
      {
        poolSettings = (SmartConnectDataSet.PoolProfileRow[]) dataSet.PoolSettings.Select(
          string.Format("ProfileName = '{0}'", EscapeFilterValue(strategyRow.Name)), "PoolId");
      }
      return poolSettings;
    }

    /// <summary>
    /// Deletes the specified row of a parent table and all child rows under it automatically.
    /// </summary>
    /// <param name="row">The selcted row.</param>
    private void DeleteRowWithChildren(DataRow row)
    {
      // The relations come from Devices, so row must be a Devices row. DataRow.GetChildRows throws
      // ArgumentException for a relation whose parent table is not the row's table.
      foreach (DataRelation tableRelation in dataSet.Devices.ChildRelations)
      {
        // Only relations backed by a foreign key constraint are followed. Only direct children are
        // deleted by this loop.
        if (tableRelation.ChildKeyConstraint != null)
        {
          // GetChildRows returns an array, so deleting the rows while looping over it does not
          // disturb the iteration.
          foreach (DataRow childRow in row.GetChildRows(tableRelation))
          {
            childRow.Delete();
          }
        }
      }

      // The parent is deleted after its children. As with any DataRow.Delete, a row that was never
      // accepted is removed, while others stay marked Deleted until changes are accepted.
      row.Delete();
    }

    /// <summary>
    /// Gets the pools for the specified profile name.
    /// </summary>
    /// <param name="profileName">Name of the profile.</param>
    /// <param name="bssid">The bssid.</param>
    /// <returns>
    /// List of pool items.
    /// </returns>
    private IList<ControlFile> GetPoolsFromProfile2(string profileName, string bssid)
    {
      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.Info("GetPoolsFromProfile.");
      }

      // Before initialization the method returns null, and it does not touch dataSet.
      if (!isInitialized)
      {
        if (logger != null)
        {
          logger.Debug("GetPoolsFromProfile: Not initialized.");
        }

        return null;
      }

      // Both null and empty profile names are rejected with null.
      if (string.IsNullOrEmpty(profileName))
      {
        if (logger != null)
        {
          logger.Debug("GetPoolsFromProfile: Wrong parameters.");
        }

        return null;
      }

      if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
      {
        logger.InfoFormat("GetPoolsFromProfile: {0}.", new object[] { profileName });
      }

      SmartConnectDataSet.ProfilesPoolsRow[] rows = null;

      // Here an empty bssid is treated like a missing one, unlike GetPoolSettingsForStrategy,
      // which tests only for null. The two helpers can therefore match different rows for the same
      // empty value.
      if (!string.IsNullOrEmpty(bssid))
      {
        rows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(
          string.Format("ProfileName = '{0}' AND Bssid = '{1}'", EscapeFilterValue(profileName), EscapeFilterValue(bssid)), "PoolId");
      }
      else
      {
        rows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(
          string.Format("ProfileName = '{0}'", EscapeFilterValue(profileName)), "PoolId");
      }

      // No matching ProfilesPools rows means null rather than an empty list.
      if (rows == null || rows.Length == 0)
      {
        return null;
      }

      IList<ControlFile> pools = new List<ControlFile>();
      foreach (SmartConnectDataSet.ProfilesPoolsRow row in rows)
      {
        SmartConnectDataSet.PoolsRow2 poolRow = (SmartConnectDataSet.PoolsRow2) row.GetParentRow("FK_Pools_ProfilesPools");
        // Rows without a parent pool are skipped, so the list can be shorter than the matched
        // rows. The PoolId comes from the ProfilesPools row, while the label and readonly flag
        // come from the parent Pools row.
        if (poolRow != null)
        {
          ControlFile pool = new ControlFile(row.PoolId, poolRow.Label, poolRow.Readonly);

          if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
          {
            logger.InfoFormat("GetPoolsFromProfile: Add pool {0}.", new object[] { pool.Label });
          }

          pools.Add(pool);
        }
      }

      // If every matched row lacked a parent pool, the result is null as well. Callers therefore
      // never receive an empty list.
      if (pools.Count == 0)
      {
        return null;
      }

      return pools;
    }

    /// <summary>
    /// Determines whether the specified strategy is excluded from the internet pool.
    /// </summary>
    /// <param name="strategyRow">The strategy row.</param>
    /// <returns>
    /// True if the specified strategy is excluded from the internet pool; otherwise, false.
    /// </returns>
    private bool IsExcludedFromInternet(SmartConnectDataSet.StrategyRow2 strategyRow)
    {
      // A null strategy counts as not excluded.
      if (strategyRow == null)
      {
        return false;
      }

      // Any exception from building or running the query is swallowed, and the strategy is then
      // reported as not excluded.
      try
      {
        SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[] rows = (SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[]) dataSet.ExcludedProfilesFromInternetPool.Select(
          string.Format("profileName = '{0}'", EscapeFilterValue(strategyRow.Name)));

        // A single row whose profileName equals the strategy name is enough to mark the strategy
        // as excluded.
        if (rows != null && rows.Length > 0)
        {
          return true;
        }
      }
      catch (Exception)
      {
      }

      return false;
    }

    #endregion

    #endregion
  }
}
