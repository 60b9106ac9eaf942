using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class StandardConnectionParameters
	{
		/// <summary>
		/// Texts in the user's language.
		/// </summary>
		private void InitLocalization()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}

		/// <summary>
		/// A name being typed again clears the error shown on the fields.
		/// </summary>
		private void OnConnectionNameChanged(object sender, EventArgs e)
		{
			this.errorProvider1.Clear();
		}
	}
}
