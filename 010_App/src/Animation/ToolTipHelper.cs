using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Animation
{
	/// <summary>
	/// Shows balloon tooltips.
	/// </summary>
	public class ToolTipHelper
	{
		/// <summary>
		/// Show a balloon tooltip on a window
		/// </summary>
		/// <param name="iParent">window the balloon is shown on</param>
		/// <param name="iTitle">Caption for the balloon</param>
		/// <param name="iText">Text that will be displayed in the balloon</param>
		//********************************************************************
		public static void ShowBalloon(IWin32Window iParent, string iTitle, string iText)
		{
			// This shows a balloon with no title icon.
			ShowBalloon(iParent, ToolTipIcon.None, iTitle, iText);
		}
		public static void ShowBalloon(IWin32Window iParent, ToolTipIcon iTitleIcon, string iTitle, string iText)
		{
			ToolTip tll = new ToolTip();
			tll.IsBalloon = true;
			tll.ShowAlways = true;
			tll.ToolTipIcon = iTitleIcon;
			tll.ToolTipTitle = iTitle;
			tll.UseFading = true;
			// The balloon appears at the parent's top-left corner and shows for 2000 ms. A new
			// ToolTip is created on every call.
			tll.Show(iText, iParent, 0, 0, 2000);
		}

		public static void ShowBalloon(Point iPos, string iTitle, string iText)
		{
			ShowBalloon(iPos, ToolTipIcon.None, iTitle, iText);
		}
		public static void ShowBalloon(Point iPos, ToolTipIcon iTitleIcon, string iTitle, string iText)
		{
			ToolTip tll = new ToolTip();

			tll.IsBalloon = true;
			tll.ShowAlways = true;
			tll.ToolTipIcon = iTitleIcon;
			tll.ToolTipTitle = iTitle;
			tll.UseFading = true;

			// A screen point has no window, so a tiny borderless form at that point serves as the
			// balloon's anchor.
			Form fdd = new ToolTipAnchorForm(iPos);

			fdd.Show();
			// The balloon is shown for 2000 ms, and the anchor form is closed once that time has passed.
			tll.Show(iText, fdd, 2000);
			Timer tmr = new Timer();
			tmr.Interval = 2000;
			tmr.Tick += delegate { tmr.Stop(); tmr.Dispose(); fdd.Close(); };
			tmr.Start();
		}

		private class ToolTipAnchorForm : Form {
			public ToolTipAnchorForm(Point iPos) {
				// Manual positioning is needed, or Bounds would be ignored when the form is shown.
				this.StartPosition = FormStartPosition.Manual;
				this.FormBorderStyle = FormBorderStyle.None;
				// The back colour is also the transparency key, so the anchor form is never
				// visible.
				this.BackColor = Color.Red;
				this.TransparencyKey = this.BackColor;
				this.Bounds = new Rectangle(iPos, new Size(1, 1));

				Control clt = new Control();
				clt.Bounds = new Rectangle(0, 0, 1, 1);
				this.Controls.Add(clt);

				this.Layout += new LayoutEventHandler(OnAnchorLayout);
			}
			private void OnAnchorLayout(object sender, LayoutEventArgs e) {
				// Every layout pass shrinks the form back to zero size.
				this.Size = new Size(0, 0);
			}
		}
	}
}
