/*
 * Builds and shows error reports. The static Show overloads wrap a text, a caption or an exception
 * in a new AppError and display it modally through ShowDialog. The instance constructors all pass
 * on to the (reason, message, additional message, exception) constructor, filling the parts left
 * out with 0, empty strings or null. The read-only properties expose the stored code, messages and
 * exception text, and substitute defaults where a field is null. Translate forwards ids to the
 * shared Localizer2 localizer.
 */
using System;
using System.Windows.Forms;
using m;
using q;

namespace App.Logging
{
  public partial class AppError
  {
    /// <summary>
    /// Exposed read-only through ProgressFileId.
    /// </summary>
    protected int progressFileNumber;
    /// <summary>
    /// Source of VerboseMsg; while it is null, VerboseMsg is an empty string.
    /// </summary>
    protected Exception verboseException;
    /// <summary>
    /// The owner is ignored, as the French note says: the text is prefixed and shown without a
    /// parent, so "Disk full" appears as "Error : Disk full".
    /// </summary>
    public static void Show(IWin32Window owner, string iText)
    {
      // pour l'instant, on n'utilise pas le parent
      (new AppError(string.Format("Error : {0}", iText))).Show();
    }

    public static void Show(string iText)
    {
      // The cast selects the (IWin32Window, string) overload; an uncast null would also match
      // Show(string, string) and the call would be ambiguous.
      Show((IWin32Window)null, iText);
    }

    /// <summary>
    /// The owner is ignored here too, and caption and text go to the two-string constructor without
    /// the "Error : " prefix.
    /// </summary>
    public static void Show(IWin32Window owner, string iText, string caption)
    {
      // pour l'instant, on n'utilise pas le parent
      (new AppError(caption, iText)).Show();
    }

    public static void Show(string iText, string caption)
    {
      Show(null, iText, caption);
    }

    public static void Show(System.Exception e)
    {
      (new AppError(e)).Show();
    }

    /// <summary>
    /// The only overload that passes its owner on, to ShowDialog.
    /// </summary>
    public static void Show(IWin32Window owner, System.Exception e)
    {
      (new AppError(e)).ShowDialog(owner);
    }

    public void Show()
    {
        ShowDialog(null);
    }

    private void SetReason(int iReason)
    {
        try
        {
            errorId = (ErrorCode)iReason;
        }
        catch (System.InvalidCastException)
        {
            errorId = ErrorCode.DEFAULT;
        }
    }
        public AppError(int iReason) : this(iReason, "", "", null)
    { }

    public AppError(string iMsg)
      : this(0, iMsg, "", null)
    { }

    public AppError(int iReason, string iMsg, string iAdditionalMsg)
      : this(iReason, iMsg, iAdditionalMsg, null)
    { }

    public AppError(string iMsg, string iAdditionalMsg)
      : this(0, iMsg, iAdditionalMsg, null)
    { }

    public AppError(int iReason, string iAdditionalMsg, System.Exception iException)
      : this(iReason, "", iAdditionalMsg, iException)
    { }

    public AppError(System.Exception iException)
      : this(0, "", "", iException)
    { }

    public AppError(int iReason, System.Exception iException)
      : this(iReason, "", "", iException)
    { }

    /// <summary>
    /// Set from a numeric reason by SetReason and returned by Id.
    /// </summary>
    protected ErrorCode errorId;
    protected string message;
    protected string additionalMessage;
    public ErrorCode Id
    {
      get { return errorId; }
    }

    /// <summary>
    /// Returns the ProgressFile id.
    /// </summary>
    public int ProgressFileId
    {
      get { return progressFileNumber; }
    }

    /// <summary>
    /// Returns the error message.
    /// </summary>
    public string Msg
    {
      // With no stored message, the code's enum name is used instead, e.g. "Error DEFAULT" for
      // ErrorCode.DEFAULT.
      get { return message != null ? message : "Error " + errorId; }
    }

    /// <summary>
    /// Returns the error additionnal message.
    /// </summary>
    public string AdditionalMsg
    {
      // Returns an empty string, never null, when no additional message is stored.
      get { return additionalMessage != null ? additionalMessage : ""; }
    }

    /// <summary>
    /// Returns the error verbose message.
    /// </summary>
    public string VerboseMsg
    {
      get
      {
        if (this.verboseException != null)
        {
          // Exception.ToString includes the type, message, inner exceptions and stack trace.
          return this.verboseException.ToString();
        }
        return "";
      }
    }

    public static string Translate(string iId)
    {
        // Forwards straight to Localizer2.Localizer; ErrorDialog.Translate is the variant that
        // returns the id when no localizer is set.
        return Localizer2.Localizer.Translate(iId);
    }

  }
}
