using App.Localization;
using App.Logging;
using Drivers;

namespace ConnectionParameters
{
  public partial class TasksUpdatePanel
  {
    /// <summary>
    /// Texts in the user's language, and the PIM back-ends the to-dos can be kept in.
    /// </summary>
    private void LoadSettings()
    {
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      comboBoxLocalTaskPim.Items.Clear();
      foreach (string name in ComponentManager.Components.Keys)
      {
        comboBoxLocalTaskPim.Items.Add(name);
      }
    }
  }
}
