namespace App.Contacts
{
    /// <summary>
    /// A message of the number parser (PhoneNumberParser.ShowMessage), which shows none.
    /// </summary>
    public class NumberParserMessage
    {
    }
}
