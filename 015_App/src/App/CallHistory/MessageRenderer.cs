/*
 * Adapts a message, built from a MessageEnvelope or an IMmsMessage, to the field-by-field printing
 * model of FieldListRenderer. A MessageItem snapshot holds the values. GetValue maps each
 * ContactField to one of its properties, GetFieldText turns that value into text, and GetPictures
 * keeps only the enclosures that decode as images. During LayoutFields a fresh, empty MessageItem
 * is installed as MissingFieldsItem. Fields that don't fit are copied into it through SkipField
 * and StoreOverflowPictures, and if anything was copied it is kept, with a continued title, as the
 * item for the next page.
 */
using System;
using System.Drawing;
using App.Telephony;
using Connections;

namespace App.CallHistory
{
	// Renders a message for printing
	public class MessageRenderer : FieldListRenderer
	{
		// Create an accessor to the item to print (a message),

		protected MessageItem Msg
		{
			get
			{
				// Null when the rendered item isn't a MessageItem; the members below dereference
				// it without a check.
				return ItemToRender as MessageItem;
			}
		}

		/// <summary>
		/// Writes one field into the continuation item, and each setter used marks that item as
		/// set. Box has no case here, so a folder name is not carried over. The casts expect the
		/// shape GetValue returns: a boxed DateTime for Date and a byte[][] for Enclosures.
		/// </summary>
		private void SetValue(MessageItem dest, object o, ContactField type)
		{
			if (type == ContactField.ToFrom)
				dest.ResolvedName = o as string;
			if (type == ContactField.Date)
				dest.Date = (DateTime)o;
			if (type == ContactField.Text)
				dest.Text = o as string;
			if (type == ContactField.Enclosures)
				dest.Enclosures = o as byte[][];
		}

		/// <summary>
		/// Fields with no mapping yield null, which GetFieldText prints as empty and SkipField
		/// skips.
		/// </summary>
		private object GetValue(ContactField type)
		{
			if (type == ContactField.ToFrom)
				return Msg.ResolvedName;
			if (type == ContactField.Date)
				return Msg.Date;
			if (type == ContactField.Text)
				return Msg.Text;
			if (type == ContactField.Enclosures)
				return Msg.Enclosures;
			if (type == ContactField.Box)
				return Msg.FolderName;
			return null;
		}

		// Get a string from a type
		protected override string GetFieldText(ContactField type)
		{
			object o = GetValue(type);
			if (o == null)
					return "";
			// Only strings and DateTime values produce text; Enclosures, a byte[][], falls through
			// to the empty string because pictures are drawn through GetPictures.
			if (o.GetType() == typeof(string))
			{
				return o as string;
			}
			if (o.GetType() == typeof(DateTime))
			{
				// DateTime.MinValue marks a message with no date, so it prints blank rather than
				// as the minimum date.
				if ((DateTime)o == DateTime.MinValue)
					return "";
				return ((DateTime)o).ToString();
			}
			return "";
		}

		protected override void SetFieldText(ContactField type, string valueText)
		{
		}

		protected override string GetTitle()
		{
			// An explicit title wins, which lets a continuation item keep its continued title;
			// otherwise the name "Ann" gives "Ann " followed by the date text.
			if (Msg.Title.Length > 0)
				return Msg.Title;
			return GetFieldText(ContactField.ToFrom) + " " + GetFieldText(ContactField.Date);
		}
		protected override void StoreOverflowEntry(ContactField type, ValueEntry labVal)
		{
		}

		// Store the pictures to the item left over for the next page
		protected override void StoreOverflowPictures(ContactField type, byte[][] binaries)
		{
			if (MissingFieldsItem != null && MissingFieldsItem is MessageItem)
			{
				// SetValue acts only for Enclosures, so pictures passed here for any other field
				// are not kept.
				this.SetValue((this.MissingFieldsItem as MessageItem), binaries, type);
			}
		}

		// Store the value from a type to the item left over for the next page
		protected override void SkipField(ContactField type)
		{
			if (MissingFieldsItem != null && GetValue(type) != null && MissingFieldsItem is MessageItem)
			{
				this.SetValue((MissingFieldsItem as MessageItem), GetValue(type), type);
			}
		}

		protected override byte[][] GetPictures(ContactField type)
		{
			// keep only the enclosures that can be loaded as pictures
			System.Collections.Generic.List<byte[]> result = new System.Collections.Generic.List<byte[]>();
			if (type == ContactField.Enclosures)
			{
				foreach (byte[] b in GetValue(type) as byte[][])
				{
					try
					{
						// Constructing a Bitmap is the image test: data that throws is left out,
						// so three attachments of which one is a picture yield a one-element
						// array.
						System.Drawing.Bitmap imagetest = new System.Drawing.Bitmap(new System.IO.MemoryStream(b));
						result.Add(b);
						imagetest.Dispose();
					}
					catch
					{
					}
				}
			}
			// Any field other than Enclosures gets an empty array.
			return result.ToArray();
		}

		protected override int LayoutFields(Graphics graphics, Rectangle drawZone, int labelWidth, Font textFont, bool onlyMeasure)
		{
			MessageItem rci = new MessageItem();
			// The empty item must be in place before the base layout runs, because SkipField and
			// StoreOverflowPictures fill it while the layout decides what doesn't fit.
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
				// GetTitle returns the item's own title when it has one, so on a third page the
				// title already contains ContinuedLabel and this check stops a second copy.
				if (rci.Title.LastIndexOf(ContinuedLabel) == -1)
					rci.Title += ContinuedLabel;
			}
			return neededHeight;
		}

		public class MessageItem
		{
			public MessageItem(MessageEnvelope message, string folderName, string title, string resolvedName)
			{
				text = message.Msg.GetBody();
				// MinValue is kept unconverted so GetFieldText still recognises it as "no date".
				if (message.Msg.GetDate() == DateTime.MinValue)
					date = DateTime.MinValue;
				else
					date = message.Msg.GetDate().ToLocalTime();
				this.folderName = folderName;
				this.title = title ?? "";
				this.resolvedName = resolvedName;
				// An empty or null sender falls back to the recipients text, and ResolvedName in
				// turn falls back to this value.
				sender = !string.IsNullOrEmpty(message.Msg.GetSender()) ? message.Msg.GetSender() : message.RecipientsText;
				isSet = false;
				// Attachments are loaded in the order GetAttachmentNames returns them.
				foreach (string s in message.Msg.GetAttachmentNames())
					enclosures.Add(message.Msg.GetAttachment(s));
			}

			public MessageItem(IMmsMessage message, string folderName, string title, string resolvedName)
			{
				// This constructor uses the subject as the text and loads no enclosures, so
				// GetPictures finds none for such a message.
				text = message.Subject;
				if (message.Date == DateTime.MinValue)
					date = DateTime.MinValue;
				else
					date = message.Date.ToLocalTime();
				this.folderName = folderName;
				this.title = title ?? "";
				this.resolvedName = resolvedName;
				sender = !string.IsNullOrEmpty(message.Sender) ? message.Sender : message.Recipients;
				isSet = false;
			}

			private string folderName;
			private DateTime date;
			private string resolvedName = "";
			private string title = "";
			private string text = "";
			private string sender = "";       // The sender, or else the recipients
			private System.Collections.Generic.List<byte[]> enclosures = new System.Collections.Generic.List<byte[]>();
			/// <summary>
			/// Raised by every setter except FolderName; the constructors write fields directly, so
			/// only an item filled through setters reports IsSet.
			/// </summary>
			private bool isSet;
			public MessageItem()
			{
			}

			public bool IsSet
			{
				get
				{
					return isSet;
				}
			}

			public byte[][] Enclosures
			{
				get
				{
					// A new outer array is built on each call, but the inner byte arrays are
					// shared.
					return enclosures.ToArray();
				}

				set
				{
					enclosures.Clear();
					foreach (byte[] source in value)
						enclosures.Add(source);
					isSet = true;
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

			public string Text
			{
				get
				{
					return text;
				}

				set
				{
					text = value;
					isSet = true;
				}
			}

			public string FolderName
			{
				get
				{
					return folderName;
				}

				set
				{
					folderName = value;
					folderName = value;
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

			public string ResolvedName
			{
				get
				{
					// An empty resolved name falls back to the sender or recipients, so GetTitle
					// still has a name to show.
					if (resolvedName.Length > 0)
						return resolvedName;
					return sender;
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
