/*
 * Prints one item on a page as a framed block: a shaded title band holding the item's title, a
 * frame holding its fields, and a drop shadow on the right and bottom. Print measures the title
 * and fields through the item's ObjectRenderer, decides whether the block fits in the remaining
 * bounds, and either moves it to the next page or splits it before drawing. On full success it
 * shrinks the caller's bounds to the space left below the item. The returned PrintResult tells the
 * caller what to do with the item next.
 */
namespace App.Printing
{
    using App.CallLog;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;

    public class ItemPrinter : PrintItem
    {
        /// <summary>
        /// Layout values used by Print: the title inset from each side, the gap left below a
        /// printed item, and the padding around the fields.
        /// </summary>
        private int itemTitleHorzOffset = 6;
        private int itemsVertSpacing = 10;
        private int contentMargin = 5;
        public int ContentMargin
        {
            get
            {
                return this.contentMargin;
            }
            set
            {
                this.contentMargin = value;
            }
        }

        public int ItemTitleHorzOffset
        {
            get
            {
                return this.itemTitleHorzOffset;
            }
            set
            {
                this.itemTitleHorzOffset = value;
            }
        }

        public int ItemsVertSpacing
        {
            get
            {
                return this.itemsVertSpacing;
            }
            set
            {
                this.itemsVertSpacing = value;
            }
        }

        public override PrintItem.PrintResult Print(Graphics graphics, ref Rectangle bounds, Rectangle fullPageBounds)
        {
            if (base.ObjectRenderer == null)
            {
                return PrintItem.PrintResult.ItemCanNotBePrinted;
            }
            int ShadowWidth = base.ShadowWidth;
            int ItemTitleOffset = this.ItemTitleHorzOffset;
            int ItemVertSpacing = this.ItemsVertSpacing;
            int TextInnerMargin = this.ContentMargin;
            Font TitleFont = base.TitleFont;
            Font TextFont = this.TextFont;
            Color TitleBorderColor = Color.FromArgb(160, Color.Black);
            Color TextBorderColor = Color.FromArgb(0x19, Color.Black);
            Color TextBorderColor0 = Color.FromArgb(5, Color.Black);
            // The title is measured across the width minus the inset on both sides and the shadow.
            int ItemTitleHeight = base.ObjectRenderer.MeasureTitleHeight(graphics, new Point(bounds.Left + ItemTitleOffset, bounds.Top), (bounds.Width - (2 * ItemTitleOffset)) - ShadowWidth, TitleFont);
            Point textStartPoint = new Point(bounds.Left + TextInnerMargin, bounds.Top + ItemTitleHeight + TextInnerMargin);
            int textHeight = base.ObjectRenderer.MeasureFields(graphics, textStartPoint, (bounds.Width - ShadowWidth) - (2 * TextInnerMargin), TextFont);
            // The full block height is the title, the fields with padding above and below, and the
            // shadow strip. The block starts at the top-left of bounds with the same width, so
            // only its height decides whether it fits.
            Rectangle r = new Rectangle(bounds.Left, bounds.Top, bounds.Width, (ItemTitleHeight + ShadowWidth + textHeight) + (2 * TextInnerMargin));
            bool BeContinuedOnNextPage = false;
            if (!bounds.Contains(r))
            {
                Rectangle itemBoundsForNextPage = new Rectangle(fullPageBounds.Left, fullPageBounds.Top, r.Width, r.Height);
                // A block that would fit on an empty page is moved there whole; a block taller
                // than a full page is clipped to the current bounds and split.
                if (fullPageBounds.Contains(itemBoundsForNextPage))
                {
                    return PrintItem.PrintResult.ItemToBePrintedOnNextPage;
                }
                r.Intersect(bounds);
                BeContinuedOnNextPage = true;
            }
            // The field frame sits below the title and is clipped to what remains of r after the
            // title and shadow, clamped at zero when r is very small.
            Rectangle calendarBounds = new Rectangle(r.Left, r.Top + ItemTitleHeight, Math.Max(0, r.Width - ShadowWidth), Math.Max(0, Math.Min((r.Height - ShadowWidth) - ItemTitleHeight, textHeight + (2 * TextInnerMargin))));
            Rectangle textBounds = new Rectangle(textStartPoint.X, textStartPoint.Y, Math.Max(0, (r.Width - ShadowWidth) - (2 * TextInnerMargin)), Math.Max(0, Math.Min(((r.Height - ShadowWidth) - ItemTitleHeight) - (2 * TextInnerMargin), textHeight)));
            SizeF textSize = graphics.MeasureString("X", TextFont, r.Size, StringFormat.GenericTypographic, out int linesInRectangle, out int charactersInRectangle);
            int itemLineHeight = Convert.ToInt32(textSize.Height);
            // Line height is the height of "X" plus 20 percent, rounded. Example: a height of 15
            // gives 15 + 3 = 18.
            itemLineHeight += Convert.ToInt32((float) (0.2 * itemLineHeight));
            bool okayToSplit = calendarBounds.Height > itemLineHeight;
            // A frame no taller than one line is not worth splitting. On a partly used page the
            // item goes to the next page, and when the bounds are full page height it cannot be
            // printed at all.
            if ((bounds.Height != fullPageBounds.Height) && !okayToSplit)
            {
                return PrintItem.PrintResult.ItemToBePrintedOnNextPage;
            }
            if ((bounds.Height == fullPageBounds.Height) && !okayToSplit)
            {
                return PrintItem.PrintResult.ItemCanNotBePrinted;
            }
            // The right shadow strip fades from dark to transparent; the bottom strip and the two
            // triangles below complete the corner.
            Rectangle rect = new Rectangle((r.Left + r.Width) - ShadowWidth, r.Top + ShadowWidth, ShadowWidth, r.Height - (2 * ShadowWidth));
            graphics.FillRectangle(new LinearGradientBrush(rect, TitleBorderColor, Color.Transparent, LinearGradientMode.Horizontal), rect);
            Rectangle rectangle3 = new Rectangle(r.Left + ShadowWidth, (r.Top + r.Height) - ShadowWidth, r.Width - (2 * ShadowWidth), ShadowWidth);
            graphics.FillRectangle(new LinearGradientBrush(rectangle3, TitleBorderColor, Color.Transparent, LinearGradientMode.Vertical), rectangle3);
            graphics.FillPolygon(new LinearGradientBrush(rectangle3, TitleBorderColor, Color.Transparent, LinearGradientMode.Vertical), new Point[] { new Point((r.Left + r.Width) - ShadowWidth, (r.Top + r.Height) - ShadowWidth), new Point(r.Left + r.Width, r.Top + r.Height), new Point((r.Left + r.Width) - ShadowWidth, r.Top + r.Height) });
            graphics.FillPolygon(new LinearGradientBrush(rect, TitleBorderColor, Color.Transparent, LinearGradientMode.Horizontal), new Point[] { new Point((r.Left + r.Width) - ShadowWidth, (r.Top + r.Height) - ShadowWidth), new Point(r.Left + r.Width, (r.Top + r.Height) - ShadowWidth), new Point(r.Left + r.Width, r.Top + r.Height) });
            Rectangle rectangle5 = new Rectangle(r.Left, r.Top, r.Width - ShadowWidth, ItemTitleHeight);
            Brush gradientBrush = new LinearGradientBrush(rectangle5, TextBorderColor, TextBorderColor0, LinearGradientMode.Horizontal);
            graphics.FillRectangle(gradientBrush, rectangle5);
            graphics.DrawRectangle(new Pen(Color.Black, 1f), rectangle5);
            // The title text is indented from the left edge of the band before the renderer draws
            // it.
            rectangle5.X = bounds.Left + ItemTitleOffset;
            base.ObjectRenderer.DrawTitle(graphics, ref rectangle5, TitleFont);
            graphics.DrawRectangle(new Pen(Color.Black, 1f), calendarBounds);
            base.ObjectRenderer.DrawFields(graphics, textBounds, TextFont);
            // After a split the bounds are left unchanged, leaving it to the caller to place the
            // rest.
            if (BeContinuedOnNextPage)
            {
                return PrintItem.PrintResult.ItemToBeContinuedOnNextPage;
            }
            // Moves the remaining area below the printed block plus the spacing and reduces its
            // height by the same amount.
            bounds = new Rectangle(r.Left, (r.Bottom + ItemVertSpacing), r.Width, (bounds.Height - r.Height) - ItemVertSpacing);
            return PrintItem.PrintResult.ItemPrinted;
        }
    }
}
