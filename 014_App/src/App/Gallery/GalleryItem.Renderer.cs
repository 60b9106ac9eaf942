namespace App.Gallery
{
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  public partial class GalleryItem
  {
    private GalleryRenderer renderer;

    /// <summary>
    /// An item of the welcome panel: iCaption over iImage; a click raises ItemClicked with iTag.
    /// </summary>
    public GalleryItem(string iCaption, Image iImage, object iTag)
    {
      this.InitializeComponent();
      this.caption = iCaption;
      this.itemTag = iTag;
      this.textLabel.Text = iCaption;
      this.pictureBox.Image = iImage;
      this.renderer = new GalleryRenderer();
      this.Click += new EventHandler(this.ItemClick);
      this.textLabel.MouseMove += new MouseEventHandler(this.ChildMouseMove);
      this.pictureBox.MouseMove += new MouseEventHandler(this.PictureMouseMove);
      this.LayoutItem();
    }

    /// <summary>
    /// Raised when the item is clicked, with the item's tag.
    /// </summary>
    public event EventHandler<ItemClickedEventArgs> ItemClicked
    {
      add { this.ItemClickedEvent += value; }
      remove { this.ItemClickedEvent -= value; }
    }

    /// <summary>
    /// The colours and fonts the item is drawn with; the grid hands its own.
    /// </summary>
    public GalleryRenderer Renderer
    {
      get { return this.renderer; }
      set
      {
        this.renderer = value ?? new GalleryRenderer();
        this.LayoutItem();
        this.Invalidate();
      }
    }

    /// <summary>
    /// The caption band on top, the frame, and a lighter background while the mouse is over the
    /// item.
    /// </summary>
    private void ItemPaint(object sender, PaintEventArgs e)
    {
      Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
      ProfessionalColorTable colors = this.Renderer.GetColorTable();
      Color begin = this.isHighlighted ? colors.ButtonSelectedGradientBegin : colors.ToolStripGradientBegin;
      Color end = this.isHighlighted ? colors.ButtonSelectedGradientEnd : colors.ToolStripGradientEnd;
      using (Brush back = new LinearGradientBrush(rect, begin, end, LinearGradientMode.Vertical))
      {
        e.Graphics.FillRectangle(back, rect);
      }
      Rectangle header = new Rectangle(0, 0, this.Width - 1, this.Renderer.GetCaptionHeight());
      using (Brush band = new LinearGradientBrush(new Rectangle(0, 0, this.Width, Math.Max(1, this.Renderer.GetCaptionHeight())), colors.OverflowButtonGradientBegin, colors.OverflowButtonGradientEnd, LinearGradientMode.Vertical))
      {
        e.Graphics.FillRectangle(band, header);
      }
      e.Graphics.DrawString(this.caption ?? "", this.Renderer.Font, this.Renderer.TextBrush, new PointF(this.padding, 2));
      using (Pen border = new Pen(colors.ToolStripBorder))
      {
        e.Graphics.DrawRectangle(border, rect);
      }
    }
  }

  /// <summary>
  /// How the welcome panel and its items are drawn: the colours of the skin, the height of the
  /// panel's date band (HeaderHeight) and of an item's caption band (B), the font and brush of
  /// the texts.
  /// </summary>
  public class GalleryRenderer
  {
    private Font font = SystemFonts.DefaultFont;
    private Brush textBrush = SystemBrushes.ControlText;

    /// <summary>
    /// The colours of the current skin, or of the system look without a skin.
    /// </summary>
    public ProfessionalColorTable GetColorTable()
    {
      if (App.Logging.Localizer2.CurSkin != null && App.Logging.Localizer2.CurSkin.ColorTable != null)
      {
        return App.Logging.Localizer2.CurSkin.ColorTable;
      }
      return new ProfessionalColorTable();
    }

    /// <summary>
    /// The height of an item's caption band.
    /// </summary>
    public int GetCaptionHeight()
    {
      return this.font.Height + 6;
    }

    public int HeaderHeight
    {
      get { return this.font.Height + 10; }
    }

    public Font Font
    {
      get { return this.font; }
      set { this.font = value ?? SystemFonts.DefaultFont; }
    }

    public Brush TextBrush
    {
      get { return this.textBrush; }
      set { this.textBrush = value ?? SystemBrushes.ControlText; }
    }
  }
}
