/*
 * Runs a dialog that edits one shortcut: its name, the kind of application it starts, the program
 * or address to run, and which connection option goes with it. LoadShortcut copies an existing
 * shortcut into the controls. The validating handlers and OnOkClicked check the name and turn the
 * application text into applicationName and arguments, which callers read back through the
 * read-only properties once DialogResult is OK. SetDashboardShortcutBook must be given a store
 * before the name box validates, because the duplicate-name check calls it without a null test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

using DORRITIX.Software.SystemTools.Log;
using App.Dialogs;
using Shortcut = App.Dialogs.Shortcut;
using Quasato.Connection;
using App.Logging;

namespace ConnectionParameters
{
	public partial class ShortcutForm : Form
	{
		/// <summary>
		/// Looked up for duplicate names: Find in the name validator, ShortcutList in
		/// ShortcutExists.
		/// </summary>
		private ShortcutStore shortcutStore;
		private Shortcut shortcutToModify;
		/// <summary>
		/// Name the shortcut had when loaded, so keeping that name is not reported as a duplicate.
		/// It stays null if LoadShortcut was never called, and then every existing name counts as
		/// taken.
		/// </summary>
		private string originalName;
		/// <summary>
		/// Regular expression whose named groups prg and args split the application text into
		/// program and arguments. On a failed match both groups read as empty strings.
		/// </summary>
		private string applicationPattern;
		/// <summary>
		/// Result of ResolveApplication: a full program path, or the raw text when it is a URI or
		/// www address.
		/// </summary>
		private string applicationName;

		private string arguments;
		private IContainer components;
		private PictureBox pictureBoxShortcut;
		private Label label1;
		private RadioButton radioButtonAssociatedConnection;
		private RadioButton radioButtonAssociatedConnectionNone;
		private ErrorProvider errorProvider;
		private Label label4;
		private TextBox tbApplicationName;
		private Label label3;
		private Label label2;
		private TextBox tbShortcutName;
		private ComboBox comboBoxAssociatedConnection;
		private ComboBox comboBoxTypeOfApplication;
		private EasyLine easyLine1;
		private EasyLine easyLine2;
		private Button buttonCancel;
		private Button buttonOk;
		private Button buttonBrowse;
		private EasyLine easyLine3;
		private RadioButton rbUseSmartConnect;

		public ShortcutStore SetDashboardShortcutBook { set { shortcutStore = value; } }
		[ReadOnly(true)]
		public string ShortcutName
		{
			get
			{
				return tbShortcutName.Text;
			}
		}
		[ReadOnly(true)]
		public string ApplicationName
		{
			get
			{
				return applicationName;
			}
		}
		[ReadOnly(true)]
		public string Args
		{
			get
			{
				return arguments;
			}
		}
		[ReadOnly(true)]
		public int ApplicationType
		{
			get
			{
				// Index 0 is a standard application, 1 an internet one and 2 a message one, as
				// mapped in LoadShortcut. It is -1 when nothing is selected.
				return comboBoxTypeOfApplication.SelectedIndex;
			}
		}

		[ReadOnly(true)]
		public bool UseAssociatedConnection
		{
			get
			{
				return radioButtonAssociatedConnection.Checked;
			}
		}

        [ReadOnly(true)]
        public bool UseSmartConnect 
        {
            get 
            {
                return rbUseSmartConnect.Checked;
            }
        }	

		[ReadOnly(true)]
		public string AssociatedConnection
		{
			get
			{
				// Only the profile radio button yields a name; None and smart connect both give
				// null.
				if (radioButtonAssociatedConnection.Checked)
				{
					return comboBoxAssociatedConnection.SelectedItem.ToString();
				}
				return null;
			}
		}
		[ReadOnly(true)]
		public Type AssociatedConnectionType
		{
			get
			{
				if (radioButtonAssociatedConnection.Checked)
				{
					ConnectionItem selectedItem = comboBoxAssociatedConnection.SelectedItem as ConnectionItem;
					if (selectedItem != null)
					{
						return selectedItem.GetItemType;
					}
					// Items that are not ConnectionItem fall back to Object, as does an unchecked
					// button below.
					return (typeof(Object));
				}
				return typeof(Object);
			}
		}

		public Shortcut ShortcutToModify { set { shortcutToModify = value; } }


		public void ApplyBackColor(Color backcolor)
		{
		}

		public void LoadShortcut(Shortcut shortcutToModify)
		{
			if(shortcutToModify == null)
			{
				SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "SetShortcutInfo: Invalid parameters.");
				return;
			}

			tbShortcutName.Text = shortcutToModify.Name;
			originalName = tbShortcutName.Text;

			// Setting SelectedIndex raises OnApplicationTypeChanged, which enables or disables the
			// text box and Browse button. The stored application name is only copied for standard
			// applications.
			switch (shortcutToModify.ApplicationType)
			{
				case ApplicationKind.StandardApplication:
					comboBoxTypeOfApplication.SelectedIndex = 0;
					tbApplicationName.Text = shortcutToModify.ApplicationName;
					break;

				case ApplicationKind.InternetApplication:
					comboBoxTypeOfApplication.SelectedIndex = 1;
					tbApplicationName.Enabled = false;
					break;

				case ApplicationKind.MessageApplication:
					comboBoxTypeOfApplication.SelectedIndex = 2;
					tbApplicationName.Enabled = false;
					break;
			}

			radioButtonAssociatedConnectionNone.Checked = (!shortcutToModify.UseAssociatedConnection);
			radioButtonAssociatedConnection.Checked = shortcutToModify.UseAssociatedConnection;
			
			// Smart connect is only ever switched on here. Checking it unchecks the other radio
			// buttons in the same group.
			if (shortcutToModify.UseSmartConnect) 
			{
			    rbUseSmartConnect.Checked = true;
			}

			// FindStringExact compares against each item's display text, the
			// ConnectionItem.ToString value, and returns -1 when there is no match, leaving the
			// selection as it was. Selecting an entry raises OnAssociatedConnectionChanged, which
			// resets the radio buttons from the new index.
			int indexFound = comboBoxAssociatedConnection.FindStringExact(shortcutToModify.AssociatedConnection);

			if (indexFound >= 0)
			{
				comboBoxAssociatedConnection.SelectedIndex = indexFound;
			}
		}

		/// <summary>
		/// Letters, digits and spaces pass, as do only the punctuation marks ( ) # . _ -. For
		/// example "Mail (2)" is valid, "a/b" fails because '/' is other punctuation, and "a+b"
		/// fails because '+' is a math symbol. An empty name is invalid.
		/// </summary>
		private bool IsShortcutNameValid()
		{
			if (tbShortcutName.Text.Length == 0)
			{
				return false;
			}

			bool invalidName = false;
			// Check for valid name
			foreach (char c in tbShortcutName.Text)
			{
				// The |= keeps the result true once any character fails, so the loop does not need
				// to stop early.
				invalidName |= (char.IsPunctuation(c) && (c != '(' && c != ')' && c != '#' && c != '.' && c != '_' && c != '-')) ||
					char.IsControl(c) ||
					(char.IsSeparator(c) && c != ' ') ||
					char.IsSymbol(c);
			}

			return !invalidName;
		}

		// Form event handlers
		private void OnShortcutNameValidating(object sender, CancelEventArgs e)
		{
			if(tbShortcutName.Text.Length == 0)
			{
				errorProvider.SetError(tbShortcutName, Localizer2.Localizer.Translate("ER_INFO_REQUIRED"));
				e.Cancel = true;
				return;
			}
			
			if (!IsShortcutNameValid())
			{
				errorProvider.SetError(tbShortcutName, Localizer2.Localizer.Translate("ER_INVALID_CHARACTERS"));
				e.Cancel = true;
				return;
			}

			// The duplicate test is skipped while the name still equals the loaded one, so editing
			// a shortcut without renaming it passes.
			if(originalName != tbShortcutName.Text && shortcutStore.Find(tbShortcutName.Text) != null)
			{
				errorProvider.SetError(tbShortcutName, Localizer2.Localizer.Translate("ER_SHORTCUT_NAME_ALREADY_EXIST"));
				e.Cancel = true;
				return;
			}


			errorProvider.SetError(tbShortcutName, "");
			e.Cancel = false;
		}

		/// <summary>
		/// Turns the application text into applicationName and arguments and returns false if
		/// neither a file nor an address can be found. An existing file is taken whole with no
		/// arguments. Otherwise the regex splits off the program and tries it as given, then in
		/// each PATH folder as is, with .exe and with .bat. For example "notepad a.txt" split into
		/// notepad and a.txt, found as notepad.exe in a PATH folder, rewrites the box to that full
		/// path plus " a.txt". On the next run that rewritten text takes the existing-program
		/// branch and gives the same result.
		/// </summary>
		private bool ResolveApplication()
		{
			// Verify for existing application.
			try
			{
				if (!File.Exists(tbApplicationName.Text.Trim()))
				{
					string applicationWithParams = tbApplicationName.Text.Trim();
					Match m = Regex.Match(applicationWithParams, applicationPattern);
					if(m.Success)
					{
						applicationWithParams = m.Groups["prg"].Value;
					}

					if (!File.Exists(applicationWithParams))
					{
						// Verify for application in path
						string path = Environment.GetEnvironmentVariable("path");
						// Entries are taken in PATH order, and the first folder that holds a match
						// wins.
						string[] folders = path.Split(new char[] { ';' });
						string fullAppFileName = null;
						bool appFound = false;

						foreach (string folder in folders)
						{
							fullAppFileName = folder;
							if (!fullAppFileName.EndsWith("\\"))
							{
								fullAppFileName += "\\";
							}
							fullAppFileName += applicationWithParams;


							if (File.Exists(fullAppFileName))
							{
								applicationName = fullAppFileName;
								arguments = m.Groups["args"].Value;
								tbApplicationName.Text = String.Format("{0} {1}", applicationName, arguments);
								appFound = true;
								break;
							}

							if (File.Exists(fullAppFileName + ".exe"))
							{
								applicationName = fullAppFileName + ".exe";
								arguments = m.Groups["args"].Value;
								tbApplicationName.Text = String.Format("{0} {1}", applicationName, arguments);

								appFound = true;
								break;
							}

							if (File.Exists(fullAppFileName + ".bat"))
							{
								applicationName = fullAppFileName + ".bat";
								arguments = m.Groups["args"].Value;
								tbApplicationName.Text = String.Format("{0} {1}", applicationName, arguments);

								appFound = true;
								break;
							}

						}

						if (!appFound)
						{
							// Verify for WWW or URI 
							if (!(Uri.IsWellFormedUriString(tbApplicationName.Text, UriKind.Absolute) ||
								File.Exists(tbApplicationName.Text) ||
								(Uri.IsWellFormedUriString(tbApplicationName.Text, UriKind.Relative) &&
									tbApplicationName.Text.ToLower().StartsWith("www"))))
							{
								return false;
							}

							applicationName = tbApplicationName.Text;
						}
					}
					else
					{
						// A program that exists as given is kept with its path, and its arguments
						// are kept as well.
						applicationName = applicationWithParams;
						arguments = m.Groups["args"].Value;
						tbApplicationName.Text = String.Format("{0} {1}", applicationName, arguments);
					}
				}
				else
				{
					applicationName = tbApplicationName.Text.Trim();
					arguments = String.Empty;
				}
			}
			catch(ArgumentOutOfRangeException ex)
			{
				SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, ex.Message + ex.StackTrace);
				return false;
			}
			catch(ArgumentException ex)
			{
				SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, ex.Message + ex.StackTrace);
				return false;
			}

			return true;
		}

        private void OnApplicationNameValidating(object sender, CancelEventArgs e)
		{
			if(!ResolveApplication())
			{
				errorProvider.SetError(tbApplicationName, Localizer2.Localizer.Translate("ER_INVALID_APPLICATION_NAME"));
				e.Cancel = true;
				return;
			}

			errorProvider.SetError(tbApplicationName, "");
			e.Cancel = false;
		}

		/// <summary>
		/// Sets an error on the first failed check only, because of the else-if chain. The
		/// application is checked only for standard applications (type 0), and the check calls
		/// ResolveApplication, which may rewrite the text box. Duplicate names are handled in
		/// OnOkClicked, not here.
		/// </summary>
		private bool ValidateInputs()
		{
			bool err = false;
			if(tbShortcutName.Text.Length == 0)
			{
				errorProvider.SetError(tbShortcutName, Localizer2.Localizer.Translate("ER_INFO_REQUIRED"));
				err = true;
			}
			else if (!IsShortcutNameValid())
			{
				errorProvider.SetError(tbShortcutName, Localizer2.Localizer.Translate("ER_INVALID_CHARACTERS"));
				err = true;
			}
			else if(this.ApplicationType == 0)
			{
				if(tbApplicationName.Text.Length == 0)
				{
					errorProvider.SetError(tbApplicationName, Localizer2.Localizer.Translate("ER_INFO_REQUIRED"));
					err = true;
				}
				else if(!ResolveApplication())
				{
					errorProvider.SetError(tbApplicationName, Localizer2.Localizer.Translate("ER_INVALID_APPLICATION_NAME"));
					err = true;
				}
			}
			return (!err);
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison and returns false when there is no store or no
		/// list.
		/// </summary>
		private bool ShortcutExists(string name)
		{
			bool ret = false;

			if(shortcutStore != null)
			{
				Shortcut[] arr = shortcutStore.ShortcutList;
				if(arr != null && arr.Length > 0)
				{
					foreach(Shortcut shortcut in arr)
					{
						if(shortcut.Name == name)
						{
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}

		private void OnBrowseClicked(object sender, EventArgs e)
		{
			SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Info, "DashboardShortcutForm.btOpenDialog_Clicked");

			// Get file selection.
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			openFileDialog.Filter = Localizer2.Localizer.Translate("LB_ALL_FILES");

			openFileDialog.Multiselect = false;
			// FilterIndex is 1-based, so this selects the second filter pair in the translated
			// filter string.
			openFileDialog.FilterIndex = 2;
			openFileDialog.RestoreDirectory = true;

			if (openFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Info, "DashboardShortcutForm.btOpenDialog_Clicked: Operation aborted");
				return;
			}

			tbApplicationName.Text = openFileDialog.FileName;
		}

        /// <summary>
        /// If the new name is taken, suffixes from 2 to 99 are tried in turn. For example, with
        /// "Mail" and "Mail (2)" both taken, the name becomes "Mail (3)". If all 98 are taken, the
        /// name is left unchanged and the dialog still closes with OK.
        /// </summary>
        private void OnOkClicked(object sender, EventArgs e)
		{
			if(ValidateInputs())
			{
				if (originalName != tbShortcutName.Text && ShortcutExists(tbShortcutName.Text))
				{
					int count = 2;
					bool done = false;
					string newName = "";
					while (!done && count < 100)
					{
						newName = String.Format("{0} ({1})", tbShortcutName.Text, count);
						done = !ShortcutExists(newName);
						++count;
					}
					if (done)
					{
						tbShortcutName.Text = newName;
					}
				}

				DialogResult = DialogResult.OK;
				Close();
			}
		}

        /// <summary>
        /// Nothing to do: the Cancel button's DialogResult closes the dialog, and its
        /// CausesValidation is false so a failing Validating handler cannot block it.
        /// </summary>
        private void OnCancelClicked(object sender, EventArgs e)
		{
		}

		private void OnApplicationTypeChanged(object sender, EventArgs e)
		{
			// If the application is a standard application, then the name of the application
			// is selectable, otherwise it is not.

			bool isStandardApplication = (comboBoxTypeOfApplication.SelectedIndex == 0);
			tbApplicationName.Enabled = isStandardApplication;
			buttonBrowse.Enabled = isStandardApplication;
		}

		private void OnAssociatedConnectionChanged(object sender, EventArgs e)
		{
			// If the selected index is greater than zero that means is a valid Associated Connection
			// otherwise, means 'None' is selected.
			if (comboBoxAssociatedConnection.SelectedIndex > 0)
			{
				radioButtonAssociatedConnectionNone.Checked = false;
				radioButtonAssociatedConnection.Checked = true;
			}
			else
			{
				radioButtonAssociatedConnectionNone.Checked = true;
				radioButtonAssociatedConnection.Checked = false;
			}
		}

		// Radio Buttons Events
		private void OnNoneCheckedChanged(object sender, EventArgs e)
		{
			comboBoxAssociatedConnection.Enabled = false;
		}

		private void OnSmartConnectCheckedChanged(object sender, EventArgs e)
		{
			comboBoxAssociatedConnection.Enabled = false;
		}

		private void OnUsingProfileCheckedChanged(object sender, EventArgs e)
		{
			comboBoxAssociatedConnection.Enabled = true;
		}

		/// <summary>
		/// Clears any earlier name error as soon as the user edits the text.
		/// </summary>
		private void OnShortcutNameTextChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(tbShortcutName, "");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls. The error provider is created with the components
		/// container, so Dispose releases it. The None radio button starts checked, and Cancel does
		/// not trigger validation.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBoxShortcut = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxAssociatedConnection = new System.Windows.Forms.ComboBox();
            this.radioButtonAssociatedConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonAssociatedConnectionNone = new System.Windows.Forms.RadioButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.tbApplicationName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxTypeOfApplication = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbShortcutName = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.rbUseSmartConnect = new System.Windows.Forms.RadioButton();
            this.easyLine3 = new EasyLine();
            this.easyLine2 = new EasyLine();
            this.easyLine1 = new EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxShortcut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxShortcut
            // 
            this.pictureBoxShortcut.Location = new System.Drawing.Point(10, 12);
            this.pictureBoxShortcut.Name = "pictureBoxShortcut";
            this.pictureBoxShortcut.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxShortcut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxShortcut.TabIndex = 13;
            this.pictureBoxShortcut.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(374, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "_LB_SHORTCUTS_INFO";
            // 
            // comboBoxAssociatedConnection
            // 
            this.comboBoxAssociatedConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAssociatedConnection.FormattingEnabled = true;
            this.comboBoxAssociatedConnection.Location = new System.Drawing.Point(151, 282);
            this.comboBoxAssociatedConnection.Name = "comboBoxAssociatedConnection";
            this.comboBoxAssociatedConnection.Size = new System.Drawing.Size(281, 21);
            this.comboBoxAssociatedConnection.TabIndex = 13;
            this.comboBoxAssociatedConnection.SelectedIndexChanged += new System.EventHandler(this.OnAssociatedConnectionChanged);
            // 
            // radioButtonAssociatedConnection
            // 
            this.radioButtonAssociatedConnection.AutoSize = true;
            this.radioButtonAssociatedConnection.Location = new System.Drawing.Point(15, 259);
            this.radioButtonAssociatedConnection.Name = "radioButtonAssociatedConnection";
            this.radioButtonAssociatedConnection.Size = new System.Drawing.Size(135, 17);
            this.radioButtonAssociatedConnection.TabIndex = 12;
            this.radioButtonAssociatedConnection.Text = "_LB_USING_PROFILE";
            this.radioButtonAssociatedConnection.CheckedChanged += new System.EventHandler(this.OnUsingProfileCheckedChanged);
            // 
            // radioButtonAssociatedConnectionNone
            // 
            this.radioButtonAssociatedConnectionNone.AutoSize = true;
            this.radioButtonAssociatedConnectionNone.Checked = true;
            this.radioButtonAssociatedConnectionNone.Location = new System.Drawing.Point(15, 212);
            this.radioButtonAssociatedConnectionNone.Name = "radioButtonAssociatedConnectionNone";
            this.radioButtonAssociatedConnectionNone.Size = new System.Drawing.Size(81, 17);
            this.radioButtonAssociatedConnectionNone.TabIndex = 10;
            this.radioButtonAssociatedConnectionNone.TabStop = true;
            this.radioButtonAssociatedConnectionNone.Text = "_LB_NONE";
            this.radioButtonAssociatedConnectionNone.CheckedChanged += new System.EventHandler(this.OnNoneCheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(139, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "_LB_APPLICATION_NAME";
            // 
            // tbApplicationName
            // 
            this.tbApplicationName.Location = new System.Drawing.Point(10, 165);
            this.tbApplicationName.MaxLength = 2048;
            this.tbApplicationName.Name = "tbApplicationName";
            this.tbApplicationName.Size = new System.Drawing.Size(324, 20);
            this.tbApplicationName.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "_LB_APPLICATION_TYPE";
            // 
            // comboBoxTypeOfApplication
            // 
            this.comboBoxTypeOfApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTypeOfApplication.FormattingEnabled = true;
            this.comboBoxTypeOfApplication.Location = new System.Drawing.Point(186, 104);
            this.comboBoxTypeOfApplication.Name = "comboBoxTypeOfApplication";
            this.comboBoxTypeOfApplication.Size = new System.Drawing.Size(246, 21);
            this.comboBoxTypeOfApplication.TabIndex = 5;
            this.comboBoxTypeOfApplication.SelectedIndexChanged += new System.EventHandler(this.OnApplicationTypeChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "_LB_SHORTCUT_NAME";
            // 
            // tbShortcutName
            // 
            this.tbShortcutName.Location = new System.Drawing.Point(186, 78);
            this.tbShortcutName.MaxLength = 128;
            this.tbShortcutName.Name = "tbShortcutName";
            this.tbShortcutName.Size = new System.Drawing.Size(246, 20);
            this.tbShortcutName.TabIndex = 3;
            this.tbShortcutName.Validating += new System.ComponentModel.CancelEventHandler(this.OnShortcutNameValidating);
            this.tbShortcutName.TextChanged += new System.EventHandler(this.OnShortcutNameTextChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(357, 326);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "_LB_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(357, 162);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 8;
            this.buttonBrowse.Text = "_LB_BROWSE";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.OnBrowseClicked);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(276, 326);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 14;
            this.buttonOk.Text = "_LB_OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // rbUseSmartConnect
            // 
            this.rbUseSmartConnect.AutoSize = true;
            this.rbUseSmartConnect.Location = new System.Drawing.Point(15, 236);
            this.rbUseSmartConnect.Name = "rbUseSmartConnect";
            this.rbUseSmartConnect.Size = new System.Drawing.Size(168, 17);
            this.rbUseSmartConnect.TabIndex = 11;
            this.rbUseSmartConnect.TabStop = true;
            this.rbUseSmartConnect.Text = "_LB_USE_SMARTCONNECT";
            this.rbUseSmartConnect.UseVisualStyleBackColor = true;
            this.rbUseSmartConnect.CheckedChanged += new System.EventHandler(this.OnSmartConnectCheckedChanged);
            // 
            // easyLine3
            // 
            this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine3.Caption = "";
            this.easyLine3.Location = new System.Drawing.Point(10, 305);
            this.easyLine3.Name = "easyLine3";
            this.easyLine3.Size = new System.Drawing.Size(426, 15);
            this.easyLine3.TabIndex = 13;
            this.easyLine3.TitleLeftSpace = 0;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_ASSOCIATED_CONNECTION";
            this.easyLine2.Location = new System.Drawing.Point(10, 191);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(426, 15);
            this.easyLine2.TabIndex = 9;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_APPLICATION_TOBE_RUN";
            this.easyLine1.Location = new System.Drawing.Point(10, 50);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(426, 15);
            this.easyLine1.TabIndex = 1;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // ShortcutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 356);
            this.Controls.Add(this.rbUseSmartConnect);
            this.Controls.Add(this.easyLine3);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.comboBoxAssociatedConnection);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.radioButtonAssociatedConnection);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.radioButtonAssociatedConnectionNone);
            this.Controls.Add(this.comboBoxTypeOfApplication);
            this.Controls.Add(this.tbApplicationName);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxShortcut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbShortcutName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShortcutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_SHORTCUT_FORM";
            this.Load += new System.EventHandler(this.OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxShortcut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// One combo-box entry holding either a connection profile or a wireless network. If both
		/// are set, the profile takes precedence for the type and the display text.
		/// </summary>
		protected sealed class ConnectionItem
		{
			private ConnectionProfile connectionProfile;
			private AccessPointInformation accessPoint;
			public ConnectionProfile Profile { get { return connectionProfile; } set { connectionProfile = value; } }
			public AccessPointInformation Network { get { return accessPoint; } set { accessPoint = value; } }
			public Type GetItemType
			{
				get
				{
					if (connectionProfile != null)
					{
						return connectionProfile.GetType();
					}
					if (accessPoint != null)
					{
						return accessPoint.GetType();
					}
					return typeof(Object);
				}
			}
		    public ConnectionItem()
			{
				ClearConnection();
			}
			public ConnectionItem(ConnectionProfile profile)
			{
				connectionProfile = profile;
			}
            public ConnectionItem(AccessPointInformation network)
			{
				accessPoint = network;
			}
			public void ClearConnection()
			{
				connectionProfile = null;
				accessPoint = null;
			}
			/// <summary>
			/// This text is both what the combo box shows and what LoadShortcut matches with
			/// FindStringExact. It is the profile name, otherwise the network SSID, otherwise an
			/// empty string.
			/// </summary>
			public override string ToString()
			{
				if (connectionProfile != null)
				{
					return connectionProfile.Name;
				}
				if (accessPoint != null)
				{
					return accessPoint.Ssid;
				}
				return "";
			}
		}
	}
}
