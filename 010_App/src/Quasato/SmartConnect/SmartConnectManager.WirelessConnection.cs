/*
 * Turns the active smart-connect strategy into a Wi-Fi connection attempt and cleans up after the
 * connection ends. ProcessWirelessConnection finds the adapter, scans for access points and builds
 * or loads a profile in one of three ways, chosen by the strategy's WirelessProfileTypeId. The
 * profile is then registered with connectionManager and connected. Every failure or cancellation
 * is reported through OnConnectionManagerEvent instead of being thrown. Profiles built on the fly
 * are flagged with Type == true, and OnDataConnectionReleased later removes exactly those from the
 * book. Two wait helpers join the background connect and disconnect threads for a bounded time.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Quasato.Connection;
using App.Obex;
using App.Phonebook;
using App.Storage;
using AutoClickHazardousDevice;
using ConnectionModel;
using Devices;
using SmartConnect;

namespace Quasato.SmartConnect
{
	public partial class SmartConnectManager
	{
		/// <summary>
		/// Needs activeDevice and activeStrategy to be set before it is called. It walks adapter
		/// lookup, access-point scan, profile choice and connect in order, and returns early with a
		/// Failed, CancelledByUser or Terminated event at each dead end. Any exception is turned
		/// into a Failed event by the catch blocks at the end, using currentProfile's name and type
		/// when one was already chosen.
		/// </summary>
		private void ProcessWirelessConnection()
		{
			if (logger != null)
				logger.Warning("ProcessWirelessConnection.");
			try
			{
				DeviceInfo deviceToConnect = null;
				// The adapter is matched by comparing its MacAddress with
				// activeDevice.SerialNumber. The first match wins.
				foreach (DeviceInfo device in DeviceInfo.ConnectedDevices)
				{
					if (device.MacAddress == activeDevice.SerialNumber)
					{
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.Info("ProcessWirelessConnection: Wifi device found for " + activeDevice.SerialNumber);
						deviceToConnect = device;
						break;
					}
				}
				if (deviceToConnect == null)
				{
					if (logger != null)
						logger.Debug("ProcessWirelessConnection: device not found.");
					// currentProfile may still hold the previous attempt's profile here, because
					// it is only reset further down. That is why its type is reported when
					// present.
					OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, "", "ER_WIRELESS_DEVICE_NOT_FOUND", currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
					return;
				}
				
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.Info("ProcessWirelessConnection: Retrieve the lis of AP in the air.");
				
				// The scan is keyed by the adapter's Name, not by the MAC address used above.
				System.Collections.Generic.IList<Quasato.Connection.AccessPointInformation> hotspotList = connectionManager.GetAccessPoints(activeDevice.Name);
				
				if (hotspotList == null || hotspotList.Count == 0)
				{
					if (logger != null)
						logger.Debug("ProcessWirelessConnection: No hotspots in the air.");
					OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, "", "ER_NO_HOTSPOT", typeof(ConnectionProfileWirelessLan)));
					return;
				}
				if (logger != null)
					logger.WarningFormat("ProcessWirelessConnection: # of AP in the air: {0}.", hotspotList.Count);
				
				// Clearing these before matching means that if no branch produces a profile, the
				// check near the end reports ER_PROFILE_NOT_FOUND instead of reusing a stale
				// profile.
				currentProfile = null;
				bookName = null;
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.InfoFormat("ProcessWirelessConnection: Profile:{0}/{1} - WirelessProfileId:{2} - WirelessProfileTypeId:{3}.",
						              activeStrategy.Ssid, activeStrategy.Bssid, activeStrategy.WirelessProfileTypeId, activeStrategy.WirelessProfileTypeId);
				// Branch 1 builds a profile from scratch. It asks the user through
				// securityPromptHandler for hidden or secured networks. Both Ssid and Bssid must
				// match the strategy exactly.
				if (activeStrategy.WirelessProfileTypeId == 1)
				{
					foreach (Quasato.Connection.AccessPointInformation ap in hotspotList)
					{
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.InfoFormat("ProcessWirelessConnection: Process {0}/{1} - Hidden:{2}.", ap.Ssid, ap.Bssid, ap.Hidden);
						if (ap.Ssid == activeStrategy.Ssid && (ap.Bssid == activeStrategy.Bssid))
						{
							// A secured access point is skipped only when neither a data
							// connection was requested nor connectToSecureAccessPoints is set. In
							// that case the loop goes on to the next entry. If no other entry
							// qualifies, currentProfile stays null and the attempt ends with
							// ER_PROFILE_NOT_FOUND.
							if (ap.Privacy && !dataConnectionRequested && !connectToSecureAccessPoints)
							{
								if (logger != null)
									logger.Error(string.Format("ProcessWirelessConnection: Wifi profile {0} is secured connectToSecureAccessPoints is {1}.", ap.Ssid, connectToSecureAccessPoints.ToString()));
							}
							else
							{
								if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
									logger.InfoFormat("ProcessWirelessConnection: Initialize Wifi profile {0}/{1}/{2} for {3}.", ap.Ssid, ap.Bssid, ap.Hidden, activeDevice.SerialNumber);
								// Type = true marks the profile as temporary.
								// OnDataConnectionReleased removes such profiles once the data
								// connection is released.
								currentProfile = new ConnectionProfileWirelessLan(ap);
								(currentProfile as ConnectionProfileWirelessLan).Type = true;
								WlanProfile profileParameters = null;
								
								// Hidden networks are checked before Privacy. A hidden secured
								// network therefore gets the hidden-SSID prompt, not the security
								// prompt. If securityPromptHandler is null, both prompts are
								// skipped and the profile falls through as open.
								if (ap.Hidden)
								{
									System.IAsyncResult callbackMethod = null;
									
									if (securityPromptHandler != null)
									{
										ProfileRequestEventArgs eventInformation = new ProfileRequestEventArgs(SecurityPromptKind.CreateHiddenSsidProfile, currentProfile.Name, activeDevice.Name, ap);
										// The handler runs asynchronously, and WaitOne then blocks
										// this thread until it returns. This makes the prompt
										// effectively synchronous: nothing below runs until the
										// user has answered.
										callbackMethod = securityPromptHandler.BeginInvoke(this, eventInformation, null, null);
										if (callbackMethod != null)
										{
											callbackMethod.AsyncWaitHandle.WaitOne();
											profileParameters = securityPromptHandler.EndInvoke(callbackMethod);
											// A null result from the prompt is treated as the user
											// cancelling.
											if (profileParameters == null)
											{
												if (logger != null)
													logger.Warning("ProcessWirelessConnection: Cancelled by user.");
												OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.CancelledByUser, currentProfile.Name, "Cancel by user.", currentProfile.GetType()));
												return;
											}
											// The user's answers replace the scanned values, but
											// the Bssid is kept from the scan. Setting Type to
											// false makes this profile permanent: it is saved
											// through AddProfile below and is not removed on
											// release.
											currentProfile.Name = profileParameters.ProfileName;
											(currentProfile as ConnectionProfileWirelessLan).Ssid = profileParameters.Ssid;
											(currentProfile as ConnectionProfileWirelessLan).Bssid = ap.Bssid;
											(currentProfile as ConnectionProfileWirelessLan).Infra = profileParameters.InfraMode == true ? 1 : 0;
											(currentProfile as ConnectionProfileWirelessLan).Hidden = true;
											(currentProfile as ConnectionProfileWirelessLan).HiddenPassword = profileParameters.Password;
											(currentProfile as ConnectionProfileWirelessLan).Type = false;
											
										}
										else
										{
											if (logger != null)
												logger.Warning("ProcessWirelessConnection: Wrong Wireless security parameters.");
											OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile.Name, "ER_WRONG_WIRELESS_SECURITY_PARMS", currentProfile.GetType()));
											return;
										}
									}
								}
								else if (ap.Privacy)
								{
									System.IAsyncResult callbackMethod = null;
									if (securityPromptHandler != null)
									{
										ProfileRequestEventArgs eventInformation = new ProfileRequestEventArgs(SecurityPromptKind.RequestWirelessSecurityParms, currentProfile.Name, activeDevice.Name, ap);
										callbackMethod = securityPromptHandler.BeginInvoke(this, eventInformation, null, null);
										if (callbackMethod != null)
										{
											callbackMethod.AsyncWaitHandle.WaitOne();
											profileParameters = securityPromptHandler.EndInvoke(callbackMethod);
										}
										else
										{
											if (logger != null)
												logger.Warning("ProcessWirelessConnection: Wrong Wireless security parameters.");
											OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile.Name, "ER_WRONG_WIRELESS_SECURITY_PARMS", currentProfile.GetType()));
											return;
										}
										
										if (profileParameters == null)
										{
											if (logger != null)
												logger.Warning("ProcessWirelessConnection: Cancelled by user.");
											OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.CancelledByUser, currentProfile.Name, "Cancel by user.", currentProfile.GetType()));
											return;
										}
									}
									
								}
								// profileParameters is still null when the access point is open,
								// or when no handler was available. Either way the profile is set
								// to SecurityType 0.
								if (profileParameters == null)
								{
									if (logger != null)
										logger.Warning("ProcessWirelessConnection: Open access point.");
									(currentProfile as ConnectionProfileWirelessLan).SecurityType = 0;
								}
								else
								{
									// Only types 0, 1, 3 and 4 are copied from the prompt result.
									// Any other value, such as 2, is only logged, and the profile
									// keeps the SecurityType it already had.
									switch (profileParameters.SecurityType)
									{
										case 0:
											if (logger != null)
												logger.Warning("ProcessWirelessConnection: No security to set.");
											break;
										case 1:
											(currentProfile as ConnectionProfileWirelessLan).SecurityType = 1;
											if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
												logger.InfoFormat("ProcessWirelessConnection: {0} use security {1}", currentProfile.Name, (currentProfile as ConnectionProfileWirelessLan).SecurityType);
											(currentProfile as ConnectionProfileWirelessLan).WepKeyLength = profileParameters.WepKeyLength;
											(currentProfile as ConnectionProfileWirelessLan).WepKeyToTransmit = profileParameters.WepKeyToTransmit;
											(currentProfile as ConnectionProfileWirelessLan).WepKey = profileParameters.WepKey;
											break;
										case 3:
											(currentProfile as ConnectionProfileWirelessLan).SecurityType = 3;
											(currentProfile as ConnectionProfileWirelessLan).WpaProtocol = profileParameters.WpaProtocol;
											(currentProfile as ConnectionProfileWirelessLan).Identity = profileParameters.WpaIdentity;
											(currentProfile as ConnectionProfileWirelessLan).WifiPassword = profileParameters.WpaPassword;
											if (profileParameters.WpaCertificate != null)
											{
												(currentProfile as ConnectionProfileWirelessLan).Thumbprint = profileParameters.WpaCertificate;
											}
											(currentProfile as ConnectionProfileWirelessLan).EapSim = profileParameters.WpaSim;
											break;
										case 4:
											(currentProfile as ConnectionProfileWirelessLan).SecurityType = 4;
											(currentProfile as ConnectionProfileWirelessLan).WpaPskPassPhrase = profileParameters.WpaPskPassPhrase;
											break;
										default:
											if (logger != null)
												logger.Error(string.Format("ProcessWirelessConnection: Invalid network security type: {0}.", profileParameters.SecurityType));
											break;
									}
								}
								// The WISPr login and password from the prompt are written through
								// the ConnectionProfileRas view of the profile whenever a prompt
								// result exists, even if they are null.
								if (profileParameters != null)
								{
									(currentProfile as ConnectionProfileRas).Login = profileParameters.WisprLogin;
									(currentProfile as ConnectionProfileRas).Password = profileParameters.WisprPassword;
								}
								
								// Only the hidden-SSID path clears Type, so only user-created
								// hidden profiles are persisted to the strategy's book under the
								// device's DeviceId.
								if ((currentProfile as ConnectionProfileWirelessLan).Type == false)
								{
									AddProfile(activeDevice.DeviceId, currentProfile, activeStrategy.Book, null);
								}
								
								if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
									logger.InfoFormat("ProcessWirelessConnection: Create Wifi profile {0}/{1} for {2}.", currentProfile.Name, bookName, deviceToConnect.Name);
								// bookName is assigned only after the log line above, so that log
								// always shows null. The book must be selected before AddProfile,
								// so that the profile lands in the strategy's book.
								bookName = activeStrategy.Book;
								connectionManager.SelectBook(bookName);
								connectionManager.AddProfile(currentProfile, deviceToConnect);
								connectionManager.DefaultConnectionProfile = currentProfile;
								
								// The first qualifying access point ends the scan. Later
								// duplicates are ignored.
								break;
							}
						}
					}
				}
				else if (activeStrategy.WirelessProfileTypeId == 2)
				{
					// Branch 2 builds a temporary profile from a stored FriendlyHotspots row
					// instead of prompting the user.
					foreach (Quasato.Connection.AccessPointInformation ap in hotspotList)
					{
						if (ap.Ssid == activeStrategy.Ssid && (ap.Bssid == activeStrategy.Bssid))
						{
							// Single quotes are doubled to escape them in the DataTable filter
							// expression. The filter uses OR, so a row matching either the Ssid or
							// the Bssid qualifies. Only the first returned row is used from here
							// on.
							SmartConnectDataSet.FriendlyHotspotsRow[] friendlySecurityParams = (SmartConnectDataSet.FriendlyHotspotsRow[])dataSet.FriendlyHotspots.Select(
								string.Format("Ssid = '{0}' OR Bssid = '{1}'", (ap.Ssid ?? string.Empty).Replace("'", "''"), (ap.Bssid ?? string.Empty).Replace("'", "''")));
							
							if (friendlySecurityParams == null || friendlySecurityParams.Length == 0)
							{
								if (logger != null)
									logger.DebugFormat("ProcessWirelessConnection: Failed to retrieve datas for friendly AP {0}.", ap.Ssid);
								// With no stored row the loop stops at once, currentProfile stays
								// null, and the attempt ends with ER_PROFILE_NOT_FOUND.
								break;
							}
							
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("ProcessWirelessConnection: Initialize Wifi profile {0}/{1} for {2}.", ap.Ssid, ap.Bssid, activeDevice.SerialNumber);
							currentProfile = new ConnectionProfileWirelessLan(ap);
							(currentProfile as ConnectionProfileWirelessLan).Type = true;
							
							// A hidden access point broadcasts no usable SSID, so the name is
							// taken from the stored row.
							if (ap.Hidden)
							{
								(currentProfile as ConnectionProfileWirelessLan).Ssid = friendlySecurityParams[0].Ssid;
							}
							
							(currentProfile as ConnectionProfileWirelessLan).SecurityType = friendlySecurityParams[0].SecurityType;
							// A secured access point with an open stored profile cannot work. The
							// profile is dropped, and the null check after the loops reports
							// ER_PROFILE_NOT_FOUND.
							if (ap.Privacy && (currentProfile as ConnectionProfileWirelessLan).SecurityType == 0)
							{
								if (logger != null)
									logger.Debug("ProcessWirelessConnection: Security mismatch.");
								currentProfile = null;
								break;
							}
							
							switch ((currentProfile as ConnectionProfileWirelessLan).SecurityType)
							{
								case 0:
									if (logger != null)
										logger.Warning("ProcessWirelessConnection: No security to set.");
									break;
								case 1:
									if (logger != null)
										logger.Warning("ProcessWirelessConnection: Set WEP security.");
									(currentProfile as ConnectionProfileWirelessLan).WepKeyLength = friendlySecurityParams[0].WepKeyLength;
									(currentProfile as ConnectionProfileWirelessLan).WepKeyToTransmit = friendlySecurityParams[0].WepKeyToTransmit;
									(currentProfile as ConnectionProfileWirelessLan).WepKey = Encoding.ASCII.GetBytes(friendlySecurityParams[0].WepKey);
									break;
								case 3:
									if (logger != null)
										logger.Warning("ProcessWirelessConnection: Set WPA/WPA2 security.");
									(currentProfile as ConnectionProfileWirelessLan).WpaProtocol = friendlySecurityParams[0].WpaProtocol;
									(currentProfile as ConnectionProfileWirelessLan).Identity = friendlySecurityParams[0].Identity;
									(currentProfile as ConnectionProfileWirelessLan).WifiPassword = friendlySecurityParams[0].Password;
									if (friendlySecurityParams[0].Thumbprint != null)
									{
										(currentProfile as ConnectionProfileWirelessLan).Thumbprint = friendlySecurityParams[0].Thumbprint;
									}
									break;
								case 4:
									if (logger != null)
										logger.Warning("ProcessWirelessConnection: Set WPA-PSK security.");
									(currentProfile as ConnectionProfileWirelessLan).WpaPskPassPhrase = Encoding.ASCII.GetBytes(friendlySecurityParams[0].WpaPskPassPhrase);
									break;
								default:
									if (logger != null)
										logger.WarningFormat("ProcessWirelessConnection: Unknown security type: {0}.", (currentProfile as ConnectionProfileWirelessLan).SecurityType);
									break;
							}
							
							if (!string.IsNullOrEmpty(friendlySecurityParams[0].WisprUrl))
							{
								(currentProfile as ConnectionProfileWirelessLan).WisprUrl = friendlySecurityParams[0].WisprUrl;
							}
							// A wisprLogin already held by the manager takes priority over the
							// row's login. The password is always taken from the same source as
							// the login.
							if (!string.IsNullOrEmpty(wisprLogin))
							{
								(currentProfile as ConnectionProfileRas).Login = wisprLogin;
								(currentProfile as ConnectionProfileRas).Password = wisprPassword;
							}
							else if (!string.IsNullOrEmpty(friendlySecurityParams[0].WisprLogin))
							{
								(currentProfile as ConnectionProfileRas).Login = friendlySecurityParams[0].WisprLogin;
								(currentProfile as ConnectionProfileRas).Password = friendlySecurityParams[0].WisprPassword;
							}
							if (!string.IsNullOrEmpty(friendlySecurityParams[0].WisprOperatorRealm))
							{
								(currentProfile as ConnectionProfileRas).Login = string.Format("{0}@{1}", (currentProfile as ConnectionProfileRas).Login, friendlySecurityParams[0].WisprOperatorRealm);
							}
							if (!string.IsNullOrEmpty(friendlySecurityParams[0].WisprOperatorPrefix))
							{
								(currentProfile as ConnectionProfileRas).Login = string.Format("{0}{1}", friendlySecurityParams[0].WisprOperatorPrefix, (currentProfile as ConnectionProfileRas).Login);
							}
							// The password is logged only as asterisks or "(null)". Its value is
							// never written to the log.
							if (logger != null)
								logger.WarningFormat("ProcessWirelessConnection: Wipsr lg:{0} - Wipsr pwd:{1} - Wispr url:{2}.",
									                 (currentProfile as ConnectionProfileRas).Login != null ? (currentProfile as ConnectionProfileRas).Login : "(null)",
									                 (currentProfile as ConnectionProfileRas).Password != null ? "********" : "(null)",
									                 (currentProfile as ConnectionProfileWirelessLan).WisprUrl != null ? (currentProfile as ConnectionProfileWirelessLan).WisprUrl : "(null)");
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("ProcessWirelessConnection: Create Wifi profile {0}/{1} for {2}.", currentProfile.Name, bookName, deviceToConnect.Name);
							bookName = activeStrategy.Book;
							connectionManager.SelectBook(bookName);
							connectionManager.AddProfile(currentProfile, deviceToConnect);
							connectionManager.DefaultConnectionProfile = currentProfile;
							
							break;
						}
					}
				}
				else if (activeStrategy.WirelessProfileTypeId == 0)
				{
					// Branch 0 reuses a saved profile from the personal phonebook, looked up by
					// the strategy's Name.
					foreach (Quasato.Connection.AccessPointInformation ap in hotspotList)
					{
						// A visible access point needs a matching Ssid, and also a matching Bssid
						// when the strategy has one. With an empty strategy Bssid, any Bssid
						// broadcasting that Ssid matches. A hidden access point must match on a
						// non-empty Bssid alone.
						if ((!ap.Hidden && ap.Ssid == activeStrategy.Ssid && ((!string.IsNullOrEmpty(activeStrategy.Bssid) && ap.Bssid == activeStrategy.Bssid) || string.IsNullOrEmpty(activeStrategy.Bssid)))
						    || (ap.Hidden && (!string.IsNullOrEmpty(activeStrategy.Bssid) && ap.Bssid == activeStrategy.Bssid)))
						{
							bookName = connectionManager.PersonalPhonebook;
							connectionManager.SelectBook(bookName);
							currentProfile = connectionManager.GetProfile(activeStrategy.Name);
							// An unknown profile name ends the scan with currentProfile null,
							// which leads to ER_PROFILE_NOT_FOUND.
							if (currentProfile == null)
								break;
							// A saved profile without a Bssid is pinned to the access point that
							// was just found.
							if (string.IsNullOrEmpty((currentProfile as ConnectionProfileWirelessLan).Bssid))
								(currentProfile as ConnectionProfileWirelessLan).Bssid = ap.Bssid;
							if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
								logger.InfoFormat("ProcessWirelessConnection: Use Wireless profile {0}/{1} for {2}.", currentProfile.Name, bookName, deviceToConnect.Name);
							// A non-empty HiddenPassword means the saved profile is password
							// protected. The user must type it again before the profile may be
							// used.
							if (!string.IsNullOrEmpty((currentProfile as ConnectionProfileWirelessLan).HiddenPassword))
							{
								if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
									logger.InfoFormat("ProcessWirelessConnection: Password protection for {0}.", currentProfile.Name);
								System.IAsyncResult callbackMethod = null;
								if (securityPromptHandler != null)
								{
									ProfileRequestEventArgs eventInformation = new ProfileRequestEventArgs(SecurityPromptKind.RequestProfilePassword, currentProfile.Name, activeDevice.Name);
									callbackMethod = securityPromptHandler.BeginInvoke(this, eventInformation, null, null);
									if (callbackMethod != null)
									{
										callbackMethod.AsyncWaitHandle.WaitOne();
										WlanProfile profileParameters = securityPromptHandler.EndInvoke(callbackMethod);
										if (profileParameters == null)
										{
											if (logger != null)
												logger.Warning("ProcessWirelessConnection: Invalid password.");
											OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Terminated, currentProfile.Name, "Invalid password.", currentProfile.GetType()));
											return;
										}
										// The typed password must equal the stored one exactly. A
										// mismatch ends with Terminated, not Failed.
										if (profileParameters.Password != ((ConnectionProfileWirelessLan)currentProfile).HiddenPassword)
										{
											if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
												logger.InfoFormat("ProcessWirelessConnection: Invalid given password for {0}.", currentProfile.Name);
											OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Terminated, currentProfile.Name, "Invalid password.", currentProfile.GetType()));
											return;
										}
									}
									else
									{
										if (logger != null)
											logger.Warning("ProcessWirelessConnection: Wrong Wireless security parameters.");
										OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile.Name, "ER_WRONG_WIRELESS_SECURITY_PARMS", currentProfile.GetType()));
										return;
									}
								}
								else
								{
									// With no prompt handler there is no way to ask for the
									// password, so the attempt fails.
									if (logger != null)
										logger.DebugFormat("ProcessWirelessConnection: Try to connect to an open hotspot:{0} with a secured Wireless profile:{1} for {2}.", ap.Ssid, currentProfile.Name, deviceToConnect.Name);
									OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile.Name, "ER_WIRELESS_PROFILE_NEED_PASSWORD", currentProfile.GetType()));
									return;
								}
								
							}
							// A profile is accepted when it is open or when the access point is
							// secured. The only case rejected is a secured profile against an open
							// access point, which ends with ER_WIRELESS_SECURITY_PARMS_MISMATCH.
							if ((currentProfile as ConnectionProfileWirelessLan).SecurityType == 0 || ap.Privacy)
								break;
							if (logger != null)
								logger.DebugFormat("ProcessWirelessConnection: Try to connect to an open hotspot:{0} with a secured Wireless profile:{1} for {2}.", ap.Ssid, currentProfile.Name, deviceToConnect.Name);
							OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, "", "ER_WIRELESS_SECURITY_PARMS_MISMATCH", currentProfile.GetType()));
							return;
						}
					}
				}
				if (currentProfile == null)
				{
					if (logger != null)
						logger.DebugFormat("ProcessWirelessConnection:  No profile to connect for {0}.", activeStrategy.Ssid);
					OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, "", "ER_PROFILE_NOT_FOUND", typeof(ConnectionProfileWirelessLan)));
					return;
				}
				(currentProfile as ConnectionProfileWirelessLan).Device = deviceToConnect.Name;
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.InfoFormat("ProcessWirelessConnection: Launch connection for {0} ({1} - {2}) with {3}", currentProfile.Name, (currentProfile as ConnectionProfileWirelessLan).Ssid, (currentProfile as ConnectionProfileWirelessLan).Bssid, (currentProfile as ConnectionProfileWirelessLan).Device);
				connectionManager.Connect(currentProfile, deviceToConnect, true);
			}
			catch (Quasato.Connection.ProfileModifiedException e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
			catch (LockedDeviceException e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
			catch (System.Collections.Generic.KeyNotFoundException e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
			catch (Quasato.Connection.InvalidOperationException e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
			catch (System.OutOfMemoryException e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.DebugFormat("{0} {1}", e.Message, e.StackTrace);
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Failed, currentProfile != null ? currentProfile.Name : "", e.Message, currentProfile != null ? currentProfile.GetType() : typeof(ConnectionProfileWirelessLan)));
			}
		}
		
		/// <summary>
		/// Runs when the data connection ends. stop must be a boxed bool, because it is cast
		/// directly below. When stop is true the current selection is reset. Any temporary Wi-Fi
		/// profile, one with Type == true, is then removed from the strategy's book.
		/// </summary>
		protected virtual void OnDataConnectionReleased(object stop)
		{
			if (logger != null)
				logger.Warning("DataConnectionReleased:" + stop.ToString());
			// Without a device or strategy there is nothing to clean up. The state is still forced
			// to disconnected.
			if (activeDevice == null || activeStrategy == null)
			{
				if (logger != null)
					logger.Debug("DataConnectionReleased: current values are null");
				connectionState = ConnectionStatus.StateDisconnected;
				return;
			}
			// An already disconnected state means the cleanup has run before, so it is not
			// repeated.
			if (connectionState == ConnectionStatus.StateDisconnected)
			{
				if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
					logger.Info("DataConnectionReleased: current state: StateDisconnected");
				return;
			}
			
			// The strategy row is captured before ResetSelection runs. Its Book is what selects
			// the phonebook below.
			SmartConnectDataSet.StrategyRow2 currentData = activeStrategy;
			
			if ((bool)stop)
				ResetSelection();
			
			try
			{
				// Only profiles flagged as temporary are removed. Saved profiles from branch 0 and
				// user-created hidden profiles with Type == false stay in the book.
				if (currentProfile is Quasato.Connection.ConnectionProfileWirelessLan && (currentProfile as ConnectionProfileWirelessLan).Type == true)
				{
					connectionManager.SelectBook(currentData.Book);
					ConnectionProfileWirelessLan wifiProfile = currentProfile as ConnectionProfileWirelessLan;
					if (wifiProfile != null)
					{
						if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
							logger.Info("DataConnectionReleased: remove profile " + wifiProfile.Name);
						connectionManager.RemoveProfile(wifiProfile);
					}
					else
					{
						if (logger != null)
							logger.DebugFormat("DataConnectionReleased: profile {0} not found.", currentProfile.Name);
					}
				}
			}
			catch (System.Exception e)
			{
				if (logger != null)
					logger.Debug(e.Message + e.StackTrace);
				// Cleanup errors are reported as Disconnected, not Failed, because the connection
				// is already gone.
				OnConnectionManagerEvent(this, new Quasato.Connection.ConnectionManagerEventArgs(Quasato.Connection.ConnectionState.Disconnected, currentProfile.Name, e.Message, typeof(Quasato.Connection.ConnectionProfile)));
			}
		}
		
		/// <summary>
		/// Waits for the background connect thread in one-second joins until connectTimeoutMs is
		/// used up or the thread ends. For example, 3500 ms allows joins at 1000, 2000, 3000 and
		/// 4000 ms, so up to about four seconds. The reference is cleared afterwards even if the
		/// thread is still running.
		/// </summary>
		private void WaitForConnectionTerminated()
		{
			if (asyncConnectionThread != null)
			{
				if (asyncConnectionThread.IsAlive)
				{
					if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
						logger.Info("WaitForConnectionTerminated: wait for asyncConnection - " + connectTimeoutMs.ToString());
					int totsleep = 0;
					do
					{
						asyncConnectionThread.Join(1000);
						totsleep += 1000;
					}
					while (totsleep < connectTimeoutMs && asyncConnectionThread != null && asyncConnectionThread.IsAlive == true);
				}
				asyncConnectionThread = null;
			}
		}
		
		/// <summary>
		/// Same bounded wait as WaitForConnectionTerminated, but applied to
		/// asyncDisconnectionThread, still measured against connectTimeoutMs. The reference is
		/// cleared afterwards even if the thread has not ended.
		/// </summary>
		private void WaitForDisconnectionTerminated()
		{
			if (asyncDisconnectionThread != null)
			{
				if (asyncDisconnectionThread.IsAlive)
				{
					if (logger != null && logger.Severity == global::App.Ndis.LogLevel2.Debug)
						logger.Info("WaitForDisconnectionTerminated: wait for asyncDisconnection - " + connectTimeoutMs.ToString());
					int totsleep = 0;
					do
					{
						asyncDisconnectionThread.Join(1000);
						totsleep += 1000;
					}
					while (totsleep < connectTimeoutMs && asyncDisconnectionThread.IsAlive == true);
				}
				asyncDisconnectionThread = null;
			}
		}
	}
}
