using System.Windows.Forms;
using App.Storage;

namespace App.Localization
{
	/// <summary>
	/// Translates the texts that a window's designer code gives as string ids: a text that starts
	/// with '_' ("_LB_CANCEL") is replaced by the string of that id ("LB_CANCEL"). It goes through
	/// every child control, tool strip and menu item and list view column, and the control's
	/// tooltip when one is given; other texts stay as they are.
	/// </summary>
	public static class ControlLocalizer
	{
		private const char IdMarker = '_';

		public static void Localize(Localizer iLocalizer, Control iControl)
		{
			ControlLocalizer.Localize(iLocalizer, iControl, null);
		}

		public static void Localize(Localizer iLocalizer, Control iControl, ToolTip iToolTip)
		{
			if (iLocalizer == null || iControl == null)
			{
				return;
			}
			iControl.Text = ControlLocalizer.Translate(iLocalizer, iControl.Text);
			if (iToolTip != null)
			{
				string tip = iToolTip.GetToolTip(iControl);
				if (!string.IsNullOrEmpty(tip))
				{
					iToolTip.SetToolTip(iControl, ControlLocalizer.Translate(iLocalizer, tip));
				}
			}
			ToolStrip strip = iControl as ToolStrip;
			if (strip != null)
			{
				ControlLocalizer.Localize(iLocalizer, strip.Items);
			}
			ListView list = iControl as ListView;
			if (list != null)
			{
				foreach (ColumnHeader column in list.Columns)
				{
					column.Text = ControlLocalizer.Translate(iLocalizer, column.Text);
				}
			}
			if (iControl.ContextMenuStrip != null)
			{
				ControlLocalizer.Localize(iLocalizer, iControl.ContextMenuStrip.Items);
			}
			foreach (Control child in iControl.Controls)
			{
				ControlLocalizer.Localize(iLocalizer, child, iToolTip);
			}
		}

		private static void Localize(Localizer iLocalizer, ToolStripItemCollection iItems)
		{
			foreach (ToolStripItem item in iItems)
			{
				item.Text = ControlLocalizer.Translate(iLocalizer, item.Text);
				item.ToolTipText = ControlLocalizer.Translate(iLocalizer, item.ToolTipText);
				ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
				if (dropDown != null)
				{
					ControlLocalizer.Localize(iLocalizer, dropDown.DropDownItems);
				}
			}
		}

		/// <summary>
		/// The string of the id that iText gives after its '_'; iText itself when it gives none.
		/// </summary>
		public static string Translate(Localizer iLocalizer, string iText)
		{
			if (string.IsNullOrEmpty(iText) || iText.Length < 2 || iText[0] != IdMarker)
			{
				return iText;
			}
			return iLocalizer.Translate(iText.Substring(1));
		}
	}
}
