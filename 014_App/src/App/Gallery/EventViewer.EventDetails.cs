using System;
using System.Text;
using Configuration;

namespace App.Gallery
{
  public partial class EventViewer
  {
    /// <summary>
    /// Shows iEvent (an event or a to-do, as iView tells): its summary, then its dates, place,
    /// category and description, and the alarm picture when it has an alarm. The fields iCaps
    /// does not keep are left out.
    /// </summary>
    public void ShowEvent(PhoneForm.ViewType iView, RepositoryEvent iEvent, App.Sims.ICapabilities iCaps)
    {
      this.summaryLabel.Text = iEvent.Summary;
      StringBuilder names = new StringBuilder();
      StringBuilder values = new StringBuilder();
      if (iView == PhoneForm.ViewType.Task)
      {
        AddLine(names, values, "LB_DUE_DATE", iEvent.DueDate, iCaps == null || iCaps.CanHaveDueDate);
        AddLine(names, values, "LB_COMPLETED", iEvent.CompletedDate, iCaps == null || iCaps.CanHaveCompletedDate);
        AddLine(names, values, "LB_PRIORITY", iEvent.Priority > 0 ? iEvent.Priority.ToString() : "");
      }
      else
      {
        AddLine(names, values, "LB_START", iEvent.StartDate, iCaps == null || iCaps.CanHaveStartDate);
        AddLine(names, values, "LB_END", iEvent.EndDate, iCaps == null || iCaps.CanHaveEndDate);
        AddLine(names, values, "LB_LOCATION", iEvent.Location);
      }
      AddLine(names, values, "LB_CATEGORY", iEvent.Category);
      AddLine(names, values, "LB_DESCRIPTION", iEvent.Description);
      this.namesLabel.Text = names.ToString();
      this.valuesLabel.Text = values.ToString();
      this.alarmPictureBox.Visible = iEvent.AlarmDate != DateTime.MinValue;
    }

    private void AddLine(StringBuilder ioNames, StringBuilder ioValues, string iLabel, DateTime iDate, bool iShown)
    {
      if (iShown && iDate != DateTime.MinValue)
      {
        AddLine(ioNames, ioValues, iLabel, iLabel == "LB_START" || iLabel == "LB_END" ? FormatDateTime(iDate) : FormatDate(iDate));
      }
    }

    private void AddLine(StringBuilder ioNames, StringBuilder ioValues, string iLabel, string iValue)
    {
      if (string.IsNullOrEmpty(iValue))
      {
        return;
      }
      if (ioNames.Length > 0)
      {
        ioNames.Append("\n");
        ioValues.Append("\n");
      }
      ioNames.Append(Localize(iLabel));
      ioValues.Append(iValue);
    }
  }
}
