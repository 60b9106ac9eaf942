namespace App.Core {
    
    
    /// <summary>
    ///     Base class containing all data common to the different profile classes.
    /// </summary>
    public abstract class ControlBase {
        
        /// <summary>Unique Id of the profile</summary>
        protected int profileId;
        
        /// <summary>Label of the profile.</summary>
        protected string label;
        
        /// <summary>A parameter used to order the profiles</summary>
        protected int priority;
        
        /// <summary>
        ///         Accessor for the profile identifier
        ///     </summary>
        public int ProfileId {
            get {
                return this.profileId;
            }
        }
        
        /// <summary>
        ///         Accessor for the label
        ///     </summary>
        public string Label {
            get {
                return this.label;
            }
        }
        
        /// <summary>
        ///         Accessor for the priority
        ///     </summary>
        public int Priority {
            get {
                return this.priority;
            }
            set {
                this.priority = value;
            }
        }
        
        /// <summary>Default constructor</summary>
        protected ControlBase() {
        }
    }
}
