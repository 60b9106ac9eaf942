namespace App.Core
{
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using ActiveSync;
    using App.Contacts.Phone;
    using App.Ndis;
    using CiscoVpn;
    using CountedFields;
    using Devices;
    using SmartConnect;

    /// <summary>
    /// One REPOSITORY element of a capabilities document (WmeCapabilities.dtd): the contact fields a
    /// phone book holds, each with its occurrence and length ranges. A field the repository does
    /// not name is kept as an element that is not defined.
    /// </summary>
    public class ContactRepository
    {
        private readonly XmlNode repository;
        private readonly List<AddressElement> addresses;
        private readonly List<TlvList> telephones;
        private readonly List<App.Obex.TypedLengthElement> eMails;
        private readonly List<TypedValueElement> instantMessaging;
        private readonly List<App.Obex2.LabelElement> urls;

        /// <summary>
        /// The lists are read once, so that the same entry is found again when it is compared with
        /// the first of its list.
        /// </summary>
        public ContactRepository(XmlNode xNodeTag)
        {
            this.repository = xNodeTag;
            this.addresses = new AddressList(xNodeTag.SelectNodes("ADR"));
            this.telephones = new TypedElementList(xNodeTag.SelectNodes("TEL"));
            this.eMails = new TypedLengthList(xNodeTag.SelectNodes("EMAIL"));
            this.instantMessaging = new TypedValueList(xNodeTag.SelectNodes("IMPP"));
            this.urls = new LabelList(xNodeTag.SelectNodes("URL"));
        }

        public LengthElement FullName
        {
            get { return new LengthElement(this.repository.SelectSingleNode("FN")); }
        }

        public PersonNameElement CompositeName
        {
            get { return new PersonNameElement(this.repository.SelectSingleNode("N")); }
        }

        public PhotoElement Photo
        {
            get { return new PhotoElement(this.repository.SelectSingleNode("PHOTO")); }
        }

        public CountedElement Birthday
        {
            get { return new CountedElement(this.repository.SelectSingleNode("BDAY")); }
        }

        public LengthElement Title
        {
            get { return new LengthElement(this.repository.SelectSingleNode("TITLE")); }
        }

        public OrganizationElement Organization
        {
            get { return new OrganizationElement(this.repository.SelectSingleNode("ORG")); }
        }

        public CountedElement Group
        {
            get { return new CountedElement(this.repository.SelectSingleNode("CATEGORIES")); }
        }

        public List<AddressElement> AddressArray
        {
            get { return this.addresses; }
        }

        public List<TlvList> TelNumberArray
        {
            get { return this.telephones; }
        }

        public List<App.Obex.TypedLengthElement> EMailArray
        {
            get { return this.eMails; }
        }

        public List<TypedValueElement> InstantMessagingArray
        {
            get { return this.instantMessaging; }
        }

        public List<App.Obex2.LabelElement> UrlArray
        {
            get { return this.urls; }
        }

        public LengthElement Note
        {
            get { return new LengthElement(this.repository.SelectSingleNode("NOTE")); }
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            foreach (XmlNode field in this.repository.ChildNodes)
            {
                s.Append(field.OuterXml);
            }
            return s.ToString();
        }
    }
}
