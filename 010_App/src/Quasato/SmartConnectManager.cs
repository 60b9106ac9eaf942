/*
 * Keeps a shared DataSet of devices, strategy rows (connection profiles per device and phonebook),
 * profile priorities, friendly hotspots and pool settings, and starts connections from it. Each
 * public method first checks isInitialized and its arguments, then finds rows with
 * DataTable.Select filters whose quoted values go through EscapeFilterValue. Add methods look for
 * an existing strategy row and, if none blocks them, hand off to AddProfileToStrategy. Remove
 * methods delete matching rows and commit with AcceptChanges, or roll back with RejectChanges on
 * failure. LaunchDataConnection picks a strategy row, stores it and the device in shared fields,
 * raises ConnectionEventHandler and starts a background worker thread.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;

using Quasato.Connection;
using Microsoft.Win32;

using Quasato.Portal.Object;

using ActiveSync;
using App.Hotspots;
using App.Obex;
using App.Obex2;
using App.Storage;
using AutoClickHazardousDevice;
using CountedFields;
using DriveSwitching;
using SmartConnect;
using ConnectionState = Quasato.Connection.ConnectionState;

namespace Quasato
{
    namespace SmartConnect
    {
        public partial class SmartConnectManager
        {
            #region Filter values
            /// <summary>
            /// Doubles each single quote so the value can sit inside a quoted literal of a Select
            /// filter; for example O'Neil becomes O''Neil. Null stays null, and String.Format
            /// writes a null argument as empty text, so the filter then compares the column against
            /// ''.
            /// </summary>
            private static string EscapeFilterValue(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }
            #endregion

            #region Add profile
            /// <summary>
            /// Adds a strategy row for a typed profile on one device and book. It validates the
            /// profile, finds the device row, ignores MMSC and VPN profiles, stops when a blocking
            /// duplicate exists, and otherwise maps the profile class to a ProfileType and
            /// HotspotType for AddProfileToStrategy.
            /// </summary>
            public void AddProfile(int deviceId, ConnectionProfile profile, string profileBook, IList<ControlFile> pools)
            {
                if (logger != null)
                {
                    // Only wireless profiles show a BSSID in this log line, as the text or
                    // "(null)"; other profile types print nothing in that slot.
                    logger.WarningFormat("AddProfile: {0} - {1}{2}.", deviceId,
                    !String.IsNullOrEmpty(profile.Name) ? profile.Name : "(null)",
                    profile is ConnectionProfileWirelessLan ? String.IsNullOrEmpty(((ConnectionProfileWirelessLan)profile).Bssid) ? "(null)" : ((ConnectionProfileWirelessLan)profile).Bssid : ""
                    );
                }

                // Checked before any dataSet access; the not-initialized case and the empty-name
                // case below throw the same code 5.
                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("AddProfile: Not initialized.");
                    }
                    throw new SmartConnectException(5L);
                }

                if (String.IsNullOrEmpty(profile.Name))
                {
                    if (logger != null)
                    {
                        logger.Debug("AddProfile: Invalid profile.");
                    }
                    throw new SmartConnectException(5L);
                }

                //Query the device
                SmartConnectDataSet.DevicesRow2 enableDevice = null;

                try
                {
                    // Select returns an array, and [0] on an empty result throws, so an unknown
                    // deviceId lands in the catch below. If several rows match, the first one is
                    // used. deviceId is an int, so it needs no escaping.
                    enableDevice = (SmartConnectDataSet.DevicesRow2)dataSet.Devices.Select(String.Format("DeviceId = '{0}'", deviceId))[0];
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                    // The original exception is only written to the debug log; the caller gets a
                    // SmartConnectException whose text is catalog message 7 followed by the device
                    // id.
                    throw new SmartConnectException(ErrorCatalog.GetErrorMessage(7L) + ": " + deviceId.ToString());
                }

                //Network connection profile not supported
                if (profile is ConnectionProfileMmsc || profile is ConnectionProfileVPN)
                {
                    if (logger != null)
                    {
                        // These profile types are logged and dropped with a plain return, so the
                        // caller sees no exception and nothing is added.
                        logger.Error(string.Format("AddProfile: {0}/{1} is not supported.", profile.Name, profile.GetType().ToString()));
                    }
                    return;
                }

                //Query the strategy list, search if the profile already exists
                SmartConnectDataSet.StrategyRow2[] profileArray = null;

                try
                {
                    if (profile is ConnectionProfileWirelessLan)
                    {
                        // Wireless duplicates are matched on BSSID rather than name, within the
                        // same book and device. Two access points that share an SSID but have
                        // different BSSIDs therefore count as different profiles.
                        profileArray = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(string.Format("Bssid = '{0}' AND Book = '{1}' AND DeviceId = '{2}'", EscapeFilterValue(((ConnectionProfileWirelessLan)profile).Bssid), EscapeFilterValue(profileBook), enableDevice.DeviceId));
                    }
                    else
                    {
                        // Other profile types are matched on name, book and device.
                        profileArray = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(string.Format("Name = '{0}' AND Book = '{1}' AND DeviceId = '{2}'", EscapeFilterValue(profile.Name), EscapeFilterValue(profileBook), enableDevice.DeviceId));
                    }

                    if ((profileArray != null) && (profileArray.Length > 0))
                    {
                        // Profile already exist...

                        if (logger != null)
                        {
                            logger.WarningFormat("AddProfile: Found {0} strategies.", profileArray.Length);
                        }

                        // Only the first match is inspected. The add is skipped only when that
                        // row's Ssid differs from its Bssid. When the two columns hold equal
                        // values, execution falls through and AddProfileToStrategy is still called
                        // even though a matching row exists.
                        if (profileArray[0].Ssid != profileArray[0].Bssid)
                        {
                            // This informational line is written only at Debug severity, but the
                            // return below happens at any severity.
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                // Cannot overwrite an existing profile
                                logger.InfoFormat("AddProfile: Profile {0}{1}/{2} - {3} already exists ==> exit.", profile.Name, profile is ConnectionProfileWirelessLan ? string.Format("-{0}", ((ConnectionProfileWirelessLan)profile).Bssid) : "", profileBook, enableDevice.Name);
                            }
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                    // Any failure inside the duplicate check, including a Select error, becomes
                    // the same code-7 message with the device id.
                    throw new SmartConnectException(ErrorCatalog.GetErrorMessage(7L) + ": " + deviceId.ToString());
                }

                // Wireless profiles become user-defined hotspots and pass both SSID and BSSID. The
                // UMTS/EDGE/GPRS and GSM branches pass HotspotType.None and null SSID and BSSID.
                if (profile is ConnectionProfileWirelessLan)
                {
                    //Add the profile
                    // Added Ssid and Bssid as additionnal parameters
                    this.AddProfileToStrategy(profile.Name, profileBook, enableDevice, ProfileType.Wireless, HotspotType.UserDefinedHotspots, pools, ((ConnectionProfileWirelessLan)profile).Ssid, ((ConnectionProfileWirelessLan)profile).Bssid);
                }
                else if (profile is ConnectionProfileUmtsEdgeGprs)
                {
                    this.AddProfileToStrategy(profile.Name, profileBook, enableDevice, ProfileType.UmtsEdgeGprs, HotspotType.None, pools, null, null);
                }
                else if (profile is ConnectionProfileGsm)
                {
                    this.AddProfileToStrategy(profile.Name, profileBook, enableDevice, ProfileType.Gsm, HotspotType.None, pools, null, null);
                }                
                else
                {
                    // Only reached by profile classes other than the five handled above, and only
                    // after the device lookup and duplicate check have passed.
                    throw new SmartConnectException(8L);
                }
            }
            #endregion

            #region Add profile with access point information
            /// <summary>
            /// Adds a wireless strategy row for a scanned access point. It always goes into
            /// connectionManager.PersonalPhonebook, uses the SSID as the profile name, and is
            /// blocked by any existing row with the same BSSID. Unlike the typed overload, the
            /// Ssid-versus-Bssid comparison does not let the add through.
            /// </summary>
            public void AddProfile(int deviceId, AccessPointInformation network, IList<ControlFile> pools)
            {
                if (logger != null)
                {
                    logger.WarningFormat("AddProfile: {0} - {1} - {2}.", deviceId, network != null ? network.Ssid : "(null)", network != null ? network.Bssid : "(null)");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("AddProfile: Not initialized.");
                    }
                    throw new SmartConnectException(5L);
                }

                // Null network is rejected with code 3, the invalid-parameter code also used by
                // the remove methods.
                if (network == null)
                {
                    if (logger != null)
                    {
                        logger.Debug("AddProfile: Invalid parameters.");
                    }
                    throw new SmartConnectException(3L);
                }

                // Identity the device
                SmartConnectDataSet.DevicesRow2 enableDevice = null;

                try
                {
                    // Same first-row lookup as the typed overload. This bare catch does not log
                    // the original exception before rethrowing code 7.
                    enableDevice = (SmartConnectDataSet.DevicesRow2)dataSet.Devices.Select(string.Format("DeviceId = '{0}'", deviceId))[0];
                }
                catch
                {
                    throw new SmartConnectException(ErrorCatalog.GetErrorMessage(7L) + ": " + deviceId.ToString());
                }

                // Network (AP) profile already created?
                SmartConnectDataSet.StrategyRow2[] profileArray = null;

                try
                {
                    // The duplicate check is scoped to the personal phonebook and this device
                    // only; rows for the same BSSID in other books or on other devices do not
                    // block the add.
                    profileArray = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(string.Format("Bssid = '{0}' AND Book = '{1}' AND DeviceId = '{2}'", EscapeFilterValue(network.Bssid), EscapeFilterValue(connectionManager.PersonalPhonebook), enableDevice.DeviceId));
                    if ((profileArray != null) && (profileArray.Length > 0))
                    {
                        if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            // Cannot overwrite an existing profile
                            logger.InfoFormat("AddProfile: Profile {0}/personal - {1} already exists ==> exit.", network.Ssid, enableDevice.Name);
                        }
                        return;
                    }
                }
                catch
                {
                    throw new SmartConnectException(ErrorCatalog.GetErrorMessage(7L) + ": " + deviceId.ToString());
                }

                // Create a new network profile
                HotspotType hotspotType = HotspotType.HotspotInTheAir;

                // The OR means either value is enough. A network whose SSID is listed in
                // FriendlyHotspots but whose BSSID is not still counts as friendly. A null BSSID
                // is compared against ''.
                SmartConnectDataSet.FriendlyHotspotsRow[] hotspotArray = (SmartConnectDataSet.FriendlyHotspotsRow[])dataSet.FriendlyHotspots.Select(string.Format("Ssid = '{0}' OR Bssid = '{1}'", EscapeFilterValue(network.Ssid), EscapeFilterValue(network.Bssid)));
                if ((hotspotArray != null) && (hotspotArray.Length > 0))
                {
                    hotspotType = HotspotType.FriendlyHotspots;
                }

                // The SSID is passed both as the profile name and as the SSID, so removing this
                // profile later by name means removing it by its SSID.
                AddProfileToStrategy(network.Ssid, connectionManager.PersonalPhonebook, enableDevice, ProfileType.Wireless, hotspotType, pools, network.Ssid, network.Bssid);
            }
            #endregion

            #region Remove profile from name and book
            /// <summary>
            /// Deletes strategy rows by name and book. deviceId is used only in the log, and the
            /// filter has no DeviceId term, so matching rows on every device are removed. A missing
            /// profile is logged and returns without an exception.
            /// </summary>
            public void RemoveProfile(int deviceId, string profileName, string profileBook)
            {
                //Remove the profile
                if (logger != null)
                {
                    logger.WarningFormat("RemoveProfile: {0} - {1}.", deviceId, profileName != null ? profileName : "(null)");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile: Not initialized.");
                    }
                    throw new SmartConnectException(5L);
                }

                if (String.IsNullOrEmpty(profileName) || String.IsNullOrEmpty(profileBook))
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile: Invalid parameters.");
                    }

                    throw new SmartConnectException(3L);
                }

                // Without a Bssid term, this removes every row with this name in the book,
                // whatever its BSSID.
                SmartConnectDataSet.StrategyRow2[] profileArray = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(string.Format("Name = '{0}' AND Book = '{1}'", EscapeFilterValue(profileName), EscapeFilterValue(profileBook)));
                if (profileArray == null || profileArray.Length == 0)
                {
                    if (logger != null)
                    {
                        logger.Error(string.Format("RemoveProfile: Profile {0} - {1} not found.", profileName, profileBook));
                    }

                    return;
                }

                try
                {
                    foreach (SmartConnectDataSet.StrategyRow2 profileRow in profileArray)
                    {
                        if (logger != null)
                        {
                            logger.WarningFormat("RemoveProfile: Remove {0}.", profileRow.Name);
                        }

                        // Delete only marks each row; AcceptChanges below removes them from the
                        // table. If one Delete fails, the earlier ones are still pending until
                        // RejectChanges restores them.
                        profileRow.Delete();
                    }
                    dataSet.AcceptChanges();
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                    // RejectChanges reverts every uncommitted change in the whole DataSet, not
                    // only these deletions. This includes pending rows left by other methods, such
                    // as PoolSettings rows added without a commit.
                    dataSet.RejectChanges();
                    throw new SmartConnectException(16L);
                }

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                {
                    // The dump runs only at Debug severity, after a successful commit.
                    DumpDatabase();
                }
            }
            #endregion

            #region Remove profile
            /// <summary>
            /// Dispatches on the profile. A wireless profile with a BSSID is removed by name, BSSID
            /// and book, so other access points with the same name survive. Anything else,
            /// including a wireless profile with an empty BSSID, uses the name-and-book overload,
            /// which removes all same-named rows across devices.
            /// </summary>
            public void RemoveProfile(int deviceId, ConnectionProfile profile, string profileBook)
            {
                if (logger != null)
                {
                    logger.Warning("RemoveProfile (1).");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile (1): Not initialized.");
                    }
                    throw new SmartConnectException(5L);
                }

                // Unlike AddProfile, this overload rejects a null profile before reading its
                // members.
                if (profile == null || String.IsNullOrEmpty(profileBook))
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile (1): Invalid parameters.");
                    }
                    throw new SmartConnectException(3L);
                }

                if (profile is ConnectionProfileWirelessLan && !String.IsNullOrEmpty(((ConnectionProfileWirelessLan)profile).Bssid))
                {
                    //Remove the profile with MAC address information
                    RemoveProfile(deviceId, profile.Name, ((ConnectionProfileWirelessLan)profile).Bssid, profileBook);
                }
                else
                {
                    //Remove the profile
                    RemoveProfile(deviceId, profile.Name, profileBook);
                }
            }
            #endregion

            #region Remove profile with information about network
            /// <summary>
            /// Removes the strategy rows for one access point, then, for the personal phonebook
            /// only, records that profile's pools as new PoolSettings rows keyed by profile name
            /// and BSSID. Validation failures throw code 3. A missing profile is only logged by the
            /// private overload, and the pool step still runs.
            /// </summary>
            public void RemoveProfile(int deviceId, string profileName, AccessPointInformation network, string profileBook)
            {
                if (logger != null)
                {
                    logger.Warning("RemoveProfile (2).");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile (2): Not initialized.");
                    }

                    throw new SmartConnectException(5L);
                }

                if (network == null || String.IsNullOrEmpty(profileName) || String.IsNullOrEmpty(profileBook))
                {
                    if (logger != null)
                    {
                        logger.Debug("RemoveProfile (2): Invalid parameters.");
                    }

                    throw new SmartConnectException(3L);
                }

                // Removal comes first; if it throws code 16, the pool rows below are never
                // written.
                RemoveProfile(deviceId, profileName, network.Bssid, profileBook);

                // Plain string equality, so the book must match the personal phonebook name
                // exactly, including case.
                if (profileBook == connectionManager.PersonalPhonebook)
                {
                    if (logger != null)
                    {
                        logger.Warning("RemoveProfile (2): Backup pool configuration.");
                    }

                    try
                    {
                        // GetPoolsFromProfile2 is called after the strategy rows were deleted, so
                        // the pool list it returns does not depend on those rows still being
                        // present.
                        IList<ControlFile> pools = GetPoolsFromProfile2(profileName, network.Bssid);
                        if (pools != null && pools.Count > 0)
                        {
                            foreach (ControlFile pool in pools)
                            {
                                // Pools with PoolId 0 are skipped and get no backup row.
                                if (pool.PoolId != 0)
                                {
                                    // Add a pool entry
                                    SmartConnectDataSet.PoolProfileRow newRow = dataSet.PoolSettings.NewPoolSettingsRow();
                                    newRow.PoolId = pool.PoolId;
                                    newRow.ProfileName = profileName;
                                    // ProfileId and Priority are set to -1 in every backup row;
                                    // only PoolId, ProfileName and Bssid carry real values.
                                    newRow.ProfileId = -1;
                                    newRow.Priority = -1;
                                    newRow.Bssid = network.Bssid;

                                    if (logger != null)
                                    {
                                        logger.WarningFormat("RemoveProfile (2): {0}: Add Id:{1} - Name:{2} - Bssid:{3}.", dataSet.PoolSettings.TableName, newRow.PoolId, newRow.ProfileName, newRow.Bssid == null ? "(null)" : newRow.Bssid);
                                    }
                                    // No AcceptChanges follows, so these rows stay in the Added
                                    // state. A later RejectChanges anywhere in the class drops
                                    // them.
                                    dataSet.PoolSettings.AddPoolSettingsRow(newRow);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while copying pools is logged and swallowed. The strategy
                        // removal has already been committed and stays in place.
                        if (logger != null)
                        {
                            logger.Debug(ex.Message + ex.StackTrace);
                        }
                    }
                }
            }
            #endregion

            #region Remove profile
            /// <summary>
            /// Removes rows that match name, BSSID and book exactly. It has no init or argument
            /// checks and relies on its public callers for them. deviceId only appears in the log,
            /// so matching rows on any device are deleted. A null macAddress matches rows whose
            /// Bssid is ''.
            /// </summary>
            private void RemoveProfile(int deviceId, string profileName, string macAddress, string profileBook)
            {
                if (logger != null)
                {
                    logger.WarningFormat("RemoveProfile (3): {0} - {1} - {2} - {3}.", deviceId, profileName, macAddress, profileBook);
                }

                SmartConnectDataSet.StrategyRow2[] profileArray = (SmartConnectDataSet.StrategyRow2[])dataSet.Strategy.Select(string.Format("Name = '{0}' AND Bssid = '{1}' AND Book = '{2}'", EscapeFilterValue(profileName), EscapeFilterValue(macAddress), EscapeFilterValue(profileBook)));
                if (profileArray == null || profileArray.Length == 0)
                {
                    if (logger != null)
                    {
                        logger.Error(string.Format("RemoveProfile (3): Profile {0} - {1} - {2} not found.", profileName, macAddress, profileBook));
                    }

                    return;
                }

                try
                {
                    foreach (SmartConnectDataSet.StrategyRow2 profileRow in profileArray)
                    {
                        if (logger != null)
                        {
                            logger.WarningFormat("RemoveProfile (3): Remove {0} - {1} - {2}.", profileRow.Name, profileRow.Ssid, profileRow.Bssid);
                        }

                        profileRow.Delete();
                    }
                    // Commits the deletions. On failure, the catch below rolls back all pending
                    // DataSet changes and throws code 16.
                    dataSet.AcceptChanges();
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                    dataSet.RejectChanges();
                    throw new SmartConnectException(16L);
                }

                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                {
                    DumpDatabase();
                }
            }
            #endregion

            #region GetProfilesPriority
            /// <summary>
            /// Returns the Priority of the first ProfilesPriority row whose ProfileTypeId equals
            /// the enum's integer value. It returns -1 for ProfileType.Unknown, when no row
            /// matches, and when the lookup throws. Callers cannot tell these three cases apart.
            /// </summary>
            public int GetProfilesPriority(ProfileType profileType)
            {
                if (logger != null)
                {
                    logger.Warning("GetProfilesPriority.");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("GetProfilesPriority: Not initialized.");
                    }

                    throw new SmartConnectException(5L);
                }

                if (profileType == ProfileType.Unknown)
                {
                    return -1;
                }

                try
                {
                    //Query the profile priority
                    SmartConnectDataSet.ProfilesPriorityRow2[] priorityRow = (SmartConnectDataSet.ProfilesPriorityRow2[])dataSet.ProfilesPriority.Select(string.Format("ProfileTypeId = '{0}'", (int)profileType));
                    if (priorityRow == null || priorityRow.Length == 0)
                    {
                        return -1;
                    }
                    else
                    {
                        return priorityRow[0].Priority;
                    }
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                    return -1;
                }
            }
            #endregion

            #region Launch connection

            /// <summary>
            /// SmartConnectManager.LaunchDataConnection - universal definition
            /// </summary>
            /// <param name="serialNumber">Serial number of the device to stimulate</param>
            /// <param name="profileToConnect">Name of the strategy</param>
            /// <param name="bssid">BSSID of the access point</param>
            public void LaunchDataConnection(string serialNumber, string profileToConnect, string bssid)
            {
                // Both stop flags are cleared before validation, so even a call that is rejected
                // just below leaves them false.
                stoppedByUser = false;
                isStopping = false;

                if (logger != null)
                {
                    logger.Warning("LaunchDataConnection(u)");
                }

                if (!isInitialized)
                {
                    if (logger != null)
                    {
                        logger.Debug("LaunchDataConnection(u): Not initialized.");
                    }

                    throw new SmartConnectException(5L);
                }

                if (string.IsNullOrEmpty(serialNumber) || string.IsNullOrEmpty(profileToConnect))
                {
                    if (logger != null)
                    {
                        logger.Debug("LaunchDataConnection(u): Invalid parameters.");
                    }

                    throw new SmartConnectException(3L);
                }

                // Set connection parameters
                if (logger != null)
                {
                    logger.WarningFormat("LaunchDataConnection: {0}, {1}, {2}", serialNumber, profileToConnect, string.IsNullOrEmpty(bssid) ? "(null)" : bssid);
                }

                // Set before the device and strategy lookup, and not reset on the failure path at
                // the end. They stay true even when no connection thread is started.
                dataConnectionRequested = true;
                dataConnectionStarted = true;

                try
                {
                    // Query the device
                    SmartConnectDataSet.DevicesRow2[] enableDeviceArray = (SmartConnectDataSet.DevicesRow2[])dataSet.Devices.Select(string.Format("SerialNumber = '{0}'", EscapeFilterValue(serialNumber)));
                    // No device with this serial number is an error.
                    if (enableDeviceArray == null || enableDeviceArray.Length == 0)
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat("LaunchDataConnection(u): {0} not found.", serialNumber);
                        }

                        // This exception is thrown inside the surrounding try, so the catch at the
                        // end logs it and the method continues to the failure path. The caller
                        // never receives code 11; the same holds for code 13 below.
                        throw new SmartConnectException(11L);
                    }

                    // With several devices sharing a serial number, the first Select result is
                    // used.
                    SmartConnectDataSet.DevicesRow2 enableDevice = enableDeviceArray[0];

                    // Query the strategy
                    SmartConnectDataSet.StrategyRow2[] enableDeviceStrategyArray = (SmartConnectDataSet.StrategyRow2[])enableDevice.GetChildRows("FK_Devices_Strategy");

                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        logger.InfoFormat("LaunchDataConnection(u): Strategy lenght {0}.", (enableDeviceStrategyArray == null ? "(null)" : enableDeviceStrategyArray.Length.ToString()));
                    }

                    // pass on all strategies, first looking for matching name.
                    SmartConnectDataSet.StrategyRow2 _enableDeviceStrategyRow = null;
                    // First pass: an exact name match wins. For example, with profileToConnect
                    // "Office" and a given BSSID, a row named "Office" is chosen even if another
                    // row carries that BSSID. Rows are visited in the order GetChildRows returns
                    // them, and the first match stops the loop.
                    foreach (SmartConnectDataSet.StrategyRow2 enableDeviceStrategyRow in enableDeviceStrategyArray)
                    {
                        if (profileToConnect == (enableDeviceStrategyRow).Name)
                        {
                            _enableDeviceStrategyRow = enableDeviceStrategyRow;
                            break;
                        }
                    }
                    if (_enableDeviceStrategyRow == null)
                    {
                        // then look for a matching bssid
                        foreach (SmartConnectDataSet.StrategyRow2 enableDeviceStrategyRow in enableDeviceStrategyArray)
                        {
                            if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                logger.InfoFormat("LaunchDataConnection(u): Process strategy {0} - ProfileId:{1}.", enableDeviceStrategyRow.Name, enableDeviceStrategyRow.ProfileId);
                            }
                            // Second pass: a row matches when its Bssid equals the given non-empty
                            // bssid, or when its own non-empty Bssid equals profileToConnect. The
                            // second case lets a BSSID be passed in place of the profile name.
                            if ((!String.IsNullOrEmpty(bssid) && enableDeviceStrategyRow.Bssid == bssid)
                                || ((!String.IsNullOrEmpty(enableDeviceStrategyRow.Bssid) && profileToConnect == enableDeviceStrategyRow.Bssid)))
                            {
                                _enableDeviceStrategyRow = enableDeviceStrategyRow;
                                break;
                            }
                        }
                    }

                    // When neither pass finds a row, control leaves the try and reaches the
                    // failure path below without an exception.
                    if (_enableDeviceStrategyRow != null)
                    {
                        // A GSM-transport device accepts only GSM profiles. Any other transport
                        // accepts only Wireless or UmtsEdgeGprs profiles. For example, a GSM
                        // profile on a non-GSM device fails the second test and throws code 13.
                        if (enableDevice.TransportTypeId == (int)DeviceTransport.Gsm && _enableDeviceStrategyRow.ProfileTypeId != (int)ProfileType.Gsm)
                        {
                            if (logger != null)
                            {
                                // The labels are read by walking parent rows through named
                                // relations; this runs only when a logger exists.
                                logger.DebugFormat("LaunchDataConnection(u): Device:{0} & profile type:{1} do not match.", ((SmartConnectDataSet.Table1ChangingRow)((SmartConnectDataSet.TransportsPriorityRow2)enableDevice.GetParentRow("TransportsPriority_Devices")).GetParentRow("TransportsPriority_TransportTypes")).Label, ((SmartConnectDataSet.ProfileTypesRow2)((SmartConnectDataSet.ProfilesPriorityRow2)_enableDeviceStrategyRow.GetParentRow("ProfilesPriority_Strategy")).GetParentRow("ProfilesPriority_ProfileTypes")).Label);
                            }
                            throw new SmartConnectException(13L);
                        }
                        else if (enableDevice.TransportTypeId != (int)DeviceTransport.Gsm
                            && _enableDeviceStrategyRow.ProfileTypeId != (int)ProfileType.Wireless
                            && _enableDeviceStrategyRow.ProfileTypeId != (int)ProfileType.UmtsEdgeGprs)
                        {
                            if (logger != null)
                            {
                                logger.DebugFormat("LaunchDataConnection(u): Device:{0} & profile type:{1} do not match.", ((SmartConnectDataSet.Table1ChangingRow)((SmartConnectDataSet.TransportsPriorityRow2)enableDevice.GetParentRow("TransportsPriority_Devices")).GetParentRow("TransportsPriority_TransportTypes")).Label, ((SmartConnectDataSet.ProfileTypesRow2)((SmartConnectDataSet.ProfilesPriorityRow2)_enableDeviceStrategyRow.GetParentRow("ProfilesPriority_Strategy")).GetParentRow("ProfilesPriority_ProfileTypes")).Label);
                            }
                            throw new SmartConnectException(13L);
                        }

                        // These fields carry the selected row and device out of this method, and
                        // they are set before the worker thread is started.
                        activeStrategy = _enableDeviceStrategyRow;
                        if (string.IsNullOrEmpty(activeStrategy.Bssid))
                        {
                            // activeStrategy refers to the DataRow itself, so filling an empty
                            // Bssid with the caller's value also changes the stored strategy row.
                            // That change is left uncommitted.
                            activeStrategy.Bssid = bssid;
                        }
                        // Transport and wireless type are stored as integer ids in the row and
                        // cast back to their enums here.
                        activeDevice = new WirelessDevice(enableDevice.Name, enableDevice.SerialNumber, (DeviceTransport)enableDevice.TransportTypeId, enableDevice.DeviceId, enableDevice.Imsi, (WirelessStandard)enableDevice.WirelessDeviceTypeId);
                        connectionState = ConnectionStatus.StatePreparing;

                        //Notify the connection controller
                        if (logger != null)
                        {
                            logger.Warning(string.Format("Launch connection on {0}/{1}: Name:{2}{3} - ProfileType:{4} - xport:{5} - status:{6}.", activeDevice.Name, activeDevice.SerialNumber, activeStrategy.Name, String.IsNullOrEmpty(activeStrategy.Bssid) ? "" : string.Format("/{0}", activeStrategy.Bssid), activeStrategy.ProfileTypeId, activeStrategy.DeviceTransportPriority, connectionState));
                        }
                        try
                        {
                            // The PreparingDevice event runs synchronously on the caller's thread.
                            // A handler exception is logged and swallowed, so the launch
                            // continues.
                            if (ConnectionEventHandler != null)
                            {
                                ConnectionEventHandler(this, new ConnectionManagerEventArgs(ConnectionState.PreparingDevice, activeStrategy.Name, "", this.GetType()));
                            }
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Debug(ex.Message + ex.StackTrace);
                            }
                        }

                        // The compatibility checks above leave only Wireless, UmtsEdgeGprs or Gsm
                        // here, so one of the two threads always starts. Background threads do not
                        // keep the process alive.
                        switch ((ProfileType)_enableDeviceStrategyRow.ProfileTypeId)
                        {
                            case ProfileType.Wireless:
                                {
                                    // The field is overwritten without waiting on any earlier
                                    // connection thread it referenced.
                                    asyncConnectionThread = new Thread(ProcessWirelessConnection);
                                    asyncConnectionThread.Name = "ProcessWirelessConnection thread";
                                    asyncConnectionThread.IsBackground = true;
                                    asyncConnectionThread.Start();
                                    break;
                                }
                            case ProfileType.UmtsEdgeGprs:
                            case ProfileType.Gsm:
                                {
                                    asyncConnectionThread = new Thread(ProcessRasConnection);
                                    asyncConnectionThread.Name = "ProcessRasConnection thread";
                                    asyncConnectionThread.IsBackground = true;
                                    asyncConnectionThread.Start();
                                    break;
                                }
                        }
                        // Success returns here and skips the failure handling below.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    if (logger != null)
                    {
                        logger.Debug(ex.Message + ex.StackTrace);
                    }
                }

                // Connection process failed
                activeDevice = null;
                // The failure path clears the active device and strategy, but connectionState and
                // the requested/started flags are left unchanged.
                activeStrategy = null;

                if (logger != null)
                {
                    logger.Debug("LaunchDataConnection(u): Connection process failed.");
                }

                // This Unknown event is not wrapped in a try, unlike the PreparingDevice event
                // above, so an exception from a handler here reaches the caller.
                if (ConnectionEventHandler != null)
                {
                    ConnectionEventHandler(this, new ConnectionManagerEventArgs(ConnectionState.Unknown, "", "", typeof(ConnectionProfile)));
                }
            }
            #endregion
        }
    }
}
