using System.Windows.Forms;

namespace App.Core
{
	/// <summary>
	/// What the windows ask of the desktop before they draw themselves: whether the visual theme
	/// is on, which the skin's colours and the marquee progress bars need.
	/// </summary>
	public static class NetworkInfo
	{
		/// <summary>
		/// True when windows are drawn with the desktop's visual styles.
		/// </summary>
		public static bool UsesVisualStyles()
		{
			return Application.RenderWithVisualStyles;
		}
	}
}
