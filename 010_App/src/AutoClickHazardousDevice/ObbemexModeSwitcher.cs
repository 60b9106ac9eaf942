/*
 * Tests for and performs a modem-mode switch on Obbemex sticks. For each drive named on the
 * device's Files port, it builds a raw device path, queries it through ObbemexDrive, and stops at
 * the first drive that succeeds.
 */
using System;
using SmartConnect;
using App.Core;
using App.Contacts2;
using App.Contacts;
using App.SyncAt;
using CiscoVpn;

namespace AutoClickHazardousDevice {
 /// <summary>
 /// Switches a mass-storage stick to modem mode through ObbemexDrive, trying each drive named on the
 /// port.
 /// </summary>
 internal class ObbemexModeSwitcher : DeviceSwitcherBase {

 /// <summary>
 /// Returns true as soon as any non-empty drive reports support. Exceptions are logged and give
 /// false.
 /// </summary>
 public bool TestSupport(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("testing ObbemexDriveModeSwitcher support");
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
 ObbemexDrive device = new ObbemexDrive(@"\\.\" + str.TrimEnd(new char[] { '\\' }));
 if (device.IsSupported()) {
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
 DeviceModeSwitcher.LogWarning("Exception in ObbemexDriveModeSwitcher.isSupported : {0}", new object[] { exception.Message });
 }
 }
 return false;
 }

 public bool Switch(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("using ObbemexDriveModeSwitcher");
 if (driver.IsMassStorageDevice) {
 try {
 // Scanning is suspended only while switching, not during TestSupport. The outer finally resumes
 // it on every path.
 DeviceScanner.Instance.Suspend();
 Channel portInfo = driver.LockChannel(DeviceCatalog.PortFeatures.Files, "EjectDriveDeviceModeSwitcher", null, false);
 try {
 string[] split = portInfo.PortInfo.Name.Split('.');
 if (split.Length == 0) {
 return false;
 }
 foreach (string str in split) {
 if (!string.IsNullOrEmpty(str)) {
 // The trailing backslash is trimmed before the raw-device prefix is added, for example "E:\"
 // becomes "\\.\E:".
 ObbemexDrive device = new ObbemexDrive(@"\\.\" + str.TrimEnd(new char[] { '\\' }));
 if (device.SwitchToModem()) {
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
 DeviceModeSwitcher.LogWarning("ObbemexDriveModeSwitcher: Exception : {0}", new object[] { exception.Message });
 }
 finally {
 DeviceScanner.Instance.Resume();
 }
 }
 DeviceModeSwitcher.LogWarning("ObbemexDriveModeSwitcher: Nothing to eject");
 return false;
 }
 }
}
