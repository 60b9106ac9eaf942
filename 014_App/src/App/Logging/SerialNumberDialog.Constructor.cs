namespace App.Logging
{
	using System;
	using System.Windows.Forms;
	using App.Localization;

	public partial class SerialNumberDialog
	{
		/// <summary>
		/// The serial is typed in five boxes of four characters (the prefix, then four groups);
		/// OK is enabled once the four groups hold a well-formed serial.
		/// </summary>
		public SerialNumberDialog()
		{
			InitializeComponent();
			if (Localizer2.Localizer != null)
			{
				ControlLocalizer.Localize(Localizer2.Localizer, this);
			}
			foreach (TextBox box in new TextBox[] { f_Prefix, f_Edit1, f_Edit2, f_Edit3, f_Edit4 })
			{
				box.TextChanged += new EventHandler(OnTextChanged);
				box.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			}
			f_OkBtn.DialogResult = DialogResult.OK;
			f_OkBtn.Enabled = false;
			f_OkBtn.Click += new EventHandler(OnClick);
			f_CancelBtn.Click += new EventHandler(OnCancelBtn);
			AcceptButton = f_OkBtn;
			CancelButton = f_CancelBtn;
		}
	}
}
