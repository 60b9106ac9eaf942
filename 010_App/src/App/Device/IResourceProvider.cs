namespace App.Device
{
    /// <summary>
    /// Gives the string table of a locale to a Localizer, or null when there is none.
    /// </summary>
    public interface IResourceProvider
    {
        IPhoneIdResolver GetResources(string iLocale);
    }
}
