using System;
using System.Windows.Forms;
using App.Logging;
using App.Dialogs;

namespace ConnectionParameters
{
  /// <summary>
  /// New synchronisation tab user control for 'Synchronisation' settings.
  /// </summary>
  public partial class TasksUpdatePanel : UserControl
  {
    /// <summary>
    /// Manager settings wrapper.
    /// </summary>
    private SettingsForm settings;

    /// <summary>
    /// Value indicating if PIM settings were or were not changed.
    /// </summary>
    /// <remarks>When value is <b>true</b> some PIM settings change
    /// example: PIM row selection in RootWindow</remarks>
    private bool pimChanged;

    private RadioButton radioButtonAskUser;
    private RadioButton radioButtonManual;
    private Label labelUpdateMode;
    private RadioButton radioButtonAutomatic;
    private PictureBox pictureBoxSync;
    private EasyLine easyLine2;
    private ComboBox comboBoxLocalTaskPim;
    private Label labelEvents;
    private PictureBox pictureBoxTasks;
    private EasyLine easyLine1;

    /// <summary>
    /// Creates option page.
    /// </summary>
    public TasksUpdatePanel(SettingsForm parent)
    {
      InitializeComponent();
      settings = parent;
      LoadSettings();
    }

    /// <summary>
    /// Event handlers that signals if some settings were changed.
    /// </summary>
    private void UpdateOptionPimChanged()
    {
      // The mode is pushed to settings only when IsConnected() holds; otherwise the radio choice stays
      // local to the panel.
      if (settings.IsConnected())
      {
        settings.SaveUpdateMode(UpdateMode, SettingsForm.SettingsPage.PhoneTasks);
      }
    }

    /// <summary>
    /// Mode select mouse event handler.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void OnUpdateModeClick(object sender, MouseEventArgs e)
    {
      // Handlers are wired to MouseUp; keyboard changes of the radio buttons reach settings
      // through OnModeClick.
      UpdateMode = ConfirmationMode.Automatic;
      this.UpdateOptionPimChanged();
    }

    /// <summary>
    /// Mode select mouse event handler.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void OnAskUserClick(object sender, MouseEventArgs e)
    {
      UpdateMode = ConfirmationMode.AskUser;
      this.UpdateOptionPimChanged();
    }

    /// <summary>
    /// Mode select mouse event handler.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void OnManualClick(object sender, MouseEventArgs e)
    {
      UpdateMode = ConfirmationMode.Manual;
      this.UpdateOptionPimChanged();
    }

    /// <summary>
    /// Mode select event handler, also raised when a button is chosen with the keyboard.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void OnModeClick(object sender, EventArgs e)
    {
      this.UpdateOptionPimChanged();
    }

    /// <summary>
    /// Calendar select event handler.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void comboBoxPim_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Any index change sets the flag, including changes made by code; it is never reset here.
      pimChanged = true;
    }

    /// <summary>
    /// Pim settings.
    /// </summary>
    /// <value>The synchronisation mode.</value>
    public ConfirmationMode UpdateMode
    {
      // Manual is the fallback when neither Automatic nor AskUser is checked, including when
      // nothing is checked.
      get
      {
        if (radioButtonAutomatic.Checked)
        {
          return ConfirmationMode.Automatic;
        }
        if (radioButtonAskUser.Checked)
        {
          return ConfirmationMode.AskUser;
        }
        return ConfirmationMode.Manual;
      }
      // Any value other than Automatic or AskUser selects Manual.
      set
      {
        if (value == ConfirmationMode.Automatic)
        {
          radioButtonAutomatic.Checked = true;
        }
        else if (value == ConfirmationMode.AskUser)
        {
          radioButtonAskUser.Checked = true;
        }
        else
        {
          radioButtonManual.Checked = true;
        }
      }
    }

    /// <summary>
    /// Value indicating if PIM settings were or were not changed.
    /// </summary>
    /// <value><b>true</b> when PIM were changed.</value>
    /// <remarks>When value is <b>true</b> some PIM settings change,
    /// example: PIM row selection in RootWindow</remarks>
    public bool PimChanged
    {
      get { return pimChanged; }
    }
  }
}
