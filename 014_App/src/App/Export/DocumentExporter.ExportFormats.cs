namespace App.Export
{
  using System;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.IO;
  using System.Text;

  public abstract partial class DocumentExporter
  {
    /// <summary>
    /// Index of the next item to print in printItems, across the pages of a print job.
    /// </summary>
    protected int printIndex;

    /// <summary>
    /// The text of an item as the exports and the print show it, one line per field. An item
    /// shows as its ToString by default.
    /// </summary>
    protected virtual string[] GetItemLines(object iItem)
    {
      return new string[] { Convert.ToString(iItem) };
    }

    /// <summary>
    /// The items to export: the selection when Range asks for it.
    /// </summary>
    protected System.Collections.ArrayList ExportedItems
    {
      get { return (Range == ExportRange.Selection && selectedItems.Count > 0) ? selectedItems : items; }
    }

    /// <summary>
    /// Writes the items as text: their lines, an empty line after each item.
    /// </summary>
    protected virtual bool ExportText(string iFile)
    {
      using (StreamWriter writer = new StreamWriter(iFile, false, Encoding.UTF8))
      {
        foreach (object item in ExportedItems)
        {
          foreach (string line in GetItemLines(item))
          {
            writer.WriteLine(line);
          }
          writer.WriteLine();
        }
      }
      return true;
    }

    /// <summary>
    /// Writes the items as delimited text: one row per item, its lines as quoted fields.
    /// </summary>
    protected virtual bool ExportDelimitedText(string iFile)
    {
      using (StreamWriter writer = new StreamWriter(iFile, false, Encoding.UTF8))
      {
        foreach (object item in ExportedItems)
        {
          string[] fields = GetItemLines(item);
          for (int i = 0; i < fields.Length; i++)
          {
            fields[i] = "\"" + (fields[i] ?? "").Replace("\"", "\"\"") + "\"";
          }
          writer.WriteLine(string.Join(";", fields));
        }
      }
      return true;
    }

    /// <summary>
    /// vCard export, for exporters of contacts; none by default.
    /// </summary>
    protected virtual bool ExportVCard(string iFile)
    {
      return false;
    }

    /// <summary>
    /// vCalendar export, for exporters of events; none by default.
    /// </summary>
    protected virtual bool ExportVEvent(string iFile)
    {
      return false;
    }

    /// <summary>
    /// Prints the items from printIndex on, as their lines: one per row in the List style, each
    /// item as a block in the Memo style; HasMorePages while items are left.
    /// </summary>
    protected virtual void OnPrintPage(object sender, PrintPageEventArgs e)
    {
      if (printItems.Count == 0 || printIndex >= printItems.Count)
      {
        printIndex = 0;
        e.HasMorePages = false;
        return;
      }
      Rectangle area = e.MarginBounds;
      float y = area.Top;
      using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
      using (Font bold = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
      {
        float lineHeight = font.GetHeight(e.Graphics);
        while (printIndex < printItems.Count)
        {
          string[] lines = GetItemLines(printItems[printIndex]);
          bool memo = printDocument.Style == StyledPrintDocument.PrintStyle.Memo;
          float needed = memo ? (lines.Length + 1) * lineHeight : lineHeight;
          if (y + needed > area.Bottom && y > area.Top)
          {
            e.HasMorePages = true;
            return;
          }
          if (memo)
          {
            for (int i = 0; i < lines.Length; i++)
            {
              e.Graphics.DrawString(lines[i], i == 0 ? bold : font, Brushes.Black, area.Left, y);
              y += lineHeight;
            }
            y += lineHeight;
          }
          else
          {
            e.Graphics.DrawString(string.Join("   ", lines), font, Brushes.Black, area.Left, y);
            y += lineHeight;
          }
          printIndex++;
        }
      }
      printIndex = 0;
      e.HasMorePages = false;
    }
  }
}
