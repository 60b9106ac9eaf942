/*
 * Performs a mode switch by ejecting USB devices. It enumerates the present USB device interfaces
 * through native SetupAPI-style calls and reads each device's instance ID. It takes the four
 * characters after "VID_" and "PID_" from that ID. For every device whose pair matches the
 * driver's DeviceManufacturer and DeviceModel, compared case-insensitively, it requests a Plug and
 * Play eject. TestSupport always returns true, so when SUPPORTED is "?" this switcher always
 * counts as usable.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using SmartConnect;
using CiscoVpn;
using App.Contacts.Sim;

namespace App.Contacts.Simulator
{
	internal class EjectModeSwitcher : DeviceSwitcherBase
	{
		public bool TestSupport(PhoneDriver driver)
		{
			DeviceModeSwitcher.LogInfo("testing EjectDeviceModeSwitcher support");
			return true;
		}

		public bool Switch(PhoneDriver driver)
		{
			DeviceModeSwitcher.LogInfo("using EjectDeviceModeSwitcher");

			IntPtr deviceInfoSet = ActiveSync.EjectNativeMethods.GetClassDevs(ref SetupApi.DeviceSetupClass.UsbDevice, IntPtr.Zero, IntPtr.Zero, 18);//DIGCF_PRESENT | DIGCF_DEVICEINTERFACE
			// Both zero and -1 count as failure, and the method returns false before any device is
			// examined.
			if (deviceInfoSet == IntPtr.Zero ||
				 	deviceInfoSet.ToInt64() == -1)
			{
				DeviceModeSwitcher.LogWarning("EjectDeviceModeSwitcher: SetupDiGetDevClass fails ({0}).", Marshal.GetLastWin32Error());
				return false;
			}

			ActiveSync.EjectNativeMethods.SpDevInfoData sdd = new ActiveSync.EjectNativeMethods.SpDevInfoData();
			// The first field of the structure is set to its marshalled size once, and every
			// enumeration call below reuses the structure.
			sdd.A = Marshal.SizeOf(typeof(ActiveSync.EjectNativeMethods.SpDevInfoData));
			uint index = 0;
			bool ret = false;
			// The post-increment walks the set from index 0, and the loop ends at the first false
			// return.
			while (ActiveSync.EjectNativeMethods.EnumDeviceInfo(deviceInfoSet, index++, ref sdd))
			{
				uint sdResult;
				
				if (ActiveSync.EjectNativeMethods.GetDeviceIdSize(out sdResult, sdd.a, 0) != 0)
				{
					DeviceModeSwitcher.LogError("EjectDeviceModeSwitcher: unable to get device ID size");
					continue;
				}
				
				// The buffer capacity comes from the reported ID size, and the same capacity is
				// passed as the buffer length to GetDeviceId.
				StringBuilder garbage = new StringBuilder((int)sdResult);

				if (ActiveSync.EjectNativeMethods.GetDeviceId(sdd.a, garbage, (uint)garbage.Capacity, 0) != 0)
				{
					DeviceModeSwitcher.LogError("EjectDeviceModeSwitcher: unable to get device ID");
					continue;
				}

				// IDs shorter than 21 characters are skipped before any VID or PID parsing.
				if (garbage.Length < 21)
				{
					continue;
				}
		
				string sDeviceId = garbage.ToString();

				int vidIndex = sDeviceId.IndexOf("VID_");
				int pidIndex = sDeviceId.IndexOf("PID_");

				// An absent tag leaves an empty string, which compares equal only to an empty
				// manufacturer or model.
				string vid = "", pid = "";

				if (vidIndex != -1)
				{
					// For an ID such as USB\VID_12AB&PID_34CD\..., vidIndex points at "VID_" and
					// vid becomes "12AB".
					vid = sDeviceId.Substring(vidIndex + 4, 4);   //4 hex digits
				}

				if (pidIndex != -1)
				{
					pid = sDeviceId.Substring(pidIndex + 4, 4);
				}

				// Every matching device gets an eject request, not only the first. ret holds the
				// outcome for the last match and stays false if nothing matched.
				if ((string.Compare(vid, driver.DeviceManufacturer, true) == 0) &&
						(string.Compare(pid, driver.DeviceModel, true) == 0))
				{
					SetupApi.PnpVetoType gf = SetupApi.PnpVetoType.PNP_VetoUnknow;
					StringBuilder sOut = new StringBuilder(1024);
					// A zero return means success. On failure, the text left in sOut goes into the
					// warning.
					if (ActiveSync.EjectNativeMethods.RequestDeviceEject(sdd.a, ref gf, sOut, (uint)sOut.Capacity, 0) == 0)
					{
						DeviceModeSwitcher.LogInfo("Device {0}&{1} ejected", vid, pid);
						ret = true;
					}
					else
					{
						DeviceModeSwitcher.LogWarning("Unable to eject {0}&{1}:{2}", vid, pid, sOut);
						ret = false;
					}
				}
			}

			// The device list is destroyed once the loop ends, whatever the per-device outcomes
			// were.
			ActiveSync.EjectNativeMethods.DestroyDeviceInfoList(deviceInfoSet);
			return ret;
		}
	}
}
