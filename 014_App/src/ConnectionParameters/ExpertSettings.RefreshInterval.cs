using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class ExpertSettings
	{
		/// <summary>
		/// Texts in the user's language.
		/// </summary>
		private void LoadResource()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}

		/// <summary>
		/// The status refresh interval in seconds (RefreshInfoFeqInSeq of the preferences): shown
		/// in minutes within the box's range, or in seconds once the box has gone below a minute.
		/// </summary>
		public int RefreshInfoSeconds
		{
			get { return (int)(m_simpleMinUnit == 1 ? RefreshInfoInterval : RefreshInfoInterval * 60); }
			set { RefreshInfoInterval = Math.Min(Math.Max(value / 60m, numericUpDownRefreshInfo.Minimum), numericUpDownRefreshInfo.Maximum); }
		}

		/// <summary>
		/// A change of the connection choices counts as a change of the refresh information, as
		/// the Bluetooth choice does.
		/// </summary>
		private void LowSignalPopup_CheckedChanged(object sender, EventArgs e)
		{
			mRefreshInfoChanged = true;
		}
	}
}
