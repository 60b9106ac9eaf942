/*
 * Base for the element classes: wraps one XmlNode, possibly null, and reads attributes from it.
 * With no node, every range reads as 0-0 and every attribute as empty text, so optional fields
 * need no null checks. With a node, a named child that is missing throws XPathException.
 */
namespace ConnectionModel
{
    using App.Contacts.Sim;
    using System;
    using System.Xml;

    public abstract class XmlElementBase
    {
        // Fields
        private XmlNode xmlNode;

        // Methods
        public XmlElementBase(XmlNode xNodeTag)
        {
            this.xmlNode = xNodeTag;
        }

        // Properties
        public bool IsDefined
        {
            get
            {
                if (xmlNode == null)
                    return false;
                else
                    return true;
            }
        }
        public ValueRange GetValueRange(string att)
        {
            // The attribute text is handed to ValueRange, so it must have the form first-last.
            return new ValueRange((this.xmlNode == null) ? "0-0" : this.xmlNode.Attributes[att].Value);
        }

        public ValueRange GetSubNodeRange(string subNode, string att)
        {
            XmlNode tempNode = (this.xmlNode == null) ? null : SelectRequiredNode(this.xmlNode, subNode);
            
            // A null node short-circuits to 0-0 before any child lookup is attempted.
            return new ValueRange((tempNode == null) ? "0-0" : tempNode.Attributes[att].Value);
        }

        public String GetAttributeValue(string att)
        {
            return ((this.xmlNode == null) ? string.Empty : this.xmlNode.Attributes[att].Value);
        }
        
        /// <summary>
        /// Unlike the attribute readers, this throws XPathException when the XPath finds nothing.
        /// </summary>
        private XmlNode SelectRequiredNode(XmlNode parentNode, string xPath)
        {
            XmlNode returnValue = parentNode.SelectSingleNode(xPath);
            if (returnValue == null) {
                throw new System.Xml.XPath.XPathException("The search with XPath <" + xPath + "> return nothing!");
            } else {
                return returnValue;
            }
        }

        public override string ToString()
        {
            return ((this.xmlNode == null) ? "" : this.xmlNode.OuterXml);
        }
    }
}
