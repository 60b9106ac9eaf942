using System;
using App.CallHistory;
using App.Logging;
using Configuration;

namespace Dialer
{
  /// <summary>
  /// One call the dialer shows: the number (or the name of the contact that has it), the state
  /// of the call and, once it is active, how long it has lasted.
  /// </summary>
  public class CallLine
  {
    private int callId = -1;
    private string number = "";
    private string name = "";
    private M.CallState state = M.CallState.Unknown;
    private DateTime activeSince = DateTime.MinValue;

    /// <summary>
    /// Shows iCall (null when the line is free); iContact is the contact that has its number.
    /// </summary>
    public void Update(CallEntry iCall, Contact iContact)
    {
      if (iCall == null)
      {
        callId = -1;
        number = "";
        name = "";
        state = M.CallState.Unknown;
        activeSince = DateTime.MinValue;
        return;
      }
      if (iCall.CallId != callId)
      {
        activeSince = DateTime.MinValue;
      }
      callId = iCall.CallId;
      number = iCall.Number ?? "";
      name = iContact != null ? iContact.FullName : "";
      state = iCall.CallState;
      if (state == M.CallState.Active && activeSince == DateTime.MinValue)
      {
        activeSince = DateTime.Now;
      }
    }

    public int CallId
    {
      get { return callId; }
    }

    public bool IsFree
    {
      get { return callId == -1; }
    }

    public TimeSpan Duration
    {
      get { return activeSince == DateTime.MinValue ? TimeSpan.Zero : DateTime.Now - activeSince; }
    }

    /// <summary>
    /// "Name (number) - Active 00:01:05", or empty for a free line.
    /// </summary>
    public override string ToString()
    {
      if (IsFree)
      {
        return "";
      }
      string who = string.IsNullOrEmpty(name) ? number : string.Format("{0} ({1})", name, number);
      string text = string.Format("{0} - {1}", who, Localizer2.Localizer.Translate("LB_CALL_" + state.ToString().ToUpperInvariant()));
      if (activeSince != DateTime.MinValue)
      {
        TimeSpan d = Duration;
        text += string.Format(" {0:00}:{1:00}:{2:00}", (int)d.TotalHours, d.Minutes, d.Seconds);
      }
      return text;
    }
  }
}
