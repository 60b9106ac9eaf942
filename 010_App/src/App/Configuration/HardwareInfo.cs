using System;
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;
using System.IO;

namespace App.Configuration
{
    /// <summary>
    /// This class uses the management information objects in .NET 
    /// to identify a computer by various Hardware IDs
    /// </summary>
    public class HardwareInfo
    {
        /// <summary> 
        /// Provides the serial number for the hard drive 
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = CharSet.Unicode)]
        private static extern bool GetVolumeInformation
        (
            string rootPathName,
            System.Text.StringBuilder volumeNameBuffer,
            int volumeNameSize,
            out int volumeSerialNumber,
            out int maximumComponentLength,
            out int fileSystemFlags,
            System.Text.StringBuilder fileSystemNameBuffer,
            int fileSystemNameSize
        );

        /// <summary> 
        /// Provides the serial number for the hard drive.
        /// </summary>
        /// <returns>A string representing the hard drive serial number</returns>
        public static string HardDiskSerialNumber
        {
            // Returns the volume serial of the drive holding the system folder, as a signed
            // decimal, so large serials show as negative. Returns "" on exception, and the boolean
            // result of the call is not checked.
            get
            {
                try
                {
                    // getting the system path, to find the drive windows is installed on
                    string l_aux = Environment.GetFolderPath(Environment.SpecialFolder.System);

                    // getting just the metadata root        
                    l_aux = Directory.GetDirectoryRoot(l_aux);

                    int iVolSerialNumber, iMaxCompLength, iFileSystemFlags;

                    // calling the dll to return us a hard
                    // drive volume number
                    GetVolumeInformation(l_aux, null, 0, out iVolSerialNumber, out iMaxCompLength, out iFileSystemFlags, null, 0);

                    // Return the volume serial number
                    return iVolSerialNumber.ToString();

                }
                catch
                {
                    // Just kill all exceptions
                }

                return "";

            }
        }

        /// <summary> 
        /// Provides the installed physical memory on the device
        /// </summary>
        /// <returns>The memory in bytes</returns>
        public static ulong PhysicalMemoryCapacity
        {
            get
            {
                // Adds up the Capacity of every memory module WMI reports. Returns 0 if the query
                // fails, and a partial sum if it fails midway.
                UInt64 iPhysicalMemory = 0;
                try
                {
                    ObjectQuery query1 = new ObjectQuery("Select Capacity from Win32_PhysicalMemory");
                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);
                    foreach (ManagementObject process1 in searcher1.Get())
                    {
                        if (process1["Capacity"]!=null)
                            iPhysicalMemory += Convert.ToUInt64(process1["Capacity"]);
                    }
                }
                catch
                {
                    // Just kill all exceptions
                }
                return iPhysicalMemory;

            }
        }
        /// <summary>
        /// Gets the Primary Network Interface Card MAC Address (LAN or WLAN)
        /// </summary>
        /// <returns>An array of mac address as strings</returns>
        public static String[] LanWLanMACAddresses
        {
            get
            {
                // Keeps the MAC addresses of adapters that are both of the type IDs selected in
                // query1 and IP-enabled. An address is added once for each matching active entry,
                // so duplicates are possible. Any WMI error yields the addresses found so far.
                List<string> iMacAddresses = new List<string>();
                List<string> iActiveMacAddresses = new List<string>();

                try
                {
                    ObjectQuery query1 = new ObjectQuery("Select MACAddress from Win32_NetworkAdapter WHERE (AdapterTypeID=0 OR AdapterTypeID=9)");
                    ObjectQuery query2 = new ObjectQuery("SELECT MACAddress FROM Win32_NetWorkAdapterConfiguration WHERE IPEnabled=TRUE");

                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);
                    ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(query2);

                    foreach (ManagementObject process2 in searcher2.Get())
                    {
                        if (process2 != null && process2["MACAddress"] != null)
                        {
                            iActiveMacAddresses.Add(process2["MACAddress"].ToString());
                        }
                    }

                    foreach (ManagementObject process1 in searcher1.Get())
                    {
                        foreach (string item in iActiveMacAddresses)
                        {
                            // The comparison is exact and case-sensitive, so both WMI classes must
                            // format the address the same way.
                            if (process1 != null && process1["MACAddress"] != null && String.Compare(process1["MACAddress"].ToString(), item) == 0)
                            {
                                iMacAddresses.Add(process1["MACAddress"].ToString());

                            }

                        }

                    }


                }
                catch
                {
                    // Just kill all exceptions
                }

                return iMacAddresses.ToArray();
            }
        }
        /// <summary>
        /// Gets All the SCSI controller PNP Device IDs from the current computer
        /// </summary>
        public static string[] SCSIControllersPNPDeviceIDs
        {
            get
            {
                return QueryPnpDeviceIds("Win32_SCSIController");
            }
        }


        /// <summary>
        /// Gets All the IDE controller PNP Device IDs from the current computer
        /// </summary>
        public static string[] IDEControllerPNPDeviceIDs
        {
            get
            {
                return QueryPnpDeviceIds("Win32_IDEController");
            }
        }

        /// <summary>
        /// Gets All the Hard drive PNP Device IDs from the current computer
        /// </summary>
        public static string[] HardDisksPNPDeviceIDs
        {
            get
            {
                return QueryPnpDeviceIds("Win32_DiskDrive");
            }
        }

        /// <summary>
        /// Gets All the CD Rom controller PNP Device IDs from the current computer
        /// </summary>
        public static string[] CDRomsPNPDeviceIDs
        {
            get
            {
                return QueryPnpDeviceIds("Win32_CDROMDrive");
            }
        }

        /// <summary>
        /// Gets All the Video controller PNP Device IDs from the current computer
        /// </summary>
        public static string[] DisplayPNPDeviceIDs
        {
            get
            {
                return QueryPnpDeviceIds("Win32_VideoController");
            }
        }
        /// <summary>
        /// Identify all the processor and models of this laptop
        /// </summary>
        public static String[] ProcessorsDescriptions
        {
            get
            {
                // Empty when WMI fails or reports no processors.
                List<string> iProcessors = new List<string>();

                try
                {
                    ObjectQuery query1 = new ObjectQuery("Select Description from Win32_Processor");

                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);

                    foreach (ManagementObject process in searcher1.Get())
                    {
                        if (process["Description"] != null)
                            iProcessors.Add(process["Description"].ToString());
                    }
                }
                catch
                {
                    // Just kill all exceptions
                }
                return iProcessors.ToArray();
            }
        }
        /// <summary>
        /// Identifies the motherboard product model of this laptop
        /// </summary>
        public static String[] MotherboardProducts
        {
            get
            {
                List<string> iMotherboardProducts = new List<string>();

                try
                {
                    ObjectQuery query1 = new ObjectQuery("Select Product from Win32_BaseBoard");

                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);

                    foreach (ManagementObject process in searcher1.Get())
                    {
                        if (process["Product"] != null)
                        {
                            iMotherboardProducts.Add(process["Product"].ToString());
                        }
                    }
                }
                catch
                {
                    // Just kill all exceptions
                }
                return iMotherboardProducts.ToArray(); // if no product found still return an empty array
            }
        }
        /// <summary>
        /// Identify if this computer is dockable
        /// </summary>
        public static bool IsDockable
        {
            get
            {

                try
                {
                    // Reports true when any enclosure lists chassis type 12. Any WMI error, or no
                    // match, gives false.
                    ObjectQuery query1 = new ObjectQuery("Select ChassisTypes from Win32_SystemEnclosure");

                    ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);
                    Boolean bRet = false;
                    foreach (ManagementObject process in searcher1.Get())
                    {
                        if (process["ChassisTypes"] != null)
                        {
                            // Assumes ChassisTypes comes back as a ushort array. Any other type
                            // gives null, and the loop then throws into the catch below, which
                            // returns false.
                            ushort[] types = process["ChassisTypes"] as ushort[];
                            foreach (ushort item in types)
                            {
                                if (item == 12) // 12 is the ID for docking station: 
                                {               // Documentation from: http://msdn2.microsoft.com/en-us/library/aa394474.aspx
                                    bRet = true;
                                    return bRet; // done => exit procedure

                                }
                            }

                        }
                    }



                }
                catch
                {
                    // Just kill all exceptions
                }
                return false;

            }
        }
        #region Common functions used in this class

        /// <summary>
        /// wmi is placed straight into the query text, so it must be a valid WMI class name.
        /// Entries with no PNPDeviceID are skipped, and an error returns whatever was collected so
        /// far.
        /// </summary>
        protected static String[] QueryPnpDeviceIds(string wmi)
        {
            List<string> objects = new List<string>();

            try
            {
                ObjectQuery query1 = new ObjectQuery("Select PNPDeviceID from " + wmi);
                ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);

                foreach (ManagementObject process in searcher1.Get())
                {
                    if (process["PNPDeviceID"] != null)
                        objects.Add(process["PNPDeviceID"].ToString());
                }
            }
            catch
            {
                // Just kill all exceptions
            }

            return objects.ToArray(); // if no pnp id found still return an empty array
        }


        #endregion

    }
}
