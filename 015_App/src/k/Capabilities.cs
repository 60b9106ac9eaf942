namespace k
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using FieldKind = l.CapabilityBase.FieldKind;

    /// <summary>
    /// What a contact store can keep, field by field: whether the field is supported, its maximum
    /// length, how many entries a list field may hold, the kinds of those entries, and the picture
    /// limits. A field never declared is kept as it is; a field declared with length 0 or as
    /// unsupported is dropped by Contact.ApplyCapabilities.
    /// </summary>
    public class Capabilities : l.CapabilityBase, ILengthLimit
    {
        #region Types

        /// <summary>
        /// Contact fields. The mixed-case names are the same fields under the names of the SIM
        /// store.
        /// </summary>
        public enum CapabilityFlag
        {
            NOM,
            PRENOM,
            DISPLAYNAME,
            NOMINCOGNITO,
            TITRE,
            PREFIXE,
            SUFFIXE,
            COMPANY,
            PHONE,
            EMAIL,
            WEBSITE,
            IMADDRESS,
            ADDR,
            ADDR_DEFAULT,
            ADDR_BROWSE,
            ADDRADDR1_DEFAULT,
            ADDRZIP_DEFAULT,
            ADDRCITY_DEFAULT,
            ADDRSTATE_DEFAULT,
            ADDRCOUNTRY_DEFAULT,
            JANUSPOST,
            NOTE,
            GROUP,
            BIRTHDAY,
            PHOTO,
            LOGO,
            NICKNAME,
            ADDRPOBOX_DEFAULT,
            ADDREXT_DEFAULT,
            ADDRBOOK_STYLE_FULL_NAME,
            ADDRBOOK_STYLE_FIRST_NAME,
            ADDRBOOK_STYLE_LAST_NAME,
            ADDRBOOK_STYLE_COMPANY,
            ADDRBOOK_STYLE_NICKNAME,
            ADDRBOOK_STYLE_TEL_HOME,
            Name = NOM,
            Telephone = PHONE,
            Email = EMAIL,
            Note = NOTE,
            Group = GROUP,
            FirstName = PRENOM,
            FullName = DISPLAYNAME,
            JobTitle = TITRE,
            Company = COMPANY,
            Phone = PHONE,
            Url = WEBSITE,
            InstantMessenger = IMADDRESS,
            Address = ADDR,
            Nickname = NICKNAME,
            Street = ADDRADDR1_DEFAULT,
            ExtendedAddress = ADDREXT_DEFAULT,
            PoBox = ADDRPOBOX_DEFAULT,
            PostalCode = ADDRZIP_DEFAULT,
            Locality = ADDRCITY_DEFAULT,
            Region = ADDRSTATE_DEFAULT,
            Country = ADDRCOUNTRY_DEFAULT
        }

        /// <summary>
        /// What is declared for one field.
        /// </summary>
        protected class Entry
        {
            public bool Supported = true;
            public int Length = -1;
            public int MaxCount = -1;
            public int MinCount;
            public FieldKind[] Kinds = new FieldKind[0];
            public FieldKind KindMask = FieldKind.NONE;
        }

        #endregion

        #region Fields

        protected readonly string name;

        protected readonly Dictionary<CapabilityFlag, Entry> entries = new Dictionary<CapabilityFlag, Entry>();

        protected readonly List<CapabilityFlag> mandatory = new List<CapabilityFlag>();

        protected int unicodeNameLength = -1;

        protected int imageSupport;

        protected int imageLimit = -1;

        protected int imageMaxWidth;

        protected int imageMaxHeight;

        protected int imageBestWidth;

        protected int imageBestHeight;

        #endregion

        #region Constructor

        public Capabilities(string iName)
        {
            name = iName ?? "";
        }

        #endregion

        #region Queries

        public string Name
        {
            get { return name; }
        }

        public bool IsDeclared(CapabilityFlag iFlag)
        {
            return entries.ContainsKey(iFlag);
        }

        public bool IsSupported(CapabilityFlag iFlag)
        {
            Entry e;
            return !entries.TryGetValue(iFlag, out e) || (e.Supported && e.Length != 0);
        }

        public bool IsMandatory(CapabilityFlag iFlag)
        {
            return mandatory.Contains(iFlag);
        }

        /// <summary>
        /// True when the field is declared and supported; an address-book style (ADDRBOOK_STYLE_*)
        /// holds only when the store declares it.
        /// </summary>
        public bool HasFlag(CapabilityFlag iFlag)
        {
            return IsDeclared(iFlag) && IsSupported(iFlag);
        }

        /// <summary>
        /// The fields the store can keep, each once.
        /// </summary>
        public CapabilityFlag[] AvailableFields
        {
            get
            {
                List<CapabilityFlag> fields = new List<CapabilityFlag>();
                foreach (CapabilityFlag f in Enum.GetValues(typeof(CapabilityFlag)))
                {
                    if (!fields.Contains(f) && IsSupported(f))
                    {
                        fields.Add(f);
                    }
                }
                return fields.ToArray();
            }
        }

        /// <summary>
        /// True when iField is iFlag and the store keeps it.
        /// </summary>
        public bool Check(CapabilityFlag iField, CapabilityFlag iFlag)
        {
            return iField == iFlag && IsSupported(iFlag);
        }

        /// <summary>
        /// Maximum text length, -1 for no limit.
        /// </summary>
        public int GetLength(CapabilityFlag iFlag)
        {
            Entry e;
            return entries.TryGetValue(iFlag, out e) ? e.Length : -1;
        }

        /// <summary>
        /// Maximum number of entries of a list field, -1 for no limit.
        /// </summary>
        public int GetMaxCount(CapabilityFlag iFlag)
        {
            Entry e;
            return entries.TryGetValue(iFlag, out e) ? e.MaxCount : -1;
        }

        public int GetMinCount(CapabilityFlag iFlag)
        {
            Entry e;
            return entries.TryGetValue(iFlag, out e) ? e.MinCount : 0;
        }

        public FieldKind[] GetKinds(CapabilityFlag iFlag)
        {
            Entry e;
            return entries.TryGetValue(iFlag, out e) ? e.Kinds : new FieldKind[0];
        }

        public FieldKind GetKindMask(CapabilityFlag iFlag)
        {
            Entry e;
            return entries.TryGetValue(iFlag, out e) ? e.KindMask : FieldKind.NONE;
        }

        /// <summary>
        /// Maximum length of a name holding characters outside the GSM alphabet, which the phone
        /// stores in UCS2; -1 for no limit.
        /// </summary>
        public int UnicodeNameLength
        {
            get { return unicodeNameLength; }
        }

        public int ImageLimit { get { return imageLimit; } }
        public int ImageMaxWidth { get { return imageMaxWidth; } }
        public int ImageMaxHeight { get { return imageMaxHeight; } }
        public int ImageBestWidth { get { return imageBestWidth; } }
        public int ImageBestHeight { get { return imageBestHeight; } }

        /// <summary>
        /// True unless the store declares a picture limit of 0 bytes (no picture).
        /// </summary>
        public bool IsPictureSupported()
        {
            return imageLimit != 0;
        }

        /// <summary>
        /// True when a picture of these bytes may be kept: no picture, no declared limit, or a
        /// size within the limit.
        /// </summary>
        public bool AcceptsImage(byte[] iImage)
        {
            if (iImage == null || iImage.Length == 0 || imageLimit < 0)
            {
                return true;
            }
            return iImage.Length <= imageLimit;
        }

        /// <summary>
        /// The text cut to the field's length; empty when the field is not supported.
        /// </summary>
        public string Limit(CapabilityFlag iFlag, string iText)
        {
            if (iText == null)
            {
                return iText;
            }
            if (!IsSupported(iFlag))
            {
                return "";
            }
            int len = GetLength(iFlag);
            if (iFlag == CapabilityFlag.NOM && unicodeNameLength > 0 && NeedsUnicode(iText) && (len <= 0 || unicodeNameLength < len))
            {
                len = unicodeNameLength;
            }
            return (len > 0 && iText.Length > len) ? iText.Substring(0, len) : iText;
        }

        private static bool NeedsUnicode(string iText)
        {
            foreach (char c in iText)
            {
                if (c > 0x7F)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The list cut to the field's entry count, each value cut to its length; empty when the
        /// field is not supported.
        /// </summary>
        public T[] Limit<T>(CapabilityFlag iFlag, T[] iValues) where T : Configuration.Contact.TypedValue
        {
            if (iValues == null)
            {
                return iValues;
            }
            if (!IsSupported(iFlag))
            {
                return new T[0];
            }
            int max = GetMaxCount(iFlag);
            int len = GetLength(iFlag);
            List<T> r = new List<T>();
            foreach (T v in iValues)
            {
                if (max >= 0 && r.Count >= max)
                {
                    break;
                }
                if (len > 0 && !(v is Configuration.Contact.PostalAddress) && v.Value.Length > len)
                {
                    v.Value = v.Value.Substring(0, len);
                }
                r.Add(v);
            }
            return r.ToArray();
        }

        #endregion

        #region Declarations

        protected Entry Get(CapabilityFlag iFlag)
        {
            Entry e;
            if (!entries.TryGetValue(iFlag, out e))
            {
                e = new Entry();
                entries.Add(iFlag, e);
            }
            return e;
        }

        /// <summary>
        /// Starts a declaration from scratch: every field goes back to undeclared.
        /// </summary>
        public void CreateVirtualControl()
        {
            entries.Clear();
            mandatory.Clear();
            unicodeNameLength = -1;
            imageSupport = 0;
            imageLimit = -1;
        }

        /// <summary>
        /// Declares the field with a maximum length; 0 marks it unsupported.
        /// </summary>
        public void SetItem(CapabilityFlag iFlag, int iLength)
        {
            Entry e = Get(iFlag);
            e.Supported = iLength != 0;
            e.Length = iLength;
        }

        /// <summary>
        /// Declares the kinds of the entries of a list field, one per slot.
        /// </summary>
        public void SetItem(CapabilityFlag iFlag, FieldKind[] iKinds)
        {
            Entry e = Get(iFlag);
            e.Kinds = iKinds ?? new FieldKind[0];
            e.Supported = e.Kinds.Length > 0;
        }

        /// <summary>
        /// Declares the kinds a list field accepts, as a mask.
        /// </summary>
        public void SetItem(CapabilityFlag iFlag, FieldKind iMask)
        {
            Get(iFlag).KindMask = iMask;
        }

        public void SetItemCount(CapabilityFlag iFlag, int iCount)
        {
            Entry e = Get(iFlag);
            e.MaxCount = iCount;
            if (iCount == 0)
            {
                e.Supported = false;
            }
        }

        public void SetImageSupport(int iSupport)
        {
            imageSupport = iSupport;
        }

        public void SetImageLimit(int iLimit)
        {
            imageLimit = iLimit;
        }

        public void SetImageMaxWidth(int iWidth)
        {
            imageMaxWidth = iWidth;
        }

        public void SetImageMaxHeight(int iHeight)
        {
            imageMaxHeight = iHeight;
        }

        public void SetImageBestWidth(int iWidth)
        {
            imageBestWidth = iWidth;
        }

        public void SetImageBestHeight(int iHeight)
        {
            imageBestHeight = iHeight;
        }

        /// <summary>Declares the field supported or not.</summary>
        public void SetSupported(CapabilityFlag iFlag, bool iSupported)
        {
            Get(iFlag).Supported = iSupported;
        }

        /// <summary>Declares the maximum length of the field.</summary>
        public void SetMaxLength(CapabilityFlag iFlag, int iLength)
        {
            Get(iFlag).Length = iLength;
        }

        /// <summary>Declares how many entries the field may hold.</summary>
        public void SetMaxCount(CapabilityFlag iFlag, int iCount)
        {
            Get(iFlag).MaxCount = iCount;
        }

        /// <summary>Declares how many entries the field needs at least.</summary>
        public void SetMinCount(CapabilityFlag iFlag, int iCount)
        {
            Get(iFlag).MinCount = iCount;
        }

        /// <summary>Declares the maximum length of a name stored in UCS2.</summary>
        public void SetUnicodeNameLength(int iLength)
        {
            unicodeNameLength = iLength;
        }

        /// <summary>
        /// Declares the mandatory fields from a list such as "Name|Telephone": the names are split
        /// at either separator and matched to the field names, case-insensitively.
        /// </summary>
        public void SetMandatoryFields(string iFields, char iSeparator1, char iSeparator2)
        {
            mandatory.Clear();
            if (String.IsNullOrEmpty(iFields))
            {
                return;
            }
            foreach (string part in iFields.Split(iSeparator1, iSeparator2))
            {
                CapabilityFlag flag;
                if (TryParse(part, out flag) && !mandatory.Contains(flag))
                {
                    mandatory.Add(flag);
                }
            }
        }

        /// <summary>
        /// Reads declarations from a driver file section: each key iPrefix+FIELD is a length, and
        /// iPrefix+FIELD_COUNT an entry count, e.g. VCFCAPS_NAME=14 or VCFCAPS_TELEPHONE_COUNT=2.
        /// </summary>
        public void LoadFromSection(CapabilitySection iSection, string iPrefix)
        {
            if (iSection == null)
            {
                return;
            }
            foreach (string key in iSection.GetKeys())
            {
                if (!key.StartsWith(iPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string field = key.Substring(iPrefix.Length);
                bool count = field.EndsWith("_COUNT", StringComparison.OrdinalIgnoreCase);
                if (count)
                {
                    field = field.Substring(0, field.Length - 6);
                }
                CapabilityFlag flag;
                if (!TryParse(field, out flag))
                {
                    continue;
                }
                int value = iSection.GetIntAttribute(key, -1);
                if (count)
                {
                    SetMaxCount(flag, value);
                }
                else
                {
                    Entry e = Get(flag);
                    e.Length = value;
                    e.Supported = value != 0;
                }
            }
        }

        private static bool TryParse(string iName, out CapabilityFlag oFlag)
        {
            oFlag = CapabilityFlag.NOM;
            string n = (iName ?? "").Trim();
            if (n.Length == 0)
            {
                return false;
            }
            try
            {
                oFlag = (CapabilityFlag)Enum.Parse(typeof(CapabilityFlag), n, true);
                return Enum.IsDefined(typeof(CapabilityFlag), oFlag);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes the declarations; Load reads them back.
        /// </summary>
        public void Save(Stream oStream)
        {
            BinaryWriter w = new BinaryWriter(oStream);
            w.Write(unicodeNameLength);
            w.Write(imageSupport);
            w.Write(imageLimit);
            w.Write(imageMaxWidth);
            w.Write(imageMaxHeight);
            w.Write(imageBestWidth);
            w.Write(imageBestHeight);
            w.Write(mandatory.Count);
            foreach (CapabilityFlag f in mandatory)
            {
                w.Write((int)f);
            }
            w.Write(entries.Count);
            foreach (KeyValuePair<CapabilityFlag, Entry> e in entries)
            {
                w.Write((int)e.Key);
                w.Write(e.Value.Supported);
                w.Write(e.Value.Length);
                w.Write(e.Value.MaxCount);
                w.Write(e.Value.MinCount);
                w.Write((int)e.Value.KindMask);
                w.Write(e.Value.Kinds.Length);
                foreach (FieldKind k in e.Value.Kinds)
                {
                    w.Write((int)k);
                }
            }
            w.Flush();
        }

        public bool Load(Stream iStream)
        {
            try
            {
                BinaryReader r = new BinaryReader(iStream);
                unicodeNameLength = r.ReadInt32();
                imageSupport = r.ReadInt32();
                imageLimit = r.ReadInt32();
                imageMaxWidth = r.ReadInt32();
                imageMaxHeight = r.ReadInt32();
                imageBestWidth = r.ReadInt32();
                imageBestHeight = r.ReadInt32();
                mandatory.Clear();
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    mandatory.Add((CapabilityFlag)r.ReadInt32());
                }
                entries.Clear();
                n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    Entry e = new Entry();
                    CapabilityFlag f = (CapabilityFlag)r.ReadInt32();
                    e.Supported = r.ReadBoolean();
                    e.Length = r.ReadInt32();
                    e.MaxCount = r.ReadInt32();
                    e.MinCount = r.ReadInt32();
                    e.KindMask = (FieldKind)r.ReadInt32();
                    e.Kinds = new FieldKind[r.ReadInt32()];
                    for (int j = 0; j < e.Kinds.Length; j++)
                    {
                        e.Kinds[j] = (FieldKind)r.ReadInt32();
                    }
                    entries[f] = e;
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        #endregion
    }
}
