/*
 * Launches a dial-up connection for the active device, through an NDIS device when NDIS use is
 * enabled and its port shows up in time, and otherwise through a modem whose serial number matches
 * the device. Both paths wait in polls of retryIntervalMs, counted against disconnectTimeout, and
 * read activeDevice again while waiting; a null activeDevice ends the attempt. The modem path asks
 * once for modem attach-failure details and passes them to modemInstallFailureSubscribers, whose
 * reply can end or extend the wait. Once a device is found, the strategy's phonebook is selected,
 * the profile is fetched by the strategy name, and it is stored in currentProfile, bookName and
 * DefaultConnectionProfile before Connect is called. Failures are not thrown to the caller but
 * reported through OnConnectionManagerEvent with ConnectionState.Failed and an error code or
 * exception message.
 */
namespace Quasato.SmartConnect
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using ActiveSync;
    using Quasato.Connection;
    using App.Connectivity;
    using App.Contacts.Simulator;
    using App.Modem;
    using App.Ndis;
    using App.Obex;
    using App.Obex2;
    using App.Phonebook;
    using ConnectionModel;
    using global::SmartConnect;

    public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>, IEnumerable
    {
        /// <summary>
        /// Process RAS connection
        /// </summary>
        private void ProcessRasConnection()
        {
            if (logger != null)
            {
                logger.Warning("ProcessRasConnection.");
            }

            // With no active device the method returns without raising any event, so the caller
            // sees neither success nor failure.
            if (activeDevice == null)
            {
                if (logger != null)
                {
                    logger.Debug("ProcessRasConnection: data reseted.");
                }

                return;
            }

            // A null d, either because UseNdis is off or because no NDIS device has this serial
            // number, sends control straight to the modem branch.
            NdisDevice d = this.UseNdis ?
                NdisDevice.FindDevice(activeDevice.SerialNumber)
                : null;

            if (d != null)
            {
                int i = 0;

                // Availability is tested before counting, so no sleep happens when the port is
                // already up. Otherwise the loop makes at most disconnectTimeout sleeps: with a
                // timeout of 10 and 500 ms between tries, it waits about 5 seconds in total.
                while (!d.IsNdisPortAvailable &&
                    i++ < this.disconnectTimeout)
                {
                    if (logger != null)
                    {
                        logger.Error(string.Format(
                            "ProcessRasConnection: Waiting for NDIS device {0}.",
                            activeDevice == null ?
                                "(null)" : activeDevice.SerialNumber));
                    }

                    Thread.Sleep(this.retryIntervalMs);
                }
            }

            // The check is repeated because the wait loop can also end by running out of tries. In
            // that case an NDIS device exists but has no port, and the modem branch is used
            // instead.
            if (d != null && d.IsNdisPortAvailable)
            {
                if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                {
                    logger.Info("ProcessRasConnection: NDIS device and port found");
                }

                // The book is selected before the profile is looked up by the strategy name, the
                // same order the modem branch uses.
                connectionManager.SelectBook(activeStrategy.Book);

                currentProfile = connectionManager.GetProfile(activeStrategy.Name);

                // A missing profile is reported with an empty profile name and the code
                // ER_PROFILE_NOT_FOUND. bookName and DefaultConnectionProfile keep their earlier
                // values.
                if (currentProfile == null)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat(
                            "ProcessRasConnection: Profile {0} not found in book {1}.",
                            activeStrategy.Name,
                            activeStrategy.Book);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            "",
                            "ER_PROFILE_NOT_FOUND",
                            typeof(ConnectionProfile)));

                    return;
                }

                // bookName changes only after the profile has been found, so it always names the
                // book the default profile came from.
                bookName = activeStrategy.Book;

                connectionManager.DefaultConnectionProfile = currentProfile;

                try
                {
                    if (logger != null)
                    {
                        logger.WarningFormat("ProcessRasConnection: Launch connection for {0}/{1} on {2}",
                            connectionManager.DefaultConnectionProfile, activeStrategy.Book, d.SerialNumber);
                    }

                    // The NDIS path passes false for the third argument, unlike the modem path,
                    // which passes its needExtra result.
                    connectionManager.Connect(
                    connectionManager.DefaultConnectionProfile,
                    d,
                    false);
                }
                catch (KeyNotFoundException e)
                {
                    // Each catch clause here handles its exception the same way. It logs the
                    // message and stack trace, then raises Failed with the profile name, the
                    // exception message and the profile's runtime type, so the exception type
                    // makes no difference to what listeners see.
                    if (logger != null)
                    {
                        logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            currentProfile.Name,
                            e.Message,
                            currentProfile.GetType()));
                }
                catch (ProfileModifiedException e)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            currentProfile.Name,
                            e.Message,
                            currentProfile.GetType()));
                }
                catch (LockedDeviceException e)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            currentProfile.Name,
                            e.Message,
                            currentProfile.GetType()));
                }
                catch (Quasato.Connection.InvalidOperationException e)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            currentProfile.Name,
                            e.Message,
                            currentProfile.GetType()));
                }
                catch (Exception e)
                {
                    // This last handler catches every other exception from Connect, so nothing
                    // thrown while connecting leaves this method.
                    if (logger != null)
                    {
                        logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            currentProfile.Name,
                            e.Message,
                            currentProfile.GetType()));
                }
            }
            else
            {
                // rasDevice stays null until a serial number matches. getModemExtraInfoSend makes
                // sure attach-failure details are passed to subscribers at most once per call.
                ModemDevice rasDevice = null;
                int i = 0;
                bool getModemExtraInfoSend = false;

                // The do-while always makes at least one pass, and i is counted after each pass.
                // With disconnectTimeout 3, i takes the values 0, 1, 2 and 3 at the test, which
                // gives 4 passes; with 0 it gives a single pass.
                do
                {
                    foreach (ModemDevice currentRasDevice in ModemDevice.ConnectedDevices)
                    {
                        // activeDevice is checked for every device listed. If it turns null during
                        // the scan, the method returns quietly without raising a failure event.
                        if (activeDevice == null)
                        {
                            if (logger != null)
                            {
                                logger.Debug("ProcessRasConnection: data reseted.");
                            }

                            return;
                        }

                        // A device matches only when its serial number string is equal to the
                        // active device's.
                        if (currentRasDevice.SerialNumber == activeDevice.SerialNumber)
                        {
                            if (logger != null
                                && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                logger.InfoFormat("ProcessRasConnection: RAS device found for {0}.",
                              (activeDevice == null) ? "(null)" : activeDevice.SerialNumber);
                            }

                            rasDevice = currentRasDevice;

                            break;
                        }
                    }

                    // When no modem matches, the TAPI device list is refreshed if a manager
                    // exists, and the method sleeps before the attach-failure query on the same
                    // pass.
                    if (rasDevice == null)
                    {
                        if (ModemDevice.TapiManager != null)
                        {
                            ModemDevice.TapiManager.Refresh();
                        }

                        if (logger != null)
                        {
                            logger.Error(string.Format(
                                "ProcessRasConnection: Waiting for RAS device {0}.",
                                activeDevice == null ?
                                    "(null)" : activeDevice.SerialNumber));
                        }

                        Thread.Sleep(this.retryIntervalMs);
                    }

                    // The attach-failure query runs on every pass, including the pass that found
                    // the modem, until details have been sent once.
                    if (!getModemExtraInfoSend && activeDevice != null)
                    {
                        if (logger != null
                            && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            logger.InfoFormat("ProcessRasConnection: Get modem installation failure information for {0}.",
                                (activeDevice == null) ? "(null)" : activeDevice.SerialNumber);
                        }

                        // A null result means there are no failure details yet, and polling goes
                        // on normally.
                        ModemDevice.AttachFailure info =
                            ModemDevice.GetAttachFailure(activeDevice.SerialNumber);

                        if (info != null)
                        {
                            if (logger != null
                                && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                logger.InfoFormat("ProcessRasConnection: Modem installation failure information for {0}: {1}, {2}, {3}.",
                                    (activeDevice == null) ? "(null)" : activeDevice.SerialNumber,
                                    info.Port,
                                    info.Speed,
                                    info.TheReason);
                            }

                            getModemExtraInfoSend = true;
                            DeviceInstallEventArgs e;

                            // The event args carry the serial number and the failure details. A
                            // subscriber answers through Installed, which is read after all
                            // handlers have run.
                            e = new DeviceInstallEventArgs(
                                                activeDevice.SerialNumber,
                                                info);

                            if (this.modemInstallFailureSubscribers != null)
                            {
                                this.modemInstallFailureSubscribers(this, e);
                            }

                            // When Installed reads false, the loop stops at once. If no modem was
                            // found on this pass, the result is ER_NO_RAS_DEVICE_FOUND.
                            if (!e.Installed)
                            {
                                break;
                            }

                            // Setting the counter to half the timeout gives disconnectTimeout
                            // minus disconnectTimeout/2 more passes, counted from this point,
                            // whether this happens early or late. With a timeout of 20, i becomes
                            // 10, and 10 more passes follow.
                            i = (this.disconnectTimeout / 2);
                        }
                    }
                    else if (activeDevice == null)
                    {
                        if (logger != null)
                        {
                            logger.Debug("ProcessRasConnection: current device is null.");
                        }

                        // Clearing rasDevice makes this reset end in ER_NO_RAS_DEVICE_FOUND. A
                        // reset seen during the device scan above returns without any event.
                        rasDevice = null;
                        break;
                    }

                    // The found check comes after the attach-failure step, so that step still runs
                    // on the pass that finds the modem.
                    if (rasDevice != null)
                    {
                        break;
                    }
                }
                while (i++ < this.disconnectTimeout);

                // The loop can end with no modem by running out of passes, by a subscriber
                // reporting a failed install, or by activeDevice turning null.
                if (rasDevice == null)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat("ProcessRasConnection: RAS device not found for mobile {0}.",
                            (activeDevice == null) ?
                                "(null)" : activeDevice.SerialNumber);
                    }

                    this.OnConnectionManagerEvent(this,
                        new ConnectionManagerEventArgs(
                            ConnectionState.Failed,
                            "",
                            "ER_NO_RAS_DEVICE_FOUND",
                            typeof(ConnectionProfile)));

                    return;
                }
                else if (rasDevice != null)
                {
                    if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        logger.Info("ProcessRasConnection: RAS device found.");
                    }

                    // The book is selected and the profile looked up in the same order as on the
                    // NDIS path, with the same ER_PROFILE_NOT_FOUND result when no profile
                    // matches.
                    connectionManager.SelectBook(activeStrategy.Book);

                    currentProfile = connectionManager.GetProfile(activeStrategy.Name);

                    if (currentProfile == null)
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat(
                                "ProcessRasConnection: Profile {0} not found in book {1}.",
                                activeStrategy.Name,
                                activeStrategy.Book);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                "",
                                "ER_PROFILE_NOT_FOUND",
                                typeof(ConnectionProfile)));

                        return;
                    }

                    bookName = activeStrategy.Book;

                    connectionManager.DefaultConnectionProfile = currentProfile;

                    // needExtra starts as true and becomes false only when the line's init string
                    // is written successfully.
                    bool needExtra = true;

                    // Extra initialization commands are handled only on Vista and later. On older
                    // systems needExtra stays true and is passed to Connect unchanged.
                    if (PlatformInfo.IsWinVistaOrAbove)
                    {
                        if (logger != null)
                        {
                            logger.WarningFormat("ProcessRasConnection: MustSetExtraInitializationCommands:{0}.",
                                rasDevice.RequiresExtraInitCommands());
                        }

                        // Only modems that report they need extra init commands go through the
                        // compare, write and admin-helper steps below. Other modems keep needExtra
                        // true.
                        if (rasDevice.RequiresExtraInitCommands())
                        {
                            if (logger != null)
                            {
                                logger.Warning("ProcessRasConnection: >>>>>>>>.");
                            }

                            string needExtras = null;

                            try
                            {
                                // Quotes are stripped from the dial result. This lets it be
                                // compared with the line's current commands, which are stripped
                                // the same way, so a difference only in quoting does not count as
                                // a change. Any exception from GetExtraInitializationCommands is reported as
                                // ER_UNKNOWN_DEVICE.
                                needExtras = connectionManager.GetExtraInitializationCommands(
                                (ConnectionProfileRas)connectionManager.DefaultConnectionProfile,
                                rasDevice).Replace("\"", "");
                            }
                            catch
                            {
                                if (logger != null)
                                {
                                    logger.Debug("ProcessRasConnection: GetExtraInitializationCommands failed.");
                                }

                                this.OnConnectionManagerEvent(this,
                                    new ConnectionManagerEventArgs(
                                        ConnectionState.Failed,
                                        "",
                                        "ER_UNKNOWN_DEVICE",
                                        typeof(ConnectionProfile)));

                                return;
                            }

                            // The string is written only when the TAPI line exists, already has a
                            // user init string, and that string differs from the new one after
                            // quotes are removed from both. When the strings match, or the line or
                            // its string is missing, nothing is written and needExtra stays true.
                            if (rasDevice.TapiLine != null
                                && rasDevice.TapiLine.GetUserInitString() != null
                                && needExtras.CompareTo(rasDevice.TapiLine.GetUserInitString().Replace("\"", "")) != 0)
                            {
                                // needExtra becomes the opposite of the write result: a successful
                                // write clears it, and a failed write keeps it true.
                                needExtra = !rasDevice.TapiLine.SetUserInitString(needExtras);
                            }

                            if (logger != null)
                            {
                                logger.WarningFormat("ProcessRasConnection: extraNeeded:{0}.",
                                    needExtra);
                            }

                            if (needExtra)
                            {
                                if (logger != null)
                                {
                                    logger.ErrorFormat("ProcessRasConnection: Need AdminHelper for {0}.",
                                        rasDevice.SerialNumber);
                                }

                                // The helper gets the quote-stripped commands and the modem. Only
                                // a return value of -2 stops the attempt; any other value
                                // continues to Connect with needExtra still true.
                                int err = this.adminHelperNeeded(this,
                                        new DeviceDataEventArgs(needExtras, rasDevice));

                                if (err == -2)
                                {
                                    if (logger != null)
                                    {
                                        logger.DebugFormat("ProcessRasConnection: adminHelperNeededEventHandler failed: {0}.",
                                             err);
                                    }

                                    // A failed helper is reported with the code
                                    // ER_NO_RAS_DEVICE_FOUND rather than a code of its own.
                                    this.OnConnectionManagerEvent(this,
                                        new ConnectionManagerEventArgs(
                                            ConnectionState.Failed,
                                            "",
                                            "ER_NO_RAS_DEVICE_FOUND",
                                            typeof(ConnectionProfile)));

                                    return;
                                }
                            }
                        }
                    }

                    try
                    {
                        if (logger != null)
                        {
                            logger.WarningFormat("ProcessRasConnection: Launch connection for {0}/{1} on {2} - extra:{3}.",
                                connectionManager.DefaultConnectionProfile, activeStrategy.Book, rasDevice.SerialNumber, needExtra);
                        }

                        // needExtra tells Connect whether extra initialization commands are
                        // still outstanding. The NDIS path always passes false.
                        connectionManager.Connect(
                        connectionManager.DefaultConnectionProfile,
                          rasDevice,
                        needExtra);
                    }
                    catch (KeyNotFoundException e)
                    {
                        // These handlers match the NDIS path: each logs the message and stack
                        // trace, then raises Failed with the profile name, the exception message
                        // and the profile's runtime type.
                        if (logger != null)
                        {
                            logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                currentProfile.Name,
                                e.Message,
                                currentProfile.GetType()));
                    }
                    catch (ProfileModifiedException e)
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                currentProfile.Name,
                                e.Message,
                                currentProfile.GetType()));
                    }
                    catch (LockedDeviceException e)
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                currentProfile.Name,
                                e.Message,
                                currentProfile.GetType()));
                    }
                    catch (Quasato.Connection.InvalidOperationException e)
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                currentProfile.Name,
                                e.Message,
                                currentProfile.GetType()));
                    }
                    catch (Exception e)
                    {
                        // The catch-all here also keeps exceptions from Connect inside the method,
                        // so listeners learn of every modem-path failure only through the event.
                        if (logger != null)
                        {
                            logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
                        }

                        this.OnConnectionManagerEvent(this,
                            new ConnectionManagerEventArgs(
                                ConnectionState.Failed,
                                currentProfile.Name,
                                e.Message,
                                currentProfile.GetType()));
                    }
                }
            }
        }
    }
}
