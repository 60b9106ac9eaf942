/*
 * ProfileDescriptor is a plain holder for one profile or pool entry, with its label, identifier,
 * pool id, priority, order, flags, state and connection request. ProfileManagerBase is a base user
 * control for editing profiles. It keeps the connected device, a dirty flag, and two dictionaries
 * of profiles to add and remove, keyed by strings that its loops name device. AddPoolToProfile and
 * RemovePoolFromProfile edit the pool lists of entries in addedProfileMap that match a profile by
 * ConnectionProfileId. MakeUniqueName derives a name that does not clash with the names shown in
 * listviewProfiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calls;
using App.Dialogs;
using Quasato.Connection;

using Drivers;
namespace ConnectionParameters
{
    /// <summary>
    /// Identifier is stored in m_Name. RemovePoolFromProfile compares it with a pool's Label.
    /// </summary>
    public class ProfileDescriptor
    {
        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public string Identifier
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int PoolId
        {
            get { return m_PoolId; }
            set { m_PoolId = value; }
        }

        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        public bool Default
        {
            get { return m_Default; }
            set { m_Default = value; }
        }

        public ProfileManagerBase.ProfileState State
        {
            get
            {
                return m_State;
            }
            set
            {
                m_State = value;
            }
        }

        /// <summary>
        /// Holds the ConnectionRequest linked to this entry.
        /// </summary>
        public ConnectionRequest MenuItemTag
        {
            get { return m_MenuItemTag; }
            set { m_MenuItemTag = value; }
        }

        private string m_Label;
        private string m_Name;
        private int m_PoolId;
        private int m_Priority;
        private int m_Order;
        private bool m_ReadOnly;
        private bool m_Default;
        
        private ProfileManagerBase.ProfileState m_State;
        private ConnectionRequest m_MenuItemTag;
    }
    
    /// <summary>
    /// User control used to edit the Profiles
    /// </summary>
    public partial class ProfileManagerBase : UserControl
    {
        /// <summary>
        /// Enum number of possibility of a Pool
        /// </summary>
        public enum ProfileState 
        {
            /// <summary>
            /// Unknown is the state that PhonebookSettings.ResetDefaults assigns.
            /// </summary>
            ReadOnly,
            Editable,
            ReadOnlyButRemovable,
            Unknown
        };

      
        #region Properties & fields-


        ///<summary>
        ///List of Sorting dot for the lisview
        ///</summary>
        public ImageList ImageListSort
        {
            get
            {
                return this.sortImages;
            }
            set
            {
                this.sortImages = value;
            }
        }

        /// <summary>
        /// Color of the gradient of the titles
        /// </summary>
        public Color DarkBackGroundColor
        {
            get
            {
                return darkBackground;
            }
            set
            {
                this.darkBackground = value;
            }
        }

        /// <summary>
        /// Gets if the Connection Profiles changed
        /// </summary>
        [ReadOnlyAttribute(true)]
        public bool ProfilesChanged
        {
            get
            {
                return this.profilesDirty;
            }
        }

        /// <summary>
        /// Marked read-only for designers and property grids. The getter only returns the field.
        /// </summary>
        [ReadOnlyAttribute(true)]
        public IDevice Device
        {
            get
            {
                return this.connectedDevice;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers affect this
        /// control's state.
        /// </summary>
        [ReadOnlyAttribute(true)]
        public IDictionary<string, ProfilesToUpdate> AddedProfiles
        {
            get
            {
                return this.addedProfileMap;
            }
        }

        [ReadOnlyAttribute(true)]
        public IDictionary<string, ProfilesToUpdate> RemovedProfiles
        {
            get
            {
                return this.removedProfileMap;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Device exposed through the read-only Device property.
        /// </summary>
        protected IDevice connectedDevice;

        protected Color darkBackground;

        /// <summary>
        /// Convenient field, keeps track of local changes.
        /// </summary>
        protected bool profilesDirty = false;

        protected ImageList sortImages;

        private ImageList stateImages;
        private IContainer components;

        protected Label headerLabel;
        protected PictureBox logoPicture;
        protected bool loadCompleted;

        /// <summary>
        /// Keys are strings, and each value carries a Profile and a Pools list that the pool
        /// methods read and create.
        /// </summary>
        protected IDictionary<string, ProfilesToUpdate> addedProfileMap;
        protected IDictionary<string, ProfilesToUpdate> removedProfileMap;
        /// <summary>
        /// Holder for a phonebook name, its state and its secured and default flags.
        /// </summary>
        protected sealed class PhonebookSettings
        {
            private string m_Phonebook = null;

            public string Phonebook
            {
                get
                {
                    return m_Phonebook;
                }
                set
                {
                    m_Phonebook = value;
                }
            }
            public ProfileState State
            {
                get
                {
                    return m_State;
                }
                set
                {
                    m_State = value;
                }
            }
            public bool Secured
            {
                get
                {
                    return m_Secured;
                }
                set
                {
                    m_Secured = value;
                }
            }
            public bool Default
            {
                get
                {
                    return m_Default;
                }
                set
                {
                    m_Default = value;
                }
            }

            public PhonebookSettings()
            {
                ResetDefaults();
            }

            /// <summary>
            /// Restores the phonebook, state and default flag. The Secured flag is left as it was.
            /// </summary>
            public void ResetDefaults()
            {
                m_Phonebook = null;
                m_State = ProfileState.Unknown;
                m_Default = false;
            }

            private ProfileState m_State;
            private bool m_Secured;
            private bool m_Default;
        }
        /// <summary>
        /// Starts as an empty string.
        /// </summary>
        protected string activeProfileName = "";
        #endregion

        /// <summary>
        /// Adds nothing beyond the base OnLoad.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Empty hook that derived panels can override to react to a new sort column index.
        /// </summary>
        protected virtual void OnSortIndexChanged(int indexSel)
        {
        }

        /// <summary>
        /// Visits every entry whose profile id matches and creates its Pools list if it is null.
        /// The pool is added unless a pool with the same Label is already there, and adding stops
        /// the search. When the label already exists, the loop goes on to later entries with the
        /// same profile id.
        /// </summary>
        public virtual void AddPoolToProfile(ConnectionProfile profile, ActiveSync.ControlFile pool)
        {
            foreach (string device in this.addedProfileMap.Keys)
            {
                if (this.addedProfileMap[device].Profile.ConnectionProfileId == profile.ConnectionProfileId)
                {
                    if (this.addedProfileMap[device].Pools == null)
                    {
                        this.addedProfileMap[device].Pools = new System.Collections.Generic.List<ActiveSync.ControlFile>();
                    }
                    bool bPoolAlreadyExist = false;
                    foreach (ActiveSync.ControlFile existPool in this.addedProfileMap[device].Pools)
                    {
                        if (existPool.Label == pool.Label)
                        {
                            bPoolAlreadyExist = true;
                            break;
                        }
                    }
                    if (!bPoolAlreadyExist)
                    {
                        this.addedProfileMap[device].Pools.Add(pool);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Only entries with a matching profile id and a non-null Pools list are examined. In each
        /// one, the first pool whose Label equals the descriptor's Identifier is removed.
        /// </summary>
        public virtual void RemovePoolFromProfile(ConnectionProfile profile, ProfileDescriptor pool)
        {
            foreach (string device in this.addedProfileMap.Keys)
            {
                if (this.addedProfileMap[device].Profile.ConnectionProfileId == profile.ConnectionProfileId)
                {
                    if (this.addedProfileMap[device].Pools != null)
                    {
                        foreach (ActiveSync.ControlFile existPool in this.addedProfileMap[device].Pools)
                        {
                            if (existPool.Label == pool.Identifier)
                            {
                                this.addedProfileMap[device].Pools.Remove(existPool);
                                // Leaves the inner loop right after Remove, because the collection
                                // being enumerated has just changed. The outer loop still checks
                                // the remaining entries.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares only against the second column of items whose Tag is not null. If the name is
        /// not taken, or the list is empty, it is returned unchanged. Otherwise numbered suffixes
        /// are tried from 2 upward, and the whole list is rescanned after each clash. Example: with
        /// "Work" and "Work (2)" present, the name "Work" becomes "Work (3)".
        /// </summary>
        public virtual string MakeUniqueName(string name)
        {
            int profileToCheck = 2;
            string newName = "";
            bool exist = false;

            if (this.listviewProfiles.Items.Count > 0)
            {
                foreach (ListViewItem item in this.listviewProfiles.Items)
                {
                    if ((item.Tag != null) && (name == item.SubItems[1].Text))
                    {
                        exist = true;
                        break;
                    }
                }
                if (exist)
                {
                    bool conflict = true;
                    while (conflict)
                    {
                        conflict = false;
                        foreach (ListViewItem item in this.listviewProfiles.Items)
                        {
                            // The candidate depends only on the counter, so it is the same for
                            // every item in one pass.
                            newName = string.Format("{0} ({1})", name, profileToCheck);  // Add the number of the new profile to the name 
                            if ((item.Tag != null) && (newName == item.SubItems[1].Text))
                            {
                                // Check If the name already exists
                                profileToCheck++;
                                conflict = true;
                                break;
                            }
                        }
                    }
                    // At this point there are no name conflicts
                }
            }

            // Rebuilds the final name from the counter the loop settled on.
            if (exist)
            {
                newName = string.Format("{0} ({1})", name, profileToCheck);  // Add the number of the new profile to the name 
            }
            else
            {
                newName = name; // Keep the original name
            }

            return newName;
        }
    }
}
