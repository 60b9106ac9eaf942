/*
 * Wraps each node of an XmlNodeList in a TypedLengthElement and keeps them as a list, in node
 * order.
 */
namespace ActiveSync
{
    using App.Obex;
    using System.Collections.Generic;
    using System.Xml;

    public class TypedLengthList : List<TypedLengthElement>
    {
        // Methods
        public TypedLengthList(XmlNodeList xNodeList)
        {
            foreach (XmlNode xml in xNodeList)
            {
                base.Add(new TypedLengthElement(xml));
            }
        }
    }
}
