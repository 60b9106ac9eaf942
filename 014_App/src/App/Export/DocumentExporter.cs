/*
 * Base for exporting a list of items to a file or printing it. Export picks the destination,
 * asking through ShowExportDialog when no file is given, then dispatches on StyleExporting to a
 * per-format export method. ShowPrintDialog maps ViewStyle to the print style panel, shows the
 * dialog and prints. The document's BeginPrint then runs OnBeginPrint, which copies either
 * selectedItems or items into printItems. Range and StyleExporting are shared state that both
 * dialogs read and write.
 */
namespace App.Export
{
  using System;
  using System.Collections;
  using System.Drawing.Printing;
  using System.Windows.Forms;

  using App.Logging;

  public abstract partial class DocumentExporter
  {
    #region Styles

    // Style that could be exported
    protected ExportFormat[] formats = 
      {
        ExportFormat.Text,
        ExportFormat.DelimitedText
      };
    
    // Style that are exported by default
    protected ExportFormat exportStyle = ExportFormat.Text;         // Style current exporting File

    // Description
    protected string appTitle = Localizer2.Translate("LB_APP");

    #endregion
    
    #region Components

    // PrintDocument
    private StyledPrintDocument printDocument = new StyledPrintDocument();
    // PrintDialog
    private Q.ExportPrintDialog printDialog = new Q.ExportPrintDialog();
    /// <summary>
    /// Print style panel.
    /// </summary>
    PrintStylePanel stylePanel;
    // Data Source
    protected ArrayList items = new ArrayList();
    /// <summary>
    /// Items used when printing a selection; OnBeginPrint copies them when the printer range is
    /// Selection.
    /// </summary>
    protected ArrayList selectedItems = new ArrayList();   
    // Print data
    protected ArrayList printItems = new ArrayList();

    #endregion

    #region Options

    /// <summary>
    /// Style current printing.
    /// </summary>
    ViewStyle printStyle;
    /// <summary>
    /// Range of print.
    /// </summary>
    ExportRange range;

    #endregion
    
    #region Constructor

    /// <summary>
    /// Print events are wired once here, so every Print call on printDocument raises BeginPrint
    /// (OnBeginPrint) and PrintPage (OnPrintPage). The style panel is bound to the same document.
    /// </summary>
    public DocumentExporter()
    {
      // Bind printdocument with event.
      printDocument.BeginPrint += new PrintEventHandler(this.OnBeginPrint);
      printDocument.PrintPage += new PrintPageEventHandler(this.OnPrintPage);

      stylePanel = new PrintStylePanel(printDocument);
    }

    #endregion
    
    #region Properties

    /// <summary>
    /// Gest or sets the range of print.
    /// </summary>
    public virtual ExportRange Range 
    { 
      get
      {
        return range;
      }
      set
      {
        range = value;
      }
    }

    /// <summary>
    /// Gets or sets the style of print.
    /// </summary>
    public virtual ViewStyle Style
    {
      get
      {
        return printStyle;
      }
      set
      {
        printStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets the style that's exporting.
    /// </summary>
    public virtual ExportFormat StyleExporting
    {
      get
      {
        return exportStyle;
      }
      set
      {
        exportStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating if the selection should be enabled
    /// in the print dialog
    /// </summary>
    public bool AllowSelection
    {
      // Stored on the print dialog; ShowExportDialog also uses it to enable the Selected option of
      // the save panel.
      get
      {
        return printDialog.GetAllowSelection();
      }
      set
      {
        printDialog.SetAllowSelection(value);
      }
    }

    #endregion

    #region Export
    /// <summary>
    /// Shows the SaveFileDialog used to choose the export file.
    /// </summary>
    /// <returns>SaveFileDialog Return Value</returns>
    protected virtual DialogResult ShowExportDialog(out string destFile)
    {
      // Assume nothing
      destFile = "";
      
      /* Build file type list*/
      Hashtable ht = new Hashtable();
      // Save dialog filter indexes start at 1, so index starts at 1 and ht maps each filter
      // entry's index to its format.
      int index = 1;
      o.ExportSaveDialog sfd = new o.ExportSaveDialog();

      // Initialize
      sfd.SetTitle(appTitle);

      // Entries are added in the order of formats. With the default formats, Text gets index 1 and
      // DelimitedText index 2, so choosing the .csv entry sets DelimitedText. A format other than
      // the four handled adds no entry.
      foreach (ExportFormat style in formats)
      {
        if (style == ExportFormat.DelimitedText)
        {
          sfd.SetFilter(sfd.GetFilter() + Localizer2.Translate("LB_EXPORT_DELIMITED_TEXT") + " (*.csv)|*.csv|");
          ht.Add(index++, style);
        }
        if (style == ExportFormat.Text)
        {
          sfd.SetFilter(sfd.GetFilter() + Localizer2.Translate("LB_EXPORT_TEXT") + " (*.txt)|*.txt|");
          ht.Add(index++, style);
        }
        if (style == ExportFormat.VCard)
        {
          sfd.SetFilter(sfd.GetFilter() + Localizer2.Translate("LB_EXPORT_VCARD") + " (*.vcf)|*.vcf|");
          ht.Add(index++, style);
        }
        if (style == ExportFormat.VEvent)
        {
          sfd.SetFilter(sfd.GetFilter() + Localizer2.Translate("LB_EXPORT_VEVENT") + " (*.vcs)|*.vcs|");
          ht.Add(index++, style);
        }
      }
      sfd.SetFilter(sfd.GetFilter()+"|");

      // Add a User panel.
      SaveFileSelectionPanel exPan = new SaveFileSelectionPanel();
      // The panel opens on Selected whenever Range is anything other than All.
      exPan.Selection = (Range==ExportRange.All ? SaveFileSelectionPanel.ExportSelection.All : SaveFileSelectionPanel.ExportSelection.Selected);
      exPan.SelectedEnabled = AllowSelection;
      sfd.SetOptionsPanel(exPan);

      // Range is taken from the panel even when the dialog is cancelled.
      DialogResult dr = sfd.ShowDialog();
      if (exPan.Selection == SaveFileSelectionPanel.ExportSelection.Selected)
      {
        Range = ExportRange.Selection;
      }
      else
      {
        Range = ExportRange.All;
      }
      if (dr == DialogResult.OK)
      {
        destFile = sfd.GetFileName();

        // StyleExporting changes only when the chosen index maps to a format; otherwise the
        // previous format is kept.
        if (ht.ContainsKey(sfd.FilterIndex))
        {
          StyleExporting = (ExportFormat)ht[sfd.FilterIndex];
        }
      }

      return dr;
    }

    /// <summary>
    /// Returns false without any dialog when there are no items, and false when the dialog is
    /// cancelled. A null or empty file shows the save dialog, which can change Range and
    /// StyleExporting. A given file uses the current StyleExporting as it is.
    /// </summary>
    public virtual bool Export(string file)
    {
      if (items.Count <= 0)
      {
        return false;
      }

      string destFile;
      if (string.IsNullOrEmpty(file))
      {
        if (this.ShowExportDialog(out destFile) != DialogResult.OK)
        {
          return false;
        }
      }
      else
      {
        destFile = file;
      }

      switch (StyleExporting)
      {
        case ExportFormat.Text :
          return this.ExportText(destFile);
        case ExportFormat.DelimitedText :
          return this.ExportDelimitedText(destFile); 
        case ExportFormat.VCard :
          return this.ExportVCard(destFile);
        case ExportFormat.VEvent :
          return this.ExportVEvent(destFile);
      }

      // Reached only for a StyleExporting value outside the four enum members.
      return false;
    }

    #endregion
 
    #region Printing

    /// <summary>
    /// Maps the current ViewStyle to the panel's default style, shows the print dialog and, on OK,
    /// maps the panel's choice back into printStyle before printing. Anything other than Memo maps
    /// to List in both directions.
    /// </summary>
    public virtual DialogResult ShowPrintDialog()
    {
      // Select style.
      switch (printStyle)
      {
        case ViewStyle.List : 
          stylePanel.DefaultStyle = StyledPrintDocument.PrintStyle.List;
          break;
        case ViewStyle.Memo :
          stylePanel.DefaultStyle = StyledPrintDocument.PrintStyle.Memo;
          break;
        default:
          stylePanel.DefaultStyle = StyledPrintDocument.PrintStyle.List;
          break;
      }

      // Initialize Print Dialog
      printDialog.SetSelectionChosen(range == ExportRange.Selection);
      printDialog.SetStylePanel(stylePanel);
      printDialog.SetDocument(printDocument);
      DialogResult dlgRes = printDialog.ShowDialog();
      if (dlgRes == DialogResult.OK)
      {
        // Select style.
        switch (stylePanel.DefaultStyle)
        {
          case StyledPrintDocument.PrintStyle.List : 
            printStyle = ViewStyle.List;
            break;
          case StyledPrintDocument.PrintStyle.Memo :
            printStyle = ViewStyle.Memo;
            break;
          default:
            printStyle = ViewStyle.List;
            break;
        }
        // Print raises BeginPrint, so OnBeginPrint fills printItems before any page is printed.
        printDocument.Print(); 
      }
      return dlgRes;
    }
    /// <summary>
    /// Rebuilds printItems for each print job: selectedItems when the document's PrintRange is
    /// Selection, items otherwise. Clearing first stops items from an earlier job being printed
    /// again.
    /// </summary>
    protected virtual void OnBeginPrint(object o, PrintEventArgs e)
    {
      // Initiliaze
      printItems.Clear();
      if (printDocument.PrinterSettings.PrintRange == PrintRange.Selection)
      {
        foreach(Object s in selectedItems)
        {
          printItems.Add(s);
        }
      }
      else
      {
        foreach(object s in items)
        { 
          printItems.Add(s);
        }
      }
    }
    #endregion

    #region Types

    /// <summary>
    /// File formats available for export.
    /// </summary>
    public enum ExportFormat
    {
      Text = 0,
      DelimitedText = 1,
      VCard = 2,
      VEvent = 3
    }

    /// <summary>
    /// Range of items to export or print.
    /// </summary>
    public enum ExportRange
    {
      All = 0,
      Selection = 1
    }

    /// <summary>
    /// Layout used for printing.
    /// </summary>
    public enum ViewStyle
    {
      List = 0,
      Memo = 1
    }

    #endregion
  }
}
