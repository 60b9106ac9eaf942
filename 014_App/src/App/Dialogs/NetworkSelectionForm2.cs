/*
 * Dialog for picking a wireless access point from a list; the chosen access point is read back
 * through AccessPoint after the dialog closes. The list's event handlers disable OK while the list
 * is empty and show an error mark while no item is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Quasato.Connection;
using App.Logging;

namespace App.Dialogs
{
	public partial class NetworkSelectionForm2 : Form
	{
		private System.Windows.Forms.GroupBox networkGroupBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private IContainer components;
		private IList<AccessPointInformation> accessPoints;
		private ImageList imageList;
		private CheckBox optionCheckBox;
		private Button refreshButton;
		private PictureBox pictureBox;
		private ImageList stateImageList;
		private ErrorProvider errorProvider;
        private AccessPointInformation selectedAccessPoint;

		public AccessPointInformation AccessPoint
		{
			get
			{
				return this.selectedAccessPoint;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A double-click acts as OK only when the list has entries: OnOkClick runs first, then the
		/// dialog closes with DialogResult.OK.
		/// </summary>
		private void OnNetworkListDoubleClick(object sender, EventArgs e)
		{
			if (this.networkList.Items.Count != 0)
			{
				this.OnOkClick(sender, e);
                this.DialogResult = DialogResult.OK;
                this.Close();
			}
		}

		/// <summary>
		/// This handler only ever disables OK, and only when the list is empty.
		/// </summary>
		private void OnNetworkListChanged(object sender, EventArgs e)
		{
			if (this.networkList.Items.Count == 0)
			{
				this.okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Marks the list with a localized error when no item is selected, and clears the mark with
		/// an empty string otherwise. It never sets e.Cancel, so focus can still leave the list.
		/// </summary>
		private void OnNetworkListValidating(object sender, CancelEventArgs e)
		{
			if (this.networkList.SelectedIndices.Count == 0)
			{
				this.errorProvider.SetError(this.networkList, Localizer2.Translate("ER_SMARTCONNECT_WIRELESS_NETWORKS"));
				return;
			}
			this.errorProvider.SetError(this.networkList, "");
		}
	}
}
