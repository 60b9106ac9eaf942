using System.Drawing;
using System.Drawing.Drawing2D;
using App.Telephony;

namespace App.CallLog
{
	// Base class of the items printed on a page
	public abstract class PrintItem
	{
		private int shadowWidth = 5;
		private Font titleFont = new Font("arial", 10, FontStyle.Bold);	// Font for the title
		private Font textFont = new Font("arial", 8, FontStyle.Regular);	// Font for the text

		/// <summary>
		/// The renderer measures and draws the title and the fields. Without one, the derived Print
		/// returns ItemCanNotBePrinted.
		/// </summary>
		private FieldListRenderer objectRenderer;

		// bounds is the zone in which the item will be able to print and wait to be continued
		public abstract PrintResult Print(Graphics graphics, ref Rectangle bounds, Rectangle fullPageBounds);

		protected PrintItem()
		{
		}

		/// <summary>
		/// The caller uses this result to decide whether to draw the next item, move to a new page,
		/// or call Print again.
		/// </summary>
		public enum PrintResult
		{
			ItemPrinted,					// Item has been successfully printed, do as you wish
			ItemToBePrintedOnNextPage,		// Item must be printed on next page, stop and go to next page please
			ItemToBeContinuedOnNextPage,	// Item started to be printed on this page and must be continued on next page, call again me
			ItemCanNotBePrinted				// can not print this item
		}

		public int ShadowWidth
		{
			get
			{
				return shadowWidth;
			}
			set
			{
				shadowWidth = value;
			}
		}

		public Font TitleFont
		{
			get
			{
				return titleFont;
			}

			set
			{
				titleFont = value;
			}
		}

		public Font TextFont
		{
			get
			{
				return textFont;
			}

			set
			{
				textFont = value;
			}
		}

		public FieldListRenderer ObjectRenderer
		{
			get
			{
				return objectRenderer;
			}

			set
			{
				objectRenderer = value;
			}
		}
	}
}
