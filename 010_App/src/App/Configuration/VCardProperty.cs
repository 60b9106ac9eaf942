namespace App.Configuration
{
    /// <summary>
    /// A parameter of a vCard line, such as TYPE=HOME or CHARSET=UTF-8; a bare parameter (HOME)
    /// has a null Value.
    /// </summary>
    public class VCardProperty
    {
        protected string name;

        protected string value;

        protected bool isList;

        /// <summary>
        /// A bare parameter, such as HOME in TEL;HOME:...
        /// </summary>
        public VCardProperty(string iName)
            : this(iName, null)
        {
        }

        public VCardProperty(string iName, string iValue)
        {
            name = iName;
            value = iValue;
        }

        /// <summary>
        /// iIsList tells that the value is a comma-separated list of types.
        /// </summary>
        public VCardProperty(string iName, string iValue, bool iIsList)
            : this(iName, iValue)
        {
            isList = iIsList;
        }

        public string Name
        {
            get { return name; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool IsList
        {
            get { return isList; }
        }
    }
}
