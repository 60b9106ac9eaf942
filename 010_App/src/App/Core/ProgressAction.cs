namespace App.Core
{
    /// <summary>
    /// What a progress handler tells the operation to do next.
    /// </summary>
    public enum ProgressAction
    {
        ProgressContinue,
        ProgressCancel
    }
}
