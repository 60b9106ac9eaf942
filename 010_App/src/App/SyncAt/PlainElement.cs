/*
 * Exposes the Occurrence and Length attributes of one XML node as ValueRange objects, with 0-0 for
 * both when the node is null.
 */
namespace App.SyncAt
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class PlainElement : XmlElementBase
    {
        // Methods
        public PlainElement(XmlNode xNodeTag)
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
        public ValueRange Length
        {
            get
            {
                return GetValueRange("Length");
            }
        }
    }
}
