/*
 * Detects and performs a switch from mass-storage mode to modem mode for TCL sticks, using
 * MassStorageSwitch on each drive of the device. TestSupport locks the Files channel, builds a raw
 * device path for each drive named on the port, and reports support as soon as one drive answers
 * that it is in modem mode. Switch does the same over both active and inactive drives. It holds
 * DeviceScanner suspended for the whole attempt and always resumes it.
 */
using System;
using System.Collections.Generic;
using SmartConnect;
using Devices;
using App.Contacts2;
using App.Contacts;
using App.SyncAt;
using CiscoVpn;

namespace App.Connectivity {
 internal class TclModeSwitcher : DeviceSwitcherBase {

 public bool TestSupport(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("testing TCLDriveModeSwitcher support");
 if (driver.IsMassStorageDevice) {
 try {
 Channel portInfo = driver.LockChannel(DeviceCatalog.PortFeatures.Files, "EjectDriveDeviceModeSwitcher", null, false);
 try {
 string[] split = portInfo.PortInfo.Name.Split('.');
 if (split.Length == 0) {
 return false;
 }
 foreach (string str in split) {
 if (!string.IsNullOrEmpty(str)) {
 // The trailing backslash is trimmed before prefixing the raw-device form. For example, "E:\"
 // becomes "\\.\E:".
 MassStorageSwitch storageSwitch = new MassStorageSwitch(@"\\.\" + str.TrimEnd(new char[] { '\\' }));
 if (storageSwitch.IsInModemMode()) {
 return true;
 }
 }
 }
 }
 finally {
 portInfo.Close();
 }
 }
 catch (Exception exception) {
 // Exceptions, including those from LockChannel, are logged and end in a false result.
 DeviceModeSwitcher.LogWarning("Exception in TCLDriveModeSwitcher.isSupported : {0}", new object[] { exception.Message });
 }
 }
 return false;
 }

 public bool Switch(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("using TCLDriveModeSwitcher");
 if (driver.IsMassStorageDevice) {
 try {
 // The scanner is suspended before the channel is locked. The outer finally resumes it on every
 // path, including the early return when there are no drives and any exception.
 DeviceScanner.Instance.Suspend();
 Channel portInfo = driver.LockChannel(DeviceCatalog.PortFeatures.Files, "EjectDriveDeviceModeSwitcher", null, false);
 try {
 string[] a = portInfo.PortInfo.Name.Split('.');
 // Inactive drives are tried as well as the active ones. Their names come from the same
 // '.'-separated format as PortInfo.Name.
 string[] b = (portInfo.PortInfo as MassStoragePort).InactiveDrives.Split('.');
 List<string> drives = new List<string>(a.Length + b.Length);
 drives.AddRange( a);
 drives.AddRange(b);

 if (drives.Count == 0) {
 return false;
 }
 // Each drive is tried in turn, active names first. A drive that fails is logged and the loop
 // moves on to the next, and the first success returns true.
 foreach (string str in drives) {
 if (!string.IsNullOrEmpty(str)) {
 MassStorageSwitch storageSwitch = new MassStorageSwitch(@"\\.\" + str.TrimEnd(new char[] { '\\' }));
 if (storageSwitch.SwitchToModem()) {
 DeviceModeSwitcher.LogInfo("TCLDriveModeSwitcher: Switch sucessfull {0}", new object[] { str });
 return true;
 }
 DeviceModeSwitcher.LogWarning("TCLDriveModeSwitcher: Can not switch {0}", new object[] { str });
 }
 }
 }
 finally {
 portInfo.Close();
 }
 }
 catch (Exception exception) {
 DeviceModeSwitcher.LogWarning("TCLDriveModeSwitcher: Exception : {0}", new object[] { exception.Message });
 }
 finally {
 DeviceScanner.Instance.Resume();
 }
 }
 DeviceModeSwitcher.LogWarning("TCLDriveModeSwitcher: Nothing to eject");
 return false;
 }
 }
}
