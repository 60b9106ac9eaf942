using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Animation
{
	/// <summary>
	/// Button shown in an AlertBox.
	/// </summary>
	public class AlertButton : Button
	{
		/// <summary>Constructor with separate label and button name</summary>
		/// <param name="keyName">The result that will be returned with clicked</param>
		/// <param name="label">The text that will show up</param>
		public AlertButton(string keyName, string label)
			: base() {
				// Name holds the result key read from AlertBoxResult; with the one-argument
				// constructor it equals the label.
				this.Name = keyName;
				this.Text = label;
		}
		/// <summary>Constructor with label that will also be used to return button clicked</summary>
		/// <param name="label">The text that will show up and the result that will be returned with clicked</param>
		public AlertButton(string label)
			: this(label, label) {
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// button
			// 
			this.ResumeLayout(false);
		}
		#endregion
	}
}
