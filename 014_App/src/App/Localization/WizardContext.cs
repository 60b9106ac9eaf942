using App.CallLists;

namespace App.Localization
{
    /// <summary>
    /// The state that the pages of the picture download wizard share: the phone, the folder the
    /// pictures go to, whether Next may be pressed, and the page the wizard is on.
    /// </summary>
    public class WizardContext
    {
        public PhoneBase Phone { get; set; }

        public string TargetDir { get; set; }

        public bool NextState { get; set; }

        public WizardPageState PageWizard { get; set; }
    }

    /// <summary>
    /// The pages of the picture download wizard that the pages themselves move to.
    /// </summary>
    public enum WizardPageState
    {
        DownloadCompleted
    }
}
