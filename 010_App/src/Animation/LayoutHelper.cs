/*
 * Static layout helpers for dialogs. They measure a control's preferred size and place buttons in
 * a row along the parent's bottom edge or in a column at the right, using fixed gaps of 12 pixels
 * across and 10 down. Every placement method first widens all the buttons to one shared width.
 * That width is the largest of the first button's current width and each button's preferred width.
 * Bounds are computed from the first button's parent, and each button is anchored so it follows
 * the parent when it resizes.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Animation
{
	public class LayoutHelper
	{
		#region static data
		/// <summary>
		/// Extra space added around the measured text: buttons get 10 wide and 6 high, check and
		/// radio boxes get 20 wide for the box glyph.
		/// </summary>
		protected static System.Drawing.Size ButtonPadding = new Size( 10, 6 );
		protected static System.Drawing.Size CheckPadding = new Size( 20, 6 );
		protected static System.Drawing.Size LabelPadding = new Size( 4, 0 );

		public static int XSpace
		{
			get { return 12; }
		}
		public static int YSpace
		{
			get { return 10; }
		}
		#endregion
		#region Size calculation with padding
		private static Size MeasureWithPadding( System.Windows.Forms.Control iControl, Size iFrameSize )
		{
			Graphics graphics = iControl.CreateGraphics();
			// A max width of int.MaxValue keeps the text on one line, so the result is the
			// single-line text extent.
			Size t = graphics.MeasureString( iControl.Text, iControl.Font, int.MaxValue ).ToSize();
			graphics.Dispose();
			return new Size( iFrameSize.Width + t.Width, iFrameSize.Height + t.Height );
		}

		public static Size GetPreferredSize( System.Windows.Forms.Control iControl )
		{
			// Exact type comparisons: a subclass of Button or Label is not padded here and falls
			// through to the PreferredSize lookup.
			System.Type type = iControl.GetType();
			if ( type == typeof( System.Windows.Forms.Button ) )
				return MeasureWithPadding( iControl, ButtonPadding );
			if ( type == typeof( System.Windows.Forms.CheckBox ) || type == typeof( System.Windows.Forms.RadioButton ) )
				return MeasureWithPadding( iControl, CheckPadding );
			if ( type == typeof( System.Windows.Forms.Label ) )
				return MeasureWithPadding( iControl, LabelPadding );

			// Any other type that exposes a public PreferredSize property has that value read
			// through reflection. If it has none, the control's current size is returned
			// unchanged.
			PropertyInfo p = type.GetProperty( "PreferredSize" );
			if ( null != p )
				return (Size)p.GetValue( iControl, null );

			return iControl.Size;
		}
		#endregion
		#region button placement helpers
		public static void CenterButtons( System.Windows.Forms.Control[] iButtons )
		{
			// The first element is read before any length check, so callers must pass at least one
			// button.
			int v = iButtons[0].Width;
			foreach ( System.Windows.Forms.Control iButton in iButtons )
			{
				Size s = GetPreferredSize( iButton );
				int w = s.Width;
				if ( w > v )
					v = w;
			}

			int l, h, hmid, wspan, x;
			float ww;
			System.Windows.Forms.Control button;

			if ( iButtons.Length > 0 )
			{
				// The row's top edge is one button height plus YSpace above the bottom of the
				// client area. Example: client height 300 and button height 23 give y = 267.
				l = iButtons[0].Parent.ClientSize.Height - (iButtons[0].Height + LayoutHelper.YSpace);
				h = iButtons[0].Height;

				hmid = (int)(iButtons[0].Parent.ClientSize.Width / 2.0f);
				// ww is half the row width, with each button counting as its width plus one XSpace
				// gap. Example: 3 buttons of width 75 in a 400-wide client give hmid 200, ww 130.5
				// and start x 69 + 6 = 75. The buttons land at 75, 162 and 249, leaving 75 pixels
				// on the left and 76 on the right.
				ww = (iButtons.Length / 2.0f) * (LayoutHelper.XSpace + v);

				wspan = (int)(hmid - ww);
				wspan += (int)(LayoutHelper.XSpace / 2.0f);

				for ( x = 0; x < iButtons.Length; x++ )
				{
					button = iButtons[x];
					// Bottom|Right anchoring keeps the row's offset from the parent's bottom-right
					// corner when the dialog is resized.
					button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
					button.SetBounds( wspan, l, v, h );
					wspan += v + LayoutHelper.XSpace;
				}
			}
		}

		public static void RightAlignButtons( System.Windows.Forms.Control[] iButtons )
		{
			int w = iButtons[0].Width;
			foreach ( System.Windows.Forms.Control iButton in iButtons )
			{
				Size s = GetPreferredSize( iButton );
				int v = s.Width;
				if ( v > w )
					w = v;
			}

			int l, h, wleft, x;
			System.Windows.Forms.Control button;

			if ( 0 < iButtons.Length )
			{
				l = iButtons[0].Parent.ClientSize.Height - (iButtons[0].Height + LayoutHelper.YSpace);
				h = iButtons[0].Height;

				// Placement runs from the last button to the first, so the last array element sits
				// rightmost. Example: client width 400 and width 75 put the last button at x 313
				// and the one before it at 226.
				wleft = iButtons[0].Parent.ClientSize.Width - LayoutHelper.XSpace;

				for ( x = iButtons.Length - 1; x >= 0; x-- )
				{
					button = iButtons[x];
					button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
					button.SetBounds( wleft - w, l, w, h );
					wleft -= w + LayoutHelper.XSpace;
				}
			}
		}

		/// <summary>
		/// Uses the same centering arithmetic and anchoring as CenterButtons.
		/// </summary>
		public static void CenterButtonsBottom( System.Windows.Forms.Control[] iButtons )
		{
			int width = iButtons[0].Width;
			foreach ( System.Windows.Forms.Control iButton in iButtons )
			{
				Size buttonSize = GetPreferredSize( iButton );
				int w = buttonSize.Width;
				if ( width < w )
					width = w;
			}

			int b;
			int h;
			int hmid;
			float ww;
			int pos;
			int offset;
			System.Windows.Forms.Control button;

			if ( 0 < iButtons.Length )
			{
				b = iButtons[0].Parent.ClientSize.Height - (iButtons[0].Height + LayoutHelper.YSpace);
				h = iButtons[0].Height;

				hmid = iButtons[0].Parent.ClientSize.Width / 2;
				ww = ( iButtons.Length / 2.0f) * (LayoutHelper.XSpace + width);
				pos = hmid - (int)ww;
				offset = (int)(XSpace / 2.0f);
				pos += offset;

				for ( int x = 0; x < iButtons.Length; x++ )
				{
					button = iButtons[x];
					button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
					button.SetBounds( pos, b, width, h );
					pos += width + LayoutHelper.XSpace;
				}

			}
		}

		public static void StackButtonsRight( System.Windows.Forms.Control[] iButtons )
		{
			System.Windows.Forms.Control parent = iButtons[0].Parent;
			int width = iButtons[0].Width;

			// All buttons are moved into one column at the leftmost X any of them currently has.
			int xmin = iButtons[0].Bounds.X;
			foreach ( System.Windows.Forms.Control iButton in iButtons )
			{
				int v = GetPreferredSize( iButton ).Width;
				if ( v > width )
					width = v;
				if ( iButton.Bounds.X < xmin )
					xmin = iButton.Bounds.X;
			}

			// Widens the parent's outer Size, not its client area, when the column plus XSpace
			// would not fit.
			if ( xmin + width + LayoutHelper.XSpace > parent.Size.Width )
				parent.Size = new Size( xmin + width + LayoutHelper.XSpace, parent.Size.Height );

			if ( iButtons.Length > 0 )
			{
				// The column starts YSpace from the top, and each button keeps its own height.
				int y = LayoutHelper.YSpace;
				foreach ( System.Windows.Forms.Control iButton in iButtons )
				{
					iButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
					iButton.SetBounds( xmin, y, width, iButton.Height );
					y += iButton.Height + LayoutHelper.YSpace;
				}
			}
		}
		#endregion
	}
}
