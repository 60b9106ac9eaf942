using System;
using App.Localization;
using App.Logging;

namespace App.Common
{
	public partial class NetworkConfigurationPage
	{
		/// <summary>
		/// The page's texts are translated, and its boxes follow the options set before it showed.
		/// </summary>
		private void OnPageLoad(object sender, EventArgs e)
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this, null);
			OnUseDhcpCheckedChanged(sender, e);
			OnUserAddressCheckedChanged(sender, e);
			OnUseProxyCheckedChanged(sender, e);
		}
	}
}
