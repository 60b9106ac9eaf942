namespace App.Contacts2
{
    /// <summary>
    /// Type of address of a phone number as AT commands give it (3GPP TS 24.008 type of number
    /// and numbering plan): 145 for a number with its international prefix, 129 otherwise.
    /// </summary>
    public enum PhoneNumberType
    {
        Unknown = 0,
        National = 129,
        International = 145
    }
}
