/*
 * Lets the user pick a country, an operator and one or more predefined profiles, all held as
 * ProfileEntry items in owner-drawn lists. Choosing an operator passes its country code and mobile
 * code to FillOperatorsList, and typing a key jumps to the next item whose Name starts with that
 * character, wrapping to the top. Each change in the profile list sets either NextState or
 * TerminateState on the owning ConnectionsEditorForm, chosen by its ConnectionMaker.
 * CollectSelectedProfiles copies the chosen entries into the list that UsePredefinedProfiles
 * returns, so callers must call it before reading that property. NameComparer orders entries by
 * Name regardless of case.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters {
	/// <summary>
	/// Summary description for ProfilesSelection.
	/// </summary>
	public partial class ProfilesSelection : System.Windows.Forms.UserControl {
		/// <summary>
		/// Constructor
		/// </summary>
		public ProfilesSelection( ConnectionsEditorForm parent ) {
			//
			// Required for designer support.
			//
			InitializeComponent();

			// Kept so the profile list handler can set the parent's NextState or TerminateState.
			parentForm = parent;

			// The lists are created before BuildCountriesAndOperatorList runs, so they are
			// non-null by the time it does.
			countryProfiles     = new ArrayList();
			operatorProfiles    = new ArrayList();
			predefinedProfiles  = new ArrayList();

			selectedProfiles    = new ArrayList();

			// Build countries list
			BuildCountriesAndOperatorList();
		}

		//
		// Private Methods
		//
		/// <summary>
		/// Find profile name by specified country code
		/// </summary>
		private string FindTelephoneSection( string countryCode ) {
			// Stays empty when no country entry has the code; with duplicate codes the first entry
			// in countryProfiles wins.
			string name = "";

			foreach( ProfileEntry profile in countryProfiles ) {
				if( profile.Code == countryCode ) {
					name = profile.ProfileName;
					break;
				}
			}

			return name;
		}

		/// <summary>
		/// Find country index in the combo box by pu profile name
		/// </summary>
		private int FindCountryInCombo( string name ) {
			// -1 means no combo item has that ProfileName; with duplicates the lowest index is
			// returned.
			int index 							= -1;

			if( comboBoxCountries.Items.Count > 0 ) {
				for( int i = 0; i < comboBoxCountries.Items.Count; ++i ) {
					ProfileEntry profile			        = (ProfileEntry)comboBoxCountries.Items[ i ];
					if( profile != null ) {
						if( profile.ProfileName == name ) {
							index		        = i;
							break;
						}
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Show the modem info
		/// </summary>
		private void ShowModemInfo() {
			// With no operator selected (-1) there is nothing to pass on, so nothing is refreshed.
			if( ( comboBoxOperators.SelectedIndex == -1 ) || ( comboBoxOperators.SelectedIndex > comboBoxOperators.Items.Count ) ) {
				return;
			}

			ProfileEntry profile                          = (ProfileEntry)comboBoxOperators.Items[ comboBoxOperators.SelectedIndex ];
			if(  profile != null ) {
				// modem info
				string ci 						= "";
				// Empty strings stand for a missing code, e.g. CountryCode "" and Code "0" lead to
				// FillOperatorsList("", "").
				string mci 						= "";
								
				// get country code and mobile code
				if( profile.CountryCode.Length != 0 ) {
					ci							= profile.CountryCode;
				}
				// A Code of "0" is treated like an empty one, so mci stays empty for it.
				if( profile.Code.Length != 0 && profile.Code != "0" ) {
					mci							= profile.Code;
				}
				FillOperatorsList( ci, mci );
			}
		}

		/// <summary>
		/// mulptiply key searching
		/// </summary>
		private int FindItemInComboKeyboard( ComboBox combo, int key, int start ) {
			// -1 when no item from start to the end matches.
			int index = -1;
			
			for( int i = start; i < combo.Items.Count; ++i ) {
				ProfileEntry profile 							= (ProfileEntry)combo.Items[ i ];
				if( profile != null ) {
					// Only the first character of Name is compared with the key code cast to char,
					// so the match is case-sensitive; for a letter key WinForms reports the
					// uppercase code, so pressing A finds names starting with 'A' but not 'a'.
					string s		                = profile.Name.Substring( 0, 1 );
					if( s[ 0 ] == (char)key ) {
						index						= i;
						break;
					}
				}
			}

			return index;
		}

		/// <summary>
		/// keyboard navigation
		/// </summary>
		private int FindItemInCombo( ComboBox combo, int key ) {
			int index								= -1;

			if( combo.Items.Count > 0 ) {
				// The search begins just after the current item, so repeated presses of one key
				// step through every item with that initial; with nothing selected SelectedIndex
				// is -1 and start is 0.
				int start 							= combo.SelectedIndex + 1;
				index								= FindItemInComboKeyboard( combo, key, start );
				// Wrap-around: with 5 items, item 3 selected and the only match at 1, the first
				// pass checks index 4 only and fails, and the second pass from 0 returns 1. When
				// start is 0 the first pass already covered every item, so no retry is made.
				if( index == -1 && start > 0 ) {
					index							= FindItemInComboKeyboard( combo, key, 0 );
				}
			}

			return index;
		}

		/// <summary>
		/// Found countries list
		/// </summary>
	    private void comboBoxCountries_SelectedIndexChanged( object sender, System.EventArgs e ) {
			ShowSelectedCountry();
		}

		/// <summary>
		/// Found operators list
		/// </summary>
	    private void comboBoxOperators_SelectedIndexChanged( object sender, System.EventArgs e ) {
			// The range check keeps the cast below from reading outside the items.
			int index							= comboBoxOperators.SelectedIndex;
			
			if( index >= 0 && index < comboBoxOperators.Items.Count ) {
				ProfileEntry profile						= (ProfileEntry)comboBoxOperators.Items[ index ];
				if( profile != null ) {
					ShowModemInfo();
				}
			}
		}

		/// <summary>
		/// predefined profile selection change
		/// </summary>
		private void listBoxProfiles_SelectedIndexChanged( object sender, System.EventArgs e ) {
			// True while at least one profile is chosen, so clearing the selection turns the flag
			// off again.
			bool selected = false;

			if( listBoxProfiles.SelectedItems.Count > 0 ) {
				selected		= true;
			}

			// Only one of the two parent flags is driven, depending on how the connection is being
			// made.
			if( parentForm.ConnectionMaker == ConnectionChoice.CopyAndModifyPredefined ) {
				parentForm.NextState	= selected;
			} else {
				parentForm.TerminateState	= selected;
			}
		}

		/// <summary>
		/// draw item in list
		/// </summary>
	    private void comboBoxCountries_DrawItem( object sender, System.Windows.Forms.DrawItemEventArgs e ) {
			// The controls use OwnerDrawFixed, so nothing is painted unless this handler draws it;
			// out-of-range indexes are skipped.
			if( e.Index == -1 || e.Index >= comboBoxCountries.Items.Count) {
				return;
			}
			e.DrawBackground();

			ProfileEntry profile							= (ProfileEntry)comboBoxCountries.Items[ e.Index ];
			if( profile == null ) {
				return;
			}

			// Paints the item's Name, not its ProfileName, in the colours the event supplies, so a
			// selected row gets the highlight colours.
			e.Graphics.FillRectangle( new SolidBrush( e.BackColor), e.Bounds );
			e.Graphics.DrawString( profile.Name, this.Font, new SolidBrush( e.ForeColor), new RectangleF( e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height ));

			if( ( e.State & DrawItemState.Focus ) != 0) {
				e.DrawFocusRectangle();
			}
	    }

		/// <summary>
		/// draw item in list
		/// </summary>
	    private void comboBoxOperators_DrawItem( object sender, System.Windows.Forms.DrawItemEventArgs e ) {
			if( e.Index == -1 || e.Index >= comboBoxOperators.Items.Count) {
				return;
			}
			e.DrawBackground();

			ProfileEntry profile							= (ProfileEntry)comboBoxOperators.Items[ e.Index ];
			if( profile == null ) {
				return;
			}

			e.Graphics.FillRectangle( new SolidBrush( e.BackColor), e.Bounds );
			e.Graphics.DrawString( profile.Name, this.Font, new SolidBrush( e.ForeColor), new RectangleF( e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height ));

			if( ( e.State & DrawItemState.Focus ) != 0) {
				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// Predefined profiles draw
		/// </summary>
		private void listBoxProfiles_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			// In the multi-select list each selected row is drawn with its own highlight colours
			// through e.BackColor and e.ForeColor.
			if( e.Index == -1 || e.Index >= listBoxProfiles.Items.Count) {
				return;
			}
			e.DrawBackground();

			ProfileEntry profile							= (ProfileEntry)listBoxProfiles.Items[ e.Index ];
			if( profile == null ) {
				return;
			}

			e.Graphics.FillRectangle( new SolidBrush( e.BackColor), e.Bounds );
			e.Graphics.DrawString( profile.Name, this.Font, new SolidBrush( e.ForeColor), new RectangleF( e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height ));

			if( ( e.State & DrawItemState.Focus ) != 0) {
				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// keyboard key down for countries
		/// </summary>
		private void comboBoxCountries_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e ) {
			// Setting SelectedIndex raises SelectedIndexChanged, so a key press also runs
			// ShowSelectedCountry.
			int index = FindItemInCombo( comboBoxCountries, e.KeyValue );
			if( index != -1 ) {
				comboBoxCountries.SelectedIndex = index;
			}
		}

		/// <summary>
		/// keyboard key down for operators
		/// </summary>
		private void comboBoxOperators_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e ) {
			// Setting SelectedIndex raises SelectedIndexChanged, so ShowModemInfo runs for the
			// newly chosen operator.
			int index = FindItemInCombo( comboBoxOperators, e.KeyValue );
			if( index != -1 ) {
				comboBoxOperators.SelectedIndex = index;
			}
		}

		#region Public Properties
		/// <summary>
		/// Selected predefined profiles
		/// </summary>
		[ReadOnly(true)]
		public ArrayList UsePredefinedProfiles {
			get {
				// Returns the live list, not a copy; it stays empty until CollectSelectedProfiles
				// fills it.
				return selectedProfiles;
			}
		}
		#endregion

		//
		// Public Methods
		//
		#region Public Methods
		public void UseSingleSelection() {
			// Overrides the MultiSimple mode set in InitializeComponent, so at most one profile
			// can be picked.
			listBoxProfiles.SelectionMode 			= SelectionMode.One;
		}

		public bool CollectSelectedProfiles() {
			// With nothing selected it returns false and leaves the previous contents of
			// selectedProfiles as they were.
			if( listBoxProfiles.SelectedItems.Count > 0 ) {
				// Cleared first so repeated calls do not add the same entries twice.
				selectedProfiles.Clear();

				foreach( ProfileEntry profile in listBoxProfiles.SelectedItems ) {
					selectedProfiles.Add( profile );
				}

				return selectedProfiles.Count > 0;
			}
			
			return false;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// components is disposed only on an explicit Dispose, not from a finalizer.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent() {
			this.pictureBoxCountry = new System.Windows.Forms.PictureBox();
			this.labelCountry = new System.Windows.Forms.Label();
			this.comboBoxCountries = new System.Windows.Forms.ComboBox();
			this.comboBoxOperators = new System.Windows.Forms.ComboBox();
			this.pictureBoxOperators = new System.Windows.Forms.PictureBox();
			this.labelOperator = new System.Windows.Forms.Label();
			this.pictureBoxProfiles = new System.Windows.Forms.PictureBox();
			this.labelProfiles = new System.Windows.Forms.Label();
			this.listBoxProfiles = new System.Windows.Forms.ListBox();
			this.easyLine3 = new EasyLine();
			this.easyLine2 = new EasyLine();
			this.easyLine1 = new EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCountry)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOperators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProfiles)).BeginInit();
			this.SuspendLayout();
			//
			// pictureBoxCountry
			//
			this.pictureBoxCountry.Location = new System.Drawing.Point(10, 23);
			this.pictureBoxCountry.Name = "pictureBoxCountry";
			this.pictureBoxCountry.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxCountry.TabIndex = 5;
			this.pictureBoxCountry.TabStop = false;
			//
			// labelCountry
			//
			this.labelCountry.Location = new System.Drawing.Point(66, 23);
			this.labelCountry.Name = "labelCountry";
			this.labelCountry.Size = new System.Drawing.Size(352, 20);
			this.labelCountry.TabIndex = 1;
			this.labelCountry.Text = "_LB_SELECT_COUNTRY";
			//
			// comboBoxCountries
			//
			this.comboBoxCountries.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxCountries.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxCountries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCountries.FormattingEnabled = true;
			this.comboBoxCountries.Location = new System.Drawing.Point(69, 42);
			this.comboBoxCountries.Name = "comboBoxCountries";
			this.comboBoxCountries.Size = new System.Drawing.Size(349, 21);
			this.comboBoxCountries.TabIndex = 2;
			this.comboBoxCountries.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxCountries_DrawItem);
			this.comboBoxCountries.SelectedIndexChanged += new System.EventHandler(this.comboBoxCountries_SelectedIndexChanged);
			this.comboBoxCountries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxCountries_KeyDown);
			//
			// comboBoxOperators
			//
			this.comboBoxOperators.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxOperators.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxOperators.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOperators.FormattingEnabled = true;
			this.comboBoxOperators.Location = new System.Drawing.Point(69, 109);
			this.comboBoxOperators.Name = "comboBoxOperators";
			this.comboBoxOperators.Size = new System.Drawing.Size(349, 21);
			this.comboBoxOperators.TabIndex = 5;
			this.comboBoxOperators.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxOperators_DrawItem);
			this.comboBoxOperators.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperators_SelectedIndexChanged);
			this.comboBoxOperators.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxOperators_KeyDown);
			//
			// pictureBoxOperators
			//
			this.pictureBoxOperators.Location = new System.Drawing.Point(10, 90);
			this.pictureBoxOperators.Name = "pictureBoxOperators";
			this.pictureBoxOperators.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxOperators.TabIndex = 9;
			this.pictureBoxOperators.TabStop = false;
			//
			// labelOperator
			//
			this.labelOperator.Location = new System.Drawing.Point(66, 90);
			this.labelOperator.Name = "labelOperator";
			this.labelOperator.Size = new System.Drawing.Size(352, 20);
			this.labelOperator.TabIndex = 4;
			this.labelOperator.Text = "_LB_SELECT_OPERATOR";
			//
			// pictureBoxProfiles
			//
			this.pictureBoxProfiles.Location = new System.Drawing.Point(10, 157);
			this.pictureBoxProfiles.Name = "pictureBoxProfiles";
			this.pictureBoxProfiles.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxProfiles.TabIndex = 13;
			this.pictureBoxProfiles.TabStop = false;
			//
			// labelProfiles
			//
			this.labelProfiles.Location = new System.Drawing.Point(66, 157);
			this.labelProfiles.Name = "labelProfiles";
			this.labelProfiles.Size = new System.Drawing.Size(352, 20);
			this.labelProfiles.TabIndex = 7;
			this.labelProfiles.Text = "_LB_SELECT_PROFILES";
			//
			// listBoxProfiles
			//
			this.listBoxProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxProfiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxProfiles.FormattingEnabled = true;
			this.listBoxProfiles.Location = new System.Drawing.Point(10, 203);
			this.listBoxProfiles.Name = "listBoxProfiles";
			this.listBoxProfiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listBoxProfiles.Size = new System.Drawing.Size(408, 69);
			this.listBoxProfiles.TabIndex = 8;
			this.listBoxProfiles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxProfiles_DrawItem);
			this.listBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.listBoxProfiles_SelectedIndexChanged);
			//
			// easyLine3
			//
			this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine3.Caption = "";
			this.easyLine3.Location = new System.Drawing.Point(2, 136);
			this.easyLine3.Name = "easyLine3";
			this.easyLine3.Size = new System.Drawing.Size(430, 15);
			this.easyLine3.TabIndex = 6;
			this.easyLine3.TitleLeftSpace = 0;
			//
			// easyLine2
			//
			this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine2.Caption = "";
			this.easyLine2.Location = new System.Drawing.Point(2, 69);
			this.easyLine2.Name = "easyLine2";
			this.easyLine2.Size = new System.Drawing.Size(430, 15);
			this.easyLine2.TabIndex = 3;
			this.easyLine2.TitleLeftSpace = 0;
			//
			// easyLine1
			//
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "";
			this.easyLine1.Location = new System.Drawing.Point(2, 2);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(430, 15);
			this.easyLine1.TabIndex = 0;
			this.easyLine1.TitleLeftSpace = 0;
			//
			// ProfilesSelection
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listBoxProfiles);
			this.Controls.Add(this.pictureBoxProfiles);
			this.Controls.Add(this.labelProfiles);
			this.Controls.Add(this.easyLine3);
			this.Controls.Add(this.comboBoxOperators);
			this.Controls.Add(this.pictureBoxOperators);
			this.Controls.Add(this.labelOperator);
			this.Controls.Add(this.easyLine2);
			this.Controls.Add(this.comboBoxCountries);
			this.Controls.Add(this.pictureBoxCountry);
			this.Controls.Add(this.labelCountry);
			this.Controls.Add(this.easyLine1);
			this.Name = "ProfilesSelection";
			this.Size = new System.Drawing.Size(434, 290);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCountry)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOperators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProfiles)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		// private data
		private ConnectionsEditorForm parentForm;
		/// <summary>
		/// Searched by FindTelephoneSection to map a country code to a profile name.
		/// </summary>
		private System.Collections.ArrayList countryProfiles;
		private System.Collections.ArrayList operatorProfiles;
		private System.Collections.ArrayList predefinedProfiles;
		/// <summary>
		/// Filled by CollectSelectedProfiles and handed out by UsePredefinedProfiles.
		/// </summary>
		private System.Collections.ArrayList selectedProfiles;

		private System.ComponentModel.IContainer components;
		private EasyLine easyLine1;
		private System.Windows.Forms.PictureBox pictureBoxCountry;
		private System.Windows.Forms.Label labelCountry;
		private System.Windows.Forms.ComboBox comboBoxCountries;
		private System.Windows.Forms.ComboBox comboBoxOperators;
		private System.Windows.Forms.PictureBox pictureBoxOperators;
		private System.Windows.Forms.Label labelOperator;
		private EasyLine easyLine2;
		private System.Windows.Forms.PictureBox pictureBoxProfiles;
		private System.Windows.Forms.Label labelProfiles;
		private EasyLine easyLine3;
		private System.Windows.Forms.ListBox listBoxProfiles;
	}


	/// <summary>
	/// profile template list item
	/// </summary>
	public class ProfileEntry {
		/// <summary>
		/// Fields start as empty strings, so Length checks and equality comparisons see "" rather
		/// than null unless null is assigned.
		/// </summary>
		private string name 	= "";
		private string profileName 	= "";
		private string code 	= "";
		private string countryCode  = "";
		

		public ProfileEntry() {
		}
		public ProfileEntry( string name, string code ) {
			// The display Name and the ProfileName both start as the given name; CountryCode stays
			// empty until set.
			profileName 		= name;
			this.name			= name;
			this.code 		= code;
		}
		
		public string ProfileName {
			get {
				return profileName;
			}
			set {
				profileName		= value;
			}
		}

		public string Name {
			get {
				return name;
			}
			set {
				name		= value;
			}
		}
		public string Code {
			get {
				return code;
			}
			set {
				code		= value;
			}
		}
		public string CountryCode {
			get {
				return countryCode;
			}
			set {
				countryCode		= value;
			}
		}
	}

	/// <summary>
	/// profile comparator class
	/// </summary>
	public class NameComparer : IComparer {
		/// <summary>
		/// Orders entries by Name ignoring case, e.g. "alpha" before "Beta"; any item that is not a
		/// ProfileEntry makes the cast throw InvalidCastException.
		/// </summary>
		int IComparer.Compare( object x, object y ) {
			string s1 = ((ProfileEntry)x).Name;
			string s2 = ((ProfileEntry)y).Name;
			return (new CaseInsensitiveComparer()).Compare( s1, s2 );
		}
	}
}
