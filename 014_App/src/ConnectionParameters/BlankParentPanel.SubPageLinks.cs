using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
	public partial class BlankParentPanel
	{
		/// <summary>
		/// The page of a settings node that has only sub-pages: its title, then one link a
		/// sub-page, which selects that page's node.
		/// </summary>
		private void BuildPage()
		{
			this.SuspendLayout();
			this.easyLineTitle = new EasyLine();
			this.easyLineTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.easyLineTitle.Caption = m_parentNode.Text;
			this.easyLineTitle.Location = new Point(2, 2);
			this.easyLineTitle.Name = "easyLineTitle";
			this.easyLineTitle.Size = new Size(430, 15);
			this.Controls.Add(this.easyLineTitle);
			this.pictureBoxIcon = new PictureBox();
			this.pictureBoxIcon.Location = new Point(19, 23);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new Size(39, 40);
			this.Controls.Add(this.pictureBoxIcon);

			linkLabels = new LinkLabel[m_parentNode.Nodes.Count];
			for (int i = 0; i < m_parentNode.Nodes.Count; i++)
			{
				LinkLabel link = new LinkLabel();
				link.AutoSize = true;
				link.Location = new Point(72, 30 + i * 24);
				link.Name = "linkLabel" + i;
				link.Text = m_parentNode.Nodes[i].Text;
				link.Click += new EventHandler(SelectLinkedNode);
				m_linkNodes[link] = m_parentNode.Nodes[i];
				linkLabels[i] = link;
				this.Controls.Add(link);
			}
			this.ResumeLayout(false);
		}
	}
}
