using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

using CapabilityFlag = k.Capabilities.CapabilityFlag;

namespace Configuration
{
    /// <summary>
    /// One address-book entry as the engine keeps it: scalar fields, the typed value lists (e-mails,
    /// phone numbers, web pages, instant messaging addresses) and the postal addresses. Stores
    /// derive from it and fill the protected fields from their own records.
    /// </summary>
    public class Contact
    {
        #region Value types

        /// <summary>
        /// A typed value of a list field. AddrType is a set of bits: 1 preferred, 2 home, 4 work,
        /// 8 fax, 16 mobile, 32 pager, 64 company.
        /// </summary>
        public class TypedValue
        {
            protected int addrType;

            protected string value;

            public TypedValue(int iType, string iValue)
            {
                addrType = iType;
                value = iValue ?? "";
            }

            public int AddrType
            {
                get { return addrType; }
                set { addrType = value; }
            }

            public virtual string Value
            {
                get { return value; }
                set { this.value = value ?? ""; }
            }

            public bool IsPreferred
            {
                get { return (addrType & PreferredBit) != 0; }
            }

            public virtual TypedValue Clone()
            {
                return new TypedValue(addrType, value);
            }
        }

        /// <summary>
        /// Postal address. Its Value is the seven parts joined by ';' in vCard ADR order.
        /// </summary>
        public class PostalAddress : TypedValue
        {
            protected string poBox;
            protected string extended;
            protected string street;
            protected string locality;
            protected string region;
            protected string postalCode;
            protected string country;

            public PostalAddress(int iType, string iPoBox, string iExtended, string iStreet, string iLocality, string iRegion, string iPostalCode, string iCountry)
                : base(iType, "")
            {
                poBox = iPoBox ?? "";
                extended = iExtended ?? "";
                street = iStreet ?? "";
                locality = iLocality ?? "";
                region = iRegion ?? "";
                postalCode = iPostalCode ?? "";
                country = iCountry ?? "";
            }

            /// <summary>
            /// An address of the type iType from its ';'-joined Value (the contact editor's new
            /// address starts empty).
            /// </summary>
            public PostalAddress(int iType, string iValue)
                : this(iType, "", "", "", "", "", "", "")
            {
                Value = iValue;
            }

            public string PoBox { get { return poBox; } set { poBox = value ?? ""; } }
            public string Extended { get { return extended; } set { extended = value ?? ""; } }
            public string Street { get { return street; } set { street = value ?? ""; } }
            public string Locality { get { return locality; } set { locality = value ?? ""; } }
            public string Region { get { return region; } set { region = value ?? ""; } }
            public string PostalCode { get { return postalCode; } set { postalCode = value ?? ""; } }
            public string Country { get { return country; } set { country = value ?? ""; } }

            public bool IsEmpty
            {
                get { return Parts.TrueForAll(p => p.Trim().Length == 0); }
            }

            public List<string> Parts
            {
                get { return new List<string> { poBox, extended, street, locality, region, postalCode, country }; }
            }

            public override string Value
            {
                get { return String.Join(";", Parts.ToArray()); }
                set
                {
                    string[] parts = (value ?? "").Split(';');
                    poBox = parts.Length > 0 ? parts[0] : "";
                    extended = parts.Length > 1 ? parts[1] : "";
                    street = parts.Length > 2 ? parts[2] : "";
                    locality = parts.Length > 3 ? parts[3] : "";
                    region = parts.Length > 4 ? parts[4] : "";
                    postalCode = parts.Length > 5 ? parts[5] : "";
                    country = parts.Length > 6 ? String.Join(";", parts, 6, parts.Length - 6) : "";
                }
            }

            public override TypedValue Clone()
            {
                return new PostalAddress(addrType, poBox, extended, street, locality, region, postalCode, country);
            }
        }

        /// <summary>
        /// Reads the binary form written by ContactWriter.
        /// </summary>
        public class ContactReader : j.BinaryCallReader
        {
            public ContactReader(Stream iStream)
                : base(iStream)
            {
            }

            /// <summary>
            /// Reads a list of typed values.
            /// </summary>
            public TypedValue[] ReadTypedValues()
            {
                int n = ReadInt32();
                TypedValue[] r = new TypedValue[n];
                for (int i = 0; i < n; i++)
                {
                    int type = ReadInt32();
                    r[i] = new TypedValue(type, ReadString());
                }
                return r;
            }

            /// <summary>
            /// Reads a list of postal addresses.
            /// </summary>
            public PostalAddress[] ReadPostalAddresses()
            {
                int n = ReadInt32();
                PostalAddress[] r = new PostalAddress[n];
                for (int i = 0; i < n; i++)
                {
                    int type = ReadInt32();
                    string[] p = new string[7];
                    for (int j = 0; j < 7; j++)
                    {
                        p[j] = ReadString();
                    }
                    r[i] = new PostalAddress(type, p[0], p[1], p[2], p[3], p[4], p[5], p[6]);
                }
                return r;
            }
        }

        /// <summary>
        /// Writes the lists of a contact; the scalar helpers come from BinaryCallWriter.
        /// </summary>
        public class ContactWriter : i.BinaryCallWriter
        {
            public ContactWriter(Stream iStream)
                : base(iStream)
            {
            }

            public void WriteTypedValues(TypedValue[] iValues)
            {
                iValues = iValues ?? new TypedValue[0];
                Write(iValues.Length);
                foreach (TypedValue v in iValues)
                {
                    Write(v.AddrType);
                    Write(v.Value);
                }
            }

            public void WritePostalAddresses(PostalAddress[] iValues)
            {
                iValues = iValues ?? new PostalAddress[0];
                Write(iValues.Length);
                foreach (PostalAddress v in iValues)
                {
                    Write(v.AddrType);
                    foreach (string part in v.Parts)
                    {
                        Write(part);
                    }
                }
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Bit of AddrType marking the preferred value of a list.
        /// </summary>
        public const int PreferredBit = 1;

        /// <summary>
        /// Version written first by WriteTo.
        /// </summary>
        protected const byte FormatVersion = 0;

        #endregion

        #region Fields

        /// <summary>Last name.</summary>
        protected string lastName = "";
        /// <summary>Note.</summary>
        protected string note = "";
        /// <summary>First name.</summary>
        protected string firstName = "";
        /// <summary>Full (display) name as given; FullName falls back to first and last name.</summary>
        protected string fullName = "";
        /// <summary>Job title.</summary>
        protected string jobTitle = "";
        /// <summary>Company.</summary>
        protected string company = "";
        /// <summary>Group (category).</summary>
        protected string group = "";
        /// <summary>Birthday, MinValue when none.</summary>
        protected DateTime birthday = DateTime.MinValue;
        /// <summary>Picture bytes.</summary>
        protected byte[] pictureData;
        /// <summary>Logo bytes.</summary>
        protected byte[] logoData;
        /// <summary>E-mail addresses.</summary>
        protected TypedValue[] eMails = new TypedValue[0];
        /// <summary>Phone numbers.</summary>
        protected TypedValue[] phoneNumbers = new TypedValue[0];
        /// <summary>Web pages.</summary>
        protected TypedValue[] urls = new TypedValue[0];
        /// <summary>Instant messaging addresses.</summary>
        protected TypedValue[] ims = new TypedValue[0];
        /// <summary>Postal addresses.</summary>
        protected PostalAddress[] mailAddresses = new PostalAddress[0];

        private string meId = "";

        private string nickname = "";

        private Image picture;

        private static string sharedCacheFile;

        #endregion

        #region Constructors

        public Contact()
        {
        }

        #endregion

        #region Shared cache

        /// <summary>
        /// Sets the file of the contact cache shared by the engine for this run. Its folder is
        /// created and a file left by an earlier run is removed.
        /// </summary>
        public static void SetSharedCacheFile(string iPath)
        {
            sharedCacheFile = iPath;
            if (String.IsNullOrEmpty(iPath))
            {
                return;
            }
            string dir = Path.GetDirectoryName(iPath);
            if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (File.Exists(iPath))
            {
                File.Delete(iPath);
            }
        }

        /// <summary>
        /// Removes the shared cache file at shutdown.
        /// </summary>
        public static void DeleteSharedCacheFile()
        {
            string path = sharedCacheFile;
            sharedCacheFile = null;
            if (!String.IsNullOrEmpty(path) && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static string SharedCacheFile
        {
            get { return sharedCacheFile; }
        }

        /// <summary>
        /// Releases what the contact holds beyond its fields (the decoded picture).
        /// </summary>
        public void ReleasePicture()
        {
            if (picture != null)
            {
                picture.Dispose();
                picture = null;
            }
        }

        #endregion

        #region Scalar properties

        public string Name
        {
            get { return lastName; }
            set { lastName = value ?? ""; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value ?? ""; }
        }

        /// <summary>
        /// The full name as stored, empty when none was given.
        /// </summary>
        public string RawFulName
        {
            get { return fullName; }
            set { fullName = value ?? ""; }
        }

        /// <summary>
        /// The full name, or "First Last" when none is stored.
        /// </summary>
        public string FullName
        {
            get
            {
                if (!String.IsNullOrEmpty(fullName))
                {
                    return fullName;
                }
                return (Trimmed(firstName) + " " + Trimmed(lastName)).Trim();
            }
        }

        public string Nickname
        {
            get { return nickname; }
            set { nickname = value ?? ""; }
        }

        public string JobTitle
        {
            get { return jobTitle; }
            set { jobTitle = value ?? ""; }
        }

        public string Company
        {
            get { return company; }
            set { company = value ?? ""; }
        }

        public string Note
        {
            get { return note; }
            set { note = value ?? ""; }
        }

        public virtual string Group
        {
            get { return group; }
            set { group = value; }
        }

        public DateTime Birthday
        {
            get { return birthday; }
            set { birthday = value; }
        }

        public byte[] PictureCS
        {
            get { return pictureData; }
            set
            {
                pictureData = value;
                ReleasePicture();
            }
        }

        public byte[] LogoCS
        {
            get { return logoData; }
            set { logoData = value; }
        }

        /// <summary>
        /// The picture decoded from PictureCS, kept until ReleasePicture releases it; null without a valid
        /// picture.
        /// </summary>
        public Image Picture
        {
            get
            {
                if (picture == null && pictureData != null && pictureData.Length > 0)
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream(pictureData))
                        {
                            picture = new Bitmap(Image.FromStream(ms));
                        }
                    }
                    catch (ArgumentException)
                    {
                        picture = null;
                    }
                }
                return picture;
            }
        }

        /// <summary>
        /// Identifier of the contact in its store.
        /// </summary>
        public virtual string MeId
        {
            get { return meId; }
            set { meId = value ?? ""; }
        }

        #endregion

        #region List properties

        public TypedValue[] EMails
        {
            get { return eMails; }
            set { eMails = value ?? new TypedValue[0]; }
        }

        public TypedValue[] PhoneNumbers
        {
            get { return phoneNumbers; }
            set { phoneNumbers = value ?? new TypedValue[0]; }
        }

        public TypedValue[] Urls
        {
            get { return urls; }
            set { urls = value ?? new TypedValue[0]; }
        }

        public TypedValue[] IMs
        {
            get { return ims; }
            set { ims = value ?? new TypedValue[0]; }
        }

        public PostalAddress[] MailAddresses
        {
            get { return mailAddresses; }
            set { mailAddresses = value ?? new PostalAddress[0]; }
        }

        /// <summary>
        /// The preferred phone number, else the first one; null without numbers.
        /// </summary>
        public string PrefPhoneNumber
        {
            get { return Preferred(phoneNumbers); }
        }

        /// <summary>
        /// The preferred e-mail, else the first one; null without e-mails.
        /// </summary>
        public string PrefEMail
        {
            get { return Preferred(eMails); }
        }

        #endregion

        #region Comparison and merge

        /// <summary>
        /// Number of filled fields and list entries; a richer contact weighs more.
        /// </summary>
        public int Weight
        {
            get
            {
                int w = 0;
                foreach (string s in Scalars())
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        w++;
                    }
                }
                if (birthday != DateTime.MinValue) w++;
                if (pictureData != null && pictureData.Length > 0) w++;
                if (logoData != null && logoData.Length > 0) w++;
                w += Count(eMails) + Count(phoneNumbers) + Count(urls) + Count(ims) + Count(mailAddresses);
                return w;
            }
        }

        /// <summary>
        /// Two contacts are duplicates when they carry the same full name, or when one has no name
        /// and they share a phone number or an e-mail. oConflict tells that a field filled on both
        /// sides holds different values, so merging would lose one of them.
        /// </summary>
        public bool IsDuplicateOf(Contact iOther, out bool oConflict)
        {
            oConflict = false;
            if (iOther == null || ReferenceEquals(iOther, this))
            {
                return false;
            }
            string n1 = NormalizeName(FullName);
            string n2 = NormalizeName(iOther.FullName);
            bool duplicate;
            if (n1.Length > 0 && n2.Length > 0)
            {
                duplicate = n1 == n2;
            }
            else
            {
                duplicate = SharesValue(phoneNumbers, iOther.phoneNumbers, true) || SharesValue(eMails, iOther.eMails, false);
            }
            if (duplicate)
            {
                oConflict = Differs(lastName, iOther.lastName) || Differs(firstName, iOther.firstName) || Differs(jobTitle, iOther.jobTitle)
                    || Differs(company, iOther.company) || Differs(group, iOther.group) || Differs(note, iOther.note)
                    || (birthday != DateTime.MinValue && iOther.birthday != DateTime.MinValue && birthday != iOther.birthday);
            }
            return duplicate;
        }

        public bool D(Contact iOther, out bool oConflict)
        {
            return IsDuplicateOf(iOther, out oConflict);
        }

        /// <summary>
        /// True when every value of iOther is already in this contact, so deleting iOther loses
        /// nothing.
        /// </summary>
        public bool Includes(Contact iOther)
        {
            if (iOther == null)
            {
                return true;
            }
            string[] mine = Scalars();
            string[] theirs = iOther.Scalars();
            for (int i = 0; i < mine.Length; i++)
            {
                if (!String.IsNullOrEmpty(theirs[i]) && String.Compare(Trimmed(mine[i]), Trimmed(theirs[i]), StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return false;
                }
            }
            if (iOther.birthday != DateTime.MinValue && iOther.birthday != birthday) return false;
            if (iOther.pictureData != null && iOther.pictureData.Length > 0 && !Connections.ByteArrayComparer.AreEqual(pictureData, iOther.pictureData)) return false;
            if (iOther.logoData != null && iOther.logoData.Length > 0 && !Connections.ByteArrayComparer.AreEqual(logoData, iOther.logoData)) return false;
            return ContainsAll(phoneNumbers, iOther.phoneNumbers, true) && ContainsAll(eMails, iOther.eMails, false) && ContainsAll(urls, iOther.urls, false)
                && ContainsAll(ims, iOther.ims, false) && ContainsAll(mailAddresses, iOther.mailAddresses, false);
        }

        /// <summary>
        /// Fills the empty fields from iOther and adds its list values that this contact lacks.
        /// </summary>
        public void MergeFrom(Contact iOther)
        {
            if (iOther == null || ReferenceEquals(iOther, this))
            {
                return;
            }
            if (String.IsNullOrEmpty(lastName)) lastName = iOther.lastName;
            if (String.IsNullOrEmpty(note)) note = iOther.note;
            if (String.IsNullOrEmpty(firstName)) firstName = iOther.firstName;
            if (String.IsNullOrEmpty(fullName)) fullName = iOther.fullName;
            if (String.IsNullOrEmpty(jobTitle)) jobTitle = iOther.jobTitle;
            if (String.IsNullOrEmpty(company)) company = iOther.company;
            if (String.IsNullOrEmpty(group)) group = iOther.group;
            if (String.IsNullOrEmpty(nickname)) nickname = iOther.nickname;
            if (birthday == DateTime.MinValue) birthday = iOther.birthday;
            if (pictureData == null || pictureData.Length == 0) pictureData = iOther.pictureData;
            if (logoData == null || logoData.Length == 0) logoData = iOther.logoData;
            eMails = MergeList(eMails, iOther.eMails, false);
            phoneNumbers = MergeList(phoneNumbers, iOther.phoneNumbers, true);
            urls = MergeList(urls, iOther.urls, false);
            ims = MergeList(ims, iOther.ims, false);
            List<PostalAddress> addresses = new List<PostalAddress>(mailAddresses);
            foreach (PostalAddress a in iOther.mailAddresses)
            {
                if (!ContainsValue(mailAddresses, a.Value, false))
                {
                    addresses.Add((PostalAddress)a.Clone());
                }
            }
            mailAddresses = addresses.ToArray();
        }

        /// <summary>
        /// Replaces every field by the values of iCopyOf.
        /// </summary>
        public void CopyFrom(Contact iCopyOf)
        {
            if (iCopyOf == null || ReferenceEquals(iCopyOf, this))
            {
                return;
            }
            lastName = iCopyOf.lastName;
            note = iCopyOf.note;
            firstName = iCopyOf.firstName;
            fullName = iCopyOf.fullName;
            jobTitle = iCopyOf.jobTitle;
            company = iCopyOf.company;
            group = iCopyOf.group;
            nickname = iCopyOf.nickname;
            birthday = iCopyOf.birthday;
            pictureData = iCopyOf.pictureData;
            logoData = iCopyOf.logoData;
            eMails = CloneList(iCopyOf.eMails);
            phoneNumbers = CloneList(iCopyOf.phoneNumbers);
            urls = CloneList(iCopyOf.urls);
            ims = CloneList(iCopyOf.ims);
            List<PostalAddress> addresses = new List<PostalAddress>();
            foreach (PostalAddress a in iCopyOf.mailAddresses)
            {
                addresses.Add((PostalAddress)a.Clone());
            }
            mailAddresses = addresses.ToArray();
            ReleasePicture();
        }

        /// <summary>
        /// Overwrites this contact with iSource (used when a copy replaces an existing entry).
        /// </summary>
        public virtual void OverwriteWith(Contact iSource)
        {
            CopyFrom(iSource);
        }

        /// <summary>
        /// Drops what a store cannot keep: unsupported fields are cleared, texts cut to the allowed
        /// length and lists cut to the allowed count.
        /// </summary>
        public void ApplyCapabilities(k.Capabilities iCaps)
        {
            if (iCaps == null)
            {
                return;
            }
            lastName = iCaps.Limit(CapabilityFlag.NOM, lastName);
            firstName = iCaps.Limit(CapabilityFlag.PRENOM, firstName);
            fullName = iCaps.Limit(CapabilityFlag.DISPLAYNAME, fullName);
            jobTitle = iCaps.Limit(CapabilityFlag.TITRE, jobTitle);
            company = iCaps.Limit(CapabilityFlag.COMPANY, company);
            note = iCaps.Limit(CapabilityFlag.NOTE, note);
            group = iCaps.Limit(CapabilityFlag.GROUP, group);
            phoneNumbers = iCaps.Limit(CapabilityFlag.PHONE, phoneNumbers);
            eMails = iCaps.Limit(CapabilityFlag.EMAIL, eMails);
            urls = iCaps.Limit(CapabilityFlag.WEBSITE, urls);
            ims = iCaps.Limit(CapabilityFlag.IMADDRESS, ims);
            mailAddresses = iCaps.Limit(CapabilityFlag.ADDR, mailAddresses);
            if (!iCaps.IsSupported(CapabilityFlag.BIRTHDAY))
            {
                birthday = DateTime.MinValue;
            }
            if (!iCaps.AcceptsImage(pictureData))
            {
                pictureData = null;
                ReleasePicture();
            }
            if (!iCaps.AcceptsImage(logoData))
            {
                logoData = null;
            }
        }

        public void D(k.Capabilities iCaps)
        {
            ApplyCapabilities(iCaps);
        }

        /// <summary>
        /// Gives the national phone numbers the international prefix iPrefix: iPattern's group
        /// "number" is the part kept ("0612 34" with "[^1-9(]*(?&lt;number&gt;.*)" and "+33" gives
        /// "+33612 34"). Numbers starting with '+' stay as they are; the new numbers are cut to the
        /// length iCaps allows. True when a number changed.
        /// </summary>
        public bool AddInternationalPrefix(string iPattern, string iPrefix, k.Capabilities iCaps)
        {
            bool changed = false;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(iPattern);
            foreach (TypedValue number in phoneNumbers)
            {
                string value = number.Value ?? "";
                if (value.Length == 0 || value.StartsWith("+"))
                {
                    continue;
                }
                System.Text.RegularExpressions.Match match = regex.Match(value);
                if (!match.Success)
                {
                    continue;
                }
                string international = iPrefix + match.Groups["number"].Value;
                if (iCaps != null)
                {
                    international = iCaps.Limit(CapabilityFlag.PHONE, international);
                }
                if (international != value)
                {
                    number.Value = international;
                    changed = true;
                }
            }
            return changed;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes the contact in the engine's binary form.
        /// </summary>
        public virtual void WriteTo(Stream oStream)
        {
            ContactWriter w = new ContactWriter(oStream);
            w.Write(FormatVersion);
            WriteFields(w);
            w.Flush();
        }

        /// <summary>
        /// Reads a contact written by WriteTo; false when the data is not readable.
        /// </summary>
        public virtual bool ReadFrom(Stream iStream)
        {
            ContactReader r = new ContactReader(iStream);
            try
            {
                int version = r.ReadByte();
                if (version > 1)
                {
                    return false;
                }
                ReadFields(r);
                if (version >= 1)
                {
                    meId = r.ReadString();
                }
                ReleasePicture();
                return true;
            }
            catch (SystemException)
            {
                return false;
            }
        }

        protected void WriteFields(ContactWriter w)
        {
            w.Write(lastName);
            w.Write(firstName);
            w.Write(fullName);
            w.Write(jobTitle);
            w.Write(company);
            w.Write(group);
            w.WriteDate(birthday);
            w.WriteByteArray(pictureData);
            w.WriteByteArray(logoData);
            w.WriteTypedValues(eMails);
            w.WriteTypedValues(phoneNumbers);
            w.WriteTypedValues(urls);
            w.WriteTypedValues(ims);
            w.WritePostalAddresses(mailAddresses);
            w.Write(note);
        }

        protected void ReadFields(ContactReader r)
        {
            lastName = r.ReadString();
            firstName = r.ReadString();
            fullName = r.ReadString();
            jobTitle = r.ReadString();
            company = r.ReadString();
            group = r.ReadString();
            birthday = r.ReadDate();
            pictureData = r.ReadByteArray();
            logoData = r.ReadByteArray();
            eMails = r.ReadTypedValues();
            phoneNumbers = r.ReadTypedValues();
            urls = r.ReadTypedValues();
            ims = r.ReadTypedValues();
            mailAddresses = r.ReadPostalAddresses();
            note = r.ReadString();
        }

        public void A(Stream oStream)
        {
            WriteTo(oStream);
        }

        public bool a(Stream iStream)
        {
            return ReadFrom(iStream);
        }

        public void Deserialize(Stream iStream)
        {
            ReadFrom(iStream);
        }

        /// <summary>
        /// The contact in its binary form.
        /// </summary>
        public byte[] SerializedValue
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                WriteTo(ms);
                return ms.ToArray();
            }
        }

        #endregion

        #region vCard

        /// <summary>
        /// Writes the contact into a vCard, replacing the fields it had.
        /// </summary>
        public void WriteToVCard(Connections.ContactVCard oCard)
        {
            if (oCard == null)
            {
                return;
            }
            oCard.ClearFields();
            oCard.AddField(new App.Configuration.VCardField("N", lastName + "\x1" + firstName + "\x1\x1\x1"));
            AddText(oCard, "FN", FullName);
            AddText(oCard, "TITLE", jobTitle);
            AddText(oCard, "ORG", company);
            AddText(oCard, "NOTE", note);
            AddText(oCard, "CATEGORIES", group);
            if (birthday != DateTime.MinValue)
            {
                oCard.AddField(new App.Configuration.VCardField("BDAY", App.Configuration.VCard.FormatDate(birthday)));
            }
            if (pictureData != null && pictureData.Length > 0)
            {
                oCard.AddField(new App.Configuration.VCardField("PHOTO", pictureData));
            }
            if (logoData != null && logoData.Length > 0)
            {
                oCard.AddField(new App.Configuration.VCardField("LOGO", logoData));
            }
            AddList(oCard, "TEL", phoneNumbers);
            AddList(oCard, "EMAIL", eMails);
            AddList(oCard, "URL", urls);
            AddList(oCard, "X-IM", ims);
            foreach (PostalAddress a in mailAddresses)
            {
                App.Configuration.VCardField f = new App.Configuration.VCardField("ADR", String.Join("\x1", a.Parts.ToArray()));
                AddTypes(f, a.AddrType);
                oCard.AddField(f);
            }
        }

        /// <summary>
        /// Replaces the contact's fields by those of a vCard.
        /// </summary>
        public void ReadFromVCard(Connections.ContactVCard iCard)
        {
            if (iCard == null)
            {
                return;
            }
            string[] n = SplitEscaped(iCard.GetText("N"));
            lastName = n.Length > 0 ? n[0] : "";
            firstName = n.Length > 1 ? n[1] : "";
            fullName = iCard.GetText("FN");
            jobTitle = iCard.GetText("TITLE");
            company = SplitEscaped(iCard.GetText("ORG"))[0];
            note = Unescape(iCard.GetText("NOTE"));
            group = Unescape(iCard.GetText("CATEGORIES"));
            string bday = iCard.GetText("BDAY");
            birthday = String.IsNullOrEmpty(bday) ? DateTime.MinValue : App.Configuration.VCard.ParseDate(bday);
            pictureData = iCard.GetFieldBytes("PHOTO");
            logoData = iCard.GetFieldBytes("LOGO");
            phoneNumbers = ReadList(iCard, "TEL");
            eMails = ReadList(iCard, "EMAIL");
            urls = ReadList(iCard, "URL");
            ims = ReadList(iCard, "X-IM");
            List<PostalAddress> addresses = new List<PostalAddress>();
            foreach (App.Configuration.VCardField f in iCard.GetFields("ADR"))
            {
                string[] p = SplitEscaped(f.Text);
                Array.Resize(ref p, 7);
                addresses.Add(new PostalAddress(ReadTypes(f), p[0], p[1], p[2], p[3], p[4], p[5], p[6]));
            }
            mailAddresses = addresses.ToArray();
            ReleasePicture();
        }

        private static readonly string[] TypeNames = { "PREF", "HOME", "WORK", "FAX", "CELL", "PAGER", "X-COMPANY" };

        private static void AddText(Connections.ContactVCard oCard, string iName, string iText)
        {
            if (!String.IsNullOrEmpty(iText))
            {
                oCard.AddField(new App.Configuration.VCardField(iName, iText));
            }
        }

        private static void AddList(Connections.ContactVCard oCard, string iName, TypedValue[] iValues)
        {
            foreach (TypedValue v in iValues)
            {
                App.Configuration.VCardField f = new App.Configuration.VCardField(iName, v.Value);
                AddTypes(f, v.AddrType);
                oCard.AddField(f);
            }
        }

        private static void AddTypes(App.Configuration.VCardField f, int iType)
        {
            for (int b = 0; b < TypeNames.Length; b++)
            {
                if ((iType & (1 << b)) != 0)
                {
                    f.AddProperty(new App.Configuration.VCardProperty(TypeNames[b]));
                }
            }
        }

        private static int ReadTypes(App.Configuration.VCardField f)
        {
            int type = 0;
            foreach (App.Configuration.VCardProperty p in f.Properties)
            {
                foreach (string name in (p.Value == null ? p.Name : p.Value).Split(','))
                {
                    int b = Array.IndexOf(TypeNames, name.Trim().ToUpperInvariant());
                    if (b >= 0)
                    {
                        type |= 1 << b;
                    }
                }
            }
            return type;
        }

        private static TypedValue[] ReadList(Connections.ContactVCard iCard, string iName)
        {
            List<TypedValue> r = new List<TypedValue>();
            foreach (App.Configuration.VCardField f in iCard.GetFields(iName))
            {
                r.Add(new TypedValue(ReadTypes(f), f.Text));
            }
            return r.ToArray();
        }

        private static string Unescape(string s)
        {
            return (s ?? "").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\");
        }

        /// <summary>
        /// The components of a structured field as the vCard reader gives them: split at \x1
        /// (an unescaped ';' of the file), a literal ';' already unescaped.
        /// </summary>
        private static string[] SplitEscaped(string s)
        {
            return (s ?? "").Split('\x1');
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Keeps the digits of a phone number and a leading '+', so "+33 (1) 23-45" gives
        /// "+3312345".
        /// </summary>
        public static string Normalize(string iNumber)
        {
            if (iNumber == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in iNumber.Trim())
            {
                if (Char.IsDigit(c) || (c == '+' && sb.Length == 0) || c == '*' || c == '#')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return FullName;
        }

        private string[] Scalars()
        {
            return new string[] { lastName, firstName, fullName, jobTitle, company, group, note };
        }

        private static string Trimmed(string s)
        {
            return (s ?? "").Trim();
        }

        private static string NormalizeName(string s)
        {
            return String.Join(" ", Trimmed(s).ToLowerInvariant().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static bool Differs(string a, string b)
        {
            return !String.IsNullOrEmpty(a) && !String.IsNullOrEmpty(b) && String.Compare(Trimmed(a), Trimmed(b), StringComparison.OrdinalIgnoreCase) != 0;
        }

        private static int Count(TypedValue[] iValues)
        {
            int n = 0;
            foreach (TypedValue v in iValues)
            {
                if (v != null && !String.IsNullOrEmpty(v.Value)) n++;
            }
            return n;
        }

        private static string Preferred(TypedValue[] iValues)
        {
            foreach (TypedValue v in iValues)
            {
                if (v != null && v.IsPreferred) return v.Value;
            }
            foreach (TypedValue v in iValues)
            {
                if (v != null) return v.Value;
            }
            return null;
        }

        private static string Key(string iValue, bool iPhone)
        {
            return iPhone ? Normalize(iValue) : Trimmed(iValue).ToLowerInvariant();
        }

        private static bool ContainsValue(TypedValue[] iValues, string iValue, bool iPhone)
        {
            string key = Key(iValue, iPhone);
            foreach (TypedValue v in iValues)
            {
                if (v != null && Key(v.Value, iPhone) == key) return true;
            }
            return false;
        }

        private static bool SharesValue(TypedValue[] a, TypedValue[] b, bool iPhone)
        {
            foreach (TypedValue v in a)
            {
                if (v != null && Key(v.Value, iPhone).Length > 0 && ContainsValue(b, v.Value, iPhone)) return true;
            }
            return false;
        }

        private static bool ContainsAll(TypedValue[] iMine, TypedValue[] iTheirs, bool iPhone)
        {
            foreach (TypedValue v in iTheirs)
            {
                if (v != null && Key(v.Value, iPhone).Length > 0 && !ContainsValue(iMine, v.Value, iPhone)) return false;
            }
            return true;
        }

        private static TypedValue[] MergeList(TypedValue[] iMine, TypedValue[] iTheirs, bool iPhone)
        {
            List<TypedValue> r = new List<TypedValue>(iMine);
            foreach (TypedValue v in iTheirs)
            {
                if (v != null && Key(v.Value, iPhone).Length > 0 && !ContainsValue(r.ToArray(), v.Value, iPhone))
                {
                    TypedValue copy = v.Clone();
                    copy.AddrType &= ~PreferredBit;
                    r.Add(copy);
                }
            }
            return r.ToArray();
        }

        private static TypedValue[] CloneList(TypedValue[] iValues)
        {
            List<TypedValue> r = new List<TypedValue>();
            foreach (TypedValue v in iValues)
            {
                if (v != null) r.Add(v.Clone());
            }
            return r.ToArray();
        }

        #endregion
    }
}
