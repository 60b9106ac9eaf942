/*
 * Builds an editor panel for one contact from a capabilities object, lays it out, and copies the
 * edited values back into the contact. Single-value data such as names, job title and birthday
 * gets one labelled control each. Repeated data such as phones, e-mails, URLs, messengers and
 * postal addresses goes into groups whose rows can be added, removed and re-typed. LayoutFields
 * measures the widest label, moves every edit box to that shared column and gives tab indices in
 * fixed bands. It stacks the items in the first column and puts the picture, logo and note in a
 * second column when two columns are on. Each edit calls NotifyChanged, which raises OnChanged;
 * RefreshLayout lays out at once and then once more after a short timer, and SaveToContact writes
 * every control that exists into the contact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using App.Export;
using App.Logging;
using Wispr;
using k;
using l;
using M;
using Configuration;


namespace App.Contacts
{
	public partial class ContactEditor : ContainerControl
	{
		/// <summary>
		/// Added below every stacked control in LayoutFields, AddressBox.Arrange and
		/// FieldGroup.Arrange, and taken off once when contentHeight is worked out.
		/// </summary>
		protected const int RowGap = 4;             // Отступ между строками
		/// <summary>
		/// LayoutFields uses this in place of any start index below 30, so the simple fields are
		/// numbered from 10 upward.
		/// </summary>
		protected const int DefaultTabIndex = 10;

		/// <summary>
		/// PhotoBox.Arrange forces this height and PhotoWidth on both the picture and the logo box,
		/// whatever the image size.
		/// </summary>
		public const int PhotoHeight = 120;
		public const int PhotoWidth = 100;
		/// <summary>
		/// GetDefaultSize starts from this width and doubles it in two-column mode.
		/// </summary>
		public const int DefaultWidth = 310;        // Ширина по умолчанию

		/// <summary>
		/// Raised by NotifyChanged for every edit; handlers get no arguments, so they must ask the
		/// editor for its current state.
		/// </summary>
		public event ChangedHandler OnChanged;

		public ProfessionalColorTable ColorTable
		{
			get { return _colorTable; }
		}
		public delegate void ChangedHandler();

		/// <summary>
		/// Set by the constructors and exposed through ColorTable; FieldGroup.Load reads its
		/// MenuBorder colour for group titles.
		/// </summary>
		private ProfessionalColorTable _colorTable;
		/// <summary>
		/// Backs the contact Name: GetName reads it, HasNoData checks it and SaveToContact may
		/// shorten it before storing.
		/// </summary>
		private TextField _lastName;
		private TextField _position;               // Должность
		private TextField _company;                // Компания
		private TextField _fName;
		private TextField _fullName;               // Имя и фамилия
		private TextField _nick;
		private DateField _dateBirthday;
		/// <summary>
		/// PhoneCount, HasNoData and LayoutFields read the phone, e-mail and URL groups without a
		/// null check, so those groups must exist before any of these run.
		/// </summary>
		private FieldGroup _eMails;
		private FieldGroup _addresses;
		private FieldGroup _telephones;
		private FieldGroup _urls;
		private FieldGroup _imAdr;
		private PhotoBox _picture;
		private PhotoBox _logo;
		private Label _noteLabel;
		private Button _loadPicture;
		private Button _clearPicture;
		/// <summary>
		/// Passed to LayoutFields on every relayout; values below 30, including the field's default
		/// of 0, fall back to DefaultTabIndex.
		/// </summary>
		private int _startTabIndex;
		/// <summary>
		/// SaveToContact stores its value as text in MeId, and the free-position methods snap it
		/// onto entries of _freePositions.
		/// </summary>
		private CountBox _nupRecordingNumber;
		private Label _lblRecordingNumber;
		private PictureBox _recordingNumberIcon;
		/// <summary>
		/// Re-entry guard for RefreshLayout; it stays set while LayoutFields moves children, so a
		/// refresh triggered during that pass is ignored.
		/// </summary>
		private bool _suspended;
		/// <summary>
		/// Subtracted from every Y during layout and added back into contentHeight, so
		/// contentHeight does not depend on the scroll position.
		/// </summary>
		protected int scrollOffset;
		/// <summary>
		/// Taken out of Width by ColumnWidth; LayoutFields sets it to 0 once the editor is at least
		/// 20 pixels tall.
		/// </summary>
		protected int scrollbarWidth;
		/// <summary>
		/// Bottom of the laid-out content in unscrolled coordinates; zero means no layout has run
		/// yet, and GetDefaultSize uses that to trigger one.
		/// </summary>
		protected int contentHeight;
		/// <summary>
		/// When set, ColumnWidth halves the usable width and LayoutFields places the picture, logo
		/// and note in a second column.
		/// </summary>
		protected bool twoColumns;
		/// <summary>
		/// Taken out of EditWidth while the editor is editable, and when positive it adds 30 pixels
		/// to the height from GetDefaultSize.
		/// </summary>
		protected int extraHeight;
		// Заполнитель для удобства отображения данных о контакте
		protected Contact[] templateContacts;
		protected bool isReadOnly;
		protected Capabilities capabilities;
		protected Contact contactRecord;
		/// <summary>
		/// A new timer is made for each deferred relayout and disposed when that relayout runs or a
		/// new one starts.
		/// </summary>
		private Timer _layoutTimer;
		/// <summary>
		/// Number of 25 ms ticks left before the deferred relayout runs.
		/// </summary>
		private int _layoutCounter;
		/// <summary>
		/// Record positions the spin box may take; _indexCurrent indexes into it, and
		/// _indexMin/_indexMax are the values at which stepping wraps around.
		/// </summary>
		private int[] _freePositions;
		private int _indexMin;
		private int _indexMax;
		private int _indexCurrent;

		private readonly string _passwordChars = "_%-./0123456789@ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
		private readonly string _userNameChars = "_!#$%&'()*+,-./0123456789:;=?@ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
		/// <summary>
		/// Character filter for the recording-number spin box: key presses of characters not in
		/// this string are dropped.
		/// </summary>
		private readonly string _telephoneChars = "01234567890";
		/// <summary>
		/// Default width of the label column; EditWidth subtracts it, and the nested controls read
		/// it through LabelWidth.
		/// </summary>
		protected int _labelWidth = 100;           // Ширина заголовка
		protected ArrayList fieldList = new ArrayList();
		protected Size pictureSize = new Size(64, 64);

		/// <summary>
		/// Constructor for non-template editor
		/// </summary>

		public ContactEditor(Contact iContact, Capabilities iCaps, bool iReadOnly, ProfessionalColorTable iColorTable, int[] freePositions, int minIndex, int maxIndex)
		{
			// The non-template constructor leaves templateContacts null, so every Tmpl* property
			// returns null and no suggestion lists are built.
			isReadOnly = iReadOnly;
			contactRecord = iContact;
			capabilities = iCaps;
			_colorTable = iColorTable;
			// Double buffering cuts flicker when a layout pass moves many children at once.
			DoubleBuffered = true;
			// Kept by reference; FindFreePosition and the two Select methods index into it, so it
			// must not be null, and the Select methods need it non-empty.
			_freePositions = freePositions;
			_indexMin = minIndex;
			_indexMax = maxIndex;
		}

		/// <summary>
		/// Constructor for templates editor
		/// </summary>

		public ContactEditor(Contact iContact, Capabilities iCaps, Contact[] iTemplates, ProfessionalColorTable iColorTable, int[] freePositions, int minIndex, int maxIndex)
		{
			// The template constructor always makes an editable editor.
			templateContacts = iTemplates;
			isReadOnly = false;
			contactRecord = iContact;
			capabilities = iCaps;
			_colorTable = iColorTable;
			DoubleBuffered = true;
			_freePositions = freePositions;
			_indexMin = minIndex;
			_indexMax = maxIndex;
		}

		public void NotifyChanged(bool updateLayout)
		{
			// No subscriber is required, so the event is checked for null before it is raised.
			if (OnChanged != null)
				OnChanged();
			// Field and value edits pass false and only notify; a full relayout runs only when the
			// caller asks for it.
			if (updateLayout)
				RefreshLayout(this, null);
		}

		protected TextField AddField(string iName, string iValue, int iMaxLen, string[] iTemplates, int iMaxUnicodeLen)
		{
			// A zero maximum length creates no control and returns null; layout, HasNoData and
			// SaveToContact all treat a null field as absent, so the field is simply left out.
			if (iMaxLen == 0)
				return null;
			// The field is added to Controls before Create builds its children.
			TextField tb = new TextField(this);
			Controls.Add(tb);
			tb.Create(iName, iValue, iMaxLen, null, iTemplates, iMaxUnicodeLen);

			return tb;
		}

		/// <summary>
		/// A static wrapper, so the nested classes can translate label keys by id.
		/// </summary>
		public static string Localize(string iId)
		{
			return Localizer2.Localizer.Translate(iId);
		}

		public void RefreshLayout(object sender, EventArgs e)
		{
			// Lays out at once, then StartLayoutTimer schedules a second pass about 50 ms later;
			// each new call restarts that countdown.
			if (!_suspended)
			{
				_suspended = true;
				// Scrolling is reset to the top so the positions LayoutFields assigns are not
				// shifted by the current scroll position.
				VerticalScroll.Value = 0;
				LayoutFields(_startTabIndex);
				_suspended = false;
				StartLayoutTimer();
			}
		}

		public int PhoneCount()
		{
			// Counts phone rows whose edit text is not empty; nothing is committed to the contact.
			return _telephones.CountFilled();
		}

		public Contact.TypedValue[] Emails
		{
			get
			{
				// Returns null when there is no e-mail group; otherwise each read builds a new
				// array through CollectAddresses, which also commits every row's text.
				if (_eMails == null || _eMails.Addresses == null)
					return null;
				return _eMails.Addresses;
			}
		}

		public string GetName(out int maxlen, out int maxUnicodelen)
		{
			// Returns the plain length limit and the separate Unicode limit that SaveToContact
			// applies to names the GSM encoding cannot represent.
			maxlen = capabilities.GetLength(Capabilities.CapabilityFlag.Name);
			maxUnicodelen = capabilities.UnicodeNameLength;
			if (_lastName == null)
				return null;
			return _lastName.Text;
		}

		/// <summary>
		/// проверка на пустые поля
		/// </summary>
		public bool HasNoData()
		{
			// Starts as true; any non-empty field among name, first name, full name, job title,
			// phones, e-mails or URLs clears it, and company, notes, picture and addresses never
			// do.
			bool ret = true;
			foreach (Capabilities.CapabilityFlag curCap in capabilities.AvailableFields)
			{
				// Each branch counts only when the capability being visited matches that field,
				// and every capability is visited because the loop never breaks.
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.Name)
					&& _lastName != null
					&& !String.IsNullOrEmpty(_lastName.Text))
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.FirstName)
					&& _fName != null
					&& !String.IsNullOrEmpty(_fName.Text))
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.FullName)
					&& _fullName != null
					&& !String.IsNullOrEmpty(_fullName.Text))
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.JobTitle)
					&& _position != null
					&& !String.IsNullOrEmpty(_position.Text))
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.Phone) && PhoneCount() > 0)
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.Email) && _eMails.CountFilled() > 0)
					ret = false;
				if (capabilities.Check(curCap, Capabilities.CapabilityFlag.Url) && _urls.CountFilled() > 0)
					ret = false;
			}
			return ret;
		}

		public bool HasNoPhones()
		{
			// Uses the same text count as PhoneCount, so a phone row holding only spaces still
			// counts as a phone.
			return PhoneCount() <= 0;
		}

		/// <summary>
		/// Перенос данных из контролов в объект
		/// </summary>

		public void SaveToContact()
		{
			// Each value is written only if its control exists, so fields not offered for these
			// capabilities keep their old values in the contact.
			if (_fName != null)
				contactRecord.FirstName = _fName.Text;
			if (_fullName != null)
				contactRecord.RawFulName = _fullName.Text;
			// Name is the exception: an absent or empty last-name control clears Name to an empty
			// string.
			if (_lastName != null && !String.IsNullOrEmpty(_lastName.Text))
			{
				string name = _lastName.Text;
				// The name is shortened only when a Unicode limit is set, the name changes on a
				// GSM encode/decode round trip, and it is longer than that limit; for example,
				// with a limit of 14, a 20-character name holding such a character keeps its first
				// 14 characters.
				if (capabilities.UnicodeNameLength > 0
					&& name != global::DriveSwitching.EncodingBase.GSM.GetString(global::DriveSwitching.EncodingBase.GSM.GetBytes(name))
					&& _lastName.Text.Length > capabilities.UnicodeNameLength)
					name = _lastName.Text.Substring(0, capabilities.UnicodeNameLength);
				contactRecord.Name = name;
			}
			else
				contactRecord.Name = "";
			if (_nick != null)
				contactRecord.Nickname = _nick.Text;

			if (_position != null)
				contactRecord.JobTitle = _position.Text;
			if (_company != null)
				contactRecord.Company = _company.Text;

			if (_dateBirthday != null)
				contactRecord.Birthday = _dateBirthday.Value;

			if (_noteText != null)
				contactRecord.Note = _noteText.Text;

			if (_logo != null)
				contactRecord.LogoCS = _logo.Value;

			if (_picture != null)
				contactRecord.PictureCS = _picture.Value;

			// Reading Addresses commits each row's text and leaves out blank rows, so empty rows
			// are never stored.
			if (_telephones != null)
				contactRecord.PhoneNumbers = _telephones.Addresses;

			if (_eMails != null)
				contactRecord.EMails = _eMails.Addresses;

			// The address group's Addresses returns a PostalAddress array, so this cast holds as
			// long as _addresses is an AddressGroup.
			if (_addresses != null)
				contactRecord.MailAddresses = (Contact.PostalAddress[])_addresses.Addresses;

			if (_urls != null)
				contactRecord.Urls = _urls.Addresses;

			if (_imAdr != null)
				contactRecord.IMs = _imAdr.Addresses;

			// The spin box's decimal value is stored in its string form, so 5 is stored as "5".
			if (_nupRecordingNumber != null)
				contactRecord.MeId = _nupRecordingNumber.Value.ToString();
		}

		#region Tabs

		private void LayoutTabs(Control control, int tabIndex)
		{
			// The post-increment means the control gets tabIndex and its children get tabIndex+1,
			// so each level of depth adds one: a group at 30 has items at 31 and their children at
			// 32. Siblings share an index.
			control.TabIndex = tabIndex++;
			foreach (Control ctrl in control.Controls)
				LayoutTabs(ctrl, tabIndex);
		}
		#endregion

		public void ResetLayout()
		{
			// Lays out at once, without the re-entry guard or the delayed second pass of
			// RefreshLayout; FieldGroup calls it after adding or removing rows.
			VerticalScroll.Value = 0;
			LayoutFields(_startTabIndex);
		}

		#region Layout

		private static void MeasureField(TextField field, ref Point MaxLabelBox, ref Point MaxFieldBox)
		{
			// A null field adds nothing to the measurement.
			if (field == null)
				return;
			// A point is replaced only when its X grows, so the Y kept belongs to the field that
			// set the largest X.
			if (field.LabelRightLocation.X > MaxLabelBox.X)
				MaxLabelBox = field.LabelRightLocation;
			if (field.TextboxLocation.X > MaxFieldBox.X)
				MaxFieldBox = field.TextboxLocation;
		}

		private static void MeasureGroup(FieldGroup group, ref Point MaxLabelBox, ref Point MaxFieldBox)
		{
			// Only the first non-null row is measured, because FieldGroup.AddItem lines up later
			// rows' labels with the first. The PhoneField cast means this suits only groups of
			// phone-style rows.
			foreach (PhoneField ad in group.GetAddresses)
			{
				if (ad != null)
				{
					if (ad.LabelRightLocation.X > MaxLabelBox.X)
						MaxLabelBox = ad.LabelRightLocation;
					if (ad.TextboxLocation.X > MaxFieldBox.X)
						MaxFieldBox = new Point(ad.TextboxLocation.X, ad.TextboxLocation.Y);
					break;
				}
			}
		}

		private static void AlignField(TextField field, ArrayList subctrl, ref int tabIndex, Point MaxFieldBox, int MaxFieldWidth)
		{
			// Null fields are still added to subctrl; the placement loop in LayoutFields skips
			// them.
			subctrl.Add(field);
			if (field != null)
			{
				field.TabIndex = tabIndex++;
				// An empty MaxFieldBox means nothing was measured, so the field keeps its own
				// position; the TextboxLocation setter also records the X as a label-width
				// override for the next ArrangeWithWidths.
				if (!MaxFieldBox.IsEmpty && field.TextboxLocation.X != MaxFieldBox.X)
					field.TextboxLocation = new Point(MaxFieldBox.X, field.TextboxLocation.Y);
				// A width of 0 means no address group gave a width, so the field keeps the edit
				// width it works out itself.
				if (MaxFieldWidth > 0)
					field.TextboxWidth = MaxFieldWidth;
			}
		}

		private void AlignGroup(FieldGroup group, int tabIndex, ArrayList subctrl, Point MaxFieldBox, int MaxFieldWidth)
		{
			subctrl.Add(group);
			// Every row gets the shared edit X and width; PhoneField ignores a width of 0, so it
			// then keeps its own width.
			if (group.GetAddresses != null && group.GetAddresses.Count > 0 && !MaxFieldBox.IsEmpty)
			{
				foreach (PhoneField ad in group.GetAddresses)
				{
					if (ad != null)
					{
						ad.TextboxLocation = new Point(MaxFieldBox.X, ad.TextboxLocation.Y);
						ad.TextboxWidth = MaxFieldWidth;
					}
				}
			}
			// The group takes the band start, its rows the next index, and their children the one
			// after.
			LayoutTabs(group, tabIndex);
		}

		private void AlignAddressGroup(FieldGroup group, int tabIndex, ArrayList subctrl, Point MaxFieldBox)
		{
			subctrl.Add(group);
			if (group.GetAddresses != null && group.GetAddresses.Count > 0 && !MaxFieldBox.IsEmpty)
			{
				foreach (AddressField ad in group.GetAddresses)
				{
					if (ad != null && ad.Box != null && ad.Box.Fields != null)
					{
						// Address rows sit BoxPadding (10) pixels into the box, so a label width
						// of X-10 ends the labels at the shared column; for example, X 110 gives a
						// label width of 100.
						ad.Box.LabelWidth = MaxFieldBox.X - 10;
						foreach (TextField rr in ad.Box.Fields)
						{
							if (rr != null && !rr.TextboxLocation.IsEmpty)
								rr.TextboxLocation = new Point(MaxFieldBox.X - rr.Location.X, rr.TextboxLocation.Y);
						}
					}
				}
			}
			LayoutTabs(group, tabIndex);
		}

		/// <summary>
		/// Set coordinates and tabs'
		/// </summary>
		/// <param name="startTabIndex"></param>
		public void LayoutFields(int startTabIndex)
		{
			// Every move between this call and ResumeLayout is batched, so WinForms runs its own
			// layout only once at the end.
			SuspendLayout();

			// Every visible direct child is numbered from 5 in Controls order and hidden ones get
			// 0; the bands below then overwrite the indices of the known fields.
			int tabIndex = 5;
			foreach (Control ctrl in Controls)
			{
				if (ctrl.Visible)
				{
					ctrl.TabIndex = tabIndex++;
				}
				else
				{
					ctrl.TabIndex = 0;
				}
			}

			// Any start below 30 becomes 10, so with the default start of 0 the six text fields
			// and the birthday get 10 to 16.
			tabIndex = startTabIndex;
			if (tabIndex < 30)
				tabIndex = DefaultTabIndex; // default

			// общая ширина поля для каждого из фреймов
			Point MaxFieldBox = Point.Empty;
			// общая ширина заголовка для каждого из фреймов
			Point MaxLabelBox = Point.Empty;
			// общая ширина поля для всех фреймов
			int MaxFieldWidth = 0;

			// Only the three name fields and the first row of each group are measured; the
			// nickname, position and company fields are aligned to the result.
			MeasureField(_fullName, ref MaxLabelBox, ref MaxFieldBox);
			MeasureField(_lastName, ref MaxLabelBox, ref MaxFieldBox);
			MeasureField(_fName, ref MaxLabelBox, ref MaxFieldBox);

			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Phone) >= 1 && _telephones.GetAddresses != null && _telephones.GetAddresses.Count > 0)
				MeasureGroup(_telephones, ref MaxLabelBox, ref MaxFieldBox);

			// The address group gives only a width: the first edit box with a set location in the
			// first address box sets MaxFieldWidth, and that width is then applied to every field.
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Address) >= 1 && _addresses.GetAddresses != null && _addresses.GetAddresses.Count > 0)
			{
				AddressField ad = (AddressField)_addresses.GetAddresses[0];
				if (ad != null && ad.Box != null && ad.Box.Fields != null)
				{
					foreach (TextField rr in ad.Box.Fields)
					{
						if (rr != null && !rr.TextboxLocation.IsEmpty)
						{
							if (rr.TextboxWidth > MaxFieldWidth)
								MaxFieldWidth = rr.TextboxWidth;
							break;
						}
					}
				}
			}

			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Email) >= 1 && _eMails.GetAddresses != null && _eMails.GetAddresses.Count > 0)
				MeasureGroup(_eMails, ref MaxLabelBox, ref MaxFieldBox);

			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Url) >= 1 && _urls.GetAddresses != null && _urls.GetAddresses.Count > 0)
				MeasureGroup(_urls, ref MaxLabelBox, ref MaxFieldBox);

			// Edit boxes start where the widest label ends: labels ending at 84 and 97 put every
			// edit box at X 97. Only X is used from here on.
			MaxFieldBox.X = MaxLabelBox.X;

			ArrayList subctrl = new ArrayList();

			AlignField(_fullName, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);
			AlignField(_fName, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);
			AlignField(_lastName, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);
			AlignField(_nick, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);
			// Должность
			AlignField(_position, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);
			// Компания
			AlignField(_company, subctrl, ref tabIndex, MaxFieldBox, MaxFieldWidth);

			// The birthday is aligned like a text field, but through the picker's own location and
			// width properties.
			subctrl.Add(_dateBirthday);
			if (_dateBirthday != null)
			{
				_dateBirthday.TabIndex = tabIndex++;
				if (!MaxFieldBox.IsEmpty && _dateBirthday.DateTimePickerLocation.X != MaxFieldBox.X)
					_dateBirthday.DateTimePickerLocation = new Point(MaxFieldBox.X, _dateBirthday.DateTimePickerLocation.Y);
				if (MaxFieldWidth > 0)
					_dateBirthday.DateTimePickerWidth = MaxFieldWidth;
			}

			// Groups limited to a single row get bands 30 to 110 and come right after the simple
			// fields; multi-row groups get bands 130 to 190 below them. A group with a maximum of
			// 0 is never added to subctrl and so is never placed.
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Phone) == 1)
			{
				tabIndex = 30;
				AlignGroup(_telephones, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Email) == 1)
			{
				tabIndex = 50;
				AlignGroup(_eMails, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Url) == 1)
			{
				tabIndex = 70;
				AlignGroup(_urls, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.InstantMessenger) == 1)
			{
				tabIndex = 90;
				AlignGroup(_imAdr, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Address) == 1)
			{
				tabIndex = 110;
				AlignAddressGroup(_addresses, tabIndex, subctrl, MaxFieldBox);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Phone) > 1)
			{
				tabIndex = 130;
				AlignGroup(_telephones, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Email) > 1)
			{
				tabIndex = 150;
				AlignGroup(_eMails, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Url) > 1)
			{
				tabIndex = 170;
				AlignGroup(_urls, tabIndex, subctrl, MaxFieldBox, MaxFieldWidth);
			}
			if (capabilities.GetMaxCount(Capabilities.CapabilityFlag.Address) > 1)
			{
				tabIndex = 190;
				AlignAddressGroup(_addresses, tabIndex, subctrl, MaxFieldBox);
			}

			// picture, notes
			if (_picture != null)
			{
				tabIndex = 210;
				LayoutTabs(_picture, tabIndex);
				// LayoutTabs takes the index by value, so the load button also gets 210 and the
				// clear button 211.
				_loadPicture.TabIndex = tabIndex++;
				_clearPicture.TabIndex = tabIndex++;
			}
			if (_logo != null)
			{
				tabIndex = 230;
				LayoutTabs(_logo, tabIndex);
			}
			if (_noteLabel != null)
			{
				tabIndex = 250;
				_noteLabel.TabIndex = tabIndex++;
				_noteText.TabIndex = tabIndex++;
			}
			if (_nupRecordingNumber != null)
			{
				tabIndex = 270;
				_lblRecordingNumber.TabIndex = tabIndex++;
				_nupRecordingNumber.TabIndex = tabIndex++;
			}

			// В первую очередь расположим стандартные контролы
			Point compoloc = new Point(0, -scrollOffset);
			foreach (Control ctrl in subctrl)
			{
				if (ctrl != null)
				{
					compoloc.X = -HorizontalScroll.Value;
					((IEditorItem)ctrl).Arrange();
					ctrl.Location = compoloc;
					compoloc.Y += ctrl.Height + RowGap;
				}
			}

			if (_nupRecordingNumber != null)
			{
				// The recording-number row sits below the stack, with its spin box on the shared
				// edit column at a fixed width of 50.
				_lblRecordingNumber.Location = new Point(compoloc.X + 6, compoloc.Y);
				_lblRecordingNumber.Width = LabelWidth - 6;

				_nupRecordingNumber.Location = new Point(MaxFieldBox.X, compoloc.Y);
				_nupRecordingNumber.Width = 50;

				// The icon is centred on the spin box: a box 20 high and an icon 16 high give an
				// offset of 2.
				_recordingNumberIcon.Location = new Point(_nupRecordingNumber.Right + 5, compoloc.Y + (_nupRecordingNumber.Height - _recordingNumberIcon.Height) / 2);

				compoloc.Y += _nupRecordingNumber.Height + RowGap;
			}

			// The last RowGap is dropped and scrollOffset added back: a final Y of 120 at offset 0
			// gives 116.
			contentHeight = compoloc.Y - RowGap + scrollOffset;

			// вторая колонка

			if (twoColumns)
			{
				// The second column starts 10 pixels after the first column's width.
				compoloc.X = ColumnWidth + 10 - HorizontalScroll.Value;
				compoloc.Y = -scrollOffset;

				if (_picture != null)
				{
					_picture.Arrange();
					_picture.Location = compoloc;
					_loadPicture.Left = _picture.Location.X + _picture.Width + 10;
					_loadPicture.Top = _picture.Location.Y;
					_clearPicture.Left = _loadPicture.Left;
					_clearPicture.Top = _loadPicture.Bottom + 4;
					// Both buttons get the wider of the two widths so they line up; AutoSize is
					// turned off first so WinForms does not size them back.
					if (_loadPicture.Width != _clearPicture.Width)
					{
						_clearPicture.AutoSize = false;
						_loadPicture.AutoSize = false;
						int maxw = Math.Max(_loadPicture.Width, _clearPicture.Width);
						_clearPicture.Width = maxw;
						_loadPicture.Width = maxw;
					}
				}

				if (_logo != null)
				{
					_logo.Arrange();
					// The logo ends at twice the column width, so it sits at the right edge of the
					// second column.
					compoloc.X = ColumnWidth * 2 - _logo.Width - HorizontalScroll.Value;
					_logo.Location = compoloc;
				}

				// A fixed 124-pixel step clears the images, which is PhotoHeight 120 plus RowGap
				// 4.
				if (_logo != null || _picture != null)
					compoloc.Y += 124;

				if (_noteLabel != null)
				{
					// contentHeight is raised if needed so it reaches at least 20 pixels below the
					// note label's top.
					if (contentHeight < (compoloc.Y + 20 + scrollOffset))
						contentHeight = compoloc.Y + 20 + scrollOffset;

					compoloc.X = ColumnWidth + 10 - HorizontalScroll.Value;

					_noteLabel.Location = compoloc;
					compoloc.Y += _noteLabel.Height;

					_noteText.AutoSize = false;
					// The note box fills from under its label down to contentHeight; a
					// contentHeight of 300 with the label bottom at 144 gives a box 156 high.
					int maxc = contentHeight - scrollOffset - compoloc.Y;
					// The system's vertical scroll bar width is held back from the note width,
					// with 20 used when that metric is not above 0.
					int minc = Metrics.GetSystemMetric(Metrics.MetricKind.CyVScroll);
					if (minc < 1)
					{
						minc = 20;
					}

					_noteText.SetBounds(ColumnWidth + 10,
						compoloc.Y,
						ColumnWidth - minc,
						maxc);
				}
			}

			// Once the editor is at least 20 pixels tall, ColumnWidth reserves no scroll bar width
			// in later calls.
			if (Height >= 20)
				scrollbarWidth = 0;
			ResumeLayout();
		}
		#endregion

		public virtual bool ReadOnly
		{
			get { return isReadOnly; }
		}

		public virtual Capabilities Caps
		{
			get { return capabilities; }
		}

		public virtual Contact Contact
		{
			get { return contactRecord; }
		}

		public virtual int LabelWidth
		{
			get { return _labelWidth; }
			set { _labelWidth = value; }
		}

		public virtual int ColumnWidth
		{
			get
			{
				// With a width of 630 and no scroll bar, one column is 630 and two columns are
				// (630-10)/2 = 310 each.
				if (!twoColumns)
					return Width - scrollbarWidth;
				return (Width - scrollbarWidth - 10) / 2;
			}
		}

		public virtual int EditWidth
		{
			get
			{
				// With a column of 310, a label width of 100 and extraHeight 0, edit boxes are 210
				// wide; a read-only editor ignores extraHeight.
				return ColumnWidth - ((isReadOnly ? 0 : extraHeight) + _labelWidth);
			}
		}

		public virtual Size GetDefaultSize
		{
			get
			{
				// A layout is run first when none has set contentHeight yet, so the size reflects
				// the real content.
				if (contentHeight == 0) LayoutFields(_startTabIndex);
				Size newSize = new Size(DefaultWidth, contentHeight);
				if (twoColumns)
					newSize.Width *= 2;
				if (!isReadOnly && extraHeight > 0)
					newSize.Height += 30;

				return newSize;
			}
		}

		private void LoadImageFromFile(string fileName, string artName)
		{
			// A file path wins over an art name; if both are empty, nothing is loaded.
			// PhotoBox.LoadImage does the actual loading on its own thread.
			if (fileName != null && fileName.Length > 0)
				_picture.LoadImage(fileName, PhotoBox.ImageSource.BitmapFromFile);
			else
				if (artName != null && artName.Length > 0)
					_picture.LoadImage(artName, PhotoBox.ImageSource.BitmapFromArt);
		}

		private void PictureClear(object sender, EventArgs e)
		{
			if (_picture != null)
				_picture.ClearImage();
		}

		private void OnLoadPicture(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			string szFilter = null;
			CultureInfo ci = CultureInfo.CurrentCulture;
			string sz = Localize("LB_PICTURES_FILTER");
			// The localized template gets the same extension list for its {0} and {1}
			// placeholders, formatted with the current culture.
			szFilter = String.Format(ci, sz, "*.Bmp;*.Jpg;*.Jpeg;*.Gif;*.Png", "*.Bmp;*.Jpg;*.Jpeg;*.Gif;*.Png");
			if (szFilter != null)
				dlg.Filter = szFilter;

			string szTitle = Localize("LB_CHOOSE_FILE");
			if (szTitle != null)
				dlg.Title = szTitle;

			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// Only the first selected file is used.
				string[] files = dlg.FileNames;
				if (files.Length > 0 && files[0].Length > 0)
					LoadImageFromFile(files[0], null);
			}
		}

		public void OnFieldChanged(object sender, EventArgs e)
		{
			// Text edits only notify; they do not trigger a relayout.
			NotifyChanged(false);
		}

		public void OnValueChanged(object sender, EventArgs e)
		{
			NotifyChanged(false);
		}

		private int FindFreePosition(int simIndex)
		{
			// A linear search that returns the index of the value, or -1; with [3, 7, 9] and value
			// 7 it returns 1.
			int index = -1;
			for (int i = 0; i < _freePositions.Length; i++)
			{
				if (simIndex == _freePositions[i])
				{
					index = i;
					break;
				}
			}
			return index;
		}

		private void SelectNextFreePosition()
		{
			// The spin box value is checked as it stands: if it is not a free position, the next
			// entry after _indexCurrent is taken, wrapping to the first; with [3, 7, 9] at index 0
			// and value 4 it becomes 7.
			int index = FindFreePosition((int)_nupRecordingNumber.Value);
			if (index == -1)
			{
				if (_indexCurrent < _freePositions.Length - 1)
					_indexCurrent++;
				else
					_indexCurrent = 0;
				_nupRecordingNumber.Value = _freePositions[_indexCurrent];
			}
			else if (_indexCurrent == _freePositions.Length - 1 && (int)_nupRecordingNumber.Value == _indexMax)
			{
				_indexCurrent = 0;
				_nupRecordingNumber.Value = _freePositions[_indexCurrent];
			}
			else
			{
				_indexCurrent = index;
			}
			// Every path ends here, so a change is always reported.
			OnValueChanged(null, null);
		}

		private void SelectPreviousFreePosition()
		{
			// This mirrors SelectNextFreePosition going downward, but none of its branches calls
			// OnValueChanged.
			int index = FindFreePosition((int)_nupRecordingNumber.Value);
			if (index == -1)
			{
				if (_indexCurrent > 0)
					_indexCurrent--;
				else
					_indexCurrent = _freePositions.Length - 1;
				_nupRecordingNumber.Value = _freePositions[_indexCurrent];
				return;
			}
			// The first free entry at the minimum wraps to the last entry.
			if (_indexCurrent == 0 && (int)_nupRecordingNumber.Value == _indexMin)
			{
				_indexCurrent = _freePositions.Length - 1;
				_nupRecordingNumber.Value = _freePositions[_indexCurrent];
				return;
			}
			_indexCurrent = index;
		}

		private void OnRecordingNumberChanged(object sender, EventArgs e)
		{
			OnValueChanged(null, null);
		}

		private void OnRecordingNumberKeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters below space, such as backspace, always pass; other characters are
			// dropped unless they are in _telephoneChars.
			if (_telephoneChars != null && e.KeyChar >= ' ')
				e.Handled = _telephoneChars.IndexOf(e.KeyChar) == -1;
		}

		private void OnRecordingNumberKeyUp(object sender, KeyEventArgs e)
		{
			// A key-up that leaves the text empty is reported as a change, so listeners see the
			// cleared box.
			if (_nupRecordingNumber.Text == "")
				OnValueChanged(null, null);
		}

		private string[] TmplFullNames
		{
			get
			{
				// Each Tmpl* property returns the distinct non-empty values of one contact field,
				// in template order, and null when fewer than two remain: "A","A","B" gives
				// ["A","B"], while "A","A" gives null.
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.FullName) && namesList.Contains(template.FullName) == false)
						namesList.Add(template.FullName);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplFirstNames
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.FirstName) && namesList.Contains(template.FirstName) == false)
						namesList.Add(template.FirstName);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplJobTitles
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.JobTitle) && namesList.Contains(template.JobTitle) == false)
						namesList.Add(template.JobTitle);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplCompanys
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.Company) && namesList.Contains(template.Company) == false)
						namesList.Add(template.Company);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplGroups
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.Group) && namesList.Contains(template.Group) == false)
						namesList.Add(template.Group);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplNames
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
				{
					if (!String.IsNullOrEmpty(template.Name) && namesList.Contains(template.Name) == false)
						namesList.Add(template.Name);
				}

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplPhoneNumbers
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				// The values of every phone entry in every template are pooled, so duplicates
				// inside one contact and across contacts both collapse to one.
				foreach (Contact template in templateContacts)
					foreach (Contact.TypedValue tmpl in template.PhoneNumbers)
						if (!String.IsNullOrEmpty(tmpl.Value) && namesList.Contains(tmpl.Value) == false)
							namesList.Add(tmpl.Value);

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplUrls
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
					foreach (Contact.TypedValue tmpl in template.Urls)
						if (!String.IsNullOrEmpty(tmpl.Value) && namesList.Contains(tmpl.Value) == false)
							namesList.Add(tmpl.Value);

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplIMs
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
					foreach (Contact.TypedValue tmpl in template.IMs)
						if (!String.IsNullOrEmpty(tmpl.Value) && namesList.Contains(tmpl.Value) == false)
							namesList.Add(tmpl.Value);

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private string[] TmplEMails
		{
			get
			{
				if (templateContacts == null)
					return null;

				List<String> namesList = new List<string>();

				foreach (Contact template in templateContacts)
					foreach (Contact.TypedValue tmpl in template.EMails)
						if (!String.IsNullOrEmpty(tmpl.Value) && namesList.Contains(tmpl.Value) == false)
							namesList.Add(tmpl.Value);

				if (namesList.Count <= 1)
					return null;

				return namesList.ToArray();
			}
		}

		private void Timer2_Tick(object sender, EventArgs e)
		{
			// Each 25 ms tick counts down; at zero the timer is stopped before the relayout, so it
			// cannot tick again. Starting from 2, the relayout runs on the second tick.
			if (_layoutCounter > 0)
				_layoutCounter--;

			if (_layoutCounter <= 0)
			{
				StopLayoutTimer();
				VerticalScroll.Value = 0;
				LayoutFields(_startTabIndex);
			}
		}

		private void StartLayoutTimer()
		{
			// A running timer is disposed first, so repeated calls restart the countdown instead
			// of stacking timers.
			StopLayoutTimer();
			_layoutCounter = 2; //waitng time = 2*25 = 50ms

			_layoutTimer = new Timer();
			_layoutTimer.Tick += new EventHandler(Timer2_Tick);
			_layoutTimer.Enabled = true;
			_layoutTimer.Interval = 25;
		}

		private void StopLayoutTimer()
		{
			if (_layoutTimer != null)
			{
				_layoutTimer.Enabled = false;
				// Removing the handler works because delegates compare by target and method, even
				// though a new delegate instance is built here.
				_layoutTimer.Tick -= new EventHandler(Timer2_Tick);
				_layoutTimer.Dispose();
				_layoutTimer = null;
			}
		}

		public virtual int MinWidth
		{
			get { return 224; }
		}

		public virtual Size DefaultPictureSize
		{
			get { return pictureSize; }
			set { pictureSize = value; }
		}

		protected class AddressBox : GroupBox, IEditorItem
		{
			protected const int BoxPadding = 10;
			private ContactEditor owner;
			private Contact.PostalAddress address;
			private TextField[] fields;
			private int labelWidth;
			private Label titleLabel;

			public AddressBox(ContactEditor iParent, Contact.PostalAddress iAddress)
			{
				owner = iParent;
				address = iAddress;
				TabStop = false;
				DoubleBuffered = true;
			}

			/// <summary>
			/// Fields are not added to Controls here; CreateControls adds the non-null ones
			/// afterward. A zero length leaves a null slot.
			/// </summary>
			public TextField AddField(string iLabel, string iValue, int iMaxChars)
			{
				if (iMaxChars == 0)
					return null;
				TextField field = new TextField(owner);
				field.Create(iLabel, iValue, iMaxChars, null, null, 0);
				int width = field.MeasureLabelWidth();
				// labelWidth keeps the widest measured label so far; Arrange uses it for every row
				// unless LabelWidth is set from outside first.
				if (width > labelWidth)
					labelWidth = width;
				return field;
			}

			private void OnTitleMouseDown(object sender, MouseEventArgs e)
			{
				// The context menu is restyled with the current skin on each mouse-down, so
				// ContextMenuStrip must already be set, which AddressField.RefreshLabel does.
				ContextMenuStrip.Renderer = new ToolStripProfessionalRenderer(Localizer2.CurSkin.ColorTable);
				Localizer2.CurSkin.ApplyStyleToControl(ContextMenuStrip);
			}

			public void SaveFields()
			{
				// Slot order is fixed by CreateControls, from street at 0 to country at 6; a null
				// slot leaves that part of the address unchanged. CreateControls must have run
				// first.
				if (fields[0] != null)
					address.Street = fields[0].Text;
				if (fields[1] != null)
					address.Extended = fields[1].Text;
				if (fields[2] != null)
					address.PoBox = fields[2].Text;
				if (fields[3] != null)
					address.PostalCode = fields[3].Text;
				if (fields[4] != null)
					address.Locality = fields[4].Text;
				if (fields[5] != null)
					address.Region = fields[5].Text;
				if (fields[6] != null)
					address.Country = fields[6].Text;
			}

			public void SetTitle(string iText)
			{
				titleLabel.Text = iText;
			}

			public string GetTitle()
			{
				return titleLabel.Text;
			}

			public TextField[] Fields
			{
				get { return fields; }
			}

			public int LabelWidth
			{
				get { return labelWidth; }
				set { labelWidth = value; }
			}

			public void CreateControls()
			{
				titleLabel = new Label();
				Controls.Add(titleLabel);
				titleLabel.AutoSize = true;
				titleLabel.Location = new Point(6, 0);
				// The title listens for the mouse only in an editable editor.
				if (!owner.ReadOnly)
					titleLabel.MouseDown += new MouseEventHandler(OnTitleMouseDown);

				// Each slot's length comes from its own capability, and a zero length leaves the
				// slot null.
				TextField[] created = new TextField[7];
				created[0] = AddField(Localize("LB_ADR_STREET"), address.Street, owner.Caps.GetLength(Capabilities.CapabilityFlag.Street));
				created[1] = AddField(Localize("LB_ADR_EXTENTED"), address.Extended, owner.Caps.GetLength(Capabilities.CapabilityFlag.ExtendedAddress));
				created[2] = AddField(Localize("LB_ADR_POBOX"), address.PoBox, owner.Caps.GetLength(Capabilities.CapabilityFlag.PoBox));
				created[3] = AddField(Localize("LB_ADR_POSTALCODE"), address.PostalCode, owner.Caps.GetLength(Capabilities.CapabilityFlag.PostalCode));
				created[4] = AddField(Localize("LB_ADR_LOCALITY"), address.Locality, owner.Caps.GetLength(Capabilities.CapabilityFlag.Locality));
				created[5] = AddField(Localize("LB_ADR_REGION"), address.Region, owner.Caps.GetLength(Capabilities.CapabilityFlag.Region));
				created[6] = AddField(Localize("LB_ADR_COUNTRY"), address.Country, owner.Caps.GetLength(Capabilities.CapabilityFlag.Country));
				fields = created;

				foreach (TextField field in fields)
				{
					if (field != null)
						Controls.Add(field);
				}
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				UpdateStyles();
			}

			public void Arrange()
			{
				// The box is as wide as the owner's label plus edit width; inner edit boxes leave
				// room for labelWidth plus 30 pixels of padding.
				Width = owner.LabelWidth + owner.EditWidth;
				int editWidth = Width - labelWidth - 30;
				// Rows start 20 pixels down, below the title. Three rows 20 high sit at y 20, 44
				// and 68, end at 92, and give a box height of 98.
				int y = 20;
				foreach (TextField field in fields)
				{
					if (field != null)
					{
						field.ArrangeWithWidths(labelWidth, editWidth);
						field.Location = new Point(BoxPadding, y);
						y += field.Height + RowGap;
					}
				}
				Height = y + 6;
			}
		}

		/// <summary>
		/// An unchecked picker means no date, and Value then reads as DateTime.MinValue.
		/// </summary>
		protected class DateField : Control, IEditorItem
		{
			private ContactEditor owner;
			private DateTimePicker picker;
			private Label label;
			private int pickerLeft;
			private int pickerWidth;

			public DateField(ContactEditor iParent)
			{
				owner = iParent;
				TabStop = false;
				DoubleBuffered = true;
			}

			public void Build(string iLabel, DateTime iValue)
			{
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				UpdateStyles();
				label = new Label();
				Controls.Add(label);
				label.AutoSize = true;
				label.Text = "  " + iLabel + ":";
				label.TextAlign = ContentAlignment.MiddleLeft;
				picker = new DateTimePicker();
				Controls.Add(picker);
				picker.Format = DateTimePickerFormat.Short;
				picker.ShowCheckBox = true;
				picker.Enabled = !owner.ReadOnly;
				// The checkbox is ticked only when the contact has a real date; DateTime.MinValue
				// loads unchecked.
				picker.Checked = iValue != DateTime.MinValue;
				// The earliest date allowed is 200 years before today.
				picker.MinDate = new DateTime(DateTime.Now.Year - 200, DateTime.Now.Month, DateTime.Now.Day);
				// Values outside the picker's range, including DateTime.MinValue, are replaced
				// with a fixed fallback date so assigning Value does not throw; with the box
				// unchecked, Value still reads MinValue.
				if (iValue < picker.MinDate || iValue > picker.MaxDate)
					picker.Value = new DateTime(1967, 5, 3);
				else
					picker.Value = iValue;
				// Picker changes report to the owner as value changes, without a relayout.
				picker.ValueChanged += new EventHandler(owner.OnValueChanged);
			}

			public void Arrange()
			{
				int labelWidth = owner.LabelWidth;
				// An earlier DateTimePickerLocation that pushed the picker further right widens
				// the label to match.
				if (pickerLeft > owner.LabelWidth)
					labelWidth = pickerLeft;
				label.Width = labelWidth;
				picker.Location = new Point(labelWidth, 0);
				// A width set through DateTimePickerWidth wins over EditWidth; unlike in
				// TextField, these overrides are not cleared after arranging.
				int width = pickerWidth > 0 ? pickerWidth : owner.EditWidth;
				picker.Width = width;
				Width = labelWidth + width;
				Height = picker.Height;
				label.Height = Height;
			}

			public DateTime Value
			{
				get
				{
					if (picker.Checked)
						return picker.Value;
					return DateTime.MinValue;
				}
			}

			public Point DateTimePickerLocation
			{
				get { return picker.Location; }
				set
				{
					// An empty point or an X of 0 or less is ignored, so alignment never moves the
					// picker to the left edge.
					if (!value.IsEmpty && value.X > 0)
					{
						picker.Location = value;
						pickerLeft = value.X;
					}
				}
			}

			public int DateTimePickerWidth
			{
				get { return picker.Width; }
				set
				{
					if (value > 0)
						pickerWidth = value;
				}
			}
		}

		protected partial class TextField : Control, IEditorItem
		{
			private ContactEditor owner;
			private ComboBox comboBox;
			private Label label;
			private string filter;
			private int maxLength;
			private int labelWidthOverride;
			private int editWidthOverride;

			private Control EditCtrl
			{
				get
				{
					// The edit control is the text box if there is one, otherwise the combo box.
					if (textBox != null)
						return textBox;
					return comboBox;
				}
			}

			public TextField(ContactEditor iParent)
			{
				owner = iParent;
				TabStop = false;
				DoubleBuffered = true;
			}

			private void OnEditTextChanged(object sender, EventArgs e)
			{
				// Characters outside the filter are removed from pasted or assigned text; setting
				// Text raises this handler again, and that second pass has nothing to remove.
				if (filter != null && EditCtrl.Text != null)
				{
					bool changed = false;
					string text = EditCtrl.Text;
					for (int i = 0; i < text.Length; i++)
					{
						if (filter.IndexOf(text[i]) == -1)
						{
							text = text.Remove(i, 1);
							changed = true;
						}
					}
					if (changed)
						EditCtrl.Text = text;
				}
				// The owner is notified after every text change, filtered or not.
				owner.OnFieldChanged(null, null);
			}

			private void OnEditKeyPress(object sender, KeyPressEventArgs e)
			{
				// Typed characters outside the filter are dropped; control characters pass.
				if (filter != null && e.KeyChar >= ' ')
					e.Handled = filter.IndexOf(e.KeyChar) == -1;
			}

			public void Arrange()
			{
				ArrangeWithWidths(owner.LabelWidth, owner.EditWidth);
			}

			public void ArrangeWithWidths(int iLabelWidth, int iEditWidth)
			{
				int labelWidth = iLabelWidth;
				int editWidth = iEditWidth;
				// An override from TextboxLocation wins only if it is wider than the given label
				// width, and a positive width override replaces the edit width. Both are cleared
				// at the end, so they affect only one arrange: label 100, override 120 and edit
				// width 210 put the edit box at 121, 209 wide, in a field 330 wide.
				if (labelWidthOverride > iLabelWidth)
					labelWidth = labelWidthOverride;
				if (editWidthOverride > 0)
					editWidth = editWidthOverride;
				label.Width = labelWidth;
				EditCtrl.Location = new Point(labelWidth + 1, 0);
				EditCtrl.Width = editWidth - 1;
				Width = labelWidth + editWidth;
				Height = EditCtrl.Height;
				label.Height = Height;
				labelWidthOverride = 0;
				editWidthOverride = 0;
			}

			public override string Text
			{
				get { return EditCtrl.Text; }
			}

			public int GetLabelWidth
			{
				get { return TextRenderer.MeasureText(label.Text, label.Font).Width; }
			}

			public Point LabelRightLocation
			{
				get
				{
					// The measured text width is used when it goes past the label's bounds, so a
					// clipped label still reports where its text really ends.
					int width = GetLabelWidth;
					int right = label.Right;
					if (label.Left + width > right)
						right = label.Left + width;
					return new Point(right, label.Top);
				}
			}

			public Point TextboxLocation
			{
				get { return EditCtrl.Location; }
				set
				{
					if (!value.IsEmpty && value.X > 0)
					{
						// The edit box moves at once, and its X is remembered as the label width
						// for the next ArrangeWithWidths.
						EditCtrl.Location = value;
						labelWidthOverride = value.X;
					}
				}
			}

			public int TextboxWidth
			{
				get { return EditCtrl.Width; }
				set
				{
					if (value > 0)
						editWidthOverride = value;
				}
			}
		}

		protected partial class FieldControl : Control
		{
			protected ContactEditor owner;
			protected Contact.TypedValue address;
			protected PictureBox addIcon;
			protected PictureBox removeIcon;
			protected Label addLabel;
			/// <summary>
			/// Bit mask of the kinds this row may take, passed down from its group; it decides the
			/// kind menu and IsFieldTypeCanBeChanged.
			/// </summary>
			protected int allowedKinds;

			public static new string Localize(string iId)
			{
				return Localizer2.Localizer.Translate(iId);
			}

			public FieldControl(ContactEditor iParent)
			{
				owner = iParent;
				TabStop = false;
				DoubleBuffered = true;
			}

			public bool IsFieldTypeCanBeChanged
			{
				get
				{
					// True when any of bits 1, 2, 4, 8, 16, 32 or 64 is set; bit 128 or bits 256
					// to 2048 alone do not count.
					if ((allowedKinds & 1) != 0 || (allowedKinds & 32) != 0 || (allowedKinds & 64) != 0
						|| (allowedKinds & 2) != 0 || (allowedKinds & 4) != 0 || (allowedKinds & 16) != 0
						|| (allowedKinds & 8) != 0)
						return true;
					return false;
				}
			}

			protected string GetKindLabel(string iDefaultName)
			{
				string kind;
				// The kind part is picked by priority: 32, 64, 2, 4, 128, 1, then any of 256 to
				// 2048 as the "other" label. The type part below checks 16 before 8.
				if ((address.AddrType & 32) != 0)
					kind = Localize("MG_PHONE_KIND_ASSISTANT");
				else if ((address.AddrType & 64) != 0)
					kind = Localize("MG_PHONE_KIND_COMPANY");
				else if ((address.AddrType & 2) != 0)
					kind = Localize("MG_PHONE_KIND_HOME");
				else if ((address.AddrType & 4) != 0)
					kind = Localize("MG_PHONE_KIND_WORK");
				else if ((address.AddrType & 128) != 0)
					kind = Localize("MG_PHONE_KIND_OTHER");
				else if ((address.AddrType & 1) != 0)
					kind = Localize("MG_PHONE_KIND_PREF");
				else if ((address.AddrType & (256 | 512 | 1024 | 2048)) != 0)
					kind = Localizer2.Localizer.Translate("MG_PHONE_KIND_OTHER");
				else
					kind = null;

				string type;
				if ((address.AddrType & 16) != 0)
					type = Localize("MG_PHONE_TYPE_MOBILE");
				else if ((address.AddrType & 8) != 0)
					type = Localize("MG_PHONE_TYPE_FAX");
				else
					type = null;

				// With neither part set, the default name is used; with one part, that part; with
				// both, a localized template that takes the type first, so 2|16 joins the mobile
				// and home labels.
				if (type == null && kind == null)
					return iDefaultName;
				if (type == null)
					return kind;
				if (kind == null)
					return type;
				return string.Format(Localize("MG_PHONE_0TYPE_1KIND"), type, kind);
			}

			public virtual void ArrangeButtons(bool iHasMinus, bool iHasPlus)
			{
			}

			public virtual void RefreshLabel()
			{
			}

			public virtual void FocusEditor()
			{
			}

			protected bool AddSeparator(ContextMenuStrip menu)
			{
				menu.Items.Add(new ToolStripSeparator());
				// Returns true so the caller records that its single separator has been added.
				return true;
			}

			protected ContextMenuStrip BuildKindMenu()
			{
				ContextMenuStrip menu = new ContextMenuStrip();
				menu.ShowImageMargin = false;
				menu.ShowCheckMargin = true;
				bool separated = false;
				// Bit 1 comes first with no separator, and one separator goes before the first
				// other kind. Any of bits 256 to 2048 adds a further "other" item with value 128,
				// so two "other" items appear when 128 is also allowed.
				if ((allowedKinds & 1) != 0)
					menu.Items.Add(new KindMenuItem(this, 1, Localize("MG_PHONE_KIND_PREF")));
				if ((allowedKinds & 32) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 32, Localize("MG_PHONE_KIND_ASSISTANT")));
				}
				if ((allowedKinds & 64) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 64, Localize("MG_PHONE_KIND_COMPANY")));
				}
				if ((allowedKinds & 2) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 2, Localize("MG_PHONE_KIND_HOME")));
				}
				if ((allowedKinds & 4) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 4, Localize("MG_PHONE_KIND_WORK")));
				}
				if ((allowedKinds & 16) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 16, Localize("MG_PHONE_TYPE_MOBILE")));
				}
				if ((allowedKinds & 8) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 8, Localize("MG_PHONE_TYPE_FAX")));
				}
				if ((allowedKinds & 128) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 128, Localize("MG_PHONE_KIND_OTHER")));
				}
				if ((allowedKinds & 256) != 0 || (allowedKinds & 512) != 0 || (allowedKinds & 1024) != 0 || (allowedKinds & 2048) != 0)
				{
					if (!separated)
						separated = AddSeparator(menu);
					menu.Items.Add(new KindMenuItem(this, 128, Localize("MG_PHONE_KIND_OTHER")));
				}
				// A new menu is built and styled with the current skin on each call.
				menu.Renderer = new ToolStripProfessionalRenderer(Localizer2.CurSkin.ColorTable);
				Localizer2.CurSkin.ApplyStyleToControl(menu);
				return menu;
			}

			public virtual bool CommitValue()
			{
				return false;
			}

			public Contact.TypedValue Address
			{
				get { return address; }
			}

			protected class KindMenuItem : ToolStripMenuItem
			{
				public int KindValue;

				public KindMenuItem(FieldControl iControl, int iType, string iName)
					: base(iName, null, new EventHandler(iControl.OnKindSelected))
				{
					KindValue = iType;
					// The bit-1 item is disabled when that bit is already set, instead of being
					// checked; every other item shows as checked when its bit is set.
					if (iType == 1)
					{
						Enabled = (iControl.address.AddrType & iType) == 0;
						return;
					}
					Checked = (iControl.address.AddrType & iType) != 0;
				}
			}
		}

		protected partial class PhoneField : FieldControl
		{
			private ComboBox comboBox;
			private Label label;
			private Button kindButton;
			private string filter;
			private string defaultName;
			private int rowHeight;
			private int labelWidthOverride;
			private int editWidthOverride;

			private Control EditCtrl
			{
				get
				{
					if (textBox != null)
						return textBox;
					return comboBox;
				}
			}

			public string EditAddress
			{
				get { return EditCtrl.Text; }
			}

			public string DefaultName
			{
				get { return defaultName; }
			}

			public string LabelAddress
			{
				get
				{
					if (label != null)
						return label.Text;
					return "";
				}
				set
				{
					if (label != null)
						label.Text = value;
				}
			}

			public PhoneField(ContactEditor iParent) : base(iParent)
			{
			}

			private void OnEditTextChanged(object sender, EventArgs e)
			{
				if (filter != null && EditCtrl.Text != null)
				{
					bool changed = false;
					string text = EditCtrl.Text;
					// After a Remove the next character shifts into index i, so i is stepped
					// back and that character is tested as well.
					for (int i = 0; i < text.Length; i++)
					{
						if (filter.IndexOf(text[i]) == -1)
						{
							text = text.Remove(i, 1);
							i--;
							changed = true;
						}
					}
					if (changed)
						EditCtrl.Text = text;
				}
				owner.OnFieldChanged(null, null);
			}

			private void OnEditKeyPress(object sender, KeyPressEventArgs e)
			{
				if (filter != null && e.KeyChar >= ' ')
					e.Handled = filter.IndexOf(e.KeyChar) == -1;
			}

			public bool HasMinus
			{
				get { return removeIcon != null; }
			}

			/// <summary>
			/// The label is rebuilt from the current AddrType, with two leading spaces and a colon.
			/// </summary>
			public override void RefreshLabel()
			{
				label.Text = "  " + GetKindLabel(defaultName) + ":";
			}

			public override void FocusEditor()
			{
				if (textBox != null)
					textBox.Focus();
			}

			private void OnKindButtonClick(object sender, EventArgs e)
			{
				// A new kind menu is built each time, shown at the kind button or at the mouse
				// position.
				BuildKindMenu().Show(this, new Point(kindButton.Left, kindButton.Top));
			}

			private void OnLabelMouseDown(object sender, MouseEventArgs e)
			{
				BuildKindMenu().Show(this, new Point(e.X, e.Y));
			}

			public override void ArrangeButtons(bool iHasMinus, bool iHasPlus)
			{
				label.AutoSize = true;
				// Overrides from TextboxLocation and TextboxWidth apply here and are cleared at
				// the end, so they last for one arrange only.
				int labelWidth = owner.LabelWidth;
				int editWidth = owner.EditWidth;
				if (editWidthOverride > 0)
					editWidth = editWidthOverride;
				if (labelWidthOverride > owner.LabelWidth)
					labelWidth = labelWidthOverride;
				// The kind button sits at the right end of the label column, just left of the edit
				// box, and only when the row is editable and its kind can change.
				if (!owner.ReadOnly && IsFieldTypeCanBeChanged)
					kindButton.Location = new Point(labelWidth - kindButton.Width, 0);
				EditCtrl.Location = new Point(labelWidth, 0);
				EditCtrl.Width = editWidth;
				label.Height = rowHeight;
				Height = rowHeight;
				// The 16-pixel icons are centred vertically: a row 23 high puts them at 3.
				int top = (Height - 16) / 2;
				int right = EditCtrl.Right;
				if (iHasMinus)
				{
					removeIcon.SetBounds(right + 1, top, 16, 16);
					right += 17;
					removeIcon.Show();
				}
				else
				{
					removeIcon.Hide();
				}
				// The add icon and its label take an extra 17-pixel line under the edit box, so
				// the row grows by 17.
				if (iHasPlus)
				{
					addIcon.SetBounds(EditCtrl.Left, Height + 1, 16, 16);
					Height += 17;
					addIcon.Show();
					addLabel.Left = addIcon.Right;
					addLabel.Top = addIcon.Top;
					addLabel.Height = addIcon.Height;
					addLabel.TextAlign = ContentAlignment.MiddleLeft;
					addLabel.Show();
				}
				else
				{
					addLabel.Hide();
					addIcon.Hide();
				}
				// The row ends at the edit box, or 17 pixels further when the remove icon is
				// shown.
				Width = right;
				labelWidthOverride = 0;
				editWidthOverride = 0;
			}

			public override bool CommitValue()
			{
				// The edit text is copied into the TypedValue, and the result tells
				// CollectAddresses whether to keep the row.
				address.Value = EditCtrl.Text;
				return !string.IsNullOrEmpty(address.Value);
			}

			public Point LabelRightLocation
			{
				get
				{
					// The kind button's width is added when it is shown, so the shared edit column
					// clears it.
					int right = label.Right;
					if (kindButton != null && IsFieldTypeCanBeChanged)
						right += kindButton.Width;
					return new Point(right, label.Top);
				}
			}

			public Point LabelLocation
			{
				get { return label.Location; }
				set { label.Location = value; }
			}

			public Point TextboxLocation
			{
				get { return EditCtrl.Location; }
				set
				{
					// Only the override is recorded here; the edit box moves at the next
					// ArrangeButtons.
					if (!value.IsEmpty && value.X > 0)
						labelWidthOverride = value.X;
				}
			}

			public int TextboxWidth
			{
				get { return EditCtrl.Width; }
				set
				{
					if (value > 0)
						editWidthOverride = value;
				}
			}

			public int ButtonWidth
			{
				get
				{
					if (kindButton != null)
						return kindButton.Width;
					return 0;
				}
			}
		}

		protected partial class AddressField : FieldControl
		{
			private AddressBox box;
			private string defaultName;
			private Button kindButton;

			public AddressField(ContactEditor iParent) : base(iParent)
			{
			}

			private void OnKindButtonClick(object sender, EventArgs e)
			{
				box.ContextMenuStrip.Show(this, new Point(kindButton.Left, kindButton.Top));
			}

			public override void RefreshLabel()
			{
				// The title, the kind menu and the kind button's position are all refreshed
				// together, since the title width sets where the button goes.
				box.SetTitle(GetKindLabel(defaultName));
				box.ContextMenuStrip = BuildKindMenu();
				PlaceKindButton();
			}

			private void PlaceKindButton()
			{
				if (kindButton != null)
				{
					// The title is measured in the control's font, and the button goes 10 pixels
					// past the end of the text, level with the box top.
					Graphics graphics = Graphics.FromHwnd(Handle);
					SizeF size = graphics.MeasureString(box.GetTitle(), Font);
					int offset = (int)size.Width + 10;
					graphics.Dispose();
					kindButton.Location = new Point(box.Left + offset, box.Top);
				}
			}

			public override void ArrangeButtons(bool iHasMinus, bool iHasPlus)
			{
				// The box is arranged first so its size sets the row height; the remove and add
				// icons then follow the same pattern as PhoneField.
				box.Arrange();
				Height = box.Height;
				int top = (Height - 16) / 2;
				int right = box.Width;
				if (iHasMinus)
				{
					removeIcon.SetBounds(right + 1, top, 16, 16);
					right += 17;
					removeIcon.Show();
				}
				else
				{
					removeIcon.Hide();
				}
				if (iHasPlus)
				{
					addIcon.SetBounds(box.Left, Height + 1, 16, 16);
					Height += 17;
					addIcon.Show();
					addLabel.Left = addIcon.Right;
					addLabel.Top = addIcon.Top;
					addLabel.Height = addIcon.Height;
					addLabel.TextAlign = ContentAlignment.MiddleLeft;
					addLabel.Show();
				}
				else
				{
					addIcon.Hide();
					addLabel.Hide();
				}
				Width = right;
				PlaceKindButton();
			}

			public override bool CommitValue()
			{
				box.SaveFields();
				return !string.IsNullOrEmpty(address.Value.Replace("\u0001", ""));
			}

			public AddressBox Box
			{
				get { return box; }
			}
		}

		protected class FieldGroup : Control, IEditorItem
		{
			private const int TitleHeight = 20;
			protected ContactEditor owner;
			protected Label titleLabel;
			protected GroupBox dividerBox;
			protected string[] templates;
			protected int allowedKinds;
			protected int maxItems;
			protected int maxLength;
			protected string groupName;
			protected string defaultName;
			protected string filter;
			protected int itemCounter;
			protected ArrayList items = new ArrayList();

			public FieldGroup(ContactEditor iParent, string iGroupName, string iDefaultName, int iMax, int iMaxLen, string iFilter, int iTypeCaps)
			{
				TabStop = false;
				DoubleBuffered = true;
				owner = iParent;
				maxItems = iMax;
				maxLength = iMaxLen;
				filter = iFilter;
				defaultName = iDefaultName;
				groupName = iGroupName;
				allowedKinds = iTypeCaps;
				itemCounter = 0;
			}

			/// <summary>
			/// A null value becomes a blank untyped entry; when more than one row is allowed, names
			/// are numbered, so a default name X gives "X 1", "X 2" and so on.
			/// </summary>
			public virtual Control AddItem(Contact.TypedValue iAddress, string[] iTemplates)
			{
				if (iAddress == null)
					iAddress = new Contact.TypedValue(0, "");
				PhoneField first = null;
				if (items.Count > 0)
					first = (PhoneField)items[0];
				PhoneField field = new PhoneField(owner);
				Controls.Add(field);
				items.Add(field);
				string name = defaultName;
				if (maxItems > 1)
				{
					itemCounter++;
					name = defaultName + " " + itemCounter.ToString();
				}
				field.Create(name, iAddress, maxLength, filter, allowedKinds, iTemplates);
				// A new row's label is lined up with the first row's label, which lets
				// MeasureGroup measure only the first row.
				if (first != null)
					field.LabelLocation = new Point(first.LabelLocation.X, field.LabelLocation.Y);
				return field;
			}

			public void Load(Contact.TypedValue[] iAddresses, string[] iTemplates)
			{
				// A maximum of 0 builds nothing; otherwise a title and a divider are created, and
				// iAddresses must not be null.
				if (maxItems == 0)
					return;
				if (maxItems >= 1)
				{
					titleLabel = new Label();
					Controls.Add(titleLabel);
					titleLabel.AutoSize = true;
					titleLabel.Text = groupName;
					titleLabel.ForeColor = owner._colorTable.MenuBorder;
					titleLabel.Height = TitleHeight;
					titleLabel.TextAlign = ContentAlignment.MiddleLeft;
					dividerBox = new GroupBox();
					Controls.Add(dividerBox);
				}
				templates = iTemplates;
				foreach (Contact.TypedValue address in iAddresses)
					AddItem(address, templates);
				// At least one row always exists: a blank one is added when there are no values.
				if (items.Count == 0)
					AddItem(null, templates);
			}

			public void Arrange()
			{
				int y = 0;
				if (titleLabel != null)
				{
					// The divider is a 2-pixel line at y 9, running from the title's right edge to
					// the end of the edit column.
					dividerBox.SetBounds(titleLabel.Width, 9, owner.LabelWidth + owner.EditWidth - titleLabel.Width, 2);
					y += titleLabel.Height + RowGap;
				}
				int width = owner.ColumnWidth;
				for (int i = 0; i < items.Count; i++)
				{
					FieldControl item = (FieldControl)items[i];
					// Every row shows a remove button while the editor is editable and there is
					// more than one row; only the last row shows an add button, and only below
					// maxItems. For example, a maximum of 3 with 2 rows gives both rows a remove
					// button and the second an add button.
					item.ArrangeButtons(!owner.ReadOnly && items.Count > 1, !owner.ReadOnly && i == items.Count - 1 && items.Count < maxItems);
					item.Location = new Point(0, y);
					y += item.Height + RowGap;
					// The group grows to its widest row if that is wider than the column.
					if (item.Right > width)
						width = item.Right;
				}
				Width = width;
				Height = y;
			}

			public void CollectAddresses(ArrayList oList)
			{
				// Each row is committed as it is visited, so its TypedValue is updated even when
				// the row is then left out as blank.
				oList.Clear();
				for (int i = 0; i < items.Count; i++)
				{
					FieldControl item = (FieldControl)items[i];
					if (item.CommitValue())
						oList.Add(item.Address);
				}
			}

			public int CountFilled()
			{
				int count = 0;
				for (int i = 0; i < items.Count; i++)
				{
					// Rows are counted from their current text without committing, and the cast
					// limits this to phone-style rows.
					if (((PhoneField)items[i]).EditAddress != "")
						count++;
				}
				return count;
			}

			public virtual Contact.TypedValue[] Addresses
			{
				get
				{
					ArrayList list = new ArrayList();
					CollectAddresses(list);
					return (Contact.TypedValue[])list.ToArray(typeof(Contact.TypedValue));
				}
			}

			public ArrayList GetAddresses
			{
				get { return items; }
			}

			public void MakePrimary(FieldControl iControl)
			{
				// Bit 1 is cleared on the current first row and set on the chosen one, which then
				// moves to the front; choosing the row already first keeps it primary.
				Contact.TypedValue first = ((FieldControl)items[0]).Address;
				first.AddrType = first.AddrType & ~1;
				Contact.TypedValue selected = iControl.Address;
				selected.AddrType = selected.AddrType | 1;
				items.Remove(iControl);
				items.Insert(0, iControl);
				Arrange();
			}

			public void OnItemsChanged(object sender, EventArgs e)
			{
				// The new blank row is styled with the current skin and, for phone-style rows,
				// given focus.
				Control added = AddItem(null, templates);
				Localizer2.CurSkin.ApplyStyleToControl(added);
				if (added.GetType() == typeof(PhoneField))
					((PhoneField)added).FocusEditor();

				if (items != null && items.Count > 1)
				{
					// Untyped phone-style rows are relabelled with their 1-based position, so the
					// third row reads as the default name followed by 3.
					for (int i = items.Count - 1; i >= 0; i--)
					{
						FieldControl item = (FieldControl)items[i];
						if (item != null && item.GetType() == typeof(PhoneField) && item.Address.AddrType == 0)
							((PhoneField)item).LabelAddress = "  " + defaultName + " " + (i + 1).ToString() + ":";
					}
				}

				// In address groups, each untyped row gets the lowest allowed bit among the first
				// eight that no other row uses; usedKinds is rebuilt after each assignment so two
				// new rows never get the same kind. With 2|4 allowed and 2 in use, the new row
				// gets 4; when every allowed kind is taken, it ends as 128 if that is allowed,
				// otherwise 0.
				if (items != null && items.Count > 1 && items[0].GetType() == typeof(AddressField))
				{
					ArrayList usedKinds = new ArrayList();
					for (int i = 0; i < items.Count; i++)
						usedKinds.Add(((FieldControl)items[i]).Address.AddrType);

					for (int i = 0; i < items.Count; i++)
					{
						FieldControl item = (FieldControl)items[i];
						if (item.Address.AddrType != 0)
							continue;

						for (int bit = 0; bit < 8; bit++)
						{
							item.Address.AddrType = 0;
							int kind = 1 << bit;
							if ((allowedKinds & kind) != 0)
								item.Address.AddrType = kind;

							if (item.Address.AddrType != 0)
							{
								bool unused = true;
								foreach (int used in usedKinds)
								{
									if (used == item.Address.AddrType)
										unused = false;
								}
								if (unused)
								{
									items[i] = item;
									item.RefreshLabel();
									usedKinds.Clear();
									for (int j = 0; j < items.Count; j++)
										usedKinds.Add(((FieldControl)items[j]).Address.AddrType);
									break;
								}
							}
						}
					}
					usedKinds.Clear();
				}
				// A relayout makes room for the new row.
				owner.ResetLayout();
			}

			public void OnItemRemoved(object sender, EventArgs e)
			{
				for (int i = 0; i < items.Count; i++)
				{
					FieldControl item = (FieldControl)items[i];
					// The sender is a control inside a row, such as its remove icon; the first row
					// that contains it is removed and disposed, and the group is laid out again.
					if (item.Contains((Control)sender))
					{
						Controls.Remove(item);
						items.Remove(item);
						item.Dispose();
						itemCounter--;
						owner.ResetLayout();
						owner.OnFieldChanged(null, null);
						return;
					}
				}
			}
		}

		protected class AddressGroup : FieldGroup
		{
			/// <summary>
			/// Addresses have no single-line length limit or character filter, so both are passed
			/// as empty.
			/// </summary>
			public AddressGroup(ContactEditor iParent, string iGroupName, string iDefaultName, int iMax, int iTypeCaps)
				: base(iParent, iGroupName, iDefaultName, iMax, 0, null, iTypeCaps)
			{
			}

			public override Control AddItem(Contact.TypedValue iAddress, string[] iTemplates)
			{
				// A null value becomes a blank PostalAddress, so the Addresses cast below holds.
				if (iAddress == null)
					iAddress = new Contact.PostalAddress(0, "");
				AddressField field = new AddressField(owner);
				Controls.Add(field);
				items.Add(field);
				string name = defaultName;
				if (maxItems > 1)
				{
					itemCounter++;
					name = defaultName + " " + itemCounter.ToString();
				}
				field.Create(iAddress, name, allowedKinds);
				// Only the row numbered 1 gets a default kind, bit 2 if allowed and otherwise bit
				// 4. With a maximum of one row the counter stays at 0, so that default is skipped.
				if (itemCounter == 1)
				{
					if (field.Address.AddrType == 0)
					{
						if ((allowedKinds & 2) != 0)
							field.Address.AddrType = 2;
						else if ((allowedKinds & 4) != 0)
							field.Address.AddrType = 4;
					}
					field.RefreshLabel();
				}
				return field;
			}

			public override Contact.TypedValue[] Addresses
			{
				get
				{
					ArrayList list = new ArrayList();
					CollectAddresses(list);
					// Returns a typed PostalAddress array, which SaveToContact relies on for its
					// cast.
					return (Contact.PostalAddress[])list.ToArray(typeof(Contact.PostalAddress));
				}
			}
		}

		protected partial class PhotoBox : PictureBox, IEditorItem
		{
			protected ContactEditor owner;
			protected byte[] imageData;
			protected bool modified;
			private System.Threading.Thread loaderThread;
			private string pendingFile;
			private ImageSource pendingSource;

			public PhotoBox(ContactEditor iParent)
			{
				pendingFile = "";
				pendingSource = ImageSource.None;
				DoubleBuffered = true;
				owner = iParent;
				AllowDrop = true;
				MouseDown += new MouseEventHandler(OnPictureMouseDown);
				DragDrop += new DragEventHandler(OnPictureDragDrop);
				DragOver += new DragEventHandler(OnPictureDragOver);
				Paint += new PaintEventHandler(OnPicturePaint);
			}

			private void OnMenuItemClick(object sender, EventArgs e)
			{
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				// Cut copies the bitmap to the clipboard and then clears it; copy rebuilds a
				// Bitmap from the stored bytes; paste loads from the clipboard on a worker thread;
				// delete acts only when an image is stored.
				switch (item.Name)
				{
					case "cut":
						if (Image == null)
							return;
						Clipboard.SetDataObject(new Bitmap(new MemoryStream(imageData)));
						imageData = null;
						Image = null;
						owner.NotifyChanged(false);
						break;
					case "copy":
						Clipboard.SetDataObject(new Bitmap(new MemoryStream(imageData)));
						break;
					case "paste":
						LoadImage(null, ImageSource.BitmapFromClipBoard);
						break;
					case "delete":
						if (imageData != null)
						{
							imageData = null;
							Image = null;
							owner.NotifyChanged(false);
						}
						break;
				}
			}

			private void OnPictureDragDrop(object sender, DragEventArgs e)
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					// Only the first dropped file is loaded.
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
					if (files.Length > 0 && files[0].Length > 0)
						LoadImage(files[0], ImageSource.BitmapFromFile);
				}
			}

			public bool LoadImage(string fileName, ImageSource bitmap)
			{
				bool started = false;
				// The request is recorded in shared fields for the worker thread. A thread is
				// started only for a non-empty file or a source other than None, and the return
				// value reports that: a null file with BitmapFromClipBoard starts one, while an
				// empty file with None does not.
				pendingFile = "";
				pendingSource = ImageSource.None;
				if (fileName != null && fileName.Length > 0)
					pendingFile = fileName;
				if (pendingFile.Length > 0 || bitmap != ImageSource.None)
				{
					pendingSource = bitmap;
					loaderThread = new System.Threading.Thread(new System.Threading.ThreadStart(LoadImageThread));
					// The worker runs in a single-threaded apartment, which clipboard access in
					// Windows Forms requires.
					loaderThread.SetApartmentState(System.Threading.ApartmentState.STA);
					loaderThread.Start();
					started = true;
				}
				return started;
			}

			public void SetImage(byte[] iBitmap)
			{
				// Shows the bytes without raising a change notice, unlike SetImageAndNotify.
				ApplyImage(iBitmap, false);
			}

			public void SetImageAndNotify(byte[] iBitmap)
			{
				ApplyImage(iBitmap, true);
			}

			public void ClearImage()
			{
				// Only a stored image is cleared and notified. Clearing leaves imageData null, so
				// the clear button then always ends up disabled.
				if (imageData != null)
				{
					imageData = null;
					Image = null;
					owner.NotifyChanged(false);
					if (owner._clearPicture != null)
						owner._clearPicture.Enabled = !owner.ReadOnly && imageData != null && ((ILengthLimit)owner.capabilities).IsPictureSupported();
				}
			}

			public void Arrange()
			{
				// Sets the fixed photo size and redraws the stored bytes without notifying.
				Height = PhotoHeight;
				Width = PhotoWidth;
				ApplyImage(imageData, false);
			}

			public byte[] Value
			{
				get { return imageData; }
			}

			public enum ImageSource
			{
				None = 0,
				BitmapFromFile = 1,
				BitmapFromArt = 2,
				BitmapFromClipBoard = 3,
			}
		}

		protected class CountBox : NumericUpDown
		{
			public event ButtonPressedHandler UpButtonPressed;
			public event ButtonPressedHandler DownButtonPressed;

			/// <summary>
			/// The event fires after the base step, so handlers already see the new value.
			/// </summary>
			public override void UpButton()
			{
				base.UpButton();
				if (UpButtonPressed != null)
					UpButtonPressed();
			}

			public override void DownButton()
			{
				base.DownButton();
				if (DownButtonPressed != null)
					DownButtonPressed();
			}

			public delegate void ButtonPressedHandler();
		}

		/// <summary>
		/// LayoutFields casts every stacked control to this interface and calls Arrange before
		/// placing it.
		/// </summary>
		protected interface IEditorItem
		{
			void Arrange();
		}
	}

}
