/*
 * Lays out the fields of one item in several forms: a plain-text listing, matching header and
 * value arrays for column export, a labelled form drawn with GDI+, and a single table row.
 * Subclasses supply the data through the abstract and virtual hooks (field text, group entries,
 * pictures, title). The registered SingleField and GroupField descriptions, keyed by ContactField,
 * decide what appears, under which label and at what width. Every output walks the single fields
 * first and then the groups, each in dictionary enumeration order. In the form layout one routine
 * both measures and draws depending on a flag, and whatever does not fit is handed back through
 * SetFieldText, SkipField, StoreOverflowEntry and StoreOverflowPictures, in measuring passes as
 * well as drawing ones.
 */
using System;
using System.Drawing;
using E=System.Collections.Generic;

namespace App.Telephony {
	using J=System.Text;
	public abstract class FieldListRenderer {
		/// <summary>
		/// Keys for both field dictionaries; each value can be registered at most once as a single
		/// field and once as a group, since Dictionary.Add rejects a repeated key.
		/// </summary>
		public enum ContactField {
			FullName,
			LastName,
			FirstName,
			Company,
			JobTitle,
			Birthday,
			Note,
			PhoneNumbers,
			PostalAddresses,
			EMailAddresses,
			WebAddresses,
			InstantMessengersAddresses,
			Categories,
			Class,
			Description,
			Location,
			Summary,
			RecurrenceRule,
			DateCreated,
			DateCompleted,
			DateDue,
			DateStart,
			DateEnd,
			Priority,
			Alarm,
			ToFrom,
			Date,
			Text,
			Enclosures,
			Status,
			Duration,
			Box,
		}
		/// <summary>
		/// String groups are read through GetValueEntries and Picture groups through GetPictures;
		/// BuildPlainText, GetValues and GetHeaders include only String groups.
		/// </summary>
		public enum FieldValueKind {
			String,
			Picture,
		}
		/// <summary>
		/// Each single field yields one text through GetFieldText.
		/// </summary>
		private E.IDictionary<ContactField, SingleField> singleFields = new E.Dictionary<ContactField, SingleField>();
		private E.IDictionary<ContactField, GroupField> groupFields = new E.Dictionary<ContactField, GroupField>();
		/// <summary>
		/// Static, so one value is shared by every renderer instance.
		/// </summary>
		private static string continuedLabel = " (...)";
		private object itemToRender;
		private object missingFieldsItem;
		public static string ContinuedLabel {
			get { return continuedLabel; }
			set { continuedLabel = value; }
		}
		public object MissingFieldsItem {
			get { return missingFieldsItem; }
			set { missingFieldsItem = value; }
		}
		public object ItemToRender {
			get { return itemToRender; }
			set { itemToRender = value; }
		}
		/// <summary>
		/// True only for a ToFrom entry among the single fields; a ToFrom group does not count.
		/// </summary>
		public bool HasToFromField { get { return singleFields != null && singleFields.ContainsKey(ContactField.ToFrom); } }
		protected abstract string GetTitle();
		/// <summary>
		/// Immutable label and value of one group entry; RawType and RawValue ride along unchanged,
		/// and LayoutFields copies them into the remainder entry it passes to StoreOverflowEntry.
		/// The constructor takes the raw type before the raw value.
		/// </summary>
		public class ValueEntry {
			private string entryLabel, entryValue;
			private object entryRawValue, entryRawType;
			public ValueEntry(string label, string value, object rawType, object rawValue) {
				entryLabel = label;
				entryValue = value;
				entryRawValue = rawValue;
				entryRawType = rawType;
			}
			public object RawValue { get { return entryRawValue; } }
			public object RawType { get { return entryRawType; } }
			public string Value { get { return entryValue; } }
			public string Label { get { return entryLabel; } }
		}
		/// <summary>
		/// An empty result hides the field in BuildPlainText and LayoutFields but still yields an
		/// empty column in GetValues.
		/// </summary>
		protected abstract string GetFieldText(ContactField type);
		/// <summary>
		/// LayoutFields passes the part of a field's text that was not drawn, that is the original
		/// text minus the characters that fit.
		/// </summary>
		protected abstract void SetFieldText(ContactField type, string valueText);
		/// <summary>
		/// Called by LayoutFields for each single field that did not fit completely, and for every
		/// later single field once one has failed.
		/// </summary>
		protected abstract void SkipField(ContactField type);
		public class SingleField {
			private ContactField fieldType;
			private string fieldLabel;
			private float fieldWidthRatio;
			public float WidthRatio { get { return fieldWidthRatio; } }
			/// <summary>
			/// A ratio of -1 means no fixed width: DrawRow shares the leftover width among such
			/// fields.
			/// </summary>
			public SingleField(ContactField type, string label) : this(type, label, -1) {}
			public SingleField(ContactField type, string label, float widthRatio) {
				fieldType = type;
				// Only colons at the very end are trimmed before whitespace: "Name:" and "Name :"
				// both become "Name", while "Name: " keeps its colon as "Name:". The label must
				// not be null.
				fieldLabel = label.TrimEnd(':').Trim();
				fieldWidthRatio = widthRatio;
			}
			public ContactField Type { get { return fieldType; } }
			public string Label { get { return fieldLabel; } }
		}
		public class GroupField {
			private ContactField fieldType;
			private string groupLabelText;
			private string defaultLabelText;
			private float widthRatioValue;
			private FieldValueKind valueKind;
			/// <summary>
			/// -1 makes GetValues and GetHeaders emit one column per entry; any other value fixes
			/// the column count, padding with empty cells or dropping extra entries.
			/// </summary>
			private int csvCount;
			public int CsvFixedCount { get { return csvCount; } }
			public float WidthRatio { get { return widthRatioValue; } }
			public FieldValueKind ValueType { get { return valueKind; } }
			public ContactField Type { get { return fieldType; } }
			public string GroupLabel { get { return groupLabelText; } }
			public string DefaultLabel { get { return defaultLabelText; } }
			public GroupField(ContactField type, string groupLabel, string defaultLabel) : this(type, FieldValueKind.String, groupLabel, defaultLabel, -1, -1) {}
			public GroupField(ContactField type, string groupLabel, string defaultLabel, int fixedCount) : this(type, FieldValueKind.String, groupLabel, defaultLabel, -1, fixedCount) {}
			public GroupField(ContactField type, FieldValueKind valueType, string groupLabel, string defaultLabel) : this(type, valueType, groupLabel, defaultLabel, -1, -1) { }
			public GroupField(ContactField type, string groupLabel, string defaultLabel, float widthRatio) : this(type, FieldValueKind.String, groupLabel, defaultLabel, widthRatio, -1) { }
			public GroupField(ContactField type, string groupLabel, string defaultLabel, float widthRatio, int csvFixedCount) : this(type, FieldValueKind.String, groupLabel, defaultLabel, widthRatio, csvFixedCount) { }
			/// <summary>
			/// Labels are normalized the same way as SingleField labels; -1 for widthRatio or
			/// csvFixedCount means unset.
			/// </summary>
			public GroupField(ContactField type, FieldValueKind valueType, string groupLabel, string defaultLabel, float widthRatio, int csvFixedCount) {
				fieldType = type;
				groupLabelText = groupLabel.TrimEnd(':').Trim();
				defaultLabelText = defaultLabel.TrimEnd(':').Trim();
				widthRatioValue = widthRatio;
				valueKind = valueType;
				csvCount = csvFixedCount;
			}
		}
		/// <summary>
		/// Throws if a single field of the same type is already registered.
		/// </summary>
		public void AddField(SingleField field) {
			singleFields.Add(field.Type, field);
		}
		public void AddGroupField(GroupField fields) {
			groupFields.Add(fields.Type, fields);
		}
		/// <summary>
		/// Replaces only an existing single field and ignores null or empty labels; the width ratio
		/// is kept and the new label is normalized by the SingleField constructor.
		/// </summary>
		public void RenameField(ContactField field, string label) {
			if(singleFields.ContainsKey(field) && !string.IsNullOrEmpty(label)) {
				singleFields[field] = new SingleField(field, label, singleFields[field].WidthRatio);
			}
		}
		/// <summary>
		/// Writes one "Label: text" line per non-empty single field, then, for each String group
		/// with a non-empty entry, a blank line, the group label and one indented line per
		/// non-empty entry. Line breaks inside values become spaces, so each value stays on one
		/// line.
		/// </summary>
		public string BuildPlainText() {
			J.StringBuilder builder = new J.StringBuilder();
			foreach(SingleField field in singleFields.Values) {
				if(GetFieldText(field.Type).Length > 0) {
					builder.AppendLine(field.Label + ": " + GetFieldText(field.Type).Replace("\r\n", " ").Replace("\n", " "));
				}
			}
			foreach(GroupField group in groupFields.Values) {
				if(group.ValueType == FieldValueKind.String) {
					ValueEntry[] entries = GetValueEntries(group.Type);
					// A group counts as empty when it has no entries or every entry's value is
					// empty; empty groups print no heading.
					bool isEmpty = (entries.Length == 0);
					foreach(ValueEntry entry in entries) {
						if(entry.Value.Length > 0) {
							isEmpty = false;
							break;
						}
					}
					if(!isEmpty) {
						builder.AppendLine();
						builder.AppendLine(group.GroupLabel);
						foreach(ValueEntry entry in entries) {
							if(entry.Value.Length > 0) {
								// An entry without its own label falls back to the group's
								// DefaultLabel, so an unlabelled entry prints as "  Phone: x" when
								// DefaultLabel is "Phone".
								builder.Append("  " + (entry.Label.Length > 0 ? entry.Label : group.DefaultLabel) + ": " + entry.Value.Replace("\r\n", " ").Replace("\n", " "));
								builder.AppendLine();
							}
						}
					}
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// Returns one cell per header from GetHeaders, in the same order: every single field,
		/// empty or not, then the String groups. Both methods call GetValueEntries separately, so
		/// in variable-count groups the counts match only if the entries are the same on both
		/// calls.
		/// </summary>
		public virtual string[] GetValues() {
			E.List<string> values = new E.List<string>();
			foreach(SingleField field in singleFields.Values) values.Add(GetFieldText(field.Type).Replace("\r\n", " ").Replace("\n", " "));
			foreach(GroupField group in groupFields.Values) {
        if(group.ValueType == FieldValueKind.String) {
          ValueEntry[] entries = GetValueEntries(group.Type);
          // Variable mode: one cell per entry holding the plain value, empty values included.
          if(group.CsvFixedCount == -1) {
            foreach(ValueEntry entry in entries) values.Add(entry.Value.Replace("\r\n", " ").Replace("\n", " "));
          } else {
            // Fixed mode: exactly CsvFixedCount cells. With 3 slots and entries ("Home", "a") and
            // ("", "b") this yields "Home: a", "b" and "".
            for(int index = 0;index < group.CsvFixedCount;index++) {
              if(index < entries.Length) {
                if(entries[index].Value.Length > 0) {
                  values.Add((entries[index].Label.Length > 0 ? entries[index].Label + ": " : "") + entries[index].Value.Replace("\r\n", " ").Replace("\n", " "));
                } else {
                  values.Add("");
                }
              } else {
                values.Add("");
              }
            }
          }
        }
      }
			return values.ToArray();
		}
		public virtual string[] GetHeaders() {
			E.List<string> headers = new E.List<string>();
			foreach(SingleField field in singleFields.Values) headers.Add(field.Label);
			foreach(GroupField group in groupFields.Values) {
				if(group.ValueType == FieldValueKind.String) {
			    if(group.CsvFixedCount == -1) {
			      ValueEntry[] entries = GetValueEntries(group.Type);
			      // The header carries the entry label in brackets: DefaultLabel "Phone" with
			      // entry label "Work" gives "Phone (Work)".
			      foreach(ValueEntry entry in entries) headers.Add(group.DefaultLabel + (entry.Label.Length > 0 ? " (" + entry.Label + ")" : ""));
			    } else {
            // Numbering starts at the second column: with 3 slots the headers are "Phone", "Phone
            // 2" and "Phone 3".
            for(int index = 0;index < group.CsvFixedCount;index++) headers.Add(group.DefaultLabel + (index > 0 ? string.Format(" {0}", index + 1) : ""));
			    }
				}
			}
			return headers.ToArray();
		}
		/// <summary>
		/// The default yields no entries, so the groups of a subclass that does not override this
		/// stay empty in every output.
		/// </summary>
		protected virtual ValueEntry[] GetValueEntries(ContactField type) { return new ValueEntry[0]; }
		/// <summary>
		/// Receives an entry, or the undrawn remainder of one, that LayoutFields could not place.
		/// </summary>
		protected abstract void StoreOverflowEntry(ContactField type, ValueEntry labVal);
		protected virtual byte[][] GetPictures(ContactField type) { return new byte[0][]; }
		/// <summary>
		/// Receives the pictures from the first one not placed onwards.
		/// </summary>
		protected abstract void StoreOverflowPictures(ContactField type, byte[][] binaries);
		/// <summary>
		/// Height of the title wrapped to availableWidth, rounded, plus one pixel.
		/// </summary>
		public virtual int MeasureTitleHeight(Graphics graphics, Point startPosition, int availableWidth, Font titleFont) {
			int charCount, lineCount;
			return Convert.ToInt32(graphics.MeasureString(GetTitle(), titleFont, new Size(availableWidth, int.MaxValue), StringFormat.GenericTypographic, out charCount, out lineCount).Height) + 1;
		}
		/// <summary>
		/// Draws the title only if it fits the zone's height, then moves the zone's top down by
		/// that height; when it does not fit, nothing is drawn and the zone is unchanged.
		/// </summary>
		public virtual void DrawTitle(Graphics graphics, ref Rectangle drawZone, Font titleFont) {
			int h = MeasureTitleHeight(graphics, new Point(drawZone.Left, drawZone.Top), drawZone.Width, titleFont);
			if(h > drawZone.Height) return;
			graphics.DrawString(GetTitle(), titleFont, Brushes.Black, drawZone, StringFormat.GenericTypographic);
			drawZone = new Rectangle(drawZone.Left, drawZone.Top + h, drawZone.Width, drawZone.Height - h);
		}
		/// <summary>
		/// A label width of -1 gives the label column a third of the indented width.
		/// </summary>
		public virtual void DrawFields(Graphics graphics, Rectangle drawZone, Font textFont) {
			LayoutFields(graphics, drawZone, -1, textFont, false);
		}
		/// <summary>
		/// Measures with unlimited height and returns the height the form would take.
		/// </summary>
		public virtual int MeasureFields(Graphics graphics, Point startPosition, int availableWidth, Font textFont) {
			return LayoutFields(graphics, new Rectangle(startPosition.X, startPosition.Y, availableWidth, int.MaxValue), -1, textFont, true);
		}
		public virtual int MeasureValueRow(Graphics graphics, Point startPosition, int availableWidth, Font textFont) {
			return MeasureRow(false, graphics, startPosition, availableWidth, textFont);
		}
		/// <summary>
		/// DrawRow measures the row first, so every cell gets the tallest cell's height, and then
		/// moves drawZone below the row.
		/// </summary>
		public virtual void DrawValueRow(Graphics graphics, ref Rectangle drawZone, Font textFont) {
			DrawRow(false, graphics, ref drawZone, textFont, false);
		}
		public virtual int MeasureLabelRow(Graphics graphics, Point startPosition, int availableWidth, Font textFont) {
			return MeasureRow(true, graphics, startPosition, availableWidth, textFont);
		}
		public virtual void DrawLabelRow(Graphics graphics, ref Rectangle drawZone, Font textFont) {
			DrawRow(true, graphics, ref drawZone, textFont, false);
		}
		/// <summary>
		/// Lays out the single fields, then the groups, down the zone, drawing only when
		/// onlyMeasure is false, and returns the height used. Once any field fails to fit,
		/// hasSeparateZones stays true and every later field or group is sent to the overflow hooks
		/// without being laid out.
		/// </summary>
		protected virtual int LayoutFields(Graphics graphics, Rectangle textZone, int labelWidth, Font textFont, bool onlyMeasure) {
			int labelVertOffset = 3, horzOffset = 10;
			// Indents by 10 pixels and splits the rest: a 310-wide zone gives 300 pixels, 100 for
			// labels and 200 for values when labelWidth is -1.
			Rectangle drawZone = new Rectangle(textZone.Left + horzOffset, textZone.Top, textZone.Width - horzOffset, textZone.Height);
			Rectangle labelZone = new Rectangle(drawZone.Left, drawZone.Top, labelWidth > -1 ? labelWidth : drawZone.Width / 3, drawZone.Height);
			Rectangle valueZone = new Rectangle(drawZone.Left + labelZone.Width, drawZone.Top, drawZone.Width - labelZone.Width, drawZone.Height);
			bool hasSeparateZones = false;
			foreach(SingleField field in singleFields.Values) {
				if(GetFieldText(field.Type).Length > 0) {
					string label = field.Label + ": ", value = GetFieldText(field.Type);
					if(hasSeparateZones || !LayoutLabelValue(ref label, ref value, graphics, ref labelZone, ref valueZone, labelVertOffset, textFont, onlyMeasure)) {
						hasSeparateZones = true;
						// If only a prefix of the value was laid out, the rest is written back:
						// "Hello world" with "Hello " drawn leaves "world". If the value came back
						// unshortened, the field text is left as it was.
						if(string.Compare(value, GetFieldText(field.Type)) != 0) {
							string newValue = GetFieldText(field.Type).Remove(0, value.Length);
							SetFieldText(field.Type, newValue);
						}
						SkipField(field.Type);
					}
				}
			}
			foreach(GroupField fields in groupFields.Values) {
				if(fields.ValueType == FieldValueKind.String) {
					ValueEntry[] values = GetValueEntries(fields.Type);
					// Same empty rule as in BuildPlainText: no entries, or only empty values,
					// skips the group and its title.
					bool isEmpty = (values.Length == 0);
					foreach(ValueEntry labelVal in values) {
						if(labelVal.Value.Length > 0) {
							isEmpty = false;
							break;
						}
					}
					if(!isEmpty) {
						// Saved so the title can later be drawn at the group's start, or its
						// reserved space given back if no entry appears.
						Rectangle savedLabelZone = labelZone;
						Rectangle savedValueZone = valueZone;
						// Only reserves the title's height; the title is drawn afterwards, once it
						// is known that some entry was placed.
						if(!hasSeparateZones) LayoutGroupTitle(fields.GroupLabel, graphics, ref labelZone, ref valueZone, textFont, true);
						bool anyFieldDone = false;
						foreach(ValueEntry labelVal in values) {
							if(labelVal.Value.Length > 0) {
								string label = (labelVal.Label.Length > 0 ? labelVal.Label : fields.DefaultLabel) + ": ", value = labelVal.Value;
								// Detects a failed entry that still drew a part, since
								// LayoutLabelValue moves the zones only when it lays something
								// out.
								int entryTop = labelZone.Top;
								if(hasSeparateZones || !LayoutLabelValue(ref label, ref value, graphics, ref labelZone, ref valueZone, labelVertOffset, textFont, onlyMeasure)) {
                  hasSeparateZones = true;
									if(labelZone.Top != entryTop) anyFieldDone = true;
									ValueEntry labelValue = labelVal;
									if(string.Compare(value, labelVal.Value) != 0) {
										string newValue = labelVal.Value.Remove(0, value.Length);
										labelValue = new ValueEntry(labelVal.Label, newValue, labelVal.RawType, labelVal.RawValue);
									}
									this.StoreOverflowEntry(fields.Type, labelValue);
								} else anyFieldDone = true;
							}
						}
						// Lays out the title in the saved zones at the group's start; if no entry
						// was placed, restoring the zones releases the reserved title height.
						if(anyFieldDone) LayoutGroupTitle(fields.GroupLabel, graphics, ref savedLabelZone, ref savedValueZone, textFont, onlyMeasure);
						else {
							labelZone = savedLabelZone;
							valueZone = savedValueZone;
						}
					}
				} else if(fields.ValueType == FieldValueKind.Picture) {
					byte[][] pictures = GetPictures(fields.Type);
					// A picture group is empty when it has no pictures or every picture has zero
					// bytes.
					bool isEmpty = (pictures.Length == 0);
					foreach(byte[] binary in pictures) {
						if(binary.Length != 0) {
							isEmpty = false;
							break;
						}
					}
					if(!isEmpty) {
						Rectangle savedLabelZone = labelZone;
						Rectangle savedValueZone = valueZone;
						if(!hasSeparateZones) LayoutGroupTitle(fields.GroupLabel, graphics, ref labelZone, ref valueZone, textFont, true);
						int picturesDrawn = 0;
						// When earlier content already overflowed, picturesDrawn stays 0 and all
						// pictures go to StoreOverflowPictures.
						if(hasSeparateZones || !LayoutPictures(pictures, graphics, ref labelZone, ref valueZone, labelVertOffset, out picturesDrawn, onlyMeasure)) {
							hasSeparateZones = true;
							E.List<byte[]> picturesLeft = new E.List<byte[]>();
							// Keeps the pictures from index picturesDrawn onwards: with five
							// pictures and three placed, the last two are stored.
							int picIdx = 0;
							foreach(byte[] pictData in pictures) {
								if(picIdx >= picturesDrawn) {
									picturesLeft.Add(pictData);
								}
								picIdx ++;
							}
							this.StoreOverflowPictures(fields.Type, picturesLeft.ToArray());
						}
						if(picturesDrawn != 0) {
							LayoutGroupTitle(fields.GroupLabel, graphics, ref savedLabelZone, ref savedValueZone, textFont, onlyMeasure);
						} else {
							labelZone = savedLabelZone;
							valueZone = savedValueZone;
						}
					}
				}
			}
			// Height consumed, since labelZone's top has been moved past everything laid out.
			return labelZone.Top - textZone.Top;
		}
		/// <summary>
		/// Places pictures three per row. Returns false as soon as a whole row would not fit,
		/// leaving the zones unmoved.
		/// </summary>
		protected virtual bool LayoutPictures(byte[][] pictures, Graphics graphics, ref Rectangle labelZone, ref Rectangle valueZone, int horzOffset, out int picturesDrawn, bool onlyMeasure) {
			int columns = 3;
			picturesDrawn = 0;
			int xMargin = 5;
			// Both columns minus the offset and two 5-pixel gaps: zones 100 and 200 wide with
			// offset 3 give 287, so each cell is 95 pixels wide.
			int cellsWidth = labelZone.Width + valueZone.Width - horzOffset - (columns - 1) * xMargin;
			if(cellsWidth < 0) {
				return false;
			}
			int maxWidth = cellsWidth / columns;
			// Three pictures give 2 rows, the second holding none: it has height 0 and only moves
			// the cursor down by the 5-pixel margin.
			int rowCount = pictures.Length / columns + 1;
			Rectangle drawZone = new Rectangle(labelZone.Left + horzOffset, labelZone.Top, labelZone.Width + valueZone.Width - horzOffset, labelZone.Height);
			int totalHeightDrawn = 0;
			// Each row decodes its pictures twice, first to find the row height and then to lay
			// them out.
			for(int row = 0;row < rowCount;row ++) {
				int thisRowHeight = 0;
				for(int cell = 0;cell < columns;cell ++) {
					if(row * columns + cell < pictures.Length) {
						Bitmap pict = new Bitmap(new System.IO.MemoryStream(pictures[row * columns + cell]));
						// The row is as tall as its tallest picture. A picture wider than the cell
						// is sized by PictureScaler.ScaledHeight, otherwise its own height is used.
						int pictHeight = pict.Size.Width > maxWidth ? global::App.CallLog.PictureScaler.ScaledHeight(pict.Size, maxWidth) : pict.Size.Height;
						if(pictHeight > thisRowHeight) thisRowHeight = pictHeight;
						pict.Dispose();
					}
				}
				// Row heights are summed without the margins between rows and checked against the
				// label zone's full height.
				if(totalHeightDrawn + thisRowHeight > labelZone.Height) return false;
				for(int cell = 0;cell < columns;cell ++) {
					if(row * columns + cell < pictures.Length) {
						Bitmap pict = new Bitmap(new System.IO.MemoryStream(pictures[row * columns + cell]));
						int pictHeight = pict.Size.Width > maxWidth ? global::App.CallLog.PictureScaler.ScaledHeight(pict.Size, maxWidth) : pict.Size.Height;
						// Pictures narrower than a cell keep their width; wider ones are drawn at
						// the cell width with the scaled height.
						int pictMaxWidth = pict.Size.Width > maxWidth ? maxWidth : pict.Size.Width;
						if(!onlyMeasure) graphics.DrawImage(pict, new Rectangle(drawZone.Left, drawZone.Top, pictMaxWidth, pictHeight));
						// Counted in measure mode too, so callers learn how many would be drawn.
						picturesDrawn ++;
						// The cursor always advances a full cell plus margin, whatever the
						// picture's own width.
						drawZone.X += maxWidth + xMargin;
						drawZone.Width -= maxWidth + xMargin;
						pict.Dispose();
					}
				}
				totalHeightDrawn += thisRowHeight;
				drawZone.X = labelZone.Left + horzOffset;
				drawZone.Width = labelZone.Width + valueZone.Width - horzOffset;
				drawZone.Y += thisRowHeight + xMargin;
				drawZone.Height -= thisRowHeight + xMargin;
			}
			// labelZone moves to the cursor, which lies below the last row and its margin.
			labelZone = new Rectangle(labelZone.Left, drawZone.Top, labelZone.Width, labelZone.Height - (drawZone.Top - labelZone.Top));
			valueZone = new Rectangle(valueZone.Left, valueZone.Top, valueZone.Width, valueZone.Height - (drawZone.Top - valueZone.Top));
			// True only when every picture was placed.
			return picturesDrawn == pictures.Length;
		}
		/// <summary>
		/// Lays out one label and value pair and moves both zones below it. Returns false with the
		/// zones untouched when label or value is whole but too tall. When only part fits, the
		/// label or value is cut to that part, which is laid out, and false is returned so
		/// LayoutFields can compute the remainder. labelHorzOffset indents the label.
		/// </summary>
		protected virtual bool LayoutLabelValue(ref string label, ref string value, Graphics graphics, ref Rectangle labelZone, ref Rectangle valueZone, int labelHorzOffset, Font textFont, bool onlyMeasure) {
			bool complete = true;
			Font bold = new Font(textFont, FontStyle.Bold);
			int totalWidth = labelZone.Width + valueZone.Width - labelHorzOffset;
			int charCount, lineCount, charCount2, lineCount2;
			SizeF labelSize = graphics.MeasureString(label, bold, new Size(totalWidth, labelZone.Height), StringFormat.GenericTypographic, out charCount, out lineCount);
			// The label goes on its own line above the value when its width plus one exceeds the
			// label column, for example a 130-pixel label in a 100-pixel column.
			bool onSeparateLines = (Convert.ToInt32(labelSize.Width) + 1) > labelZone.Width;
			// On separate lines, the value gets only the height left below the label.
			float valueHeight = onSeparateLines ? Math.Max(1f, valueZone.Height - labelSize.Height - 1f) : valueZone.Height;
			SizeF valueSize = graphics.MeasureString(value, textFont, new SizeF(valueZone.Width, valueHeight), StringFormat.GenericTypographic, out charCount2, out lineCount2);
			// A character count below the length means the measuring box cut the text.
			if(charCount != label.Length || labelSize.Height > labelZone.Height) {
				if(charCount != label.Length) {
					label = label.Substring(0, charCount);
					complete = false;
				} else return false;
			}
			if(charCount2 != value.Length || valueSize.Height > valueZone.Height) {
				if(charCount2 != value.Length) {
					value = value.Substring(0, charCount2);
					complete = false;
				} else  return false;
			}
			// On separate lines, label height, value height and one pixel must all fit the value
			// zone, or nothing is drawn.
			if(onSeparateLines && ((valueSize.Height + labelSize.Height + 1f) > valueZone.Height)) return false;
			int heightUsed = 0;
			if(!onSeparateLines) {
				if(!onlyMeasure) {
					Rectangle labelRealZone = labelZone;
					labelRealZone.X += labelHorzOffset;
					graphics.DrawString(label, bold, Brushes.Black, labelRealZone, StringFormat.GenericTypographic);
					graphics.DrawString(value, textFont, Brushes.Black, valueZone, StringFormat.GenericTypographic);
				}
				// Side by side, the zones move by the taller of label and value, each rounded plus
				// one pixel.
				heightUsed = Math.Max(Convert.ToInt32(labelSize.Height) + 1, Convert.ToInt32(valueSize.Height) + 1);
			} else {
				// The label spans both columns, the zones move below it and the value is drawn
				// there; the common step after this block then moves them below the value.
				if(!onlyMeasure) graphics.DrawString(label, bold, Brushes.Black, new Rectangle(labelZone.Left + labelHorzOffset, labelZone.Top, totalWidth, labelZone.Height), StringFormat.GenericTypographic);
				heightUsed = Convert.ToInt32(labelSize.Height) + 1;
				labelZone = new Rectangle(labelZone.Left, labelZone.Top + heightUsed, labelZone.Width, labelZone.Height - heightUsed);
				valueZone = new Rectangle(valueZone.Left, valueZone.Top + heightUsed, valueZone.Width, valueZone.Height - heightUsed);
				if(!onlyMeasure) graphics.DrawString(value, textFont, Brushes.Black, valueZone, StringFormat.GenericTypographic);
				heightUsed = Convert.ToInt32(valueSize.Height) + 1;
			}
			labelZone = new Rectangle(labelZone.Left, labelZone.Top + heightUsed, labelZone.Width, labelZone.Height - heightUsed);
			valueZone = new Rectangle(valueZone.Left, valueZone.Top + heightUsed, valueZone.Width, valueZone.Height - heightUsed);
			return complete;
		}
		/// <summary>
		/// Measures a bold title across both columns; if it would be cut or is too tall, it returns
		/// false and leaves the zones alone. Otherwise it draws the title 3 pixels down, with a
		/// rule from the title's end to the value column's right edge at the title's middle, and
		/// moves the zones by the title height plus 6: a 14-pixel title uses 14 + 1 + 3 + 2 = 20.
		/// </summary>
		protected virtual bool LayoutGroupTitle(string title, Graphics graphics, ref Rectangle labelZone, ref Rectangle valueZone, Font textFont, bool onlyMeasure) {
			Font bold = new Font(textFont, FontStyle.Bold);
			int verticalSeparation = 2;
			int groupListSeparation = 3;
			int totalWidth = labelZone.Width + valueZone.Width;
			int charCount, lineCount;
			SizeF titleSize = graphics.MeasureString(title, bold, new Size(totalWidth, labelZone.Height), StringFormat.GenericTypographic, out charCount, out lineCount);
			if(charCount != title.Length || titleSize.Height > labelZone.Height) {
				return false;
			}
			if(!onlyMeasure) {
				graphics.DrawLine(Pens.Black, new Point(labelZone.Left + Convert.ToInt32(titleSize.Width) + 1, labelZone.Top + (Convert.ToInt32(titleSize.Height) + 1)/2 + groupListSeparation), new Point(valueZone.Right, labelZone.Top + (Convert.ToInt32(titleSize.Height) + 1)/2 + groupListSeparation));
				graphics.DrawString(title, bold, Brushes.Black, new Rectangle(labelZone.Left, labelZone.Top + groupListSeparation, labelZone.Width + valueZone.Width, labelZone.Height), StringFormat.GenericTypographic);
			}
			int heightUsed = Convert.ToInt32(titleSize.Height) + 1 + groupListSeparation + verticalSeparation;
			labelZone = new Rectangle(labelZone.Left, labelZone.Top + heightUsed, labelZone.Width, labelZone.Height - heightUsed);
			valueZone = new Rectangle(valueZone.Left, valueZone.Top + heightUsed, valueZone.Width, valueZone.Height - heightUsed);
			return true;
		}
		/// <summary>
		/// Runs DrawRow in measuring mode on a local zone with unlimited height, so no caller's
		/// zone is moved.
		/// </summary>
		protected int MeasureRow(bool drawLabel, Graphics graphics, Point startPosition, int availableWidth, Font textFont) {
			Rectangle drawZone = new Rectangle(startPosition.X, startPosition.Y, availableWidth, int.MaxValue);
			return DrawRow(drawLabel, graphics, ref drawZone, textFont, true);
		}
		/// <summary>
		/// Lays out one table row with a column per single field and per group; drawLabel picks
		/// labels over values. In measure mode it returns the tallest cell's height, in draw mode
		/// 0, and it moves drawZone below the row.
		/// </summary>
		protected int DrawRow(bool drawLabel, Graphics graphics, ref Rectangle drawZone, Font textFont, bool onlyMeasure) {
			int maxHeight = 0;
			bool doISaveTime = false;
			int fieldCount = singleFields.Count + groupFields.Count;
			// At least one field must be registered, since the width is divided by the field
			// count.
			int fieldWidth = drawZone.Width / fieldCount;
			float remainingRatio = 1;
			int remainingFieldCount = 0;
			// Columns with a ratio get drawZone.Width times the ratio and the others share what is
			// left: at 600 pixels, one column at 0.5 and two unset, the fixed column gets 300 and
			// the others 150 each.
			foreach(SingleField field in singleFields.Values) {
				if(field.WidthRatio == -1) {
					remainingFieldCount ++;
				} else {
					remainingRatio -= field.WidthRatio;
				}
			}
			foreach(GroupField fields in groupFields.Values) {
				if(fields.WidthRatio == -1) {
					remainingFieldCount ++;
				} else {
					remainingRatio -= fields.WidthRatio;
				}
			}
			if(remainingRatio >= 0) {
				float remainingWidth = remainingRatio * drawZone.Width;
				if(remainingFieldCount > 0) fieldWidth = Convert.ToInt32(remainingWidth) / remainingFieldCount;
			} else {
				// If the ratios add up to more than 1, every column falls back to an equal share,
				// width divided by field count.
				doISaveTime = true;
			}
			int fieldVertOffset = 2;
			int titleVertOffset = 0;
			if(!onlyMeasure) {
				// Drawing first measures the row so every cell, and its bottom border, gets the
				// tallest cell's height; measuring uses unlimited height.
				titleVertOffset = MeasureRow(drawLabel, graphics, new Point(drawZone.Left, drawZone.Top), drawZone.Width, textFont);
			} else {
				titleVertOffset = int.MaxValue;
			}
			Rectangle fieldZone = new Rectangle(drawZone.Left, drawZone.Top, fieldWidth, titleVertOffset);
			int thisFieldWidth;
			foreach(SingleField field in singleFields.Values) {
				thisFieldWidth = fieldWidth;
				if(field.WidthRatio != -1 && !doISaveTime) {
					thisFieldWidth = Convert.ToInt32(drawZone.Width * field.WidthRatio);
				}
				fieldZone.Width = thisFieldWidth;
				Rectangle realZone = fieldZone;
				// Text is inset 2 pixels on each side, so measured heights add those 4 pixels plus
				// one.
				realZone.Inflate(-fieldVertOffset, -fieldVertOffset);
				if(!onlyMeasure) {
					graphics.DrawLine(new Pen(Color.Black, 1), new Point(fieldZone.Left, fieldZone.Bottom), new Point(fieldZone.Right, fieldZone.Bottom));
					graphics.DrawString(drawLabel ? field.Label : GetFieldText(field.Type), textFont, Brushes.Black, realZone, StringFormat.GenericTypographic);
				} else {
					int charCount, lineCount;
					SizeF measureSize = graphics.MeasureString(drawLabel ? field.Label : GetFieldText(field.Type), textFont, realZone.Size, StringFormat.GenericTypographic, out charCount, out lineCount);
					if(Convert.ToInt32(measureSize.Height) + 1 + fieldVertOffset * 2 > maxHeight) maxHeight = Convert.ToInt32(measureSize.Height) + 1 + fieldVertOffset * 2;
				}
				fieldZone = new Rectangle(fieldZone.Left + thisFieldWidth, fieldZone.Top, thisFieldWidth, titleVertOffset);
			}
			foreach(GroupField fields in groupFields.Values) {
				int thisFieldsWidth = fieldWidth;
				if(fields.WidthRatio != -1 && !doISaveTime) {
					thisFieldsWidth = Convert.ToInt32(drawZone.Width * fields.WidthRatio);
				}
				fieldZone.Width = thisFieldsWidth;
				Rectangle realZone = fieldZone;
				realZone.Inflate(-fieldVertOffset, -fieldVertOffset);
				ValueEntry[] lines = GetValueEntries(fields.Type);
				System.Text.StringBuilder text = new System.Text.StringBuilder();
				// Group entries are joined one per line as "Label: value", the label omitted when
				// empty, and are set right-aligned.
				foreach(ValueEntry line in lines) {
					if(text.Length > 0) text.AppendLine();
					text.Append((line.Label.Length > 0 ? line.Label + ": " : "") + line.Value);
				}
				StringFormat format = new StringFormat(StringFormat.GenericTypographic);
				format.Alignment = StringAlignment.Far;
				if(!onlyMeasure) {
					graphics.DrawLine(new Pen(Color.Black, 1), new Point(fieldZone.Left, fieldZone.Bottom), new Point(fieldZone.Right, fieldZone.Bottom));
					graphics.DrawString(drawLabel ? fields.GroupLabel : text.ToString(), textFont, Brushes.Black, realZone, format);
				} else {
					int charCount, lineCount;
					SizeF measureSize = graphics.MeasureString(drawLabel ? fields.GroupLabel : text.ToString(), textFont, realZone.Size, format, out charCount, out lineCount);
					if(Convert.ToInt32(measureSize.Height) + 1 + fieldVertOffset * 2 > maxHeight) maxHeight = Convert.ToInt32(measureSize.Height) + 1 + fieldVertOffset * 2;
				}
				fieldZone = new Rectangle(fieldZone.Left + thisFieldsWidth, fieldZone.Top, thisFieldsWidth, titleVertOffset);
			}
			drawZone = new Rectangle(drawZone.Left, drawZone.Top + titleVertOffset, drawZone.Width, drawZone.Height - titleVertOffset);
			return maxHeight;
		}
	}
}
