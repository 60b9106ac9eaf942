using System;
using System.Xml.Serialization;
using System.Xml;

namespace JaldeVel
{
    /// <summary>
    /// Class that contains all information of a Sync relation
    /// </summary>
    [Serializable()]
    [XmlRoot("SmartSyncFolder")]
    public class SmartSyncFolder
    {
        /// <summary>
        /// Backing fields for the XmlSerializer attributes; nothing is checked or normalised on
        /// assignment.
        /// </summary>
        private String _type;
        private String _code;
        private String _folder;
        private String _id;
        private bool _enabled;

        /// <summary>
        /// Arguments are stored as given, so null is accepted here. The parameterless constructor
        /// uses empty strings instead.
        /// </summary>
        public SmartSyncFolder(string type, string code, string folder, string id, bool enabled)
        {
            _type = type;
            _code = code;
            _folder = folder;
            _enabled = enabled;
            _id = id;
        }

        /// <summary>
        /// XmlSerializer needs this constructor. It sets only the attributes present in the XML, so
        /// a missing attribute leaves an empty string rather than null.
        /// </summary>
        public SmartSyncFolder()
        {
            _type = "";
            _code = "";
            _folder = "";
            _id = "";
            _enabled = false;
        }
        /// <summary>
        /// iPhone unique Id for this sync
        /// </summary>
        [XmlAttribute("Id")]
        public String Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        /// <summary>
        /// Resource type
        /// </summary>
        [XmlAttribute("Type")]
        public String Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// Code identifyign the resource type
        /// </summary>
        [XmlAttribute("Code")]
        public String Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }
        /// <summary>
        /// Path to the locally located folder
        /// </summary>
        [XmlAttribute("Folder")]
        public String Folder
        {
            get
            {
                return _folder;
            }
            set
            {
                _folder = value;
            }
        }
        /// <summary>
        /// Indicated of this relation is enabled
        /// </summary>
        [XmlAttribute("Enabled")]
        public bool Enabled
        {
            // XmlSerializer writes and reads this as "true" or "false".
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }
    }
}
