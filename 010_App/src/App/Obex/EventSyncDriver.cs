/*
 * Calendar source that talks to the phone with AT commands. There are two command families, and
 * the ORGI_METHOD config flag chooses between them. ReadDeviceLimits queries slot count, used
 * count and text lengths. ListEventIds reads every entry into the Records hashtable, keyed by id.
 * GetEventCore builds entries only from that cache, so listing must come before reading. SaveEvent
 * and DeleteEvent fill placeholders in command templates taken from config. Every exchange with
 * the device holds the channel's SyncRoot monitor. Reply regexes from config must define the named
 * groups that the parsers read.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Device;
using App.Modem;
using DriveSwitching;

namespace App.Obex
{
	public class EventSyncDriver : SyncSourceBase
	{
		/// <summary>
		/// Supplies the character encoding used to turn entry text into bytes and back.
		/// </summary>
		protected AtDriver driver;
		/// <summary>
		/// Maps an id string to an EventRecord. It is cleared and refilled on each ListEventIds.
		/// </summary>
		protected Hashtable Records;
		/// <summary>
		/// One less than the "entries" group of the limits reply, and the upper bound for slot
		/// indices in ORGI mode.
		/// </summary>
		protected int SlotCount;
		/// <summary>
		/// Updated only when the limits reply has a non-empty "used" group; otherwise it keeps its
		/// previous value.
		/// </summary>
		protected int UsedCount;
		protected int TitleLength;
		protected int DescriptionLength;

		/// <summary>
		/// ParseEventEntry fills only Id, Title, Description, Location, Start and End; the other
		/// fields keep their defaults.
		/// </summary>
		public struct EventRecord
		{
			public string Id;
			public string Title;
			public string Description;
			public string Location;
			public bool IsMarked;
			public bool IsPending;
			public DateTime Start;
			public DateTime End;
			public DateTime CreatedAt;
			public int Priority;
		}

		public EventSyncDriver(SyncAtDriver iDriver, IConfigStore iCfg, string iObjName)
			: base(iCfg, iObjName)
		{
			driver = iDriver;
			Records = new Hashtable();
		}

		/// <summary>
		/// Returns false when ENABLE_EVENT is off or when any step throws. The device limits and
		/// fixed flags are set after base.Open, so they override any CAPS_ config values for these
		/// fields.
		/// </summary>
		public override bool Open(Channel iChannel)
		{
			try
			{
				if (!Config.GetBoolOrDefault("ENABLE_EVENT", true))
				{
					return false;
				}
				if (!base.Open(iChannel))
				{
					return false;
				}
				this.ReadDeviceLimits(iChannel);
				Capabilities.MaxSummaryLen = TitleLength;
				Capabilities.MaxDescriptionLen = DescriptionLength;
				Capabilities.MaxLocationLen = TitleLength;
				Capabilities.HasRecurenceRule = false;
				Capabilities.HasRecurenceExtendedRule = false;
				Capabilities.RequireStartDate = true;
				Capabilities.RequireEndDate = true;
				Capabilities.HasStartDate = true;
				Capabilities.HasEndDate = true;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public void ReadDeviceLimits(Channel iChannel)
		{
			object syncRoot;
			System.Threading.Monitor.Enter(syncRoot = iChannel.SyncRoot);
			try
			{
				AtChannel atChannel = (AtChannel)iChannel;
				if (atChannel != null)
				{
					string command = "";
					string reply = "";
					// In SSHR mode, sends the type command with {type} set to 1, and the reply
					// must match SSHT_REP (default "OK"). An empty SSHT_CMD skips this step.
					if (!Config.IsTrue("ORGI_METHOD"))
					{
						command = Config.GetStringOrDefault("SSHT_CMD", "AT+SSHT={type}");
						if (!string.IsNullOrEmpty(command))
						{
							command = command.Replace("{type}", "1");
							reply = atChannel.Query(command);
							if (!Regex.Match(reply, Config.GetStringOrDefault("SSHT_REP", "OK")).Success)
							{
								throw atChannel.CreateErrorFromReply(reply);
							}
						}
					}
					command = Config.GetStringOrDefault("SSHR_Q_CMD", "AT+SSHR=?");
					// The pattern must define the groups entries, titlelen and descriptionlen,
					// with used optional. int.Parse throws if any required group is empty.
					Regex pattern = new Regex(Config.GetStringOrDefault("SSHR_Q_REP", ""));
					if (Config.IsTrue("ORGI_METHOD"))
					{
						command = Config.GetStringOrDefault("ORGI_Q_CMD", "AT+ORGI?");
						pattern = new Regex(Config.GetStringOrDefault("ORGI_Q_REP", ""));
					}
					reply = atChannel.Query(command);
					Match match = pattern.Match(reply);
					if (match.Success)
					{
						if (!string.IsNullOrEmpty(match.Groups["used"].Value))
						{
							UsedCount = int.Parse(match.Groups["used"].Value);
						}
						// If the phone reports 100 entries, SlotCount is 99 and ORGI listing reads
						// indices 0 to 98.
						SlotCount = int.Parse(match.Groups["entries"].Value) - 1;
						TitleLength = int.Parse(match.Groups["titlelen"].Value);
						DescriptionLength = int.Parse(match.Groups["descriptionlen"].Value);
						// Consumes the final OK after the data line.
						atChannel.CheckOk();
					}
					else
					{
						throw atChannel.CreateErrorFromReply(reply);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}
		/// <summary>
		/// Returns the smallest positive integer that is not a key of Records. For keys "1", "2"
		/// and "4", it returns "3".
		/// </summary>
		public string NextFreeId()
		{
			int id = 0;
			bool found = false;
			while (!found)
			{
				id++;
				found = !Records.Contains(id.ToString());
			}
			return id.ToString();
		}

		/// <summary>
		/// Returns "-1" and adds nothing when the reply does not match the entry pattern.
		/// </summary>
		public string ParseEventEntry(string IDCmd, string reply, ref Hashtable eventObjects)
		{
			Regex pattern = new Regex(Config.GetStringOrDefault("SSHR_REP", ""));
			if (Config.IsTrue("ORGI_METHOD"))
			{
				pattern = new Regex(Config.GetStringOrDefault("ORGR_REP", ""));
			}
			Match match = pattern.Match(reply);
			string id = "-1";
			if (match.Success)
			{
				EventRecord record = default(EventRecord);
				// When the pattern has an id2 group, the id combines the slot index and id2. Slot
				// 3 with id2 7 gives "3,7", which DeleteEvent splits again.
				if (string.IsNullOrEmpty(match.Groups["id2"].Value))
				{
					id = match.Groups["id"].Value;
				}
				else
				{
					id = IDCmd + "," + match.Groups["id2"].Value;
				}
				record.Id = id;
				// The captured text is turned back into bytes with EncodingBase.Byte and then
				// decoded with the driver's encoding.
				record.Title = driver.Encoding.GetString(EncodingBase.Byte.GetBytes(match.Groups["title"].Value));
				record.Description = driver.Encoding.GetString(EncodingBase.Byte.GetBytes(match.Groups["description"].Value));
				record.Location = driver.Encoding.GetString(EncodingBase.Byte.GetBytes(match.Groups["location"].Value));
				// The phone's local time is converted to UTC, and seconds are always zero.
				record.Start = new DateTime(int.Parse(match.Groups["y1"].Value), int.Parse(match.Groups["m1"].Value), int.Parse(match.Groups["d1"].Value), int.Parse(match.Groups["h1"].Value), int.Parse(match.Groups["mn1"].Value), 0);
				record.Start = record.Start.ToUniversalTime();
				record.End = new DateTime(int.Parse(match.Groups["y2"].Value), int.Parse(match.Groups["m2"].Value), int.Parse(match.Groups["d2"].Value), int.Parse(match.Groups["h2"].Value), int.Parse(match.Groups["mn2"].Value), 0);
				record.End = record.End.ToUniversalTime();
				// Hashtable.Add throws if the same id is parsed twice in one listing.
				eventObjects.Add(record.Id, record);
			}
			return id;
		}

		/// <summary>
		/// Lists every entry id into oIds and refills Records from the
		/// device; nothing is deleted.
		/// </summary>
		public override void ListEventIds(Channel iChannel, ArrayList oIds)
		{
			if (Records == null)
			{
				return;
			}
			Records.Clear();
			// Refreshes SlotCount and UsedCount first, because both bound the reads below.
			this.ReadDeviceLimits(iChannel);
			object syncRoot;
			System.Threading.Monitor.Enter(syncRoot = iChannel.SyncRoot);
			try
			{
				AtChannel atChannel = (AtChannel)iChannel;
				if (atChannel == null)
				{
					return;
				}
				if (Config.IsTrue("ORGI_METHOD"))
				{
					// Reads slot by slot, and stops at SlotCount or as soon as Records holds
					// UsedCount entries, whichever comes first.
					int timeout = int.Parse(Config.GetStringOrDefault("SSHR_TO", "10000"));
					for (int index = 0; (index < SlotCount) && (Records.Count < UsedCount); index++)
					{
						string command = Config.GetStringOrDefault("ORGR_CMD", "AT+ORGR={index}");
						command = command.Replace("{index}", index.ToString());
						string reply = atChannel.SendCommand(command, timeout);
						// A missing reply or one recognised as an error aborts the whole listing.
						if ((reply == null) || atChannel.TryParseError(reply, out int errorCode))
						{
							throw atChannel.CreateErrorFromReply(reply);
						}
						string id = this.ParseEventEntry(index.ToString(), reply, ref Records);
						if (id != "-1")
						{
							oIds.Add(id);
						}
						iChannel.ReportProgress(Records.Count, UsedCount);
						atChannel.CheckOk();
					}
				}
				else
				{
					// SSHR mode sends one read command with index 0, then takes reply lines until
					// the line "OK" arrives.
					string command = Config.GetStringOrDefault("SSHR_CMD", "AT+SSHR={index}");
					command = command.Replace("{index}", "0");
					int timeout = int.Parse(Config.GetStringOrDefault("SSHR_TO", "10000"));
					string reply = atChannel.SendCommand(command, timeout);
					int count = 0;
					while (reply != "OK")
					{
						if ((reply == null) || atChannel.TryParseError(reply, out int errorCode))
						{
							throw atChannel.CreateErrorFromReply(reply);
						}
						string id = this.ParseEventEntry("0", reply, ref Records);
						if (id != "-1")
						{
							oIds.Add(id);
							count++;
						}
						// Progress counts only replies that parsed into an entry.
						iChannel.ReportProgress(count, UsedCount);
						reply = atChannel.ReadNonNullReply(timeout);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}

		/// <summary>
		/// Returns null for any id that the last ListEventIds did not load. CATEGORIES and PRIORITY
		/// are always the fixed values "NONE" and "1".
		/// </summary>
		public override CalendarEntry GetEventCore(Channel iChannel, string iId)
		{
			if ((Records != null) && Records.Contains(iId))
			{
				EventRecord record = (EventRecord)Records[iId];
				CalendarEntry entry = new CalendarEntry(ItemClassName);
				entry.AddField(new VCardField("CATEGORIES", "NONE"));
				entry.AddField(new VCardField("PRIORITY", "1"));
				entry.AddField(new VCardField("SUMMARY", record.Title));
				entry.AddField(new VCardField("DESCRIPTION", record.Description));
				entry.AddField(new VCardField("LOCATION", record.Location));
				entry.AddField(new VCardField("DTSTART", VCard.FormatDateTime(record.Start)));
				entry.AddField(new VCardField("DTEND", VCard.FormatDateTime(record.End)));
				return entry;
			}
			return null;
		}

		/// <summary>
		/// Returns the buffer unchanged only when both marker bytes are configured as 0. Otherwise
		/// it adds one byte before and one after, even if one of them is 0, so 3 bytes become 5.
		/// The length placeholders later count these markers.
		/// </summary>
		private byte[] AddMarkers(byte[] buff)
		{
			if ((Config.GetIntOrDefault("EVENT_FIRST_CHAR", 0) == 0) && (Config.GetIntOrDefault("EVENT_LAST_CHAR", 0) == 0))
			{
				return buff;
			}
			byte[] result = new byte[buff.Length + 2];
			result[0] = (byte)Config.GetIntOrDefault("EVENT_FIRST_CHAR", 0);
			int position = 0;
			for (; position < buff.Length; position++)
			{
				result[position + 1] = buff[position];
			}
			result[position + 1] = (byte)Config.GetIntOrDefault("EVENT_LAST_CHAR", 0);
			return result;
		}

		public override string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId)
		{
			// Returned unchanged when iEvent is null.
			string result = "-1";
			if (iEvent != null)
			{
				byte[] summary = driver.Encoding.GetBytes(iEvent.GetText("SUMMARY").Replace('"', '\''));
				summary = AddMarkers(summary);
				string text = iEvent.GetText("DESCRIPTION");
				// Only the description is flattened: each newline becomes a space and each
				// carriage return is removed.
				text = text.Replace("\n", " ");
				text = text.Replace("\r", "");
				text = text.Replace('"', '\'');
				byte[] description = driver.Encoding.GetBytes(text);
				description = AddMarkers(description);
				byte[] location = driver.Encoding.GetBytes(iEvent.GetText("LOCATION").Replace('"', '\''));
				location = AddMarkers(location);
				// Converts from UTC to local time, the reverse of what ParseEventEntry does.
				DateTime start = VCard.ParseDate(iEvent.GetText("DTSTART")).ToLocalTime();
				DateTime end = VCard.ParseDate(iEvent.GetText("DTEND")).ToLocalTime();

				string startDate = start.ToString(Config.GetStringOrDefault("EVENT_PARSE_DATE", "yyyy,MM,dd"));
				string endDate = end.ToString(Config.GetStringOrDefault("EVENT_PARSE_DATE", "yyyy,MM,dd"));
				// Times are written as hours and minutes, for example "09,30".
				string startTime = start.ToString("HH,mm");
				string endTime = end.ToString("HH,mm");
				string index = iId;
				object syncRoot;
				System.Threading.Monitor.Enter(syncRoot = iChannel.SyncRoot);
				try
				{
					AtChannel atChannel = (AtChannel)iChannel;
					this.ReadDeviceLimits(iChannel);
					// A null id means a new entry: index "0" in SSHR mode, or "65535,0" in ORGI
					// mode.
					if (iId == null)
					{
						index = "0";
						if (Config.IsTrue("ORGI_METHOD"))
						{
							index = "65535,0";
						}
					}
					else if (Config.GetBoolOrDefault("EVENT_DELETE_BEFORE_MOD", false))
					{
						// The existing entry is deleted before the write. DeleteEvent takes the
						// same monitor again, which Monitor allows on the same thread.
						this.DeleteEvent(iChannel, index);
					}
					// SSHW_CMD and ORGW_CMD have no default template, so they must come from
					// config.
					string command = Config.GetStringOrDefault("SSHW_CMD", "");
					if (Config.IsTrue("ORGI_METHOD"))
					{
						command = Config.GetStringOrDefault("ORGW_CMD", "");
					}
					command = command.Replace("{index}", index);
					command = command.Replace("{titlelen}", summary.Length.ToString());
					command = command.Replace("{title}", EncodingBase.Byte.GetString(summary));
					command = command.Replace("{descriptionlen}", description.Length.ToString());
					command = command.Replace("{description}", EncodingBase.Byte.GetString(description));
					command = command.Replace("{locationlen}", location.Length.ToString());
					command = command.Replace("{location}", EncodingBase.Byte.GetString(location));
					command = command.Replace("{startdate}", startDate);
					command = command.Replace("{enddate}", endDate);
					command = command.Replace("{starttime}", startTime);
					command = command.Replace("{endtime}", endTime);
					string reply = atChannel.Query(command);
					Match match = null;
					if (!Config.IsTrue("ORGI_METHOD"))
					{
						// The id returned is the index group: "+SSHW: 12" gives "12", and "+ORGW:
						// 3,7" gives "3,7".
						match = Regex.Match(reply, Config.GetStringOrDefault("SSHW_REP", "^(\\+SSHW:\\s*)(?<index>\\d+)"));
					}
					else
					{
						match = Regex.Match(reply, Config.GetStringOrDefault("ORGW_REP", "^(\\+ORGW:\\s*)(?<index>\\d+,\\d+)"));
					}
					if (match.Success)
					{
						result = match.Groups["index"].Value;
					}
					else
					{
						throw atChannel.CreateErrorFromReply(reply);
					}
					// A failure while reading the trailing OK is ignored, because the new id is
					// already known.
					try
					{
						atChannel.CheckOk();
					}
					catch
					{}
				}
				finally
				{
					System.Threading.Monitor.Exit(syncRoot);
				}
			}
			return result;
		}

		public override void DeleteEvent(Channel iChannel, string iId)
		{
			object syncRoot;
			System.Threading.Monitor.Enter(syncRoot = iChannel.SyncRoot);
			try
			{
				AtChannel atChannel = (AtChannel)iChannel;
				string command = Config.GetStringOrDefault("SSHD_CMD", "AT+SSHD={index}");
				// In ORGI mode, only the part after the comma is sent, so "3,7" deletes 7. Ids
				// without a comma are sent as they are.
				if (Config.IsTrue("ORGI_METHOD"))
				{
					command = Config.GetStringOrDefault("ORGD_CMD", "AT+ORGD={index}");
					string[] parts = iId.Split(new char[]{
						','
					});
					if (parts.Length == 2)
					{
						iId = parts[1];
					}
				}
				command = command.Replace("{index}", iId);
				string reply = atChannel.Query(command);
				// Both modes check the reply against SSHD_REP.
				if (!Regex.Match(reply, Config.GetStringOrDefault("SSHD_REP", "OK")).Success)
				{
					throw atChannel.CreateErrorFromReply(reply);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}

		public override float VEventVersion
		{
			get
			{
				return 0.0f;
			}
		}

		/// <summary>
		/// Reports the values read by the last ReadDeviceLimits.
		/// </summary>
		public override int EventCount
		{
			get
			{
				return UsedCount;
			}
		}
		public override int MaxSlots
		{
			get
			{
				return SlotCount;
			}
		}
	}
}
