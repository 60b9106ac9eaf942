/*
 * Holds several small gallery types. FolderTreeNode2 is a tree node that can search its subtree
 * for a folder by name. FileSelection carries file names, a repository and a tree view flag, all
 * fixed at construction. ColumnSettings keeps up to 20 column widths. ProgressForm is a
 * cancellable progress dialog that spreads several steps over one bar, giving each step 1000
 * units. Its Cancel button disables itself and invokes the caller's CancelCallback.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using App.Logging;

using W=JaldeVel;

namespace App.Gallery
{
	#region class Tree

	internal partial class FolderTreeNode2 : TreeNode
	{
        protected Font nodeFont;

        private static string Translate(string iId) { return Localizer2.Localizer.Translate(iId); }

        public FolderTreeNode2 FindNode(string iName)
        {
            // The search is depth first and checks children before this node, so a matching
            // descendant wins over this node. Every child must be a FolderTreeNode2, or the
            // foreach cast throws.
            foreach (FolderTreeNode2 node in Nodes)
            {
                FolderTreeNode2 fit2 = node.FindNode(iName);
                if (fit2 != null) return fit2;
            }
            if (iName == this._Folder.Name)
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// The signature matches ProgressForm.UpdateProgress, so that method can serve as a target.
        /// </summary>
        public delegate void ProgressCallback(string iName, int iPos, int iMax);


    }


    public class FileSelection
    {
        private string[] _aFilenames;
        private global::App.CallHistory.Repository _folder;
        private bool _bTreeView;

        public FileSelection(string[] iFiles, global::App.CallHistory.Repository iFolder, bool iTreeView)
        {
            // The array reference is kept as passed, so later changes the caller makes to it show
            // through Files.
            _aFilenames = iFiles;
            _folder = iFolder;
            _bTreeView = iTreeView;
        }

        public global::App.CallHistory.Repository Folder
        {
            get { return _folder; }
        }

        public string[] Files
        {
            get { return _aFilenames; }
        }

        public bool TreeView
        {
            get { return _bTreeView; }
        }
    }

    public class ColumnSettings
    {
        private int _size;
        private readonly int _colmax = 20;
        private int _column;
        private int _order;

        /// <summary>
        /// Each of the 20 slots starts at -1, meaning no width has been set.
        /// </summary>
        private int[] _columnsize;

        public ColumnSettings(int column, int order)
        {
            _column = column;
            _order = order;
            _size = _colmax;
            _columnsize = new int[_colmax];
            for (int i = 0; i < _colmax; ++i)
            {
                _columnsize[i] = -1;
            }
        }

        /// <summary>
        /// Starts at 20, but setting it changes neither the array size nor the bounds used by the
        /// width methods.
        /// </summary>
        public int ColumnNumber { get { return _size; } set { _size = value; } }
        public int Column { get { return _column; } set { _column = value; } }
        public int Order { get { return _order; } set { _order = value; } }

        public void SetColumnWidth(int column, int width)
        {
            // Indexes outside 0..19 are ignored silently, and GetColumnWidth returns -1 for them.
            if (column >= 0 && column < _colmax)
            {
                _columnsize[column] = width;
            }
        }

        public int GetColumnWidth(int column)
        {
            if (column >= 0 && column < _colmax)
            {
                return _columnsize[column];
            }
            return -1;
        }

    }


    #endregion

    #region class Progress
    internal class ProgressForm : Form
    {
        private bool _stop = false;
        private Button cancel;
        private System.Windows.Forms.ProgressBar cur_bar;
        private Label cur_label;
        private System.ComponentModel.Container components = null;

        protected CancelCallback callbacks;

        protected int currentStep;
        protected int maxStep;
        protected int stepProgress;

        public ProgressForm(CancelCallback iDelagates)
        {
            // A single step means a 1000-unit bar until MaxProgressStep is set.
            maxStep = 1;
            callbacks = iDelagates;
            // Preset to Cancel, so closing without setting another result reports Cancel.
            DialogResult = DialogResult.Cancel;

            InitializeComponent();

            ToolStripProfessionalRenderer hh;
            hh = new ToolStripProfessionalRenderer(Localizer2.CurSkin.ColorTable);

            // The theme and localization run after InitializeComponent because they act on
            // controls that must already exist.
            Localizer2.CurSkin.ApplyTheme(this, App.Core.NetworkInfo.UsesVisualStyles());
            App.Localization.ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>

        private void InitializeComponent()
        {
            this.cancel = new System.Windows.Forms.Button();
            this.cur_bar = new System.Windows.Forms.ProgressBar();
            this.cur_label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(282, 59);
            this.cancel.Name = "f_Cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "_LB_CANCEL";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // cur_bar
            // 
            this.cur_bar.Location = new System.Drawing.Point(13, 30);
            this.cur_bar.Name = "f_Progress";
            this.cur_bar.Size = new System.Drawing.Size(344, 16);
            this.cur_bar.TabIndex = 4;
            // 
            // cur_label
            // 
            this.cur_label.AutoSize = true;
            this.cur_label.BackColor = System.Drawing.Color.Transparent;
            this.cur_label.Location = new System.Drawing.Point(12, 8);
            this.cur_label.MinimumSize = new System.Drawing.Size(232, 16);
            this.cur_label.Name = "f_Label";
            this.cur_label.Size = new System.Drawing.Size(232, 16);
            this.cur_label.TabIndex = 5;
            this.cur_label.Text = "...";
            // 
            // Progress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(366, 90);
            this.ControlBox = false;
            this.Controls.Add(this.cur_label);
            this.Controls.Add(this.cur_bar);
            this.Controls.Add(this.cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "_LB_APP";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Progress_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void cancel_Click(object sender, EventArgs e)
        {
            // The button is disabled before the callback runs, so a second click cannot invoke it
            // again. A null callback throws here.
            cancel.Enabled = false;
            callbacks.Invoke();
        }

        public void UpdateProgress(string iName, int iVal, int iMax)
        {
            // After closing has started, updates are dropped instead of touching controls that may
            // be going away.
            if (_stop) return;

            cur_label.Text = iName;

            // -1 means the total is unknown: each call with a value below 990 advances 10 units,
            // up to the step's 1000, so three calls give 10, 20, 30.
            if (iMax == -1)
            {
                // A value of 990 or more is drawn as passed, for example 1000 to fill the step.
                if (iVal < 990) iVal = stepProgress = Math.Min(stepProgress + 10, 1000);
            }
            else
            {
                // A known maximum clamps the value and scales it to 0..1000. With iVal 3 and iMax
                // 4 this gives 750. An iMax of 0 leaves the value unscaled.
                if (iVal > iMax) iVal = iMax;

                if (iMax > 0) iVal = iVal * 1000 / iMax;

                // The counter is reset so the next run with an unknown total starts again from 10.
                stepProgress = 0;
            }

            // Each step adds 1000 units. With currentStep 1, maxStep 3 and a scaled 750, Maximum
            // is 3000 and Value is 1750. currentStep must stay below maxStep, or Value exceeds
            // Maximum and the setter throws.
            cur_bar.Maximum = 1000 * maxStep;
            cur_bar.Value = (currentStep) * 1000 + iVal;
       
        }

        public int MaxProgressStep { get { return maxStep; } set { maxStep = value; } }

        public int ProgressStep { get { return currentStep; } set { currentStep = value; } }

        private void Progress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set on Closing so any UpdateProgress call made afterwards returns at once.
            _stop = true;
        }

        public delegate void CancelCallback();
    }

    #endregion
}
