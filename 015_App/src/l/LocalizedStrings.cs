namespace l
{
    /// <summary>
    /// Texts of the engine in the user's language, taken from the product's string table
    /// (App.Storage.Localizer.CurrentLocalizer); the id itself when no table has it.
    /// </summary>
    public class LocalizedStrings
    {
        private static readonly LocalizedStrings instance = new LocalizedStrings();

        public static LocalizedStrings GetInstance()
        {
            return instance;
        }

        public string GetString(string iId)
        {
            App.Storage.Localizer localizer = App.Storage.Localizer.CurrentLocalizer;
            string r = localizer == null ? null : localizer.Translate(iId);
            return string.IsNullOrEmpty(r) ? iId : r;
        }
    }
}
