// Stand-in for the Windows Bluetooth stack that BluetoothDiscovery drives (device inquiry and the
// paired-device list). This machine has no Bluetooth radio: the stack reports itself unavailable
// and every search finds no device.
using System.Collections.Generic;

using App.Contacts2;

namespace ActiveSync
{
    /// <summary>
    /// A remote Bluetooth device seen by a search.
    /// </summary>
    public class BluetoothDevice
    {
        public string Address;
        public string Name;
        public bool Paired;

        public bool HasName
        {
            get { return !string.IsNullOrEmpty(Name); }
        }
    }

    /// <summary>
    /// Stand-in for the Bluetooth stack: no radio, so no device is ever found.
    /// </summary>
    public class BluetoothStack
    {
        private readonly Dictionary<string, BluetoothDevice> lastScan = new Dictionary<string, BluetoothDevice>();

        public static void BtInit()
        {
            LogInfo("Bluetooth stack: no radio on this machine.");
        }

        public static void BtClear()
        {
        }

        public static void LogInfo(string iText)
        {
            Log.LogInfo(iText);
        }

        public static void LogError(string iText)
        {
            Log.LogError(iText);
        }

        public bool IsAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// Runs one device inquiry; without a radio the result is empty.
        /// </summary>
        public void performBtSearch()
        {
            lock (lastScan)
            {
                lastScan.Clear();
            }
        }

        public IDictionary<string, BluetoothDevice> getLastScanResults()
        {
            lock (lastScan)
            {
                return new Dictionary<string, BluetoothDevice>(lastScan);
            }
        }

        public void stopWatcher()
        {
        }
    }
}
