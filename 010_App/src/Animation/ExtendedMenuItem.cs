/*
 * Extends the standard tool-strip menu item with a stored bold flag and a default-item state that
 * redraws the item in a bold or regular font. Constructors that take an Icon turn it into a bitmap
 * for the item image, and most set Name to the menu text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Animation
{
	#region Menu Extensions...

	#region Menu extensions to allow for: icons, default items, and bitmap support
public class ExtendedMenuItem : ToolStripMenuItem
	{
		private	const	int		ICON_SIDE	= 22;

		private bool m_bIsDefault;
		private string	m_strOriginalText;
		private	bool	m_bBold;

		/// <summary>
		/// Chains to the three-argument constructor with nulls, so Name and the stored text both
		/// end up null.
		/// </summary>
		public ExtendedMenuItem()
			: this(null, null, null) 
		{
		}

		public ExtendedMenuItem(string menuText)
			: this(menuText, null, null) 
		{
		}

		public ExtendedMenuItem(string menuText, ToolStripMenuItem[] menus)
			: base (menuText, null,menus)
		{
			this.Name = menuText;
		}

		public ExtendedMenuItem(string menuText, EventHandler eh, Icon menuIcon)
			: base (menuText, menuIcon != null ? menuIcon.ToBitmap() : null, eh)
		{
			this.Name = menuText;
			m_bBold = false;
			m_strOriginalText = menuText;
		}

		public ExtendedMenuItem(string menuText, EventHandler eh, Icon menuIcon, Keys shortcut)
			: base (menuText, menuIcon != null ? menuIcon.ToBitmap() : null, eh, shortcut)
		{
			this.Name = menuText;
			m_bBold = false;
			m_strOriginalText = menuText;
		}

		///<summary>
		///Item Bold accessor
		///</summary>
		public bool Bold
		{
			get{ return m_bBold; } set { m_bBold = value; }
		}

		///<summary>
		///Sets default accessor for menu.  Also implements code required for menu
		/// to act like a bold faced default item
		///</summary>
		public bool DefaultItem
		{
			set 
			{ 
				// The new font keeps the current font's family and size and changes only the
				// style. The Bold property, by contrast, only stores a flag and never touches the
				// font.
				this.Font = new Font(this.Font, value ? FontStyle.Bold : FontStyle.Regular ); 
				m_bIsDefault = value;
			}
			get { return m_bIsDefault; }
		}
	} //ExtendedMenuItem
	#endregion

	#endregion
}
