/*
 * Reads three constraints from one XML node: Occurrence and Length as ValueRange objects and Type
 * as a string. With a null node both ranges come back as 0-0 and Type comes back empty.
 */
namespace App.Contacts.Phone
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Xml;

    public class TypedValueElement : XmlElementBase
    {
        // Methods
        public TypedValueElement(XmlNode xNodeTag) : base(xNodeTag)
        {        }

        // Properties
        public ValueRange Occurrence
        {
            get
            {
                return GetValueRange("Occurrence");
            }
        }
        public string Type
        {
            get
            {
                return GetAttributeValue("Type");
            }
        }
        public ValueRange Length
        {
            get
            {
                return GetValueRange("Length");
            }
        }
    }
}
