using App.Dialogs;

namespace App.Logging
{
	/// <summary>
	/// The running program's main window, set by Program.Main; the phone windows, the dialer and
	/// the message pickers reach the dashboard through it.
	/// </summary>
	internal static class AppHost
	{
		private static DashboardForm dashboard;

		public static DashboardForm Dashboard
		{
			get
			{
				return dashboard;
			}
			set
			{
				dashboard = value;
			}
		}
	}
}
