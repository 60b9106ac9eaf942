using System.Drawing;
using System.Drawing.Drawing2D;

namespace Configuration
{
	// Print object without font definition
	public class TitleBarPrintItem : App.CallLog.PrintItem
	{
		/// <summary>
		/// Measures everything before drawing anything, so an item that doesn't fit leaves the page
		/// untouched.
		/// </summary>
		public override App.CallLog.PrintItem.PrintResult Print(Graphics graphics, ref Rectangle bounds, Rectangle fullPageBounds)
		{
			if (ObjectRenderer == null)
					return PrintResult.ItemCanNotBePrinted;
			// force title, only if this is the first
			bool printTitle = bounds.Height == fullPageBounds.Height;
			Rectangle drawZone = bounds;
			Rectangle clearZone = bounds;

			// Compute the title only if this is the first page
			if (printTitle)
			{
				// clearZone becomes the title band, and drawZone is whatever lies below it.
				clearZone.Height = ObjectRenderer.MeasureLabelRow(graphics, new Point(clearZone.Left, clearZone.Top), clearZone.Width, TitleFont);
				if (clearZone.Height > bounds.Height)
				{
					// something more than the title is not printable.
					return PrintResult.ItemCanNotBePrinted;
				}
				drawZone = new Rectangle(drawZone.Left, drawZone.Top + clearZone.Height, drawZone.Width, drawZone.Height - clearZone.Height);
			}
			int neededHeight = ObjectRenderer.MeasureValueRow(graphics, new Point(drawZone.Left, drawZone.Top), drawZone.Width, TextFont);

			// if item needs too much place to be fully printed, set not drawn.
			if (neededHeight > drawZone.Height)
			{
				// if this is the first page, and the item needs a full page, cqnnot print, whatever size the item
				//	needs. other pages will be printed indefinitly
				if (printTitle)
					return PrintResult.ItemCanNotBePrinted;
				// The page was already partly used, so the caller can retry on a fresh page with
				// the full height.
				return PrintResult.ItemToBePrintedOnNextPage;
			}

			// print what we will be abled to print.
			ObjectRenderer.DrawValueRow(graphics, ref drawZone, TextFont);
			// The title goes into clearZone above the values, on a gradient from alpha 25 to alpha
			// 5 black, running left to right.
			if (printTitle)
			{
				Color dark = Color.FromArgb(25, Color.Black);
				Color light = Color.FromArgb(5, Color.Black);
				Brush gradientBrush = new LinearGradientBrush(clearZone, dark, light, LinearGradientMode.Horizontal);
				graphics.FillRectangle(gradientBrush, clearZone);
				ObjectRenderer.DrawLabelRow(graphics, ref clearZone, TitleFont);
			}

			// do a copy of the remaining zone in the destination cause C# structs
			bounds = drawZone;
			// bounds takes drawZone as updated through ref by DrawValueRow, so the caller
			// continues from there.
			return PrintResult.ItemPrinted;
		}
	}
}
