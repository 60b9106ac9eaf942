using System;
using System.Windows.Forms;

namespace App.Logging
{
  public partial class AppError
  {
    /// <summary>
    /// A reason that is no error code gives DEFAULT. A message given as a string id
    /// ("MG_...") is shown translated.
    /// </summary>
    public AppError(int iReason, string iMsg, string iAdditionalMsg, System.Exception iException)
    {
      SetReason(iReason);
      message = string.IsNullOrEmpty(iMsg) ? (iException != null ? iException.Message : null) : ErrorDialog.Translate(iMsg);
      additionalMessage = iAdditionalMsg;
      verboseException = iException;
    }

    /// <summary>
    /// Shows the error in an ErrorDialog, modal to owner when one is given.
    /// </summary>
    public void ShowDialog(IWin32Window owner)
    {
      using (ErrorDialog dialog = new ErrorDialog(this))
      {
        if (owner != null)
        {
          dialog.ShowDialog(owner);
        }
        else
        {
          dialog.ShowDialog();
        }
      }
    }
  }
}
