using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConnectionParameters
{
	public partial class BlankParentPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeNode m_parentNode;
		private EasyLine easyLineTitle;
		private PictureBox pictureBoxIcon;
		private LinkLabel[] linkLabels;
		private IContainer components;
		/// <summary>
		/// Maps each link label to the tree node it opens, keyed by the sender object.
		/// </summary>
		private Hashtable m_linkNodes=new Hashtable();

		public BlankParentPanel(System.Windows.Forms.TreeNode parentNode)
		{
			// This call is required by the Windows.Forms Designer.
			m_parentNode=parentNode;
			InitializeComponent();
			BuildPage();

			// Add any constructor code after InitializeComponent call
		}
		/// <summary>
		/// Ignores senders that are not in the map and nodes already removed from a tree, whose
		/// TreeView is null.
		/// </summary>
		protected void SelectLinkedNode(object sender,System.EventArgs e)
		{
			if (m_linkNodes.ContainsKey(sender))
			{
				if (((TreeNode)m_linkNodes[sender]).TreeView!=null)
				{
					((TreeNode)m_linkNodes[sender]).TreeView.SelectedNode=(TreeNode)m_linkNodes[sender];
				}
			}
		}
		#region Control management code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BlankParent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BlankParent";
			this.Size = new System.Drawing.Size(434, 290);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
