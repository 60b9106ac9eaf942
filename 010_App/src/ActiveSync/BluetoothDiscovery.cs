/*
 * Runs a single shared background thread that triggers a Bluetooth device search once per
 * interval, and exposes the latest scan results plus a filtered view of newly seen devices.
 * StartDiscovery creates the thread only when none is alive. The thread waits on an auto-reset
 * event, using the interval as the timeout, and searches each time the wait times out. It exits
 * when StopDiscovery or BtStopAndRelease sets that event. A manual-reset event is cleared while
 * the loop runs and set when it ends, so BtStopAndRelease can wait for the loop before clearing
 * the stack. NewDevicesMap both reads and updates m_previousDevicesMap, so each read changes what
 * the next read returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ConnectionModel;
using SmartConnect;

namespace ActiveSync
{
    /// <summary>
    /// This class is the entrypoint to bluetooth business logic
    /// Use Instance to get the instance of the class
    /// </summary>
    public class BluetoothDiscovery
    {
        /// <summary>
        /// When false, NewDevicesMap still records new devices as already seen but returns them in
        /// no map, so they are never reported later either.
        /// </summary>
        public static bool ReturnNewDevices = true;

        //Singleton
        private static BluetoothDiscovery instance = new BluetoothDiscovery();

        /// <summary>
        /// Setting this asks the search loop to end at its next wait.
        /// </summary>
        private AutoResetEvent m_threadAuto;
        /// <summary>
        /// Signaled whenever no search loop is running; performTask resets it on entry and sets it
        /// on exit, and BtStopAndRelease blocks on it.
        /// </summary>
        private ManualResetEvent m_threadManual;
        private Thread m_thread;

        private Boolean _initError = false;
        private int _interval;
        private BluetoothStack _stack;
        /// <summary>
        /// Devices already reported by NewDevicesMap, keyed as in the scan results; entries are
        /// dropped once they are missing from the latest scan.
        /// </summary>
        private IDictionary<string, BluetoothDevice> m_previousDevicesMap;
        private IDictionary<string, BluetoothDevice> m_newDevicesMap;

        public static BluetoothDiscovery Instance
        {
            get { return instance; }
        }

        public static void InitStack()
        {
            BluetoothStack.BtInit();
        }

        public static void StopStack()
        {
            BluetoothStack.BtClear();
        }

        private BluetoothDiscovery()
        {
            // 30 seconds between searches until StartDiscovery supplies its own interval.
            _interval = 30000;
            _stack = new BluetoothStack();
            m_previousDevicesMap = new Dictionary<string, BluetoothDevice>();
            m_newDevicesMap = new Dictionary<string, BluetoothDevice>();
            m_threadAuto = new AutoResetEvent(false);
            m_threadManual = new ManualResetEvent(true /*signaled: allow Instanciation*/);
        }

        public bool IsBluetoothAvailable
        {
            get { return _stack.IsAvailable; }
        }

        public bool StartDiscovery(int interval)
        {
            _initError = false;
            _interval = interval;

            // A call while the thread is alive only replaces _interval, which the running loop
            // picks up at its next wait.
            if (m_thread == null || !m_thread.IsAlive)
            {
                // Clears a stop request left over from an earlier StopDiscovery, which would
                // otherwise end the new loop at its first wait.
                m_threadAuto.Reset();
                m_thread = new Thread(new ThreadStart(performTask));
                m_thread.Name = "BTDiscovery";
                m_thread.IsBackground = true;
                m_thread.Priority = ThreadPriority.BelowNormal;
                m_thread.IsBackground = true;
                m_thread.SetApartmentState(ApartmentState.STA);
                m_thread.Start();
                BluetoothStack.LogInfo("BTDiscovery started");
            }

            return _initError;
        }

        public bool InitError
        {
            get { return _initError; }
        }

        /// <summary>
        /// Starts a workitem that will begin search a bluetooth devices
        /// </summary>
        /// <param name="interval">Millisecond interval</param>
        /// <returns>Returns the init error state</returns>
        public bool StartDiscoveryWithInterval(int interval)
        {
            return StartDiscovery(interval);
        }

        /// <summary>
        /// Will stop when the current device searching scan will finish
        /// </summary>
        public void StopDiscovery()
        {
            BluetoothStack.LogInfo("BTDiscovery asking to stop...");
            // Returns at once; a search in progress runs to completion before the loop sees the
            // signal.
            m_threadAuto.Set();
        }

        public void ReleaseInBackground()
        {
            // Uses its own thread because BtStopAndRelease blocks until the search loop has
            // exited.
            Thread t = new Thread(new ThreadStart(BtStopAndRelease));
            t.Name = "BtStopAndRelease";
            t.IsBackground = true;
            t.Start();
        }

        public BluetoothDevice GetDevice(string mac)
        {
            // Throws KeyNotFoundException for any mac not currently held as reported, including
            // devices pruned since their report.
            return m_previousDevicesMap[mac];
        }

        /// <summary>
        /// Searches devices every interval until asked to stop.
        /// Exceptions thrown by the search are caught and logged.
        /// </summary>
        private void performTask()
        {
            m_threadManual.Reset();

            try
            {
                // WaitOne returns false on timeout, so the first search happens only after one
                // full interval; with 30000 ms, the first search runs at about 30 s.
                while (false == m_threadAuto.WaitOne(_interval, false))
                {
                    _stack.performBtSearch();
                }
            }
            catch (Exception)
            {
                // Any exception from the search ends the loop for good, and the thread is not
                // restarted here.
                BluetoothStack.LogError("Abnormal terminaison of search devices thread");
            }

            // Set on both normal and abnormal exit, so BtStopAndRelease cannot wait forever on a
            // loop that has died.
            m_threadManual.Set();

            BluetoothStack.LogInfo("BTDiscovery stopped...");
        }

        /// <summary>
        /// Last full scan result
        /// </summary>
        public IDictionary<string, BluetoothDevice> CurrentDevicesMap
        {
            get { return _stack.getLastScanResults(); }
        }

        /// <summary>
        /// New devices only and not paired
        /// </summary>
        public IDictionary<string, BluetoothDevice> NewDevicesMap
        {
            get
            {
                IDictionary<string, BluetoothDevice> currentMap = _stack.getLastScanResults();
                IDictionary<string, BluetoothDevice> resultMap = new Dictionary<string, BluetoothDevice>();

                //New devices
                foreach (string bt in currentMap.Keys)
                {
                    // Nameless or paired devices are left unrecorded, so they are checked again on
                    // each read.
                    if (!m_previousDevicesMap.ContainsKey(bt))
                        if (currentMap[bt].HasName && !currentMap[bt].Paired)
                        {
                            if (ReturnNewDevices)
                                resultMap.Add(bt, currentMap[bt]);

                            m_previousDevicesMap.Add(bt, currentMap[bt]);
                        }
                }

                //Removed Not Found Devices
                List<string> templist = new List<string>(m_previousDevicesMap.Count);

                foreach (string bt2 in m_previousDevicesMap.Keys)
                    if (!currentMap.ContainsKey(bt2))
                        templist.Add(bt2);

                foreach (string btRemoved in templist)
                    m_previousDevicesMap.Remove(btRemoved);

                return resultMap;
            }
        }

        private void BtStopAndRelease()
        {
            // The order matters: the stop request, then stopWatcher, then the wait, so StopStack
            // runs only after the search loop has ended.
            m_threadAuto.Set();
            _stack.stopWatcher();
            m_threadManual.WaitOne();

            StopStack();
        }
    }
}
