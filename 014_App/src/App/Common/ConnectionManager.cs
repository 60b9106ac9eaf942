using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using App.Logging;

namespace App.Common
{
	/// <summary>
	/// The SmartConnect wizard: its pages (the SmartConnect choices, the advanced wireless
	/// profiles, a new wireless profile with its security, network and pool pages) shown one
	/// after the other. The pages add, skip and place pages by name (IControlAccessor), and the
	/// SmartConnect page gives the rank of the wireless connections (WiFiPriority).
	/// </summary>
	public class ConnectionManager : Form, IControlAccessor
	{
		private List<BaseUserControl> pages = new List<BaseUserControl>();
		private Dictionary<string, BaseUserControl> skippedPages = new Dictionary<string, BaseUserControl>();
		private int current = -1;
		private int wiFiPriority;
		private string nextText;

		private System.ComponentModel.IContainer components;
		private Panel panelPage;
		private Button btnBack;
		private Button btnNext;
		private Button btnCancel;

		public ConnectionManager()
		{
			InitializeComponent();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			nextText = btnNext.Text;
		}

		/// <summary>
		/// The rank of the wireless connections among the kinds of connection.
		/// </summary>
		public int WiFiPriority
		{
			get { return wiFiPriority; }
			set { wiFiPriority = value; }
		}

		/// <summary>
		/// Adds iPage at the end of the wizard; the first page added is shown.
		/// </summary>
		public void AddPage(BaseUserControl iPage)
		{
			AddControl(iPage);
		}

		/// <summary>
		/// Takes back the page iName that SkipPage skipped.
		/// </summary>
		public void RestorePage(string iName)
		{
			BaseUserControl page;
			if (skippedPages.TryGetValue(iName, out page))
			{
				skippedPages.Remove(iName);
				AddControl(page);
			}
		}

		/// <summary>
		/// Skips the page iName (a page name or the full name of its type).
		/// </summary>
		public void SkipPage(string iName)
		{
			foreach (BaseUserControl page in pages.ToArray())
			{
				if (page.Name == iName || page.GetType().ToString() == iName)
				{
					RemovePage(page);
					skippedPages[iName] = page;
				}
			}
		}

		/// <summary>
		/// The text of the button that goes on (e.g. Connect on the last page).
		/// </summary>
		public void SetNextText(string iText)
		{
			nextText = iText;
			UpdateButtons();
		}

		#region IControlAccessor
		public void SetText(string text)
		{
			SetNextText(text);
		}

		public bool ContainsControl(string userControl)
		{
			return ExistsControl(userControl);
		}

		/// <summary>
		/// Takes the page name out of the wizard and returns it; null when it is not there.
		/// </summary>
		public BaseUserControl FindControl(string name)
		{
			foreach (BaseUserControl page in pages.ToArray())
			{
				if (page.Name == name)
				{
					RemovePage(page);
					return page;
				}
			}
			return null;
		}

		public bool ContainsUserControl(BaseUserControl userControl)
		{
			return pages.Contains(userControl);
		}

		/// <summary>
		/// Places control right after the page name.
		/// </summary>
		public bool MatchControl(BaseUserControl control, string name)
		{
			int index = IndexOf(name);
			if (index < 0 || pages.Contains(control))
			{
				return false;
			}
			pages.Insert(index + 1, control);
			UpdateButtons();
			return true;
		}

		/// <summary>
		/// Places control right before the page name.
		/// </summary>
		public bool IsNamedControl(BaseUserControl control, string name)
		{
			int index = IndexOf(name);
			if (index < 0 || pages.Contains(control))
			{
				return false;
			}
			pages.Insert(index, control);
			if (index <= current)
			{
				current++;
			}
			UpdateButtons();
			return true;
		}

		public bool ExistsControl(string name)
		{
			return IndexOf(name) >= 0;
		}

		public void AddControl(BaseUserControl userControl)
		{
			if (userControl == null || pages.Contains(userControl))
			{
				return;
			}
			pages.Add(userControl);
			if (current < 0)
			{
				ShowPage(0);
			}
			UpdateButtons();
		}
		#endregion

		private int IndexOf(string iName)
		{
			return pages.FindIndex(delegate(BaseUserControl page) { return page.Name == iName; });
		}

		private void RemovePage(BaseUserControl iPage)
		{
			int index = pages.IndexOf(iPage);
			pages.RemoveAt(index);
			if (index == current)
			{
				panelPage.Controls.Remove(iPage);
				current = -1;
				ShowPage(Math.Min(index, pages.Count - 1));
			}
			else if (index < current)
			{
				current--;
			}
			UpdateButtons();
		}

		private void ShowPage(int iIndex)
		{
			if (iIndex < 0 || iIndex >= pages.Count)
			{
				return;
			}
			panelPage.Controls.Clear();
			current = iIndex;
			pages[iIndex].Dock = DockStyle.Fill;
			panelPage.Controls.Add(pages[iIndex]);
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			btnBack.Enabled = current > 0;
			btnNext.Text = current == pages.Count - 1 ? nextText : Localizer2.GetString("LB_NEXT");
		}

		/// <summary>
		/// The page shown must hold right values before the next one shows; the last one ends the
		/// wizard.
		/// </summary>
		private void OnNextClick(object sender, EventArgs e)
		{
			if (current >= 0 && pages[current].GetDefaultValue() != 0)
			{
				return;
			}
			if (current < pages.Count - 1)
			{
				ShowPage(current + 1);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnBackClick(object sender, EventArgs e)
		{
			ShowPage(current - 1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelPage = new Panel();
			this.btnBack = new Button();
			this.btnNext = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// panelPage
			// 
			this.panelPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelPage.Location = new Point(8, 8);
			this.panelPage.Name = "panelPage";
			this.panelPage.Size = new Size(576, 360);
			this.panelPage.TabIndex = 0;
			// 
			// btnBack
			// 
			this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnBack.Location = new Point(347, 376);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new Size(75, 23);
			this.btnBack.TabIndex = 1;
			this.btnBack.Text = "_LB_BACK";
			this.btnBack.Click += new EventHandler(this.OnBackClick);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnNext.Location = new Point(428, 376);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new Size(75, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "_LB_NEXT";
			this.btnNext.Click += new EventHandler(this.OnNextClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(509, 376);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "_LB_CANCEL";
			// 
			// ConnectionManager
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(592, 408);
			this.Controls.Add(this.panelPage);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.Name = "ConnectionManager";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "_LB_SMARTCONNECT_SETTINGS";
			this.ResumeLayout(false);
		}
	}
}
