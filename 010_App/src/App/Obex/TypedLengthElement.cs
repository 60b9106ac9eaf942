/*
 * Reads the Occurrence and Length attributes of one XML node as ValueRange objects and its Type
 * attribute as a string. A null node gives 0-0 ranges and an empty Type.
 */
namespace App.Obex
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Xml;

    public class TypedLengthElement : XmlElementBase
    {
        // Methods
        public TypedLengthElement(XmlNode xNodeTag)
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
