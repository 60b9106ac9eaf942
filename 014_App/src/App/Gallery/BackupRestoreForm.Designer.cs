namespace App.Gallery
{
    partial class BackupRestoreForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button selectAllButton;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Button toggleSelectionButton;
        private System.Windows.Forms.Button selectNoneButton;
        private System.Windows.Forms.Button selectOnlyButton;
        private System.Windows.Forms.Label backupFileLabel;
        private System.Windows.Forms.TextBox fileNameTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.ImageList categoryImages;
        private global::ConnectionParameters.EasyLine topLine;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private System.Windows.Forms.ColumnHeader categoryColumn;
        private global::ConnectionParameters.EasyLine bottomLine;
    }
}
