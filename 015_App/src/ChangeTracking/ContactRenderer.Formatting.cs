using System;
using App.Telephony;
using Connections;

namespace ChangeTracking
{
	public abstract partial class ContactRenderer
	{
		protected ContactRenderer()
		{
		}

		/// <summary>
		/// Renderer of a card or calendar entry.
		/// </summary>
		protected ContactRenderer(VCardDocument iCard)
		{
			VCard = iCard;
		}

		/// <summary>
		/// A field that did not fit is copied to the card left over for the next page.
		/// </summary>
		protected override void SkipField(ContactField type)
		{
			VCardDocument leftOver = MissingFieldsItem as VCardDocument;
			VCardField fi = GetVCardField(type);
			if (leftOver == null || fi == null || VCard == null)
			{
				return;
			}
			foreach (VCardProperty p in VCard.GetProperty(fi.Value))
			{
				leftOver.AddProperty(fi.Value, p.GetValue());
			}
		}

		/// <summary>
		/// An entry of a list field that did not fit goes to the card left over for the next page.
		/// </summary>
		protected override void StoreOverflowEntry(ContactField type, ValueEntry labVal)
		{
			VCardDocument leftOver = MissingFieldsItem as VCardDocument;
			VCardField fi = GetVCardField(type);
			if (leftOver != null && fi != null)
			{
				leftOver.AddProperty(fi.Value, labVal.RawValue as string);
			}
		}

		/// <summary>
		/// A vCalendar date and time in local time, e.g. "20240305T101500Z".
		/// </summary>
		protected static string FormatDate(string[] toFormat)
		{
			DateTime d = ParseDate(toFormat);
			if (d == DateTime.MinValue)
			{
				return "";
			}
			return toFormat[0].IndexOf('T') < 0 ? d.ToShortDateString() : d.ToString("g");
		}

		/// <summary>
		/// A birthday, as a date.
		/// </summary>
		protected static string FormatBirthday(string[] toFormat)
		{
			DateTime d = ParseDate(toFormat);
			return d == DateTime.MinValue ? "" : d.ToShortDateString();
		}

		/// <summary>
		/// An alarm (AALARM "when;snooze;repeat;sound"): its time.
		/// </summary>
		protected static string FormatAlarm(string[] toFormat)
		{
			if (toFormat.Length == 0)
			{
				return "";
			}
			return FormatDate(new string[] { toFormat[0].Split(';')[0] });
		}

		private static DateTime ParseDate(string[] toFormat)
		{
			if (toFormat.Length == 0 || String.IsNullOrEmpty(toFormat[0]))
			{
				return DateTime.MinValue;
			}
			DateTime d = App.Configuration.VCard.ParseDate(toFormat[0]);
			if (d == DateTime.MinValue || toFormat[0].IndexOf('T') < 0)
			{
				return d;
			}
			return DateTime.SpecifyKind(d, DateTimeKind.Utc).ToLocalTime();
		}
	}
}
