/*
 * Adapts a call record to the field-by-field printing model of FieldListRenderer. A CallItem
 * snapshot holds the call's values. GetValue maps each ContactField to one of them and composes
 * the to/from text from the number and resolved name. GetFieldText turns each value into text,
 * blanks MinValue dates and durations, and converts the status into configurable labels. During
 * LayoutFields an empty CallItem becomes MissingFieldsItem, SkipField copies into it the fields
 * that don't fit, and if any were copied it is kept with a continued title for the next page.
 */
using System;
using System.Drawing;
using App.Telephony;
using App.CallLog;

namespace Connections
{
	// Renders a call for printing
	public class CallRenderer : FieldListRenderer
	{
		// Create an accessor to the item to print (a Call),
		protected CallItem Call
		{
			get
			{
				// Null when the rendered item isn't a CallItem; the members below use it without a
				// check.
				return ItemToRender as CallItem;
			}
		}

		private object GetValue(ContactField type)
		{
			if (type == ContactField.Duration)
				return Call.Duration;
			// resolved display name can be a mix of the name cached in the call with the
			// call number
			if (type == ContactField.ToFrom)
			{
				// actually call may have a cached name, which is more specific than its number
				string toFrom;
				// ResolvedName falls back to the number when no name was given, so equality means
				// there is nothing to add. Number "123" with name "Ann" gives 123 "Ann", and with
				// no name it gives 123.
				if (Call.ResolvedName == Call.CallNumber)
				{
					toFrom = string.Format("{0}", Call.ResolvedName);
				}
				else
				{
					toFrom = string.Format("{0} \"{1}\"", Call.CallNumber, Call.ResolvedName);
				}
				return toFrom;
			}
			if (type == ContactField.Status)
				return Call.Status;
			if (type == ContactField.Date)
				return Call.Date;
			if (type == ContactField.DateStart)
				return Call.StartDate;
			if (type == ContactField.DateEnd)
				return Call.EndDate;

			// Phone number
			if (type == ContactField.PhoneNumbers)
				return Call.CallNumber;
			return null;
		}

		private void SetValue(CallItem dest, object o, ContactField type)
		{
			// Each cast expects the boxed type GetValue returns for the same field; unboxing any
			// other type throws.
			if (type == ContactField.Duration)
					dest.Duration = (TimeSpan)o;
			if (type == ContactField.ToFrom)
				dest.ResolvedName = o as string;
			if (type == ContactField.Status)
				dest.Status = (CallRecord.CallStatus)o;
			if (type == ContactField.Date)
				dest.Date = (DateTime)o;
			if (type == ContactField.DateStart)
				dest.StartDate = (DateTime)o;
			if (type == ContactField.DateEnd)
				dest.EndDate= (DateTime)o;
			if (type == ContactField.PhoneNumbers)
				dest.CallNumber = (string)o;
		}

		// Get a string from a type
		protected override string GetFieldText(ContactField type)
		{
			object o = GetValue(type);
			if (o == null)
					return "";
			if (o.GetType() == typeof(string))
			{
				return o as string;
			}
			if (o.GetType() == typeof(DateTime))
			{
				if ((DateTime)o == DateTime.MinValue)
					return "";
				return ((DateTime)o).ToString();
			}
			if (o.GetType() == typeof(TimeSpan))
			{
				TimeSpan duration = (TimeSpan)o;
				// MinValue is the CallItem default for a missing duration, so it prints blank.
				if (duration == TimeSpan.MinValue)
					return "";
				// ignore milliseconds
				duration = new TimeSpan(duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
				// Milliseconds are dropped first, so 1 h 2 min 3.456 s prints "01:02:03", and a
				// duration over a day gets a day prefix such as "1.01:02:03".
				return duration.ToString();
			}
			if (o.GetType() == typeof(CallRecord.CallStatus))
			{
				string result = "";
				CallRecord.CallStatus status = (CallRecord.CallStatus)o;
				// Each incoming status prints as outcome plus direction, so IncomingMissed gives
				// "Missed (Incoming)". OutgoingTerminated reuses RepliedLabel and gives "Succeeded
				// (Outgoing)", and a status with no case here prints empty.
				if (status == CallRecord.CallStatus.IncomingMissed)
				{
					result = MissedLabel + " (" + IncomingLabel + ")";
				}
				if (status == CallRecord.CallStatus.IncomingRejected)
				{
					result = RejectedLabel + " (" + IncomingLabel + ")";
				}
				if (status == CallRecord.CallStatus.IncomingReplied)
				{
					result = RepliedLabel + " (" + IncomingLabel + ")";
				}
				if (status == CallRecord.CallStatus.IncomingTransfered)
				{
					result = TransferredLabel + " (" + IncomingLabel + ")";
				}
				if (status == CallRecord.CallStatus.OutgoingAborted)
				{
					result = AbortedLabel + " (" + OutgoingLabel + ")";
				}
				if (status == CallRecord.CallStatus.OutgoingTerminated)
				{
					result = RepliedLabel + " (" + OutgoingLabel + ")";
				}
				if (status == CallRecord.CallStatus.Transfered)
				{
					result = TransferredLabel;
				}
				return result;
			}
			return "";
		}

		protected override void SetFieldText(ContactField type, string valueText)
		{
		}

		protected override string GetTitle()
		{
			if (Call.Title.Length > 0)
				return Call.Title;
			// Without an explicit title, the number and the date text are joined with a space.
			return GetFieldText(ContactField.PhoneNumbers) + " " + GetFieldText(ContactField.Date);
		}

		protected override void StoreOverflowEntry(ContactField type, ValueEntry labVal)
		{
		}

		protected override void StoreOverflowPictures(ContactField type, byte[][] binaries)
		{
		}

		// Store the value from a type to the item left over for the next page
		protected override void SkipField(ContactField type)
		{
			// Value-type fields come back boxed and are never null, so this test only drops fields
			// GetValue doesn't map.
			if (MissingFieldsItem != null && GetValue(type) != null && MissingFieldsItem is CallItem)
			{
				SetValue(MissingFieldsItem as CallItem, GetValue(type), type);
			}
		}

		protected override int LayoutFields(Graphics graphics, Rectangle drawZone, int labelWidth, Font textFont, bool onlyMeasure)
		{
			CallItem rci = new CallItem();
			// Installed before the base layout, which calls SkipField for each field that doesn't
			// fit and so fills this item.
			MissingFieldsItem = rci;
			// The caller's labelWidth is not forwarded; -1 is passed in its place.
			int neededHeight = base.LayoutFields(graphics, drawZone, -1, textFont, onlyMeasure);

			// nothing was left over: there is nothing to continue
			if (rci != null && !rci.IsSet)
				MissingFieldsItem = null;
			else if (rci != null)
			{
				// render a continued title when this isn't the first page
				rci.Title = GetTitle();
				// On later pages the continued item's own title already contains ContinuedLabel,
				// because GetTitle returns it first, and this check stops a second copy.
				if (rci.Title.LastIndexOf(ContinuedLabel) == -1)
					rci.Title += ContinuedLabel;
			}
			return neededHeight;
		}

		public static string RepliedLabel
		{
			get
			{
				return repliedLabel;
			}
			set
			{
				repliedLabel = value;
			}
		}

		public static string RejectedLabel
		{
			get
			{
				return rejectedLabel;
			}
			set
			{
				rejectedLabel = value;
			}
		}

		public static string MissedLabel
		{
			get
			{
				return missedLabel;
			}
			set
			{
				missedLabel = value;
			}
		}

		public static string TransferredLabel
		{
			get
			{
				return transferredLabel;
			}
			set
			{
				transferredLabel = value;
			}
		}

		public static string AbortedLabel
		{
			get
			{
				return abortedLabel;
			}
			set
			{
				abortedLabel = value;
			}
		}

		public static string IncomingLabel
		{
			get
			{
				return incomingLabel;
			}
			set
			{
				incomingLabel = value;
			}
		}

		public static string OutgoingLabel
		{
			get
			{
				return outgoingLabel;
			}
			set
			{
				outgoingLabel = value;
			}
		}

		/// <summary>
		/// Default English status labels, which the static setters replace for every call renderer.
		/// </summary>
		private static string repliedLabel = "Succeeded";
		private static string rejectedLabel = "Rejected";
		private static string missedLabel = "Missed";
		private static string transferredLabel = "Transferred";
		private static string abortedLabel = "Aborted";
		private static string incomingLabel = "Incoming";
		private static string outgoingLabel = "Outgoing";

		public class CallItem
		{
			public CallItem(CallRecord call, string resolvedName)
			{
				// Fields are written directly, so isSet stays false. Only setters raise it, which
				// is how LayoutFields tells an untouched continuation item from a filled one.
				status = call.CallState;
				duration = call.Duration;
				date = call.DateOfCall;
				startDate = call.DateOfCallStart;
				endDate = call.DateOfCallEnd;
				this.resolvedName = resolvedName;
				callNumber = call.Number;
			}

			public CallItem()
			{
			}

			private bool isSet;
			private CallRecord.CallStatus status;
			/// <summary>
			/// MinValue defaults make fields that were never filled print blank in GetFieldText.
			/// </summary>
			private TimeSpan duration = TimeSpan.MinValue;
			private DateTime date = DateTime.MinValue;
			private DateTime startDate = DateTime.MinValue;
			private DateTime endDate = DateTime.MinValue;
			private string resolvedName = "";
			private string callNumber = "";
			private string title = "";

			public bool IsSet
			{
				get
				{
					return isSet;
				}
			}

			public string Title
			{
				get
				{
					return title;
				}

				set
				{
					title = value;
					isSet = true;
				}
			}

			public CallRecord.CallStatus Status
			{
				get
				{
					return status;
				}

				set
				{
					status = value;
					isSet = true;
				}
			}

			public TimeSpan Duration
			{
				get
				{
					return duration;
				}
				set
				{
					duration = value;
					isSet = true;
				}
			}
			public string CallNumber
			{
				get
				{
					return  callNumber;
				}
				set
				{
					 callNumber = value;
					 isSet = true;
				}
			}

			public DateTime Date
			{
				get
				{
					return date;
				}

				set
				{
					date = value;
					isSet = true;
				}
			}

			public DateTime StartDate
			{
				get
				{
					return startDate;
				}

				set
				{
					startDate = value;
					isSet = true;
				}
			}

			public DateTime EndDate
			{
				get
				{
					return endDate;
				}

				set
				{
					endDate = value;
					isSet = true;
				}
			}

			public string ResolvedName
			{
				get
				{
					if (resolvedName.Length > 0)
						return resolvedName;
					// With no resolved name the number is returned, which the ToFrom case in
					// GetValue compares against.
					return callNumber;
				}

				set
				{
					resolvedName = value;
					isSet = true;
				}
			}
		}
	}
}
