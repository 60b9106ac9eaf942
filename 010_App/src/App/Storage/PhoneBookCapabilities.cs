/*
 * Holds the limits a phone book store reports for contact fields and converts them to a versioned
 * binary record and back. SerializeTo writes a version byte and then each limit in one fixed
 * order. DeserializeFrom reads them back in that order, and takes the later-added fields only when
 * the stored version is high enough. The phone, address, email, URL and IM kinds each keep an int
 * of flag bits plus an optional per-slot flags array. When that array is present, its length
 * replaces the stored maximum count and BuildCapsBits derives the int from it. CapsToString
 * renders either form as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace App.Storage
{
    public class PhoneBookCapabilities
    {
        /// <summary>
        /// Marker bits far above the flag range; BuildCapsBits starts with all three set and clears
        /// them according to the entries of a flags array.
        /// </summary>
        public const int MultipleFlagsBit = 0x40000000;
        public const int NoFlagsBit = 0x20000000;
        public const int CountMismatchBit = 0x10000000;
        /// <summary>
        /// Written as the first byte of every record; DeserializeFrom accepts any version up to
        /// this one and refuses higher ones, so new fields have to be appended at the end of
        /// SerializeTo and read back under a matching version test.
        /// </summary>
        protected const int CurrentVersion = 5;
        public const int DefaultMaxEmailLen = 120;
        public const int DefaultMaxUrlLen = 120;
        public const int DefaultMaxPictWidth = 999;
        public const int DefaultMaxPictHeight = 999;

        protected bool BirthdayEnabled;
        protected int MaxNameLength;
        protected int MaxUnicodeNameLength;
        protected int MaxFirstNameLength;
        protected int MaxFullNameLength;
        protected int MaxJobTitleLength;
        protected int MaxCompanyLength;
        protected int MaxGroupLength;
        protected int MaxPictureBytes;
        protected int MaxLogoBytes;
        protected int MaxNoteLength;
        protected int MinPhoneCount;
        /// <summary>
        /// Only reported while PhoneCapsArray is null; otherwise MaxPhone gives the array length,
        /// and the same holds for the other *Stored counts and their arrays.
        /// </summary>
        protected int MaxPhoneStored;
        protected int MaxPhoneLength;
        /// <summary>
        /// CapabilityFlags bits; while PhoneCapsArray is set they are rebuilt by BuildCapsBits and
        /// then also carry the marker bits.
        /// </summary>
        protected int PhoneCapsBits;
        protected CapabilityFlags[] PhoneCapsArray;
        protected int MaxEmailStored;
        protected int MaxEmailLength;
        protected int EmailCapsBits;
        protected CapabilityFlags[] EmailCapsArray;
        protected int MaxAddressStored;
        protected int MaxAddressLength;
        protected int MaxAddrPoBoxLength;
        protected int MaxAddrExtendedLength;
        protected int MaxAddrStreetLength;
        protected int MaxAddrLocalityLength;
        protected int MaxAddrRegionLength;
        protected int MaxAddrPostalCodeLength;
        protected int MaxAddrCountryLength;
        protected int AddressCapsBits;
        protected CapabilityFlags[] AddressCapsArray;
        protected int MaxUrlStored;
        protected int MaxUrlLength;
        protected int UrlCapsBits;
        protected CapabilityFlags[] UrlCapsArray;
        protected int MaxIMStored;
        protected int MaxIMLength;
        protected int IMCapsBits;
        protected CapabilityFlags[] IMCapsArray;
        protected string NamePattern = ".*";
        /// <summary>
        /// Starts empty rather than null because SerializeTo reads its Length and writes each
        /// element without a null test.
        /// </summary>
        protected string[] ExtraNames = new string[0];
        protected bool PictureWritable = true;
        protected string PhoneCharSet = "0123456789+#*";
        protected int PrefPictureWidth = 120;
        protected int PrefPictureHeight = 120;
        protected int MaxPictureWidth = 999;
        protected int MaxPictureHeight = 999;
        protected bool EmptyNameAllowed = true;

        public PhoneBookCapabilities()
        {
        }

        /// <summary>
        /// Reads one count byte and then that many single-byte flags, mirroring WriteCapsArray; a
        /// count of 255 means no array and yields null. For example the bytes 02 02 04 give { Home,
        /// Work }.
        /// </summary>
        protected CapabilityFlags[] ReadCapsArray(BinaryReader iReader)
        {
            List<CapabilityFlags> lCaps = new List<CapabilityFlags>();
            byte lCount = iReader.ReadByte();
            if (lCount == 255)
                return null;
            for (byte i = 0; i < lCount; i++)
                lCaps.Add((CapabilityFlags)iReader.ReadByte());
            return lCaps.ToArray();
        }

        protected void WriteCapsArray(BinaryWriter iWriter, CapabilityFlags[] iCaps)
        {
            if (iCaps == null)
            {
                // 255 is reserved as the null marker, so a real array never announces 255 entries.
                iWriter.Write((byte)255);
                return;
            }
            int lCount = iCaps.Length;
            // Longer arrays are cut to their first 254 entries to stay clear of the null marker;
            // an array of 300 writes a count of 254 and only those 254 flags.
            if (lCount >= 255)
                lCount = 254;
            iWriter.Write((byte)lCount);
            // Each flag is cast to a byte, so bits from Voice (256) upward are dropped; Voice|Home
            // is written as 2.
            for (byte i = 0; i < lCount; i++)
                iWriter.Write((byte)iCaps[i]);
        }

        /// <summary>
        /// Writes the fields in the exact order DeserializeFrom reads them, with the version-gated
        /// tail (extra names, minimum phone count, flag arrays, Unicode name length, empty-name
        /// flag) after the fields every version has. Strings use BinaryWriter's length-prefixed
        /// form, which ReadString expects.
        /// </summary>
        public virtual void SerializeTo(Stream oStream)
        {
            BinaryWriter lWriter = new BinaryWriter(oStream);
            lWriter.Write((byte)CurrentVersion);
            lWriter.Write(BirthdayEnabled);
            lWriter.Write(MaxNameLength);
            lWriter.Write(MaxFirstNameLength);
            lWriter.Write(MaxFullNameLength);
            lWriter.Write(NamePattern);
            lWriter.Write(MaxJobTitleLength);
            lWriter.Write(MaxCompanyLength);
            lWriter.Write(MaxGroupLength);
            lWriter.Write(MaxPictureBytes);
            lWriter.Write(MaxLogoBytes);
            lWriter.Write(MaxNoteLength);
            // MaxPhone rather than MaxPhoneStored is written, so a present array writes its
            // length; the byte cast keeps only the low eight bits, so a count of 300 would be
            // stored as 44.
            lWriter.Write((byte)MaxPhone);
            lWriter.Write(MaxPhoneLength);
            lWriter.Write(PhoneCapsBits);
            lWriter.Write(PhoneCharSet);
            lWriter.Write((byte)MaxAddress);
            lWriter.Write(MaxAddrPoBoxLength);
            lWriter.Write(MaxAddrExtendedLength);
            lWriter.Write(MaxAddrStreetLength);
            lWriter.Write(MaxAddrLocalityLength);
            lWriter.Write(MaxAddrRegionLength);
            lWriter.Write(MaxAddrPostalCodeLength);
            lWriter.Write(MaxAddrCountryLength);
            lWriter.Write(AddressCapsBits);
            lWriter.Write((byte)MaxEmail);
            lWriter.Write(MaxEmailLength);
            lWriter.Write(EmailCapsBits);
            lWriter.Write((byte)MaxUrl);
            lWriter.Write(MaxUrlLength);
            lWriter.Write(UrlCapsBits);
            lWriter.Write((byte)MaxIM);
            lWriter.Write(MaxIMLength);
            lWriter.Write(IMCapsBits);
            lWriter.Write(PrefPictureWidth);
            lWriter.Write(PrefPictureHeight);
            lWriter.Write(MaxPictureWidth);
            lWriter.Write(MaxPictureHeight);
            // A full Int32 name count precedes the names; each name must be non-null, since
            // BinaryWriter.Write(string) rejects null.
            lWriter.Write(ExtraNames.Length);
            for (int i = 0; i < ExtraNames.Length; i++)
                lWriter.Write(ExtraNames[i]);
            lWriter.Write((byte)MinPhoneCount);
            // The five arrays go out in phone, address, email, URL, IM order, which the reader
            // must match.
            WriteCapsArray(lWriter, PhoneCapsArray);
            WriteCapsArray(lWriter, AddressCapsArray);
            WriteCapsArray(lWriter, EmailCapsArray);
            WriteCapsArray(lWriter, UrlCapsArray);
            WriteCapsArray(lWriter, IMCapsArray);
            lWriter.Write(MaxUnicodeNameLength);
            lWriter.Write(EmptyNameAllowed);
            // The writer is flushed but not disposed, so the caller's stream stays open.
            lWriter.Flush();
        }

        /// <summary>
        /// Returns true only when the version byte is at most CurrentVersion and every field for
        /// that version was read. Fields are assigned as they are read. A stream that ends early
        /// throws EndOfStreamException, a SystemException that the catch swallows. The method then
        /// returns false, but the fields read before that point keep their new values.
        /// </summary>
        public virtual bool DeserializeFrom(Stream iStream)
        {
            bool lResult = false;
            BinaryReader lReader = new BinaryReader(iStream);
            try
            {
                int lVersion = lReader.ReadByte();
                // A newer record is refused at once; only its version byte has been consumed and
                // no field changes.
                if (lVersion <= CurrentVersion)
                {
                    BirthdayEnabled = lReader.ReadBoolean();
                    MaxNameLength = lReader.ReadInt32();
                    MaxFirstNameLength = lReader.ReadInt32();
                    MaxFullNameLength = lReader.ReadInt32();
                    NamePattern = lReader.ReadString();
                    MaxJobTitleLength = lReader.ReadInt32();
                    MaxCompanyLength = lReader.ReadInt32();
                    MaxGroupLength = lReader.ReadInt32();
                    MaxPictureBytes = lReader.ReadInt32();
                    MaxLogoBytes = lReader.ReadInt32();
                    MaxNoteLength = lReader.ReadInt32();
                    MaxPhoneStored = lReader.ReadByte();
                    MaxPhoneLength = lReader.ReadInt32();
                    PhoneCapsBits = lReader.ReadInt32();
                    PhoneCharSet = lReader.ReadString();
                    MaxAddressStored = lReader.ReadByte();
                    MaxAddrPoBoxLength = lReader.ReadInt32();
                    MaxAddrExtendedLength = lReader.ReadInt32();
                    MaxAddrStreetLength = lReader.ReadInt32();
                    MaxAddrLocalityLength = lReader.ReadInt32();
                    MaxAddrRegionLength = lReader.ReadInt32();
                    MaxAddrPostalCodeLength = lReader.ReadInt32();
                    MaxAddrCountryLength = lReader.ReadInt32();
                    AddressCapsBits = lReader.ReadInt32();
                    MaxEmailStored = lReader.ReadByte();
                    MaxEmailLength = lReader.ReadInt32();
                    EmailCapsBits = lReader.ReadInt32();
                    MaxUrlStored = lReader.ReadByte();
                    MaxUrlLength = lReader.ReadInt32();
                    UrlCapsBits = lReader.ReadInt32();
                    MaxIMStored = lReader.ReadByte();
                    MaxIMLength = lReader.ReadInt32();
                    IMCapsBits = lReader.ReadInt32();
                    PrefPictureWidth = lReader.ReadInt32();
                    PrefPictureHeight = lReader.ReadInt32();
                    MaxPictureWidth = lReader.ReadInt32();
                    MaxPictureHeight = lReader.ReadInt32();
                    // Version 0 records carry no extra names, so the array is reset to empty
                    // instead of keeping older contents.
                    if (lVersion >= 1)
                    {
                        int lCount = lReader.ReadInt32();
                        ExtraNames = new string[lCount];
                        for (int i = 0; i < lCount; i++)
                            ExtraNames[i] = lReader.ReadString();
                    }
                    else
                    {
                        ExtraNames = new string[0];
                    }
                    // For older versions MinPhoneCount and the gated fields below keep whatever
                    // values they had before. Version 0 is the one case where ExtraNames is reset.
                    // Below version 3 the flag arrays are left as they were, even though the caps
                    // bits were just replaced from the stream.
                    if (lVersion >= 2)
                        MinPhoneCount = lReader.ReadByte();
                    if (lVersion >= 3)
                    {
                        // Assigning through the Ext properties re-runs BuildCapsBits, so a
                        // non-null array read here replaces the caps bits read earlier for that
                        // kind; a null array leaves those bits as read.
                        PhoneCapsExt = ReadCapsArray(lReader);
                        AddressCapsExt = ReadCapsArray(lReader);
                        EmailCapsExt = ReadCapsArray(lReader);
                        UrlCapsExt = ReadCapsArray(lReader);
                        IMCapsExt = ReadCapsArray(lReader);
                    }
                    if (lVersion >= 4)
                        MaxUnicodeNameLength = lReader.ReadInt32();
                    if (lVersion >= 5)
                        EmptyNameAllowed = lReader.ReadBoolean();
                    lResult = true;
                }
            }
            catch (SystemException)
            {
            }
            return lResult;
        }

        private bool HasBirthday
        {
            get { return BirthdayEnabled; }
            set { BirthdayEnabled = value; }
        }

        private int MaxNameLen
        {
            get { return MaxNameLength; }
            set { MaxNameLength = value; }
        }

        public int MaxUnicodeNameLen
        {
            get { return MaxUnicodeNameLength; }
            set { MaxUnicodeNameLength = value; }
        }

        public string Name_AllowedCharsPattern
        {
            get { return NamePattern; }
            set { NamePattern = value; }
        }

        private int MaxFirstNameLen
        {
            get { return MaxFirstNameLength; }
            set { MaxFirstNameLength = value; }
        }

        private int MaxFullNameLen
        {
            get { return MaxFullNameLength; }
            set { MaxFullNameLength = value; }
        }

        private int MaxJobTitleLen
        {
            get { return MaxJobTitleLength; }
            set { MaxJobTitleLength = value; }
        }

        private int MaxCompanyLen
        {
            get { return MaxCompanyLength; }
            set { MaxCompanyLength = value; }
        }

        private int MaxGroupLen
        {
            get { return MaxGroupLength; }
            set { MaxGroupLength = value; }
        }

        public bool CanWritePicture
        {
            // Needs both a positive MaxPictureSize and the writable flag; the setter only changes
            // the flag, so setting true while MaxPictureSize is 0 still reads false.
            get { return MaxPictureBytes > 0 && PictureWritable; }
            set { PictureWritable = value; }
        }

        public int MaxPictureSize
        {
            get { return MaxPictureBytes; }
            set { MaxPictureBytes = value; }
        }

        public int MaxLogoSize
        {
            get { return MaxLogoBytes; }
            set { MaxLogoBytes = value; }
        }

        private int MaxNoteLen
        {
            get { return MaxNoteLength; }
            set { MaxNoteLength = value; }
        }

        private int MinPhone
        {
            get { return MinPhoneCount; }
            set { MinPhoneCount = value; }
        }

        /// <summary>
        /// The array length takes precedence, so assigning this property changes nothing visible
        /// while PhoneCapsArray is non-null.
        /// </summary>
        private int MaxPhone
        {
            get
            {
                if (PhoneCapsArray != null)
                    return PhoneCapsArray.Length;
                return MaxPhoneStored;
            }
            set { MaxPhoneStored = value; }
        }

        private int MaxPhoneLen
        {
            get { return MaxPhoneLength; }
            set { MaxPhoneLength = value; }
        }

        private int PhoneCaps
        {
            get { return PhoneCapsBits; }
            // With no array the value is stored as given; with an array the value passed in is
            // ignored and the bits are derived from the array alone.
            set { PhoneCapsBits = BuildCapsBits(value, PhoneCapsArray); }
        }

        private CapabilityFlags[] PhoneCapsExt
        {
            get { return PhoneCapsArray; }
            set
            {
                PhoneCapsArray = value;
                // Re-assigning the current bits through PhoneCaps recomputes them from the new
                // array, which must be stored first or BuildCapsBits would see the old one; the
                // other four Ext setters follow the same order.
                PhoneCaps = PhoneCapsBits;
            }
        }

        public string PhoneAllowedChars
        {
            get { return PhoneCharSet; }
            set { PhoneCharSet = value; }
        }

        private int MaxEmail
        {
            get
            {
                if (EmailCapsArray != null)
                    return EmailCapsArray.Length;
                return MaxEmailStored;
            }
            set { MaxEmailStored = value; }
        }

        private int MaxEmailLen
        {
            get { return MaxEmailLength; }
            set { MaxEmailLength = value; }
        }

        private int EmailCaps
        {
            get { return EmailCapsBits; }
            set { EmailCapsBits = BuildCapsBits(value, EmailCapsArray); }
        }

        private CapabilityFlags[] EmailCapsExt
        {
            get { return EmailCapsArray; }
            set
            {
                EmailCapsArray = value;
                EmailCaps = EmailCapsBits;
            }
        }

        private int MaxUrl
        {
            get
            {
                if (UrlCapsArray != null)
                    return UrlCapsArray.Length;
                return MaxUrlStored;
            }
            set { MaxUrlStored = value; }
        }

        private int MaxUrlLen
        {
            get { return MaxUrlLength; }
            set { MaxUrlLength = value; }
        }

        private int UrlCaps
        {
            get { return UrlCapsBits; }
            set { UrlCapsBits = BuildCapsBits(value, UrlCapsArray); }
        }

        private CapabilityFlags[] UrlCapsExt
        {
            get { return UrlCapsArray; }
            set
            {
                UrlCapsArray = value;
                UrlCaps = UrlCapsBits;
            }
        }

        private int MaxIM
        {
            get
            {
                if (IMCapsArray != null)
                    return IMCapsArray.Length;
                return MaxIMStored;
            }
            set { MaxIMStored = value; }
        }

        private int MaxIMLen
        {
            get { return MaxIMLength; }
            set { MaxIMLength = value; }
        }

        private int IMCaps
        {
            get { return IMCapsBits; }
            set { IMCapsBits = BuildCapsBits(value, IMCapsArray); }
        }

        private CapabilityFlags[] IMCapsExt
        {
            get { return IMCapsArray; }
            set
            {
                IMCapsArray = value;
                IMCaps = IMCapsBits;
            }
        }

        public int PrefPictWidth
        {
            get { return PrefPictureWidth; }
            set { PrefPictureWidth = value; }
        }

        public int PrefPictHeight
        {
            get { return PrefPictureHeight; }
            set { PrefPictureHeight = value; }
        }

        public int MaxPictWidth
        {
            get { return MaxPictureWidth; }
            set { MaxPictureWidth = value; }
        }

        public int MaxPictHeight
        {
            get { return MaxPictureHeight; }
            set { MaxPictureHeight = value; }
        }

        private int MaxAddress
        {
            get
            {
                if (AddressCapsArray != null)
                    return AddressCapsArray.Length;
                return MaxAddressStored;
            }
            set { MaxAddressStored = value; }
        }

        private int MaxAddressLen
        {
            get { return MaxAddressLength; }
            set { MaxAddressLength = value; }
        }

        private int MaxAddrPOBoxLen
        {
            get { return MaxAddrPoBoxLength; }
            set { MaxAddrPoBoxLength = value; }
        }

        private int MaxAddrExtendedLen
        {
            get { return MaxAddrExtendedLength; }
            set { MaxAddrExtendedLength = value; }
        }

        private int MaxAddrStreetLen
        {
            get { return MaxAddrStreetLength; }
            set { MaxAddrStreetLength = value; }
        }

        private int MaxAddrLocalityLen
        {
            get { return MaxAddrLocalityLength; }
            set { MaxAddrLocalityLength = value; }
        }

        private int MaxAddrRegionLen
        {
            get { return MaxAddrRegionLength; }
            set { MaxAddrRegionLength = value; }
        }

        private int MaxAddrPostalCodeLen
        {
            get { return MaxAddrPostalCodeLength; }
            set { MaxAddrPostalCodeLength = value; }
        }

        private int MaxAddrCountryLen
        {
            get { return MaxAddrCountryLength; }
            set { MaxAddrCountryLength = value; }
        }

        private int AddressCaps
        {
            get { return AddressCapsBits; }
            set { AddressCapsBits = BuildCapsBits(value, AddressCapsArray); }
        }

        private CapabilityFlags[] AddressCapsExt
        {
            get { return AddressCapsArray; }
            set
            {
                AddressCapsArray = value;
                AddressCaps = AddressCapsBits;
            }
        }

        public bool EmptyNameSupported
        {
            get { return EmptyNameAllowed; }
            set { EmptyNameAllowed = value; }
        }

        /// <summary>
        /// Counts set bits in the low eight bits only, one per loop pass; 0x70000006 gives 2
        /// because the marker bits are never reached, and 0xFF gives 8.
        /// </summary>
        private static int CountBits(int iVal)
        {
            int lCount = 0;
            for (int i = 0; i < 8; i++)
            {
                lCount += iVal & 1;
                iVal >>= 1;
            }
            return lCount;
        }

        /// <summary>
        /// Builds a caps int from a per-slot flags array. The low seven bits become the union of
        /// all entries. NoFlagsBit survives only if no entry is empty in its low eight bits.
        /// MultipleFlagsBit survives only if no entry has more than one such bit. CountMismatchBit
        /// survives only if no entry has more than one bit and the union has as many bits as the
        /// array has entries.
        /// </summary>
        protected static int BuildCapsBits(int iCaps, CapabilityFlags[] iCapsExt)
        {
            if (iCapsExt == null)
                return iCaps;

            // Example { Home, Work }: the union is 6, no entry is empty or multi-bit, and 6 has 2
            // bits for 2 entries, giving 0x70000006; with { Home, Home } the union 2 has 1 bit for
            // 2 entries, so CountMismatchBit is cleared, giving 0x60000002.
            int lBits = MultipleFlagsBit | NoFlagsBit | CountMismatchBit;
            int lCap;
            foreach (CapabilityFlags lFlag in iCapsExt)
            {
                lCap = (int)lFlag;
                // Other (128) is left out of the union but still counts in the entry tests, which
                // look at eight bits, while Voice and higher take part in neither, so an entry
                // holding only Voice counts as empty.
                lBits |= lCap & 127;
                if (CountBits(lCap) == 0)
                    lBits &= ~NoFlagsBit;
                else if (CountBits(lCap) > 1)
                    lBits &= ~(MultipleFlagsBit | CountMismatchBit);
            }
            if (CountBits(lBits & 127) != iCapsExt.Length)
                lBits &= ~CountMismatchBit;
            return lBits;
        }

        /// <summary>
        /// With an array, each entry is formatted alone in angle brackets and the list is wrapped
        /// in square brackets, so { Home, Work|Fax } gives [&lt;Home&gt;&lt;Work,Fax&gt;] and the
        /// int is ignored. Without one, names are listed in bit order from Pref to Internet, and
        /// marker bits or bits above 2048 print nothing.
        /// </summary>
        public static string CapsToString(int iCaps, CapabilityFlags[] iCapsExt)
        {
            StringBuilder lText = new StringBuilder(1024);
            if (iCapsExt != null)
            {
                lText.Append("[");
                foreach (CapabilityFlags lFlag in iCapsExt)
                    lText.Append(CapsToString((int)lFlag, null));
                return lText.ToString() + "]";
            }
            lText.Append("<");
            if ((iCaps & 1) > 0)
                lText.Append("Pref,");
            if ((iCaps & 2) > 0)
                lText.Append("Home,");
            if ((iCaps & 4) > 0)
                lText.Append("Work,");
            if ((iCaps & 8) > 0)
                lText.Append("Fax,");
            if ((iCaps & 16) > 0)
                lText.Append("Cell,");
            if ((iCaps & 32) > 0)
                lText.Append("Assistant,");
            if ((iCaps & 64) > 0)
                lText.Append("Company,");
            if ((iCaps & 128) > 0)
                lText.Append("Other,");
            if ((iCaps & 256) > 0)
                lText.Append("Voice,");
            if ((iCaps & 512) > 0)
                lText.Append("Pager,");
            if ((iCaps & 1024) > 0)
                lText.Append("Car,");
            if ((iCaps & 2048) > 0)
                lText.Append("Internet,");
            // Drops the trailing comma, so 6 gives <Home,Work>; when no name was added the text is
            // only "<" and stays, giving <>.
            if (lText.Length > 1)
                lText.Remove(lText.Length - 1, 1);
            return lText.ToString() + ">";
        }

        /// <summary>
        /// Mobile is another name for Cell, and Count has the same value as Fax. The All_* values
        /// are unions of members: All_Tel 1567 is Pref, Home, Work, Fax, Cell, Pager and Car;
        /// All_EMail 2049 is Pref and Internet; All_Addr 7 is Pref, Home and Work; All 127 covers
        /// Pref through Company.
        /// </summary>
        [Flags]
        public enum CapabilityFlags : int
        {
            None = 0,
            Pref = 1,
            Home = 2,
            Work = 4,
            Fax = 8,
            Cell = 16,
            [Obsolete("Use Cell not Mobile!")]
            Mobile = 16,
            Assistant = 32,
            Company = 64,
            Other = 128,
            Voice = 256,
            Pager = 512,
            Car = 1024,
            Internet = 2048,
            Count = 8,
            All_Tel = 1567,
            All_EMail = 2049,
            All_Addr = 7,
            All = 127,
        }
    }
}
