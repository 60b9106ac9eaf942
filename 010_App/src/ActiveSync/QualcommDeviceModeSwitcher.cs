/*
 * Switches a Qualcomm-style mass-storage device by sending a native switch command to each drive
 * named on its file port. Switch locks the device's Files channel and splits the port name on '.'
 * into drive names. It passes each non-empty name to the DeviceSwitch.dll entry point and stops at
 * the first one that reports no error. The channel is closed in a finally block, and any exception
 * is logged as a warning and turned into a false result.
 */
using System;
using SmartConnect;
using App.Contacts2;
using App.Contacts;
using CiscoVpn;

namespace ActiveSync {
 internal class QualcommModeSwitcher : DeviceSwitcherBase {

 /// <summary>
 /// The string is marshalled as ANSI, and its length is passed as a separate argument. All three
 /// pointer arguments are IntPtr.Zero at the only call, so no output is read back from the native
 /// side.
 /// </summary>
 [System.Runtime.InteropServices.DllImport("DeviceSwitch.dll", EntryPoint="TFDeviceSwitchCMD", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
 private static extern SwitchError SendSwitchCommand(SwitchCommand type, string szDeviceName, int nDeviceNameLength, IntPtr pOutbuffer, IntPtr pOutBufferSize, IntPtr pReserved);

 /// <summary>
 /// Only TF_DEVSWIT_CMD_TYPE has an explicit value, and every later member counts up from 512.
 /// Adding, removing or reordering members therefore changes the numbers the native call receives.
 /// </summary>
 private enum SwitchCommand {
 TF_DEVSWIT_CMD_TYPE=512,
 TF_DEVSWIT_CMD_1_TEMP,
 TF_DEVSWIT_CMD_1_PERSIST,
 TF_DEVSWIT_CMD_2_TEMP,
 TF_DEVSWIT_CMD_2_PERSIST,
 TF_DEVSWIT_CMD_3_TEMP,
 TF_DEVSWIT_CMD_3_PERSIST,
 TF_DEVSWIT_CMD_4_TEMP,
 TF_DEVSWIT_CMD_4_PERSIST,
 TF_DEVSWIT_CMD_5_TEMP,
 TF_DEVSWIT_CMD_5_PERSIST,
 TF_DEVSWIT_CMD_6_TEMP,
 TF_DEVSWIT_CMD_6_PERSIST,
 TF_DEVSWIT_CMD_7_TEMP,
 TF_DEVSWIT_CMD_7_PERSIST,
 TF_DEVSWIT_CMD_8_TEMP,
 TF_DEVSWIT_CMD_8_PERSIST,
 TF_DEVSWIT_CMD_9_TEMP,
 TF_DEVSWIT_CMD_9_PERSIST,
 TF_DEVSWIT_CMD_10_TEMP,
 TF_DEVSWIT_CMD_10_PERSIST,
 TF_DEVSWIT_CMD_11_TEMP,
 TF_DEVSWIT_CMD_11_PERSIST,
 TF_DEVSWIT_CMD_12_1_NV_ONLY,
 TF_DEVSWIT_CMD_12_2_NV_ONLY,
 TF_DEVSWIT_CMD_12_3_NV_ONLY,
 TF_DEVSWIT_CMD_12_4_NV_ONLY,
 TF_DEVSWIT_CMD_12_5_NV_ONLY,
 TF_DEVSWIT_CMD_12_6_NV_ONLY,
 TF_DEVSWIT_CMD_12_7_NV_ONLY,
 TF_DEVSWIT_CMD_12_8_NV_ONLY,
 TF_DEVSWIT_CMD_12_9_NV_ONLY,
 TF_DEVSWIT_CMD_12_10_NV_ONLY,
 TF_DEVSWIT_CMD_12_11_NV_ONLY
 }

 /// <summary>
 /// Values count up from 256, so TF_DEVSWIT_ERR_NONE is 257. That is the only result Switch treats
 /// as success.
 /// </summary>
 private enum SwitchError {
 TF_DEVSWIT_ERR_TYPE=256,
 TF_DEVSWIT_ERR_NONE,
 TF_DEVSWIT_ERR_DEVICE_OPEN_FAIL,
 TF_DEVSWIT_ERR_SEND_SCSI_FAIL,
 TF_DEVSWIT_ERR_INVALID_CMD,
 TF_DEVSWIT_ERR_SEND_CMD_FAIL
 }

 /// <summary>
 /// Support depends only on the driver being a mass-storage device. No drive is opened here, unlike
 /// the other switchers.
 /// </summary>
 public bool TestSupport(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("testing QualcommDeviceModeSwitcher support");
 return driver.IsMassStorageDevice;
 }

 public bool Switch(PhoneDriver driver)
 {
 DeviceModeSwitcher.LogInfo("using EjectDriveDeviceModeSwitcher");
 if (driver.IsMassStorageDevice) {
 try {
 Channel portInfo = driver.LockChannel(DeviceCatalog.PortFeatures.Files, "QualcommDeviceModeSwitcher", null, false);
 try {
 // For example, a port name of "E:.F:" gives the drives "E:" and "F:", which are tried in that
 // order.
 string[] split = portInfo.PortInfo.Name.Split('.');
 if (split.Length == 0) {
 return false;
 }
 foreach (string str in split) {
 // Empty pieces, such as those from a trailing '.', are skipped before the native call. The first
 // drive that returns TF_DEVSWIT_ERR_NONE ends the loop with true.
 if (!string.IsNullOrEmpty(str) && (SendSwitchCommand(SwitchCommand.TF_DEVSWIT_CMD_4_TEMP, str, str.Length, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) == SwitchError.TF_DEVSWIT_ERR_NONE)) {
 return true;
 }
 }
 }
 finally {
 portInfo.Close();
 }
 }
 catch (Exception exception) {
 DeviceModeSwitcher.LogWarning("QualcommDeviceModeSwitcher: Exception : {0}", new object[] { exception.Message });
 }
 }
 // This is reached when the device is not mass storage, when no drive accepted the command, or
 // after a logged exception.
 DeviceModeSwitcher.LogWarning("QualcommDeviceModeSwitcher: Nothing to eject");
 return false;
 }
 }
}
