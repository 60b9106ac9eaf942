namespace I
{
    public class PhoneNumberValidator
    {
    }
}
