/*
 * Builds a list holding one TypedValueElement per XmlNode of the given node list, in the list's
 * order.
 */
namespace App.Ndis
{
    using System.Collections.Generic;
    using System.Xml;
    public class TypedValueList : List<App.Contacts.Phone.TypedValueElement>
    {
        // Methods
        public TypedValueList(XmlNodeList xNodeList)
        {
            foreach (XmlNode xml in xNodeList)
            {
                base.Add(new App.Contacts.Phone.TypedValueElement(xml));
            }
        }
    }
}
