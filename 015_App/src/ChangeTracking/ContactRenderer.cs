/*
 * Reads the fields of a vCard or vCalendar document for printing. GetVCardField maps each
 * ContactField to a property name and a sub-field index. Raw values are split on sub-field
 * separators, one sub-field or all of them is picked, and the VCardField formatter turns the
 * result into display text. GetValueEntries does the same for every instance of a repeated
 * property and adds a label built from its TYPE parameters. Recurrence rules and kind labels come
 * from static, replaceable English templates, and two static delegates can take over that
 * formatting; all of these are shared by every derived renderer.
 */
using System;
using System.Globalization;
using System.Collections;
using App.CallLog;
using App.Telephony;
using Connections;

namespace ChangeTracking
{
	// Base renderer for the vCard and vCalendar items,
	// used by the contact and the appointment renderers
	public abstract partial class ContactRenderer : FieldListRenderer
	{
		/// <summary>
		/// When set, replaces GetKindLabel's built-in bit-to-label logic for every instance.
		/// </summary>
		private static TypeFormatter formatingType;
		/// <summary>
		/// When set, receives the first rule string, and its result replaces FormatRecurrenceRule's
		/// own text.
		/// </summary>
		private static RecurrenceFormatter formatingRecurrenceRule;
		protected VCardDocument VCard
		{
			get;
		}

		public static TypeFormatter FormatingType
		{
			get
			{
				return formatingType;
			}
			set
			{
				formatingType = value;
			}
		}

		public static RecurrenceFormatter FormatingRecurrenceRule
		{
			get
			{
				return formatingRecurrenceRule;
			}
			set
			{
				formatingRecurrenceRule = value;
			}
		}

		/// <summary>
		/// For example, "Doe;John" with index 1 gives "John"; an index past the end gives ""
		/// instead of throwing.
		/// </summary>
		private string GetSubField(string src, int subFieldIndex)
		{
			string[] toFormat = SplitSubFields(src);
			if (toFormat.Length > subFieldIndex)
				return toFormat[subFieldIndex];
			return "";
		}

		private string[] SplitSubFields(string src)
		{
			// super hacky!
			string fixedup = src;
			// Semicolons become separators only when the value holds no \x01 character, so a value
			// already split by \x01 keeps its semicolons as literal text.
			if (fixedup.IndexOf('\x01') == -1 && fixedup.IndexOf(';') >= 0)
			{
				fixedup = fixedup.Replace(";", "\x01");
			}

			// StringSplitOptions.None keeps empty sub-fields so positions stay fixed: ";;Paris"
			// splits into three items with "Paris" at index 2.
			string[] toFormat = fixedup.Split(new string[] { "\x01" }, StringSplitOptions.None);
			return toFormat;
		}

		private string GetRawValue(ContactField type)
		{
			// Returns "" for an unmapped field, a missing property or a null value, so callers get
			// no null.
			VCardField fi = GetVCardField(type);
			if (fi == null)
					return "";
			VCardProperty field = VCard.GetProperty(fi.Value);
			if (field == null)
					return "";
			if (field.GetValue() == null)
				return "";
			return field.GetValue();
		}

		private void SetRawValue(ContactField type, string valueText)
		{
			VCardField fi = GetVCardField(type);
			if (fi == null)
				return;
			VCardProperty field = VCard.GetProperty(fi.Value);
			if (field == null)
				return;
			// The whole property value is replaced, whatever sub-field the mapping names.
			field.SetValue(valueText);
		}

		protected string GetKindLabel(int typekind)
		{
			if (FormatingType != null)
				return FormatingType(typekind);
			// Only one place label is used, the first match in the order Preferred, Assistant,
			// Company, Work, Home, Other, and then Mobile or Fax is added. For example, 4|16 = 20
			// gives "Work Mobile", 16 alone trims to "Mobile", 1|4 gives "Preferred" and 0 gives
			// "".
			string typeText = ((typekind & 1) != 0) ? KindPreferredLabel : ((typekind & 32) != 0) ? KindAssistantLabel : ((typekind & 64) != 0) ? KindCompanyLabel : ((typekind & 4) != 0) ? KindWorkLabel : ((typekind & 2) != 0) ? KindHomeLabel : ((typekind & 128) != 0) ? KindOtherLabel : null;
			string kindText = ((typekind & 16) != 0) ? TypeMobileLabel : ((typekind & 8) != 0) ? TypeFaxLabel : null;
			string formatedingLabelText = typeText + " " + kindText;
			return formatedingLabelText.Trim();
		}
		protected static string FormatRecurrenceRule(string[] iRule)
		{
			// An empty rule array prints as empty; otherwise only the first rule is used.
			if (iRule.Length == 0)
				return "";
			if (FormatingRecurrenceRule != null)
				return FormatingRecurrenceRule(iRule[0]);
			string tofilter = "";
			RecurrenceRule ru = new RecurrenceRule(iRule[0]);
			// Frequencies 1 to 4 select the day, week, month and year templates; any other value
			// returns RRuleNone with no end clause.
			switch (ru.GetFrequency())
			{
				case 1:
				{
					tofilter = RRuleEveryCountDays.Replace("{count}", ru.GetInterval().ToString());
					break;
				}
				case 2:
				{
					tofilter = RRuleEveryCountWeeks.Replace("{count}", ru.GetInterval().ToString());

					// Bit i of the weekday mask maps to DayNames[(i+1)%7], and DayNames starts at
					// Sunday, so bit 0 is Monday and bit 6 is Sunday. Interval 2 with mask 5 gives
					// "Every 2 week(s), Monday, Wednesday".
					for (int i = 0; i < 7; i++)
					{
						if ((((int)1 << i) & ru.GetWeekDays()) != 0)
							tofilter += ", " + CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(i + (int)1) % 7];
					}
					break;
				}
				case 3:
				{
					tofilter = RRuleTheDateOfEveryCountMonths.Replace("{count}", ru.GetInterval().ToString());
					// A non-zero day of month is printed as a number, so 15 with interval 1 gives
					// "The 15 of each 1 month"; zero switches to a weekday position.
					if (ru.GetDayOfMonth() != 0)
					{
						tofilter = tofilter.Replace("{date}", ru.GetDayOfMonth().ToString());
					}
					else
					{
						// day of the week ocurrence
						// get the day of the week
						string dayoftheweek = RRuleFirst;
						// -1 selects the last label and 2 to 4 select their ordinals; any other
						// value, 1 included, keeps the first label.
						switch (ru.GetWeekOfMonth())
						{
							case -1:	{ dayoftheweek = RRuleLast; break; }
							case 2:	{ dayoftheweek = RRuleSecond; break; }
							case 3:	{ dayoftheweek = RRuleThird; break; }
							case 4:	{ dayoftheweek = RRuleFourth; break; }
						}
						// Only the lowest set weekday bit is used here, unlike the weekly case,
						// which lists them all.
						for (int i = 0; i < 7; i++)
						{
							if ((((int)1 << i) & ru.GetWeekDays()) != 0)
							{
								dayoftheweek += " " + CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(i + (int)1) % 7];
								break;
							}
						}
						tofilter = tofilter.Replace("{date}", dayoftheweek);
					}
					break;
				}
				case 4:
				{

					string monthes = "";
					// Bit i of the month mask maps to MonthNames[i], so bit 0 is January. Each
					// name is followed by ", ", which leaves a trailing separator inside the
					// template.
					for (int i = 0; i < 12; i++)
					{
						if ((((int)1 << i) & ru.GetMonths()) !=0)
						{
							monthes += CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[i] + ", " ;
						}
					}
					// Both {monthes} and {months} are replaced, so a replacement template may use
					// either spelling.
					tofilter = RRuleMonthsEveryCountYear.Replace("{monthes}", monthes).Replace("{months}", monthes).Replace("{count}", ru.GetInterval().ToString());

					break;
				}
				default:
					return RRuleNone;
			}
			// Zero occurrences means no end, a positive count prints that count, and a negative
			// value prints the until date. For example, 5 appends ",5 times." with no space after
			// the comma.
			if (ru.GetOccurrences() == 0)
				tofilter += "," + RRuleIndefinitely;
			else
			{
				if (ru.GetOccurrences() > 0)
					tofilter += ("," + RRuleCountTime.Replace("{count}", ru.GetOccurrences().ToString()));
				else
					tofilter += ("," + RRuleUntilDate.Replace("{date}", ru.GetUntil().ToShortDateString()));
			}
			return tofilter;
		}
		protected static string FormatAddress(string[] toFormat)
		{
			// Output order is sub-field 2, 1, 0, then 5 and 3 on one line, then 4, then 6, each
			// followed by a break only when non-empty. {"a","b","c"} gives "c\nb\na\n", and
			// missing positions count as empty.
			string typeText = toFormat.Length > 2 ? toFormat[2] : "";
			string countryText = toFormat.Length > 1 ? toFormat[1] : "";
			string townText = toFormat.Length > 0 ? toFormat[0] : "";
			string zipText = toFormat.Length > 5 ? toFormat[5] : "";
			string regionText = toFormat.Length > 3 ? toFormat[3] : "";
			string fileas = toFormat.Length > 4 ? toFormat[4] : "";
			string streetText = toFormat.Length > 6 ? toFormat[6] : "";
			// An address whose parts are all empty prints nothing at all.
			if (typeText.Length == 0 && countryText.Length == 0 && townText.Length == 0 && zipText.Length == 0 && regionText.Length == 0 && fileas.Length == 0 && streetText.Length == 0)
				return "";
			string postAddress = typeText;
			if (typeText.Length > 0)
				postAddress += "\n";
			postAddress += countryText;
			if (countryText.Length > 0)
				postAddress += "\n";
			postAddress += townText;
			if (townText.Length > 0)
				postAddress += "\n";
			postAddress += zipText;
			if (zipText.Length > 0)
				postAddress += " ";
			postAddress += regionText;
			if (zipText.Length > 0 || regionText.Length > 0)
				postAddress += "\n";
			postAddress += fileas;
			if (fileas.Length > 0)
				postAddress += "\n";
			postAddress += streetText;
			return postAddress;
		}

		/// <summary>
		/// A new VCardField is built on each call; fields with no case return null, which every
		/// caller here treats as nothing to print.
		/// </summary>
		protected VCardField GetVCardField(ContactField type)
		{
			ContactField ct = type;

			switch (ct)
			{
				case ContactField.FullName:
					return new VCardField("FN");
				case ContactField.LastName: // LastName is the first sub field
					return new VCardField("N", 0);
				case ContactField.FirstName: // FirstName is the second sub field
					return new VCardField("N", 1);
				case ContactField.Birthday:
					return new VCardField("BDAY", new VCardField.FieldFormatter(FormatBirthday));
				case ContactField.Company: // The COmpany is the first sub field
					return new VCardField("ORG");
				case ContactField.JobTitle: // The JobTitle is the first sub field
					return new VCardField("TITLE");
				case ContactField.Note: // The Notes is the first sub field
					return new VCardField("NOTE");
				case ContactField.PhoneNumbers:
					return new VCardField("TEL");
				case ContactField.PostalAddresses: // format object to multiple string
					// The only mapping that uses all sub-fields, so FormatAddress receives the
					// whole split ADR value.
					return new VCardField("ADR", true, new VCardField.FieldFormatter(FormatAddress));
				case ContactField.EMailAddresses:
					return new VCardField("EMAIL");
				case ContactField.InstantMessengersAddresses:
					return new VCardField("X-QUASATO-IM");
				case ContactField.WebAddresses:
					return new VCardField("URL");
				case ContactField.Categories:
					return new VCardField("CATEGORIES");
				case ContactField.Class:
					return new VCardField("CLASS");
				case ContactField.Description:
					return new VCardField("DESCRIPTION");
				case ContactField.Location:
					return new VCardField("LOCATION");
				case ContactField.Summary:
					return new VCardField("SUMMARY");
				case ContactField.RecurrenceRule:
					// FormatValue wraps the raw rule in a one-element array, which is why
					// FormatRecurrenceRule reads only iRule[0].
					return new VCardField("RRULE", new VCardField.FieldFormatter(FormatRecurrenceRule));
				case ContactField.DateCreated:
					return new VCardField("DCREATED", new VCardField.FieldFormatter(FormatDate));
				case ContactField.DateCompleted:
					return new VCardField("COMPLETED", new VCardField.FieldFormatter(FormatDate));
				case ContactField.DateDue:
					return new VCardField("DUE", new VCardField.FieldFormatter(FormatDate));
				case ContactField.DateStart:
					return new VCardField("DTSTART", new VCardField.FieldFormatter(FormatDate));
				case ContactField.DateEnd:
					return new VCardField("DTEND", new VCardField.FieldFormatter(FormatDate));
				case ContactField.Priority:
					return new VCardField("PRIORITY");
				case ContactField.Alarm:
					return new VCardField("AALARM", new VCardField.FieldFormatter(FormatAlarm));
				default:
					return null;
			}
		}

		protected override void StoreOverflowPictures(ContactField type, byte[][] binaries)
		{
			// No binaries for contacts
			return;
		}

		/// <summary>
		/// Unlike GetFieldText, which reads one property value, this returns one entry per matching
		/// property instance, for example one per TEL line.
		/// </summary>
		protected override ValueEntry[] GetValueEntries(ContactField type)
		{
			ArrayList al = new ArrayList();
			VCardField fi = GetVCardField(type);

			if (fi != null)
			{
				foreach (VCardProperty fm in VCard.GetProperty(fi.Value))
				{
					// The Type is contained in the TYPE tag.
					int subType = 0;
					// Only PREF, HOME, WORK, CELL and FAX add a bit and other parameter names are
					// ignored, so the Assistant, Company and Other bits are never produced here.
					foreach (VCardParameter fs in fm.GetParameters())
					{
						switch (fs.GetName())
						{
							case "PREF":
								subType |= 0x00000001;
								break;
							case "HOME":
								subType |= 0x00000002;
								break;
							case "WORK":
								subType |= 0x00000004;
								break;
							case "CELL":
								subType |= 0x00000010;
								break;
							case "FAX":
								subType |= 0x00000008;
								break;
						}
					}
					// Each entry carries the label, the formatted text, the type bits and the
					// unformatted raw value.
					if (fi.UseAllSubFields)
						al.Add(new ValueEntry(GetKindLabel(subType), fi.FormatSubFields(SplitSubFields(fm.GetValue())), subType, fm.GetValue()));
					else
						al.Add(new ValueEntry(GetKindLabel(subType), fi.FormatValue(GetSubField(fm.GetValue(), (fi.SubField))), subType, fm.GetValue()));
				}
			}
			return (ValueEntry[])al.ToArray(typeof(ValueEntry));
		}
		// to print simple text fields
		protected override string GetFieldText(ContactField type)
		{
			VCardField fi = GetVCardField(type);
			if (fi == null)
					return "";
			string fieldValue = GetRawValue(type);

			// For example, N = "Doe;John" printed as FirstName takes sub-field 1 and gives "John",
			// while ADR is split and passed whole to FormatAddress.
			if (fi.UseAllSubFields)
				return fi.FormatSubFields(SplitSubFields(fieldValue));

			return fi.FormatValue(GetSubField(fieldValue, fi.SubField));
		}

		protected override void SetFieldText(ContactField type, string valueText)
		{
			VCardField fi = GetVCardField(type);
			// Fields with no vCard mapping are silently not written.
			if (fi == null)
				return;
			SetRawValue(type, valueText);
		}

		public static string KindPreferredLabel
		{
			get { return kindPreferredLabel; }
			set { kindPreferredLabel = value; }
		}

		public static string KindAssistantLabel
		{
			get { return kindAssistantLabel; }
			set { kindAssistantLabel = value; }
		}

		public static string KindCompanyLabel
		{
			get { return kindCompanyLabel; }
			set { kindCompanyLabel = value; }
		}

		public static string KindHomeLabel
		{
			get { return kindHomeLabel; }
			set { kindHomeLabel = value; }
		}

		public static string KindWorkLabel
		{
			get { return kindWorkLabel; }
			set { kindWorkLabel = value; }
		}

		public static string KindOtherLabel
		{
			get { return kindOtherLabel; }
			set { kindOtherLabel = value; }
		}

		public static string TypeMobileLabel
		{
			get { return typeMobileLabel; }
			set { typeMobileLabel = value; }
		}

		public static string TypeFaxLabel
		{
			get { return typeFaxLabel; }
			set { typeFaxLabel = value; }
		}

		/// <summary>
		/// These templates hold {count}, {date} and {months} placeholders that FormatRecurrenceRule
		/// substitutes; a replacement text needs the same placeholders to show the values.
		/// </summary>
		public static string RRuleEveryCountDays
		{
			get { return rRuleEveryCountDays; }
			set { rRuleEveryCountDays = value; }
		}

		public static string RRuleEveryCountWeeks
		{
			get { return rRuleEveryCountWeeks; }
			set { rRuleEveryCountWeeks = value; }
		}

		public static string RRuleTheDateOfEveryCountMonths
		{
			get { return rRuleTheDateOfEveryCountMonths; }
			set { rRuleTheDateOfEveryCountMonths = value; }
		}

		public static string RRuleFirst
		{
			get { return rRuleFirst; }
			set { rRuleFirst = value; }
		}

		public static string RRuleLast
		{
			get { return rRuleLast; }
			set { rRuleLast = value; }
		}

		public static string RRuleSecond
		{
			get { return rRuleSecond; }
			set { rRuleSecond = value; }
		}

		public static string RRuleThird
		{
			get { return rRuleThird; }
			set { rRuleThird = value; }
		}

		public static string RRuleFourth
		{
			get { return rRuleFourth; }
			set { rRuleFourth = value; }
		}

		public static string RRuleMonthsEveryCountYear
		{
			get { return rRuleMonthsEveryCountYear; }
			set { rRuleMonthsEveryCountYear = value; }
		}

		public static string RRuleNone
		{
			get { return rRuleNone; }
			set { rRuleNone = value; }
		}

		public static string RRuleIndefinitely
		{
			get { return rRuleIndefinitely; }
			set { rRuleIndefinitely = value; }
		}

		public static string RRuleCountTime
		{
			get { return rRuleCountTime; }
			set { rRuleCountTime = value; }
		}

		public static string RRuleUntilDate
		{
			get { return rRuleUntilDate; }
			set { rRuleUntilDate = value; }
		}

		/// <summary>
		/// Default English labels, which the static setters replace for every renderer.
		/// </summary>
		private static string kindPreferredLabel = "Preferred";
		private static string kindAssistantLabel = "Assistant";
		private static string kindCompanyLabel = "Company";
		private static string kindHomeLabel = "Home";
		private static string kindWorkLabel = "Work";
		private static string kindOtherLabel = "Other";
		private static string typeMobileLabel = "Mobile";
		private static string typeFaxLabel = "Fax";
		private static string rRuleEveryCountDays = "Every {count} day(s)";
		private static string rRuleEveryCountWeeks = "Every {count} week(s)";
		private static string rRuleTheDateOfEveryCountMonths = "The {date} of each {count} month";
		private static string rRuleFirst = "first";
		private static string rRuleLast = "last";
		private static string rRuleSecond = "second";
		private static string rRuleThird = "third";
		private static string rRuleFourth = "fourth";
		private static string rRuleMonthsEveryCountYear = "{months} every {count} year(s)";
		private static string rRuleNone = "None";
		private static string rRuleIndefinitely = "indefinitely.";
		private static string rRuleCountTime = "{count} times.";
		private static string rRuleUntilDate = "until {date}.";

		/// <summary>
		/// Describes where a ContactField lives in the document: a property name, the sub-field to
		/// read (-1 meaning all of them) and an optional formatter.
		/// </summary>
		public class VCardField
		{
			private string value;
			private int subField;
			private FieldFormatter formatingArrayType;
			public VCardField(string value) : this(value, 0, null)
			{
			}

			public VCardField(string value, FieldFormatter formatArrayFn) : this(value, 0, formatArrayFn)
			{
			}

			public VCardField (string value, int subField) : this(value, subField, null)
			{
			}

			/// <summary>
			/// useAllSubfields is stored as subField -1, the value UseAllSubFields tests.
			/// </summary>
			public VCardField(string value, bool useAllSubfields, FieldFormatter formatArrayFn) : this(value, useAllSubfields ? -1 : 0, formatArrayFn)
			{
			}

			public VCardField(string value, int subField, FieldFormatter formatArrayFn)
			{
				this.value = value;
				this.subField = subField;
				formatingArrayType = formatArrayFn;
			}

			public string FormatSubFields(string[] toFormat)
			{
				if (formatingArrayType != null)
					return formatingArrayType(toFormat);
				// Without a formatter only the first sub-field is shown, and an empty array shows
				// "".
				if (toFormat.Length > 0)
					return toFormat[0];
				return "";
			}

			public string FormatValue(string toFormat)
			{
				if (formatingArrayType != null)
					return formatingArrayType(new string[] {toFormat});
				return toFormat;
			}

			public bool UseAllSubFields
			{
				get
				{
					return subField == -1;
				}
			}

			public string Value
			{
				get
				{
					return value;
				}
			}

			public int SubField
			{
				get
				{
					return subField;
				}
			}

			public delegate string FieldFormatter(string[] toFormat);
		}
		public delegate string RecurrenceFormatter(string iRule);
		public delegate string TypeFormatter(int type);
	}
}
