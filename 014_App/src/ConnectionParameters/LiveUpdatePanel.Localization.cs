using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class LiveUpdatePanel
	{
		private void LocalizeControls()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}
	}
}
