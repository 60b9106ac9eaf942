using App.Localization;
using App.Logging;
using App.Sims;
using JaldeVel;

namespace ConnectionParameters
{
	public partial class UpdateModePanel
	{
		/// <summary>
		/// Texts in the user's language and the update mode of the calls history in the
		/// preferences.
		/// </summary>
		private void LoadSettings()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			this.UpdateMode = ToConfirmationMode(UserPreferences.CallsHistorySyncMode);
		}

		/// <summary>
		/// Apply keeps the update mode of the calls history in the preferences.
		/// </summary>
		private void ApplyCallsSyncMode()
		{
			UserPreferences.CallsHistorySyncMode = ToSyncMode(this.UpdateMode);
		}

		/// <summary>
		/// The preferences' synchronisation mode of an update mode: automatic, ask or manual.
		/// </summary>
		public static SyncMode ToSyncMode(ConfirmationMode iMode)
		{
			switch (iMode)
			{
				case ConfirmationMode.Automatic:
					return SyncMode.Auto;
				case ConfirmationMode.AskUser:
					return SyncMode.Ask;
				default:
					return SyncMode.Manual;
			}
		}

		public static ConfirmationMode ToConfirmationMode(SyncMode iMode)
		{
			switch (iMode)
			{
				case SyncMode.Auto:
					return ConfirmationMode.Automatic;
				case SyncMode.Ask:
					return ConfirmationMode.AskUser;
				default:
					return ConfirmationMode.Manual;
			}
		}
	}
}
