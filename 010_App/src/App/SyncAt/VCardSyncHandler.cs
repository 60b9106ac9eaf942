/*
 * Serves device contacts as vCards through a PhoneSyncClient. When the agent's Version is at least
 * 0xc8 it uses the category commands on "VCARDS"; otherwise it uses the phonebook commands, and it
 * makes that choice per call for counts, listing, reading and deleting. Initialize reads counts
 * and a capability vCard, and ParseFieldLayout turns each capability field into a count, a type
 * bitmask and per-component lengths that fill caps. ReadCardCore and WriteCardCore convert between
 * device cards and VCard objects, handling the photo in both directions.
 */
namespace App.SyncAt {
    using VCard = App.Configuration.VCard;
    using Animation;
    using App.Configuration;
    using App.Contacts;
    using App.Contacts2;
    using App.Core;
    using App.Storage;
    using CellBroadcast;
    using DriveSwitching;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The caps, encoderParams, totalRecords and maxRecords it fills are inherited from
    /// VCardProviderBase.
    /// </summary>
    public class VCardSyncHandler : VCardProviderBase {
        protected PhoneSyncClient SyncAgent;

        public VCardSyncHandler(SyncClientDriver iDriver, IConfigStore iCfg) : base(iCfg)
        {
            this.SyncAgent = iDriver.SyncAT;
        }

        /// <summary>
        /// Reads one capability field as slot lengths, a trailing count and type flags. For text
        /// "20;10:3" the count is 3 and oLengthes starts [20,10,0,...]. A null or non-text field
        /// gives count 0, caps 0 and all lengths 0, which the callers treat as unsupported or
        /// unlimited.
        /// </summary>
        protected static void ParseFieldLayout(VCardField iField, out int oCount, out int oCaps, out int[] oLengthes)
        {
            oLengthes = new int[10];
            oCount = 0;
            oCaps = 0;
            if ((iField != null) && iField.IsText)
            {
                // The \x0001 character is treated like ';', so both separate length slots.
                string str = iField.Text.Replace('\x0001', ';');
                Match match = Regex.Match(str, @"[\d]+$");
                if (match.Success)
                {
                    oCount = int.Parse(match.Value);
                }
                else
                {
                    // A field with no trailing digits counts as one entry.
                    oCount = 1;
                }
                // Takes everything before the last ':' that is followed only by digits. Without
                // such a colon no lengths are read.
                match = Regex.Match(str, @"(?<len>[^:]*):[\d]*$");
                if (match.Success)
                {
                    int index = 0;
                    // index advances even for empty pieces, so positions stay aligned: "20;;5"
                    // gives [20,0,5]. At most 10 slots are filled.
                    for (match = Regex.Match(match.Groups["len"].Value, @"(?<len>[^;]*);?"); match.Success && (index < 10); match = match.NextMatch(), index++)
                    {
                        if (match.Groups["len"].Value != "")
                        {
                            try
                            {
                                oLengthes[index] = int.Parse(match.Groups["len"].Value);
                            }
                            catch
                            {
                                break;
                            }
                        }
                    }
                }
                // Each type parameter maps to a bit: PREF 1, HOME 2, WORK 4, FAX 8, CELL 0x10.
                // Other names are ignored.
                foreach (VCardProperty parameter in iField.Properties)
                {
                    string name = parameter.Name;
                    if (name == null)
                    {
                        continue;
                    }
                    switch (name)
                    {
                        case "PREF":
                            oCaps |= 1;
                            break;
                        case "HOME":
                            oCaps |= 2;
                            break;
                        case "WORK":
                            oCaps |= 4;
                            break;
                        case "CELL":
                            oCaps |= 0x10;
                            break;
                        case "FAX":
                            oCaps |= 8;
                            break;
                    }
                }
            }
        }

        public override bool Initialize(Channel iChannel)
        {
            if (!base.Initialize(iChannel))
            {
                return false;
            }
            if (!this.SyncAgent.IsCategorySupported("VCARDS"))
            {
                return false;
            }
            // Version 0xc8 (200) and above use the category commands; lower versions use the
            // phonebook commands.
            if (this.SyncAgent.Version >= 0xc8)
            {
                // The count calls sit outside the try, so their exceptions reach the caller
                // instead of being swallowed.
                this.SyncAgent.GetCategoryCounts((AtChannel)iChannel, "VCARDS", out this.totalRecords, out this.maxRecords);
            }
            else
            {
                this.SyncAgent.GetPhonebookEntryCount((AtChannel)iChannel, out this.totalRecords, out this.maxRecords);
            }
            try
            {
                VCard item = new VCard();
                byte[] x = this.SyncAgent.GetCapabilityBlob((AtChannel)iChannel, "VCARDS");
                item.Read(new MemoryStream(x), true);
                // This is set before the version check, so it holds even when a later step throws.
                this.encoderParams.MaxLineLength = 0x80;
                string str = item.GetTextOr("VERSION", "2");
                // Only a first character from '2' to '8' changes the version, so "3.0" gives 3 and
                // "2.1" gives 2, while "1.0" keeps the default. An empty VERSION throws on str[0]
                // and skips all field parsing below.
                if ((str[0] > '1') && (str[0] < '9'))
                {
                    this.encoderParams.Version = (VCardVersion2) int.Parse(str.Substring(0, 1));
                }
                int count = 0;
                int flags = 0;
                int[] oLengthes = null;
                ParseFieldLayout(item.GetField("N"), out count, out flags, out oLengthes);
                // Slot 0 of N limits Name and slot 1 limits FirstName; FullName is always given 0.
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Name, oLengthes[0]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.FirstName, oLengthes[1]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.FullName, 0);
                ParseFieldLayout(item.GetField("BDAY"), out count, out flags, out oLengthes);
                // Birthday counts as supported when the field exists and its trailing count is not
                // 0.
                this.caps.SetSupported(ContactCapabilities.ContactField.Birthday, count > 0);
                ParseFieldLayout(item.GetField("ORG"), out count, out flags, out oLengthes);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Org, oLengthes[0]);
                ParseFieldLayout(item.GetField("TITLE"), out count, out flags, out oLengthes);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Title, oLengthes[0]);
                ParseFieldLayout(item.GetField("PHOTO"), out count, out flags, out oLengthes);
                // The byte limit is the field count times 0x1fa0, so a missing PHOTO field gives
                // 0.
                this.caps.MaxPictureSize = count * 0x1fa0;
                ParseFieldLayout(item.GetField("LOGO"), out count, out flags, out oLengthes);
                this.caps.MaxLogoSize = count * 0x1fa0;
                ParseFieldLayout(item.GetField("NOTE"), out count, out flags, out oLengthes);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Note, oLengthes[0]);
                ParseFieldLayout(item.GetField("TEL"), out count, out flags, out oLengthes);
                this.caps.SetMaxCount(ContactCapabilities.ContactField.Telephone, count);
                // OR-ing 1 always sets the PREF bit for telephone, whatever the blob lists.
                this.caps.SetTypes(ContactCapabilities.ContactField.Telephone, (PhoneBookCapabilities.CapabilityFlags) (flags | 1));
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Telephone, oLengthes[0]);
                ParseFieldLayout(item.GetField("EMAIL"), out count, out flags, out oLengthes);
                this.caps.SetMaxCount(ContactCapabilities.ContactField.eMail, count);
                this.caps.SetTypes(ContactCapabilities.ContactField.eMail, (PhoneBookCapabilities.CapabilityFlags) flags);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.eMail, oLengthes[0]);
                ParseFieldLayout(item.GetField("URL"), out count, out flags, out oLengthes);
                this.caps.SetMaxCount(ContactCapabilities.ContactField.URL, count);
                this.caps.SetTypes(ContactCapabilities.ContactField.URL, (PhoneBookCapabilities.CapabilityFlags) flags);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.URL, oLengthes[0]);
                // A URL with no parsed length gets 0x80 instead of 0.
                if (this.caps.GetMaxLength(ContactCapabilities.ContactField.URL) == 0)
                {
                    this.caps.SetMaxLength(ContactCapabilities.ContactField.URL, 0x80);
                }
                ParseFieldLayout(item.GetField("ADR"), out count, out flags, out oLengthes);
                this.caps.SetMaxCount(ContactCapabilities.ContactField.Address, count);
                this.caps.SetTypes(ContactCapabilities.ContactField.Address, (PhoneBookCapabilities.CapabilityFlags) flags);
                // ADR slots 0 to 6 map in order to POBox, Extended, Street, Locality, Region,
                // Postal and Country.
                this.caps.SetMaxLength(ContactCapabilities.ContactField.POBox, oLengthes[0]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Extended, oLengthes[1]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Street, oLengthes[2]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Locality, oLengthes[3]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Region, oLengthes[4]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Postal, oLengthes[5]);
                this.caps.SetMaxLength(ContactCapabilities.ContactField.Country, oLengthes[6]);
            }
            catch
            {
            }
            // Runs whether or not the parsing threw, so the caps set before the failure are in
            // place when the overrides load.
            this.LoadCaps("OVERRIDE_VCFCAPS_");
            return true;
        }

        public override bool SyncCards(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
        {
            // Unlike listing, reading and deleting, change tracking always uses the category
            // commands whatever the Version.
            if (this.SyncAgent.GetCategoryChanges((AtChannel)iChannel, "VCARDS", iAlea, oUpdated, oRemoved, oUpdated))
            {
                int maxCount;
                this.SyncAgent.GetCategoryCounts((AtChannel)iChannel, "VCARDS", out oTotalCount, out maxCount);
                return true;
            }
            oTotalCount = -1;
            return false;
        }

        public override void ListCardIds(Channel iChannel, ArrayList oIds)
        {
            ArrayList oUpdated = new ArrayList();
            if (this.SyncAgent.Version >= 0xc8)
            {
                this.SyncAgent.ListCategoryObjects((AtChannel)iChannel, "VCARDS", oUpdated);
            }
            else
            {
                this.SyncAgent.ListPhonebookEntries((AtChannel)iChannel, oUpdated);
            }
            foreach (PhoneSyncClient.SyncEntry entry in oUpdated)
            {
                oIds.Add(entry.EntryId);
            }
        }

        /// <summary>
        /// Reads the card bytes with the command that matches the agent version, then resolves an
        /// image reference into an inline PHOTO when the card has none.
        /// </summary>
        public override VCard ReadCardCore(Channel iChannel, string iId)
        {
            MemoryStream stream = null;
            if (this.SyncAgent.Version >= 0xc8)
            {
                stream = new MemoryStream(this.SyncAgent.ReadObjectData((AtChannel)iChannel, iId));
            }
            else
            {
                stream = new MemoryStream(this.SyncAgent.ReadPhonebookEntry((AtChannel)iChannel, iId));
            }
            VCard item = new VCard();
            item.Read(stream);
            VCardField mVar = item.GetField("X-OBBEMEX-URI-IMG");
            if (mVar != null)
            {
                try
                {
                    if (item.GetField("PHOTO") == null)
                    {
                        // The field text is encoded with EncodingBase.UCS2 and the resulting bytes
                        // are read as ASCII to build the object URI.
                        string uri = Encoding.ASCII.GetString(EncodingBase.UCS2.GetBytes(mVar.Text));
                        PhoneSyncClient.SyncObject image = this.SyncAgent.GetObject((AtChannel)iChannel, uri);
                        if (image.PrimaryData != null)
                        {
                            stream = new MemoryStream(image.PrimaryData);
                            stream.Position = 0L;
                            Image original = new Bitmap(stream);
                            if (original != null)
                            {
                                // Images are only scaled down, to the size ImageScaler.Fit returns
                                // for the preferred bounds; smaller images keep their size.
                                if ((original.Height > Caps.PrefPictHeight) || (original.Width > Caps.PrefPictWidth))
                                {
                                    Size size = ImageScaler.Fit(original.Size, new Size(Caps.PrefPictWidth, Caps.PrefPictHeight));
                                    original = new Bitmap(original, size);
                                }
                                stream = new MemoryStream();
                                // Always re-encoded as JPEG before being stored in PHOTO, whatever
                                // the fetched format.
                                original.Save(stream, ImageFormat.Jpeg);
                                item.AddField(new VCardField("PHOTO", stream.ToArray()));
                                // The reference is dropped only after the photo is added; any
                                // exception leaves the card with the reference and no photo.
                                item.RemoveFieldsNamed("X-OBBEMEX-URI-IMG");
                            }
                        }
                    }
                    else
                    {
                        item.RemoveFieldsNamed("X-OBBEMEX-URI-IMG");
                    }
                }
                catch
                {
                }
            }
            // X-OBBEMEX-IMG and FN are removed from every card returned.
            item.RemoveFieldsNamed("X-OBBEMEX-IMG");
            item.RemoveFieldsNamed("FN");
            return item;
        }

        public override void DeleteCard(Channel iChannel, string iId)
        {
            if (this.SyncAgent.Version >= 0xc8)
            {
                this.SyncAgent.DeleteObject((AtChannel)iChannel, iId);
            }
            else
            {
                this.SyncAgent.DeletePhonebookEntry((AtChannel)iChannel, iId);
            }
        }

        /// <summary>
        /// Adds placeholder PHOTO and BDAY fields, each unless its config key is false, encodes the
        /// card with EncoderParams, and writes it with the command that matches the agent version.
        /// </summary>
        public override string WriteCardCore(Channel iChannel, VCard iCard, string iId)
        {
            MemoryStream stream = new MemoryStream();
            // flag records that the caller's card had no photo before any placeholder was added.
            bool flag = iCard.GetField("PHOTO") == null;
            if (flag && this.config.GetBoolOrDefault("OBBEMEX_VCF_CREATE_EMPTY_PHOTO", true))
            {
                iCard.AddField(new VCardField("PHOTO", ""));
            }
            if ((iCard.GetField("BDAY") == null) && this.config.GetBoolOrDefault("OBBEMEX_VCF_CREATE_EMPTY_BDAY", true))
            {
                iCard.AddField(new VCardField("BDAY", ""));
            }
            if (!flag)
            {
                // A real photo is sent inline, so the image reference is removed from iCard.
                iCard.RemoveFieldsNamed("X-OBBEMEX-URI-IMG");
            }
            iCard.WriteCard(stream, this.EncoderParams);
            if (flag)
            {
                // Only the PHOTO placeholder is taken off iCard after encoding; an added BDAY
                // placeholder stays on it.
                iCard.RemoveField(iCard.GetField("PHOTO"));
            }
            if (this.SyncAgent.Version >= 0xc8)
            {
                // Uploads under object type "VCRD" for slot iId and returns the id the agent gives
                // back.
                return this.SyncAgent.UploadObjectData((AtChannel)iChannel, "VCRD", null, stream.ToArray(), iId);
            }
            return this.SyncAgent.WriteContactVCard((AtChannel)iChannel, stream.ToArray(), iId);
        }

        public override string GetFingerprint(Channel iChannel)
        {
            // Like SyncCards, this always uses the category commands on "VCARDS".
            return this.SyncAgent.StartChangeSession((AtChannel)iChannel, "VCARDS");
        }

        public override void ResetStore(Channel iChannel)
        {
            this.SyncAgent.ResetChanges((AtChannel)iChannel);
        }

        public override int MaxSlots
        {
            get
            {
                return maxRecords;
            }
        }

        public override bool HasAleaSupport
        {
            get
            {
                // Unlike the calendar handler, this asks the agent instead of always reporting
                // true.
                return this.SyncAgent.HasAleaSupport;
            }
        }

        public override bool HasCardCountSupport
        {
            get
            {
                return this.SyncAgent.HasCardCountSupport;
            }
        }
    }
}
