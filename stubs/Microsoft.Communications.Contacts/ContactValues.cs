// Stands in for Microsoft.Communications.Contacts, the managed library over Windows Contacts
// (the user's Contacts folder of .contact files), which only Windows provides and no package
// registry serves. Only the members that 012_VistaContacts calls are here.
using System;

namespace Microsoft.Communications.Contacts
{
    public class Name
    {
        public Name(string formattedName, string phonetic, string prefix, string personalTitle, string givenName,
            string middleName, string familyName, string generation, string suffix, string nickName)
        {
            FormattedName = formattedName;
            Phonetic = phonetic;
            Prefix = prefix;
            PersonalTitle = personalTitle;
            GivenName = givenName;
            MiddleName = middleName;
            FamilyName = familyName;
            Generation = generation;
            Suffix = suffix;
            NickName = nickName;
        }

        public string FormattedName { get; private set; }
        public string Phonetic { get; private set; }
        public string Prefix { get; private set; }
        public string PersonalTitle { get; private set; }
        public string GivenName { get; private set; }
        public string MiddleName { get; private set; }
        public string FamilyName { get; private set; }
        public string Generation { get; private set; }
        public string Suffix { get; private set; }
        public string NickName { get; private set; }
    }

    /// <summary>
    /// A related person; the labels given here are the ones it is added with by default.
    /// </summary>
    public class Person
    {
        public Person(string name, params string[] labels)
        {
            Name = name;
            Labels = labels;
        }

        public string Name { get; private set; }
        internal string[] Labels { get; private set; }
    }

    public class Position
    {
        public Position(string organization, string profession, string company, string department, string office,
            string jobTitle, string role)
        {
            Organization = organization;
            Profession = profession;
            Company = company;
            Department = department;
            Office = office;
            JobTitle = jobTitle;
            Role = role;
        }

        public string Organization { get; private set; }
        public string Profession { get; private set; }
        public string Company { get; private set; }
        public string Department { get; private set; }
        public string Office { get; private set; }
        public string JobTitle { get; private set; }
        public string Role { get; private set; }
    }

    public class PhysicalAddress
    {
        public PhysicalAddress(string poBox, string street, string city, string state, string zipCode, string country,
            string extendedAddress, string addressLabel)
        {
            POBox = poBox;
            Street = street;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
            ExtendedAddress = extendedAddress;
            AddressLabel = addressLabel;
        }

        public string POBox { get; private set; }
        public string Street { get; private set; }
        public string City { get; private set; }
        public string State { get; private set; }
        public string ZipCode { get; private set; }
        public string Country { get; private set; }
        public string ExtendedAddress { get; private set; }
        public string AddressLabel { get; private set; }
    }

    public class PhoneNumber
    {
        public PhoneNumber(string number)
        {
            Number = number;
        }

        public string Number { get; private set; }
    }

    public class EmailAddress
    {
        public EmailAddress(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }

    /// <summary>
    /// A photo given by the address of its picture file (null for a photo kept in the contact).
    /// </summary>
    public class Photo
    {
        public Photo(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; private set; }
    }

    public static class PropertyLabels
    {
        public const string Business = "Business";
        public const string Personal = "Personal";
    }

    public static class PeopleLabels
    {
        public const string Spouse = "Spouse";
        public const string Assistant = "Assistant";
        public const string Manager = "Manager";
    }

    public static class PhoneLabels
    {
        public const string Voice = "Voice";
        public const string Fax = "Fax";
        public const string Cellular = "Cellular";
        public const string Car = "Car";
    }

    public static class DateLabels
    {
        public const string Anniversary = "Anniversary";
        public const string Birthday = "Birthday";
    }

    public static class PhotoLabels
    {
        public const string UserTile = "UserTile";
    }

    /// <summary>
    /// Names of collections and properties; a "{0}" takes a node's index.
    /// </summary>
    public static class PropertyNames
    {
        public const string Value = "/Value";
        public const string Notes = "Notes";
        public const string ContactIdValueFormat = "ContactIDCollection/ContactID[{0}]/Value";
        public const string PhotoValueFormat = "PhotoCollection/Photo[{0}]/Value";
        public const string NameCollection = "NameCollection";
        public const string PersonCollection = "PersonCollection";
        public const string PositionCollection = "PositionCollection";
        public const string DateCollection = "DateCollection";
        public const string PhysicalAddressCollection = "PhysicalAddressCollection";
        public const string PhoneNumberCollection = "PhoneNumberCollection";
        public const string UrlCollection = "UrlCollection";
        public const string EmailAddressCollection = "EmailAddressCollection";
        public const string PhotoCollection = "PhotoCollection";
    }
}
