namespace App.Gallery
{
  using System.Windows.Forms;

  public partial class ThumbnailGrid
  {
    private GalleryRenderer renderer = new GalleryRenderer();

    public ThumbnailGrid()
    {
      this.InitializeComponent();
      this.InitializeLayout();
    }

    /// <summary>
    /// How the panel and its items are drawn.
    /// </summary>
    public GalleryRenderer Renderer
    {
      get { return this.renderer; }
      set
      {
        this.renderer = value ?? new GalleryRenderer();
        this.Invalidate(true);
      }
    }
  }
}
