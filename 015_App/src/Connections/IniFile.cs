namespace Connections
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A Windows .ini file that can be changed and written back (notes.ini): [Section] headers and
    /// KEY=VALUE lines. Lines it does not understand, comments included, are kept in place.
    /// </summary>
    public class IniFile
    {
        #region Fields

        private readonly List<IniSection> sections = new List<IniSection>();

        private readonly IniSection preamble = new IniSection("");

        #endregion

        #region Load and save

        public void Load(string iPath)
        {
            sections.Clear();
            preamble.Lines.Clear();
            IniSection current = preamble;
            foreach (string line in File.ReadAllLines(iPath, Encoding.Default))
            {
                string t = line.Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    current = new IniSection(t.Substring(1, t.Length - 2).Trim());
                    sections.Add(current);
                }
                else
                {
                    current.Lines.Add(line);
                }
            }
        }

        public void Save(string iPath)
        {
            using (StreamWriter w = new StreamWriter(iPath, false, Encoding.Default))
            {
                foreach (string line in preamble.Lines)
                {
                    w.WriteLine(line);
                }
                foreach (IniSection s in sections)
                {
                    w.WriteLine("[" + s.Name + "]");
                    foreach (string line in s.Lines)
                    {
                        w.WriteLine(line);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The section of that name (case-insensitive), added at the end when missing.
        /// </summary>
        public IniSection GetSection(string iName)
        {
            foreach (IniSection s in sections)
            {
                if (String.Compare(s.Name, iName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return s;
                }
            }
            IniSection r = new IniSection(iName);
            sections.Add(r);
            return r;
        }
    }

    /// <summary>
    /// One [Section] of an IniFile.
    /// </summary>
    public class IniSection
    {
        private readonly string name;

        private readonly List<string> lines = new List<string>();

        public IniSection(string iName)
        {
            name = iName;
        }

        public string Name
        {
            get { return name; }
        }

        internal List<string> Lines
        {
            get { return lines; }
        }

        /// <summary>
        /// Value of the first KEY= line (case-insensitive key), or iDefault.
        /// </summary>
        public string GetValue(string iKey, string iDefault)
        {
            int i = Find(iKey);
            if (i < 0)
            {
                return iDefault;
            }
            string line = lines[i];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the value of the key, or adds a KEY=VALUE line.
        /// </summary>
        public void SetValue(string iKey, string iValue)
        {
            int i = Find(iKey);
            string line = iKey + "=" + iValue;
            if (i < 0)
            {
                lines.Add(line);
            }
            else
            {
                lines[i] = line;
            }
        }

        private int Find(string iKey)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && String.Compare(lines[i].Substring(0, eq).Trim(), iKey, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
