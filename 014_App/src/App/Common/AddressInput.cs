using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace App.Common
{
	/// <summary>
	/// An IPv4 address field: four boxes of up to three digits each, separated by dots. The text
	/// of the address is "a.b.c.d"; an address left blank reads as "".
	/// </summary>
	public class AddressInput : UserControl
	{
		private readonly TextBox[] parts = new TextBox[4];

		public AddressInput()
		{
			this.SuspendLayout();
			for (int i = 0; i < parts.Length; i++)
			{
				TextBox part = new TextBox();
				part.MaxLength = 3;
				part.TextAlign = HorizontalAlignment.Center;
				part.Width = 32;
				part.Location = new Point(i * 40, 0);
				part.KeyPress += new KeyPressEventHandler(this.OnPartKeyPress);
				parts[i] = part;
				this.Controls.Add(part);
				if (i < parts.Length - 1)
				{
					Label dot = new Label();
					dot.Text = ".";
					dot.AutoSize = true;
					dot.Location = new Point(i * 40 + 32, 3);
					this.Controls.Add(dot);
				}
			}
			this.Size = new Size(160, 22);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The address typed, "" when every box is empty.
		/// </summary>
		public string Address
		{
			get
			{
				if (Array.TrueForAll(parts, delegate(TextBox part) { return part.Text.Length == 0; }))
				{
					return "";
				}
				return string.Join(".", Array.ConvertAll(parts, delegate(TextBox part) { return part.Text.Length == 0 ? "0" : part.Text; }));
			}
			set
			{
				string[] values = (value ?? "").Split('.');
				for (int i = 0; i < parts.Length; i++)
				{
					parts[i].Text = values.Length == parts.Length ? values[i] : "";
				}
			}
		}

		public string GetAddress()
		{
			return this.Address;
		}

		public void SetAddress(string iAddress)
		{
			this.Address = iAddress;
		}

		/// <summary>
		/// True when the four boxes hold a dotted IPv4 address, each part 0 to 255.
		/// </summary>
		public bool IsValid()
		{
			IPAddress address;
			foreach (TextBox part in parts)
			{
				int value;
				if (!int.TryParse(part.Text, out value) || value < 0 || value > 255)
				{
					return false;
				}
			}
			return IPAddress.TryParse(this.Address, out address);
		}

		/// <summary>
		/// Only digits are typed in a box; a dot moves on to the next box.
		/// </summary>
		private void OnPartKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '.')
			{
				int index = Array.IndexOf(parts, sender);
				if (index >= 0 && index < parts.Length - 1)
				{
					parts[index + 1].Focus();
				}
				e.Handled = true;
			}
			else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}
	}
}
