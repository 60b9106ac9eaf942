using System;
using System.IO;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using App.Sims;
using Configuration;

namespace ConnectionParameters
{
	public partial class SkinSettingsPanel
	{
		/// <summary>
		/// Lists the skins shipped beside the program (its Skins folder), the one in use selected.
		/// </summary>
		private void ListSkins()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins");
			string locale = Localizer2.Localizer != null ? Localizer2.Localizer.Locale : "en";
			string current = !string.IsNullOrEmpty(UserPreferences.Skin) ? UserPreferences.Skin : (Localizer2.CurSkin != null ? Localizer2.CurSkin.Name : null);
			listViewSkin.BeginUpdate();
			foreach (SkinInfo skin in SkinInfo.LoadFromFolder(folder, locale, "en"))
			{
				ListViewItem item = new ListViewItem(string.IsNullOrEmpty(skin.Label) ? skin.Name : skin.Label);
				item.Name = skin.Name;
				item.Tag = skin;
				listViewSkin.Items.Add(item);
				item.Selected = skin.Name == current;
			}
			listViewSkin.EndUpdate();
			buttonSetDefault.Enabled = listViewSkin.Items.Count > 1;
			m_bSkinChanged = false;
		}

		/// <summary>
		/// The skin selected; null when none is.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public SkinInfo SelectedSkin
		{
			get
			{
				return listViewSkin.SelectedItems.Count != 0 ? (SkinInfo)listViewSkin.SelectedItems[0].Tag : null;
			}
		}

		/// <summary>
		/// A skin other than the one in use makes the appearance changed.
		/// </summary>
		private void OnSkinSelectionChanged(object sender, EventArgs e)
		{
			SkinInfo skin = SelectedSkin;
			m_bSkinChanged = skin != null && (Localizer2.CurSkin == null || skin.Name != Localizer2.CurSkin.Name);
		}

		/// <summary>
		/// Selects the first skin, the program's own.
		/// </summary>
		private void OnSetDefaultSkin(object sender, EventArgs e)
		{
			if (listViewSkin.Items.Count != 0)
			{
				listViewSkin.Items[0].Selected = true;
			}
		}
	}
}
