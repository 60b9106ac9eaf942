/*
 * Animates a skinned control by cycling through its image states on a timer whose interval comes
 * from the node's Parameter, or 100 when that is not an integer. The timer runs only while the
 * control is enabled, visible and has more than one frame, and ticks change nothing while the host
 * form is tracking.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace App.Controls {
	public class CyclingButton : SkinnedControl
	{
		//	member
		private Timer _timer;
		private int _animindex;
		private List<ImageState> anims = new List<ImageState>();

		public CyclingButton(SkinArchive iFile, ButtonNode iData, SkinForm iForm)
			: base (iFile, iData, iForm)
		{
			Visible = false;
			Enabled = true;

			int interval = 0;
			if (!int.TryParse(iData.Parameter, out interval))
			{
				interval = 100;
			}
			_timer = new Timer();
			_timer.Interval = interval;

			EnabledChanged += new EventHandler(this.UpdateTimerState);
			VisibleChanged += new System.EventHandler(this.UpdateTimerState);

			_timer.Tick += new EventHandler(this.timer1_Tick);

			var ss = new List<ImageState> { DefaultImage, NormalImage, PressedImage, FocusedImage, HighlightedImage, DisabledImage };
			foreach (ImageState j in ss)
			{
				// Collection stops at the first invalid state, so a valid state listed after an
				// invalid one is never used as a frame.
				if (!j.IsValid)
					break;
				anims.Add(j);
			}

			if (anims.Count == 0) {
                anims.Add(NormalImage);
			}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (!HostForm.Tracking) {
				//	_animindex 현재 프레임의 index
				_animindex = (_animindex + 1) % anims.Count;
				CurrentImage = anims[_animindex];
				Redraw();
			}
		}

		private void UpdateTimerState(object sender, EventArgs e)
		{
			_timer.Enabled = (Enabled && Visible && anims.Count > 1);
		}

	}
}
