using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Configuration
{
    /// <summary>
    /// A Windows-style settings file: KEY=VALUE lines, [SECTION] headers, ';' comments. The
    /// lines before the first header form the main section. Section and key names ignore case.
    /// A file may inherit from a Parent (a phone driver's INHERIT): what it lacks is read there.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// The sections in file order; the main section comes first once a file is loaded.
        /// </summary>
        protected List<Section> sections = new List<Section>();

        protected IniFile parent = null;

        protected string path = null;

        public IniFile()
        {
        }

        /// <summary>
        /// The file this one inherits from, or null.
        /// </summary>
        public IniFile Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// The lines before the first [SECTION]; null while nothing is loaded.
        /// </summary>
        public IConfigStore MainSection
        {
            get { return FindSection(""); }
        }

        /// <summary>
        /// Loads a file; the sections read are added to those already held.
        /// </summary>
        public void LoadFile(string iPath)
        {
            path = iPath;
            using (StreamReader reader = new StreamReader(iPath, Encoding.Default))
            {
                Read(reader);
            }
        }

        public void Load(string iPath)
        {
            LoadFile(iPath);
        }

        /// <summary>
        /// Reads settings text, as LoadFile reads a file.
        /// </summary>
        public void Read(TextReader iReader)
        {
            Section current = GetOrAddSection("");
            string line;
            while ((line = iReader.ReadLine()) != null)
            {
                string text = line.Trim();
                if (text.Length == 0 || text[0] == ';' || text[0] == '#')
                {
                    continue;
                }
                if (text[0] == '[' && text[text.Length - 1] == ']')
                {
                    current = GetOrAddSection(text.Substring(1, text.Length - 2).Trim());
                    continue;
                }
                // A value keeps its trailing spaces: some are text that a phone sends, such as
                // the "> " prompt of a PDU entry.
                int equal = text.IndexOf('=');
                if (equal > 0)
                {
                    string value = line.TrimStart();
                    current.Set(text.Substring(0, equal).Trim(), value.Substring(value.IndexOf('=') + 1).TrimStart());
                }
            }
        }

        /// <summary>
        /// Writes this file's own sections (not its parent's) to iPath: the main section's
        /// KEY=VALUE lines, then each [SECTION] with its lines, in the order read or set. Comments
        /// of a loaded file are not kept. An existing file is replaced only when iOverwrite is true.
        /// </summary>
        public void Save(string iPath, bool iOverwrite)
        {
            if (!iOverwrite && File.Exists(iPath))
            {
                throw new IOException(iPath + " exists");
            }
            using (StreamWriter writer = new StreamWriter(iPath, false, Encoding.Default))
            {
                foreach (Section section in sections)
                {
                    if (section.Name.Length > 0)
                    {
                        writer.WriteLine("[" + section.Name + "]");
                    }
                    foreach (string key in section.Keys)
                    {
                        writer.WriteLine(key + "=" + section.Entries[key]);
                    }
                }
            }
            path = iPath;
        }

        /// <summary>
        /// Forgets every section.
        /// </summary>
        public void Clear()
        {
            sections.Clear();
        }

        /// <summary>
        /// All the sections of this file, the main section first.
        /// </summary>
        public IEnumerable<IConfigStore> GetSections()
        {
            foreach (Section section in sections.ToArray())
            {
                yield return section;
            }
        }

        /// <summary>
        /// The named section of this file or of its parents, or null when none has it.
        /// </summary>
        public IConfigStore GetSection(string iName)
        {
            for (IniFile file = this; file != null; file = file.parent)
            {
                if (file.FindSection(iName) != null)
                {
                    return GetOrAddSection(iName);
                }
            }
            return null;
        }

        /// <summary>
        /// The named section, empty when no file of the chain has it (never null).
        /// </summary>
        public IConfigStore GetSectionOrEmpty(string iName)
        {
            return GetOrAddSection(iName);
        }

        protected Section FindSection(string iName)
        {
            foreach (Section section in sections)
            {
                if (string.Compare(section.Name, iName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return section;
                }
            }
            return null;
        }

        protected Section GetOrAddSection(string iName)
        {
            Section section = FindSection(iName);
            if (section == null)
            {
                section = new Section(this, iName);
                sections.Add(section);
            }
            return section;
        }

        /// <summary>
        /// The value of a key in the named section of this file, else of its parents, or null.
        /// </summary>
        protected internal string Lookup(string iSection, string iKey)
        {
            for (IniFile file = this; file != null; file = file.parent)
            {
                Section section = file.FindSection(iSection);
                string value;
                if (section != null && section.Entries.TryGetValue(iKey, out value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// One [SECTION] of an IniFile.
        /// </summary>
        protected internal class Section : IConfigStore
        {
            protected IniFile file;

            protected string name;

            protected internal Dictionary<string, string> Entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            protected internal List<string> Keys = new List<string>();

            public Section(IniFile iFile, string iName)
            {
                file = iFile;
                name = iName;
            }

            public string Name
            {
                get { return name; }
            }

            protected internal void Set(string iKey, string iValue)
            {
                if (!Entries.ContainsKey(iKey))
                {
                    Keys.Add(iKey);
                }
                Entries[iKey] = iValue;
            }

            public string GetRawString(string iKey)
            {
                return file.Lookup(name, iKey);
            }

            public string GetValue(string iKey)
            {
                return GetRawString(iKey);
            }

            public string GetStringOrDefault(string iKey, string iDefault)
            {
                string value = GetRawString(iKey);
                return value == null ? iDefault : value;
            }

            public bool GetBoolOrDefault(string iKey, bool iDefault)
            {
                string value = GetRawString(iKey);
                if (string.IsNullOrEmpty(value))
                {
                    return iDefault;
                }
                return ParseBool(value);
            }

            public bool GetValueBool(string iKey, bool iDefault)
            {
                return GetBoolOrDefault(iKey, iDefault);
            }

            public int GetIntOrDefault(string iKey, int iDefault)
            {
                long value;
                return ParseLong(GetRawString(iKey), out value) ? (int)value : iDefault;
            }

            public int GetIntValue(string iKey, int iDefault)
            {
                return GetIntOrDefault(iKey, iDefault);
            }

            public int GetInt(string iKey)
            {
                return GetIntOrDefault(iKey, 0);
            }

            public int GetInt(string iKey, int iDefault)
            {
                return GetIntOrDefault(iKey, iDefault);
            }

            public long GetLong(string iKey)
            {
                return GetLongOrDefault(iKey, 0);
            }

            public long GetLongOrDefault(string iKey, long iDefault)
            {
                long value;
                return ParseLong(GetRawString(iKey), out value) ? value : iDefault;
            }

            public bool IsTrue(string iKey)
            {
                string value = GetRawString(iKey);
                return !string.IsNullOrEmpty(value) && ParseBool(value);
            }

            public string[] GetStringArray(string iKey)
            {
                return GetSplitStrings(iKey, ',');
            }

            public int[] GetIntArray(string iKey)
            {
                List<int> values = new List<int>();
                foreach (string item in GetSplitStringsUnique(iKey, true, ','))
                {
                    long value;
                    if (ParseLong(item, out value))
                    {
                        values.Add((int)value);
                    }
                }
                return values.ToArray();
            }

            public string[] GetSplitStrings(string iKey, char iSeparator)
            {
                string value = GetRawString(iKey);
                if (string.IsNullOrEmpty(value))
                {
                    return new string[0];
                }
                string[] items = value.Split(iSeparator);
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = items[i].Trim();
                }
                return items;
            }

            public string[] GetSplitStringsUnique(string iKey, bool iTrim, char iSeparator)
            {
                List<string> items = new List<string>();
                string value = GetRawString(iKey);
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (string one in value.Split(iSeparator))
                    {
                        string item = iTrim ? one.Trim() : one;
                        if ((iTrim && item.Length == 0) || items.Contains(item))
                        {
                            continue;
                        }
                        items.Add(item);
                    }
                }
                return items.ToArray();
            }

            public IEnumerable<string> GetEntries()
            {
                List<string> keys = new List<string>();
                for (IniFile one = file; one != null; one = one.parent)
                {
                    Section section = one.FindSection(name);
                    if (section == null)
                    {
                        continue;
                    }
                    foreach (string key in section.Keys)
                    {
                        if (!keys.Exists(delegate(string k) { return string.Compare(k, key, StringComparison.OrdinalIgnoreCase) == 0; }))
                        {
                            keys.Add(key);
                        }
                    }
                }
                return keys;
            }

            public string ReadString(string iKey, string iDefault)
            {
                return GetStringOrDefault(iKey, iDefault);
            }

            public int ReadInt(string iKey, int iDefault)
            {
                return GetIntOrDefault(iKey, iDefault);
            }

            public bool ReadBool(string iKey, bool iDefault)
            {
                return GetBoolOrDefault(iKey, iDefault);
            }

            public bool ReadFlag(string iKey)
            {
                return IsTrue(iKey);
            }

            public string ReadRaw(string iKey)
            {
                return GetRawString(iKey);
            }

            public void SetStringValue(string iKey, string iValue)
            {
                Set(iKey, iValue);
            }

            protected static bool ParseBool(string iValue)
            {
                string value = iValue.Trim().ToUpperInvariant();
                return value == "1" || value == "TRUE" || value == "YES" || value == "ON";
            }

            /// <summary>
            /// Decimal, or hexadecimal after 0x.
            /// </summary>
            protected static bool ParseLong(string iValue, out long oValue)
            {
                oValue = 0;
                if (string.IsNullOrEmpty(iValue))
                {
                    return false;
                }
                string value = iValue.Trim();
                if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    return long.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out oValue);
                }
                return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out oValue);
            }
        }
    }
}
