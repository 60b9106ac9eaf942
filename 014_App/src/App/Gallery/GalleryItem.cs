namespace App.Gallery
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  using App.Logging;
  using App.Localization;

  /// <summary>
  /// WelcomeForm Item.
  /// </summary>
  public partial class GalleryItem : UserControl
  {
    #region Events
    // Event handler for item selection from panel
    protected event EventHandler<ItemClickedEventArgs> ItemClickedEvent;
    #endregion
    #region Members
    // Used by the parent panel to identify the item.
    protected object itemTag;  
    #endregion
    #region Internal Members
    /// <summary>
    /// Only the grid changes this flag. The item's paint handler reads it.
    /// </summary>
    protected bool isHighlighted; // Is item currently hilited?

    #endregion
    #region Internal Members
    protected int padding = 5;          // Space between the item's elements.
    // Used by the parent panel to position the item.
    protected int bottomMargin = 5;          // Space between the control's border and the elements inside of the control.
    protected int itemWidth = 0x16c;      // Width
    protected int itemHeight = 90;         // Height
    // Resource contents
    protected string caption;
    #endregion
    #region Controls
    IContainer components;
    PictureBox pictureBox;
    Label textLabel;
    #endregion
    #region Event Handlers
    private void ChildMouseMove(object sender, MouseEventArgs e)
    {
      this.OnMouseMove(e);
    }
    private void PictureMouseMove(object sender, MouseEventArgs e)
    {
      this.OnMouseMove(e);
    }
    #endregion
    #region Properties
    /// <summary>
    /// Get or set if item is currently highlit.
    /// </summary>
    public bool Hilited
    {
      get
      {
        return this.isHighlighted;
      }
      set
      {
        this.isHighlighted = value;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Refresh item.
    /// </summary>
    public void LayoutItem()
    {
      this.Height = itemHeight;
      this.Width = itemWidth;

      // Position the elements of the control.
      this.pictureBox.Left = this.padding;
      // The picture is centred vertically between the header height from Renderer.GetCaptionHeight() and the
      // bottom margin. The final -1 accounts for the border.
      this.pictureBox.Top = this.Renderer.GetCaptionHeight() + (this.Height - (this.bottomMargin) - this.Renderer.GetCaptionHeight() - this.pictureBox.Height - 1) / 2;

      this.textLabel.Left = this.pictureBox.Right + this.padding + 5;
      this.textLabel.Top = this.Renderer.GetCaptionHeight() + this.padding;
      // The label width fills the space to the right of the picture, minus the margin and padding.
      this.textLabel.Width = this.Width - this.textLabel.Left - this.bottomMargin - this.padding;
      this.textLabel.Height = this.Height - (this.bottomMargin) - this.Renderer.GetCaptionHeight() -2*this.padding - 1;

      this.SetStyle(ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      this.BackColor = Color.Transparent;
    }
    #endregion

    #region Internal Methods
    private void ItemClick(object sender, EventArgs e)
    {
      if (this.ItemClickedEvent != null)
      {
        // Send the event the panel and also this object. 
        this.ItemClickedEvent.Invoke(this, new ItemClickedEventArgs(this.itemTag));
      }
    }
    /// <summary>
    /// A mouse up on the item, the picture or the label raises the click event with the item's tag.
    /// </summary>
    private void ItemMouseUp(object sender, MouseEventArgs e)
    {
      if (this.ItemClickedEvent != null)
      {
        this.ItemClickedEvent.Invoke(this, new ItemClickedEventArgs(this.itemTag));
      }
    }
    /// <summary>
    /// This runs on every mouse move over the item or its children to keep the hand cursor shown.
    /// </summary>
    private void ItemMouseHover(object sender, MouseEventArgs e)
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;
    }
    #endregion

    #region Dispose

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing">Dispose flag</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureBox = new PictureBox();
      this.textLabel = new Label();
      ((ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // _picture
      //
      this.pictureBox.Anchor = AnchorStyles.None;
      this.pictureBox.Location = new Point(6, 28);
      this.pictureBox.Name = "_picture";
      this.pictureBox.Size = new System.Drawing.Size(32, 32);
      this.pictureBox.TabIndex = 0;
      this.pictureBox.TabStop = false;
      this.pictureBox.MouseMove += new MouseEventHandler(this.ItemMouseHover);
      this.pictureBox.MouseUp += new MouseEventHandler(this.ItemMouseUp);

      // 
      // _text
      // 
      this.textLabel.Anchor = AnchorStyles.None;
      this.textLabel.Location = new Point(0x2c, 0x13);
      this.textLabel.Name = "_text";
      this.textLabel.Size = new Size(214, 50);
      this.textLabel.TabIndex = 2;
      this.textLabel.Text = "text";
      this.textLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.textLabel.MouseMove += new MouseEventHandler(this.ItemMouseHover);
      this.textLabel.MouseUp += new MouseEventHandler(this.ItemMouseUp);
      // 
      // PageItem_Control
      // 
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.textLabel);
      this.Name = "WelcomeFormItem";
      this.Size = new Size(376, 100);
      this.MouseMove += new MouseEventHandler(this.ItemMouseHover);
      this.Paint += new PaintEventHandler(this.ItemPaint);
      this.MouseUp += new MouseEventHandler(this.ItemMouseUp);
      ((ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Event arguments for events fired by the item.
    /// </summary>
    public class ItemClickedEventArgs : EventArgs
    {
      // Holds an object supplied when the item was constructed.
      private object value;

      /// <summary>
      /// Stores the tag of the item that raised the event, so handlers can tell which item was
      /// clicked.
      /// </summary>
      public ItemClickedEventArgs(object o)
      {
        this.value = o;
      }

      public object Object
      {
        get
        {
          return this.value;
        }
        set
        {
          this.value = value;
        }
      }
    }
  }
}
