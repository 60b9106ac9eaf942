/*
 * Exposes one device calendar category as a sync source by asking a PhoneSyncClient for category
 * support, counts, changes and raw object data. Open must run first: it stores the record counts
 * and event version, and parses the device's capability blob into Capabilities. The EventCount,
 * MaxSlots and VEventVersion properties return what Open stored. Synchronize, ListEventIds,
 * GetEventCore, SaveEvent and DeleteEvent each forward one call to the agent over the channel,
 * cast to AtChannel. CalendarEntry does the parsing and encoding of event data.
 */
namespace App.Obex
{
    using VCard = App.Configuration.VCard;
    using App.Configuration;
    using App.Contacts;
    using App.Contacts2;
    using App.Core;
    using App.Modem;
    using App.Storage;
    using CellBroadcast;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Calendar source for the category named by ItemClassName. It uses only the category commands,
    /// whatever the agent version.
    /// </summary>
    public class VCalendarSyncHandler : SyncSourceBase
    {
        /// <summary>
        /// StoredEventCount and StoredMaxSlots are filled by Open from GetCategoryCounts and
        /// returned by EventCount and MaxSlots. They stay 0 until Open gets that far, and
        /// Synchronize does not refresh them.
        /// </summary>
        protected int StoredEventCount;
        protected int StoredMaxSlots;
        protected PhoneSyncClient SyncAgent;
        /// <summary>
        /// Starts at 1 and is replaced in Open by the capability blob's VERSION, so VEventVersion
        /// reports 1 if Open fails before that parse.
        /// </summary>
        protected float EventVersion = 1f;

        public VCalendarSyncHandler(SyncClientDriver iDriver, IConfigStore iCfg, string iObjName) : base(iCfg, iObjName)
        {
            this.SyncAgent = iDriver.SyncAT;
        }

        /// <summary>
        /// Returns the first run of decimal digits, e.g. "TEXT:50" gives 50, or 0 when there is
        /// none. A run too large for int throws, and Open's catch turns that into a failed Open.
        /// </summary>
        private int ParseNumber(string iText)
        {
            Match match = Regex.Match(iText, @"\d+");
            if (match.Success)
            {
                return int.Parse(match.Value);
            }
            return 0;
        }

        public override bool Open(Channel iChannel)
        {
            if (!base.Open(iChannel))
            {
                return false;
            }
            // An unsupported category fails Open before any device data is read.
            if (!this.SyncAgent.IsCategorySupported(this.ItemClassName))
            {
                return false;
            }
            try
            {
                this.SyncAgent.GetCategoryCounts((AtChannel)iChannel, this.ItemClassName, out this.StoredEventCount, out this.StoredMaxSlots);
                byte[] data = this.SyncAgent.GetCapabilityBlob((AtChannel)iChannel, this.ItemClassName);
                CalendarDocument item = new CalendarDocument(this.ItemClassName);
                item.Read(new MemoryStream(data), true);
                string s = item.GetTextOr("VERSION", "1.0");
                // Parsing with en-US reads a value like "2.0" as 2 with '.' as the separator
                // whatever the current culture. A missing VERSION falls back to "1.0".
                this.EventVersion = float.Parse(s, new CultureInfo("en-US"));
                VCardField mVar = item.GetField("CATEGORIES");
                if (mVar != null)
                {
                    List<string> list = new List<string>();
                    // Splits the text on ';' and keeps only the non-empty pieces, so "A;B;" yields
                    // A and B, and ";;" yields nothing.
                    Match match = Regex.Match(mVar.Text, @"(?<name>[^;]+);?");
                    while (match.Success)
                    {
                        list.Add(match.Groups["name"].Value);
                        match = match.NextMatch();
                    }
                    this.Capabilities.Categories = list.ToArray();
                }
                mVar = item.GetField("DESCRIPTION");
                if (mVar != null)
                {
                    this.Capabilities.MaxDescriptionLen = this.ParseNumber(mVar.Text);
                }
                mVar = item.GetField("LOCATION");
                if (mVar != null)
                {
                    this.Capabilities.MaxLocationLen = this.ParseNumber(mVar.Text);
                }
                mVar = item.GetField("SUMMARY");
                if (mVar != null)
                {
                    this.Capabilities.MaxSummaryLen = this.ParseNumber(mVar.Text);
                }
                // These flags record only whether each field appears in the blob, not what the
                // field contains.
                this.Capabilities.HasRecurenceRule = item.GetField("RRULE") != null;
                this.Capabilities.HasRecurenceExtendedRule = item.GetField("RRULE") != null;
                this.Capabilities.HasDueDate = item.GetField("DUE") != null;
                this.Capabilities.HasStartDate = item.GetField("DTSTART") != null;
                this.Capabilities.HasEndDate = item.GetField("DTEND") != null;
                this.Capabilities.HasAlarmDate = item.GetField("AALARM") != null;
                // The four alarm flags below are fixed values and do not depend on the blob.
                this.Capabilities.HasAlarmDateTime = true;
                this.Capabilities.HasAlarmSnooze = false;
                this.Capabilities.HasAlarmRepeat = false;
                this.Capabilities.HasAlarmContent = false;
                this.Capabilities.HasPriority = item.GetField("PRIORITY") != null;
                // Runs after every blob-derived value has been set. For a class name X the prefix
                // is "OVERRIDE_XCAPS_".
                this.LoadCapabilityFlags("OVERRIDE_" + this.ItemClassName + "CAPS_");
                return true;
            }
            catch
            {
                // Any exception from the device calls or the parsing ends here, so Open reports
                // failure even though base.Open succeeded. Values set before the throw are kept.
                return false;
            }
        }

        /// <summary>
        /// Fills the lists from GetCategoryChanges for the given iAlea. On success oTotalCount is
        /// re-read from the device counts and the maximum is discarded; on failure oTotalCount is
        /// -1.
        /// </summary>
        public override bool Synchronize(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
        {
            if (this.SyncAgent.GetCategoryChanges((AtChannel)iChannel, this.ItemClassName, iAlea, oUpdated, oRemoved, oUpdated))
            {
                int num;
                this.SyncAgent.GetCategoryCounts((AtChannel)iChannel, this.ItemClassName, out oTotalCount, out num);
                return true;
            }
            oTotalCount = -1;
            return false;
        }

        public override void ListEventIds(Channel iChannel, ArrayList oIds)
        {
            ArrayList al = new ArrayList();
            this.SyncAgent.ListCategoryObjects((AtChannel)iChannel, this.ItemClassName, al);
            foreach (PhoneSyncClient.SyncEntry entry in al)
            {
                oIds.Add(entry.EntryId);
            }
        }

        public override CalendarEntry GetEventCore(Channel iChannel, string iId)
        {
            // The raw bytes for iId are parsed as a CalendarEntry tagged with this category's
            // class name.
            MemoryStream stream = new MemoryStream(this.SyncAgent.ReadObjectData((AtChannel)iChannel, iId));
            CalendarEntry n = new CalendarEntry(this.ItemClassName);
            n.Read(stream);
            return n;
        }

        public override void DeleteEvent(Channel iChannel, string iId)
        {
            this.SyncAgent.DeleteObject((AtChannel)iChannel, iId);
        }

        public override string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId)
        {
            MemoryStream stream = new MemoryStream();
            // Calls to CalendarEntry.WriteCalendarHeader and CalendarEntry.WriteCalendarFooter put the encoded event between them in the same stream.
            CalendarEntry.WriteCalendarHeader(stream);
            // Encodes with default EncoderSettings, independent of the parsed Capabilities.
            iEvent.WriteCard(stream, new EncoderSettings());
            CalendarEntry.WriteCalendarFooter(stream);
            // Uploads under object type "VCAL" for slot iId and returns the id string that
            // UploadObjectData gives back.
            return this.SyncAgent.UploadObjectData((AtChannel)iChannel, "VCAL", null, stream.ToArray(), iId);
        }

        public override string ExportEvents(Channel iChannel)
        {
            // Returns the token from StartChangeSession for this category; Close later calls
            // ResetChanges on the same agent.
            return this.SyncAgent.StartChangeSession((AtChannel)iChannel, this.ItemClassName);
        }

        public override void Close(Channel iChannel)
        {
            this.SyncAgent.ResetChanges((AtChannel)iChannel);
        }

        public override int EventCount
        {
            get
            {
                return this.StoredEventCount;
            }
        }

        public override int MaxSlots
        {
            get
            {
                return this.StoredMaxSlots;
            }
        }

        public override float VEventVersion
        {
            get
            {
                return this.EventVersion;
            }
        }

        public override bool HasAleaSupport
        {
            get
            {
                // Reported as true unconditionally, whereas the contact handler asks the agent.
                return true;
            }
        }
        /// <summary>
        /// VCard subclass whose ClassName returns the category name given at construction, so Open
        /// reads the capability blob under that name.
        /// </summary>
        protected class CalendarDocument : VCard
        {
            protected string StoredClassName;
            public CalendarDocument(string iClassName) { StoredClassName = iClassName; }

            protected override string ClassName => StoredClassName;
        }
    }
}
