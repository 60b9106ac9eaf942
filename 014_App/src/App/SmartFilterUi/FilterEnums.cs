/*
 * Enums describing a contact filter rule: its operator, whether it applies to all items or to one,
 * and the contact field it tests. Each reserves 0 as Undefined, which is also what an unset field
 * of these types holds.
 */
namespace App.SmartFilterUi
{
    public enum FilterOperator
    {
        Undefined = 0,
        IsEmpty = 1,
        IsNotEmpty = 2,
        Has = 3,
        HasNot = 4,
        Is = 5,
        IsNot = 6,
        StartsWith = 7,
        EndsWith = 8
    }

    public enum ItemScope
    {
        Undefined = 0,
        All = 1,
        One = 2
    }

    public enum ContactField
    {
        Undefined = 0,
        Name = 1,
        FirstName = 2,
        AddressPOBox = 3,
        AddressStreet = 4,
        AddressLocality = 5,
        AddressRegion = 6,
        AddressPostal = 7,
        AddressCountry = 8,
        Telephone = 9,
        eMail = 10,
        URL = 11,
        Org = 12,
        FullName = 13,
        Title = 14,
        Group = 15,
        IM = 16
    }
}
