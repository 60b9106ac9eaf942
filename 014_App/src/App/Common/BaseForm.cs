using System;
using System.Windows.Forms;

/// <summary>
/// Base of the program's main windows (dashboard, dialer): their buttons and indicators are
/// child controls named after their skin ids ("BTN_CONNECT", "IND_SIGNAL"...), which the forms
/// look up, show, hide, enable and disable by that name. A name the window does not hold is
/// ignored.
/// </summary>
public class BaseForm : Form
{
	/// <summary>
	/// The control named iName, searched through all child controls; null if there is none.
	/// </summary>
	public Control FindControl(string iName)
	{
		Control[] found = this.Controls.Find(iName, true);
		if (found.Length == 0)
		{
			return null;
		}
		return found[0];
	}

	/// <summary>
	/// Shows or hides the control named iName.
	/// </summary>
	public void SetVisible(string iName, bool iVisible)
	{
		Control control = this.FindControl(iName);
		if (control != null)
		{
			control.Visible = iVisible;
		}
	}

	/// <summary>
	/// Enables or disables the control named iName.
	/// </summary>
	public void SetEnabled(string iName, bool iEnabled)
	{
		Control control = this.FindControl(iName);
		if (control != null)
		{
			control.Enabled = iEnabled;
		}
	}

	/// <summary>
	/// Lays the window out again once a part of it was opened or closed.
	/// </summary>
	protected void RelayOut()
	{
		this.PerformLayout();
		this.Invalidate(true);
	}
}
