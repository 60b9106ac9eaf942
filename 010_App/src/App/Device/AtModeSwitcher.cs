/*
 * Performs a mode switch using AT commands read from the driver's MODE_SWITCHING settings.
 * TestSupport opens an AT channel and refuses any transport listed in
 * AT_SWITCHER_DISABLE_FOR_TRANSPORT. It then sends AT_SWITCHER_TEST_CMD and treats a reply
 * matching the AT_SWITCHER_TEST_REP pattern as support. Switch takes the driver's shared lock,
 * opens the channel without initialisation, sends AT_SWITCHER_CMD, and succeeds when the reply
 * matches AT_SWITCHER_REP. Both methods close the channel in a finally block and turn exceptions
 * into false, except that a LowLevelException from the switch command counts as success.
 */
using System;
using System.Text.RegularExpressions;
using SmartConnect;
using CiscoVpn;
using App.Contacts;
using App.Contacts2;
using App.Obex;

namespace App.Device
{
	internal class AtModeSwitcher : DeviceSwitcherBase
	{

		public bool TestSupport(PhoneDriver driver)
		{
			try
			{
				Channel iAT = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "AtDeviceSwitcher");
				try
				{
					if (iAT is AtChannel)
					{
						DeviceModeSwitcher.LogInfo("testing ATDeviceModeSwitcher support");

						// test if switching is supported...
						// look for AT_SWITCHER_DISABLE_FOR_TRANSPORT entry
						string[] disabledForTransports = iAT.Driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING").GetStringOrDefault("AT_SWITCHER_DISABLE_FOR_TRANSPORT", "").Split(';');
						// The setting is a semicolon-separated list of transport numbers, and
						// entries that do not parse as integers are ignored. For example, "2;5"
						// disables the transports whose numeric values are 2 and 5.
						foreach (string s in disabledForTransports)
						{
							int iDisabledTransport;
							if (int.TryParse(s, out iDisabledTransport) && ((int)iAT.PortInfo.Transport == iDisabledTransport))
							{
								DeviceModeSwitcher.LogInfo("ATDeviceModeSwitcher: disabled transport : {0} : switch disabled", (DeviceCatalog.TransportKind)iDisabledTransport);
								return false;
							}
						}

						AtChannel at = (AtChannel)iAT;

						string cmd = at.Driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING").GetStringOrDefault("AT_SWITCHER_TEST_CMD", "");
						string rep = at.Driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING").GetStringOrDefault("AT_SWITCHER_TEST_REP", "");

						bool testedSupported = false;
						try
						{
							string r = at.Query(cmd);
							// The pattern is searched anywhere in the reply, so an empty pattern
							// matches any reply.
							testedSupported = Regex.Match(r, rep).Success;
							if (testedSupported)
							{
								DeviceModeSwitcher.LogInfo("ATDeviceModeSwitcher: supported");
							}
							else
							{
								DeviceModeSwitcher.LogWarning("ATDeviceModeSwitcher: NOT supported");
							}
						}
						catch (Exception e)
						{
							DeviceModeSwitcher.LogWarning("ATDeviceModeSwitcher: error while processing AT switch test : " + e.Message);
						}

						return testedSupported;
					}
				}
				finally
				{
					iAT.Close();
				}
			}
			catch (Exception e)
			{
				DeviceModeSwitcher.LogError("ATDeviceModeSwitcher: exception : " + e.Message);
			}

			// This is reached when the channel is not an AtChannel or when opening it threw.
			return false;
		}

		public bool Switch(PhoneDriver driver)
		{
			try
			{
				// The lock is taken before the channel opens, and each exit path below releases it
				// once.
				driver.AcquireSharedLock();

				Channel iAT = driver.OpenChannelNoInit(DeviceCatalog.PortFeatures.ATCmds, "AtDeviceSwitcher");
				try
				{
					if (iAT is AtChannel)
					{
						DeviceModeSwitcher.LogInfo("using ATDeviceModeSwitcher");
						AtChannel at = (AtChannel)iAT;

						string cmd = at.Driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING").GetStringOrDefault("AT_SWITCHER_CMD", "");
						string rep = at.Driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING").GetStringOrDefault("AT_SWITCHER_REP", "");

						try
						{
							string r = at.Query(cmd);

							// A non-matching reply is only logged and falls through to the final
							// release and false.
							if (Regex.Match(r, rep).Success)
							{
								DeviceModeSwitcher.LogInfo("ATDeviceModeSwitcher: switch done");
								driver.ReleaseSharedLock();
								return true;
							}
							else
							{
								DeviceModeSwitcher.LogWarning("ATDeviceModeSwitcher: bad reply");
							}
						}
						catch (LowLevelException iOEx)
						{
							DeviceModeSwitcher.LogError("ATDeviceModeSwitcher : IOException {0} : continuing", iOEx.Message);
							driver.ReleaseSharedLock();
							return true;
						}
						catch (Exception e)
						{
							DeviceModeSwitcher.LogWarning("ATDeviceModeSwitcher: error while processing AT switch : {0}", e.Message);
						}
					}

				}
				finally
				{
					// On the success paths this runs after the lock release, because finally
					// executes after the return statement's earlier calls.
					iAT.Close();
				}
			}
			catch (Exception e)
			{
				DeviceModeSwitcher.LogError("ATDeviceModeSwitcher: exception : " + e.Message);
			}
			// This is the shared release point for every failure path, including exceptions caught
			// above.
			driver.ReleaseSharedLock();
			return false;
		}

	}
}
