/*
 * Exposes a check box and an hours field as the background-update switch and its interval,
 * exchanged in milliseconds; unticking the box disables the field.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ConnectionParameters
{
	public partial class LiveUpdatePanel : UserControl
	{
		#region Constructor

		public LiveUpdatePanel()
		{
			InitializeComponent();
			LocalizeControls();
		}
		#endregion

		#region OnLoad

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion

		#region Methods

		[DefaultValue(true)]
		public bool EnableBackgroundUpdate
		{
			get					{ return checkBoxEnableBackgroundUpdate.Checked;	}
			set					{ checkBoxEnableBackgroundUpdate.Checked = value;	}
		}

		public int UpdateTime
		{
			// 3,600,000 ms per hour: 2 reads as 7,200,000; the setter truncates, so 5,400,000 sets
			// 1 and values under 3,600,000 give 0, below the Minimum of 1.
			get					{ return (int) numericUpDownUpdate.Value * (1000 * 3600);	}
			set					{ numericUpDownUpdate.Value = value / (1000 * 3600);	}
		}

		#endregion

		#region Events

		private void OnEnableBackgroundUpdateCheckedChanged(object sender, EventArgs e)
		{
			numericUpDownUpdate.Enabled = checkBoxEnableBackgroundUpdate.Checked;
		}
		#endregion
	}
}
