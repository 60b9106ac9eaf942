/*
 * Holds one row's data for ItemListBox: text, tooltip, tag, font and an icon index. By default the
 * row has no icon (index -1), a null font so the list's font is used, and a zero blink interval so
 * it never blinks; lastBlinkTime and iconVisible are internal state that the list's blink timer
 * and StopBlink update.
 */
using System;
using System.Drawing;

namespace App.Controls
{
	public class ListItem
	{
		public ListItem()
			: this("", -1)
		{
		}

		public ListItem(string text)
			: this(text, -1)
		{
		}

		public ListItem(string text, int imageIndex)
		{
			this.text = text;
			toolTipText = null;
			this.imageIndex = imageIndex;
			font = null;
			iconBlinkInterval = TimeSpan.Zero;
			iconVisible = true;
			lastBlinkTime = DateTime.MinValue;
		}

		protected object tag;

		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		protected string text;

		public object Tag
		{
			get { return tag;  }
			set { tag = value; }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}
		protected string toolTipText;


		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}
		protected int imageIndex;

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}
		protected Font font;

		protected Color foreColor;
		protected Color backColor;

		public TimeSpan IconBlinkInterval
		{
			get { return iconBlinkInterval; }
			set { iconBlinkInterval = value; }
		}
		protected TimeSpan iconBlinkInterval;

		internal DateTime lastBlinkTime;
		internal bool iconVisible;
	}
}
