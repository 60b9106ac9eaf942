/*
 * Wraps another control together with a caption label and lays the two out side by side or one
 * above the other. The layout is redone each time this container's size changes, and Enabled is
 * passed on to the wrapped control. The static helpers size and stack groups of these containers.
 * StackControls can give every label the widest natural label width, so all wrapped controls in a
 * column start at the same x.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Animation
{
	public class LabeledControl : Control
	{
		public enum LabelPosition
		{
			Left,	// label, control
			Top,	// label
					//        control
			Right,	// control, label
			Bottom, // control
					// label
		}
		public static void SetLabelWidths( LabeledControl[] iControls, int iValue )
		{
			foreach ( LabeledControl control in iControls )
				control.LabelWidth = iValue;
		}
		public static int GetMaxDefaultLabelWidth( LabeledControl[] iControls )
		{
			// Starting at -1 means an empty array returns -1, which StackControls then assigns as
			// LabelWidth, the sentinel for using the label's own width.
			int max = -1;
			foreach ( LabeledControl control in iControls )
				if ( max < control.DefaultLabelWidth )
					max = control.DefaultLabelWidth;
			return max;
		}
		public static int GetMaxWidth( LabeledControl[] iControls )
		{
			int max = -1;
			foreach ( LabeledControl control in iControls )
				if ( max < control.GetSizeWithLabelWidth(-1).Width )
					max = control.GetSizeWithLabelWidth(-1).Width;
			return max;
		}
		public static int StackControls( LabeledControl[] iControls, int iLeft, int iTop, int iWidth, bool iSameLabelWidth )
		{
			System.Drawing.Point position = new System.Drawing.Point( iLeft, iTop );
			// Example: natural label widths 40, 55 and 30 give every control LabelWidth 55, so the
			// wrapped controls line up at x = 55. When false, -1 lets each control keep its own
			// label width.
			int labelWidth = iSameLabelWidth ? LabeledControl.GetMaxDefaultLabelWidth( iControls ) : -1;

			foreach ( LabeledControl control in iControls )
			{
				control.LabelWidth = labelWidth;
				control.Width = iWidth;
				control.Location = position;
				// Height is never set here, so each control keeps its height and the next one
				// starts YSpace (10) pixels lower. The returned Y already includes the gap below
				// the last control.
				position.Y += control.Height + LayoutHelper.YSpace;
			}

			return position.Y;
		}

		public int DefaultLabelWidth
		{
			get { return label.Width; }
		}
		public int LabelWidth
		{
			get { return labelWidth; }
			set { labelWidth = value; }
		}
		public LabelPosition LabelLocation
		{
			get { return labelPosition; }
			set { labelPosition = value; }
		}
		protected int IntLabelWidth
		{
			// -1 is the sentinel for using the auto-sized label's own width.
			get { return labelWidth == -1 ? label.Width : labelWidth; }
		}
		public LabeledControl( Control iMainCtrl, string iLabel )
		{
			mainControl = iMainCtrl;
			label = new System.Windows.Forms.Label();
			label.Text = iLabel;
			label.AutoSize = true;

			Controls.Add( iMainCtrl );
			Controls.Add( label );

			// Layout only runs from SizeChanged, so changing LabelLocation or LabelWidth shows no
			// effect until the container is resized.
			SizeChanged += new System.EventHandler( this.OnSizeChanged );
			EnabledChanged += new System.EventHandler( this.OnEnabledChanged );
		}

		private int labelWidth = -1;
		private Control mainControl;
		private LabelPosition labelPosition;
		private System.Windows.Forms.Label label;

		private void OnEnabledChanged( object sender, System.EventArgs e )
		{
			mainControl.Enabled = Enabled;
		}
		private void OnSizeChanged( object sender, System.EventArgs e )
		{
			Point location;
			Rectangle bounds;
			int height = label.Height;
			// Left and Right labels are pushed down 4 pixels, or 3 for a control whose exact type
			// is TextBox. Subclasses do not match the GetType comparison.
			int labelOffset = 4;

			if ( mainControl.GetType() == typeof( System.Windows.Forms.TextBox ) )
				labelOffset -= 1;

			switch ( labelPosition )
			{
				case LabelPosition.Top:
					location = new System.Drawing.Point( 0, 0 );
					// Example: with Height 40 and a label 13 high, the label sits at the top and
					// the wrapped control gets y = 13 and height 27.
					bounds = new System.Drawing.Rectangle( 0, height, Width, Height - height );
					break;
				case LabelPosition.Bottom:
					location = new System.Drawing.Point( 0, Height - height );
					bounds = new System.Drawing.Rectangle( 0, 0, Width, Height - height );
					break;
				case LabelPosition.Left:
					location = new System.Drawing.Point( 0, labelOffset );
					bounds = new System.Drawing.Rectangle( IntLabelWidth, 0, Width - IntLabelWidth, Height );
					break;
				// Covers Right. The label starts IntLabelWidth from the right edge, and the
				// wrapped control fills the remaining width on the left.
				default:
					location = new System.Drawing.Point( Width - IntLabelWidth, labelOffset );
					bounds = new System.Drawing.Rectangle( 0, 0, Width - IntLabelWidth, Height );
					break;
			}

			label.Location = location;
			mainControl.Bounds = bounds;
		}

		public Size GetDefaultSize()
		{
			return CalculateSize( -1, mainControl.Size );
		}

		public Size GetSizeWithLabelWidth( int iLabelWidth )
		{
			return CalculateSize( iLabelWidth, mainControl.Size );
		}

		public System.Drawing.Size CalculateSize( System.Drawing.Size iMainCtrlSize )
		{
			return CalculateSize( -1, iMainCtrlSize );
		}

		/// <summary>
		/// For Top and Bottom only the label height is added and iLabelWidth is ignored. Otherwise
		/// the width grows. Example: a 100x20 control with a natural label width of 45 and
		/// iLabelWidth -1 gives 145x20.
		/// </summary>
		public Size CalculateSize( int iLabelWidth, Size iMainCtrlSize )
		{
			if ( labelPosition == LabelPosition.Top || labelPosition == LabelPosition.Bottom )
				return new Size( iMainCtrlSize.Width, iMainCtrlSize.Height + label.Height );

			return new Size( iMainCtrlSize.Width + (iLabelWidth < 0 ? label.Width : iLabelWidth), iMainCtrlSize.Height );
		}
	}
}
