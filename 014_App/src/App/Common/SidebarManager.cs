using System.Windows.Forms;

/// <summary>
/// The part of a window that opens at its side (the dashboard's shortcuts); the window closes
/// it before it goes away.
/// </summary>
internal class SidebarManager
{
	private Control sidebar;

	public SidebarManager(Control iSidebar)
	{
		this.sidebar = iSidebar;
	}

	/// <summary>
	/// True while the side part is open.
	/// </summary>
	public bool IsOpen()
	{
		return this.sidebar != null && this.sidebar.Visible;
	}

	/// <summary>
	/// Closes the side part.
	/// </summary>
	public void Close()
	{
		if (this.sidebar != null)
		{
			this.sidebar.Visible = false;
		}
	}
}
