using System;

namespace AutoClickHazardousDevice
{
	/// <summary>
	/// Class that defines Error Codes
	/// </summary>
	public sealed class ErrorCatalog
	{
		/// <summary>
		/// Holds only constants and a static lookup, so it is never instantiated.
		/// </summary>
		private ErrorCatalog() { }
		
        /// <summary>
        /// Maps an error code to its readable message. Codes run from Success (0) to
        /// ProfileTypeNotSupported (17) and index the message table directly.
        /// </summary>
        public static string GetErrorMessage(long errorCode)
		{
			// None (-1) and any code at or past the table length fall through to the last entry.
			// For example, code 17 returns "Profile type not supported" and code 18 returns
			// "Unknown error".
			if (errorCode != None && errorCode < messages.GetLength(0))
				return messages[errorCode];

			// The last entry is the fallback for codes that have no message of their own.
			return messages[messages.GetUpperBound(0)];
		}
		
        #region Constants definition

        /// <summary>
		/// No error code
		/// </summary>
		public const long None = -1;

		/// <summary>
		/// Operation succesful
		/// </summary>
        public const long Success = 0;

		/// <summary>
		/// Memory operation failed (array copy...)
		/// </summary>
        public const long MemoryOperationFailed = 1;

		/// <summary>
		/// Initialization failed
		/// </summary>
        public const long InitializationFailed = 2;

		/// <summary>
		/// Invalid parameters when entering in a method
		/// </summary>
        public const long InvalidParameters = 3;

		/// <summary>
		/// Failed to access file or directory
		/// </summary>
        public const long FileAccessFailed = 4;

		/// <summary>
		/// Component not initialized
		/// </summary>
        public const long NotInitialized = 5;

		/// <summary>
		/// Module already initialized
		/// </summary>
        public const long AlreadyInitialized = 6;
		
        /// <summary>
		/// Invalid device identifier
		/// </summary>
        public const long InvalidDeviceId = 7;

		/// <summary>
		/// Invalid profile type
		/// </summary>
        public const long InvalidProfileType = 8;

		/// <summary>
		/// Network device not found
		/// </summary>
        public const long NetworkDeviceNotFound = 9;
		
        /// <summary>
		/// Wireless device not found
		/// </summary>
        public const long WirelessDeviceNotFound = 10;

		/// <summary>
		/// Device not found
		/// </summary>
        public const long DeviceNotFound = 11;

		/// <summary>
		/// No connection profiles to process
		/// </summary>
        public const long NoProfilesToProcess = 12;

		/// <summary>
		/// Device/Profile type mismatch
		/// </summary>
        public const long DeviceProfileMismatch = 13;
		
        /// <summary>
		/// Smart connection failed
		/// </summary>
        public const long SmartConnectFailed = 14;

		/// <summary>
		/// Profile not found
		/// </summary>
        public const long ProfileNotFound = 15;

		/// <summary>
		/// Remove profile failed
		/// </summary>
        public const long RemoveProfileFailed = 16;

        /// <summary>
        /// Profile type not supported
        /// </summary>
        public const long ProfileTypeNotSupported = 17;

        /// <summary>
        /// Entry n is the message for code n, so a new code needs its message inserted before
        /// "Unknown error". Otherwise every later lookup shifts by one and the new code falls into
        /// the fallback.
        /// </summary>
        private static string[] messages = {
                                   "Operation succesful",
                                   "Memory operation failed (array copy...)",
                                   "Initialization failed",
                                   "Invalid parameters when entering in a method",
                                   "Failed to access file or directory",
                                   "Component not initialized",
                                   "Module already initialized",
                                   "Invalid device identifier",
                                   "Invalid profile type",
                                   "Network device not found",
                                   "Wireless device not found",
								   "Device not found",
                                   "No connection profiles to process",
                                   "Device/Profile type mismatch",
                                   "Smart connection failed",
                                   "Profile not found",
                                   "Remove profile failed",
                                   "Profile type not supported",
                                   "Unknown error"
                               };

        #endregion
    }
}
