using System.Windows.Forms;

/// <summary>
/// The small window that shows the details of a dashboard item; the dashboard closes it.
/// </summary>
internal class DetailPopupForm : Form
{
}
