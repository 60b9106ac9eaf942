using App.CallHistory;
using App.CallLists;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class MessagesPanel
	{
		/// <summary>
		/// Texts in the user's language; the rows the phone cannot use are hidden (delivery
		/// report, message class) and the service centre can be changed only when the product
		/// allows it.
		/// </summary>
		private void LoadPhoneSettings(PhoneBase iPhone)
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			if (iPhone == null)
			{
				return;
			}
			checkBoxAskAck.Visible = iPhone.HasMessageDeliveryReportSupport;
			labelSMSClass.Visible = iPhone.HasMessageClassSupport;
			comboBoxClass.Visible = iPhone.HasMessageClassSupport;
			textBoxSMSC.Enabled = ProductSettings.CanModifySMSC;
		}
	}
}
