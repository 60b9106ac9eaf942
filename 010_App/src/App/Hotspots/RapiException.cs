using System;
using App.Obex;
using DriveSwitching;

namespace App.Hotspots
{
	/// <summary>
	/// An Exception with type</summary>
	/// <remarks>
	/// Adds Rapi Exception informations.
	/// </remarks>
    [Serializable]
	public class RapiException : App.VCardMessaging.RapiException2
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RapiException"/> class.
		/// </summary>
		public RapiException() : base(DescribeLastError())
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RapiException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public RapiException(string message) : base(message + "\n" + DescribeLastError())
		{
		}

		/// <summary>
		/// Formats a new Win32ErrorInfo as "Id:Message". Both constructors add this text; the one
		/// taking a message puts it after a newline.
		/// </summary>
		public static string DescribeLastError()
		{
            Win32ErrorInfo eRapiStatus = new Win32ErrorInfo();
            return String.Format("{0}:{1}", eRapiStatus.Id, eRapiStatus.Message);
		}
        #endregion
	}
}
