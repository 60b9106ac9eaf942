/* VPNRasModule.cs
 * 
 * This class provides VPN functionality through the use of RAS (Remote Access Service).
 * This class is here provided for compatibility only.
 */

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Quasato.Connection;

namespace App.Obex
{
    /// <summary>
    /// Provides VPN profile management and connection through an IConnectionManager, which must be
    /// supplied through ConnectMgr before any profile call, since every operation dereferences it.
    /// The setter also subscribes OnConRsp to the manager's events, and Dispose removes that
    /// subscription. ConnectVpn records the chosen profile in currentProfile and raises isConnected
    /// before starting the connection. OnConRsp then passes on only the events whose name matches
    /// currentProfile, clears both fields when the state turns Failed or Disconnected, and
    /// re-raises each matching event through VPNManagerEvent.
    /// </summary>
    internal class RasVpnModule : global::App.Phonebook.IVpnManager, IDisposable
    {
        /// <summary>
        /// Profile of the connection in progress or established; OnConRsp ignores every event while
        /// this is null or names another profile.
        /// </summary>
        private ConnectionProfileVPN currentProfile;
        /// <summary>
        /// Set to true when a connect attempt starts rather than when it succeeds; it goes back to
        /// false only on a caught connect exception or on a Failed or Disconnected event.
        /// </summary>
        private bool isConnected;
        private bool isDisposed;

        private Quasato.Connection.IConnectionManager connectionManager;


        public RasVpnModule()
            : base()
        {
        }

        ~RasVpnModule()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="calledByUser"></param>
        protected virtual void Dispose(bool calledByUser)
        {
            if (isDisposed == false)
            {
                // A second Dispose call, or one made before ConnectMgr was set, skips this block.
                if (connectionManager != null)
                {
                    if (connectionManager.ConnectionManagerEventHandler != null)
                    {
                        // A new delegate for the same method removes the earlier subscription,
                        // because delegate equality compares target and method.
                        connectionManager.ConnectionManagerEventHandler -= new EventHandler<ConnectionManagerEventArgs>(OnConRsp);
                    }
                    connectionManager = null;
                }


                isDisposed = true;
            }
        }


        /// <summary>
        /// Protected, so only this class and subclasses can raise it; outside code reads or
        /// replaces the whole handler through VPNManagerEventHandler.
        /// </summary>
        protected event EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEvent;

        public EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEventHandler
        {
            get
            {
                return VPNManagerEvent;
            }
            set
            {
                VPNManagerEvent = value;
            }
        }


        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        /// <summary>
        /// Setting the property twice subscribes OnConRsp twice, and each event is then handled
        /// once per subscription.
        /// </summary>
        public IConnectionManager ConnectMgr
        {
            set
            {
                connectionManager = value;

                if (connectionManager != null)
                {
                    connectionManager.ConnectionManagerEventHandler += new EventHandler<ConnectionManagerEventArgs>(OnConRsp);
                }
            }
        }

        /// <summary>
        /// Pass profile to RAS module for connection/disconnection
        /// </summary>
        /// <param name="profileToAdd"></param>
        public void AddVpnProfile(ConnectionProfileVPN profileToAdd)
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning(string.Format("VPNRasModule.AddProfile: {0}", profileToAdd));
            }

            // Every operation in this class calls SelectBook on the personal phonebook before it
            // touches profiles.
            connectionManager.SelectBook(connectionManager.PersonalPhonebook);

            // The lookup is by name across all profile types, so an existing non-VPN profile with
            // the same name also blocks the add.
            if (connectionManager.GetProfile(profileToAdd.Name) == null)
            {
                connectionManager.AddProfile(profileToAdd, null);
            }
            else
            {
                throw new global::SmartConnect.VpnException("Profile " + profileToAdd.Name + " already exists");
            }
        }



        /// <summary>
        /// Remove VPN profile
        /// </summary>
        /// <param name="profileToRemove"></param>
        public void RemoveVpnProfile(string profileToRemove)
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning(string.Format("VPNRasModule.RemoveProfile: {0}", profileToRemove));
            }

            connectionManager.SelectBook(connectionManager.PersonalPhonebook);

            // Any profile type with this name is removed, not only VPN profiles.
            ConnectionProfile profile = connectionManager.GetProfile(profileToRemove);
            if (profile != null)
            {
                connectionManager.RemoveProfile(profile);
            }
            else
            {
                throw new global::SmartConnect.VpnException("Profile " + profileToRemove + " does not exists");
            }
        }

        /// <summary>
        /// Find VPN profile
        /// </summary>
        /// <param name="profileToFind"></param>
        /// <returns></returns>
        public ConnectionProfileVPN FindVpnProfile(string profileToFind)
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning(string.Format("VPNRasModule.FindProfile: {0}", profileToFind));
            }

            connectionManager.SelectBook(connectionManager.PersonalPhonebook);


            // Returns null both when the name is unknown and when the profile exists but is not a
            // VPN profile.
            ConnectionProfile profile = connectionManager.GetProfile(profileToFind);
            if (profile is ConnectionProfileVPN)
            {
                return (ConnectionProfileVPN)profile;
            }

            return null;
        }

        /// <summary>
        /// Enumerate VPN profiles
        /// </summary>
        /// <returns></returns>
        public List<ConnectionProfileVPN> GetVpnProfiles()
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning("VPNRasModule.EnumerateProfile");
            }

            // Stays null when neither source returns any profiles, so callers must handle null as
            // well as an empty list.
            List<ConnectionProfileVPN> ciscovpnProfileList = null;

            connectionManager.SelectBook(connectionManager.PersonalPhonebook);


            //  This takes all profile
            List<ConnectionProfile> profileList = connectionManager.ListProfiles();
            // The list can end up empty but non-null when the personal phonebook holds only
            // non-VPN profiles.
            if ((profileList != null) && (profileList.Count > 0))
            {
                ciscovpnProfileList = new List<ConnectionProfileVPN>();

                //  This enumerates on all connection profiles
                foreach (ConnectionProfile connectionProfile in profileList)
                {
                    //  This verifys only on vpn subclass
                    if (connectionProfile is ConnectionProfileVPN)
                    {
                        ciscovpnProfileList.Add((ConnectionProfileVPN)connectionProfile);
                    }
                }
            }


            //  This takes all VPN profiles from the connection manager
            IList<ConnectionProfileVPN> profileListPublicPhonebook;
            // VPN profiles from this second source are merged in by name. Example: personal book
            // A, B and source B, C gives the result A, B, C, and C is also added to the personal
            // book.
            connectionManager.GetVpnProfiles(out profileListPublicPhonebook);

            if ((profileListPublicPhonebook != null) && (profileListPublicPhonebook.Count > 0))
            {
                if (ciscovpnProfileList == null)
                {
                    ciscovpnProfileList = new List<ConnectionProfileVPN>();
                }

                //  This verifys if in ciscovpnProfileList we have that vpn profile
                foreach (ConnectionProfileVPN profileLessEnumerateSystemProfile in profileListPublicPhonebook)
                {
                    bool isProfileFindInSystemProfileList = false;
                    // The inner search also covers profiles appended earlier in this loop, so a
                    // name repeated in the source list is added only once.
                    foreach (ConnectionProfileVPN profileInCiscovpnProfileList in ciscovpnProfileList)
                    {
                        if (profileInCiscovpnProfileList.Name == profileLessEnumerateSystemProfile.Name)
                        {
                            isProfileFindInSystemProfileList = true;
                            break;
                        }
                    }

                    // Importing a profile writes it into the selected personal phonebook, so later
                    // GetProfile calls find it directly.
                    if (isProfileFindInSystemProfileList == false)
                    {
                        //  This add that profile
                        connectionManager.AddProfile(profileLessEnumerateSystemProfile, null);

                        //  This fill my profile list
                        ciscovpnProfileList.Add(profileLessEnumerateSystemProfile);
                    }
                }
            }

            // Order is personal phonebook profiles first, then the newly imported ones in source
            // order.
            return ciscovpnProfileList;
        }

        /// <summary>
        /// The connect procedure
        /// </summary>
        /// <param name="vpnProfileToConnect"></param>
        public void ConnectVpn(string vpnProfileToConnect)
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning(string.Format("VPNRasModule.Connect: {0}", vpnProfileToConnect));
            }

            connectionManager.SelectBook(connectionManager.PersonalPhonebook);

            // The "as" cast turns a profile that exists but is not a VPN profile into null, which
            // leads to the import retry below.
            ConnectionProfileVPN selectedProfile = connectionManager.GetProfile(vpnProfileToConnect) as ConnectionProfileVPN;

            if (selectedProfile == null)
            {
                // Called for its side effect of importing missing VPN profiles into the personal
                // book, so the second lookup can succeed.
                IList<ConnectionProfileVPN> m = GetVpnProfiles();
                if ((m == null) || (m.Count == 0))
                {
                    throw new global::SmartConnect.VpnException(3L);
                }

                // Error code 3 is used both when no VPN profiles exist anywhere and when the name
                // is still missing after the import.
                selectedProfile = connectionManager.GetProfile(vpnProfileToConnect) as ConnectionProfileVPN;
                if (selectedProfile == null)
                {
                    throw new global::SmartConnect.VpnException(3L);
                }
            }


            // Set before Connect, so events raised during the apply match currentProfile in
            // OnConRsp.
            isConnected = true;
            currentProfile = selectedProfile;

            // Each of the caught exception types resets the state and logs, without rethrowing;
            // any other exception propagates with isConnected still true and currentProfile still
            // set.
            try
            {
                connectionManager.Connect(selectedProfile, null, true);
            }
            catch (ProfileModifiedException ex)
            {
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Debug(ex.Message + ex.StackTrace);
                }

                isConnected = false;
                currentProfile = null;
            }
            catch (global::SmartConnect.LockedDeviceException ex)
            {
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Debug(ex.Message + ex.StackTrace);
                }

                isConnected = false;
                currentProfile = null;
            }
            catch (KeyNotFoundException ex)
            {
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Debug(ex.Message + ex.StackTrace);
                }

                isConnected = false;
                currentProfile = null;
            }
            catch (Quasato.Connection.InvalidOperationException ex)
            {
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Debug(ex.Message + ex.StackTrace);
                }

                isConnected = false;
                currentProfile = null;
            }
            catch (System.OutOfMemoryException ex)
            {
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Debug(ex.Message + ex.StackTrace);
                }

                isConnected = false;
                currentProfile = null;
            }
        }

        /// <summary>
        /// The disconnect procedure
        /// </summary>
        /// <param name="vpnProfileToDisconnect"></param>
        public void DisconnectVpn(string vpnProfileToDisconnect)
        {
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Warning(string.Format("VPNRasModule.Disconnect: {0}", vpnProfileToDisconnect));
            }

            connectionManager.SelectBook(connectionManager.PersonalPhonebook);

            // Unlike ConnectVpn, there is no import retry here, so a profile known only to the
            // second source cannot be disconnected by name.
            ConnectionProfileVPN selectedProfile = connectionManager.GetProfile(vpnProfileToDisconnect) as ConnectionProfileVPN;
            if (selectedProfile == null)
            {
                throw new global::SmartConnect.VpnException(3L);
            }

            // isConnected and currentProfile stay unchanged here; they are cleared when the
            // Disconnected event reaches OnConRsp.
            connectionManager.Disconnect(selectedProfile);
        }


        /// <summary>
        /// This routine is simply a callback for connection manager events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnConRsp(object sender, ConnectionManagerEventArgs args)
        {
            // The manager may raise events with null arguments; these are dropped before any field
            // is read.
            if (args == null)
            {
                return;
            }


            // No connection has been started, or the last one already ended, so events for other
            // profiles are not passed on.
            if (currentProfile == null)
            {
                return;
            }

            // The match is by exact, case-sensitive string equality of profile names.
            if (currentProfile.Name != args.Name)
            {
                return;
            }


            //  Log
            if (global::App.Ndis.VpnManager.Logger != null)
            {
                global::App.Ndis.VpnManager.Logger.Info(string.Format("VPNRasModule.ConnectionManagerEventHandler: {0} - {1} - {2}.", args.Name, args.State.ToString(), args.Type.ToString()));
            }

            // This message doesn't report the end of connection causes.
            if ((args.State == ConnectionState.Failed) ||
                args.State == ConnectionState.Disconnected)
            {
                // Both Failed and Disconnected are logged as an error with the same text, because
                // the event carries no cause.
                if (global::App.Ndis.VpnManager.Logger != null)
                {
                    global::App.Ndis.VpnManager.Logger.Error(string.Format("VPNRasModule.ConnectionManagerEventHandler: {0} failed.", args.Name));
                }

                // Cleared before the event is raised, so a handler that reads IsConnected sees
                // false. Any later event for that profile is then dropped at the null check above.
                currentProfile = null;
                isConnected = false;
            }


            // Fire event to application via event handler
            if (VPNManagerEvent != null)
            {
                // A new argument object is built from state, name and error description; the
                // connection type carried by the manager event is not passed on.
                VPNManagerEvent(this, new global::CellBroadcast.VpnEventArgs(args.State, args.Name, args.ErrorDescription));
            }
        }
    }
}
