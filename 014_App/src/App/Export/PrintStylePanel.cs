/*
 * A user control that shows List and Memo print styles as two tiles and writes the chosen style
 * into the StyledPrintDocument passed to the constructor. The constructor adds the tiles under the
 * keys LIST and MEMO and selects the tile that matches printStyle. Picking a tile updates both the
 * local field and the document. The DefaultStyle setter selects a tile by the same keys, so those
 * keys must match the ones added in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using l;

namespace App.Export
{
    public class PrintStylePanel : System.Windows.Forms.UserControl
    {
        #region Fields (6) 

        /// <summary>
        /// This field mirrors the last style that was chosen or assigned. Until then it holds the
        /// enum default, List.
        /// </summary>
        StyledPrintDocument.PrintStyle printStyle;
        /// <summary>
        /// This is the document whose Style changes on each selection. It must be non-null before
        /// the user picks a tile.
        /// </summary>
        StyledPrintDocument m_parent;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox _printStyleGroupBox;
        private System.Windows.Forms.ListView _printStyleListView;
        private System.Windows.Forms.ImageList _printStyleImageList;

        #endregion Fields 

        #region Properties (1) 

        public StyledPrintDocument.PrintStyle DefaultStyle
        {
            get { return printStyle; }
            set 
            {
                printStyle = value;
                // Any value other than List selects the MEMO tile.
                _printStyleListView.Items[printStyle == StyledPrintDocument.PrintStyle.List ? "LIST" : "MEMO"].Selected = true;
            }
        }

        #endregion Properties 

        #region Constructors (1) 

        public PrintStylePanel(StyledPrintDocument style)
        {
            InitializeComponent();
            m_parent = style;

            // Image indexes 0 and 1 point to list.png and Memo.png in the designer's image list.
            _printStyleListView.Items.Add("LIST", Localizer2.Translate("LB_PRINT_STYLE_LIST"), 0);
            _printStyleListView.Items.Add("MEMO", Localizer2.Translate("LB_PRINT_STYLE_MEMO"), 1);

            // printStyle has not been assigned yet, so this always selects LIST. The document's
            // current Style is not read here.
            _printStyleListView.Items[printStyle == StyledPrintDocument.PrintStyle.List ? "LIST" : "MEMO"].Selected = true;
            
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
        }

        #endregion Constructors 

        #region Methods (3) 

        // Private Methods (2) 

        /// <summary>
        /// Repaint the list when the list view is resized
        /// </summary>
        private void OnResizing(object sender, EventArgs e)
        {
            // This forces the tiles to repaint at the new size.
            _printStyleListView.Invalidate();
        }

        private void _printStyleListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = _printStyleListView.SelectedItems;
            // MultiSelect is off, so the count is 0 or 1. An empty selection, such as a
            // deselection while the choice moves between tiles, is ignored and the previous style
            // is kept.
            if (items.Count == 1)
            {
                // Any item not keyed LIST is treated as Memo.
                if (items[0].Name == "LIST")
                {
                    m_parent.Style = StyledPrintDocument.PrintStyle.List;
                    printStyle = StyledPrintDocument.PrintStyle.List;
                }
                else
                {
                    m_parent.Style = StyledPrintDocument.PrintStyle.Memo;
                    printStyle = StyledPrintDocument.PrintStyle.Memo;
                }
            }
        }

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns the image list, so disposing it releases the tile images.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods 

        #region Windows Form Designer generated code 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintStylePanel));
            this._printStyleGroupBox = new System.Windows.Forms.GroupBox();
            this._printStyleListView = new System.Windows.Forms.ListView();
            this._printStyleImageList = new System.Windows.Forms.ImageList(this.components);
            this._printStyleGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _printStyleGroupBox
            // 
            this._printStyleGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._printStyleGroupBox.Controls.Add(this._printStyleListView);
            this._printStyleGroupBox.Location = new System.Drawing.Point(0, 0);
            this._printStyleGroupBox.Name = "_printStyleGroupBox";
            this._printStyleGroupBox.Size = new System.Drawing.Size(613, 100);
            this._printStyleGroupBox.TabIndex = 0;
            this._printStyleGroupBox.TabStop = false;
            this._printStyleGroupBox.Text = "_LB_PRINT_STYLE";
            // 
            // _printStyleListView
            // 
            this._printStyleListView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this._printStyleListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._printStyleListView.FullRowSelect = true;
            this._printStyleListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._printStyleListView.HideSelection = false;
            this._printStyleListView.LabelWrap = false;
            this._printStyleListView.LargeImageList = this._printStyleImageList;
            this._printStyleListView.Location = new System.Drawing.Point(6, 19);
            this._printStyleListView.MultiSelect = false;
            this._printStyleListView.Name = "_printStyleListView";
            this._printStyleListView.Size = new System.Drawing.Size(601, 75);
            this._printStyleListView.TabIndex = 0;
            this._printStyleListView.TileSize = new System.Drawing.Size(184, 30);
            this._printStyleListView.UseCompatibleStateImageBehavior = false;
            this._printStyleListView.View = System.Windows.Forms.View.Tile;
            this._printStyleListView.Resize += new System.EventHandler(this.OnResizing);
            this._printStyleListView.SelectedIndexChanged += new System.EventHandler(this._printStyleListViewSelectedIndexChanged);
            // 
            // _printStyleImageList
            // 
            this._printStyleImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_printStyleImageList.ImageStream")));
            this._printStyleImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._printStyleImageList.Images.SetKeyName(0, "list.png");
            this._printStyleImageList.Images.SetKeyName(1, "Memo.png");
            // 
            // PrintStylePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._printStyleGroupBox);
            this.Name = "PrintStylePanel";
            this.Size = new System.Drawing.Size(616, 106);
            this._printStyleGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
