/*
 * Reports whether Windows sees an internet connection by calling WinINet's
 * InternetGetConnectedState, and discards the connection flags it fills in.
 */
namespace Network
{
	using System.Runtime.InteropServices;


	public class ConnectionChecker
	{
		[DllImport("wininet.dll", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern bool InternetGetConnectedState(ref int lpSFlags, int dwReserved);
			
		
		public static bool IsOnline()
		{
			int flag = 0;
			if(InternetGetConnectedState(ref flag, 0))
			{
				return true;
			}
			return false;
		}
	}


}
