/*
 * Turns an XmlNodeList into a list of LabelElement objects, one per node, kept in node order.
 */
namespace CiscoVpn
{
    using System.Collections.Generic;
    using System.Xml;

    public class LabelList : List<App.Obex2.LabelElement>
    {
        // Methods
        public LabelList(XmlNodeList xNodeList)
        {
            foreach (XmlNode xml in xNodeList)
            {
                base.Add(new App.Obex2.LabelElement(xml));
            }
        }
    }
}
