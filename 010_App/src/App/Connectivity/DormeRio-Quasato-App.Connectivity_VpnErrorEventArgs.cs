using System;
using CiscoVpn;

namespace App.Connectivity
{
	/// <summary>
	/// Contains specific datas for events.
	/// </summary>
	public class VpnErrorEventArgs : System.EventArgs
	{
        #region Variables
        /// <summary>
        /// Error code given by the method/event.
        /// </summary>
        private long errorCode;
		/// <summary>
		/// Error message given by the method/event.
		/// </summary>
		private string errorMessage;
		#endregion

		#region Propriétés
		#region GetMessage
		/// <summary>
		/// Error message given by the method/event.
		/// </summary>
		public string GetMessage
		{
			get
			{
				return this.errorMessage;
			}
		}
		#endregion

		#region GetErrorCode
		/// <summary>
		/// Error code given by the method/event.
		/// </summary>
		public long GetErrorCode
		{
			get
			{
				return this.errorCode;
			}
		}		
		#endregion
		#endregion

		#region Constructeurs
		/// <summary>
		/// Initialize a new instance of <see cref="VpnErrorEventArgs"/>.
		/// </summary>
		public VpnErrorEventArgs()
        {
            this.errorCode = VpnErrorCodes.NotSet;
            // The default error code is NotSet, so the message is "Unknown error".
            this.errorMessage = VpnErrorCodes.GetErrorMessage(this.errorCode);
		}

        /// <summary>
        /// Initialize a new instance of <see cref="VpnErrorEventArgs"/>.
        /// </summary>
        /// <param name="errCode">A <see cref="VpnErrorCodes"/> error code.</param>
        public VpnErrorEventArgs(long errCode)
		{
            this.errorCode = errCode;
            // The message is fixed when the instance is built, so it always matches the code
            // passed in.
            this.errorMessage = VpnErrorCodes.GetErrorMessage(errCode);
		}
		#endregion
	}
}
