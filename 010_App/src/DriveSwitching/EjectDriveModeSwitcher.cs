/*
 * Performs a mode switch by ejecting the mass-storage media the device exposes, and is supported
 * only when the driver reports a mass-storage device. Switch locks the driver's Files channel and
 * takes the drive names from the port name, split on dots. It opens each drive as a raw volume and
 * sends IOCTL_STORAGE_EJECT_MEDIA, stopping at the first drive that ejects.
 */
using System;
using SmartConnect;
using CiscoVpn;
using App.Contacts;
using App.Contacts2;

namespace DriveSwitching
{
	internal class EjectDriveModeSwitcher : DeviceSwitcherBase
	{
		public bool TestSupport(PhoneDriver driver)
		{
			DeviceModeSwitcher.LogInfo("testing EjectDriveDeviceModeSwitcher support");
			return driver.IsMassStorageDevice;
		}

		public bool Switch(PhoneDriver driver)
		{
			DeviceModeSwitcher.LogInfo("using EjectDriveDeviceModeSwitcher");

			if (! driver.IsMassStorageDevice)
			{
				DeviceModeSwitcher.LogWarning("EjectDriveDeviceModeSwitcher: Nothing to eject");
				return false;
			}

			try
			{
				Channel s1 = driver.LockChannel(DeviceCatalog.PortFeatures.Files, "EjectDriveDeviceModeSwitcher", null, false);
				try
				{
					// For example, a port name "E:\.F:\" yields "E:\" and "F:\", which are opened
					// below as \\.\E: and \\.\F: after the trailing backslash is trimmed.
					string[] drives = s1.PortInfo.Name.Split('.');
					if (drives.Length == 0)
					{
						return false;
					}

					IntPtr handle;
					foreach (string drive in drives)
					{
						handle = ActiveSync.EjectNativeMethods.CreateFile(@"\\.\" + drive.TrimEnd('\\'), ActiveSync.EjectNativeMethods.DesiredAccess.GENERIC_READ | ActiveSync.EjectNativeMethods.DesiredAccess.GENERIC_WRITE, ActiveSync.EjectNativeMethods.ShareMode.FILE_ACTION_MODIFIED,
							IntPtr.Zero, ActiveSync.EjectNativeMethods.CreationDisposition.OPEN_EXISTING, 128, IntPtr.Zero);

						// If the read-write open fails, the open is retried read-only before the
						// drive is given up.
						if (		(handle == IntPtr.Zero) ||
									(handle.ToInt32() == -1))
						{
							handle = ActiveSync.EjectNativeMethods.CreateFile(@"\\.\" + drive.TrimEnd('\\'), ActiveSync.EjectNativeMethods.DesiredAccess.GENERIC_READ, ActiveSync.EjectNativeMethods.ShareMode.FILE_ACTION_MODIFIED,
														IntPtr.Zero, ActiveSync.EjectNativeMethods.CreationDisposition.OPEN_EXISTING, 128, IntPtr.Zero);
						}

						if ((handle != IntPtr.Zero) &&
									(handle.ToInt32() != -1))
						{
							uint ret = 0;
							if (ActiveSync.EjectNativeMethods.DeviceIoControl(handle, ActiveSync.EjectNativeMethods.IoControlCode.IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0,
										IntPtr.Zero, 0, ref ret, IntPtr.Zero))
							{
								DeviceModeSwitcher.LogInfo("EjectDriveDeviceModeSwitcher: drive {0} successfully ejected", drive);
								// The handle is closed before the success return. A failed eject
								// also closes it and moves on to the next drive.
								ActiveSync.EjectNativeMethods.CloseHandle(handle);
								return true;
							}
							else
							{
								DeviceModeSwitcher.LogError("EjectDriveDeviceModeSwitcher: unable to eject drive {0}", drive);
							}

							ActiveSync.EjectNativeMethods.CloseHandle(handle);
						}
					}
				}
				finally
				{
					// The locked channel is closed on every exit from the inner block, including
					// the early returns.
					s1.Close();
				}
			}
			catch (Exception e)
			{
				DeviceModeSwitcher.LogWarning("EjectDriveDeviceModeSwitcher: Exception : {0}", e.Message);
			}

			// This is reached when no drive ejected or when an exception was caught.
			DeviceModeSwitcher.LogWarning("EjectDriveDeviceModeSwitcher: Nothing to eject");
			return false;
		}
	}
}
