using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;
using System.Security.Principal;

namespace App.Configuration {

    /// <summary>
    /// Win32 queries for a process's owner, parent and existence.
    /// </summary>
    public class ProcessInspector {

        /// <summary>
        /// Returns the SID of the token's user, or null on any failure.
        /// </summary>
        public static IdentityReference GetProcessOwner(Process process) {
            SecurityIdentifier lReturn = null;
            try {
                IntPtr tokenhandle;
                if (NativeMethods.OpenProcessToken(process.Handle, NativeMethods.VmOperationAccess, out tokenhandle)) {
                    uint tokInfLength = 0;
                    // This first call, with no buffer, only reports the required size; it is
                    // expected to fail.
                    NativeMethods.GetTokenInformation(tokenhandle, NativeMethods.TokenInfoClass.TokenUser, IntPtr.Zero, tokInfLength, out tokInfLength);
                    IntPtr tokInfPtr = Marshal.AllocHGlobal((int)tokInfLength);
                    if (NativeMethods.GetTokenInformation(tokenhandle, NativeMethods.TokenInfoClass.TokenUser, tokInfPtr, tokInfLength, out tokInfLength)) {
                        // The SID pointer refers into tokInfPtr's buffer and is valid only while
                        // that buffer exists.
                        NativeMethods.TokenUserInfo tkUser = (NativeMethods.TokenUserInfo)Marshal.PtrToStructure(tokInfPtr, typeof(NativeMethods.TokenUserInfo));
                        IntPtr ipSID = IntPtr.Zero;
                        NativeMethods.ConvertSidToStringSid(tkUser.User.Sid, out ipSID);
                        string sSID = Marshal.PtrToStringAuto(ipSID);
                        lReturn = new SecurityIdentifier(sSID);
                    }
                    NativeMethods.CloseHandle(tokenhandle);
                }
            }
            catch {
            }
            return lReturn;
        }
        /// <summary>
        /// Returns the id of the parent of a particular process
        /// </summary>
        /// <param name="processId">Id of the process</param>
        /// <returns>Id of the process that created processId</returns>
        public static int GetParentProcessId(int processId) {

            int callerid = 0;

            // Returns 0 when the process cannot be opened, for example without rights or after it
            // has exited.
            IntPtr processHandle = NativeMethods.OpenProcess(NativeMethods.ProcessAccessFlags.PROCESS_QUERY_INFORMATION, false, processId);

            if (processHandle != IntPtr.Zero) {
                try {
                    NativeMethods.ProcessBasicInfo pbi = default(NativeMethods.ProcessBasicInfo);

                    int returnLength = 0;

                    // A status of -1 leaves callerid at 0.
                    int status = NativeMethods.NtQueryInformationProcess(processHandle, NativeMethods.ProcessInfoClass.ProcessBasicInformation, ref pbi, pbi.Size, ref returnLength);

                    if (-1 != status) {
                        callerid = pbi.InheritedFromProcessId.ToInt32();
                    }

                }
                finally {
                    NativeMethods.CloseHandle(processHandle);
                }
            }

            return callerid;
        }

        /// <summary>
        /// GetProcessById throws ArgumentException when no process has the id; that case maps to
        /// false.
        /// </summary>
        public static bool ProcessExists(int processId) {
            try {
                if (Process.GetProcessById(processId) != null)
                    return true;
            }
            catch {
            }
            return false;
        }



        /**
		 * Provides PInvoke imports and PInvoke-related types
		 * 
		 */

        [SuppressUnmanagedCodeSecurityAttribute]
        public abstract class NativeMethods {

            /// <summary>
            /// Gets the SID from the token
            /// </summary>
            protected internal struct TokenUserInfo {
                /// <summary>
                /// Only the first field of TOKEN_USER is read.
                /// </summary>
                public SidAndAttributes User;
            }

            /// <summary>
            /// Contains a SID and its attributes
            /// </summary>
            protected internal struct SidAndAttributes {
                /// <summary>
                /// PSID->_SID. The LookupAccountSid function returns this SID
                /// as an input string.
                /// </summary>
                public IntPtr Sid;
                /// <summary>
                /// attributes->DWORD. Specifies attributes of the SID. This value
                /// contains up to 32 one-bit flags. Its meaning depends on the
                /// definition and use of the SID.
                /// </summary>
                public Int32 Attributes;
            }

            /// <summary>
            /// Values start at 1, matching TOKEN_ELEVATION_TYPE.
            /// </summary>
            public enum TokenElevationKind : int {
                TokenElevationTypeDefault = 1,
                TokenElevationTypeFull,
                TokenElevationTypeLimited
            }

            /// <summary>
            /// Values are implicit from 0 and must keep the native order; ProcessBasicInformation
            /// is 0.
            /// </summary>
            public enum ProcessInfoClass {
                ProcessBasicInformation,
                ProcessQuotaLimits,
                ProcessIoCounters,
                ProcessVmCounters,
                ProcessTimes,
                ProcessBasePriority,
                ProcessRaisePriority,
                ProcessDebugPort,
                ProcessExceptionPort,
                ProcessAccessToken,
                ProcessLdtInformation,
                ProcessLdtSize,
                ProcessDefaultHardErrorMode,
                ProcessIoPortHandlers,
                ProcessPooledUsageAndLimits,
                ProcessWorkingSetWatch,
                ProcessUserModeIOPL,
                ProcessEnableAlignmentFaultFixup,
                ProcessPriorityClass,
                ProcessWx86Information,
                ProcessHandleCount,
                ProcessAffinityMask,
                ProcessPriorityBoost,
                MaxProcessInfoClass
            }

            /// <summary>
            /// TokenUser is 1 and the rest follow by position, so inserting an entry shifts every
            /// later value.
            /// </summary>
            public enum TokenInfoClass : int {
                /// <summary>
                /// The buffer receives a TOKEN_USER structure that contains the
                /// user account of the token.
                /// </summary>
                TokenUser = 1,

                /// <summary>
                /// The buffer receives a TOKEN_GROUPS structure that contains the group
                /// accounts associated with the token.
                /// </summary>
                TokenGroups,

                /// <summary>
                /// The buffer receives a TOKEN_PRIVILEGES structure that contains the
                /// privileges of the token.
                /// </summary>
                TokenPrivileges,

                /// <summary>
                /// The buffer receives a TOKEN_OWNER structure that contains the default
                /// owner security identifier (SID) for newly created objects.
                /// </summary>
                TokenOwner,

                /// <summary>
                /// The buffer receives a TOKEN_PRIMARY_GROUP structure that contains the
                /// default primary group SID for newly created objects.
                /// </summary>
                TokenPrimaryGroup,

                /// <summary>
                /// The buffer receives a TOKEN_DEFAULT_DACL structure that contains the
                /// default DACL for newly created objects.
                /// </summary>
                TokenDefaultDacl,

                /// <summary>
                /// The buffer receives a TOKEN_SOURCE structure that contains the
                /// source of the token. TOKEN_QUERY_SOURCE access is needed to
                /// retrieve this information.
                /// </summary>
                TokenSource,

                /// <summary>
                /// The buffer receives a TOKEN_TYPE value that indicates whether the token
                /// is a primary or impersonation token.
                /// </summary>
                TokenType,

                /// <summary>
                /// The buffer receives a SECURITY_IMPERSONATION_LEVEL value that
                /// indicates the impersonation level of the token. If the access
                /// token is not an impersonation token, the function fails.
                /// </summary>
                TokenImpersonationLevel,

                /// <summary>
                /// The buffer receives a TOKEN_STATISTICS structure that contains various
                /// token statistics.
                /// </summary>
                TokenStatistics,

                /// <summary>
                /// The buffer receives a TOKEN_GROUPS structure that contains the
                /// list of restricting SIDs in a restricted token.
                /// </summary>
                TokenRestrictedSids,

                /// <summary>
                /// The buffer receives a DWORD value that indicates the Terminal Services
                /// session identifier that is associated with the token. A Terminal
                /// Services session is formerly known as a Terminal Server session.
                /// </summary>
                TokenSessionId,

                /// <summary>
                /// The buffer receives a TOKEN_GROUPS_AND_PRIVILEGES structure that
                /// contains the user SID, the group accounts, the restricted SIDs,
                /// and the authentication ID associated with the token.
                /// </summary>
                TokenGroupsAndPrivileges,

                /// <summary>
                /// Reserved.
                /// </summary>
                TokenSessionReference,

                /// <summary>
                /// The buffer receives a DWORD value that is nonzero if the token includes
                /// the SANDBOX_INERT flag.
                /// </summary>
                TokenSandBoxInert,

                /// <summary>
                /// Reserved.
                /// </summary>
                TokenAuditPolicy,

                /// <summary>
                /// The buffer receives a TOKEN_ORIGIN value.
                /// </summary>
                TokenOrigin,

                /// <summary>
                /// The buffer receives a TOKEN_ELEVATION_TYPE value that specifies the elevation level
                /// of the token. 
                /// </summary>
                TokenElevationType,

                /// <summary>
                /// The buffer receives a handle to a new access token that was filtered or that had privileges
                /// removed. The TokenElevationType parameter specifies whether the
                /// returned token is a primary or impersonation token. If the token is impersonation token the
                /// function ret urns a second token of the TokenImpersonationLevel. 
                /// </summary>
                TokenLinkedToken,

                /// <summary>
                /// The buffer receives a DWORD value that is nonzero if the
                /// token has ever been elevated.
                /// </summary>
                TokenElevation,

                /// <summary>
                /// Reserved.
                /// </summary>
                TokenHasRestrictions,

                /// <summary>
                /// Reserved.
                /// </summary>
                TokenAccessInformation,

                /// <summary>
                /// TRUE if virtualization is allowed for the token
                /// </summary>
                TokenVirtualizationAllowed,

                /// <summary>
                /// TRUE if virtualization is enabled for the token
                /// </summary>
                TokenVirtualizationEnabled,

                /// <summary>
                /// The buffer receives a TOKEN_MANDATORY_LABEL structure that specifies the token's integrity level
                /// </summary>
                TokenIntegrityLevel,

                /// <summary>
                /// The buffer receives a DWORD value that is nonzero if the token has the UIAccess flag set
                /// </summary>
                TokenUIAccess,

                /// <summary>
                /// The buffer receives a TOKEN_MANDATORY_POLICY structure that specifies the token's mandatory integrity policy
                /// </summary>
                TokenMandatoryPolicy,

                /// <summary>
                /// The buffer receives a TOKEN_GROUPS structure that contains the logon SID of the token
                /// </summary>
                TokenLogonSid,

                /// <summary>
                /// The maximum value for this enumeration
                /// </summary>
                MaxTokenInfoClass  // MaxTokenInfoClass should always be the last enum
            }

            public enum ProcessAccessFlags : int {
                DELETE = 0x10000,
                READ_CONTROL = 0x20000,
                WRITE_DAC = 0x40000,
                WRITE_OWNER = 0x80000,
                SYNCHRONIZE = 0x100000,
                STANDARD_RIGHTS_ALL = 0x1F0000,

                PROCESS_TERMINATE = 1,
                PROCESS_CREATE_THREAD = 0x0002,
                PROCESS_SET_SESSIONID = 0x0004,
                PROCESS_VM_OPERATION = 0x0008,
                PROCESS_VM_READ = 0x0010,
                PROCESS_VM_WRITE = 0x0020,
                PROCESS_DUP_HANDLE = 0x0040,
                PROCESS_CREATE_PROCESS = 0x0080,
                PROCESS_SET_QUOTA = 0x0100,
                PROCESS_SET_INFORMATION = 0x0200,
                PROCESS_QUERY_INFORMATION = 0x0400,

                PROCESS_ALL_ACCESS = 0x00100FFF,
            }



            /// <summary>
            /// Field order and IntPtr widths must match the native structure.
            /// </summary>
            public struct ProcessBasicInfo {
                public Int32 ExitStatus;
                public IntPtr PebBaseAddress;
                public IntPtr AffinityMask;
                public Int32 BasePriority;
                public IntPtr UniqueProcessId;
                public IntPtr InheritedFromProcessId;
                /// <summary>
                /// Computed from the marshaled layout: 24 bytes in a 32-bit process, 48 in a 64-bit
                /// one because of padding after each Int32.
                /// </summary>
                public Int32 Size {
                    get {
                        return Marshal.SizeOf(typeof(ProcessBasicInfo));
                    }
                }
            }


            /// <summary>
            /// Constant containing the TOKEN_QUERY right on 32bit Windows Systems
            /// </summary>
            public const UInt32 VmOperationAccess = 8;
            /// <summary>
            /// Contains the PInvoke method NtQueryInformationProcess
            /// </summary>
            [DllImport("NTDLL.DLL"), SuppressUnmanagedCodeSecurity]
            public static extern int NtQueryInformationProcess(IntPtr hProcess, ProcessInfoClass pic, ref ProcessBasicInfo pbi, int cb, ref int pSize);
            /// <summary>
            /// Contains the PInvoke method OpenProcessToken
            /// </summary>
            [DllImport("advapi32.dll", SetLastError = true), SuppressUnmanagedCodeSecurity]
            public static extern bool OpenProcessToken(IntPtr ProcessHandle, UInt32 DesiredAccess, out IntPtr TokenHandle);

            /// <summary>
            /// Contains the PInvoke method OpenProcess
            /// </summary>
            [DllImport("KERNEL32.DLL"), SuppressUnmanagedCodeSecurity]
            public static extern IntPtr OpenProcess(ProcessAccessFlags dwDesiredAccess, bool bInheritHandle, int dwProcessId);

            /// <summary>
            /// Contains the PInvoke method GetTokenInformation
            /// </summary>
            [DllImport("advapi32.dll", SetLastError = true), SuppressUnmanagedCodeSecurity]
            public static extern bool GetTokenInformation(IntPtr TokenHandle, TokenInfoClass TokenInformationClass, IntPtr TokenInformation, uint TokenInformationLength, out uint ReturnLength);

            /// <summary>
            /// Contains the PInvoke method ConvertSidToStringSid
            /// </summary>
            [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
            public static extern bool ConvertSidToStringSid(IntPtr pSID, out IntPtr ptrSid);

            /// <summary>
            /// Contains the PInvoke method CloseHandle
            /// </summary>
            [DllImport("KERNEL32.DLL"), SuppressUnmanagedCodeSecurity]
            public static extern bool CloseHandle(IntPtr hObject);
        }
    }
}
