/*
 * Exposes two integer ranges read from attributes of one XML node, Occurrence and Range, each
 * parsed by the base class into a ValueRange.
 */
namespace App.Contacts.Phone
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Xml;

    public class DateRangeElement : XmlElementBase
    {
        // Methods
        public DateRangeElement(XmlNode xNodeTag) : base(xNodeTag)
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
        public ValueRange DateRange
        {
            get
            {
                // Reads the attribute named Range; with a null node the result is 0-0.
                return GetValueRange("Range");
            }
        }
    }
}
