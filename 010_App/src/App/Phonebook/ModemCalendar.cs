/*
 * Syncs calendar events with a phone over the AT+MDB command family, and each command text and
 * reply pattern can be overridden in configuration. Open and ListEventIds query the memory limits
 * first. ListEventIds then reads slots in batches into the Events cache, and GetEventCore turns
 * cached records into calendar entries. SaveEvent turns a calendar entry into an AT+MDBW write and
 * picks a free slot through FindFreeSlot when no id is given. FindFreeSlot, ListEventIds,
 * SaveEvent and DeleteEvent each lock the phone with SetDeviceLock and unlock it in a finally
 * block, and every exchange with the phone runs inside a lock on the channel's SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Modem;
using App.Storage;
using DriveSwitching;

namespace App.Phonebook
{
	public class ModemCalendar : SyncSourceBase
	{
		/// <summary>
		/// Supplies the text encoding used to turn event titles to and from the phone's byte form.
		/// </summary>
		protected AtDriver Driver;
		/// <summary>
		/// Cache of parsed records keyed by phone slot index. ListEventIds fills it, GetEventCore
		/// reads it, and FindFreeSlot uses it to choose which slots to probe first.
		/// </summary>
		protected Dictionary<Int32, EventRecord> Events;

		/// <summary>
		/// UsedCount and MaxIndex come from the AT+MDBR=? reply. UsedCount bounds ListEventIds'
		/// read loop, and ReadEntries treats -1 as an unknown total for progress.
		/// </summary>
		protected int UsedCount;
		/// <summary>
		/// Highest usable 0-based slot index, one less than the entry count the phone reports.
		/// </summary>
		protected int MaxIndex;
		/// <summary>
		/// Longest title the phone accepts, taken from the strlen field and published through
		/// Capabilities on Open.
		/// </summary>
		protected int MaxSummaryLength;
	
		public ModemCalendar(ModemDriver iDriver, IConfigStore iCfg, string iObjName) : base(iCfg, iObjName)
		{
			Driver = iDriver;
			Events = new Dictionary<int, EventRecord>();
		}

		/// <summary>
		/// The memory query runs only after the base open succeeds. A reply that cannot be parsed
		/// throws out of Open rather than returning false.
		/// </summary>
		public override bool Open(Channel iChannel)
		{
			if (!base.Open(iChannel))
			{
				return false;
			}

			this.QueryMemory(iChannel);

			Capabilities.MaxSummaryLen = MaxSummaryLength;
			return true;
		}

		/// <summary>
		/// The default reply pattern needs five numeric fields, but only entries, used and strlen
		/// are kept. On a match the trailing OK is consumed with CheckOk; any other reply becomes
		/// an exception.
		/// </summary>
		private void QueryMemory(Channel iChannel)
		{
			lock (iChannel.SyncRoot)
			{
                var moEngine2 = (AtChannel)iChannel;

				if (moEngine2 != null)
                {
					string cmdDBRQ = Config.GetStringOrDefault("MDBR_Q_CMD", "AT+MDBR=?");
					string rs = moEngine2.Query(cmdDBRQ);

					Regex oregQ = new Regex(Config.GetStringOrDefault("MDBR_Q_REP", @"^\+MDBR:\s*(?<entries>\d+),(?<used>\d+),(?<strlen>\d+),(?<ex_max>\d+),(?<ex_type_max>\d+)"));
					Match m = oregQ.Match(rs);
					if (m.Success)
					{
						UsedCount		= int.Parse(m.Groups["used"].Value);
						// A reply reporting 100 entries gives MaxIndex 99, so slots 0 to 99 are
						// used.
						MaxIndex	= int.Parse(m.Groups["entries"].Value)-1; //OK, better be safe than sorry
						MaxSummaryLength = int.Parse(m.Groups["strlen"].Value);
						moEngine2.CheckOk();
					}
					else
					{
						throw moEngine2.CreateErrorFromReply(rs);
					}
				}
			}
		}

		/// <summary>
		/// Sends AT+MDBL with 1 to lock or 0 to unlock and returns whether the reply matched
		/// MDBL_REP. If the configured command is empty, nothing is sent and false is returned.
		/// </summary>
		public bool SetDeviceLock(Channel iChannel, bool lockDevice)
		{
			bool lbResult = false;
			lock (iChannel.SyncRoot)
			{
                var moEngine2 = (AtChannel)iChannel;

				if (moEngine2 != null)
				{
					string cmdLOCK = Config.GetStringOrDefault("MDBL_CMD", "AT+MDBL={activate}");
					if (!string.IsNullOrEmpty(cmdLOCK))
					{
						cmdLOCK = cmdLOCK.Replace("{activate}", lockDevice ? "1" : "0");
						string rs = moEngine2.Query(cmdLOCK);

						lbResult = Regex.Match(rs, Config.GetStringOrDefault("MDBL_REP", "OK")).Success;

						if (lbResult)
						{
							//this is necessary because the phone's too fast :) ... you see a progressbar for 3 sec, so let's have the phone as long as it needs to perform this critical operation
							Thread.Sleep(2000);
						}
					}
				}
			}
			return lbResult;
		}

		/// <summary>
		/// Returns the first slot index the phone reports as empty, or -1 if every slot from 0 to
		/// MaxIndex holds an entry. The first pass probes only the indexes missing from Events. The
		/// second pass rereads every index, so a slot the cache lists as used but the phone reports
		/// empty is still found.
		/// </summary>
		public int FindFreeSlot(Channel iChannel)
		{
			try
			{
                SetDeviceLock(iChannel, true);
				// Scratch dictionary for single-slot reads. It is cleared after each occupied
				// result, so Count reflects only the index just read.
				var oCacheSlots = new Dictionary<Int32, EventRecord>(1);

				for (int i = 0; i<=MaxIndex; ++i)
				{
					if (!Events.ContainsKey(i))
					{
						this.ReadEntries(iChannel, i, i, ref oCacheSlots);
						if (oCacheSlots.Count == 0) //free
						{
							//slots not known to be used are probed first, this is a good first guess
							return i;
						}
						else
						{
							oCacheSlots.Clear();
						}
					}
				}

				for (int i = 0; i<=MaxIndex; ++i)
				{
					this.ReadEntries(iChannel, i, i, ref oCacheSlots);
					if (oCacheSlots.Count == 0) //free
					{
						return i; //this is a solid answer -> the phone was really queried for this index
					}
					else
					{
						oCacheSlots.Clear();
					}
				}
			}
			finally
			{
				// The unlock runs on every exit, including an early return and an exception thrown
				// from ReadEntries.
				SetDeviceLock(iChannel, false);
			}
			return -1;
		}

		/// <summary>
		/// Reads slots minId through maxId with one AT+MDBR command and adds a parsed record to
		/// eventObjects for each record line, keyed by the id in the reply. Dictionary.Add throws
		/// on an id that is already present, so callers must pass a dictionary that does not yet
		/// hold those slots.
		/// </summary>
		protected void ReadEntries(Channel iChannel, int minId, int maxId, ref Dictionary<int, EventRecord> eventObjects)
		{
			lock (iChannel.SyncRoot)
			{
                var moEngine2 = (AtChannel)iChannel;

				if (moEngine2 != null)
				{
					int timeout = int.Parse(Config.GetStringOrDefault("MDBR_TO", "20000"));
					string cmdDBR = Config.GetStringOrDefault("MDBR_CMD", "AT+MDBR={minindex},{maxindex}");
					Regex reg = new Regex(Config.GetStringOrDefault("MDBR_REP", @"^\+MDBR:\s*(?<id>\d+),""?(?<title>[^"",]*)""?,(?<timed>\d+),(?<alarmEnabled>\d+),""(?<startTime>[^"",]*)"",""(?<startDate>[^"",]*)"",(?<duration>\d+),""(?<alarmTime>[^"",]*)"",""(?<alarmDate>[^"",]*)"",(?<repeat>\d+)"));

					cmdDBR = cmdDBR.Replace("{minindex}", minId.ToString());
					cmdDBR = cmdDBR.Replace("{maxindex}", maxId.ToString());

					// Abort requests are checked before sending and again around each reply line,
					// and they surface as GsmOtherException.
					if (iChannel.Aborting)
					{
						throw new GsmOtherException();
					}

					string rs = moEngine2.SendCommand(cmdDBR, timeout);
					int nSlotCounter = 0;

					int nError;
					// A null reply or an error reply on the first line fails the whole read.
					if (rs == null || moEngine2.TryParseError(rs, out nError))
					{
						throw moEngine2.CreateErrorFromReply(rs);
					}

					Match m = reg.Match(rs);
					// Reply lines are consumed until a line that is not a record matches MDBR_OK_REP.
					// Lines that fail the record pattern are skipped, and an error line throws.
					while (rs != null && (m.Success || !Regex.Match(rs, Config.GetStringOrDefault("MDBR_OK_REP", @"OK")).Success))
					{
						if (m.Success)
						{
							if (iChannel.Aborting)
							{
								throw new GsmOtherException();
							}

							// nSlotCounter restarts at zero on each call, so during the
							// ListEventIds batches the progress count runs 1, 2, … against
							// UsedCount again for each batch.
							if (UsedCount == -1)
							{
								iChannel.ReportProgress(-1, -1);
							}
							else
							{
								iChannel.ReportProgress(++nSlotCounter, UsedCount);
							}

							EventRecord oEvent = new EventRecord();

							oEvent.Id = int.Parse(m.Groups["id"].Value);
							// The captured title is turned back into raw bytes and decoded with
							// the driver's encoding, which is the reverse of how SaveEvent encodes
							// it.
							oEvent.Title = Driver.Encoding.GetString(EncodingBase.Byte.GetBytes(m.Groups["title"].Value));
							oEvent.Timed = int.Parse(m.Groups["timed"].Value) == 1;
							oEvent.AlarmEnabled = int.Parse(m.Groups["alarmEnabled"].Value) == 1;
							// Date and time are joined as "MM-dd-yyyy THH:mm" for ParseDate. The
							// unspecified-kind result is treated as local time and stored in UTC.
							oEvent.Start = this.ParseDate(m.Groups["startDate"].Value+" T"+m.Groups["startTime"].Value);
							oEvent.Start = oEvent.Start.ToUniversalTime();

							//an explicit end date/time, where present, gives the duration
							if (!string.IsNullOrEmpty(m.Groups["endDate"].Value) && !string.IsNullOrEmpty(m.Groups["endTime"].Value))
							{
								DateTime endDate = this.ParseDate(m.Groups["endDate"].Value+" T"+m.Groups["endTime"].Value);
								endDate = endDate.ToUniversalTime();
								oEvent.Duration = endDate.Subtract(oEvent.Start);
							}
							else if (m.Groups["duration"].Value == "")
							{
								//invalid event ... its duration is nil
								oEvent.Duration = new TimeSpan(0, 0, 0);
							}
							else //duration in minutes
							{
								// For example, a duration field of 90 gives a duration of 1 hour
								// 30 minutes.
								oEvent.Duration = new TimeSpan(0, int.Parse(m.Groups["duration"].Value), 0);
							}

							if (oEvent.AlarmEnabled)
							{
								oEvent.AlarmTime = this.ParseDate(m.Groups["alarmDate"].Value+" T"+m.Groups["alarmTime"].Value);
								oEvent.AlarmTime = oEvent.AlarmTime.ToUniversalTime();
							}

							// Repeat keeps the phone's raw code, which GetEventCore later maps to
							// an RRULE.
							oEvent.Repeat = int.Parse(m.Groups["repeat"].Value);

							eventObjects.Add(oEvent.Id, oEvent);
						}
								
						if (iChannel.Aborting)
						{
							throw new GsmOtherException();
						}

						// Each following line is first tested for an error and then matched as a
						// record.
						rs = moEngine2.ReadNonNullReply(timeout);

						if (moEngine2.TryParseError(rs, out nError))
						{
							throw moEngine2.CreateErrorFromReply(rs);
						}

						m = reg.Match(rs);
					}
				}
			}
		}

		/// <summary>
		/// Clears the cache and re-queries memory. It then reads slots in batches of five until it
		/// passes MaxIndex or holds UsedCount records, and appends every cached id as a string to
		/// oIds.
		/// </summary>
		public override void ListEventIds(Channel iChannel, ArrayList oIds)
		{
			if (Events == null)
			{
				return;
			}

			Events.Clear();
			this.QueryMemory((AtChannel) iChannel);

			try
			{
				SetDeviceLock(iChannel, true);

				lock (iChannel.SyncRoot)
				{
                    var moEngine2 = (AtChannel)iChannel;

					if (moEngine2 != null)
					{
						int from = 0;
						int to = 0;

						// With UsedCount 3 and entries in slots 0, 1 and 7, the first batch caches
						// 2 and the second caches 3, so reading stops without touching later
						// slots.
						while (from <= MaxIndex && Events.Count < UsedCount)
						{
							// The last batch is clipped to MaxIndex: with MaxIndex 12 the batches
							// are 0-4, 5-9 and 10-12.
							to = ((from+4 >= MaxIndex) ? MaxIndex : from+4);

							this.ReadEntries(iChannel, from, to, ref Events);

							from = to+1;
						}

						foreach (int key in Events.Keys)
						{
							oIds.Add(key.ToString());
						}
					}
				}
			}
			finally
			{
				SetDeviceLock(iChannel, false);
			}
		}

		/// <summary>
		/// Builds a calendar entry from the cached record only. Before ListEventIds has filled
		/// Events, every id returns null.
		/// </summary>
		public override CalendarEntry GetEventCore(Channel iChannel, string iId)
		{
			EventRecord oEvent;
			if (Events != null && Events.TryGetValue(Int32.Parse(iId), out oEvent))
			{
				string sRRule = "";
				
				CalendarEntry oObj = new CalendarEntry(this.ItemClassName);
			
				oObj.AddField(new VCardField("SUMMARY", oEvent.Title));
				oObj.AddField(new VCardField("DTSTART", VCard.FormatDateTime(oEvent.Start)));
				// DTEND is rebuilt as Start plus Duration, both in UTC.
				oObj.AddField(new VCardField("DTEND", VCard.FormatDateTime(oEvent.Start+oEvent.Duration)));

				// Codes map to vCalendar-style rules: 1 is daily, 2 weekly, 3 monthly by day, 4
				// monthly by position, and 5 and 6 yearly. Any other code leaves the rule empty.
				switch (oEvent.Repeat)
				{
					case 1:
						//daily
						sRRule = "D1";
						break;
					case 2:
						//weekly
						sRRule = "W1";
						break;
					case 3:
						//monthly
						sRRule = "MD1 0";
						break;
					case 4:
						sRRule = "MP1 2+ MO";
						break;
                    case 5:
					case 6:
						//annually
						sRRule = "YM1";
						break;
					case 0:
					default:
						//no RRULE -> single date event
						break;
				}

				// RRULE is added even for single events, with an empty value.
				oObj.AddField(new VCardField("RRULE", sRRule));

				return oObj;
			}
			return null;
		}

		/// <summary>
		/// Writes iEvent to slot iId, or to the slot FindFreeSlot returns when iId is null, and
		/// returns the slot id as a string. It returns "-1" when iEvent is null, and a rejected
		/// write throws.
		/// </summary>
		public override string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId)
		{
			string id = "-1";

			if (iEvent != null)
			{	
				// Double quotes become single quotes and line breaks become spaces, so the title
				// stays inside one quoted AT argument.
				byte[] sSummary = Driver.Encoding.GetBytes(iEvent.GetText("SUMMARY").Replace('"', '\'').Replace('\r', ' ').Replace('\n', ' '));
				string sRRule = iEvent.GetText("RRULE");
				int repeatType = 0;
				int repeatEvery = 0;
				int repeatOnDay = 0;

				string startDate = "";
				string startTime = "";
				string endDate = "";
				string endTime = "";

				string duration = "";
				string always500 = "\"00-00-2000\"";

				// Start and end are converted to local time, the inverse of ReadEntries converting
				// phone values to UTC.
				DateTime myStart = VCard.ParseDate(iEvent.GetText("DTSTART")).ToLocalTime();
				DateTime myEnd = VCard.ParseDate(iEvent.GetText("DTEND")).ToLocalTime();
				TimeSpan diff = myEnd-myStart;

				RecurrenceRule cRRule = new RecurrenceRule(sRRule);

				// Yearly and monthly-by-position rules take their codes from the ini file
				// (defaults 5 and 3). Weekly is 2, daily is 1, and anything else is 0.
				if (cRRule.Kind == RecurrenceRule.Yearly)
				{
					repeatType = iChannel.Driver.IniFile.MainSection.GetInt("VEVENT_PERIODICITY_CODE_YEARLY", 5);
				}
				else if (cRRule.Kind == RecurrenceRule.MonthlyByPosition)
				{
					repeatType = iChannel.Driver.IniFile.MainSection.GetInt("VEVENT_PERIODICITY_CODE_MONTHLY", 3);
				}
				else if (cRRule.Kind == RecurrenceRule.Weekly)
				{
					repeatType = 2;
				}
				else if (cRRule.Kind == RecurrenceRule.Daily)
				{
					repeatType = 1;
				}
				else repeatType = 0;

				// The rule interval is passed only for codes 1 to 4; yearly leaves repeatEvery at
				// 0.
				if (repeatType > 0 && repeatType < 5)
				{
					repeatEvery = cRRule.Interval;
				}

				// Builds a 7-bit mask relative to the start day: bit 6 is the start weekday, which
				// is always set, and each later weekday takes the next lower bit, wrapping round.
				// For a Wednesday start with Wednesday and Friday in the rule, iOffset is 9,
				// Wednesday gives 1<<6 = 64 and Friday gives 1<<4 = 16, for 80 in total.
				if (repeatType == 2) //weekly
				{
					repeatOnDay = 0;
					int iOffset = 6+(int) myStart.DayOfWeek;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Sunday || ((cRRule.DaysOfWeek & RecurrenceRule.Sunday) == RecurrenceRule.Sunday)) ? (1 << ((iOffset)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Monday || ((cRRule.DaysOfWeek & RecurrenceRule.Monday) == RecurrenceRule.Monday)) ? (1 << ((iOffset-1)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Tuesday || ((cRRule.DaysOfWeek & RecurrenceRule.Tuesday) == RecurrenceRule.Tuesday)) ? (1 << ((iOffset-2)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Wednesday || ((cRRule.DaysOfWeek & RecurrenceRule.Wednesday) == RecurrenceRule.Wednesday)) ? (1 << ((iOffset-3)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Thursday || ((cRRule.DaysOfWeek & RecurrenceRule.Thursday) == RecurrenceRule.Thursday)) ? (1 << ((iOffset-4)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Friday || ((cRRule.DaysOfWeek & RecurrenceRule.Friday) == RecurrenceRule.Friday)) ? (1 << ((iOffset-5)%7)) : 0;
					repeatOnDay += (myStart.DayOfWeek == DayOfWeek.Saturday || ((cRRule.DaysOfWeek & RecurrenceRule.Saturday) == RecurrenceRule.Saturday)) ? (1 << ((iOffset-6)%7)) : 0;
				}
		
				if (repeatType == 3 || repeatType == 5) //monthly, year
				{
					int iZero = -1;
					if (myStart.DayOfWeek == DayOfWeek.Sunday)
						iZero = 48;
					else if (myStart.DayOfWeek == DayOfWeek.Monday)
						iZero = 0;
					else if (myStart.DayOfWeek == DayOfWeek.Tuesday)
						iZero = 8;
					else if (myStart.DayOfWeek == DayOfWeek.Wednesday)
						iZero = 16;
					else if (myStart.DayOfWeek == DayOfWeek.Thursday)
						iZero = 24;
					else if (myStart.DayOfWeek == DayOfWeek.Friday)
						iZero = 32;
					else if (myStart.DayOfWeek == DayOfWeek.Saturday)
						iZero = 40;

					// Encodes the weekday in steps of 8, starting at Monday = 0, plus the week of
					// the month counted as (Day-1)/7. For example, Wednesday the 15th gives 16+2 = 18.
					repeatOnDay = (iZero < 0)?0:iZero+((myStart.Day-1)/7);
				}

				// Dates go out as MM-dd-yyyy and times as HH:mm, the layout ParseDate reads back.
				startDate = myStart.ToString("MM-dd-yyyy");
				startTime = myStart.ToString("HH:mm");
				endDate = myEnd.ToString("MM-dd-yyyy");
				endTime = myEnd.ToString("HH:mm");
				// Minutes are truncated: 1 hour 30 minutes 40 seconds gives "90".
				duration = ((int) diff.TotalMinutes).ToString();

				string phoneId;

				if (iId == null)
				{
					phoneId = this.FindFreeSlot(iChannel).ToString();
				}
				else
				{
					phoneId = iId;
				}

				string cmdDBW = Config.GetStringOrDefault("MDBW_CMD", "AT+MDBW={minindex},{title},{timed},{alarmEnabled},{startTime},{startDate},{duration},{alarmTime},{alarmDate},{repeat}");

				// A command containing an endTime placeholder selects the extended format.
				// Duration is then left blank, and the end time and date, category, interval,
				// weekday mask and repeat end date are filled in.
				bool isV501 = cmdDBW.Contains("endTime");

				cmdDBW = cmdDBW.Replace("{minindex}", phoneId.ToString());
				cmdDBW = cmdDBW.Replace("{title}", "\""+EncodingBase.Byte.GetString(sSummary)+"\"");
				// Every event is written as timed, with the alarm off and a placeholder alarm time
				// and date; iEvent's alarm data is not read.
				cmdDBW = cmdDBW.Replace("{timed}", "1");
				cmdDBW = cmdDBW.Replace("{alarmEnabled}", "0");
				cmdDBW = cmdDBW.Replace("{startTime}", "\""+startTime+"\"");
				cmdDBW = cmdDBW.Replace("{startDate}", "\""+startDate+"\"");
				cmdDBW = cmdDBW.Replace("{duration}", (isV501)?"":duration);
				cmdDBW = cmdDBW.Replace("{alarmTime}", "\"00:00\"");
				cmdDBW = cmdDBW.Replace("{alarmDate}", "\"00-00-2000\"");
				cmdDBW = cmdDBW.Replace("{repeat}", repeatType.ToString());

				if (isV501)
				{
					cmdDBW = cmdDBW.Replace("{endTime}", "\""+endTime+"\"");
					cmdDBW = cmdDBW.Replace("{endDate}", "\""+endDate+"\"");
					cmdDBW = cmdDBW.Replace("{alarmSound}", "\"\"");
					// The extended format files every event under Meeting (3).
					cmdDBW = cmdDBW.Replace("{eventType}", ((int) EventCategory.Meeting).ToString());
					cmdDBW = cmdDBW.Replace("{eventLocation}", "\"\"");
					cmdDBW = cmdDBW.Replace("{Note}", "\"\"");
					cmdDBW = cmdDBW.Replace("{always501}", "501");
					cmdDBW = cmdDBW.Replace("{repeatEvery}", repeatEvery.ToString());
					cmdDBW = cmdDBW.Replace("{repeatOnDay}", repeatOnDay.ToString());
					cmdDBW = cmdDBW.Replace("{unused20}", "");
					cmdDBW = cmdDBW.Replace("{repeatEndDate}", always500);
				}

				try
				{
					SetDeviceLock(iChannel, true);

					lock (iChannel.SyncRoot)
					{
                        var moEngine2 = (AtChannel)iChannel;

						int timeout = int.Parse(Config.GetStringOrDefault("MDBW_TO", "10000"));
						string rs = moEngine2.SendCommand(cmdDBW, timeout);

						// A reply that does not match MDBW_REP throws, so id is set only after the
						// phone accepts the write.
						if (Regex.Match(rs, Config.GetStringOrDefault("MDBW_REP", @"OK")).Success)
						{
							id = phoneId.ToString();
						}
						else
						{
							throw moEngine2.CreateErrorFromReply(rs);
						}
					}
				}
				finally
				{
					SetDeviceLock(iChannel, false);
				}
			}

			return id;
		}

		/// <summary>
		/// Sends AT+MDBWE for slot iId inside the same lock and unlock bracket as writes. A reply
		/// that does not match MDBWE_REP throws.
		/// </summary>
		public override void DeleteEvent(Channel iChannel, string iId)
		{
			try
			{
				SetDeviceLock(iChannel, true);

				lock (iChannel.SyncRoot)
				{
                    var moEngine2 = (AtChannel)iChannel;

					int timeout = int.Parse(Config.GetStringOrDefault("MDBWE_TO", "10000"));
					string cmdWD = Config.GetStringOrDefault("MDBWE_CMD", "AT+MDBWE={index},0,0").Replace("{index}", iId);

					string rs = moEngine2.SendCommand(cmdWD, timeout);

					if (!Regex.Match(rs, Config.GetStringOrDefault("MDBWE_REP", @"OK")).Success)
					{
						throw moEngine2.CreateErrorFromReply(rs);
					}
				}
			}
			finally
			{
				SetDeviceLock(iChannel, false);
			}
		}

		public override float VEventVersion
		{
			get { return 0f; }
		}

		//date in: should already be localized!
		private DateTime ParseDate(string iDate)
		{
			// Accepts MM-dd-yyyy, then any non-digits, then HH:mm, with seconds set to 0. A string
			// that does not match returns DateTime.MinValue, but out-of-range parts such as month
			// 00 make the DateTime constructor throw.
			Match m = Regex.Match(iDate, @"^(?<m>\d\d)-(?<d>\d\d)-(?<y>\d\d\d\d)[^\d]*(?<H>\d\d):(?<M>\d\d)");
			if (m.Success)
			{
				return new DateTime(int.Parse(m.Groups["y"].Value), int.Parse(m.Groups["m"].Value), int.Parse(m.Groups["d"].Value), int.Parse(m.Groups["H"].Value), int.Parse(m.Groups["M"].Value), 0);
			}
			return DateTime.MinValue;
		}

		public override int EventCount
		{
			// This is the count from the last memory query, not the size of the cache.
			get { return UsedCount; }
		}

		public override int MaxSlots
		{
			get	{ return MaxIndex; }
		}

		/// <summary>
		/// One parsed slot. Start and AlarmTime are in UTC, Duration comes from the reply's minutes
		/// or end time, and Repeat is the phone's raw code.
		/// </summary>
		public struct EventRecord
		{
            public Int32 Id;
			public string Title;
			public bool Timed;
			public bool AlarmEnabled;
			public DateTime Start;
			public TimeSpan Duration;
			public DateTime AlarmTime;
			public int Repeat;
		}

		/// <summary>
		/// Event type codes for the extended write format; only Meeting is used here.
		/// </summary>
		private enum EventCategory
		{
			None = 0,				// 0x00 None
			Private = 1,			// 0x01 Private		(lock icon)
			Discussion = 2,			// 0x02 Discussion
			Meeting = 3,			// 0x03 Meeting		(figure/table)
			Birthday = 4,			// 0x04 Birthday	(present)
			Anniversary = 5,		// 0x05 Anniversary
			TelephoneCall = 6,		// 0x06 Telephone Call	(telephone)
			Vacation = 7,			// 0x07 Vacation	(suitcase)
			Holyday = 8,			// 0x08 Holiday
			Entertainment = 9,		// 0x09 Entertainment	(theatre masks)
			Breakfast = 10,			// 0x0A Breakfast	(knife, fork and spoon)
			Lunch = 11,				// 0x0B Lunch		(knife, fork and spoon)
			Dinner = 12,			// 0x0C Dinner		(knife, fork and spoon)
			Education = 13,			// 0x0D Education
			Travel = 14,			// 0x0E Travel		(car icon)
			Party = 15				// 0x0F Party
		}
	}
}
