using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using ActiveSync;
using App.Contacts.Phone;
using App.Core;
using App.Hotspots;
using AutoClickHazardousDevice;
using CellBroadcast;
using CountedFields;


namespace Devices
{
    /// <summary>
    /// This module is a wrapper for a TAPI related operations. It will detects all TAPI devices
    /// registered on Windows OS and creates collection of <see cref="LineDevice"/> device 
    /// objects. 
    /// </summary>
    ///<remarks>
    ///  The module launches a thread that listens for TAPI device changes and tries to find
    ///  the COM port numbers of the detected devices by querying <b>comm/datamodem/portname</b> variable.
    /// </remarks>
    internal class TapiDeviceMonitor : IDisposable
    {
        /// <summary>
        /// The detection loop compares DateTime.Now against this value; ForceScan sets it to now so
        /// the next pass rescans, and MinValue makes the first pass scan at once.
        /// </summary>
        private DateTime nextCheckTime = DateTime.MinValue;
        // Static data
        private const string TapiModuleName = "TapiModule";
        // Variable which identifies the COM port connected to the remote computer. (This variable 
        // is a property of the device indicated by the hLine.)
        private const string MediaNameDataModem = "comm/datamodem/portname";
        // TAPI version passed to the provider window.
        private const uint TapiApiVersion = 0x00020000;

        // Member data
        protected Hashtable linesByKey;
        /// <summary>
        /// Both tables are keyed by PermanentLineId followed by the trimmed line name, so a line
        /// and its LineDevice share one key. They are replaced wholesale after each scan, so
        /// readers must lock linesByKey before devicesByKey, in that order, to avoid deadlock with
        /// the detection thread.
        /// </summary>
        protected Hashtable devicesByKey;
        /// <summary>
        /// A thread detecting changes on TAPI devices.
        /// </summary>
        private Thread tapiThread;
        /// <summary>
        /// Event flag used to indicate the thread running will be stopped.
        /// </summary>
        private ManualResetEvent tapiQuitter;
        /// <summary>
        /// Event flag used to let the thread that monitors changes in TAPI devices run.
        /// </summary>
        private ManualResetEvent tapiTimer;
        /// <summary>
        /// Created anew on every scan pass and shut down and disposed in that pass's finally block,
        /// so outside a pass it is normally null.
        /// </summary>
        private TapiProviderBase tapiWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="TapiDeviceMonitor"/> class.
        /// </summary>
        public TapiDeviceMonitor()
        {
            // Write a message informing the user about the operations that have been started.
            if(TapiManager2.Logger != null) TapiManager2.Logger.Warning( TapiModuleName + " component is initializing.");
            // Both tables and both events exist from construction, so the public methods can rely
            // on them until Dispose closes the events.
            devicesByKey = new Hashtable();
            linesByKey = new Hashtable();
            // Starts unsignalled; setting it makes the loop's one-millisecond wait succeed and
            // ends the thread after its current pass.
            tapiQuitter = new ManualResetEvent (false);
            // Starts unsignalled, so the thread blocks until StartDetection or SignalScan sets it;
            // PauseScan resets it to hold the thread before its next pass.
            tapiTimer = new ManualResetEvent (false);
        }

        /// <summary>
        /// Finalizes an instance of <see cref="TapiDeviceMonitor"/> class.
        /// </summary>
        ~TapiDeviceMonitor()
        {
            // Call the virtual that can be overriden.
            Dispose(false);
        }

        #region Implemenmtation of IDisposable interface

        /// <summary>
        /// Disposes this object.
        /// </summary>
        public void Dispose()
        {
            // Call the virtual Dispose method that user can override.
            this.Dispose(true);
            
            // Tell the GC that the Finalize process no longer needs to be run for this object.
            GC.SuppressFinalize(this);
        }
    

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.
        /// </param>
        /// <remarks>
        /// It is safe to call this method even if the object has already been disposed.
        /// </remarks>
        /// 
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path touches the thread, events and window; the finalizer
            // path does nothing because those are managed objects that may already be collected.
            if (disposing)
            {
                // The thread must be stopped before the events are closed, or its WaitOne calls
                // would hit closed handles.
                StopDetection();
                if(tapiQuitter != null)
                    tapiQuitter.Close();
                tapiQuitter = null;
                if(tapiTimer != null)
                    tapiTimer.Close();
                tapiTimer = null;
                if (tapiWindow != null)
                {
                    this.tapiWindow.Dispose();
                    this.tapiWindow = null; // Reset the pointer.
                }
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Gets number of TAPI devices. 
        /// </summary>
        /// <param name="tapiDevices">
        /// An array of currently detected TAPI devices.
        /// </param>
        /// <param name="type">
        /// Type of TAPI devices.
        /// </param>
        /// <returns>
        /// A number of TAPI devices.
        /// </returns>
        public UInt32 GetDevices(out LineCollection tapiDevices, ServiceType type)
        {
            tapiDevices = null;
            UInt32 numDevices = 0;
			
            // Lock order is linesByKey, then devicesByKey, matching the detection thread. The
            // thread swaps both fields for new tables, so a caller may lock an old table while the
            // thread writes the new one.
            lock(linesByKey)
            {
                lock(devicesByKey)
                {
                
                    if (devicesByKey != null && linesByKey != null)
                    {
                        // On return the caller always gets a collection, possibly empty, and a
                        // count equal to its size.
                        tapiDevices = new LineCollection();

                        foreach(LineDevice tapiDevice in devicesByKey.Values)
                        {   
                            if(tapiDevice!=null )
                            {
                                string key = TapiTextHelper.BuildDeviceKey(tapiDevice);
                                if( key != null )
                                {
                                    LineBase tapiLine = linesByKey[key] as LineBase;
                                    if( tapiLine != null)
                                    {
                                        // The default ServiceType selects open lines, DataModem
                                        // selects active lines, and All selects every line that
                                        // has a matching entry in linesByKey. Any other value
                                        // selects nothing.
                                        if( (type == default(ServiceType) && tapiLine.SupportsVoice()) || 
                                            (type == ServiceType.DataModem && tapiLine.SupportsData() ) ||
                                            (type == ServiceType.All ) )
                                        {
                                            tapiDevices.Add( tapiDevice);
                                        }
                                    }
                                }
                            }
                        }
                        numDevices = (UInt32)tapiDevices.Count;
                    }
                }
            }
            return numDevices;
        }


        /// <summary>
        /// Gets the COM port number for given TAPI device.
        /// </summary>
        /// <param name="line">
        /// TAPI device object.
        /// </param>
        /// <returns>
        /// A number of COM port that is associated with TAPI device.
        /// </returns>
        protected static UInt32 GetLinePortNumber(LineBase line) 
        {
            // Zero means no port was found: the line is invalid, the privilege request failed, or
            // an exception is thrown below before any assignment.
            UInt32 comPortNumber = 0;
		
            if (line != null && line.LineValid)
            {
                if(TapiManager2.Logger != null) TapiManager2.Logger.Info ("Getting TAPI Port Number for: " + line.LineName);

                string lpBuf;

                // Call the line open.
                UInt32 dwErrorCode = (UInt32)line.Open( 
                    TapiBase.OwnershipMode.Monitor, 
                    TapiBase.MediaMode.Datamodem);
						
                // A nonzero code means the line could not be opened for monitoring, so no device
                // ID is queried and the result stays 0.
                if( dwErrorCode == 0 )
                {
                    line.GetDeviceId( 0, IntPtr.Zero, MediaNameDataModem, out lpBuf);

                    // The line is dropped right after the query, before parsing, so it is released
                    // even if the parse below throws.
                    line.Close();

                    String tmp = null;
                    if(lpBuf != null)
                    {
                        // For example "com3" becomes "COM3" and then "3", which parses to 3. Text
                        // left over after removing "COM" does not parse and yields port 0.
                        tmp = lpBuf.ToUpper(CultureInfo.InvariantCulture);
                        tmp = tmp.Replace("COM", "");
                    }
                    // A null string does not parse, so a missing port name yields port 0.
                    if (!UInt32.TryParse(tmp, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out comPortNumber))
                        comPortNumber = 0;
                }
                if(TapiManager2.Logger != null) TapiManager2.Logger.Info ( "TAPI Port Number for: " + line.LineName + " (COM" + comPortNumber +")");
            }
            return comPortNumber;
        }
        #endregion

        #region Protected methods


        /// <summary>
        /// This method is a thread proc that monitors changes on TAPI devices. At most every
        /// 30 seconds it collects the TAPI lines, adds new ones, removes those that are gone and
        /// detects the COM port numbers of the lines that do not have one yet.
        /// </summary>
        protected void DetectNewDevices()
        {
            // The loop repeats until tapiQuitter is signalled. An exception in one pass is logged
            // and the loop continues; the TAPI window is always released in the finally block.
            if (linesByKey == null || devicesByKey == null)
                return;

            // Check if the worker thread should stop now or not. This check is repeated in an
            // unlimited loop. If something fails in the loop (exception caught) the loop goes on.
            do
            {
                try
                {
                    // WaitOne with no timeout blocks indefinitely while tapiTimer is reset, so a
                    // paused thread does not notice tapiQuitter until the timer is set again. This
                    // is why StopDetection sets the timer first.
                    if (tapiTimer.WaitOne())
                    {
                        // Rescans are throttled: once the timer is set, the loop spins about once
                        // a millisecond, but it does real work at most every 30 seconds unless
                        // ForceScan resets nextCheckTime.
                        if (DateTime.Now >= nextCheckTime)
                        {
                            nextCheckTime = DateTime.Now.AddSeconds(30);

                            // Write a message informing the user about the operations that have been started.
                            if(TapiManager2.Logger != null) TapiManager2.Logger.Warning(TapiModuleName + ": Thread detecting new TAPI devices is running.");
					
                            // On any other platform the TAPI provider named in the program's
                            // class-factory table is used; without one tapiWindow stays null and
                            // the pass does nothing.
                            if( Environment.OSVersion.Platform == PlatformID.Win32Windows || Environment.OSVersion.Platform == PlatformID.Win32NT )
                            {
                                this.tapiWindow = new WinTapiService(TapiModuleName, TapiApiVersion, IntPtr.Zero, default(TapiBase.WaitMode) );
                            }
                            else
                            {
                                this.tapiWindow = SAF.ClassFactory.ClassFactory.GetFactory("WPII-TAPI-Component") as TapiProviderBase;
                            }
				
                            if (this.tapiWindow != null )
                            {
                                tapiWindow.Initialize();
                                Hashtable tmpTapiLines = tapiWindow.Lines;
                                Hashtable tmpTapiDevices;
                                Hashtable tmpDevicestated;
                                // Snapshots are taken under the locks so that the slow TAPI and
                                // port queries below run without holding them and do not block
                                // GetDevices.
                                lock(linesByKey)
                                {
                                    lock(devicesByKey)
                                    {
                                        // Prepare sub-tables. Copy the contents from existing tables you will be working on.
                                        tmpTapiDevices = new Hashtable(linesByKey);
                                        tmpDevicestated = new Hashtable(devicesByKey);
                                    }
                                }
						
                                foreach (LineBase tmpLine in tmpTapiLines.Values)
                                {
                                    string tmpTapiLineName = TapiTextHelper.BuildLineKey(tmpLine);
                                    if( tmpTapiLineName != null)
                                    {
                                        if( tmpLine != null && tmpTapiLineName != null)
                                        {
                                            // Lines already known keep their existing LineDevice,
                                            // and with it the port number found earlier; only new
                                            // keys get a fresh device with port 0.
                                            if (!tmpTapiDevices.ContainsKey(tmpTapiLineName))
                                            {
                                                tmpTapiDevices.Add(tmpTapiLineName, tmpLine);
                                                LineDevice tapiDeviceNew;
                                                GetLineDevice(out tapiDeviceNew, tmpLine);
                                                if( tapiDeviceNew != null)
                                                {
                                                    tmpDevicestated.Add(tmpTapiLineName, tapiDeviceNew);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Initialize new array that holds all devices that should be retrieved from a collection.
                                string[] arrRemoveFromCollection = new string[tmpTapiDevices.Count];

                                // Save all devices that are closed. (did not find the device
                                // in existing collection).
                                UInt32 cntRemove = 0;
                                // A key is removed when its line is no longer reported by TAPI in
                                // this pass. Removal happens in a separate loop because a
                                // Hashtable cannot be changed while it is being enumerated.
                                foreach (LineBase tmpLine in tmpTapiDevices.Values)
                                {
                                    string tmpTapiLineName = TapiTextHelper.BuildLineKey(tmpLine);
                                    if(tmpLine != null && tmpTapiLineName != null && !tmpTapiLines.ContainsKey(tmpTapiLineName))
                                    {
                                        arrRemoveFromCollection[cntRemove] = tmpTapiLineName;
                                        ++cntRemove;
                                    }
                                }
                                // Remove devices from collection that do not appear as open devices (closed devices).
                                for (UInt32 k = 0; k < cntRemove; k++)
                                {
                                    if (tmpTapiDevices.Contains(arrRemoveFromCollection[k])) 
                                        tmpTapiDevices.Remove(arrRemoveFromCollection[k]);
                                    if (tmpDevicestated.Contains(arrRemoveFromCollection[k])) 
                                        tmpDevicestated.Remove(arrRemoveFromCollection[k]);
                                }

                                // Only devices still at port 0 are queried, so a line whose port
                                // resolves to 0 is queried again on every scan.
                                foreach (LineDevice tapiDeviceStated in tmpDevicestated.Values)
                                {   
                                    // Try to detect COM port number for TAPI device that that is just became active.
                                    if(tapiDeviceStated!=null && tapiDeviceStated.PortNumber == 0)
                                    {	// Get unique key to search for the additional data type info.
                                        string tmpTapiLineName = TapiTextHelper.BuildDeviceKey(tapiDeviceStated);
                                        if( tmpTapiLineName != null )
                                        {
                                            LineBase tmpLine = tmpTapiDevices[tmpTapiLineName] as LineBase;
                                            if( tmpLine != null)
                                            {
                                                tapiDeviceStated.PortNumber = (int)GetLinePortNumber(tmpLine);
                                            }
                                        }
                                    }
                                }

                                lock(linesByKey)
                                {
                                    lock(devicesByKey)
                                    {
                                        // Both fields are replaced together under both locks, so
                                        // GetDevices never sees new lines paired with old devices.
                                        linesByKey.Clear();

                                        devicesByKey.Clear();

                                        // Now we are ready to copy temprary tables to class attribute tables.
                                        linesByKey = new Hashtable(tmpTapiDevices);
                                        devicesByKey = new Hashtable(tmpDevicestated);
                                       
                                        // Clear all elemnts from temporary arrays.
                                        tmpTapiDevices.Clear();
                                        tmpDevicestated.Clear();
                                    }
                                }
                            }
                        }
                    }
                }

                catch(Exception ex)		
                {
                    if(TapiManager2.Logger != null) TapiManager2.Logger.Debug(TapiModuleName + ": Thread encounter Exception " + ex.ToString());
                }
                finally
                {
                    if (tapiWindow != null)
                    {
                        // Runs on success and on failure, so the TAPI library is released each
                        // pass. That release is why StopDetection waits for the thread rather than
                        // aborting it right away.
                        tapiWindow.Shutdown();
                        tapiWindow.Dispose();
                        tapiWindow = null;
                    }
                }
                // !tapiQuitter.WaitOne(..., false) == SIGNALLED = STOP
            } while(linesByKey != null && devicesByKey != null && !tapiQuitter.WaitOne(1, false));
        }
        #endregion

        #region Private methods
        /// <summary>
        /// This method makes the detection thread check the TAPI devices again on its next pass.
        /// </summary>
        public void ForceScan()
        {
            // Has an effect only after StartDetection has created the thread. The scan still waits
            // until tapiTimer is set.
            if (tapiTimer != null && tapiThread != null)
                nextCheckTime = DateTime.Now;
        }

        /// <summary>
        /// This method starts the thread that monitors any changes on TAPI devices.
        /// </summary>
        public void StartDetection()
        {
            // If the thread is still not initialized, do it now.
            if (tapiThread == null && tapiTimer != null)
            {
                // The thread is created at most once; calling StartDetection again does nothing
                // while tapiThread is set. It is a background thread, so it does not keep the
                // process alive.
                tapiThread = new Thread(new ThreadStart(DetectNewDevices));
                tapiThread.Name = "CheckNewTapiDevices";
                tapiThread.IsBackground = true;
                if(tapiThread != null)
                    tapiThread.Start();

                // Setting the timer after Start releases the thread's first wait; since
                // nextCheckTime begins at MinValue, the first scan runs at once.
                if(tapiTimer != null)				
                    tapiTimer.Set();
            }
        }

        /// <summary>
        /// This method stops the detection thread.
        /// </summary>
        /// <remarks>
        /// The thread must exit properly because it has to release the TAPI library.
        /// </remarks>
        public void StopDetection()
        {            
            // Set the quit event then wait for the processing thread to exit itself
            // because it has to release the TAPI library.
            if (tapiTimer != null)
                tapiTimer.Set();

            // Setting tapiQuitter lets the loop end after its current pass; setting tapiTimer
            // above ensures a paused thread reaches that check.
            if(tapiQuitter != null)
            {
                if(TapiManager2.Logger != null) TapiManager2.Logger.Warning(TapiModuleName + ": Thread detecting new TAPI devices is stopping.");
                tapiQuitter.Set();
            }

            if (tapiThread != null)
            {
                // Waits up to 30 seconds for a clean exit that shuts TAPI down, then aborts the
                // thread whether or not it has already finished.
                tapiThread.Join(30000);
                tapiThread.Abort();
                tapiThread = null;
            }
        }

        /// <summary>
        /// This method lets the thread that detects new TAPI devices run again. 
        /// </summary>
        public void SignalScan()
        {
            if(tapiTimer != null)
                tapiTimer.Set();
        }

        /// <summary>
        /// This method pauses the thread that detects new TAPI devices. 
        /// </summary>
        public void PauseScan()
        {
            // Takes effect only at the next top-of-loop wait; a scan already in progress runs to
            // completion.
            if (tapiTimer != null)
                tapiTimer.Reset();
        }


        private static void GetLineDevice(out LineDevice device, LineBase tapiLine)
        {
            device = null;

            // Invalid lines produce no device, so they get a key in linesByKey but no entry in
            // devicesByKey.
            if( tapiLine.LineValid)
            {
                device = new LineDevice();

                device.LineName				= tapiLine.LineName;
                device.PermanentLineId		= tapiLine.PermanentLineId;
                device.ProviderInfo		    = tapiLine.ProviderInfo;
                device.MaxRate				= (int)tapiLine.MaxRate;
                device.DevSpecificField     = tapiLine.DevSpecificField;
                // Zero marks the port as not yet found, so the detection loop will query it.
                device.PortNumber			= 0;
            }
        }
        #endregion
    }
}
