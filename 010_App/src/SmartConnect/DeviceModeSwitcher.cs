/*
 * Chooses and runs a device mode switcher based on the driver's MODE_SWITCHING settings. A static
 * registry maps SWITCHER_CLASS names to switcher types. InitializeSwitcher creates an instance by
 * reflection, then decides whether switching is possible from SUPPORTED and whether it is
 * automatic from AUTOMATIC. SUPPORTED is either a boolean or "?", which asks the switcher's
 * TestSupport. TrySwitch then runs the chosen switcher's Switch on the same driver and raises the
 * switching flag while it runs. The static logging helpers are shared by the switchers.
 */
using System;
using System.Collections.Generic;
using CiscoVpn;
using App.Configuration;
using App.Contacts2;
using App.Obex;

namespace SmartConnect
{
	public sealed class DeviceModeSwitcher
	{
		public const string ModeSwitchingSection = "MODE_SWITCHING";
		public const string SwitcherClassKey = "SWITCHER_CLASS";
		public const string SupportedKey = "SUPPORTED";
		public const string AutomaticKey = "AUTOMATIC";
		public const string FalseValue = "FALSE";
		public const string UnknownValue = "?";
		
		private static ILogger logger = Log.GetLogger("DeviceModeSwitcher");
		public static void LogError(string msg)
		{
			logger.Error(msg);
		}
		public static void LogError(string fmt, params object[] parms)
		{
			logger.ErrorFormat(fmt, parms);
		}
		public static void LogInfo(string fmt, params object[] parms)
		{
			logger.WarningFormat(fmt, parms);
		}
		public static void LogInfo(string msg)
		{
			logger.Warning(msg);
		}
		public static void LogWarning(string msg)
		{
			logger.Debug(msg);
		}
		public static void LogWarning(string fmt, params object[] parms)
		{
			logger.DebugFormat(fmt, parms);
		}

		/// <summary>
		/// Name lookups are case-sensitive, because the dictionary uses the default string
		/// comparer.
		/// </summary>
		private static IDictionary<string, Type> switcherTypes = new Dictionary<string, Type>(5);

		static DeviceModeSwitcher()
		{
			RegisterSwitcher("eject", typeof(App.Contacts.Simulator.EjectModeSwitcher));
			RegisterSwitcher("at", typeof(App.Device.AtModeSwitcher));
			RegisterSwitcher("eject_drive", typeof(DriveSwitching.EjectDriveModeSwitcher));
			RegisterSwitcher("obbemex_drive", typeof(AutoClickHazardousDevice.ObbemexModeSwitcher));
            RegisterSwitcher("tcl_drive", typeof(App.Connectivity.TclModeSwitcher));
            RegisterSwitcher("qualcomm_specific", typeof(ActiveSync.QualcommModeSwitcher));
		}

		public static void RegisterSwitcher(string switcherClass, Type switcherType)
		{
			// The first registration of a name wins; registering an existing name again is ignored
			// without error.
			if (! switcherTypes.ContainsKey(switcherClass))
			{
				switcherTypes.Add(switcherClass, switcherType);
			}
		}

		PhoneDriver driver;
		bool canSwitch;
		bool autoSwitch;

		DeviceSwitcherBase switcher;

		bool switching;

		private static DeviceSwitcherBase CreateSwitcher(string switcherClass)
		{
			try
			{
				Type toInit;
				if (switcherTypes.TryGetValue(switcherClass, out toInit))
				{
					// This calls a parameterless constructor, public or not. Any failure, such as
					// a missing constructor or a type that is not a DeviceSwitcherBase, yields
					// null.
					return (DeviceSwitcherBase)toInit.InvokeMember(null,
						System.Reflection.BindingFlags.DeclaredOnly |
						System.Reflection.BindingFlags.Instance |
						System.Reflection.BindingFlags.Public |
						System.Reflection.BindingFlags.NonPublic |
						System.Reflection.BindingFlags.CreateInstance,
						null, null, null);
				}
				else
				{
					return null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		public DeviceModeSwitcher()
		{
			driver = null;
			switching = false;
		}

		// Initialize the Mode Swithcher : returns true if the mode SWITCHING is supported on this device ; usefull for MMC or custom modes
		public bool InitializeSwitcher(PhoneDriver driver)
		{
			this.driver = driver;

			// All state is reset first, so any early return leaves CanSwitch and IsAutoSwitch
			// false, and TrySwitch does nothing when no switcher was created.
			canSwitch = false;
			autoSwitch = false;

			switcher = null;
			switching = false;

			IConfigStore sec = this.driver.IniFile.GetSectionOrEmpty("MODE_SWITCHING");
			if (sec == null)
			{
				return false;
			}

			string switcherClass = sec.GetStringOrDefault("SWITCHER_CLASS", "");
			if (switcherClass.Length == 0)
			{
				return false;
			}

			switcher = CreateSwitcher(switcherClass);
			if (switcher == null)
			{
				return false;
			}

			// see if SUPPORT == '?'
			string strSupportedProp = sec.GetStringOrDefault("SUPPORTED", FalseValue);
			// Only the exact value "?" triggers a live TestSupport call. Any other value, or no
			// value, is read as a boolean that defaults to false.
			if (strSupportedProp == "?")
			{
				canSwitch = switcher.TestSupport(this.driver);
			}
			else
			{
				canSwitch = sec.GetBoolOrDefault("SUPPORTED", false);
			}

			// AUTOMATIC is read even when switching is not supported.
			autoSwitch = sec.GetBoolOrDefault("AUTOMATIC", false);

			LogInfo("DeviceModeSwitching API : can switch {0}, auto switch {1}", canSwitch, autoSwitch);
			return canSwitch;
		}

		public bool CanSwitch()
		{
			return canSwitch;
		}

		public bool IsAutoSwitch()
		{
			return autoSwitch;
		}

		public bool IsSwitching()
		{
			return switching;
		}

		public bool TrySwitch()
		{
			// TrySwitch does not check canSwitch; it runs whenever a switcher was created.
			if (switcher == null)
			{
				return false;
			}

			switching = true;
			bool r = switcher.Switch(driver);
			switching = false;
			return r;
		}
	}
}
