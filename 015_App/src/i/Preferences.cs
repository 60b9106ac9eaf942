namespace i
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Named values (booleans, integers, texts) kept for a phone or a SIM in its cache folder
    /// (phoneinfo.prf, siminfo.prf).
    /// </summary>
    public class Preferences
    {
        private const int FormatVersion = 1;

        protected readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetValue(string iKey, bool iValue)
        {
            values[iKey] = iValue;
        }

        public void SetValue(string iKey, int iValue)
        {
            values[iKey] = iValue;
        }

        public void SetValue(string iKey, string iValue)
        {
            values[iKey] = iValue ?? "";
        }

        public bool TryGetValue(string iKey, out bool oValue)
        {
            object v;
            bool found = values.TryGetValue(iKey, out v) && v is bool;
            oValue = found && (bool)v;
            return found;
        }

        public bool TryGetValue(string iKey, out int oValue)
        {
            object v;
            bool found = values.TryGetValue(iKey, out v) && v is int;
            oValue = found ? (int)v : 0;
            return found;
        }

        public bool TryGetValue(string iKey, out string oValue)
        {
            object v;
            bool found = values.TryGetValue(iKey, out v) && v is string;
            oValue = found ? (string)v : null;
            return found;
        }

        public bool Contains(string iKey)
        {
            return values.ContainsKey(iKey);
        }

        public void Save(Stream oStream)
        {
            BinaryWriter w = new BinaryWriter(oStream);
            w.Write(FormatVersion);
            w.Write(values.Count);
            foreach (KeyValuePair<string, object> e in values)
            {
                w.Write(e.Key);
                if (e.Value is bool)
                {
                    w.Write((byte)0);
                    w.Write((bool)e.Value);
                }
                else if (e.Value is int)
                {
                    w.Write((byte)1);
                    w.Write((int)e.Value);
                }
                else
                {
                    w.Write((byte)2);
                    w.Write((string)e.Value);
                }
            }
            w.Flush();
        }

        /// <summary>
        /// Replaces the values by those Save wrote; false, with no value, when they cannot be read.
        /// </summary>
        public bool Load(Stream iStream)
        {
            values.Clear();
            try
            {
                BinaryReader r = new BinaryReader(iStream);
                if (r.ReadInt32() != FormatVersion)
                {
                    return false;
                }
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    string key = r.ReadString();
                    switch (r.ReadByte())
                    {
                        case 0:
                            values[key] = r.ReadBoolean();
                            break;
                        case 1:
                            values[key] = r.ReadInt32();
                            break;
                        default:
                            values[key] = r.ReadString();
                            break;
                    }
                }
                return true;
            }
            catch (IOException)
            {
                values.Clear();
                return false;
            }
        }
    }
}
