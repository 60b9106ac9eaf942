using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using App.Logging;
using k;
using Configuration;

using FieldKind = l.CapabilityBase.FieldKind;

namespace App.Contacts
{
	public partial class ContactEditor
	{
		private TextBox _noteText;

		/// <summary>
		/// Builds the editor's fields from the contact, keeping those that the folder's
		/// capabilities declare: the names and the scalar fields in the first column, the
		/// typed lists (phones, e-mails, web pages, messaging, addresses) below them, and the
		/// picture, logo and note in the second column. The form calls it once, before its
		/// first layout.
		/// </summary>
		public void CreateFields()
		{
			SuspendLayout();
			AutoScroll = true;
			int unicodeLen = capabilities.UnicodeNameLength;

			_fullName = AddField(Localize("LB_FULLNAME"), contactRecord.RawFulName, FieldLength(Capabilities.CapabilityFlag.FullName), TmplFullNames, 0);
			_fName = AddField(Localize("LB_FIRSTNAME"), contactRecord.FirstName, FieldLength(Capabilities.CapabilityFlag.FirstName), TmplFirstNames, 0);
			_lastName = AddField(Localize("LB_NAME"), contactRecord.Name, FieldLength(Capabilities.CapabilityFlag.Name), TmplNames, unicodeLen);
			_nick = AddField(Localize("LB_NICKNAME"), contactRecord.Nickname, FieldLength(Capabilities.CapabilityFlag.Nickname), null, 0);
			_position = AddField(Localize("LB_JOBTITLE"), contactRecord.JobTitle, FieldLength(Capabilities.CapabilityFlag.JobTitle), TmplJobTitles, 0);
			_company = AddField(Localize("LB_COMPANY"), contactRecord.Company, FieldLength(Capabilities.CapabilityFlag.Company), TmplCompanys, 0);

			if (capabilities.HasFlag(Capabilities.CapabilityFlag.BIRTHDAY))
			{
				_dateBirthday = new DateField(this);
				Controls.Add(_dateBirthday);
				_dateBirthday.Build(Localize("LB_BIRTHDAY"), contactRecord.Birthday);
			}

			// Every list exists, even one the folder keeps nothing of, because the counts and
			// the save read them all; only those with room for an entry are laid out.
			_telephones = AddGroup(new FieldGroup(this, Localize("LB_PHONES"), Localize("LB_PHONE"), GroupSize(Capabilities.CapabilityFlag.Phone), FieldLength(Capabilities.CapabilityFlag.Phone), null, AllowedKinds(Capabilities.CapabilityFlag.Phone)), contactRecord.PhoneNumbers, TmplPhoneNumbers);
			_eMails = AddGroup(new FieldGroup(this, Localize("LB_EMAILS"), Localize("LB_EMAIL"), GroupSize(Capabilities.CapabilityFlag.Email), FieldLength(Capabilities.CapabilityFlag.Email), _passwordChars, AllowedKinds(Capabilities.CapabilityFlag.Email)), contactRecord.EMails, TmplEMails);
			_urls = AddGroup(new FieldGroup(this, Localize("LB_WEB"), Localize("LB_URL"), GroupSize(Capabilities.CapabilityFlag.Url), FieldLength(Capabilities.CapabilityFlag.Url), null, AllowedKinds(Capabilities.CapabilityFlag.Url)), contactRecord.Urls, TmplUrls);
			_imAdr = AddGroup(new FieldGroup(this, Localize("LB_IMS"), Localize("LB_IM"), GroupSize(Capabilities.CapabilityFlag.InstantMessenger), FieldLength(Capabilities.CapabilityFlag.InstantMessenger), _userNameChars, AllowedKinds(Capabilities.CapabilityFlag.InstantMessenger)), contactRecord.IMs, TmplIMs);
			_addresses = AddGroup(new AddressGroup(this, Localize("LB_ADDRESSES"), Localize("LB_ADDRESS"), GroupSize(Capabilities.CapabilityFlag.Address), AllowedKinds(Capabilities.CapabilityFlag.Address)), contactRecord.MailAddresses, null);

			if (capabilities.HasFlag(Capabilities.CapabilityFlag.PHOTO) && ((ILengthLimit)capabilities).IsPictureSupported())
			{
				_picture = new PhotoBox(this);
				Controls.Add(_picture);
				_picture.SetImage(contactRecord.PictureCS);
				_loadPicture = new Button();
				_loadPicture.AutoSize = true;
				_loadPicture.Text = Localize("LB_LOAD_PICTURE");
				_loadPicture.Enabled = !isReadOnly;
				_loadPicture.Click += new EventHandler(OnLoadPicture);
				Controls.Add(_loadPicture);
				_clearPicture = new Button();
				_clearPicture.AutoSize = true;
				_clearPicture.Text = Localize("LB_CLEAR");
				_clearPicture.Enabled = !isReadOnly && contactRecord.PictureCS != null;
				_clearPicture.Click += new EventHandler(PictureClear);
				Controls.Add(_clearPicture);
			}
			if (capabilities.HasFlag(Capabilities.CapabilityFlag.LOGO))
			{
				_logo = new PhotoBox(this);
				Controls.Add(_logo);
				_logo.SetImage(contactRecord.LogoCS);
			}
			if (FieldLength(Capabilities.CapabilityFlag.Note) != 0)
			{
				_noteLabel = new Label();
				_noteLabel.AutoSize = true;
				_noteLabel.Text = Localize("LB_NOTE");
				Controls.Add(_noteLabel);
				_noteText = new TextBox();
				_noteText.Multiline = true;
				_noteText.ScrollBars = ScrollBars.Vertical;
				_noteText.ReadOnly = isReadOnly;
				if (FieldLength(Capabilities.CapabilityFlag.Note) > 0)
					_noteText.MaxLength = FieldLength(Capabilities.CapabilityFlag.Note);
				_noteText.Text = contactRecord.Note;
				_noteText.TextChanged += new EventHandler(OnFieldChanged);
				Controls.Add(_noteText);
			}

			if (_freePositions != null && _freePositions.Length > 0 && !isReadOnly)
				CreateRecordingNumber();

			twoColumns = _picture != null || _logo != null || _noteLabel != null;
			extraHeight = isReadOnly ? 0 : 20;
			foreach (Control ctrl in Controls)
			{
				TextField field = ctrl as TextField;
				if (field != null && field.MeasureLabelWidth() > _labelWidth)
					_labelWidth = field.MeasureLabelWidth();
			}
			ResumeLayout(false);
		}

		/// <summary>
		/// The place on the SIM, stepping through the free places only.
		/// </summary>
		private void CreateRecordingNumber()
		{
			_lblRecordingNumber = new Label();
			_lblRecordingNumber.Text = "  " + Localize("LB_RECORDING_NUMBER") + ":";
			_lblRecordingNumber.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(_lblRecordingNumber);
			_nupRecordingNumber = new CountBox();
			_nupRecordingNumber.Minimum = _indexMin;
			_nupRecordingNumber.Maximum = Math.Max(_indexMin, _indexMax);
			int current;
			if (!int.TryParse(contactRecord.MeId, out current) || current < _indexMin || current > _indexMax)
				current = _freePositions[0];
			_indexCurrent = Math.Max(0, FindFreePosition(current));
			_nupRecordingNumber.Value = current;
			_nupRecordingNumber.UpButtonPressed += new CountBox.ButtonPressedHandler(SelectNextFreePosition);
			_nupRecordingNumber.DownButtonPressed += new CountBox.ButtonPressedHandler(SelectPreviousFreePosition);
			_nupRecordingNumber.ValueChanged += new EventHandler(OnRecordingNumberChanged);
			_nupRecordingNumber.KeyPress += new KeyPressEventHandler(OnRecordingNumberKeyPress);
			_nupRecordingNumber.KeyUp += new KeyEventHandler(OnRecordingNumberKeyUp);
			Controls.Add(_nupRecordingNumber);
			_recordingNumberIcon = new PictureBox();
			_recordingNumberIcon.Size = new Size(16, 16);
			_recordingNumberIcon.Image = DrawIcon('#');
			Controls.Add(_recordingNumberIcon);
		}

		/// <summary>
		/// The length the folder allows for the field: 0 when it keeps none of it, -1 when it
		/// sets no limit.
		/// </summary>
		private int FieldLength(Capabilities.CapabilityFlag iFlag)
		{
			if (!capabilities.HasFlag(iFlag))
				return 0;
			return capabilities.GetLength(iFlag);
		}

		/// <summary>
		/// How many entries of the list the folder keeps; 0 when it keeps none or names no count.
		/// </summary>
		private int GroupSize(Capabilities.CapabilityFlag iFlag)
		{
			if (!capabilities.HasFlag(iFlag))
				return 0;
			return Math.Max(0, capabilities.GetMaxCount(iFlag));
		}

		/// <summary>
		/// The kinds the entries of a list may take, as the editor's bits (1 preferred, 2 home,
		/// 4 work, 8 fax, 16 mobile, 128 other), from the kinds the folder declares; a list of
		/// several entries may also mark one preferred.
		/// </summary>
		private int AllowedKinds(Capabilities.CapabilityFlag iFlag)
		{
			FieldKind kinds = capabilities.GetKindMask(iFlag);
			foreach (FieldKind kind in capabilities.GetKinds(iFlag))
				kinds |= kind;
			int allowed = 0;
			if ((kinds & (FieldKind.TEL_INT_HOME | FieldKind.ADDR_PERS)) != 0)
				allowed |= 2;
			if ((kinds & (FieldKind.TEL_INT_BUS | FieldKind.TEL_INT_FAX_BUS | FieldKind.ADDR_BUS)) != 0)
				allowed |= 4;
			if ((kinds & (FieldKind.TEL_INT_FAX | FieldKind.TEL_INT_FAX_BUS)) != 0)
				allowed |= 8;
			if ((kinds & FieldKind.TEL_INT_MOBILE) != 0)
				allowed |= 16;
			if ((kinds & FieldKind.TEL_INT_OTHER) != 0)
				allowed |= 128;
			if (GroupSize(iFlag) > 1 && iFlag != Capabilities.CapabilityFlag.Address)
				allowed |= 1;
			return allowed;
		}

		private FieldGroup AddGroup(FieldGroup iGroup, Contact.TypedValue[] iValues, string[] iTemplates)
		{
			Controls.Add(iGroup);
			iGroup.Load(iValues ?? new Contact.TypedValue[0], iTemplates);
			return iGroup;
		}

		/// <summary>
		/// Checks the fields before they are saved: a mandatory name must be given and the
		/// picture must fit the folder. What fails is told, and false keeps the editor open.
		/// </summary>
		public bool ValidateFields()
		{
			string message = null;
			if (capabilities.IsMandatory(Capabilities.CapabilityFlag.Name) && _lastName != null && _lastName.Text.Trim().Length == 0)
				message = Localize("MG_NAME_REQUIRED");
			else if (_picture != null && !capabilities.AcceptsImage(_picture.Value))
				message = Localize("MG_PICTURE_TOO_LARGE");
			if (message == null)
				return true;
			new AppError(Localize("LB_ERROR"), message).ShowDialog(this);
			return false;
		}

		/// <summary>
		/// A 16x16 icon drawn from one character (+, - or #), the look of the list buttons.
		/// </summary>
		protected static Image DrawIcon(char iSign)
		{
			Bitmap icon = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(icon))
			using (Pen pen = new Pen(Color.SteelBlue, 2))
			{
				g.Clear(Color.Transparent);
				g.DrawEllipse(Pens.SteelBlue, 0, 0, 15, 15);
				if (iSign == '#')
				{
					g.DrawLine(pen, 4, 6, 12, 6);
					g.DrawLine(pen, 4, 10, 12, 10);
					g.DrawLine(pen, 6, 4, 6, 12);
					g.DrawLine(pen, 10, 4, 10, 12);
				}
				else
				{
					g.DrawLine(pen, 4, 8, 12, 8);
					if (iSign == '+')
						g.DrawLine(pen, 8, 4, 8, 12);
				}
			}
			return icon;
		}

		protected partial class TextField
		{
			private TextBox textBox;

			/// <summary>
			/// Builds the label and the edit box: a list of the folder's values when iTemplates
			/// are given, else a text box; iFilter, when given, holds the characters allowed.
			/// The name's shorter limit for Unicode text (iMaxUnicodeLen) is applied on save.
			/// </summary>
			public void Create(string iName, string iValue, int iMaxLen, string iFilter, string[] iTemplates, int iMaxUnicodeLen)
			{
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				UpdateStyles();
				filter = iFilter;
				maxLength = iMaxLen;
				label = new Label();
				Controls.Add(label);
				label.AutoSize = true;
				label.Text = "  " + iName + ":";
				label.TextAlign = ContentAlignment.MiddleLeft;
				if (iTemplates != null && !owner.ReadOnly)
				{
					comboBox = new ComboBox();
					comboBox.DropDownStyle = ComboBoxStyle.DropDown;
					comboBox.Items.AddRange(iTemplates);
					if (maxLength > 0)
						comboBox.MaxLength = maxLength;
					comboBox.Text = iValue ?? "";
					comboBox.TextChanged += new EventHandler(OnEditTextChanged);
					comboBox.KeyPress += new KeyPressEventHandler(OnEditKeyPress);
					Controls.Add(comboBox);
				}
				else
				{
					textBox = new TextBox();
					if (maxLength > 0)
						textBox.MaxLength = maxLength;
					textBox.Text = iValue ?? "";
					textBox.ReadOnly = owner.ReadOnly;
					textBox.TextChanged += new EventHandler(OnEditTextChanged);
					textBox.KeyPress += new KeyPressEventHandler(OnEditKeyPress);
					Controls.Add(textBox);
				}
				Height = EditCtrl.Height;
			}

			/// <summary>
			/// The width the label's text needs, with its margin.
			/// </summary>
			public int MeasureLabelWidth()
			{
				return GetLabelWidth + 6;
			}
		}

		protected partial class FieldControl
		{
			/// <summary>
			/// A kind chosen in the kind menu: "preferred" moves the entry first in its list,
			/// any other kind is switched on or off.
			/// </summary>
			public void OnKindSelected(object sender, EventArgs e)
			{
				KindMenuItem item = (KindMenuItem)sender;
				if (item.KindValue == 1)
				{
					FieldGroup group = Parent as FieldGroup;
					if (group != null)
						group.MakePrimary(this);
				}
				else
				{
					address.AddrType = address.AddrType ^ item.KindValue;
				}
				RefreshLabel();
				owner.NotifyChanged(true);
			}

			/// <summary>
			/// The remove button beside the entry and the add button below it, handled by the
			/// list that holds the entry.
			/// </summary>
			protected void CreateButtons()
			{
				FieldGroup group = (FieldGroup)Parent;
				removeIcon = new PictureBox();
				removeIcon.Image = DrawIcon('-');
				removeIcon.Size = new Size(16, 16);
				removeIcon.Cursor = Cursors.Hand;
				removeIcon.Click += new EventHandler(group.OnItemRemoved);
				removeIcon.Hide();
				Controls.Add(removeIcon);
				addIcon = new PictureBox();
				addIcon.Image = DrawIcon('+');
				addIcon.Size = new Size(16, 16);
				addIcon.Cursor = Cursors.Hand;
				addIcon.Click += new EventHandler(group.OnItemsChanged);
				addIcon.Hide();
				Controls.Add(addIcon);
				addLabel = new Label();
				addLabel.AutoSize = true;
				addLabel.Text = Localize("LB_ADD_ENTRY");
				addLabel.Cursor = Cursors.Hand;
				addLabel.Click += new EventHandler(group.OnItemsChanged);
				addLabel.Hide();
				Controls.Add(addLabel);
			}

			protected Button CreateKindButton()
			{
				Button button = new Button();
				button.Size = new Size(16, 16);
				button.FlatStyle = FlatStyle.Flat;
				button.Text = "v";
				button.Font = new Font(FontFamily.GenericSansSerif, 6f);
				button.TabStop = false;
				Controls.Add(button);
				return button;
			}
		}

		protected partial class PhoneField
		{
			private TextBox textBox;

			/// <summary>
			/// Builds the entry of iAddress: its label (the kind, or iName), the kind button and
			/// menu when kinds may be chosen, the edit box, and the add and remove buttons.
			/// </summary>
			public void Create(string iName, Contact.TypedValue iAddress, int iMaxLength, string iFilter, int iAllowedKinds, string[] iTemplates)
			{
				address = iAddress;
				defaultName = iName;
				filter = iFilter;
				allowedKinds = iAllowedKinds;
				label = new Label();
				label.AutoSize = true;
				label.TextAlign = ContentAlignment.MiddleLeft;
				Controls.Add(label);
				if (!owner.ReadOnly && IsFieldTypeCanBeChanged)
				{
					label.MouseDown += new MouseEventHandler(OnLabelMouseDown);
					kindButton = CreateKindButton();
					kindButton.Click += new EventHandler(OnKindButtonClick);
				}
				if (iTemplates != null && !owner.ReadOnly)
				{
					comboBox = new ComboBox();
					comboBox.Items.AddRange(iTemplates);
					if (iMaxLength > 0)
						comboBox.MaxLength = iMaxLength;
					comboBox.Text = iAddress.Value;
					comboBox.TextChanged += new EventHandler(OnEditTextChanged);
					comboBox.KeyPress += new KeyPressEventHandler(OnEditKeyPress);
					Controls.Add(comboBox);
				}
				else
				{
					textBox = new TextBox();
					if (iMaxLength > 0)
						textBox.MaxLength = iMaxLength;
					textBox.Text = iAddress.Value;
					textBox.ReadOnly = owner.ReadOnly;
					textBox.TextChanged += new EventHandler(OnEditTextChanged);
					textBox.KeyPress += new KeyPressEventHandler(OnEditKeyPress);
					Controls.Add(textBox);
				}
				rowHeight = EditCtrl.Height;
				CreateButtons();
				RefreshLabel();
			}
		}

		protected partial class AddressField
		{
			/// <summary>
			/// Builds the address box of iAddress (a postal address) with its title, kind menu,
			/// and the add and remove buttons.
			/// </summary>
			public void Create(Contact.TypedValue iAddress, string iName, int iAllowedKinds)
			{
				address = iAddress;
				defaultName = iName;
				allowedKinds = iAllowedKinds;
				box = new AddressBox(owner, (Contact.PostalAddress)iAddress);
				Controls.Add(box);
				box.CreateControls();
				if (!owner.ReadOnly && IsFieldTypeCanBeChanged)
				{
					kindButton = CreateKindButton();
					kindButton.Click += new EventHandler(OnKindButtonClick);
					kindButton.BringToFront();
				}
				CreateButtons();
				box.SetTitle(GetKindLabel(defaultName));
				box.ContextMenuStrip = BuildKindMenu();
			}
		}

		protected partial class PhotoBox
		{
			/// <summary>
			/// The right button opens the picture's menu: cut, copy, paste and delete.
			/// </summary>
			private void OnPictureMouseDown(object sender, MouseEventArgs e)
			{
				if (e.Button != MouseButtons.Right || owner.ReadOnly)
					return;
				ContextMenuStrip menu = new ContextMenuStrip();
				AddMenuItem(menu, "cut", Localize("LB_CUT"), imageData != null);
				AddMenuItem(menu, "copy", Localize("LB_COPY"), imageData != null);
				AddMenuItem(menu, "paste", Localize("LB_PASTE"), Clipboard.ContainsImage());
				AddMenuItem(menu, "delete", Localize("LB_DELETE"), imageData != null);
				menu.Renderer = new ToolStripProfessionalRenderer(Localizer2.CurSkin.ColorTable);
				Localizer2.CurSkin.ApplyStyleToControl(menu);
				menu.Show(this, e.Location);
			}

			private void AddMenuItem(ContextMenuStrip iMenu, string iName, string iText, bool iEnabled)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(iText, null, new EventHandler(OnMenuItemClick));
				item.Name = iName;
				item.Enabled = iEnabled;
				iMenu.Items.Add(item);
			}

			private void OnPictureDragOver(object sender, DragEventArgs e)
			{
				if (!owner.ReadOnly && e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}

			/// <summary>
			/// An empty picture shows its frame.
			/// </summary>
			private void OnPicturePaint(object sender, PaintEventArgs e)
			{
				if (Image == null)
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
			}

			/// <summary>
			/// Reads the pending picture (a file, or the clipboard), fits it within the largest
			/// size the folder takes, and hands its JPEG bytes to the box on the window's thread.
			/// </summary>
			private void LoadImageThread()
			{
				byte[] data = null;
				try
				{
					Image source = null;
					if (pendingSource == ImageSource.BitmapFromClipBoard)
						source = Clipboard.GetImage();
					else if (pendingFile.Length > 0)
						source = Image.FromFile(pendingFile);
					if (source != null)
					{
						using (source)
							data = EncodePicture(source, owner.capabilities.ImageMaxWidth, owner.capabilities.ImageMaxHeight);
					}
				}
				catch (Exception ex)
				{
					k.Logger.a("Contact picture not loaded: " + ex.Message);
				}
				if (data == null)
					return;
				if (IsHandleCreated)
					BeginInvoke(new MethodInvoker(delegate { ApplyImage(data, true); }));
				else
					ApplyImage(data, true);
			}

			/// <summary>
			/// The picture as JPEG, scaled down to iMaxWidth x iMaxHeight when those are set.
			/// </summary>
			public static byte[] EncodePicture(Image iSource, int iMaxWidth, int iMaxHeight)
			{
				double scale = 1d;
				if (iMaxWidth > 0 && iSource.Width > iMaxWidth)
					scale = (double)iMaxWidth / iSource.Width;
				if (iMaxHeight > 0 && iSource.Height * scale > iMaxHeight)
					scale = (double)iMaxHeight / iSource.Height;
				int width = Math.Max(1, (int)(iSource.Width * scale));
				int height = Math.Max(1, (int)(iSource.Height * scale));
				using (Bitmap bitmap = new Bitmap(width, height))
				using (MemoryStream stream = new MemoryStream())
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.White);
						g.DrawImage(iSource, 0, 0, width, height);
					}
					bitmap.Save(stream, ImageFormat.Jpeg);
					return stream.ToArray();
				}
			}

			/// <summary>
			/// Shows the picture iBitmap (null for none); iNotify tells the editor of the change.
			/// </summary>
			private void ApplyImage(byte[] iBitmap, bool iNotify)
			{
				Image shown = null;
				if (iBitmap != null && iBitmap.Length > 0)
				{
					try
					{
						using (MemoryStream stream = new MemoryStream(iBitmap))
						using (Image decoded = Image.FromStream(stream))
							shown = new Bitmap(decoded);
					}
					catch (ArgumentException)
					{
						shown = null;
					}
				}
				Image old = Image;
				imageData = shown != null ? iBitmap : null;
				SizeMode = PictureBoxSizeMode.Zoom;
				Image = shown;
				if (old != null)
					old.Dispose();
				if (iNotify)
				{
					modified = true;
					owner.NotifyChanged(false);
				}
				if (this == owner._picture && owner._clearPicture != null)
					owner._clearPicture.Enabled = !owner.ReadOnly && imageData != null && ((ILengthLimit)owner.capabilities).IsPictureSupported();
			}
		}
	}
}
