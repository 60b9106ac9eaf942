using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ConnectionParameters
{
    /// <summary>
    /// What the running program offers: the languages of the string tables beside it (its
    /// Strings folder, one strings_&lt;language&gt;.rc each).
    /// </summary>
    public static class CurrentApp
    {
        private const string TablePrefix = "strings_";

        public static List<LanguageItem> LanguagesList
        {
            get
            {
                List<LanguageItem> languages = new List<LanguageItem>();
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings");
                if (!Directory.Exists(folder))
                {
                    return languages;
                }
                foreach (string table in Directory.GetFiles(folder, TablePrefix + "*.rc"))
                {
                    string iso = Path.GetFileNameWithoutExtension(table).Substring(TablePrefix.Length);
                    string name;
                    try
                    {
                        name = new CultureInfo(iso).NativeName;
                    }
                    catch (ArgumentException)
                    {
                        name = iso;
                    }
                    languages.Add(new LanguageItem(name, iso));
                }
                return languages;
            }
        }
    }
}
