/*
 * Shows GalleryItem controls in a scrolling panel below a painted header, laid out column by
 * column. AddItem and ClearItems maintain itemList and the panel's controls. ArrangeItems
 * positions the items when the panel is resized or when it is called directly. Mouse moves from
 * the grid, the panel and every item are routed to OnMouseMove, which highlights the item under
 * the cursor.
 */
namespace App.Gallery
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  using App.Logging;
  using App.Localization;

  /// <summary>
  /// Welcome panel that arranges its items in columns.
  /// </summary>
  public partial class ThumbnailGrid : UserControl
  {
    /// <summary>
    /// Pixel gaps between neighbouring items and between the panel edge and the first item.
    /// </summary>
    private const int ItemSpacingX = 10;   // Place between item.
    private const int ItemSpacingY = 5;
    private const int MarginX = 5;      // Location to show
    private const int MarginY = 5;

    // Data Source
    List<GalleryItem> itemList = new List<GalleryItem>();

    int lineCount = 0;    // Number of line
    int rowCount = 0;    // Number of row
    
    IContainer components;
    Panel itemPanel;

    /// <summary>
    /// Static, so a single highlighted item is tracked across every ThumbnailGrid instance.
    /// </summary>
    private static GalleryItem currentHighlight = null;    // Current highlit

    #region Public Methods
    /// <summary>
    /// Add a new item to panel
    /// </summary>
    /// <param name="item">item to add</param>
    public void AddItem(GalleryItem item)
    {
      // Forwarding the item's mouse moves lets OnMouseMove update the highlight while the cursor
      // is over an item.
      item.Renderer = this.Renderer;
      item.MouseMove += new MouseEventHandler(this.ItemMouseMove);
      this.itemList.Add(item);
      this.itemPanel.Controls.Add(item);
      // -1 differs from the line count that any normal panel size produces, so the next
      // ArrangeItems lays everything out again. AddItem does not arrange by itself.
      this.lineCount = -1;
    }
    /// <summary>
    /// Remove all items
    /// </summary>
    public void ClearItems()
    {
      // Removes only the controls tracked in itemList, then forgets them; lineCount and rowCount
      // are not reset.
      foreach (GalleryItem item in this.itemList)
      {
        this.itemPanel.Controls.Remove(item);
      }
      this.itemList.Clear();
      this.Invalidate();
    }
    private void ItemMouseMove(object sender, MouseEventArgs e)
    {
      this.OnMouseMove(e);
    }
    /// <summary>
    /// Refresh items onto the panel
    /// </summary>
    public void ArrangeItems()
    {
      // The first item's size is used for every item, so an empty list has nothing to measure.
      if (this.itemList.Count == 0)
      {
        return;
      }

      int lines;  // Numbre of Lines
      int rows;  // Numbre of rows
      int top;
      int left;
      int columns;
      int perColumn;

      int num = 0;  // Position of the item
      int num2=0;   // Counter of columns

      GalleryItem tmp;

      Rectangle rect = this.itemPanel.ClientRectangle;

      // lines is how many items fit one above another, and rows how many fit side by side. For
      // example, a 233 px high panel with 90 px items gives (233 - 10) / 95 = 2.
      lines = (rect.Height - MarginY * 2) / (itemList[0].Height + ItemSpacingY);
      rows = (this.itemPanel.ClientRectangle.Width -  MarginX * 2) / (this.itemList[0].Width + ItemSpacingX);

      // Layout is skipped when the line and row counts are unchanged; AddItem clears the line
      // count, so items added since the last layout are placed.
      if (rows == this.rowCount && lines == this.lineCount)
      {
        return;
      }

      this.lineCount = lines;
      this.rowCount = rows;

      top = MarginY;
      left = MarginX;

      columns = 1;
      perColumn = 0;
      // Finds the fewest columns whose share, rounded up, fits in lineCount, stopping early when
      // another column would not fit. For example, with 7 items, lineCount 3 and rowCount 4, one
      // column needs 7, two need 4 and three need 3, so perColumn is 3. If no count fits, columns
      // grow longer than lineCount.
      while (true)
      {
        double test = (Convert.ToDouble(this.itemList.Count)) / (Convert.ToDouble(columns));
        perColumn = Convert.ToInt32(Math.Ceiling(test));
        if ((perColumn <= this.lineCount) || ((columns + 1) > this.rowCount))
        {
          break;
        }
        columns++;
      }
      // Walks the panel's controls in order, filling each column top to bottom and moving left by
      // one item width plus spacing after perColumn items. The exact-type check skips controls of
      // any other type, including subclasses of GalleryItem.
      for (int i = 0; i < this.itemPanel.Controls.Count; i++)
      {
        Control c2 = this.itemPanel.Controls[i];
        if (c2.GetType() == typeof(GalleryItem))
        {
          tmp = c2 as GalleryItem;
          tmp.Top = top;
          tmp.Left = left;
          num++;
          if (num >= perColumn)
          {
            num = 0;
            num2++;
            top = MarginY;
            left += tmp.Width + ItemSpacingX;
          }
          else
          {
            top += tmp.Height + ItemSpacingY;
          }
        }
      }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Fills the whole control with the renderer's vertical tool strip gradient instead of the
    /// plain BackColor.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      using(Brush backbrush = new LinearGradientBrush(
        this.ClientRectangle,
        this.Renderer.GetColorTable().ToolStripGradientBegin,
        this.Renderer.GetColorTable().ToolStripGradientEnd,
        LinearGradientMode.Vertical))
      {
        e.Graphics.FillRectangle(backbrush, this.ClientRectangle);
      }
    }
    private void InitializeLayout()
    {
      this.SetStyle(ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);

      this.Dock = System.Windows.Forms.DockStyle.Fill;

      // The panel starts 20 px below the header band that GridPaint draws and fills the rest of
      // the client area.
      this.itemPanel.Top = this.Renderer.HeaderHeight + 20;
      this.itemPanel.Left = 0;
      this.itemPanel.Width = this.ClientRectangle.Width; ;
      this.itemPanel.Height = this.ClientRectangle.Height - itemPanel.Top;
      this.itemPanel.MouseMove += new MouseEventHandler(this.PanelMouseMove);
    }
    private void PanelMouseMove(object sender,MouseEventArgs e)
    {
      this.OnMouseMove(e);
    }
    private void PanelSizeChanged(object sender, EventArgs e)
    {
      this.ArrangeItems();
    }
    /// <summary>
    /// Paints the header band and today's long date, vertically centred in it. For example, a 30 px
    /// header with a 13 px font puts the text at y = 8.
    /// </summary>
    private void GridPaint(object sender,PaintEventArgs e)
    {
      Rectangle rect = new Rectangle(0, 0, this.Width, this.Renderer.HeaderHeight);

      using (Brush headerBrush = new LinearGradientBrush(rect, Renderer.GetColorTable().OverflowButtonGradientBegin, Renderer.GetColorTable().OverflowButtonGradientEnd, LinearGradientMode.Vertical))
      {
        e.Graphics.FillRectangle(headerBrush, rect);
      }

      rect.X = 6;
      rect.Y = rect.Y + (rect.Height - this.Renderer.Font.Height) / 2;
      rect.Height = this.Renderer.Font.Height;

      e.Graphics.DrawString(DateTime.Now.ToLongDateString(), Renderer.Font, Renderer.TextBrush, rect);
    }
    /// <summary>
    /// Highlights an item if the mouse over it.
    /// </summary>
    /// <param name="e">MouseEventArgs</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Hit-testing uses Cursor.Position in screen coordinates, because events forwarded from the
      // panel and items carry coordinates relative to their own sender. The previous highlight is
      // cleared and repainted only when a different item is hit, and it is dropped when no item is
      // under the cursor.
      base.OnMouseMove(e);

      bool found = false;
      GalleryItem tmp = null;

      foreach(Control control in itemPanel.Controls)
      {
        if (control.GetType() == typeof(GalleryItem))
        {
          tmp = control as GalleryItem;
          if (tmp != null)
          {
            if (tmp.RectangleToScreen(tmp.ClientRectangle).Contains(System.Windows.Forms.Cursor.Position))
            {
              if (currentHighlight != tmp)
              {
                if (currentHighlight != null)
                {
                  currentHighlight.Hilited = false;
                  currentHighlight.Invalidate();
                }
                currentHighlight = tmp;
                tmp.Hilited = true;
                tmp.Invalidate();
              }
              found = true;
              break;
            }
          }
        }
      }

      if (!found && currentHighlight != null)
      {
        currentHighlight.Hilited = false;
        currentHighlight.Invalidate();
        currentHighlight = null;
      }
    }
    
    private void PanelScroll(object sender, ScrollEventArgs e)
    {
      this.Invalidate();
    }

    #endregion
    #region Dispose
    /// <summary>
    /// Dispose.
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
      this.itemPanel = new Panel();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.itemPanel.Anchor =  ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
      this.itemPanel.AutoScroll = true;
      this.itemPanel.BackColor = Color.Transparent;
      this.itemPanel.Location = new Point(0, 0x31);
      this.itemPanel.Name = "_panel";
      this.itemPanel.Size = new Size(386, 233);
      this.itemPanel.TabIndex = 1;
      this.itemPanel.Scroll += new ScrollEventHandler(this.PanelScroll);
      this.itemPanel.SizeChanged += new EventHandler(this.PanelSizeChanged);
      // 
      // WelcomeForm
      // 
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.itemPanel);
      this.Name = "WelcomeForm";
      this.Size = new Size(520, 344);
      this.Paint += new PaintEventHandler(this.GridPaint);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
