using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Contacts;
using App.Obex2;

namespace Animation
{
	/// <summary>
	/// Zpráva s libovolným množstvím tlačítek.
	/// </summary>
	public class CustomMessageBox : Form
	{
		/// <summary>
		/// Událost vyvolaná okamžitě po sestavení každého nového okna.<br />
		/// Je možné v ní libovolně modifikovat vlastní okno (umístění, velikost, font, ...)
		/// </summary>
		public static event EventHandler CustomStyle;
    /// <summary>
    /// This static value is shared by every dialog that is shown without an explicit owner.
    /// </summary>
    protected static IWin32Window defaultOwner;
    /// <summary>
		/// Vlastník okna, pokud je null, tak je okno bez vlastníka.
		/// </summary>
		public static IWin32Window DefaultOwner
		{
			get { return defaultOwner; }
			set { defaultOwner = value; }
		}
		#region Show methods
		/// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.<br />
    /// [vlastník není definován]
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		public static int ShowMessage(string iCaption, string iText, string[] iButtons)
		{
			// The cast to Image selects the Image overload rather than the Icon one, because a
			// bare null would match both.
			return ShowMessage((Image)null, iCaption, iText, iButtons);
		}
		/// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.<br />
		/// [vlastník není definován]
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>		
		public static int ShowMessage(string iText, string[] iButtons)
		{
			return ShowMessage((Image)null, "", iText, iButtons);
		}
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
    /// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
    /// <param name="iIcon">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		/// <param name="topmost">příznak LockWindowUpdate parenta v době zobrazení dialogu</param>
		public static int ShowMessage(IWin32Window owner, Icon iIcon, string iCaption, string iText, string[] iButtons, bool topmost)
		{
			return ShowMessage(owner, iIcon == null ? null : iIcon.ToBitmap(), iCaption, iText, iButtons, topmost);
		}
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
    /// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
    /// <param name="iIcon">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		public static int ShowMessage(IWin32Window owner, Icon iIcon, string iCaption, string iText, string[] iButtons)
		{
			return ShowMessage(owner, iIcon == null ? null : iIcon.ToBitmap(), iCaption, iText, iButtons, false);
		}
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.<br />
		/// [vlastník není definován]
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
    /// <param name="iIcon">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		public static int ShowMessage(Icon iIcon, string iCaption, string iText, string[] iButtons)
		{
			return ShowMessage(null, iIcon == null ? null : iIcon.ToBitmap(), iCaption, iText, iButtons);
		}
		/// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
		/// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
		/// <param name="iImage">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		public static int ShowMessage(IWin32Window owner, Image iImage, string iCaption, string iText, string[] iButtons)
		{
			return ShowMessage(owner, iImage, iCaption, iText, iButtons, false);
		}
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
    /// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
    /// <param name="iImage">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
    /// <param name="topmost">příznak LockWindowUpdated parenta v době zobrazení dialogu</param>
    public static int ShowMessage(IWin32Window owner, Image iImage, string iCaption, string iText, string[] iButtons, bool topmost)
		{
			// The root window of the owner stays locked for drawing while the dialog is open. The
			// finally block always unlocks it, even when ShowDialog throws.
			if (topmost && owner != null)
				ListViewNative.LockWindowUpdate(ListViewNative.GetRootWindow(owner.Handle));
			CustomMessageBox dlg = new CustomMessageBox(iImage, iCaption, iText, iButtons);
			// TopMost is saved and restored only while the dialog runs; the form itself is not
			// disposed here.
			bool temp = dlg.TopMost;
			try
			{
				try
				{
					dlg.TopMost = topmost;
					// A null owner falls back to the static DefaultOwner, and when both are null
					// the dialog has no owner.
					dlg.ShowDialog(owner != null ? owner : defaultOwner);
				}
				catch (ObjectDisposedException)
				{
					dlg.ShowDialog();
				}
			}
			finally
			{
				dlg.TopMost = temp;
				if (topmost && owner != null)
					ListViewNative.UnlockWindowUpdate(ListViewNative.GetRootWindow(owner.Handle));
			}
			return dlg.DlgResult;
		}
		/// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
		/// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
		/// <param name="iImage">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
    /// <param name="iCheckBox">Popis CheckBoxu (kdyz je null, tak neni CheckBox zobrazen)</param>
    /// <param name="linkedLabel">Příznak, že je label pouze hypertextový odkaz</param>
    /// <param name="Checked">Příznak vybraného CheckBoxu</param>
    public static int ShowMessage(IWin32Window owner, Image iImage, string iCaption, string iText, string[] iButtons, string iCheckBox, bool linkedLabel, ref bool Checked)
		{
			CustomMessageBox dlg = new CustomMessageBox(iImage, iCaption, iText, iButtons, iCheckBox, Checked, linkedLabel);
			try
			{
        dlg.ShowDialog(owner != null ? owner : defaultOwner);
			}
			catch (ObjectDisposedException)
			{
				dlg.ShowDialog();
			}
			// When no checkbox was shown, Checked is always reported as false, whatever the caller
			// passed in.
			if (iCheckBox != null)
        Checked = dlg.checkedState;
      else
        Checked = false;
			return dlg.DlgResult;
		}
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
    /// <param name="owner">Přidělí dialogu konkrétního vlastníka (nemusí se však rovnat Owner)</param>
    /// <param name="iImage">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
    /// <param name="iCheckBox">Popis CheckBoxu (kdyz je null, tak neni CheckBox zobrazen)</param>
    /// <param name="linkedLabel">Příznak, že je label pouze hypertextový odkaz</param>
    /// <param name="Checked">Příznak vybraného CheckBoxu</param>
    public static int ShowMessage(IWin32Window owner, Image iImage, string iCaption, string iText, string[] iButtons, string iCheckBox, bool linkedLabel, bool topmost, ref bool Checked)
    {
      if (topmost && owner != null)
        ListViewNative.LockWindowUpdate(ListViewNative.GetRootWindow(owner.Handle));
      CustomMessageBox dlg = new CustomMessageBox(iImage, iCaption, iText, iButtons, iCheckBox, Checked, linkedLabel);
      try
      {
        try
        {
          dlg.TopMost = topmost;
          dlg.ShowDialog(owner != null ? owner : defaultOwner);
        }
        catch (ObjectDisposedException)
        {
          dlg.ShowDialog();
        }
      }
      finally
      {
        if (topmost && owner != null)
          ListViewNative.UnlockWindowUpdate(ListViewNative.GetRootWindow(owner.Handle));
      }
      if (iCheckBox != null)
        Checked = dlg.checkedState;
      else
        Checked = false;
      return dlg.DlgResult;
    }
    /// <summary>
		/// Metoda pro zobrazení modálního oknka s libovolným množstvím tlačítek.<br />
		/// [vlastník není definován]
		/// </summary>
		/// <returns>Vrací vybrané tlačítko (od 0)</returns>
		/// <param name="iImage">Ikona okna</param>
		/// <param name="iCaption">Nadpis okna</param>
		/// <param name="iText">Popis vlastní zprávy</param>
		/// <param name="iButtons">Texty tlačítek (prefix '#' zamezí používání tlačítka)</param>
		public static int ShowMessage(Image iImage, string iCaption, string iText, string[] iButtons)
		{
			return ShowMessage(null, iImage, iCaption, iText, iButtons);
		}
		#endregion
		/// <summary>
		/// The index of the clicked button; it stays 0 if the dialog closes any other way.
		/// </summary>
		protected int clickedIndex;
		public int DlgResult
		{
			get { return clickedIndex; }
		}

    protected List<CustomButton> buttonList = new List<CustomButton>();
    protected List<CustomCheckBox> checkBoxList = new List<CustomCheckBox>();
    /// <summary>
    /// Simple constructor, which creates message box with icon (if icon is not null), caption text and one or several buttons.
    /// </summary>
    public CustomMessageBox(Image iImage, string iCaption, string iText, string[] iButtons)
    {
      // Method bulids messag box
      Build(iImage, iCaption, iText, iButtons, null, false, false);
    }

    /// <summary>
    /// Constructor to create window of message dialog with icon (if icon is not null), caption text, one or several buttons
    /// and with additional checkbox on the end of the dialog.
    /// </summary>
    public CustomMessageBox(Image iImage, string iCaption, string iText, string[] iButtons, string iCheckBox, bool Checked, bool linkedLabel)
    {
      // Method bulids messag box
      Build(iImage, iCaption, iText, iButtons, iCheckBox, Checked, linkedLabel);
    }

    /// <summary>
    /// Needs at least one button. The layout reads buttonList[0] and fails when iButtons is empty,
    /// and it also fails when iButtons is null.
    /// </summary>
    void Build(Image iImage, string iCaption, string iText, string[] iButtons, string iCheckBox, bool Checked, bool linkedLabel)
    {
      // Initialize form
      InitializeComponent();
      int btIdx = 0;
      // Create buttons
      foreach (string s in iButtons)
      {
        // The button index is its position in iButtons, and that index is what DlgResult returns
        // when the button is clicked.
        CustomButton hButton = new CustomButton(btIdx++);
        hButton.Click += new EventHandler(iButtons_Click);
        // A leading '#' disables the button and is stripped from its text. An empty string throws
        // here, because s[0] has no character to read.
        if (s[0] == '#')
        {
          hButton.Enabled = false;
          hButton.Text = s.Substring(1);
        }
        else
          hButton.Text = s;
        hButton.UseVisualStyleBackColor = true;
        buttonList.Add(hButton);
        Controls.Add(hButton);
      }
      if (iCheckBox != null)
      {
        // Checkox is defined:
        CustomCheckBox hCheckBox = new CustomCheckBox(btIdx++);
        hCheckBox.Click += new EventHandler(iCheckBox1_Click);
        checkedState = Checked;
        hCheckBox.Text = iCheckBox;
        hCheckBox.UseVisualStyleBackColor = true;
        checkBoxList.Add(hCheckBox);
        Controls.Add(hCheckBox);
      }
      // Subscribers run after the controls exist but before layout, so the sizes and fonts they
      // set feed into the layout arithmetic below.
      if (CustomStyle != null)
        CustomStyle(this, null);

      // LeftOfsset and RightOfsset are zero without an image. RightOfsset adds the image width to
      // the vertical spacing and is used only as a minimum client height.
      int LeftOfsset = iImage == null ? 0 : iImage.Width + LayoutHelper.XSpace;
      int RightOfsset = iImage == null ? 0 : iImage.Width + 2 * LayoutHelper.YSpace;

      // Layout
      if (iImage != null)
      {
        _iconBox.BackgroundImage = iImage;
        _iconBox.Location = new Point(LayoutHelper.XSpace, LayoutHelper.YSpace);
      }
      else
        _iconBox.Visible = false;
      // A single space is used for an empty caption, the same value the designer sets.
      this.Text = (iCaption == null || iCaption.Length == 0) ? " " : iCaption;
      Rectangle lRect = new Rectangle();
      bool autosize = false;
      if (!linkedLabel)
      {
        _linkLabel.Visible = false;
        autosize = f_Label.AutoSize;
        f_Label.Location = new Point(LeftOfsset + LayoutHelper.XSpace, LayoutHelper.YSpace);
        f_Label.Text = iText;
        f_Label.TextAlign = ContentAlignment.MiddleLeft;
        lRect.Location = f_Label.Location;
        lRect.Size = f_Label.Size;
      }
      else
      {
        f_Label.Visible = false;
        autosize = _linkLabel.AutoSize;
        _linkLabel.Location = new Point(LeftOfsset + LayoutHelper.XSpace, LayoutHelper.YSpace);
        LinkLabelHelper.SetText(_linkLabel, iText);
        lRect.Location = _linkLabel.Location;
        lRect.Size = _linkLabel.Size;
      }
      // When the text is shorter than the image, the label rectangle moves down by half the height
      // difference so the two are centred vertically. Example: a 32-pixel image and a 13-pixel
      // label give an offset of 9.5, truncated to 9.
      if ((iImage != null) && (lRect.Bottom < _iconBox.Bottom))
      {
        float Ofs = ((float)_iconBox.Height) / 2 - ((float)lRect.Height) / 2;
        lRect.Y += (int)Ofs;
      }
      int w = Math.Max(LeftOfsset + lRect.Width + LayoutHelper.XSpace * 2, 0);
      // Height is at least RightOfsset (image width plus two YSpace gaps), then adds one button
      // row and three vertical gaps, or four when an image is shown.
      int h = Math.Max(RightOfsset, lRect.Bottom + buttonList[0].Height + LayoutHelper.YSpace * (iImage != null ? 4 : 3));
      if (iCheckBox != null)
        h += checkBoxList[0].Height;
      ClientSize = new Size(w, h);

      LayoutHelper.CenterButtons(buttonList.ToArray());

      // Adjust modal dialog buttons left adjusting of buttons (if the buttons are wider then window)
      if (buttonList[0].Left < LayoutHelper.XSpace)
      { // Dialog buttons position and message label in the center of remainig space
        // Example: with XSpace 10 and a first button Left of -15, dx is 25 and the form grows by
        // 50 pixels.
        int dx = LayoutHelper.XSpace - buttonList[0].Left;
        this.Width += 2 * dx;
        Size lLblSize = lRect.Size;
        lLblSize.Width += 2 * dx;
        // The label rectangle was widened by hand, so AutoSize is turned off here; otherwise the
        // label would shrink back to fit its text.
        autosize = false;
        lRect.Size = lLblSize;
        foreach (CustomButton b in buttonList)
        {
          b.Left -= dx;
        }

        // The label is centred in the part of the client area right of LeftOfsset. Example: a
        // client width of 400 with LeftOfsset 42 gives a centre of 179; a label 200 wide then gets
        // X = 42 + 179 - 100 = 121.
        float floatCenter = ((float)(this.ClientSize.Width - LeftOfsset)) / 2;
        lRect.X = LeftOfsset + (int)floatCenter - (int)(((float)lRect.Width) / 2);
      }

      if (!linkedLabel)
      {
        f_Label.AutoSize = autosize;
        f_Label.Location = lRect.Location;
        f_Label.Size = lRect.Size;
      }
      else
      {
        _linkLabel.AutoSize = autosize;
        _linkLabel.Location = lRect.Location;
        _linkLabel.Size = lRect.Size;
      }
      if (iCheckBox != null)
      {
        checkBoxList[0].Checked = Checked;
        checkBoxList[0].AutoSize = true;
        checkBoxList[0].Left = lRect.Left;
        // The checkbox sits 20 pixels below the label, inside the extra height added for it above.
        checkBoxList[0].Top = lRect.Bottom + 20;
      }
      // Apply basic style
      if (ThemeStyler.CanApplyStyle) ThemeStyler.ApplyStyle(this, PlatformInfo.IsThemeActive);
    }

    /// <summary>
    /// Clicking a button stores its index and closes the form. Closing with no click leaves
    /// clickedIndex at its default of 0, the first button.
    /// </summary>
    void iButtons_Click(object sender, EventArgs e)
    {
      // Set result, close window
      int TagValue = ((CustomButton)sender).Index;
      clickedIndex = TagValue;
      Close();
    }

    protected bool checkedState;
    /// <summary>
    /// The value is kept in a field so it can still be read after the form has closed.
    /// </summary>
    void iCheckBox1_Click(object sender, EventArgs e)
    {
      checkedState = ((CustomCheckBox)sender).Checked;
    }

    void _linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The link target comes from the link data that LinkLabelHelper.SetText stored, and it is
      // started as a process or URL.
      System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
    }

    private System.ComponentModel.IContainer components = null;
    private Label f_Label;
    private PictureBox _iconBox;
    private LinkLabel _linkLabel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.f_Label = new System.Windows.Forms.Label();
      this._iconBox = new System.Windows.Forms.PictureBox();
      this._linkLabel = new System.Windows.Forms.LinkLabel();
      ((System.ComponentModel.ISupportInitialize)(this._iconBox)).BeginInit();
      this.SuspendLayout();
      // 
      // f_Label
      // 
      this.f_Label.AutoSize = true;
      this.f_Label.Location = new System.Drawing.Point(96, 22);
      this.f_Label.MaximumSize = new System.Drawing.Size(400, 400);
      this.f_Label.Name = "f_Label";
      this.f_Label.Size = new System.Drawing.Size(0, 13);
      this.f_Label.TabIndex = 0;
      // 
      // _iconBox
      // 
      this._iconBox.Location = new System.Drawing.Point(13, 13);
      this._iconBox.Name = "_iconBox";
      this._iconBox.Size = new System.Drawing.Size(32, 32);
      this._iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this._iconBox.TabIndex = 1;
      this._iconBox.TabStop = false;
      // 
      // _linkLabel
      // 
      this._linkLabel.AutoSize = true;
      this._linkLabel.Location = new System.Drawing.Point(111, 22);
      this._linkLabel.Name = "linkLabel";
      this._linkLabel.Size = new System.Drawing.Size(55, 13);
      this._linkLabel.TabIndex = 2;
      this._linkLabel.TabStop = true;
      this._linkLabel.Text = "linkLabel1";
      this._linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkLabel_LinkClicked);
      // 
      // MsgBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(298, 96);
      this.ControlBox = false;
      this.Controls.Add(this._linkLabel);
      this.Controls.Add(this._iconBox);
      this.Controls.Add(this.f_Label);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MsgBox";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = " ";
      ((System.ComponentModel.ISupportInitialize)(this._iconBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Message box button supported by new type of <see cref="CustomMessageBox"/>.
    /// </summary>
    protected class CustomButton : System.Windows.Forms.Button
    {
      protected int index;
      public int Index { get { return index; } }
      /// <summary>
      /// Constructor which assignes unique index for each button.
      /// </summary>
      /// <param name="iIndex">Button index</param>
      public CustomButton(int iIndex)
      {
        index = iIndex;
      }
    }
    protected class CustomCheckBox : System.Windows.Forms.CheckBox
    {
      protected int index;
      public int Index { get { return index; } }
      public CustomCheckBox(int iIndex)
      {
        index = iIndex;
      }
    }
  }
}
