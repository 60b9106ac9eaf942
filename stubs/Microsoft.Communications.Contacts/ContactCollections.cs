// Stands in for Microsoft.Communications.Contacts, the managed library over Windows Contacts
// (the user's Contacts folder of .contact files), which only Windows provides and no package
// registry serves. Only the members that 012_VistaContacts calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Communications.Contacts
{
    /// <summary>
    /// The nodes of one collection of a contact, read and written as values. A lookup by labels
    /// gives the first node that has them all, or an empty value when none has.
    /// </summary>
    public abstract class ContactPropertyCollection<T>
    {
        protected readonly Contact contact;
        private readonly string collectionName;

        internal ContactPropertyCollection(Contact contact, string collectionName)
        {
            this.contact = contact;
            this.collectionName = collectionName;
        }

        public int Count
        {
            get { return contact.GetNodes(collectionName).Count; }
        }

        public T this[int index]
        {
            get { return Read(contact.GetNodes(collectionName)[index]); }
        }

        /// <summary>
        /// The value with these labels. Setting it rewrites that node, else the first node that
        /// has no label yet, else a new node, and gives it the labels.
        /// </summary>
        public T this[params string[] labels]
        {
            get { return Read(contact.FindNode(collectionName, labels)); }
            set
            {
                string node = contact.FindNode(collectionName, labels);
                if (node == null)
                {
                    foreach (string candidate in contact.GetNodes(collectionName))
                    {
                        if (contact.GetLabelCollection(candidate).Count == 0)
                        {
                            node = candidate;
                            break;
                        }
                    }
                }
                if (node == null)
                {
                    node = contact.AddNode(collectionName, true);
                }
                Write(node, value);
                AddLabels(node, labels);
            }
        }

        /// <summary>
        /// Adds the value in a new node with these labels (the value's own ones when none are given).
        /// </summary>
        public void Add(T item, params string[] labels)
        {
            string node = contact.AddNode(collectionName, true);
            Write(node, item);
            AddLabels(node, labels.Length > 0 ? labels : OwnLabels(item));
        }

        /// <summary>
        /// The value of a node; the empty value when node is null.
        /// </summary>
        internal abstract T Read(string node);

        internal abstract void Write(string node, T item);

        internal virtual string[] OwnLabels(T item)
        {
            return new string[0];
        }

        protected string Get(string node, string property)
        {
            return node == null ? null : contact.GetStringProperty(node + "/" + property);
        }

        protected string GetText(string node, string property)
        {
            return Get(node, property) ?? "";
        }

        protected void Set(string node, string property, string value)
        {
            contact.SetStringProperty(node + "/" + property, value);
        }

        private void AddLabels(string node, string[] labels)
        {
            ICollection<string> nodeLabels = contact.GetLabelCollection(node);
            foreach (string label in labels)
            {
                if (!nodeLabels.Contains(label))
                {
                    nodeLabels.Add(label);
                }
            }
        }
    }

    public class NameCollection : ContactPropertyCollection<Name>
    {
        internal NameCollection(Contact contact) : base(contact, PropertyNames.NameCollection)
        {
        }

        /// <summary>
        /// The contact's name. Setting it replaces every name.
        /// </summary>
        public Name Default
        {
            get { return Count > 0 ? this[0] : Read(null); }
            set
            {
                contact.RemoveProperty(PropertyNames.NameCollection);
                Add(value);
            }
        }

        internal override Name Read(string node)
        {
            return new Name(GetText(node, "FormattedName"), GetText(node, "Phonetic"), GetText(node, "Prefix"),
                GetText(node, "PersonalTitle"), GetText(node, "GivenName"), GetText(node, "MiddleName"),
                GetText(node, "FamilyName"), GetText(node, "Generation"), GetText(node, "Suffix"), GetText(node, "NickName"));
        }

        internal override void Write(string node, Name item)
        {
            Set(node, "FormattedName", item.FormattedName);
            Set(node, "Phonetic", item.Phonetic);
            Set(node, "Prefix", item.Prefix);
            Set(node, "PersonalTitle", item.PersonalTitle);
            Set(node, "GivenName", item.GivenName);
            Set(node, "MiddleName", item.MiddleName);
            Set(node, "FamilyName", item.FamilyName);
            Set(node, "Generation", item.Generation);
            Set(node, "Suffix", item.Suffix);
            Set(node, "NickName", item.NickName);
        }
    }

    public class PersonCollection : ContactPropertyCollection<Person>
    {
        internal PersonCollection(Contact contact) : base(contact, PropertyNames.PersonCollection)
        {
        }

        internal override Person Read(string node)
        {
            return new Person(GetText(node, "FormattedName"));
        }

        internal override void Write(string node, Person item)
        {
            Set(node, "FormattedName", item.Name);
        }

        internal override string[] OwnLabels(Person item)
        {
            return item.Labels;
        }
    }

    public class PositionCollection : ContactPropertyCollection<Position>
    {
        internal PositionCollection(Contact contact) : base(contact, PropertyNames.PositionCollection)
        {
        }

        internal override Position Read(string node)
        {
            return new Position(GetText(node, "Organization"), GetText(node, "Profession"), GetText(node, "Company"),
                GetText(node, "Department"), GetText(node, "Office"), GetText(node, "JobTitle"), GetText(node, "Role"));
        }

        internal override void Write(string node, Position item)
        {
            Set(node, "Organization", item.Organization);
            Set(node, "Profession", item.Profession);
            Set(node, "Company", item.Company);
            Set(node, "Department", item.Department);
            Set(node, "Office", item.Office);
            Set(node, "JobTitle", item.JobTitle);
            Set(node, "Role", item.Role);
        }
    }

    /// <summary>
    /// Dates, kept in UTC; a missing date reads as null.
    /// </summary>
    public class DateCollection : ContactPropertyCollection<DateTime?>
    {
        internal DateCollection(Contact contact) : base(contact, PropertyNames.DateCollection)
        {
        }

        internal override DateTime? Read(string node)
        {
            string value = Get(node, "Value");
            if (value == null)
            {
                return null;
            }
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        internal override void Write(string node, DateTime? item)
        {
            Set(node, "Value", item.HasValue ? item.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ", CultureInfo.InvariantCulture) : null);
        }
    }

    public class PhysicalAddressCollection : ContactPropertyCollection<PhysicalAddress>
    {
        internal PhysicalAddressCollection(Contact contact) : base(contact, PropertyNames.PhysicalAddressCollection)
        {
        }

        internal override PhysicalAddress Read(string node)
        {
            return new PhysicalAddress(GetText(node, "POBox"), GetText(node, "Street"), GetText(node, "City"), GetText(node, "State"),
                GetText(node, "ZipCode"), GetText(node, "Country"), GetText(node, "ExtendedAddress"), GetText(node, "AddressLabel"));
        }

        internal override void Write(string node, PhysicalAddress item)
        {
            Set(node, "POBox", item.POBox);
            Set(node, "Street", item.Street);
            Set(node, "City", item.City);
            Set(node, "State", item.State);
            Set(node, "ZipCode", item.ZipCode);
            Set(node, "Country", item.Country);
            Set(node, "ExtendedAddress", item.ExtendedAddress);
            Set(node, "AddressLabel", item.AddressLabel);
        }
    }

    public class PhoneNumberCollection : ContactPropertyCollection<PhoneNumber>
    {
        internal PhoneNumberCollection(Contact contact) : base(contact, PropertyNames.PhoneNumberCollection)
        {
        }

        internal override PhoneNumber Read(string node)
        {
            return new PhoneNumber(GetText(node, "Number"));
        }

        internal override void Write(string node, PhoneNumber item)
        {
            Set(node, "Number", item.Number);
        }
    }

    /// <summary>
    /// Web addresses; a missing one reads as null.
    /// </summary>
    public class UrlCollection : ContactPropertyCollection<Uri>
    {
        internal UrlCollection(Contact contact) : base(contact, PropertyNames.UrlCollection)
        {
        }

        internal override Uri Read(string node)
        {
            string value = Get(node, "Value");
            return value == null ? null : new Uri(value);
        }

        internal override void Write(string node, Uri item)
        {
            Set(node, "Value", item == null ? null : item.AbsoluteUri);
        }
    }

    public class EmailAddressCollection : ContactPropertyCollection<EmailAddress>
    {
        internal EmailAddressCollection(Contact contact) : base(contact, PropertyNames.EmailAddressCollection)
        {
        }

        internal override EmailAddress Read(string node)
        {
            return new EmailAddress(GetText(node, "Address"));
        }

        internal override void Write(string node, EmailAddress item)
        {
            Set(node, "Address", item.Address);
        }
    }

    /// <summary>
    /// Photos: a node holds the picture itself (its binary Value) or a link to a picture file (Url).
    /// </summary>
    public class PhotoCollection : ContactPropertyCollection<Photo>
    {
        internal PhotoCollection(Contact contact) : base(contact, PropertyNames.PhotoCollection)
        {
        }

        internal override Photo Read(string node)
        {
            string url = Get(node, "Url");
            return new Photo(url == null ? null : new Uri(url));
        }

        internal override void Write(string node, Photo item)
        {
            Set(node, "Url", item.Url == null ? null : item.Url.AbsoluteUri);
        }
    }
}
