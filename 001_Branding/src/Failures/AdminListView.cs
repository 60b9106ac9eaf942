namespace Failures
{
    /// <summary>
    /// A list view of the admin helper. The form localizer keys its handlers by exact type, so
    /// this type is registered with the ListView handler to get its column headers translated.
    /// </summary>
    public class AdminListView : System.Windows.Forms.ListView
    {
    }
}
