namespace e
{
    /// <summary>
    /// The locale of the string table in use (the shared localizer's best match); null before
    /// the first table is loaded.
    /// </summary>
    public class LocaleProvider
    {
        public static string GetLocale()
        {
            App.Storage.Localizer lLocalizer = App.Storage.Localizer.CurrentLocalizer;
            return lLocalizer == null ? null : lLocalizer.BestMatch;
        }
    }
}
