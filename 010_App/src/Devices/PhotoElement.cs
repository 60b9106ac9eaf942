/*
 * Reads photo limits from one XML node: Occurrence, Size, PixelHeight and PixelWidth as ValueRange
 * objects and Access as a string. A null node gives 0-0 ranges and an empty Access.
 */
namespace Devices
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class PhotoElement : XmlElementBase
    {
        // Methods
        public PhotoElement(XmlNode xNodeTag) : base(xNodeTag)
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
        public ValueRange Size
        {
            get
            {
                return GetValueRange("Size");
            }
        }
        public ValueRange PixelHeight
        {
            get
            {
                return GetValueRange("PixelHeight");
            }
        }
        public ValueRange PixelWidth
        {
            get
            {
                return GetValueRange("PixelWidth");
            }
        }
        public string Access
        {
            get
            {
                return GetAttributeValue("Access");
            }
        }
    }
}
