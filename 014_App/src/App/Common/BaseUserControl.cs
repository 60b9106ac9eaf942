using System.Windows.Forms;

namespace App.Common
{
	/// <summary>
	/// Base of the pages of the connection editor and SmartConnect: a page tells whether what it
	/// holds can be saved.
	/// </summary>
	public class BaseUserControl : UserControl
	{
		/// <summary>
		/// 0 when the page's values can be saved; otherwise the number, from 1, of the part of the
		/// page that holds a wrong value.
		/// </summary>
		public virtual int GetDefaultValue()
		{
			return 0;
		}
	}
}
