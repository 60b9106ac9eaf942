using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using App.Configuration;

namespace Animation
{
	/// <summary>
	/// Strukturierte textBox 
	/// </summary>
	public class TagInputBox : UserControl
	{
		/// <summary>
		/// Eintrag der Auswahlliste
		/// </summary>
		internal class TagEntry
		{
			private string name;										// property-speicher
			private string value;										// property-speicher
			private TagMatchKind matchKind;								// property-speicher

			/// <summary>
			/// Default-Konstruktor. Erzeugt leere Instanz.
			/// </summary>
			public TagEntry()
			{
				name = "";										// Nullsetzen
				value = "";										// Nullsetzen
				matchKind = TagMatchKind.None;								// Typ
			}

			/// <summary>
			/// Konstruktor. Erzeugt neue Instanz.
			/// </summary>
			/// <param name="name">Name (input)</param>
			public TagEntry(String name)
			{
				this.name = name;										// Name 
				this.value = "";										// Keine Value
				this.matchKind = TagMatchKind.Name;								// Typ 
			}

			/// <summary>
			/// Konstruktor. Erzeugt neue Instanz.
			/// </summary>
			/// <param name="name">Name (input)</param>
			/// <param name="value">Value (input)</param>
			public TagEntry(String name, String value)
			{
				this.name = name;										// Name 
				this.value = value;									// Value
				this.matchKind = TagMatchKind.Name;								// Typ 
			}

			// properties
			/// <summary>
			/// Name
			/// </summary>
			public String Name
			{
				get { return this.name; }
				set { this.name = value; }
			}
			/// <summary>
			/// Value
			/// </summary>
			public String Value
			{
				get { return this.value; }
				set { this.value = value; }
			}
			/// <summary>
			/// Typ
			/// </summary>
			public TagMatchKind Type
			{
				get { return this.matchKind; }
				set { this.matchKind = value; }
			}
		}
		/// <summary>
		/// Eigene Arten der Eingabe
		/// </summary>
		public enum TagMatchKind
		{
			/// <summary>
			/// Aufschlüsselung anhand des namens
			/// </summary>
			Name,
			/// <summary>
			/// Keine Aufschlüsselung
			/// </summary>
			None,
			/// <summary>
			/// Aufschlüsselung anhand des wertes
			/// </summary>
			Value
		}

		/// <summary>
		/// Ereignis, das bei Verlassen der Textbox ausgelöst wird
		/// </summary>
		public event EventHandler<TagBoxEventArgs> TBLLeave;

		/// <summary>
		/// Ereignis, das bei Änderung des Texts in der Textbox ausgelöst wird
		/// </summary>
		public event EventHandler<TagBoxEventArgs> TBLTextChanged;

		/// <summary>
		/// Delegat für die Ereignisse der Cursortasten
		/// </summary>
		public delegate void ArrowKeyHandler();
		/// <summary>
		/// Ereignis, das bei Auslösung der Cursortaste nach obenausgelöst wird
		/// </summary>
		public event ArrowKeyHandler ArrowUpPressed;

		/// <summary>
		/// Ereignis, das bei Auslösung der Cursortaste nach unten ausgelöst wird
		/// </summary>
		public event ArrowKeyHandler ArrowDownPressed;

		/// <summary>
		/// Event-Parameter
		/// </summary>
		public class TagBoxEventArgs : EventArgs
		{
		}

		#region Members
		private System.ComponentModel.IContainer components;	// Container-Komponente
		private EditTextBox textBox;													// Text-Box
		#endregion

		#region Variablen
		private ListBox listBox = null;										// Auswahlliste
		/// <summary>
		/// Set only by OnDoubleClick, so the TextChanged caused by inserting a chosen entry does
		/// not open the list again. The next TextChanged clears it, so only one search is skipped.
		/// </summary>
		private bool skipSearch = false;											// Flag zum einmaligen Überspringen der Suche	
		private readonly int listOffset = 5;									// Abstand der Listbox zur Textbox
		private readonly int listWidthReduction = 30;								// Breitenabzug der ListBox
		private readonly int listHeight = 70;								// Höhe der Listbox
		private ArrayList entries = null;									// Liste mit den Suchinformationen
		private String searchTerm = "";											// aktueller Suchbegriff
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		public TagInputBox()
			: this(null)
		{

		}


		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="parent">Elternformular</param>
		public TagInputBox(Form parent)
		{
			InitializeComponent();
			this.textBox.LostFocus += new EventHandler(OnTextBoxLostFocus);
			this.textBox.ReturnPressed += new EditTextBox.ReturnHandler(OnReturnPressed);
			// Arrow keys in the text box raise these events through BeginInvoke, so the selection
			// moves only after the key event has finished.
			this.ArrowUpPressed += new ArrowKeyHandler(SelectPrevious);
			this.ArrowDownPressed += new ArrowKeyHandler(SelectNext);

			this.entries = new ArrayList();
			this.skipSearch = false;
			// With a null parent no list box is created and most handlers see a null listBox until
			// AttachToForm supplies a form.
			Setup(parent);
		}

		/// <summary>
		/// Vorheriges Element der Liste auswählen
		/// </summary>
		private void SelectPrevious()
		{
			if (this.listBox.SelectedIndex > 0)
			{
				this.listBox.SelectedIndex -= 1;
			}
		}

		/// <summary>
		/// Return-Taste in der Textbox verarbeiten
		/// </summary>
		private void OnReturnPressed()
		{
			// Same rule as the Return/Tab branch in OnTextBoxKeyDown: an entry is taken only from
			// a visible, non-empty list with a selection.
			if (listBox != null && listBox.Visible == true && listBox.Items.Count > 0 && listBox.SelectedIndex != -1)
			{
				OnDoubleClick();
			}
		}


		/// <summary>
		/// Nächstes Element der Liste auswählen
		/// </summary>
		private void SelectNext()
		{
			if (this.listBox.SelectedIndex + 1 < this.listBox.Items.Count)
			{
				this.listBox.SelectedIndex += 1;
			}
		}

		#region Events
		/// <summary>
		/// Eingabefokus verlassen
		/// </summary>
		private void OnTextBoxLostFocus(object sender, EventArgs e)
		{
			// When focus moves into the list (a click on an entry), the list must stay open so the
			// click or double-click can reach it.
			if (this.listBox != null && this.listBox.Focused == false)
			{
				Show(false);
			}
		}

		/// <summary>
		/// Text in der Textbox geändert
		/// </summary>
		private void OnTextBoxTextChanged(object sender, EventArgs e)
		{
			bool wasFound = false;
			if(this.skipSearch == false)
			{
				// falls irgendwelche Items vorhanden sind, auch suchen
				if(this.entries.Count > 0 && this.listBox != null)
				{
					listBox.Items.Clear();
					// Lower-casing both the term and the entry texts makes matching
					// case-insensitive.
					this.searchTerm = GetSearchTerm().ToLower();		// klein-schreiben
					int spacePos = 0;
					// Strips leading spaces one at a time. IndexOf(' ', 0, 1) looks only at the
					// first character. Example: "  jo" becomes "jo". A term of only spaces becomes
					// empty and hides the list.
					while(spacePos != -1 && searchTerm.Length > 0)
					{
						spacePos = this.searchTerm.IndexOf(' ', 0, 1);
						if (spacePos != -1)
						{
							this.searchTerm = this.searchTerm.Remove(0, 1);
						}
					}
					if(searchTerm.Length > 0)
					{
						foreach(TagInputBox.TagEntry temp in this.entries)
						{
							String lowerName = temp.Name.ToLower();
							String lowerValue = temp.Value.ToLower();
							// The term is searched only within the first cnt characters of the
							// name, so any hit must start at index 0. This makes it a prefix
							// match. Example: "an" matches "Anna". "anna" does not match "An",
							// because with cnt = 2 a four-character term cannot fit.
							int cnt = this.searchTerm.Length;
							// The clamp uses the name's length even for Value entries. A value is
							// therefore compared only over as many characters as its name has.
							if(cnt > lowerName.Length)
							{
								cnt = lowerName.Length;
							}
							// Entries of kind None fall through the switch and never appear in the
							// list.
							switch(temp.Type)
							{
								case TagMatchKind.Name:
									// falls der aktuelle Suchstring im Namens-Anfang ist,
									// dann als Möglichkeit wählen
									if(lowerName.IndexOf(searchTerm, 0, cnt) != -1)
									{
										this.listBox.Items.Add(temp);
									}
									break;
								case TagMatchKind.Value:
									if(lowerValue.IndexOf(searchTerm, 0, cnt) != -1)
									{
										this.listBox.Items.Add(temp);
									}
									break;
							}
						}
						if(this.listBox.Items.Count > 0)
						{
							wasFound = true;
							// Preselecting the first hit lets Return or Tab take it at once,
							// without an arrow key.
							this.listBox.SelectedIndex = 0;
						}
					}
					// Called even when the term is empty, so deleting back to a separator hides
					// the list.
					Show(wasFound);
				}
			}
			else
			{
				this.skipSearch = false;			// einmaliges Enable
			}

			if(TBLTextChanged != null)	// Event auslösen
			{
				TBLTextChanged(this, new TagBoxEventArgs());
			}
		}

		/// <summary>
		/// Taste in der Textbox gedrückt
		/// </summary>
		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if(listBox != null)
			{
				int pos = -1;
				char temp = (char)0;
				int adaptPos = -1;

				// pos ermitteln
				pos = this.textBox.SelectionStart;

				// im Listmodus mit Enter ein Item übernehmen
				if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
				{
					if(listBox.Visible == true && listBox.Items.Count > 0 && listBox.SelectedIndex != -1)
					{
						OnDoubleClick();
						this.textBox.SelectionStart = this.textBox.Text.Length;
						return;
					}
				}

				// mit Backspace entfernen
				if(e.KeyCode == Keys.Back && pos > 0)
				{
					// Backspace removes the character before the caret and Delete the one at it.
					// That character decides below whether a whole <...> tag is deleted.
					temp = this.textBox.Text[pos - 1];
					adaptPos = pos - 1;
				}

				// mit Del entfernen
				if(e.KeyCode == Keys.Delete && pos >= 0 && pos < this.textBox.Text.Length)
				{
					temp = this.textBox.Text[pos];
					adaptPos = pos;
				}

				// im Listmodus mit Cursor nach unten versehen
				if(e.KeyCode == Keys.Down && listBox.Items.Count > 0 && listBox.Visible == true)
				{
					if (this.ArrowDownPressed != null)
					{
						// Deferred through BeginInvoke, so the selection change runs after the
						// text box has finished handling the key.
						this.BeginInvoke(this.ArrowDownPressed);
					}
				}
                        
				// im Listmodus mit Cursor nach oben versehen
				if(e.KeyCode == Keys.Up && listBox.Items.Count > 0 && listBox.Visible == true)
				{
					if (this.ArrowUpPressed != null)
					{
						this.BeginInvoke(this.ArrowUpPressed);
					}
				}

				// manuell entfernen
				if(temp == '<')
				{
					bool toBreak = false;
					while(this.textBox.Text.Length > 0 && toBreak == false && adaptPos < this.textBox.Text.Length)
					{
						if(this.textBox.Text[adaptPos] == '>')
						{
							toBreak = true;
						}
						this.textBox.Text = this.textBox.Text.Remove(adaptPos, 1);
					}
					if(adaptPos > 0 && this.textBox.Text[adaptPos - 1] == '<')
					{
						this.textBox.Text = this.textBox.Text.Remove(adaptPos - 1, 1);
						adaptPos--;
					}
					this.textBox.SelectionStart = adaptPos;
					// The text was already edited by hand, so the normal Backspace/Delete must not
					// remove another character.
					e.SuppressKeyPress = true;
				}

				// manuell entfernen
				if(temp == '>' && this.textBox.Text.LastIndexOf('<', adaptPos) != -1)
				{
					bool toBreak = false;
					while(this.textBox.Text.Length > 0 && toBreak == false)
					{
						if(adaptPos < this.textBox.Text.Length)
						{
							if(this.textBox.Text[adaptPos] == '<')
							{
								toBreak = true;
							}
							this.textBox.Text = this.textBox.Text.Remove(adaptPos, 1);
						}
						adaptPos--;
					}
					this.textBox.SelectionStart = adaptPos + 1;
					e.SuppressKeyPress = true;
				}
				temp = (char)0;
			}
		}

		#region Rest
		/// <summary>
		/// Textbox geändert
		/// </summary>
		private void OnTextBoxSizeChanged(object sender, EventArgs e)
		{
            if (this.listBox != null)
            {
                if (this.listBox.Visible == true)
                {
                    // The list box sits on the parent form, not in this control, so its position
                    // is converted from this control's coordinates to the form's client
                    // coordinates.
                    Point loc = new Point(textBox.Left + this.listOffset, textBox.Bottom - 1);
                    Size size = new Size(textBox.Width, textBox.Height);
                    loc = this.listBox.Parent.PointToClient(this.PointToScreen(loc));
                    this.listBox.Location = new Point(loc.X, loc.Y);
                    // Width is the text box width minus listOffset plus listWidthReduction (35).
                    // Example: 349 gives 314. Height is fixed at 70.
                    this.listBox.Size = new Size(size.Width - (this.listOffset + this.listWidthReduction), this.listHeight);
                }
            }
		}

		/// <summary>
		/// TBL Leave-Event
		/// </summary>
		private void OnTextBoxLeave(object sender, EventArgs e)
		{
			if(this.TBLLeave != null)
			{
				TBLLeave(this, new TagBoxEventArgs());
			}
		}

		/// <summary>
		/// Doppelklick in Listbox
		/// </summary>
		private void OnListBoxDoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick();
		}

		/// <summary>
		/// Taste in Listbox gedrückt
		/// </summary>
		private void OnListBoxKeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
					OnDoubleClick();
					break;
				case Keys.Escape:
					this.Show(false);
					this.textBox.Focus();
					break;
			}
		}

		/// <summary>
		/// Lostfocus in Listbox
		/// </summary>
		private void OnListBoxLostFocus(object sender, EventArgs e)
		{
			Show(false);
		}

		/// <summary>
		/// Draw-Event der Listbox zum eigenen Malen des Strings
		/// </summary>
		private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			// Owner-draw can be called with index -1 or for an item already removed by Items.Clear
			// in the search.
			if(e.Index == -1 || e.Index >= listBox.Items.Count)
			{
				return;
			}
                        
			e.DrawBackground();

			TagEntry entry = (TagEntry)listBox.Items[e.Index];
			if(entry == null){ return; }

			// Hintergrund malen
			e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);

			// Text zusammensetzen
			string str;
			// The list shows "Name <Value>". Entries without a value show only the name.
			if(entry.Name.Length > 0 && entry.Value.Length > 0)
			{
				str = String.Format("{0} <{1}>", entry.Name, entry.Value);
			}
			else
			{
				str = entry.Name;
			}

			// Text malen
			e.Graphics.DrawString(str, this.Font, new SolidBrush(e.ForeColor), 
				new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

			// Eventuell einen Fokusrahmen malen
			if((e.State & DrawItemState.Focus) != 0)
			{
				e.DrawFocusRectangle();
			}
                       
		}
		#endregion
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Textbox der Kombination
		/// </summary>
		public EditTextBox TextBox
		{
			get { return this.textBox; }
		}

		/// <summary>
		/// Länge des Textes in der Textbox
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public int TextLength
		{
			get { return this.textBox.Text.Length; }
		}

		/// <summary>
		/// Lesemodus der TB
		/// </summary>
		public bool ReadOnly
		{
			set { this.textBox.ReadOnly = value; }
			get { return this.textBox.ReadOnly; }
		}

		/// <summary>
		/// Überschr. - Text der komb. TB
		/// </summary>
		public override string Text
		{
			set 
			{
				// A null text is stored as "", so TextLength and the search can always read
				// textBox.Text.
				if (value != null)
				{
					this.textBox.Text = value;
				}
				else
				{
					this.textBox.Text = "";
				}
			}
			get { return this.textBox.Text; }
		}
		#endregion

		#region Public-Methoden
		/// <summary>
		/// Textbox-Setup durchführen
		/// </summary>
		public void  AttachToForm(Form parent)
		{
			Setup(parent);
		}

		/// <summary>
		/// Eine Adresse bekanntgeben
		/// </summary>
		/// <param name="name">Name</param>
		/// <returns>true falls erfolgreich</returns>
		public bool  AddEntry(string name)
		{
			bool ToRet = false;
			// AddEntry and AddEntryWithValue only append. Duplicates are kept and appear more than
			// once in the list.
			if(this.entries != null)
			{
				this.entries.Add(new TagEntry(name));
				ToRet = true;
			}
			return ToRet;
		}

		/// <summary>
		/// Eine Adresse bekanntgeben
		/// </summary>
		/// <param name="name">Name</param>
		/// <param name="value">Email</param>
		/// <returns>true falls erfolgreich</returns>
		public bool  AddEntryWithValue(string name, string value)
		{
			bool ToRet = false;
			if(this.entries != null)
			{
				string temp = value;
				// The stored value is temp after the LogEncoder calls, not necessarily the value
				// as passed in.
				if(!LogEncoder.TrimAndCheckPrintable(ref temp))
				{
					temp = LogEncoder.StripAccents(temp);
				}
				this.entries.Add(new TagEntry(name, temp));
                     
				ToRet = true;
			}
			return ToRet;
		}

		/// <summary>
		/// Liste löschen
		/// </summary>
		public void ClearEntries()
		{
			if(entries != null)
			{
				this.entries.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Setup der Listbox
		/// </summary>
		/// <param name="parent">Form</param>
		private void Setup(Form parent)
		{
			// A second call with a form does nothing once the list box exists. It stays on the
			// first form.
			if(parent != null)
			{
                if (this.listBox == null)
                {
                    this.listBox = new ListBox();
                    this.listBox.DrawMode = DrawMode.OwnerDrawFixed;
                    this.listBox.FormattingEnabled = true;
                    this.listBox.Location = new Point(7, 22);
                    this.listBox.Name = "listBox";
                    this.listBox.Size = new Size(100, 70);
                    this.listBox.TabIndex = 1;
                    this.listBox.Visible = false;
                    this.listBox.DrawItem += new DrawItemEventHandler(this.OnListBoxDrawItem);
                    this.listBox.DoubleClick += new EventHandler(this.OnListBoxDoubleClick);
                    this.listBox.KeyDown += new KeyEventHandler(this.OnListBoxKeyDown);
                    this.listBox.LostFocus += new EventHandler(this.OnListBoxLostFocus);

                    parent.Controls.Add(this.listBox);
                }
			}
		}

		/// <summary>
		/// Listbox ein- bzw. ausblenden
		/// </summary>
		/// <param name="show">Flag zur gewünschten Aktion. true = anzeigen, false = verbergen</param>
		private void Show(bool show)
		{
			if(listBox != null)
			{
				// Position and size are recomputed on every show, because the text box may have
				// moved or been resized while the list was hidden.
				if(show == true)
				{
					Point loc = new Point(this.textBox.Left + listOffset, this.textBox.Bottom - 1);
					Size size = new Size(this.textBox.Width, this.textBox.Height);
					loc = listBox.Parent.PointToClient(this.PointToScreen(loc));
					listBox.Location = new Point(loc.X, loc.Y);
					listBox.Size = new Size(size.Width - (this.listOffset + this.listWidthReduction), this.listHeight);
				}
				listBox.Visible = show;
				if(show == true)
				{
					// BringToFront keeps the list above other controls on the form, since it
					// overlaps them below the text box.
					listBox.BringToFront();
				}
			}
		}
      
		/// <summary>
		/// Doppelklick auf Item der Listbox wird gehandelt
		/// </summary>
		private void OnDoubleClick()
		{
			if(this.listBox == null) { return; }
			int index = listBox.SelectedIndex;
			if(index == -1 || index >= listBox.Items.Count)
			{
				return;
			}
			// Must be set before textBox.Text is assigned below, because that assignment raises
			// TextChanged at once.
			this.skipSearch = true;							// 1 fuer TextChanged
			TagEntry entry = (TagEntry)listBox.Items[index];
			if(entry != null)
			{
				String text = this.textBox.Text;
				// cnt is where the current search term starts, just before the caret. It is
				// clamped at 0 if the caret stands before the term's length.
				int cnt = this.textBox.SelectionStart - searchTerm.Length;
				if(cnt < 0)
				{
					cnt = 0;
				}
				// Only the term is removed. The chosen entry is then appended at the end of the
				// text, not at the caret, in the form "Value<Name>;". The trailing ';' starts the
				// next search term.
				text = text.Remove(cnt, searchTerm.Length);
				this.textBox.Text = text + String.Format("{0}<{1}>;", entry.Value, entry.Name);
				this.textBox.SelectionStart = this.textBox.Text.Length;
				Show(false);
				this.textBox.Focus();
			}
		}

		/// <summary>
		/// Konvertierte Suchzeichenkette wird zurückgeliefert
		/// </summary>
		/// <returns>Zeichenkette</returns>
		private String GetSearchTerm()
		{
			string temp = "";
			if(textBox.Text.Length > 0)
			{
				// Scans back from the character before the caret to the last ';' and returns
				// everything after it up to the end of the text, not only up to the caret.
				// Example: "a<b>;jo" with the caret at 7 gives "jo".
				int pos = this.textBox.SelectionStart - 1;
				if(pos > 0)
				{
					for(; pos > 0; --pos)
					{
						if(this.textBox.Text[pos] == ';' )
						{
							break;
						}
					}
					// The loop stops at index 0 without checking it, so a ';' at index 0 is
					// skipped here as well.
					if(this.textBox.Text[pos] == ';')
					{
						pos++;
					}
				}
				// A caret at 0 gives pos -1 and thus an empty term.
				if(pos >= 0 && pos < this.textBox.Text.Length)
				{
					temp = this.textBox.Text.Substring(pos);
				}
			}
			return temp;
		}

		#region Designer
		/// <summary>
		/// Benutzte Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox = new EditTextBox();
			this.SuspendLayout();
       
			// 
			// textBox
			// 
			this.textBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right;
			this.textBox.Location = new Point(3, 3);
			this.textBox.Name = "textBox";
			this.textBox.Size = new Size(349, 20);
			this.textBox.Multiline = true;
			this.textBox.ScrollBars = ScrollBars.Vertical;
			this.textBox.TabIndex = 0;
			this.textBox.Leave += new EventHandler(this.OnTextBoxLeave);
			this.textBox.SizeChanged += new EventHandler(this.OnTextBoxSizeChanged);
			this.textBox.TextChanged += new EventHandler(this.OnTextBoxTextChanged);
			// Eventhandler für explizit Taste gedrückt-Events
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyDown);
			// 
			// TextBoxList
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.textBox);
			this.Name = "TextBoxList";
			this.Size = new Size(355, 27);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
