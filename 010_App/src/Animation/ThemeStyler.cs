using System;

namespace Animation
{
	/// <summary>
	/// Style class to paint forms with theme
	/// </summary>
	public static class ThemeStyler
	{
		#region Style - Delegate

		/// <summary>
		/// Delegate function to apply style on form
		/// </summary>
		/// <param name="form">Form to apply style</param>
		/// <param name="isThemeActive">Is an XP theme active</param>
		public delegate void StyleApplier(System.Windows.Forms.Form form, bool isThemeActive);

		#endregion

		#region Private data members

		/// <summary>
		/// Delegate function to apply style on form
		/// </summary>
		private static StyleApplier delegateStyle = null;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets style application handler
		/// </summary>
		public static StyleApplier ApplyStyle
		{
			// Stored statically, so one handler serves every form; assigning null turns styling
			// off.
			get { return delegateStyle; }
			set { delegateStyle = value; }
		}

		/// <summary>
		/// Gets if it is possible to apply method to paint a form
		/// </summary>
		public static bool CanApplyStyle
		{
			// True only while a handler is set; check this before invoking ApplyStyle, which is
			// null otherwise.
			get { return null != delegateStyle; }
		}

		#endregion
	}
}
