using System;

namespace CellBroadcast
{
	/// <summary>
	/// While it lives, answers Windows' warning that a driver being installed is not signed
	/// (a host dialog). No such dialog exists on this machine, so it has nothing to answer.
	/// </summary>
	public class NonSignedDriverDialog : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
