/*
 * Maintains the exclusion lists, the authorized IMSI list, the wireless profile priorities, the
 * friendly hotspot lookup and the connection pools, all held in the manager's typed
 * SmartConnectDataSet and read through filtered DataTable.Select queries. Except for the
 * credential setter, each public method first checks the shared isInitialized flag. Depending on
 * the method, an uninitialized manager makes it throw SmartConnectException, return null, false or
 * -1, or simply return. Most writers stage a change on the dataset and then call AcceptChanges to
 * commit it, while their catch blocks call RejectChanges to drop whatever is still pending. Reads
 * copy row values into new DeviceProfile or ControlFile objects instead of handing out rows, and
 * pool assignment joins Strategy and ProfilesPriority rows into ProfilesPools.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;

using Microsoft.ApplicationBlocks.Updater;

using Quasato;
using Quasato.Connection;
using System.Collections;

using SmartConnect;
using ActiveSync;
using CountedFields;
using App.Obex;
using App.Connectivity;
using App.Contacts2;
using App.Contacts.Simulator;

namespace Quasato.SmartConnect
{
	/// <summary>
	/// SmartConnect Managment class.
	/// </summary>
	public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>
	{
		/// <summary>
		/// Reset the exclusion list.
		/// </summary>
		public void ResetExcludedProfileTypesPriority ()
		{
			// Clearing the table and committing it empties the whole priority exclusion list in
			// one step. A throw is logged, pending changes are rejected, and the error is rethrown
			// as a SmartConnectException that carries only the original message.
			if (logger != null)
				logger.Warning ("ResetExcludedProfileTypesPriority.");

			// Each method in this file that throws when not initialized uses code 5L, while bad
			// arguments use 3L, so callers can tell the two cases apart by code.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ResetExcludedProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else {
				try {
					// Reset all list.
					dataSet.ExcludedProfileTypesPriority.Clear ();

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Add profile type to exclude for priority list.
		/// </summary>
		/// <param name="profileToExclude">Profile type to exclude.</param>
		public void ExcludedProfileTypesPriority (NetworkProfile profileToExclude)
		{
			// Adds one exclusion row keyed by the profile's id and carrying its priority. No
			// lookup is made first, so a repeated id is added again unless the table rejects it.
			// Any exception raised there ends in RejectChanges and a SmartConnectException.
			if (logger != null)
				logger.WarningFormat ("ExcludedProfileTypesPriority: {0}.", new object[] { profileToExclude });

			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ExcludedProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (profileToExclude == null) {
				if (logger != null)
					logger.Debug ("ExcludedProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (3L);
			} else {
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.InfoFormat ("ExcludedProfileTypesPriority: exclude {0}/{1}.", new object[] { profileToExclude.ProfileId, profileToExclude.Label });

				try {
					SmartConnectDataSet.ExcludedProfileTypesPriorityRow excludedRow = this.dataSet.ExcludedProfileTypesPriority.NewExcludedProfileTypesPriorityRow ();
					excludedRow.ProfileTypeId = profileToExclude.ProfileId;
					excludedRow.Priority = profileToExclude.Priority;

					dataSet.ExcludedProfileTypesPriority.AddExcludedProfileTypesPriorityRow (excludedRow);

					// When a logger is set, this line reads the label of the parent ProfileTypes
					// row through the named relation. If no parent row exists, GetParentRow gives
					// null and the Label access throws. The catch below then rolls the new row
					// back before AcceptChanges is reached.
					if (logger != null)
						logger.Error (string.Format ("ExcludedProfileTypesPriority: {0} - {1}.", ((SmartConnectDataSet.ProfileTypesRow2) excludedRow.GetParentRow ("ProfileTypes_ExcludedProfileTypesPriority")).Label, excludedRow.Priority));

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Verify if the profile type is excluded from the list.
		/// </summary>
		/// <param name="profileId">Profile type id.</param>
		public bool IsExcludedProfileTypesPriority (int profileId)
		{
			// Returns true when at least one exclusion row has the given ProfileTypeId. For
			// example, after excluding id 4, a call with 4 finds one row and returns true, while a
			// call with 7 finds none and falls through to false. A negative id throws with code
			// 3L, and a failing query is logged and also yields false.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("IsExcludedProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (profileId < 0) {
				if (logger != null)
					logger.Debug ("IsExcludedProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (3L);
			} else {
				try {
					SmartConnectDataSet.ExcludedProfileTypesPriorityRow[] dataRows = (SmartConnectDataSet.ExcludedProfileTypesPriorityRow[]) this.dataSet.ExcludedProfileTypesPriority.Select (string.Format ("ProfileTypeId = '{0}'", profileId));

					// Verification.
					if (dataRows != null && dataRows.Length > 0)
						return true;
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
				}
			}

			return false;
		}

		/// <summary>
		/// Reset the whitelist.
		/// </summary>
		public void ResetAutorizedImsi ()
		{
			// Empties the authorized IMSI table and commits at once, with the same log, reject and
			// rethrow path as the other reset methods.
			if (logger != null)
				logger.Warning ("ResetAutorizedImsi.");

			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ResetAutorizedImsi: Not initialized.");
				throw new SmartConnectException (5L);
			} else {
				try {
					// Reset all list.
					dataSet.AuthorizedImsi.Clear ();

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Add Imsi to the whitelist.
		/// </summary>
		/// <param name="imsi">the Imsi</param>
		public void AutorizedImsi (string imsi)
		{
			// A null or empty IMSI is rejected with code 3L before the table is touched. Otherwise
			// the value is added as a new AuthorizedImsi row with no prior lookup, then committed.
			if (logger != null)
				logger.Warning ("AutorizedImsi.");

			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("AutorizedImsi: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (string.IsNullOrEmpty (imsi)) {
				if (logger != null)
					logger.Debug ("AutorizedImsi: Invalid parameters.");
				throw new SmartConnectException (3L);
			} else {
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.InfoFormat ("AutorizedImsi: add {0}.", new object[] { imsi });

				try {
					dataSet.AuthorizedImsi.AddAuthorizedImsiRow (imsi);

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Verify if the Imlsi is on the whitelist.
		/// </summary>
		/// <param name="imsi">Imsi.</param>
		public bool IsAutorizedImsi (string imsi)
		{
			// The flow is inverted compared with the exclusion checks. The method returns false as
			// soon as no row matches or the query throws, and reaches true at the end only when a
			// matching Imsi row was found. The IMSI passes through EscapeFilterValue before it is
			// placed inside the quoted filter.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("IsAutorizedImsi: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (string.IsNullOrEmpty (imsi)) {
				if (logger != null)
					logger.Debug ("IsAutorizedImsi: Invalid parameters.");
				throw new SmartConnectException (3L);
			} else {
				try {
					DataRow[] dataRows = this.dataSet.AuthorizedImsi.Select (string.Format ("Imsi = '{0}'", EscapeFilterValue (imsi)));

					// Verification.
					if (dataRows == null || dataRows.Length == 0)
						return false;
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Access to the Wireless profiles list.
		/// </summary>
		public IList<DeviceProfile> GetWirelessProfiles ()
		{
			// Unlike the exclusion methods, an uninitialized manager gives null here instead of an
			// exception, so callers receive either null or a list.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("GetWirelessProfiles: Not initialized.");
				return null;
			}

			// Only rows with a WirelessProfileTypeId of zero or more are taken, sorted by Priority
			// in ascending order. Rows with priorities 3 and 1 therefore come out with the
			// priority 1 profile first.
			IList<DeviceProfile> outProfiles = new List<DeviceProfile> ();

			// Verification.
			if (outProfiles == null)
				throw new SmartConnectException (1L);

			// Get a reference on the internal list.
			foreach (DataRow dataRow in dataSet.WirelessProfilesPriority.Select ("WirelessProfileTypeId >= 0", "Priority")) {
				SmartConnectDataSet.WirelessProfilesPriorityRow2 currentRow = (SmartConnectDataSet.WirelessProfilesPriorityRow2) dataRow;

				// The label comes from the parent WirelessProfileTypes row reached through the
				// named relation, while the id and priority come from the priority row itself.
				outProfiles.Add (new DeviceProfile (currentRow.WirelessProfileTypeId, ((SmartConnectDataSet.WirelessProfileTypesRow2) currentRow.GetParentRow ("WirelessProfilesPriority_WirelessProfilesType")).Label, currentRow.Priority));
			}

			return outProfiles;
		}

		/// <summary>
		/// Modify the Wireless profiles list.
		/// </summary>
		public void ModifyWirelessProfileTypesPriority (DeviceProfile profileToModify)
		{
			// An uninitialized manager makes this method return quietly, while a null profile
			// throws code 3L. Only the Priority column of the matching row is overwritten. When no
			// row has the profile's id, indexing the empty result throws, and that is logged,
			// rejected and rethrown as a SmartConnectException.
			if (logger != null)
				logger.WarningFormat ("ModifyWirelessProfileTypesPriority: {0}.", new object[] { profileToModify });

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ModifyWirelessProfileTypesPriority: Not initialized.");
				return;
			} else if (profileToModify == null) {
				if (logger != null)
					logger.Debug ("ModifyWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (3L);
			} else {
				try {
					// Get the internal reference on the row to modify.
					((SmartConnectDataSet.WirelessProfilesPriorityRow2) this.dataSet.WirelessProfilesPriority.Select (string.Format ("WirelessProfileTypeId = '{0}'", profileToModify.ProfileId)) [0]).Priority = profileToModify.Priority;

					// The cachedWirelessRows field is reset only after this commit succeeds. If
					// the update throws, the field keeps its previous value.
					dataSet.AcceptChanges ();

					// Invalidate assembled result.
					cachedWirelessRows = null;


				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}


		/// <summary>
		/// Reset the exclusion list.
		/// </summary>
		public void ResetExcludedWirelessProfileTypesPriority ()
		{
			// Same clear-and-commit step as the priority exclusion reset, applied to the wireless
			// exclusion table.
			if (logger != null)
				logger.Warning ("ResetExcludedWirelessProfileTypesPriority.");

			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ResetExcludedWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else {
				try {
					// Reset all list.
					dataSet.ExcludedWirelessProfilesPriority.Clear ();

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Add profile type to exclude for the wireless priority list.
		/// </summary>
		/// <param name="profileToExclude">Profile type to exclude.</param>
		public void ExcludedWirelessProfileTypesPriority (DeviceProfile profileToExclude)
		{
			// Mirrors the priority exclusion adder for wireless profile types. A new row keyed by
			// WirelessProfileTypeId, with the profile's Priority, is added, logged with its parent
			// label when a logger exists, and committed. Any failure rejects the pending row and
			// rethrows.
			if (logger != null)
				logger.WarningFormat ("ExcludedWirelessProfileTypesPriority: {0}.", new object[] { profileToExclude });

			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("ExcludedWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (profileToExclude == null) {
				if (logger != null)
					logger.Debug ("ExcludedWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (3L);
			} else {
				try {
					SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow excludedRow = this.dataSet.ExcludedWirelessProfilesPriority.NewExcludedWirelessProfilesPriorityRow ();
					excludedRow.WirelessProfileTypeId = profileToExclude.ProfileId;
					excludedRow.Priority = profileToExclude.Priority;

					dataSet.ExcludedWirelessProfilesPriority.AddExcludedWirelessProfilesPriorityRow (excludedRow);

					if (logger != null)
						logger.Error (string.Format ("ExcludedWirelessProfileTypesPriority: {0} - {1}.", ((SmartConnectDataSet.WirelessProfileTypesRow2) excludedRow.GetParentRow ("WirelessProfileTypes_ExcludedWirelessProfilesPriority")).Label, excludedRow.Priority));

					dataSet.AcceptChanges ();
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
					dataSet.RejectChanges ();

					throw new SmartConnectException (ex.Message);
				}
			}
		}

		/// <summary>
		/// Verify if the Wireless profile type is excluded from the list.
		/// </summary>
		/// <param name="profileId">Profile type id.</param>
		public bool IsExcludedWirelessProfileTypesPriority (int profileId)
		{
			// Same lookup as the priority exclusion check, made against the wireless exclusion
			// table. A negative id throws code 3L, and a query failure is swallowed and answered
			// with false.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug ("IsExcludedWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (5L);
			} else if (profileId < 0) {
				if (logger != null)
					logger.Debug ("IsExcludedWirelessProfileTypesPriority: Not initialized.");
				throw new SmartConnectException (3L);
			} else {
				try {
					SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow[] dataRows = (SmartConnectDataSet.ExcludedWirelessProfilesPriorityRow[]) this.dataSet.ExcludedWirelessProfilesPriority.Select (string.Format ("WirelessProfileTypeId = '{0}'", profileId));

					// Verification.
					if (dataRows != null && dataRows.Length > 0)
						return true;
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug (ex.Message + ex.StackTrace);
				}
			}

			return false;
		}

		/// <summary>
		/// Set the credentials for hotspot connection, if a hotspot is defined in the database (labled as friendly).
		/// </summary>
		/// <param name="wisprLogin">Security login.</param>
		/// <param name="wisprPassword">Security password.</param>
		public void SetCredentialsForFriendlyHotspots(string wisprLogin, string wisprPassword)
		{
			// Stores both values on the instance with no initialization check and no validation.
			// Null or empty strings are kept as given, and each call overwrites the earlier pair.
			this.wisprLogin = wisprLogin;
			this.wisprPassword = wisprPassword;
		}

		/// <summary>
		/// Verify if an AP is a friendly.
		/// </summary>
		/// <param name="item">The AP information.</param>
		public bool IsFriendlyAccessPoint(AccessPointInformation item)
		{
			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("IsFriendlyAccessPoint: Not initialized.");
				throw new SmartConnectException(5L);
			} else if (item == null) {
				if (logger != null)
					logger.Debug("IsFriendlyAccessPoint: Wrong parameters.");
				// A null access point is answered with false rather than an exception.
				return false;
			} else {
				bool found = false;

				try {
					// found becomes true when at least one FriendlyHotspots row has exactly the
					// access point's escaped SSID; the BSSID plays no part. If Select throws,
					// found stays false.
					found = (dataSet.FriendlyHotspots.Select(String.Format("Ssid = '{0}'", EscapeFilterValue(item.Ssid))).Length == 0) ? false : true;
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug(ex.Message + ex.StackTrace);
				}

				return found;
			}
		}

		/// <summary>
		/// Find a connection pool by its name.
		/// </summary>
		/// <param name="poolName">Pool name.</param>
		public ControlFile GetPool(String poolName)
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("GetPool.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("GetPool: Not initialized.");
				return null;
			} else if (String.IsNullOrEmpty(poolName)) {
				if (logger != null)
					logger.Debug("GetPool: Wrong parameter.");
				return null;
			} else {
				// Matches on Label only, so when several rows share a label the first returned row
				// wins. No try block surrounds this query, so an exception from Select reaches the
				// caller. An empty or missing name, like an uninitialized manager, gives null.
				SmartConnectDataSet.PoolsRow2[] foundPools = (SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("Label = '{0}'", EscapeFilterValue(poolName)));

				return (foundPools == null || foundPools.Length == 0) ? null : new ControlFile(foundPools[0].PoolId, foundPools[0].Label, foundPools[0].Readonly);
			}
		}

		/// <summary>
		/// The list of all connection pools
		/// </summary>
		public IList<ControlFile> GetPools()
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("GetPools.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("GetPools: Not initialized.");
				return null;
			}

			IList<ControlFile> outPools = new List<ControlFile>();

			// Verification.
			if (outPools == null)
				throw new SmartConnectException(1L);

			// Get a reference on the internal list.
			foreach (DataRow dataRow in dataSet.Pools.Select()) {
				SmartConnectDataSet.PoolsRow2 foundPool = (SmartConnectDataSet.PoolsRow2) dataRow;

				ControlFile newPool = new ControlFile(foundPool.PoolId, foundPool.Label, foundPool.Readonly);
				outPools.Add(newPool);
			}

			return outPools;
		}

		/// <summary>
		/// Updtae DB with the default connection pool
		/// </summary>
		/// <param name="poolId">Pool id.</param>
		public void SetDefaultPool(int poolId)
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("SetDefaultPool.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("SetDefaultPool: Not initialized.");
				return;
			}

			if (logger != null)
				logger.WarningFormat("SetDefaultPool: {0}.", new object[] { poolId });

			// Verify if pool id exists.
			SmartConnectDataSet.PoolsRow2[] foundPools = (SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("Poolid = '{0}'", poolId));
			// A pool id with no Pools row is logged and ignored, leaving the stored default
			// unchanged.
			if (foundPools == null || foundPools.Length == 0) {
				if (logger != null)
					logger.Error(String.Format("SetDefaultPool: category {0} does not exist.", poolId));
				return;
			}

			try {
				bool found = false;

				// The GetPools scan checks the id again against a freshly built list, and poolId
				// is set to 0 only when no pool carries it. The assignments below read
				// foundPools[0].PoolId rather than poolId.
				foreach (ControlFile currentPool in GetPools()) {
					if (currentPool.PoolId == poolId) {
						found = true;
						break;
					}
				}

				if (!found)
					poolId = 0; // Set to internet.

				// Only the first SmartConnectParameters row holds the default. If the table has no
				// rows, the method returns without storing anything.
				SmartConnectDataSet.SmartConnectParametersRow[] sp = (SmartConnectDataSet.SmartConnectParametersRow[]) dataSet.SmartConnectParameters.Select();

				// verification.
				if (sp == null || sp.Length == 0) {
					if (logger != null)
						logger.DebugFormat("SetDefaultPool: {0} is empty.", new object[] { dataSet.SmartConnectParameters.TableName });
					return;
				}

				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.InfoFormat("SetDefaultPool: {0}.", new object[] { foundPools[0].Label });

				// The new default is committed on the SmartConnectParameters table alone, and
				// currentPoolId is set only after that commit. A throw before that point leaves
				// currentPoolId unchanged, and the catch rejects all pending dataset changes
				// without rethrowing.
				sp[0].DefaultCategory = foundPools[0].PoolId;

				dataSet.SmartConnectParameters.AcceptChanges();

				currentPoolId = foundPools[0].PoolId;
			} catch (Exception ex) {
				if (logger != null)
					logger.Debug(ex.Message + ex.StackTrace);
				dataSet.RejectChanges();
			}
		}

		/// <summary>
		/// Get the default connection pool
		/// </summary>
		public ControlFile GetDefaultPool()
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("GetDefaultPool.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("GetDefaultPool: Not initialized.");
				return null;
			}

			// Only the first parameters row is consulted, and an empty table gives null.
			SmartConnectDataSet.SmartConnectParametersRow[] sp = (SmartConnectDataSet.SmartConnectParametersRow[]) dataSet.SmartConnectParameters.Select();

			// verification.
			if (sp == null || sp.Length == 0) {
				if (logger != null)
					logger.DebugFormat("GetDefaultPool: {0} is empty.", new object[] { dataSet.SmartConnectParameters.TableName });
				return null;
			}

			try {
				// Looks up the pool whose id equals the stored DefaultCategory; a stored default
				// of 2 yields a ControlFile built from pool 2. When no pool has that id, indexing
				// the empty result throws, and the method logs it and returns null.
				SmartConnectDataSet.PoolsRow2 foundPool = ((SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("PoolId = '{0}'", sp[0].DefaultCategory)))[0];

				return new ControlFile(foundPool.PoolId, foundPool.Label, foundPool.Readonly);
			} catch (Exception ex) {
				if (logger != null)
					logger.Debug(ex.Message + ex.StackTrace);
				dataSet.RejectChanges();
			}

			return null;
		}

		/// <summary>
		/// Add a connection pool in the list.
		/// </summary>
		/// <param name="label">Pool name.</param>
		public ControlFile AddPools(string label)
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("AddPools.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("AddPools: Not initialized.");
				return null;
			} else if (String.IsNullOrEmpty(label)) {
				if (logger != null)
					logger.Debug("AddPools: Wrong parameters.");
				return null;
			} else {
				// Verify if category exists.
				SmartConnectDataSet.PoolsRow2[] foundPools = (SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("Label = '{0}'", EscapeFilterValue(label)));
				// An existing label is not treated as an error for the caller: the pool already
				// stored under that label is returned as if it had just been added.
				if (foundPools != null && foundPools.Length != 0) {
					if (logger != null)
						logger.Error(String.Format("AddPools: category {0} already exist.", label));
					return new ControlFile(foundPools[0].PoolId, foundPools[0].Label, foundPools[0].Readonly);
				}

				try {
					if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
						logger.InfoFormat("AddPools: {0}.", new object[] { label });

					dataSet.Pools.AddPools(label, false);

					// Find the new row.
					foundPools = (SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("Label = '{0}'", EscapeFilterValue(label)));

					// Verification.
					if (foundPools == null || foundPools.Length == 0) {
						if (logger != null)
							logger.Debug("AddPools: Failed to add new record.");

						return null;
					}

					dataSet.AcceptChanges();

					return new ControlFile(foundPools[0].PoolId, foundPools[0].Label, foundPools[0].Readonly);
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug(ex.Message + ex.StackTrace);
					dataSet.RejectChanges();
				}
			}

			return null;
		}

		/// <summary>
		/// Remove a connection pool.
		/// </summary>
		/// <param name="label">Pool name.</param>
		public bool RemovePools(string label)
		{
			if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
				logger.Info("RemovePools.");

			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("RemovePools: Not initialized.");
				return false;
			} else if (String.IsNullOrEmpty(label)) {
				if (logger != null)
					logger.Debug("RemovePools: Wrong parameters.");
				return false;
			} else {
				// Verify if category exists.
				SmartConnectDataSet.PoolsRow2[] foundPools = (SmartConnectDataSet.PoolsRow2[]) dataSet.Pools.Select(String.Format("Label = '{0}'", EscapeFilterValue(label)));
				// A label with no matching pool counts as already removed and returns true.
				if (foundPools == null || foundPools.Length == 0) {
					if (logger != null)
						logger.Error(String.Format("RemovePools: category {0} does not exist.", label));
					return true;
				}

				// Pool 0 is never removed. The same id is the fallback in SetDefaultPool and the
				// pool that AddProfileToPools handles through the internet exclusion list.
				if (foundPools[0].PoolId == 0) {
					if (logger != null)
						logger.DebugFormat("RemovePools: Cannot remove {0}.", new object[] { foundPools[0].Label });
					return false;
				}

				try {
					if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
						logger.InfoFormat("RemovePools: {0}.", new object[] { foundPools[0].Label });

					// Delete marks the row and AcceptChanges then drops it from the table. A throw
					// is logged, and the method returns false without rejecting changes.
					foundPools[0].Delete();

					dataSet.AcceptChanges();

					return true;
				} catch (Exception ex) {
					if (logger != null)
						logger.Debug(ex.Message + ex.StackTrace);
				}
			}

			return false;
		}

		/// <summary>
		/// Add a profile from WLAN to a connection pool
		/// </summary>
		public int AddProfileToPools(AccessPointInformation network, IList<ControlFile> pools, int order)
		{
			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("AddProfileToPools (n): Not initialized.");
				return -1;
			} else if (network == null) {
				if (logger != null)
					logger.Debug("AddProfileToPools (n): Wrong parameters.");
				return -1;
			} else if (pools == null || pools.Count == 0) {
				if (logger != null)
					logger.Debug("AddProfileToPools (n): Wrong Pool list parameters.");
				return -1;
			}

			if (logger != null)
				logger.WarningFormat("AddProfileToPools (n): {0}/{1} - {2} - {3}.", new object[] { network.Ssid, network.Bssid, pools.Count, order });

			// Returns -1 for an uninitialized manager, a null network or an empty pool list. It
			// returns 0 when a non-zero pool is reached and no Strategy row has the network's
			// BSSID, and 1 otherwise, including when an individual row insert fails inside its own
			// catch.
			int res = 1;

			try {
				// Pools are handled one at a time and each commits its own change. A return of 0
				// partway through therefore leaves the pools handled earlier already committed.
				foreach (ControlFile currentPool in pools) {
					if (logger != null)
						logger.WarningFormat("AddProfileToPools (n): Process pool {0}/{1}.", new object[] { currentPool.Label, currentPool.PoolId });

					// Add the new row in ProfilesPools table.
					if (currentPool.PoolId != 0) {
						// Remove pool assignment if already exists.
						SmartConnectDataSet.ProfilesPoolsRow[] foundRows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(String.Format("PoolId = '{0}' AND ProfileName = '{1}'", currentPool.PoolId, EscapeFilterValue(network.Ssid)));
						// The earlier assignment is only marked deleted here. It is removed for
						// good by the AcceptChanges after the new row is added, or restored by the
						// RejectChanges below if no Strategy row is found.
						if (foundRows != null && foundRows.Length != 0)
							foundRows[0].Delete();

						// Create new row.
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.InfoFormat("AddProfileToPools (n): Add {0}/{1}.", new object[] { currentPool.Label, network.Bssid });

						// Search network in database.
						SmartConnectDataSet.StrategyRow2[] sourceRows = (SmartConnectDataSet.StrategyRow2[]) dataSet.Strategy.Select(String.Format("Bssid = '{0}'", EscapeFilterValue(network.Bssid)));
						// The strategy row is found by BSSID, whereas the existing assignment
						// above was matched by SSID against ProfileName. The new row takes its
						// ProfileName from the strategy row's Name.
						if (sourceRows == null || sourceRows.Length == 0) {
							if (logger != null)
								logger.Debug("AddProfileToPools (n): No record avalable.");
							dataSet.ProfilesPools.RejectChanges();
							return 0;
						}

						// The network is already known.
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.InfoFormat("AddProfileToPools (n): {0}: Add {1}/{2} in {3} pool.", new object[] { sourceRows[0].Table.TableName, sourceRows[0].Name, sourceRows[0].Bssid == null ? "(null)" : sourceRows[0].Bssid, currentPool.Label });

						try {
							SmartConnectDataSet.ProfilesPoolsRow destRow = dataSet.ProfilesPools.NewProfilesPoolsRow();
							destRow.PoolId = currentPool.PoolId;
							destRow.ProfileId = sourceRows[0].ProfileId;
							// Priority is read from the parent ProfilesPriority row of the
							// strategy row at insert time, and the pool row keeps the value read
							// at that moment.
							destRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) sourceRows[0].GetParentRow("ProfilesPriority_Strategy")).Priority;
							destRow.Order = order;
							destRow.ProfileName = sourceRows[0].Name;
							destRow.Bssid = network.Bssid;

							dataSet.ProfilesPools.AddProfilesPoolsRow(destRow);

							dataSet.ProfilesPools.AcceptChanges();
						} catch (Exception ex) {
							if (logger != null)
								logger.Debug(ex.Message + ex.StackTrace);
							dataSet.ProfilesPools.RejectChanges();
						}
					} else {
						// Verify if pool id exists into the excluded list.
						SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[] foundRows = (SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[]) dataSet.ExcludedProfilesFromInternetPool.Select(String.Format("ProfileName = '{0}'", EscapeFilterValue(network.Ssid)));
						// Pool 0 is not written directly. A network gets into it only when its
						// SSID is on ExcludedProfilesFromInternetPool: it is then taken off that
						// list and, if a Strategy row with the same name exists, inserted into
						// pool 0. A network not on the list is left as it is.
						if (foundRows != null && foundRows.Length != 0) {
							// Remove from the excluded list.
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("AddProfileToPools (n): remove {0} from ExcludedProfilesFromInternetPool.", new object[] { network.Ssid });

							foundRows[0].Delete();

							// The exclusion removal is committed on its own table before the
							// Strategy lookup, so it stays in effect even if no Strategy row is
							// found afterwards.
							dataSet.ExcludedProfilesFromInternetPool.AcceptChanges();

							// Add the row in Profiles table.
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("AddProfileToPools (n): Add 'Internet'/{1}.", new object[] { currentPool.Label, network.Ssid });

							SmartConnectDataSet.StrategyRow2[] sourceRows = (SmartConnectDataSet.StrategyRow2[]) dataSet.Strategy.Select(String.Format("Name = '{0}'", EscapeFilterValue(network.Ssid)));

							if (sourceRows != null && sourceRows.Length != 0) {
								// The network is already known.
								if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
									logger.InfoFormat("AddProfileToPools (n): {0}: Add {1}/{2} in {3} pool.", new object[] { sourceRows[0].Table.TableName, sourceRows[0].Name, sourceRows[0].Bssid == null ? "(null)" : sourceRows[0].Bssid, currentPool.Label });

								try {
									SmartConnectDataSet.ProfilesPoolsRow destRow = dataSet.ProfilesPools.NewProfilesPoolsRow();
									destRow.PoolId = 0;
									destRow.ProfileId = sourceRows[0].ProfileId;
									destRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) sourceRows[0].GetParentRow("ProfilesPriority_Strategy")).Priority;
									// Order is set to int.MaxValue instead of the caller's order.
									// When sorted ascending, this places the entry after every
									// entry with a smaller Order value.
									destRow.Order = int.MaxValue;
									destRow.ProfileName = sourceRows[0].Name;
									// For pool 0 the BSSID comes from the strategy row, not from
									// the network passed in.
									destRow.Bssid = sourceRows[0].Bssid;

									dataSet.ProfilesPools.AddProfilesPoolsRow(destRow);

									dataSet.ProfilesPools.AcceptChanges();
								} catch (Exception ex) {
									if (logger != null)
										logger.Debug(ex.Message + ex.StackTrace);
									dataSet.ProfilesPools.RejectChanges();
								}
							}
						}
					}
				}
			} catch (Exception ex) {
				// A failure outside the per-row catches rejects every pending dataset change and
				// is swallowed, so the caller still receives 1.
				if (logger != null)
					logger.Debug(ex.Message + ex.StackTrace);
				dataSet.RejectChanges();
			}

			return res;
		}

		/// <summary>
		/// Add a profile from Wireless internet profiles to a connection pool
		/// </summary>
		public int AddProfileToPools(ConnectionProfile profile, IList<ControlFile> pools, int order)
		{
			// Verification.
			if (!isInitialized) {
				if (logger != null)
					logger.Debug("AddProfileToPools (p): Not initialized.");
				return -1;
			} else if (profile == null) {
				if (logger != null)
					logger.Debug("AddProfileToPools (p): Wrong parameters.");
				return -1;
			} else if (pools == null || pools.Count == 0) {
				if (logger != null)
					logger.Debug("AddProfileToPools (p): Wrong Pool list parameters.");
				return -1;
			}

			if (logger != null)
				logger.WarningFormat("AddProfileToPools (p): {0} - {1} - {2}.", new object[] { profile.Name, pools.Count, order });

			// Same return contract as the network overload, except that Strategy rows are matched
			// on the profile's Name for every pool, and a missing match in a non-zero pool returns
			// 0.
			int res = 1;

			try {
				foreach (ControlFile currentPool in pools) {
					if (logger != null)
						logger.WarningFormat("AddProfileToPools (n): Process pool {0}/{1}.", new object[] { currentPool.Label, currentPool.PoolId });

					// Add the new row in ProfilesPools table.
					if (currentPool.PoolId != 0) {
						// Remove pool assignment if already exists.
						SmartConnectDataSet.ProfilesPoolsRow[] foundRows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(String.Format("PoolId = '{0}' AND ProfileName = '{1}'", currentPool.PoolId, EscapeFilterValue(profile.Name)));
						if (foundRows != null && foundRows.Length != 0)
							foundRows[0].Delete();

						// Search network in database.
						SmartConnectDataSet.StrategyRow2[] sourceRows = (SmartConnectDataSet.StrategyRow2[]) dataSet.Strategy.Select(String.Format("Name = '{0}'", EscapeFilterValue(profile.Name)));
						if (sourceRows == null || sourceRows.Length == 0) {
							if (logger != null)
								logger.Debug("AddProfileToPools (p): No record avalable.");
							dataSet.ProfilesPools.RejectChanges();
							return 0;
						}

						// The network is already known.
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.InfoFormat("AddProfileToPools (p): {0}: Add {1}/{2} in {3} pool.", new object[] { sourceRows[0].Table.TableName, sourceRows[0].Name, sourceRows[0].Bssid == null ? "(null)" : sourceRows[0].Bssid, currentPool.Label });

						try {
							SmartConnectDataSet.ProfilesPoolsRow destRow = dataSet.ProfilesPools.NewProfilesPoolsRow();
							destRow.PoolId = currentPool.PoolId;
							destRow.ProfileId = sourceRows[0].ProfileId;
							destRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) sourceRows[0].GetParentRow("ProfilesPriority_Strategy")).Priority;
							destRow.Order = order;
							// Only a wireless LAN profile supplies a BSSID. For other profile
							// types, Bssid is not assigned on the new row.
							if (profile is ConnectionProfileWirelessLan) {
								destRow.Bssid = ((ConnectionProfileWirelessLan) profile).Bssid;
							}
							destRow.ProfileName = profile.Name;

							dataSet.ProfilesPools.AddProfilesPoolsRow(destRow);

							dataSet.ProfilesPools.AcceptChanges();
						} catch (Exception ex) {
							if (logger != null)
								logger.Debug(ex.Message + ex.StackTrace);
							dataSet.ProfilesPools.RejectChanges();
						}
					} else {
						// Verify if pool id exists into the excluded list.
						SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[] foundRows = (SmartConnectDataSet.ExcludedProfilesFromInternetPoolRow[]) dataSet.ExcludedProfilesFromInternetPool.Select(String.Format("ProfileName = '{0}'", EscapeFilterValue(profile.Name)));
						if (foundRows != null && foundRows.Length != 0) {
							// Remove from the excluded list.
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("AddProfileToPools (n): remove {0} from ExcludedProfilesFromInternetPool.", new object[] { profile.Name });

							foundRows[0].Delete();

							dataSet.ExcludedProfilesFromInternetPool.AcceptChanges();

							// Add the row in Profiles table.
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("AddProfileToPools (n): Add 'Internet'/{1}.", new object[] { currentPool.Label, profile.Name });

							SmartConnectDataSet.StrategyRow2[] sourceRows = (SmartConnectDataSet.StrategyRow2[]) dataSet.Strategy.Select(String.Format("Name = '{0}'", EscapeFilterValue(profile.Name)));

							if (sourceRows != null && sourceRows.Length != 0) {
								try {
									SmartConnectDataSet.ProfilesPoolsRow destRow = dataSet.ProfilesPools.NewProfilesPoolsRow();
									destRow.PoolId = 0;
									destRow.ProfileId = sourceRows[0].ProfileId;
									destRow.Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) sourceRows[0].GetParentRow("ProfilesPriority_Strategy")).Priority;
									// Here the caller's order is used for pool 0, where the
									// network overload uses int.MaxValue.
									destRow.Order = order;
									destRow.ProfileName = sourceRows[0].Name;
									destRow.Bssid = sourceRows[0].Bssid;

									dataSet.ProfilesPools.AddProfilesPoolsRow(destRow);

									dataSet.ProfilesPools.AcceptChanges();
								} catch (Exception ex) {
									if (logger != null)
										logger.Debug(ex.Message + ex.StackTrace);
									dataSet.ProfilesPools.RejectChanges();
								}
							}
						} else {
							// When the profile is not on the internet exclusion list, an existing
							// pool 0 row with its name is refreshed in place with the current
							// ProfileId, priority and order, plus the BSSID for a wireless LAN
							// profile. No row is created when none exists.
							SmartConnectDataSet.StrategyRow2[] sourceRows = (SmartConnectDataSet.StrategyRow2[]) dataSet.Strategy.Select(String.Format("Name = '{0}'", EscapeFilterValue(profile.Name)));

							if (sourceRows != null && sourceRows.Length != 0) {
								try {
									SmartConnectDataSet.ProfilesPoolsRow[] existRows = (SmartConnectDataSet.ProfilesPoolsRow[]) dataSet.ProfilesPools.Select(String.Format("PoolId = '{0}' AND ProfileName = '{1}'", currentPool.PoolId, EscapeFilterValue(profile.Name)));

									if (existRows != null && existRows.Length != 0) {
										// Updating the row's fields leaves it modified until the
										// AcceptChanges below. If reading the parent priority
										// throws, RejectChanges restores the values it had before.
										existRows[0].ProfileId = sourceRows[0].ProfileId;
										existRows[0].Priority = ((SmartConnectDataSet.ProfilesPriorityRow2) sourceRows[0].GetParentRow("ProfilesPriority_Strategy")).Priority;
										existRows[0].Order = order;
										if (profile is ConnectionProfileWirelessLan) {
											existRows[0].Bssid = ((ConnectionProfileWirelessLan) profile).Bssid;
										}

										dataSet.ProfilesPools.AcceptChanges();
									}
								} catch (Exception ex) {
									if (logger != null)
										logger.Debug(ex.Message + ex.StackTrace);
									dataSet.ProfilesPools.RejectChanges();
								}
							}
						}
					}
				}
			} catch (Exception ex) {
				if (logger != null)
					logger.Debug(ex.Message + ex.StackTrace);
				dataSet.RejectChanges();
			}

			return res;
		}
	}
}
