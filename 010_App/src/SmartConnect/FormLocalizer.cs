/*
 * Walks forms, controls, context menus and tool strip items. Any text that starts with '_' and is
 * longer than four characters is replaced by the Localizer's translation of the rest. The walk
 * recurses into child controls and submenus. Handlers stored per exact runtime type then localize
 * parts the generic walk does not reach, such as ListView column headers. Tooltip and help texts
 * are looked up by rewriting "_LB_" in the marked text to "TT_" and "HS_".
 */
using System;
using System.Collections;
using System.Windows.Forms;
using App.Storage;

namespace SmartConnect
{
	public class FormLocalizer
	{
		public delegate void LocalizeHandler( Localizer iLocalizer, object iForm );

		/// <summary>
		/// Keyed by exact Type and looked up with GetType(), so a subclass does not pick up its
		/// base class handler. A missing key yields null.
		/// </summary>
		protected static Hashtable handlers = new Hashtable();

		// perform all global initializations
		public static void RegisterDefaultHandlers()
		{
			// The default is only added while the table is empty, so registering any handler first
			// leaves ListView without one.
			if ( handlers.Count == 0 )
			{
				RegisterHandler( typeof( System.Windows.Forms.ListView ), new LocalizeHandler( LocalizeListView ) );
			}
		}

		// add a new callback for a specific control class
		public static void RegisterHandler( Type iType, LocalizeHandler iDlgt )
		{
			// Hashtable.Add throws if the type already has a handler.
			handlers.Add( iType, iDlgt );
		}
		public static void LocalizeMenuItem( Localizer iLocalizer, MenuItem iItem )
		{
			// Example: "_LB_OK" becomes Translate("LB_OK"). Texts of four characters or fewer are
			// never translated, even when they start with '_'.
			if ( iItem.Text.Length > 4 && iItem.Text[0] == '_' )
				iItem.Text = iLocalizer.Translate( iItem.Text.Substring(1) );

			if ( null != iItem.MenuItems )
				foreach ( MenuItem item in iItem.MenuItems )
					LocalizeMenuItem( iLocalizer, item );
		}

		public static void LocalizeToolStripItem( Localizer iLocalizer, ToolStripItem iItem )
		{
			if ( iItem.Text.Length > 4 && iItem.Text[0] == '_' )
				iItem.Text = iLocalizer.Translate( iItem.Text.Substring(1) );

			// Only ToolStripMenuItem children are walked; other tool strip item types are
			// localized alone.
			if ( iItem is ToolStripMenuItem && null != ((ToolStripMenuItem) iItem).DropDownItems )
				foreach ( ToolStripItem item in ((ToolStripMenuItem) iItem).DropDownItems )
					LocalizeToolStripItem( iLocalizer, item );
		}

		// perform a full localisation of a form
		public static void LocalizeForm( System.Windows.Forms.Form iForm )
		{
			LocalizeForm( Localizer.CurrentLocalizer, iForm, null );
		}
		public static void LocalizeForm( Localizer iLocalizer, System.Windows.Forms.Form iForm )
		{
			LocalizeForm( iLocalizer, iForm, null );
		}
		public static void LocalizeForm( Localizer iLocalizer, System.Windows.Forms.Form iForm, ToolTip iToolTip )
		{
			// Localizing with the parameterless overload does nothing until CurrentLocalizer is
			// set.
			if ( null == iLocalizer )
				return;

			if ( iForm.Text.Length > 4 && iForm.Text[0] == '_' )
			{
				string text = iLocalizer.Translate( iForm.Text.Substring(1) );

				// strip "..." out of window title
				int index = text.LastIndexOf( "..." );
				if ( index >= 0 && index + 3 == text.Length )
					text = text.Substring( 0, text.Length - 3 );
				iForm.Text = text;
			}

			LocalizeHandler dlgt = (LocalizeHandler) handlers[iForm.GetType()];
			if ( dlgt != null )
				dlgt( iLocalizer, iForm );

			// support for context menues
			if ( null != iForm.ContextMenu )
				foreach ( MenuItem item in iForm.ContextMenu.MenuItems )
					LocalizeMenuItem( iLocalizer, item );
			if ( null != iForm.ContextMenuStrip )
				foreach ( ToolStripItem item in iForm.ContextMenuStrip.Items )
					LocalizeToolStripItem( iLocalizer, item );

			foreach ( Control item in iForm.Controls )
				LocalizeControl( iLocalizer, item, iToolTip );
		}
		public static void LocalizeFormWithHelp( Localizer iLocalizer, System.Windows.Forms.Form iForm, ToolTip iToolTip, HelpProvider helpProvider )
		{
			// Unlike LocalizeForm, this neither checks for a null localizer nor strips a trailing
			// "...".
			if ( iForm.Text.Length > 4 && iForm.Text[0] == '_' )
				iForm.Text = iLocalizer.Translate( iForm.Text.Substring(1) );

			LocalizeHandler dlgt = (LocalizeHandler) handlers[iForm.GetType()];
			if ( dlgt != null )
				dlgt( iLocalizer, iForm );

			// support for context menues
			if ( null != iForm.ContextMenu )
				foreach ( MenuItem item in iForm.ContextMenu.MenuItems )
					LocalizeMenuItem( iLocalizer, item );
			if ( null != iForm.ContextMenuStrip )
				foreach ( ToolStripItem item in iForm.ContextMenuStrip.Items )
					LocalizeToolStripItem( iLocalizer, item );

			foreach ( Control item in iForm.Controls )
				LocalizeControlWithHelp( iLocalizer, item, iToolTip, helpProvider );
		}

		public static void LocalizeControl( Localizer iLocalizer, System.Windows.Forms.Control iForm, ToolTip iToolTip )
		{
			if ( iForm.Text.Length > 4 && iForm.Text[0] == '_' )
			{
				if ( null != iToolTip )
				{
					// Example: "_LB_SAVE" gives the tooltip id "TT_SAVE". The tooltip is only set
					// when the translation differs from the id, meaning some table had an entry
					// for it.
					string text = iForm.Text.Replace( "_LB_", "TT_" );
					if ( iLocalizer.Translate( text ) != text )
						iToolTip.SetToolTip( iForm, iLocalizer.Translate( text ) );
				}

				string text2 = iLocalizer.Translate( iForm.Text.Substring(1) );
				// The text is left untouched when Translate returned the id unchanged, so an
				// untranslated control keeps its '_' marker.
				if ( iForm.Text.CompareTo( "_" + text2 ) != 0 )
					iForm.Text = text2;
			}

			LocalizeHandler dlgt = (LocalizeHandler) handlers[iForm.GetType()];
			if ( dlgt != null )
				dlgt( iLocalizer, iForm );

			// support for context menues
			if ( null != iForm.ContextMenu )
				foreach ( MenuItem item in iForm.ContextMenu.MenuItems )
					LocalizeMenuItem( iLocalizer, item );
			if ( null != iForm.ContextMenuStrip )
				foreach ( ToolStripItem item in iForm.ContextMenuStrip.Items )
					LocalizeToolStripItem( iLocalizer, item );

			foreach ( Control item in iForm.Controls )
				LocalizeControl( iLocalizer, item, iToolTip );
		}

		public static void LocalizeControlWithHelp( Localizer iLocalizer, System.Windows.Forms.Control iForm, ToolTip iToolTip, HelpProvider helpProvider )
		{
			if ( iForm.Text.Length > 4 && iForm.Text[0] == '_' )
			{
				if ( null != iToolTip )
				{
					string text = iForm.Text.Replace( "_LB_", "TT_" );
					// Unlike LocalizeControl, the tooltip and help string are set even when no
					// table has the id, in which case the id itself is shown.
					iToolTip.SetToolTip( iForm, iLocalizer.Translate( text ) );
				}

				if ( null != helpProvider )
				{
					string text = iForm.Text.Replace( "_LB_", "HS_" );
					helpProvider.SetHelpString( iForm, iLocalizer.Translate( text ) );
				}

				iForm.Text = iLocalizer.Translate( iForm.Text.Substring(1) );
			}

			LocalizeHandler dlgt = (LocalizeHandler) handlers[iForm.GetType()];
			if ( dlgt != null )
				dlgt( iLocalizer, iForm );

			// support for context menues
			if ( null != iForm.ContextMenu )
				foreach ( MenuItem item in iForm.ContextMenu.MenuItems )
					LocalizeMenuItem( iLocalizer, item );
			if ( null != iForm.ContextMenuStrip )
				foreach ( ToolStripItem item in iForm.ContextMenuStrip.Items )
					LocalizeToolStripItem( iLocalizer, item );

			foreach ( Control item in iForm.Controls )
				LocalizeControlWithHelp( iLocalizer, item, iToolTip, helpProvider );
		}
		public static void LocalizeListView( Localizer iLocalizer, object iForm )
		{
			// The cast throws for anything but a ListView; the default registration only uses it
			// for that type.
			ListView list = (ListView) iForm;

			foreach ( ColumnHeader header in list.Columns )
			{
				if ( header.Text.Length > 4 && header.Text[0] == '_' )
				{
					header.Text = iLocalizer.Translate( header.Text.Substring( 1 ) );
				}
			}
		}
		/// <summary>
		/// Runs only the registered handler for the object's exact type, with no text or child
		/// walk, so it also works for objects that are not controls.
		/// </summary>
		public static void LocalizeObject( Localizer iLocalizer, object iForm )
		{
			LocalizeHandler dlgt = (LocalizeHandler) handlers[iForm.GetType()];
			if ( dlgt != null )
				dlgt( iLocalizer, iForm );
		}
	}
}
