using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

using App.Contacts2;
using App.Hotspots;
using CiscoVpn;

namespace App.Hotspots
{
    /// <summary>
    /// P/Invoke declarations for the advapi32 Service Control Manager calls used by ServiceManager.
    /// The enum parameters are marshaled as their integer values, so those enums must keep the
    /// Win32 numbers.
    /// </summary>
    public class AdvapiMethods
    {
        #region public code part (DLL import, internal struct)
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager", SetLastError = true)]
        public static extern IntPtr OpenServiceManager(string machineName, string databaseName, ServiceManager.ScManagerAccess desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true)]
        public static extern int CloseServiceHandle(IntPtr hSCObject);

        [DllImport("advapi32.dll", EntryPoint = "OpenService", CharSet = CharSet.Auto)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string serviceName, ServiceManager.ServiceAccess desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "CreateService", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateService(IntPtr hSCManager, string lpServiceName, string lpDisplayName, ServiceManager.ServiceAccess dwDesiredAccess, ServiceManager.ServiceType dwServiceType, ServiceManager.StartType dwStartType, ServiceManager.ErrorSeverity dwErrorControl, string lpBinaryPathName, string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lp, string lpPassword);

        /// <summary>
        /// lpBuffer is unmanaged memory that the caller allocates and frees; the fixed part is read
        /// back with PtrToStructure.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "QueryServiceConfig", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool QueryServiceConfig(IntPtr hService, IntPtr lpBuffer, int cbBufSize, out int pcbBytesNeeded);

        /// <summary>
        /// The numeric parameters take raw Win32 values, not the enums, so values read back through
        /// QueryServiceConfig can be passed straight in.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool ChangeServiceConfig(IntPtr hService, UInt32 dwServiceType, UInt32 dwStartType, UInt32 dwErrorControl, string pBinaryPathName, string pLoadOrderGroup, IntPtr pdwTagId, string pDependencies, string pServiceStartName, string pPassword, string pDisplayName);

        [DllImport("advapi32.dll", EntryPoint = "StartService", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool StartService(IntPtr hService, UInt32 dwNumServiceArgs, string[] lpServiceArgVectors);

        [DllImport("advapi32.dll", EntryPoint = "DeleteService", SetLastError = true)]
        public static extern bool DeleteService(IntPtr hService);

        /// <summary>
        /// lpServiceStatus must point to at least 28 bytes, the size of the SERVICE_STATUS the call
        /// writes back.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "ControlService", SetLastError = true)]
        public static extern bool ControlService(IntPtr hService, ServiceManager.ServiceControlCode dwControl, IntPtr lpServiceStatus);

        private AdvapiMethods()
        {
        }

        /// <summary>
        /// Win32 error that CreateService reports when the service name is already registered.
        /// </summary>
        public static readonly int ServiceExistsError = 1073;

        #endregion
    }
}

namespace CiscoVpn
{
    /// <summary>
    /// Owns one handle to the local Service Control Manager for its lifetime, so dispose it or use
    /// it in a using block. Service handles from OpenService are not tracked here; the caller
    /// closes them with CloseService.
    /// </summary>
    public class ServiceManager : IDisposable
    {
        #region Category of function

        #region Connexion and disconnected function
        /// <summary>
        /// Connect to the service manager
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">Thrown when a Win32 error occurred</exception>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        public ServiceManager()
        {
            // Null machine and database names select the local machine and its active database.
            // All-access normally needs administrator rights, and without them this constructor
            // throws.
            _SCMHandle = AdvapiMethods.OpenServiceManager(null, null, ScManagerAccess.SC_MANAGER_ALL_ACCESS);
            if (_SCMHandle == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to open Service Control Manager.");
            }
        }

        /// <summary>
        /// open the service manager
        /// </summary>
        /// <param name="serviceName">name of the service</param>
        /// <param name="desiredAccess">access specified</param>
        /// <returns>an handle to the service</returns>
        public IntPtr OpenService(string serviceName, ServiceAccess desiredAccess)
        {
            IntPtr retval = AdvapiMethods.OpenService(_SCMHandle, serviceName, desiredAccess);
            if (retval == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to open the requested Service.");
            }

            return retval;
        }

        /// <summary>
        /// close the handle of the service
        /// </summary>
        /// <param name="service">an handle of the manager</param>
        public void CloseService(IntPtr service)
        {
            // Zero handles are ignored, so this can be called on a handle that was never opened.
            if (IntPtr.Zero != service)
            {
                AdvapiMethods.CloseServiceHandle(service);
            }
        }
        #endregion

        #region service information function (install, start, delete...)

        /// <summary>
        /// install a service under this manager
        /// </summary>
        /// <param name="serviceName">name of the service</param>
        /// <param name="displayName">name who will be displabyed</param>
        /// <param name="description">description of the service</param>
        /// <param name="binaryPath">path of the program</param>
        /// <param name="serviceType">type of the hsot where it must be execute</param>
        /// <param name="startType">starting mode of the service</param>
        /// <param name="errorControl">level of execption still allow the startup of the service</param>
        /// <param name="desiredAccess">access specified</param>
        public void CreateService(string serviceName, string displayName, string description, string binaryPath, ServiceType serviceType, StartType startType, ErrorSeverity errorControl, ServiceAccess desiredAccess)
        {
            // The service runs as LocalSystem, with no load order group, no dependencies and no
            // password.
            IntPtr serviceHandle = AdvapiMethods.CreateService(_SCMHandle, serviceName, displayName, desiredAccess, serviceType, startType, errorControl, binaryPath, null, 0, null, "LocalSystem", null);
            if (serviceHandle == IntPtr.Zero)
            {
                int winEx = Marshal.GetLastWin32Error();
                // An existing service is accepted. It is only opened to confirm access and then
                // closed again, and its configuration is left as it was.
                if (winEx == AdvapiMethods.ServiceExistsError)
                {
                    // service already exist, so get an handle on it
                    serviceHandle = OpenService(serviceName, desiredAccess);
                    if (serviceHandle != IntPtr.Zero)
                    {
                        CloseService(serviceHandle);
                    }
                    else
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to open the requested Service.");
                    }
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to create the requested Service.");
                }
            }
        }

        /// <summary>
        /// start ur service
        /// </summary>
        /// <param name="hService">an handle to the service, starting mode need to be AUTO or MANUAL</param>
        /// <param name="strArgs">null, or one parameter</param>
        public void StartService(IntPtr hService, string[] strArgs)
        {
            // A zero handle is a silent no-op, not an error; stop, control and delete behave the
            // same way.
            if (IntPtr.Zero == hService)
                return;

            // A null argument list starts the service with no arguments. Otherwise every entry is
            // passed, and the count comes from the array length.
            if (null == strArgs)
            {
                if (!AdvapiMethods.StartService(hService, 0, null))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to start service");
                }
            }
            else
            {
                if (!AdvapiMethods.StartService(hService, (uint)strArgs.Length, strArgs))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to start service");
                }
            }
        }

        /// <summary>
        /// stop an already started service
        /// </summary>
        /// <param name="hService">an handle on the service</param>
        public void StopService(IntPtr hService)
        {
            if (IntPtr.Zero == hService)
                return;

            // Throws Win32Exception if the service refuses the stop or is not running. It does not
            // wait for the stopped state.
            SendControlCode(hService, ServiceControlCode.SERVICE_CONTROL_STOP);
        }

        /// <summary>
        /// control a service
        /// </summary>
        /// <param name="hService">an handle on the service</param>
        /// <param name="controlCode">an operation need to be done on the service</param>
        /// <returns>return the current status of the service</returns>
        public ServiceStatus SendControlCode(IntPtr hService, ServiceControlCode controlCode)
        {
            // A zero handle returns an all-zero status instead of throwing.
            if (IntPtr.Zero == hService)
                return new ServiceStatus();

            // 28 bytes is the seven 4-byte fields of ServiceStatus; keep this in step with that
            // struct.
            IntPtr statusPointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(28);
            try
            {
                if (!AdvapiMethods.ControlService(hService, controlCode, statusPointer))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to send control code to service");
                }

                return (ServiceStatus)System.Runtime.InteropServices.Marshal.PtrToStructure(statusPointer, typeof(ServiceStatus));
            }
            finally
            {
                // Freed in finally, so the buffer is released even when ControlService fails and
                // throws.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(statusPointer);
            }
        }

        /// <summary>
        /// delete a service
        /// </summary>
        /// <param name="hService">an handle on the service</param>
        /// <remarks>If we are on one of Win 2K/XP/2003, serivce is marked only for deletion, if someone keep a handle on it SCM will not delete it!!!!</remarks>
        public void DeleteService(IntPtr hService)
        {
            if (IntPtr.Zero == hService)
                return;

            // The caller still owns the handle and must close it afterwards.
            if (!AdvapiMethods.DeleteService(hService))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to delete service");
            }
        }

        /// <summary>
        /// retrieve the current configuration of the service
        /// </summary>
        /// <param name="serviceName">name of the service to query</param>
        /// <returns>the current configuration structure of the service</returns>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        public ServiceConfig QueryConfig(string serviceName)
        {
            IntPtr serviceHandle = IntPtr.Zero;
            IntPtr configBuffer = IntPtr.Zero;

            try
            {
                // The open can throw before anything is allocated, so finally may see a zero
                // buffer and a zero handle; both are checked.
                serviceHandle = OpenService(serviceName, ServiceAccess.SERVICE_QUERY_CONFIG);
                int bytesNeeded = 0;
                // A configuration that does not fit in 8192 bytes makes the call fail and throw.
                configBuffer = Marshal.AllocHGlobal(8192);
                bool bReturn = AdvapiMethods.QueryServiceConfig(serviceHandle, configBuffer, 8192 /*size*/, out bytesNeeded);

                if (!bReturn)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to query the Service configuration.");
                }

                // PtrToStructure copies the strings into managed strings here, before finally
                // frees the buffer, so the returned config stays valid.
                ServiceConfig config = (ServiceConfig)Marshal.PtrToStructure(configBuffer, typeof(ServiceConfig));

                return config;
            }
            finally
            {
                if (configBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(configBuffer);
                }

                if (serviceHandle != IntPtr.Zero)
                {
                    AdvapiMethods.CloseServiceHandle(serviceHandle);
                }
            }

        }

        /// <summary>
        /// modify current service config
        /// </summary>
        /// <param name="serviceName">the name of the service</param>
        /// <param name="config">a ServiceConfig structure</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void ChangeConfig(string serviceName, ServiceConfig config)
        {
            IntPtr serviceHandle = IntPtr.Zero;
            try
            {
                serviceHandle = OpenService(serviceName, ServiceAccess.SERVICE_QUERY_CONFIG | ServiceAccess.SERVICE_CHANGE_CONFIG);
                // The password is passed as null, which leaves the stored password unchanged.
                // Every other field is written from config, so start from a QueryConfig result to
                // change only some of them.
                bool bRet = AdvapiMethods.ChangeServiceConfig(serviceHandle,
                    config.ServiceTypeFlags,
                    config.StartTypeValue,
                    config.ErrorControlValue,
                    config.BinaryPath,
                    config.LoadOrderGroup,
                    IntPtr.Zero,
                    config.Dependencies,
                    config.StartAccountName,
                    null,
                    config.DisplayName);

                if (!bRet)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to change the Service configuration.");
                }
            }
            finally
            {
                if (serviceHandle != IntPtr.Zero)
                {
                    AdvapiMethods.CloseServiceHandle(serviceHandle);
                }

            }
        }

        /// <summary>
        /// free the common resource
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Common dispose class
        private void Dispose(bool disposing)
        {
            // The handle is zeroed after closing, so a later Dispose or the finalizer does not
            // close it twice.
            if (!_disposed)
            {
                if (_SCMHandle != IntPtr.Zero)
                {
                    AdvapiMethods.CloseServiceHandle(_SCMHandle);
                    _SCMHandle = IntPtr.Zero;
                }
            }

            _disposed = true;
        }

        // Destructor of the object
        ~ServiceManager()
        {
            // The finalizer also closes the SCM handle; the disposing flag does not change what is
            // released.
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// get the name of the service from it full path name
        /// </summary>
        /// <param name="strServicePath">full name</param>
        /// <returns>name of the service</returns>
        private static string getServiceName(string strServicePath)
        {
            // Example: C:\Program Files\App\MySvc.exe puts firstChar at the last backslash and
            // lastChar at ".exe", which returns MySvc. The last dot is used, so my.svc.exe gives
            // my.svc.
            int firstChar = strServicePath.LastIndexOf("\\");
            int lastChar = strServicePath.LastIndexOf(".");

            if (firstChar == -1)
                firstChar = 0;
            if (lastChar == -1)
                lastChar = strServicePath.Length;

            return strServicePath.Substring(firstChar + 1, lastChar - firstChar - 1);
        }

        
        /// <summary>
        /// Install a service
        /// </summary>
        /// <param name="strServicePath">path to the binary who host the service</param>
        public static void InstallService(string strServicePath, bool bAutoStart, bool bStart)
        {
            // The file name without extension serves as both service name and display name. An
            // existing service is left as it is and only started when bStart is set.
            Log.LogInfo("Installing service : [{0}] autostart = {1}", new object[] { strServicePath, bAutoStart });

            string serviceName = getServiceName(strServicePath);
            using (ServiceManager serviceManager = new ServiceManager())
            {
                IntPtr handleOnService = IntPtr.Zero;
                try
                {
                    // Any Win32Exception from this open leads to the create attempt, not only one
                    // for a missing service.
                    handleOnService = serviceManager.OpenService(serviceName, ServiceAccess.SERVICE_ALL_ACCESS);
                }
                catch (Win32Exception)
                {
                    Log.LogInfo("Service [{0}] doesn't exist, we will install it", new object[] { serviceName });
                    // bAutoStart selects auto start; otherwise the service starts on demand.
                    serviceManager.CreateService(serviceName, serviceName, "", strServicePath, ServiceType.SERVICE_WIN32_OWN_PROCESS, (bAutoStart ? StartType.SERVICE_AUTO_START : StartType.SERVICE_DEMAND_START), ErrorSeverity.SERVICE_ERROR_NORMAL, ServiceAccess.SERVICE_ALL_ACCESS);
                }

                if (bStart)
                {
                    // now that the service is install, we can start it
                    Log.LogInfo("starting service [{0}]", new object[] { serviceName });
                    
                    // After a create the handle is still zero, so the new service is opened here
                    // before starting.
                    if (IntPtr.Zero == handleOnService)
                        handleOnService = serviceManager.OpenService(serviceName, ServiceAccess.SERVICE_ALL_ACCESS);
                    try
                    {
                        serviceManager.StartService(handleOnService, null);
                    }
                    catch (Win32Exception )
                    {
                        // Start failures are only logged, and an already running service also
                        // lands here.
                        Log.LogWarning("Service [{0}] can not start. It may has already start", new object[] { serviceName });
                    }
                }

                // Closes whichever handle was opened. A zero handle, left when the service was
                // created but not started, is ignored.
                serviceManager.CloseService(handleOnService);
            }
        }

        /// <summary>
        /// uninstall a service
        /// </summary>
        /// <param name="strServicePath">path to the binary who host the service</param>
        public static void UninstallService(string strServicePath)
        {
            // Stops the service, waits half a second, deletes it, then closes the handle; the SCM
            // removes the entry once no handle to it remains open. A failing open or stop throws
            // out of this method before the delete is reached.
            Log.LogInfo("Uninstalling service : [{0}]", new object[] { strServicePath });
            string serviceName = getServiceName(strServicePath);

            using (ServiceManager serviceManager = new ServiceManager())
            {
                // get an handle on hour own service
                IntPtr handleOnService = serviceManager.OpenService(serviceName, ServiceAccess.SERVICE_ALL_ACCESS);

                // stop it
                serviceManager.StopService(handleOnService);

                // we are going to remove it
                System.Threading.Thread.Sleep(500);
                serviceManager.DeleteService(handleOnService);

                // close the handle
                serviceManager.CloseService(handleOnService);
            }

        }
        #endregion
        #region private code part (implementors type and info for DLLImport
        /// <summary>
        /// flag use to specify access to SCM
        /// </summary>
        [Flags]
        public enum ScManagerAccess
        {
            /// <summary>
            /// Values must equal the Win32 SCM access rights, since they are passed unchanged.
            /// </summary>
            SC_MANAGER_CONNECT = 0x00001,
            SC_MANAGER_CREATE_SERVICE = 0x00002,
            SC_MANAGER_ENUMERATE_SERVICE = 0x00004,
            SC_MANAGER_LOCK = 0x00008,
            SC_MANAGER_QUERY_LOCK_STATUS = 0x00010,
            SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00020,
            /// <summary>
            /// 0xf003f = 0xf0000 standard rights | 0x3f, the six bits above.
            /// </summary>
            SC_MANAGER_ALL_ACCESS = 0xf003f
        }

        /// <summary>
        /// Service type
        /// </summary>
        public enum ServiceType
        {
            SERVICE_KERNEL_DRIVER = 0x00000001,
            SERVICE_FILE_SYSTEM_DRIVER = 0x00000002,
            SERVICE_ADAPTER = 0x00000004,
            SERVICE_RECOGNIZER_DRIVER = 0x00000008,
            SERVICE_WIN32_OWN_PROCESS = 0x00000010,
            SERVICE_WIN32_SHARE_PROCESS = 0x00000020,
        }

        /// <summary>
        /// Level of error return in case service can not start
        /// </summary>
        public enum ErrorSeverity
        {
            SERVICE_ERROR_IGNORE = 0x00000000,
            SERVICE_ERROR_NORMAL = 0x00000001,
            SERVICE_ERROR_SEVERE = 0x00000002,
            SERVICE_ERROR_CRITICAL = 0x00000003,
        }

        // a complete description of a service
        public struct ServiceConfig
        {
            /// <summary>
            /// Field order and sizes must follow QUERY_SERVICE_CONFIG, because QueryConfig reads
            /// this struct straight from the native buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 ServiceTypeFlags;

            [MarshalAs(UnmanagedType.U4)]
            public UInt32 StartTypeValue;

            [MarshalAs(UnmanagedType.U4)]
            public UInt32 ErrorControlValue;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string BinaryPath;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string LoadOrderGroup;

            [MarshalAs(UnmanagedType.U4)]
            public UInt32 TagId;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string Dependencies;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string StartAccountName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string DisplayName;
        };

        /// <summary>
        /// Access Rights For a service
        /// </summary>
        [Flags]
        public enum ServiceAccess
        {
            SERVICE_QUERY_CONFIG = 0x00001,
            SERVICE_CHANGE_CONFIG = 0x00002,
            SERVICE_QUERY_STATUS = 0x00004,
            SERVICE_ENUMERATE_DEPENDENTS = 0x00008,
            SERVICE_START = 0x00010,
            SERVICE_STOP = 0x00020,
            SERVICE_PAUSE_CONTINUE = 0x00040,
            SERVICE_INTERROGATE = 0x00080,
            SERVICE_USER_DEFINED_CONTROL = 0x00100,
            /// <summary>
            /// 0xf01ff = 0xf0000 standard rights | 0x1ff, the nine bits above.
            /// </summary>
            SERVICE_ALL_ACCESS = 0xf01ff
        }

        /// <summary>
        /// This allow one service to be run now or at startup
        /// </summary>
        public enum StartType
        {
            SERVICE_BOOT_START = 0x00000000,
            SERVICE_SYSTEM_START = 0x00000001,
            SERVICE_AUTO_START = 0x00000002,
            SERVICE_DEMAND_START = 0x00000003,
            SERVICE_DISABLED = 0x00000004,
        }

        /// <summary>
        /// Operation supported by a service
        /// </summary>
        public enum ServiceControlCode
        {
            SERVICE_CONTROL_STOP = 0x00000001,
            SERVICE_CONTROL_PAUSE = 0x00000002,
            SERVICE_CONTROL_CONTINUE = 0x00000003,
            SERVICE_CONTROL_INTERROGATE = 0x00000004,
            SERVICE_CONTROL_SHUTDOWN = 0x00000005,
            SERVICE_CONTROL_PARAMCHANGE = 0x00000006,
            SERVICE_CONTROL_NETBINDADD = 0x00000007,
            SERVICE_CONTROL_NETBINDREMOVE = 0x00000008,
            SERVICE_CONTROL_NETBINDENABLE = 0x00000009,
            SERVICE_CONTROL_NETBINDDISABLE = 0x0000000A,
            SERVICE_CONTROL_DEVICEEVENT = 0x0000000B,
            SERVICE_CONTROL_HARDWAREPROFILECHANGE = 0x0000000C,
            SERVICE_CONTROL_POWEREVENT = 0x0000000D,
            SERVICE_CONTROL_SESSIONCHANGE = 0x0000000E,
        }

        // SERVICE_STATUS from SCM
        public struct ServiceStatus
        {
            /// <summary>
            /// Seven 32-bit fields, 28 bytes in all, in SERVICE_STATUS order; SendControlCode
            /// allocates exactly this size.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            private UInt32 serviceType;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 currentState;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 controlsAccepted;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 win32ExitCode;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 serviceSpecificExitCode;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 checkPoint;

            [MarshalAs(UnmanagedType.U4)]
            private UInt32 waitHint;
        };

        /// <summary>
        /// Holder of handle on service manager
        /// </summary>
        private IntPtr _SCMHandle = IntPtr.Zero;

        /// <summary>
        /// Object is dispose ?
        /// </summary>
        private bool _disposed = false;
        #endregion
    }
}
