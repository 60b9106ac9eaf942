/*
 * Modal, topmost entry form for a code split across a four-character prefix box and four more
 * four-character boxes. Each keystroke is uppercased and filtered against c_AuthorizedChars.
 * Pressing '*' or Ctrl+V in an empty prefix box pastes a 20-character code from the clipboard.
 * Each text change recomputes currentSerial from the four boxes after the prefix and enables OK
 * only when the result is valid. Typing a fourth character in a box moves focus to the next box.
 * Cancel sets currentSerial to null, so a caller reading SerialNumber afterwards gets null.
 */
namespace App.Logging
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public partial class SerialNumberDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are the only accepted characters, checked with IndexOf. The set contains no
		/// lowercase letters, so lowercase input must be converted before the test.
		/// </summary>
		private const string
			c_AuthorizedChars = "6RZ2AFBG8KLMQ345VW7PCTUNSYX9EHJD";

		protected   string
			currentSerial;
		protected   string
			savedSerial;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox f_Edit1;
        private System.Windows.Forms.TextBox f_Edit2;
        private System.Windows.Forms.TextBox f_Edit3;
        private System.Windows.Forms.TextBox f_Edit4;
		private System.Windows.Forms.TextBox f_Prefix;
        private System.Windows.Forms.Button f_OkBtn;
		private System.Windows.Forms.Button f_CancelBtn;
		private System.Windows.Forms.Label f_Label;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;

		// ==========================================================================
		private void OnCancelBtn(object sender, System.EventArgs e) 
		{
			currentSerial = null;	
			this.Close();		
		}

		// ==========================================================================
		private void OnClick(object sender, EventArgs e)
		{
			this.Close();
		}


		// ==========================================================================
		private void OnTextChanged(object sender, System.EventArgs e) 
		{
			// The prefix box is not part of this value. currentSerial is the 16 characters of the
			// four boxes after the prefix, or null.
			currentSerial	= f_Edit1.Text
                                    + f_Edit2.Text
                                    + f_Edit3.Text
                                    + f_Edit4.Text;

			// The value is valid only at exactly 16 characters, each one in the alphabet. Any
			// other length, or a single bad character, gives null.
			if (currentSerial.Length == 16)
			{
				foreach (char ch in currentSerial)
					if (c_AuthorizedChars.IndexOf (ch) == -1)
					{
						currentSerial	= null;
						break;
					}
			}
			else
				currentSerial	= null;

			f_OkBtn.Enabled			= currentSerial != null;

            // A caret at position 4 means the box has just filled up, since MaxLength is 4. Focus
            // then moves on, and the next box's text is selected so typing overwrites it. The last
            // box has no successor.
            if (((TextBox)sender).SelectionStart == 4) 
            {
                TextBox	edtNextField;

                if (sender == f_Prefix)
                    edtNextField = f_Edit1;
                else if (sender == f_Edit1)
                    edtNextField = f_Edit2;
                else if (sender == f_Edit2)
                    edtNextField = f_Edit3;
                else if (sender == f_Edit3)
                    edtNextField = f_Edit4;
                else
                    edtNextField = null;

                if (edtNextField != null) 
                {
                    edtNextField.Focus	  ();
                    edtNextField.SelectAll();
                }
            }
		}

		// ==========================================================================
		private void TextBox_KeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{

			// convert case
			if (e.KeyChar >= 'a'  &&  e.KeyChar <= 'z')
				e.KeyChar	-= (char)32;

			// allow only alpha and digits characters
			e.Handled		= (SerialNumberDialog.c_AuthorizedChars.IndexOf (e.KeyChar) == -1  &&  e.KeyChar != (char)0x0008)  ;


            // By this point the key has been uppercased and swallowed unless it is in the alphabet
            // or is backspace (0x08). A '*' or Ctrl+V (0x16) is then treated as a paste request.
            if (e.KeyChar == '*'  || (e.KeyChar == (char)0x16  &&  Control.ModifierKeys == Keys.Control))
			{
				if (sender == f_Prefix  &&  f_Prefix.Text == ""  &&  Clipboard.ContainsText())
				{
					 // collect only authorized characters in 20 length buffer
					System.Text.StringBuilder
						strBuilder	= new System.Text.StringBuilder (20);
					string
						strText	= Clipboard.GetText();

					// Scans the clipboard text for alphabet characters only, skipping separators,
					// and stops at 20. Lowercase letters are skipped too, because nothing
					// uppercases them here.
					for (int nPos = 0; nPos < strText.Length; nPos++)
					{
						char
							ch	= strText[nPos];
						if (SerialNumberDialog.c_AuthorizedChars.IndexOf (ch) >= 0)
						{
							strBuilder.Append (ch);
							if (strBuilder.Length == 20)
								break;
						}
					}

					// if clipboard contains 20 authorized characters then
					// set them as new serial number
					if (strBuilder.Length == 20)
						this.SerialNumber	= strBuilder.ToString();
				}
			}
		}

		// ==========================================================================
		public string SerialNumber
		{
            get
            {
                return currentSerial;
            }

            set
            {
                // Expects at least 20 characters: 4 for the prefix and 4 for each box. A shorter
                // value makes Substring throw ArgumentOutOfRangeException.
                f_Prefix.Text   = value.Substring (0,4);
                f_Edit1.Text    = value.Substring (4,4);
                f_Edit2.Text    = value.Substring (8,4);
                f_Edit3.Text    = value.Substring (12,4);
                f_Edit4.Text    = value.Substring (16,4);
            }
        }

		// ==========================================================================
		public string Message
		{
            set
            {
                // The form's Height changes by however much the auto-sized label grew. Growing
                // from 13 to 39 px adds 26 to Height, and a shorter text shrinks the form.
                int
                    nOldHeight  = f_Label.Height;
                f_Label.Text    = value;
                f_Label.AutoSize    = true;
                nOldHeight          = f_Label.Height - nOldHeight;
                this.Height	        += nOldHeight;
            }
		}

		// ==========================================================================
		protected override void Dispose(bool disposing)
		{
			if (disposing  &&  components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// ==========================================================================
		private void InitializeComponent()
		{
			this.f_Edit1 = new System.Windows.Forms.TextBox();
			this.f_Edit2 = new System.Windows.Forms.TextBox();
			this.f_Edit4 = new System.Windows.Forms.TextBox();
			this.f_Edit3 = new System.Windows.Forms.TextBox();
			this.f_CancelBtn = new System.Windows.Forms.Button();
			this.f_OkBtn = new System.Windows.Forms.Button();
			this.f_Label = new System.Windows.Forms.Label();
			this.f_Prefix = new System.Windows.Forms.TextBox();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// f_Edit1
			// 
			this.f_Edit1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_Edit1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.f_Edit1.Location = new System.Drawing.Point(64, 17);
			this.f_Edit1.MaxLength = 4;
			this.f_Edit1.Name = "f_Edit1";
			this.f_Edit1.Size = new System.Drawing.Size(40, 22);
			this.f_Edit1.TabIndex = 2;
			this.f_Edit1.WordWrap = false;
			// 
			// f_Edit2
			// 
			this.f_Edit2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_Edit2.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.f_Edit2.Location = new System.Drawing.Point(120, 17);
			this.f_Edit2.MaxLength = 4;
			this.f_Edit2.Name = "f_Edit2";
			this.f_Edit2.Size = new System.Drawing.Size(40, 22);
			this.f_Edit2.TabIndex = 4;
			this.f_Edit2.WordWrap = false;
			// 
			// f_Edit4
			// 
			this.f_Edit4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_Edit4.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.f_Edit4.Location = new System.Drawing.Point(233, 17);
			this.f_Edit4.MaxLength = 4;
			this.f_Edit4.Name = "f_Edit4";
			this.f_Edit4.Size = new System.Drawing.Size(40, 22);
			this.f_Edit4.TabIndex = 8;
			this.f_Edit4.WordWrap = false;
			// 
			// f_Edit3
			// 
			this.f_Edit3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_Edit3.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.f_Edit3.Location = new System.Drawing.Point(177, 17);
			this.f_Edit3.MaxLength = 4;
			this.f_Edit3.Name = "f_Edit3";
			this.f_Edit3.Size = new System.Drawing.Size(40, 22);
			this.f_Edit3.TabIndex = 6;
			this.f_Edit3.WordWrap = false;
			// 
			// f_CancelBtn
			// 
			this.f_CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.f_CancelBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.f_CancelBtn.Location = new System.Drawing.Point(208, 108);
			this.f_CancelBtn.Name = "f_CancelBtn";
			this.f_CancelBtn.Size = new System.Drawing.Size(80, 23);
			this.f_CancelBtn.TabIndex = 3;
			this.f_CancelBtn.Text = "_LB_CANCEL";
			this.f_CancelBtn.UseVisualStyleBackColor = true;
			// 
			// f_OkBtn
			// 
			this.f_OkBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_OkBtn.Enabled = false;
			this.f_OkBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.f_OkBtn.Location = new System.Drawing.Point(120, 108);
			this.f_OkBtn.Name = "f_OkBtn";
			this.f_OkBtn.Size = new System.Drawing.Size(80, 23);
			this.f_OkBtn.TabIndex = 2;
			this.f_OkBtn.Text = "_LB_OK";
			this.f_OkBtn.UseVisualStyleBackColor = true;
			// 
			// f_Label
			// 
			this.f_Label.AutoSize = true;
			this.f_Label.Location = new System.Drawing.Point(59, 8);
			this.f_Label.Name = "f_Label";
			this.f_Label.Size = new System.Drawing.Size(13, 13);
			this.f_Label.TabIndex = 0;
			this.f_Label.Text = "--";
			// 
			// f_Prefix
			// 
			this.f_Prefix.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.f_Prefix.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.f_Prefix.Location = new System.Drawing.Point(8, 17);
			this.f_Prefix.MaxLength = 4;
			this.f_Prefix.Name = "f_Prefix";
			this.f_Prefix.Size = new System.Drawing.Size(40, 22);
			this.f_Prefix.TabIndex = 0;
			this.f_Prefix.WordWrap = false;
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(8, 8);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(39, 40);
			this.pictureBox.TabIndex = 10;
			this.pictureBox.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.f_Edit1);
			this.groupBox1.Controls.Add(this.f_Edit2);
			this.groupBox1.Controls.Add(this.f_Prefix);
			this.groupBox1.Controls.Add(this.f_Edit3);
			this.groupBox1.Controls.Add(this.f_Edit4);
			this.groupBox1.Location = new System.Drawing.Point(8, 53);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 49);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(220, 21);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(10, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "-";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(163, 21);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(10, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "-";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(107, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "-";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(51, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(10, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "-";
			// 
			// SerialNumberDialog
			// 
			this.AcceptButton = this.f_OkBtn;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.f_CancelBtn;
			this.ClientSize = new System.Drawing.Size(296, 138);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.f_Label);
			this.Controls.Add(this.f_CancelBtn);
			this.Controls.Add(this.f_OkBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SerialNumberDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "_LB_SERIAL_NUMBER";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
