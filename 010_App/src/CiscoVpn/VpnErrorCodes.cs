using System;

namespace CiscoVpn
{
	/// <summary>
	/// Error definitions.
	/// </summary>
	public sealed class VpnErrorCodes
	{
		#region Constantes
		/// <summary>
		/// Error code for call returned value.
		/// </summary>
		public const long NotSet	= -1L;

		/// <summary>
		/// Error code for no error.
		/// </summary>
		public const long Success		= 0L;
		/// <summary>
		/// OPERATION_FAILED error code.
		/// </summary>
        public const long MemoryFailure			= 1L;
		/// <summary>
		/// Error code for initialisation error.
		/// </summary>
        public const long InitializationFailed			= 2L;
		/// <summary>
		/// INVALID_PARAMS error code.
		/// </summary>
		public const long InvalidParameters			= 3L;
		/// <summary>
		/// Error code for file access issue.
		/// </summary>
        public const long FileAccessFailed			= 4L;
		/// <summary>
		/// Error code when component is not initialized.
		/// </summary>
		public const long NotInitialized= 5L;
		/// <summary>
		/// Error code when component is already initialized.
		/// </summary>
		public const long AlreadyInitialized= 6L;
		/// <summary>
		/// <c>messages</c> list of errors.
		/// </summary>
		private static string[] Messages= new string[]
		{
			"Operation succesful",//NOERROR 0L
			"Memory operation failed (array copy...)",//OPERATION_FAILED 1L
			"Initialization failed",//INIT_FAILED 2L
			"Invalid parameters when entering in a method",//INVALID_PARAMS 3L
			"Failed to access file or directory",//ACCESS_FAILED 4L
			"Component not initialized",//NOT_INIT 5L
			"Module already initialized",//ALREADY_INIT 6L
            "Unknown error"//EXCEP_UNKNOW 7L
		};
		#endregion

		#region Constructeur
		/// <summary>
		/// Initialize a new instance of <c>error</c>.
		/// </summary>
		private VpnErrorCodes()
		{
		}
		#endregion

		#region Méthodes
		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		public static string GetErrorMessage(long errorCode)
		{
			// Codes below the array length index Messages directly, for example 4 gives "Failed to
			// access file or directory".
			if (errorCode != NotSet && errorCode < Messages.GetLength(0))
			{
				// A negative code other than NotSet would be out of range here.
				return Messages[errorCode];
			}
			// NotSet and codes beyond the table fall back to the last entry, "Unknown error".
			return Messages[Messages.GetUpperBound(0)];
		}
		#endregion
	}
}
