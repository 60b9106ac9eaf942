/*
 * Reads a label's constraints from one XML node: Occurrence and Length as ValueRange objects and
 * Type as plain text. A null node yields 0-0 ranges and an empty Type.
 */
namespace App.Obex2
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Xml;

    public class LabelElement : XmlElementBase
    {
        // Methods
        public LabelElement(XmlNode xNodeTag)
            : base(xNodeTag)
        {
        }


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
