namespace j
{
    public class PhonePreferences
    {
    }
}
