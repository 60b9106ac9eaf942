/*
 * Talks to a TCL mass-storage device through vendor SCSI requests sent with ScpClient. Each
 * MassStorageSwitch call builds a fresh ScsiRequest with a fixed 16-byte command block, pre-fills
 * a 64-byte data buffer with 0xAA, and then reads or writes it at the stored device path.
 * IsInModemMode interprets the returned bytes, and SwitchToModem reports whether the read itself
 * succeeded.
 */
using System;
using System.Collections.Generic;
using App.Modem;
using SmartConnect;

namespace Devices
{
 class MassStorageSwitch
 {
 private string m_strDevicePath;

 public MassStorageSwitch(string strDevicePath)
 {
 m_strDevicePath = strDevicePath;
 }

 /// <summary>
 /// The returned array is trimmed to the byte count the device reported. null is returned when the
 /// request fails.
 /// </summary>
 public byte[] ReadFeatures()
 {
 ScsiRequest command = new ScsiRequest(64);
 Fill(command.Data, (byte)0xAA, 0, (uint)command.Data.Length);
 if (command.Receive(m_strDevicePath))
 {
 byte[] data = new byte[command.BytesGet];
 Array.Copy(command.Data, 0, data, 0, data.Length);
 return data;
 }
 else
 return null;
 }

 public bool WriteFeatures(byte[] features)
 {
 // The data buffer is sized exactly to the features array, and all of it is sent.
 ScsiRequest command = new ScsiRequest((UInt32)features.Length);
 features.CopyTo(command.Data, 0);
 return command.Send(m_strDevicePath);
 }

 public bool IsInModemMode()
 {
 ScsiRequest command = new ScsiRequest(64);
 Fill(command.Data, (byte)0xAA, 0, (uint)command.Data.Length);

 if (command.Receive(m_strDevicePath))
 {
 if (command.BytesGet == 0)
 {
 return false;
 }

 // Replies of up to 5 bytes are judged by bit 0 of byte 0, and longer ones by bit 0 of byte 4. For
 // example, an 8-byte reply with Data[4] = 0x01 gives true, while a 3-byte reply with Data[0] =
 // 0x00 gives false.
 if (command.BytesGet <= 5 && (command.Data[0] & 1) == 0)
 {
 return false;
 }

 if ((command.BytesGet > 5 && (command.Data[4] & 1) == 0))
 {
 return false;
 }

 return true;
 }
 else
 return false;
 }

 /// <summary>
 /// This issues the same read request as IsInModemMode. It returns whether the transfer succeeded,
 /// without looking at the returned bytes.
 /// </summary>
 public bool SwitchToModem()
 {
 ScsiRequest command = new ScsiRequest(64);
 Fill(command.Data, (byte)0xAA, 0, (uint)command.Data.Length);
 bool resutl = command.Receive(m_strDevicePath);
 DeviceModeSwitcher.LogWarning("TCLDriveModeSwitcher: MassStorageToModemSwitch -> Path {0} Result {1} ", new object[] { m_strDevicePath, resutl });
 return resutl;
 }

 /// <summary>
 /// The caller must keep start + count within the array, or the index throws.
 /// </summary>
 private void Fill<T>(T[] array, T value, uint start, uint count)
 {
 for (uint i = start; i < start + count; i++)
 {
 array[i] = value;
 }
 }

 internal class ScsiRequest
 {

 public enum FeatureCode : byte
 {
 GetFeatures = 1,
 SetFeatures = 2,
 GetIfHwidString = 3,
 GetImei = 4,
 GetUsbSelect = 5,
 };


 protected byte[] commandBuffer;
 protected byte[] dataBuffer;
 protected uint bytesReturned;

 public ScsiRequest(uint nDataSize)
 {
 // Only bytes 0–5 of the 16-byte command block are set, and the rest stay zero.
 commandBuffer = new byte[16];
 commandBuffer[0] = 0x06;
 commandBuffer[1] = 0xF5;
 commandBuffer[2] = 0x04;
 commandBuffer[3] = 0x02;
 commandBuffer[4] = 0x52;
 commandBuffer[5] = 0x70;
 dataBuffer = new byte[nDataSize];
 bytesReturned = 0;
 }

 public byte[] CommandData
 {
 get { return commandBuffer; }
 }

 public byte[] Data
 {
 get { return dataBuffer; }
 }

 public uint BytesGet
 {
 get { return bytesReturned; }
 }

 public bool Send(string strDevicePath)
 {
 // bytesReturned is reset to 0 before a send, and the send does not update it.
 bytesReturned = 0;
 return ScpClient.Instance.SendData(strDevicePath, commandBuffer, dataBuffer, (uint)dataBuffer.Length);
 }

 public bool Receive(string strDevicePath)
 {
 // bytesReturned is first set to the buffer length as the capacity passed in by ref, and GetData
 // then overwrites it with the count actually received.
 bytesReturned = (uint)dataBuffer.Length;
 return ScpClient.Instance.GetData(strDevicePath, commandBuffer, dataBuffer, ref bytesReturned);
 }

 }
 }
}
