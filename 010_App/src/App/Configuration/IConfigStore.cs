using System.Collections.Generic;

namespace App.Configuration
{
    /// <summary>
    /// One section of a settings file (a phone driver's .drv, the drivers index, a .pcf...):
    /// typed reads of its KEY=VALUE entries. A key missing here is looked up in the same section
    /// of the file's Parent. ReadString, ReadInt, ReadBool, ReadFlag and ReadRaw are the same
    /// reads under the names some callers use.
    /// </summary>
    public interface IConfigStore
    {
        /// <summary>
        /// Section name, empty for the main section.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The value as written, or null when the key is missing.
        /// </summary>
        string GetRawString(string iKey);

        string GetValue(string iKey);

        string GetStringOrDefault(string iKey, string iDefault);

        bool GetBoolOrDefault(string iKey, bool iDefault);

        bool GetValueBool(string iKey, bool iDefault);

        int GetIntOrDefault(string iKey, int iDefault);

        int GetIntValue(string iKey, int iDefault);

        int GetInt(string iKey);

        int GetInt(string iKey, int iDefault);

        long GetLong(string iKey);

        long GetLongOrDefault(string iKey, long iDefault);

        /// <summary>
        /// True when the value is 1, TRUE, YES or ON; false when it is anything else or missing.
        /// </summary>
        bool IsTrue(string iKey);

        /// <summary>
        /// The comma-separated items of the value, trimmed; empty when the key is missing.
        /// </summary>
        string[] GetStringArray(string iKey);

        int[] GetIntArray(string iKey);

        string[] GetSplitStrings(string iKey, char iSeparator);

        /// <summary>
        /// The items of the value split at iSeparator, each once; iTrim trims them and drops the
        /// empty ones.
        /// </summary>
        string[] GetSplitStringsUnique(string iKey, bool iTrim, char iSeparator);

        /// <summary>
        /// The keys of this section, then those only its parent's section holds.
        /// </summary>
        IEnumerable<string> GetEntries();

        string ReadString(string iKey, string iDefault);

        int ReadInt(string iKey, int iDefault);

        bool ReadBool(string iKey, bool iDefault);

        bool ReadFlag(string iKey);

        string ReadRaw(string iKey);

        /// <summary>
        /// Sets a key of this section in memory; IniFile.Save writes it.
        /// </summary>
        void SetStringValue(string iKey, string iValue);
    }
}
