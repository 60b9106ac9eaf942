using App.Localization;
using App.Logging;
using Drivers;

namespace ConnectionParameters
{
	public partial class PimEventSettings
	{
		/// <summary>
		/// Texts in the user's language, and the PIM back-ends the events can be kept in.
		/// </summary>
		private void LoadResource()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			comboBoxLocalEventPim.Items.Clear();
			foreach (string name in ComponentManager.Components.Keys)
			{
				comboBoxLocalEventPim.Items.Add(name);
			}
		}
	}
}
