/*
 * Shows one contact's details in a scrolling, bordered user control. TrySetContact stores a
 * contact and its capabilities and lays them out through LayOutContact, unless Lock has been
 * called; the Show setter is blocked by the same lock. A resize that changes the width resets the
 * scroll position and lays out the stored contact again. ClearControls disposes the dynamically
 * built picture box, address rows, separators and extra labels and empties the Controls
 * collection. Helpers build labels and separators, shorten text to fit the width and turn address
 * type bit flags into localized captions.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using ConnectionParameters;
using App.Logging;
using App.Export;
using Configuration;

namespace App.Gallery
{
  public partial class ContactViewer : System.Windows.Forms.UserControl{
    /// <summary>
    /// Supplies the panel background colour; when it is null, ApplyBackColor falls back to white.
    /// </summary>
    private PhoneForm phone;
    private Image contactImage;
    private PictureBox pictureBox;
    /// <summary>
    /// Holds AddressRow entries. ClearControls disposes each row's controls and nulls its
    /// references, but the entries stay in the list.
    /// </summary>
    private ArrayList addressRows;
    private EasyLine separator1;
    private EasyLine separator2;
    private EasyLine separator3;
    private EasyLine separator4;
    private Label extraLabel1;
    private Label extraLabel2;
    private Label extraLabel3;
    private Label extraLabel4;
    private Label extraLabel5;
    private Label extraLabel6;
    private Label extraLabel7;
    private Label extraLabel8;
    private int currentTop;
    private Contact contact;
    /// <summary>
    /// While true, TrySetContact and the Show setter change nothing.
    /// </summary>
    private bool locked;
    private k.Capabilities caps;
    /// <summary>
    /// Width at the last resize-triggered layout; it starts at 0, so the first resize with a
    /// non-zero width always lays out.
    /// </summary>
    private int lastWidth;
    /// <summary>
    /// One text line's height, taken from the designer-built auto-sized label.
    /// </summary>
    private int lineHeight;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label namesLabel;
    private System.Windows.Forms.Label valuesLabel;

    public ContactViewer(PhoneForm outphone)
    {
      phone = outphone;
      lastWidth = 0;
      // Must run before ApplyBackColor and the label lines below, because it creates namesLabel
      // and valuesLabel.
      this.InitializeComponent();
      this.ApplyBackColor();
      this.namesLabel.Text = "";
      this.valuesLabel.Text = "";
      lineHeight = this.namesLabel.Height;
      addressRows = new ArrayList();
    }

    /// <summary>
    /// Returns false and leaves the viewer untouched when locked. Otherwise it keeps both arguments
    /// for later relayouts on resize, lays them out, requests a repaint and returns true.
    /// </summary>
    public bool TrySetContact(k.Capabilities caps, Contact contact)
    {
      bool returnValue = false;
      if (!locked)
      {
        this.contact = contact;
        this.caps = caps;
        LayOutContact(this.caps, this.contact);
        this.Invalidate();
        returnValue = true;
      }
      return returnValue;
    }

    public void Lock(){
      locked = true;
    }

    public void Unlock(){
      locked = false;
    }

    /// <summary>
    /// Hides Control.Show with a property. The setter is ignored while locked, and the getter
    /// always reports Visible.
    /// </summary>
    public new bool Show {
      
      set {
        if (!locked)
        {
          this.Visible = value;
        }
      }
      get
      {
        return this.Visible;
      }
    }

    /// <summary>
    /// Builds a caption from two independent flag groups. Negative input counts as 0 and yields an
    /// empty string. The first group takes the first set bit in the order 32, 2, 4, 64; the second
    /// prefers 8 over 16. For example, 18 (2|16) gives the home text, a space and the mobile text,
    /// and 36 (32|4) gives only the assistant text.
    /// </summary>
    private string GetAddressTypeLabel(int iAddressType)
    {
      string returnString1;
      int internalAdressType = iAddressType;
      if (internalAdressType < 0)
      {
        internalAdressType = 0;
      }

      //Texte 1
      if ((internalAdressType & 32) != 0)
      {
        returnString1 = Localize("MG_PHONE_KIND_ASSISTANT");

      } else if ((internalAdressType & 2) != 0)
      {
        returnString1 = Localize("MG_PHONE_KIND_HOME");

      } else if ((internalAdressType & 4) != 0)
      {
        returnString1 = Localize("MG_PHONE_KIND_WORK");

      } else if ((internalAdressType & 64) != 0)
      {
        returnString1 = Localize("MG_PHONE_KIND_COMPANY");

      } else {
        returnString1 = "";
      }

      //Texte 2
      string returnString2;

      if ((internalAdressType & 8) != 0)
      {
        returnString2 = Localize("LB_FAX");

      } else if ((internalAdressType & 16) != 0)
      {
        returnString2 = Localize("LB_MOBILE");

      } else {
        returnString2 = "";
      }

      // Adds the space only when both parts are non-empty, so a single part has no stray blank.
      if ((returnString1 != "") && (returnString2 != ""))
      {
        returnString1 += " ";
      }

      return returnString1 + returnString2;
    }

    private void ApplyBackColor()
    {
      if (phone == null)
      {
        this.BackColor = Color.White;
      } else {
        this.BackColor = phone.BackGroundPanels;
      }
    }

    /// <summary>
    /// Disposes every dynamically created control and nulls the fields, so a later layout can
    /// rebuild from scratch.
    /// </summary>
    private void ClearControls(){
      this.namesLabel.Text = "";
      this.valuesLabel.Text = "";
      if (pictureBox != null)
      {
        pictureBox.Dispose();
      }
      pictureBox = null;
      
      foreach (AddressRow elt in addressRows)
      {
        if (elt != null)
        {
          if (elt.Separator != null)
          {
            elt.Separator.Dispose();
          }
          elt.Separator = null;

          if (elt.Names != null)
          {
            elt.Names.Dispose();
          }
          elt.Names = null;

          if (elt.Values != null)
            elt.Values.Dispose();
            
          elt.Values = null;
        }
      }
      
      if (separator1 != null)
        separator1.Dispose();
      
      separator1 = null;
      
      if (separator2 != null)
        separator2.Dispose();

      separator2 = null;
      
      if (separator3 != null)
        separator3.Dispose();
      
      separator3 = null;
      
      if (separator4 != null)
        separator4.Dispose();
      
      separator4 = null;
      
      if (extraLabel1 != null)
        extraLabel1.Dispose();
      
      extraLabel1 = null;
      
      if (extraLabel2 != null)
        extraLabel2.Dispose();
      
      extraLabel2 = null;
      
      if (extraLabel3 != null)
        extraLabel3.Dispose();

      extraLabel3 = null;
      
      if (extraLabel4 != null)
        extraLabel4.Dispose();
      
      extraLabel4 = null;
      
      if (extraLabel5 != null)
        extraLabel5.Dispose();
     
      extraLabel5 = null;
      
      if (extraLabel6 != null)
        extraLabel6.Dispose();

      extraLabel6 = null;
      
      if (this.extraLabel7 != null)
        this.extraLabel7.Dispose();
      
      this.extraLabel7 = null;
      
      if (this.extraLabel8 != null)
        this.extraLabel8.Dispose();
      
      this.extraLabel8 = null;

      // Also removes the designer labels namesLabel and valuesLabel from Controls. They are
      // cleared above but not disposed.
      this.Controls.Clear();
    }

    /// <summary>
    /// Right-aligns a box for contactImage, which must be non-null. The height is capped at 180,
    /// then 20 is taken off, with a top of 10; the width is the image width capped at 180. For
    /// example, with Height 146 and a 200-pixel-wide image, the box is 180 by 126 at X =
    /// ClientSize.Width - 180.
    /// </summary>
    private Rectangle GetPictureRectangle()
    {
      int maxHeight = this.Height;
      if (maxHeight > 180)
      {
        maxHeight = 180;
      }
      Rectangle PictureRect = new Rectangle(0, 10, 0, maxHeight - 20);
      PictureRect.Width = contactImage.Width;
      if (PictureRect.Width > 180)
      {
        PictureRect.Width = 180;
      }
      PictureRect.X = this.ClientSize.Width - PictureRect.Width;
      return PictureRect;
    }

    /// <summary>
    /// Uses width for both the size and MinimumSize, so the Right anchor cannot shrink the line
    /// below its initial width.
    /// </summary>
    private EasyLine CreateSeparator(string caption, string name, int left, int top, int width, int minWidth){
      EasyLine returnControl = new EasyLine();
      returnControl.Caption = caption;
      returnControl.Location = new Point(left, top);
      returnControl.Name = name;
      returnControl.Size = new Size(width, returnControl.Height);
      returnControl.TitleLeftSpace = 0;
      returnControl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      returnControl.MinimumSize = new Size(width, returnControl.Height);
      return returnControl;
    }

    /// <summary>
    /// Creates an auto-sized label in 9-point Microsoft Sans Serif, bold or regular, anchored to
    /// grow with the control's width.
    /// </summary>
    private Label CreateLabel(string name, int left, int top, bool bold)
    {
      Label returnLabel = new Label();
      returnLabel.AutoSize = true;
      returnLabel.Font = new Font("Microsoft Sans Serif", 9.0f, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
      returnLabel.Location = new Point(left, top);
      returnLabel.Name = name;
      returnLabel.Size = new System.Drawing.Size(47, 15);
      returnLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      returnLabel.Text = "";
      return returnLabel;
    }

    /// <summary>
    /// Moves one character past each match, so overlapping matches count. For example, "aa" in
    /// "aaa" returns 2.
    /// </summary>
    private int CountOccurrences(string text, string substring)
    {
      int returnInt = 0;
      int num1 = 0;
      while (num1 != -1)
      {
        num1 = text.IndexOf(substring, num1);
        if (num1 != -1)
        {
          ++num1;
          ++returnInt;
        }
      }
      return returnInt;
    }

    /// <summary>
    /// Drops one trailing character at a time until left + measured width + 30 fits within
    /// widthAvailable, or the text is empty. If anything was removed, "..." is appended. For
    /// example, with left 10 and widthAvailable 200, trimming stops once the text measures at most
    /// 160. Null or empty text is returned unchanged.
    /// </summary>
    private string TruncateText(Font thefont, int left, string text, int widthAvailable){
      string originalText = text;
      if (text != null) {
        if (text.Length > 0) {
          // Measuring through the control's window handle creates the handle if it does not exist
          // yet. The Graphics is disposed after the loop.
          Graphics grapx = Graphics.FromHwnd(this.Handle);
          SizeF sf = grapx.MeasureString(text, thefont);
          while (true) {
            if ((left + sf.Width) + 30 <= widthAvailable) {
              break;
            }
            if (!(text.Length > 0)) {
              break;
            }
            text = text.Remove(text.Length - 1, 1);
            sf = grapx.MeasureString(text, thefont);
          }
          if (text.Length < originalText.Length) {
            originalText = text + "...";
          }
          grapx.Dispose();
        }
      }
      return originalText;
    }

    public static string Localize(string iId)
    {
      return Localizer2.Localizer.Translate(iId);
    }

    private void ContactViewer_Load(object sender, System.EventArgs e)
    {
    }

    private void ContactViewer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }

    /// <summary>
    /// Only a width change triggers a relayout; height-only resizes are ignored.
    /// </summary>
    private void ContactViewer_Resize(object sender, EventArgs e)
    {
      if (lastWidth != this.Width)
      {
        // Scrolls back to the top before relayout, so new positions are computed from an
        // unscrolled origin.
        this.VerticalScroll.Value = 0;
        LayOutContact(caps, contact);
        lastWidth = this.Width;
      }
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Designer-built layout. The constructor then clears both label texts, and AutoScaleMode None
    /// keeps the fixed pixel positions.
    /// </summary>
    private void InitializeComponent()
    {
      this.namesLabel = new System.Windows.Forms.Label();
      this.valuesLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // f_NamesLabel
      // 
      this.namesLabel.AutoSize = true;
      this.namesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.namesLabel.Location = new System.Drawing.Point(16, 9);
      this.namesLabel.Name = "f_NamesLabel";
      this.namesLabel.Size = new System.Drawing.Size(47, 15);
      this.namesLabel.TabIndex = 0;
      this.namesLabel.Text = "label1";
      // 
      // f_ValuesLabel
      // 
      this.valuesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.valuesLabel.AutoSize = true;
      this.valuesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.valuesLabel.Location = new System.Drawing.Point(99, 9);
      this.valuesLabel.Name = "f_ValuesLabel";
      this.valuesLabel.Size = new System.Drawing.Size(113, 20);
      this.valuesLabel.TabIndex = 2;
      this.valuesLabel.Text = "label2";
      // 
      // ContactViewer
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.AutoScroll = true;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.valuesLabel);
      this.Controls.Add(this.namesLabel);
      this.Name = "ContactViewer";
      this.Size = new System.Drawing.Size(481, 146);
      this.Load += new System.EventHandler(this.ContactViewer_Load);
      this.Resize += new System.EventHandler(this.ContactViewer_Resize);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.ContactViewer_Paint);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
