using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Connections;
using Quasato.Connection;

namespace ConnectionParameters
{
    public partial class ProfileManagerBase
    {
        /// <summary>
        /// The list of the page's profiles: column 0 the state, column 1 the name (the text that
        /// MakeUniqueName compares), each row's Tag a PhonebookSettings.
        /// </summary>
        protected ListView listviewProfiles;

        public ProfileManagerBase()
        {
            this.addedProfileMap = new Dictionary<string, ProfilesToUpdate>();
            this.removedProfileMap = new Dictionary<string, ProfilesToUpdate>();
            InitializeComponent();
        }

        /// <summary>
        /// The engine's connection manager, which keeps the profiles.
        /// </summary>
        protected static IConnectionManager Manager
        {
            get
            {
                return ConnectionManagerHolder.GetConnectionManager(true);
            }
        }

        /// <summary>
        /// Shows iProfiles in the list, the default one marked.
        /// </summary>
        protected void FillProfiles(IEnumerable<ConnectionProfile> iProfiles)
        {
            ConnectionProfile defaultProfile = Manager != null ? Manager.DefaultConnectionProfile : null;
            this.listviewProfiles.BeginUpdate();
            this.listviewProfiles.Items.Clear();
            foreach (ConnectionProfile profile in iProfiles)
            {
                PhonebookSettings settings = new PhonebookSettings();
                settings.Phonebook = profile.Name;
                settings.State = ProfileState.Editable;
                settings.Default = defaultProfile != null && defaultProfile.Name == profile.Name;
                ListViewItem item = new ListViewItem(settings.Default ? "*" : "");
                item.SubItems.Add(profile.Name);
                item.Tag = settings;
                this.listviewProfiles.Items.Add(item);
            }
            this.listviewProfiles.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listviewProfiles = new ListView();
            this.stateImages = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // listviewProfiles
            // 
            this.listviewProfiles.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.listviewProfiles.Columns.Add("", 24);
            this.listviewProfiles.Columns.Add("_LB_CONNECTION_NAME", 380);
            this.listviewProfiles.FullRowSelect = true;
            this.listviewProfiles.HideSelection = false;
            this.listviewProfiles.Location = new Point(0, 72);
            this.listviewProfiles.MultiSelect = false;
            this.listviewProfiles.Name = "listviewProfiles";
            this.listviewProfiles.Size = new Size(432, 185);
            this.listviewProfiles.SmallImageList = this.stateImages;
            this.listviewProfiles.TabIndex = 27;
            this.listviewProfiles.View = View.Details;
            // 
            // stateImages
            // 
            this.stateImages.ColorDepth = ColorDepth.Depth32Bit;
            this.stateImages.ImageSize = new Size(16, 16);
            // 
            // ProfileManagerBase
            // 
            this.Controls.Add(this.listviewProfiles);
            this.Name = "ProfileManagerBase";
            this.Size = new Size(436, 290);
            this.ResumeLayout(false);
        }
    }
}
