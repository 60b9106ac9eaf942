/*
 * Drives a phone's object store over an AT command channel: it reads the protocol version and
 * category lists, counts and lists phonebook entries and media objects, moves binary objects in
 * and out, and reports which objects changed since a session began. Every command, reply pattern
 * and timeout comes from the SYNCAT configuration section, with built-in defaults. Initialize must
 * run first, because it sets protocolVersion, the category lists and the extension index that
 * every other call reads. Most exchanges hold the channel's SyncRoot lock. Bulk transfers follow
 * one pattern: a size reply, then CONNECT, then raw bytes, then AwaitCommandTermination.
 * SyncObjectCodec packs and unpacks the chunked binary form of an object.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using App.Configuration;
using App.Contacts;
using App.Core;
using App.Hotspots;
using App.Obex;
using App.Obex2;
using App.Storage;
using CountedFields;
using Channel = App.Contacts2.Channel;
using TextCodecs = DriveSwitching.EncodingBase;

namespace CellBroadcast
{
	public partial class PhoneSyncClient
	{
		/// <summary>
		/// One object listed from the phone. ListCategoryObjects fills every field, while
		/// ListPhonebookEntries sets only EntryId. The IMediaItem properties below read straight
		/// through to the fields.
		/// </summary>
		public struct SyncEntry : IMediaItem
		{
			/// <summary>
			/// Phone-side identifier. For phonebook entries it is the CPBR index, parsed and
			/// reformatted, so "007" becomes "7".
			/// </summary>
			public string EntryId;
			/// <summary>
			/// True when the reply's hidden flag is "1" or the id is empty. Hidden entries are
			/// never added to the output list.
			/// </summary>
			public bool IsHidden;
			public int ByteSize;
			/// <summary>
			/// Content type code from the listing, used as the key into typeMappings to find the
			/// extension.
			/// </summary>
			public string ContentCode;
			/// <summary>
			/// Only the MMS reply pattern has a location group. With the other pattern the group is
			/// missing, so this field is an empty string.
			/// </summary>
			public string LocationCode;
			/// <summary>
			/// Filled only by the MMS pattern. MMS entries whose flags equal "ALL" are dropped from
			/// listings.
			/// </summary>
			public string Flags;
			/// <summary>
			/// Primary extension of the matching type mapping, or an empty string when the content
			/// code has no mapping.
			/// </summary>
			public string ExtensionValue;
			/// <summary>
			/// Name decoded with the channel's charset, with a trailing ".ext" removed when it
			/// matches ExtensionValue.
			/// </summary>
			public string DisplayName;

			public string Id
			{
				get { return EntryId; }
			}

			public string Name
			{
				get { return this.DisplayName; }
			}

			public int Size
			{
				get { return ByteSize; }
			}

			public string Extension
			{
				get { return this.ExtensionValue; }
			}
		}

		/// <summary>
		/// In-memory form of a multimedia object. SyncObjectCodec turns ObjectName, PrimaryData and
		/// SecondaryData into bytes. Extension2 is never written into the bytes; it is resolved
		/// from the type mappings instead.
		/// </summary>
		public struct SyncObject
		{
			public string ObjectName;
			public string Extension2;
			public byte[] PrimaryData;
			public byte[] SecondaryData;
		}

		/// <summary>
		/// Interface to manage content exchange between phone and computer.
		/// </summary>
		protected class SyncObjectCodec
		{
			/// <summary>
			/// The object being encoded or decoded. ResetObject and the Bytes setter replace it.
			/// </summary>
			protected SyncObject objectData;
			/// <summary>
			/// Multimedia code stamped into every data chunk header on encode. On decode it is
			/// taken from the last nature-1 chunk read. ResetObject does not clear it.
			/// </summary>
			protected int mmCode;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// 
			/// <param name="iObj">The initial object.</param>
			public SyncObjectCodec(SyncObject iObj)
			{
				// SyncObject is a struct, so the codec works on its own copy of the caller's
				// object.
				objectData = iObj;
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// 
			/// <param name="iData">The stream containing initial object.</param>
			public SyncObjectCodec(byte[] iData)
			{
				// Decoding runs at once through the Bytes setter. Input too short for a header
				// read makes BinaryReader throw EndOfStreamException.
				Bytes = iData;
			}

			public void ResetObject()
			{
				// Clears every field of the object but leaves mmCode as it was.
				objectData = new SyncObject();
			}

			/// <summary>
			/// The object as a stream of bytes.
			/// </summary>
			public byte[] Bytes
			{
				// Layout: an int32 total, the constant int32 header word, then the name, thumbnail
				// and raw chunks. The total is 4 plus each chunk's Length. Example: name "AB"
				// gives 4 UTF-16 bytes, so a 12-byte chunk; a 100-byte PrimaryData with no
				// SecondaryData gives a 108-byte chunk; the total is 4+12+108 = 124 and the array
				// is 128 bytes.
				get
				{
					// Write parts
					ObjectChunk tNamePart = new ObjectChunk(0, 0, objectData.ObjectName == null ? null : Encoding.Unicode.GetBytes(objectData.ObjectName));
					ObjectChunk tRawDataPart = new ObjectChunk(1, mmCode, objectData.SecondaryData);
					// Without SecondaryData the primary blob is tagged nature 1. Otherwise it is
					// tagged 2 and the secondary blob carries nature 1.
					ObjectChunk tThumbnailPart = new ObjectChunk(objectData.SecondaryData == null ? 1 : 2, mmCode, objectData.PrimaryData);
					MemoryStream tStream = new MemoryStream();
					BinaryWriter tWriter = new BinaryWriter(tStream);
					tWriter.Write(4 + tNamePart.Length + tThumbnailPart.Length + tRawDataPart.Length);
					// Fixed header word. The setter reads it and discards it.
					tWriter.Write(0x00010001);
					tNamePart.WriteTo(tWriter);					
					tThumbnailPart.WriteTo(tWriter);
					tRawDataPart.WriteTo(tWriter);
					tWriter.Flush();
					return tStream.ToArray();					
				}
				set
				{
					// Starts from an empty object, so any part missing from the input stays null.
					ResetObject();
					// Read parts
					MemoryStream tStream = new MemoryStream(value);
					BinaryReader tReader = new BinaryReader(tStream);
					// Chunks are read while the stream position, counted from the start of the
					// array, is below this stored total.
					int tTotalLength = tReader.ReadInt32();
					tReader.ReadInt32();
					while (tStream.Position < tTotalLength)
					{
						// The chunk header is int16 code, int16 nature, int32 length, then the
						// payload, the same order ObjectChunk.WriteTo uses. ReadBytes returns
						// fewer bytes when the data runs out.
						int tMMCode = tReader.ReadInt16();
						int tNature = tReader.ReadInt16();
						int tLength = tReader.ReadInt32();
						byte[] tData = tReader.ReadBytes(tLength);
						// Chunks with a nature other than 0, 1 or 2 are read and skipped.
						switch (tNature)
						{
							case 0:
								{
									objectData.ObjectName = Encoding.Unicode.GetString(tData);
									break;
								}
							case 1:
								{
									// A nature-1 chunk sets PrimaryData and takes its code as the
									// object's mmCode.
									objectData.PrimaryData = tData;
									mmCode = tMMCode;
									break;
								}
							case 2:
								{
									// Where a nature-2 chunk lands depends on chunk order. If a
									// nature-1 chunk came first, that data shifts to SecondaryData
									// and this chunk becomes PrimaryData. Otherwise this chunk
									// goes straight to SecondaryData.
									if (objectData.PrimaryData != null)
									{
										objectData.SecondaryData = objectData.PrimaryData;
										objectData.PrimaryData = tData;
									}
									else
										objectData.SecondaryData = tData;
									break;
								}
						}
					}
				}
			}

			/// <summary>
			/// Must be set before reading Bytes so the chunks carry the right code.
			/// UploadSyncObject sets it from the type mapping.
			/// </summary>
			public int MMCode
			{
				get { return mmCode; }
				set { mmCode = value; }
			}

			/// <summary>
			/// Stored on the object only and never serialized. GetObject fills it by matching
			/// MMCode against the type mappings.
			/// </summary>
			public string Extension
			{
				get { return objectData.Extension2; }
				set { objectData.Extension2 = value; }
			}

			/// <summary>
			/// Returns a copy of the struct, so changes to the returned value do not reach the
			/// codec.
			/// </summary>
			public SyncObject TheBinObj
			{
				get
				{
					return objectData;
				}
				set
				{
					objectData = value;
				}
			}

			/// <summary>
			/// One tagged payload in the object stream. A null payload means the chunk is absent.
			/// </summary>
			protected class ObjectChunk
			{
				protected byte[] payload;
				protected short nature;
				protected short mmCodeValue;

				public ObjectChunk(int iNature, int iMMCode, byte[] iData)
				{
					nature = (short)iNature;
					this.mmCodeValue = (short)iMMCode;
					this.payload = iData;
				}

				/// <summary>
				/// Writes an 8-byte header (int16 code, int16 nature, int32 length) and then the
				/// payload, with BinaryWriter's little-endian order. A null payload writes nothing.
				/// </summary>
				public void WriteTo(BinaryWriter iStream)
				{
					if (this.payload != null)
					{
						iStream.Write(this.mmCodeValue);
						iStream.Write(nature);
						iStream.Write(this.payload.Length);
						iStream.Write(this.payload);
					}
				}

				/// <summary>
				/// Header plus payload size, so a 10-byte payload counts 18. A null payload counts
				/// 0, matching WriteTo.
				/// </summary>
				public int Length
				{
					get
					{
						if (this.payload == null)
							return 0;
						return this.payload.Length + 8;
					}
				}
			}
		}

		/// <summary>
		/// Links a media type name to its multimedia code and primary extension. The same instance
		/// is stored in typeMappings under the type and in extensionLookup under each of its
		/// extensions.
		/// </summary>
		protected class TypeMapping
		{
			public string MediaType;
			public int MMCode2;
			public string Extension3;
		}

		/// <summary>
		/// SYNCAT configuration section. It supplies every command template, reply pattern, timeout
		/// and workaround flag used here.
		/// </summary>
		protected IConfigStore config;
		/// <summary>
		/// Major*100 + minor from the version reply, so "2.1" gives 201. A value of 200 or more
		/// turns on the category listing, capabilities and change tracking.
		/// </summary>
		protected int protocolVersion;
		/// <summary>
		/// Selects which change-list layout GetCategoryChanges parses.
		/// </summary>
		protected bool hasUriInfo;
		/// <summary>
		/// Null until Initialize completes; IsValid and the IsXxxSupported checks depend on it.
		/// </summary>
		protected ArrayList supportedCategories; // Categories handled in general
		protected ArrayList binaryCategories; // Categories handled for binary
		protected ArrayList textCategories; // Categories handled for text
		/// <summary>
		/// Case-insensitive map from extension to TypeMapping, rebuilt by BuildExtensionIndex. The
		/// first type to register an extension keeps it.
		/// </summary>
		protected Hashtable extensionLookup;
		/// <summary>
		/// Map from type name to TypeMapping. A type registered twice replaces its earlier entry.
		/// </summary>
		protected Hashtable typeMappings = new Hashtable();
		protected SyncClientDriver driver;
		protected string[] miniatureExtensions;
		/// <summary>
		/// Loaded in Initialize. Changes how AwaitCommandTermination ends a data transfer.
		/// </summary>
		protected bool buggyNoCarrier;
		/// <summary>
		/// When set, GetCategoryChanges reads one more OK after the transfer ends.
		/// </summary>
		protected bool buggyOkAfterNoCarrier;
		protected string cachedText;
		protected Exception lastError;

		/// <summary>
		/// Only reads configuration; nothing is sent to the phone until Initialize.
		/// </summary>
		public PhoneSyncClient(SyncClientDriver iDriver)
		{
			driver = iDriver;
			config = driver.IniFile.GetSectionOrEmpty("SYNCAT");

			// MINIATURES is a comma-separated extension list that IsMiniatureExtension checks.
			miniatureExtensions = config.GetSplitStrings("MINIATURES", ',');
		}

		/// <summary>
		/// Comparison ignores case, so "JPG" matches a configured "jpg". An empty list gives false.
		/// </summary>
		public bool IsMiniatureExtension(string iExtention)
		{
			foreach (string i in miniatureExtensions)
			{
				if (string.Equals(i, iExtention, StringComparison.InvariantCultureIgnoreCase))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Reads SGMFMT_&lt;type&gt; in the form "code:ext,alias,...". Example: "12:jpg,jpeg" gives
		/// MMCode2 12 and Extension3 "jpg", and adds both "jpg" and "jpeg" to extensionLookup. A
		/// value that does not match still registers the type, with code 0 and a null extension.
		/// </summary>
		protected void RegisterTypeMapping(string iType)
		{
			TypeMapping o = new TypeMapping();
			o.MediaType = iType;
			this.typeMappings[iType] = o;
			string tFormat = config.GetStringOrDefault("SGMFMT_" + iType, "");

			Match i = Regex.Match(tFormat, @"^(?<id>\d+):(?<ext>[\w\d]+)(?<others>.*)");
			if (i.Success)
			{
				o.MMCode2 = int.Parse(i.Groups["id"].Value);
				o.Extension3 = i.Groups["ext"].Value;
				// An extension already claimed by an earlier type keeps its first mapping.
				if (!extensionLookup.ContainsKey(o.Extension3))
					extensionLookup.Add(o.Extension3, o);

				// Each ",value" after the main extension adds an alias. Values may hold any
				// characters except commas.
				for (i = Regex.Match(i.Groups["others"].Value, @",(?<value>[^,]+)"); i.Success; i = i.NextMatch())
				{
					if (!extensionLookup.ContainsKey(i.Groups["value"].Value))
						extensionLookup.Add(i.Groups["value"].Value, o);
				}
			}
		}

		/// <summary>
		/// Two-level lookup: SGMFMT_&lt;category&gt; lists type names as word tokens, and each type
		/// has its own SGMFMT_&lt;type&gt; entry. Example: "JPEG GIF" under PICTURES registers JPEG
		/// and then GIF. binaryCategories must be filled first, so Initialize calls this last.
		/// </summary>
		protected void BuildExtensionIndex()
		{
			// A fresh table on every build drops earlier extensions. typeMappings is not cleared
			// and keeps older types.
			extensionLookup = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			foreach (string i in binaryCategories)
			{
				string tType = config.GetStringOrDefault("SGMFMT_" + i, "");
				for (Match o = Regex.Match(tType, @"[\w\d]+"); o.Success; o = o.NextMatch())
				{
					RegisterTypeMapping(o.Value);
				}
			}
		}

		#region PhoneSyncClient Membres

		/// <summary>
		/// Reads the protocol version, loads the workaround flags and category lists, finds the
		/// supported categories and builds the extension index. Returns false when the phone
		/// answers the version or category query with a recognized error, and throws on any other
		/// unparsed reply. Returns true only for version 1.00 or above.
		/// </summary>
		public bool Initialize(AtChannel iChannel)
		{
			lock (iChannel.SyncRoot)
			{
				// A non-empty KPSV_OVR stands in for the phone's reply, and no command is sent.
				string t = config.GetStringOrDefault("KPSV_OVR", "");
				bool r = false;
				string tCmdId = "";
				if (t == "")
				{
					tCmdId = config.GetStringOrDefault("KPSV_CMD", @"AT+KPSV");
					// Replies are cached by command text. r is true only when a cached reply is
					// used.
					r = driver.ATCommandsCache.IsCached(tCmdId);
					if (!r)
						t = iChannel.Query(tCmdId);
					else
						t = driver.ATCommandsCache.GetCachedValue(tCmdId);
				}

				int tErrCode;
				Match i = Regex.Match(t, config.GetStringOrDefault("KPSV_REP", @"(?<maj>\d+)\.(?<min>\d+)"));
				if (!i.Success)
				{
					if (driver.TryParseError(t, out tErrCode))
						return false;

					throw iChannel.CreateErrorFromReply(t);
				}
				driver.ATCommandsCache.StoreValue(tCmdId, t);

				// Example: a reply "3.05" gives 3*100 + 5 = 305.
				protocolVersion = (int.Parse(i.Groups["maj"].Value) * 100) + int.Parse(i.Groups["min"].Value);
				// A cached reply means nothing was sent, so there is no final OK to read.
				if (!r)
					iChannel.CheckOk();

				// True only when the KPSV_REP pattern defines an "info" group and its capture
				// contains "URI". The default pattern has no such group, so this is false.
				hasUriInfo = i.Groups["info"].Value.Contains("URI");

				buggyNoCarrier = config.GetBoolOrDefault("BUGGY_NO_CARRIER", false);
				buggyOkAfterNoCarrier = config.GetBoolOrDefault("BUGGY_OK_AFTER_NO_CARRIER", false);

				binaryCategories = new ArrayList();
				// Splits the comma-separated list; each non-empty piece becomes one category.
				for (i = Regex.Match(config.GetStringOrDefault("KPSL_BINARY_CATEGORIES", @"PICTURES,SOUNDS,ANIMATIONS,MMS"), @"[^,]+"); i.Success; i = i.NextMatch())
					binaryCategories.Add(i.Value);

				textCategories = new ArrayList();
				for (i = Regex.Match(config.GetStringOrDefault("KPSL_TEXT_CATEGORIES", @"VCARDS,VEVENT,VTODO"), @"[^,]+"); i.Success; i = i.NextMatch())
					textCategories.Add(i.Value);

				// From version 2.00 the phone reports its categories. supportedCategories keeps
				// only those also named in the binary or text lists, in the order the phone sends
				// them.
				if (this.protocolVersion >= 200)
				{
					t = config.GetStringOrDefault("KPSL_Q_OVR", "");
					if (t == "")
					{
						tCmdId = config.GetStringOrDefault("KPSL_Q_CMD", @"AT+KPSL=?");
						r = driver.ATCommandsCache.IsCached(tCmdId);
						if (!r)
						{
							t = iChannel.Query(tCmdId);
							// An error here returns before supportedCategories is set, so after a
							// first call IsValid stays false.
							if (driver.TryParseError(t, out tErrCode))
								return false;

							iChannel.CheckOk();
							driver.ATCommandsCache.StoreValue(tCmdId, t);
						}
						else
							t = driver.ATCommandsCache.GetCachedValue(tCmdId);
					}

					ArrayList tCategories = new ArrayList();
					for (i = Regex.Match(t, config.GetStringOrDefault("KPSL_Q_REP", "\"(?<type>\\w+)\"")); i.Success; i = i.NextMatch())
					{
						if (binaryCategories.IndexOf(i.Groups["type"].Value) >= 0 || textCategories.IndexOf(i.Groups["type"].Value) >= 0)
							tCategories.Add(i.Groups["type"].Value);
					}
					supportedCategories = tCategories;
				}
				else
				{
					// Before 2.00, only VCARDS is treated as supported.
					supportedCategories = new ArrayList();
					supportedCategories.Add("VCARDS");
				}

				BuildExtensionIndex();
			}

			return protocolVersion >= 100;
		}

		/// <summary>
		/// Gets the item counts of a category.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel to perform operation on the phone.</param>
		/// <param name="iCategory">The category of the objects to count.</param>
		/// <param name="oCount">Number of items in category.</param>
		/// <param name="oMax">Maximum number of items in category.</param>
		public void GetCategoryCounts(AtChannel iChannel, string iCategory, out int oCount, out int oMax)
		{
			// Sends the category query with mode 2 and parses "count,max". If the workaround flag
			// is set and the reply is one of two specific phone error codes, it waits 500 ms and
			// retries once. A recognized error sets both outputs to -1; any other failure throws.
			// The final OK is read only on success.
			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPSL2_TO", "2000"));
				string tCmd = config.GetStringOrDefault("KPSL2_CMD", @"AT+KPSL=""{category}"",2").Replace("{category}", iCategory);

				string tRep = iChannel.SendCommand(tCmd, tTimeout);
				Match i = Regex.Match(tRep, config.GetStringOrDefault("KPSL2_REP", @"(?<count>\d+)\s*,\s*(?<max>\d+)"));
				if (!i.Success && config.GetBoolOrDefault("KPSL2_PHONEBUG_RETRY_WORKAROUND", false))
				{
					int tErrorCode;
					if (iChannel.TryParseError(tRep, out tErrorCode))
					{
						if (tErrorCode == 65512 || tErrorCode == 65511)
						{
							Thread.Sleep(500);
							tRep = iChannel.SendCommand(tCmd, tTimeout);
							i = Regex.Match(tRep, config.GetStringOrDefault("KPSL2_REP", @"(?<count>\d+)\s*,\s*(?<max>\d+)"));
						}
					}
				}

				if (!i.Success)
				{
					int tErrCode;
					if (this.driver.TryParseError(tRep, out tErrCode))
					{
						oCount = -1;
						oMax = -1;
						return;
					}

					throw iChannel.CreateErrorFromReply(tRep);
				}
				oCount = int.Parse(i.Groups["count"].Value);
				oMax = int.Parse(i.Groups["max"].Value);
				iChannel.CheckOk();
			}
		}

		/// <summary>
		/// Only phones below version 2.00 are counted; otherwise both outputs stay -1. It selects
		/// the "ME" memory, gets the index range, reads every entry in that range with CPBR and
		/// counts the lines that match the entry pattern.
		/// </summary>
		public void GetPhonebookEntryCount(AtChannel iChannel, out int oCount, out int oMax)
		{
			oCount = -1;
			oMax = -1;
      
			if (protocolVersion >= 200)
				return;

			int minIndex;
			int maxIndex;
			PhonebookApi tContactApi = (PhonebookApi)driver.ContactApi;
			tContactApi.SelectMemory(iChannel, "ME");
      this.GetPhonebookIndexRange(iChannel, out minIndex, out maxIndex);

			lock (iChannel.SyncRoot)
			{
			// If the range lookup returned -1, no read is made and both outputs stay -1.
			if (minIndex != -1 && maxIndex != -1)
			{
			    int tCount = 0;
			    // Example: range 1 to 250 gives oMax 250.
			    oMax = maxIndex - minIndex + 1;

			    int tTimeout = int.Parse(config.GetStringOrDefault("CPBR_TO", "10000"));
	
			    string tCmd = config.GetStringOrDefault("CPBR_CMD", @"AT+CPBR={minindex},{maxindex}");
			    tCmd = tCmd.Replace("{minindex}", minIndex.ToString());
			    tCmd = tCmd.Replace("{maxindex}", maxIndex.ToString());

			    if (iChannel.Aborting)
				    throw new GsmOtherException();

			    string tRep = iChannel.SendCommand(tCmd, tTimeout);
			    Regex tRepRegex = new Regex(config.GetStringOrDefault("CPBR_REP", @"^\+CPBR:\s*(?<id>\d+),""?(?<number>[^"",]*)""?,(?<numtype>\d+),""?(?<name>[^"",]*)""?"));

			    // Reads reply lines until one is exactly "OK". An error reply with a code other
			    // than 22 is passed over and reading goes on.
			    while (tRep != "OK")
			    {
				    int tErrorCode;
				    if (!iChannel.TryParseError(tRep, out tErrorCode))
				    {
					    Match tMatch = tRepRegex.Match(tRep);
					    if (!tMatch.Success)
						    throw iChannel.CreateErrorFromReply(tRep);

					    tCount++;
				    }
				    else if (tErrorCode == 22)
				    {
					    // Error 22 ends the read early with a count of 0.
					    oCount = 0;
					    return;
				    }

				    tRep = iChannel.ReadNonNullReply(tTimeout);
			    }
			    oCount = tCount;
    			
			}
	      }
    	}

		/// <summary>
		/// Parses a range reply such as "+KPBW: (1-250)" into 1 and 250. It throws when the pattern
		/// fails or the reply parses as an error. Version 2.00 and above leave both values at -1.
		/// </summary>
		public void GetPhonebookIndexRange(AtChannel iChannel, out int minIndex, out int maxIndex)
		{
			minIndex = -1;
			maxIndex = -1;

			if (this.protocolVersion >= 200)
				return;

			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPBW_TO", "2000"));
				string tCmd = config.GetStringOrDefault("KPBW_CMD", @"AT+KPBW=?");

				string tRep = iChannel.SendCommand(tCmd, tTimeout);
				Match i = Regex.Match(tRep, config.GetStringOrDefault("KPBW_REP", @"^(\+KPBW:\s*)?\(?(?<indexStart>\d+)-(?<indexStop>\d+)\)"));
				int tErrCode;
				if (!i.Success || driver.TryParseError(tRep, out tErrCode))
					throw iChannel.CreateErrorFromReply(tRep);

				minIndex = int.Parse(i.Groups["indexStart"].Value);
				maxIndex = int.Parse(i.Groups["indexStop"].Value);
				iChannel.CheckOk();
			}
		}

		/// <summary>
		/// Retrieves contact objects from contact book.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel to use to retrieve objects.</param>
		/// <param name="oObjects">The contact book object to fill.</param>
		public void ListPhonebookEntries(AtChannel iChannel, ArrayList oObjects)
		{
			// Uses the same ME selection, range lookup and CPBR read as GetPhonebookEntryCount,
			// but adds one SyncEntry holding only the index for each matching line. Error 22 ends
			// the listing with whatever was already added.
			int minIndex;
			int maxIndex;
			PhonebookApi tContactApi = (PhonebookApi)driver.ContactApi;
			tContactApi.SelectMemory(iChannel, "ME");
			this.GetPhonebookIndexRange(iChannel, out minIndex, out maxIndex);

			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("CPBR_TO", "10000"));

				string tCmd = config.GetStringOrDefault("CPBR_CMD", @"AT+CPBR={minindex},{maxindex}");
				tCmd = tCmd.Replace("{minindex}", minIndex.ToString());
				tCmd = tCmd.Replace("{maxindex}", maxIndex.ToString());

				if (iChannel.Aborting)
					throw new GsmOtherException();

				string tRep = iChannel.SendCommand(tCmd, tTimeout);
				Regex tRepRegex = new Regex(config.GetStringOrDefault("CPBR_REP", @"^\+CPBR:\s*(?<id>\d+),""?(?<number>[^"",]*)""?,(?<numtype>\d+),""?(?<name>[^"",]*)""?"));

				while (tRep != "OK")
				{
					int tErrorCode;
					if (!iChannel.TryParseError(tRep, out tErrorCode))
					{
						Match tMatch = tRepRegex.Match(tRep);
						if (!tMatch.Success)
							throw iChannel.CreateErrorFromReply(tRep);

						int tId = int.Parse(tMatch.Groups["id"].Value);
						SyncEntry tObject = new SyncEntry();
						tObject.EntryId = tId.ToString();
						oObjects.Add(tObject);
					}
					else if (tErrorCode == 22) // Empty phonebook
					{
						return;
					}

					tRep = iChannel.ReadNonNullReply(tTimeout);
				}
			}
		}

		/// <summary>
		/// Retrieves objects from phone.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel to use to retrieve objects.</param>
		/// <param name="iCategory">The category of objects to retrieve.</param>
		/// <param name="oObjects">The array of AT+KPSL1 objects to fill.</param>
		public void ListCategoryObjects(AtChannel iChannel, string iCategory, ArrayList oObjects)
		{
			// GetCategoryCounts fills tMaxSize from its first output, which is the item count. It
			// serves as the progress total, and -1 means unknown.
			int tMaxSize;
			int tCount;
			this.GetCategoryCounts(iChannel, iCategory, out tMaxSize, out tCount);

			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPSL1_TO", "20000"));
				string tCmd = config.GetStringOrDefault("KPSL1_CMD", @"AT+KPSL=""{category}"",1").Replace("{category}", iCategory);

				if (iChannel.Aborting)
					throw new GsmOtherException();

				string tRep = iChannel.SendCommand(tCmd, tTimeout);

				string tPattern;
				// MMS listings have location and flags fields; other categories have an oid field
				// in their place.
				if (iCategory == "MMS")
					tPattern = config.GetStringOrDefault("KPSL1_MMS_REP", @"^\+KPSL: ""(?<id>[\w\d]+)"",(?<hidden>\d),(?<size>\d+),""(?<category>[\w\d]+)"",""(?<content>[\w\d]+)"",""(?<location>[\w\d]*)"",""(?<flags>[\w\d]*)"",""(?<desc>[\w\d]*)"",""(?<name>[\w\d]*)""$");
				else
					tPattern = config.GetStringOrDefault("KPSL1_REP", @"^\+KPSL: ""(?<id>[\w\d]+)"",(?<hidden>\d),(?<size>\d+),""(?<category>[\w\d]+)"",""(?<content>[\w\d]+)"",""(?<oid>\d+)"",""(?<desc>[\w\d]*)"",""(?<name>[\w\d]*)""$");
				int tIndex = 0;
				Regex tRepRegex = new Regex(tPattern);
				// The first reply line must match. Listing continues while each next line matches
				// and stops at the first line that does not.
				Match tMatch = tRepRegex.Match(tRep);
				if (!tMatch.Success && config.GetBoolOrDefault("KPSL1_PHONEBUG_RETRY_WORKAROUND", false))
				{
					int tErrorCode;
					if (iChannel.TryParseError(tRep, out tErrorCode))
					{
						if (tErrorCode == 65511 || tErrorCode == 65512)
						{
							Thread.Sleep(500);
							tRep = iChannel.SendCommand(tCmd, tTimeout);
							tMatch = Regex.Match(tRep, tPattern);
						}
					}
				}
				while (tMatch.Success)
				{
					if (iChannel.Aborting)
						throw new GsmOtherException();

					// If the count is unknown, progress is reported as -1/-1; otherwise as the
					// running index over the count.
					if (tMaxSize == -1)
						iChannel.ReportProgress(-1, -1);
					else
						iChannel.ReportProgress(++tIndex, tMaxSize);

					SyncEntry tObject = new SyncEntry();
					tObject.EntryId = tMatch.Groups["id"].Value;
					tObject.IsHidden = (tMatch.Groups["hidden"].Value == "1") || (tObject.EntryId == "");
					tObject.ByteSize = int.Parse(tMatch.Groups["size"].Value);
					tObject.Flags = tMatch.Groups["flags"].Value;
					tObject.ContentCode = tMatch.Groups["content"].Value;
					tObject.LocationCode = tMatch.Groups["location"].Value;

					tObject.ContentCode = tMatch.Groups["content"].Value;
					// The name group is turned back into bytes with EncodingBase.Byte and decoded
					// with the charset the channel reports. Without a known charset the raw text
					// is kept.
					if (iChannel.Utf8Encoding)
						tObject.DisplayName = Encoding.UTF8.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(tMatch.Groups["name"].Value));
					else if (iChannel.Ucs2Encoding)
						tObject.DisplayName = DriveSwitching.EncodingBase.UCS2.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(tMatch.Groups["name"].Value));
					else if (iChannel.Utf7Encoding)
						tObject.DisplayName = Encoding.UTF7.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(tMatch.Groups["name"].Value));
					else
						tObject.DisplayName = tMatch.Groups["name"].Value;
					// Example: with extension "mp3", the name "song.mp3" becomes "song". The match
					// ignores case.
					TypeMapping o = (TypeMapping)typeMappings[tObject.ContentCode];
					if (o == null)
						tObject.ExtensionValue = "";
					else
					{
						tObject.ExtensionValue = o.Extension3;
						if (tObject.DisplayName.EndsWith("." + tObject.ExtensionValue, StringComparison.InvariantCultureIgnoreCase))
							tObject.DisplayName = tObject.DisplayName.Substring(0, tObject.DisplayName.Length - (tObject.ExtensionValue.Length + 1));
					}

					// Hidden entries and MMS entries flagged "ALL" are counted in progress but not
					// returned.
					if (!tObject.IsHidden && (iCategory != "MMS" || tObject.Flags != "ALL"))
						oObjects.Add(tObject);

					if (iChannel.Aborting)
						throw new GsmOtherException();

					tRep = iChannel.ReadNonNullReply(tTimeout);
					tMatch = tRepRegex.Match(tRep);
				}


				// The line that ended the listing must be exactly OK; an error reply or a
				// malformed entry line throws.
				if (!Regex.Match(tRep, @"^OK$").Success)
					throw iChannel.CreateErrorFromReply(tRep);
			}
		}

		/// <summary>
		/// Retrieves capability data for an object type.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel to use to retrieve data.</param>
		/// <param name="iId">The Id of the object type for which to retrieve data.</param>
		/// <returns>The data.</returns>
		public byte[] GetCapabilityBlob(AtChannel iChannel, string iId)
		{
			// Below version 2.00 it returns a configured vCard template instead of asking the
			// phone. Each literal backslash-n in the template becomes Environment.NewLine, and the
			// result is UTF-8.
			if (protocolVersion < 200)
			{
				string tVcard = config.GetStringOrDefault("KPSCAP_VCARD_V1", "BEGIN:VCARD\\nVERSION:2.1\\nN:100;100:1\\nTEL;HOME;WORK;FAX;CELL:20:3\\nEMAIL;INTERNET:165:1\\nORG:165:1\\nPHOTO\\nNOTE:165:1\\nEND:VCARD");
				return Encoding.UTF8.GetBytes(tVcard.Replace("\\n", Environment.NewLine));
			}
			else
			{
				// A per-id KPSCAP_<id>_OVR value replaces the phone query and gets the same
				// newline handling.
				string tOverride = config.GetStringOrDefault("KPSCAP_" + iId + "_OVR", "");
				if (tOverride != "")
					return Encoding.UTF8.GetBytes(tOverride.Replace("\\n", Environment.NewLine));

				lock (iChannel.SyncRoot)
				{
					int tTimeout = int.Parse(config.GetStringOrDefault("KPSCAP_TO", "5000"));

					string tCmd = config.GetStringOrDefault("KPSCAP_CMD", @"AT+KPSCAP=""{id}""").Replace("{id}", iId);
					byte[] r = null;

					// The blob is cached under the command text, so later calls for the same id do
					// not touch the phone.
					bool tCache = driver.ATCommandsCache.IsCached(tCmd);
					if (!tCache)
					{
						// Transfer: a size reply, then CONNECT, then exactly that many raw bytes,
						// then the termination check.
						string tRep = iChannel.SendCommand(tCmd, tTimeout);
						Match i = Regex.Match(tRep, config.GetStringOrDefault("KPSCAP_REP", @"\+KPSCAP: (?<size>\d+)"));
						if (!i.Success)
							throw iChannel.CreateErrorFromReply(tRep);
						int tSize = int.Parse(i.Groups["size"].Value);

						tRep = iChannel.ReadNonNullReply(tTimeout);
						if (!Regex.Match(tRep, "CONNECT").Success)
							throw iChannel.CreateErrorFromReply(tRep);

						r = iChannel.ReadBytes(tSize, tTimeout);
						AwaitCommandTermination(iChannel, tTimeout);
						driver.ATCommandsCache.StoreBytes(tCmd, r);
					}
					else
						r = driver.ATCommandsCache.GetCachedBytes(tCmd);

					return r;
				}
			}
		}

		/// <summary>
		/// Get multiemdias data.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel to use.</param>
		/// <param name="index">The index of the object to retrieve.</param>
		/// <returns>The raw data.</returns>
		public byte[] ReadPhonebookEntry(AtChannel iChannel, string index)
		{
			// Reads one phonebook object as raw bytes: a size reply, CONNECT, then the data in
			// blocks of up to 1024 bytes with progress reports. Example: size 2500 reads 1024,
			// 1024 and 452 bytes. A block that comes back longer or shorter than requested throws
			// EREAD. Size 0 reads nothing.
			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPBR_TO", "20000"));

				string tCmd = config.GetStringOrDefault("KPBR_CMD", @"AT+KPBR={index}").Replace("{index}", index);

				string tRep = iChannel.Query(tCmd);
				Regex tRepRegex = new Regex(config.GetStringOrDefault("KPBR_REP", @"^\+KPBR: (?<size>\d+)"));

				Match tMatch = tRepRegex.Match(tRep);
				if (!tMatch.Success)
					throw iChannel.CreateErrorFromReply(tRep);

				int tSize = int.Parse(tMatch.Groups["size"].Value);

				tRep = iChannel.ReadNonNullReply(tTimeout);
				if (!Regex.Match(tRep, "CONNECT").Success)
					throw iChannel.CreateErrorFromReply(tRep);				

				MemoryStream r = new MemoryStream();
				int index2 = 0;
				while (index2 < tSize)
				{
					iChannel.ReportProgress(index2, tSize);
					if (iChannel.Aborting)
						throw new GsmOtherException();

					int tToRead = 1024;
					if (index2 + tToRead > tSize)
						tToRead = tSize - index2;

					if (tToRead > 0)
					{
						byte[] tRead = iChannel.ReadBytes(tToRead, tTimeout);
						if (tRead.Length > tToRead)
							throw new UnknownException(FileErrorCode.EREAD, "");
						r.Write(tRead, 0, tRead.Length);
						index2 += tRead.Length;

						if (tRead.Length != tToRead)
							throw new UnknownException(FileErrorCode.EREAD, "");
					}
				}
				iChannel.ReportProgress(tSize, tSize);
				AwaitCommandTermination(iChannel, tTimeout);
				return r.ToArray();
			}
		}

		/// <summary>
		/// Gets the MM object with the iId Id.
		/// 
		/// This is only for MM (because the id is unique).
		/// </summary>
		/// 
		/// <param name="iChannel">The channel used to send/receive data.</param>
		/// <param name="iId">The id of the object to get.</param>
		/// <returns>The object got.</returns>
		public SyncObject GetObject(AtChannel iChannel, string iId)
		{
			// A null result gives an empty SyncObject. Otherwise the bytes are decoded, and
			// Extension comes from the first mapping whose code equals the decoded MMCode, or
			// stays null when none matches.
			byte[] r = this.ReadObjectData(iChannel, iId);
			if (r == null)
				return new SyncObject();

			SyncObjectCodec tObject = new SyncObjectCodec(r);
			foreach (TypeMapping tType in this.extensionLookup.Values)
			{
				if (tType.MMCode2 == tObject.MMCode)
				{
					tObject.Extension = tType.Extension3;
					break;
				}
			}
			return tObject.TheBinObj;
		}

		/// <summary>
		/// Scans the mappings reachable by extension and returns the first primary extension
		/// registered for the type. A type whose format never parsed is not in extensionLookup, so
		/// it gives null.
		/// </summary>
		public string GetExtensionForType(string iType)
		{
			foreach (TypeMapping tSubType in this.extensionLookup.Values)
			{
				if (tSubType.MediaType == iType)
					return tSubType.Extension3;
			}
			return null;
		}

		/// <summary>
		/// Sends a binary object to phone.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel used to send/receive data.</param>
		/// <param name="iContent">The MM type (Vcard, sound, ...).</param>
		/// <param name="iExtension">The extension of the binary object.</param>
		/// <param name="iData">The binary data.</param>
		/// <returns>The object ID.</returns>
		public string UploadObjectData(AtChannel iChannel, string iContent, string iExtension, byte[] iData)
		{
			// Passes null as the last argument.
			return this.UploadObjectData(iChannel, iContent, iExtension, iData, null);
		}

		/// <summary>
		/// Sends an object to phone.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel used to send/receive data.</param>
		/// <param name="iObject">The object to send to phone.</param>
		/// <returns>The object ID.</returns>
		public string UploadSyncObject(AtChannel iChannel, SyncObject iObject)
		{
			// The extension lookup ignores case. An extension with no mapping throws
			// RadioException, and a null extension makes the Hashtable indexer throw
			// ArgumentNullException. The MM code must be set before Bytes is read so the chunks
			// carry it.
			SyncObjectCodec tBuilder = new SyncObjectCodec(iObject);
			TypeMapping tType = (TypeMapping)extensionLookup[iObject.Extension2];
			if (tType == null)
			{
				throw new Channels.RadioException();
			}
			tBuilder.MMCode = tType.MMCode2;
			return this.UploadObjectData(iChannel, tType.MediaType, null, tBuilder.Bytes);
		}

		/// <summary>
		/// Deletes an object on phone.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel used to send/receive data.</param>
		/// <param name="iId">The id of the object to delete.</param>
		public void DeleteObject(AtChannel iChannel, string iId)
		{
			// Deletes by id. The reply must match KPSD_REP, which defaults to OK. It uses the same
			// single retry after 500 ms on two specific error codes as the counting query, when
			// KPSD_PHONEBUG_RETRY_WORKAROUND is set.
			lastError = null;
			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPSD_TO", "20000"));

				string tCmd = config.GetStringOrDefault("KPSD_CMD", @"AT+KPSD=""{id}""").Replace("{id}", iId);
				string tRep = iChannel.SendCommand(tCmd, tTimeout);

				Match i = Regex.Match(tRep, config.GetStringOrDefault("KPSD_REP", @"OK"));
				if (!i.Success && config.GetBoolOrDefault("KPSD_PHONEBUG_RETRY_WORKAROUND", false))
				{
					int tErrorCode;
					if (iChannel.TryParseError(tRep, out tErrorCode))
					{
						if (tErrorCode == 65512 || tErrorCode == 65511)
						{
							Thread.Sleep(500);
							tRep = iChannel.SendCommand(tCmd, tTimeout);
							i = Regex.Match(tRep, config.GetStringOrDefault("KPSD_REP", @"OK"));
						}
					}
				}
				if (!i.Success)
					throw iChannel.CreateErrorFromReply(tRep);
			}
		}

		/// <summary>
		/// Removes a contact from phonebook.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel used to send/receive data.</param>
		/// <param name="iId">The id of the object to delete.</param>
		public void DeletePhonebookEntry(AtChannel iChannel, string iId)
		{
			// Selects the "ME" memory, then sends CPBW with only an index, which in the standard
			// AT phonebook command set erases that entry. When CPBD_EXT_REP is set, one more reply
			// line must match it.
			PhonebookApi tContactApi = (PhonebookApi)driver.ContactApi;
			tContactApi.SelectMemory(iChannel, "ME");
			string tCmd = config.GetStringOrDefault("CPBD_CMD", @"AT+CPBW={id}");
			tCmd = tCmd.Replace("{id}", iId);
			int tTimeout = int.Parse(config.GetStringOrDefault("CPBD_TO", "-1"));

			string tRep = iChannel.SendCommand(tCmd, tTimeout);
			if (!Regex.Match(tRep, config.GetStringOrDefault("CPBD_REP", @"OK")).Success)
				throw iChannel.CreateErrorFromReply(tRep);

			string tExtraRep = config.GetStringOrDefault("CPBD_EXT_REP", "");
			if (tExtraRep != "")
			{
				tRep = iChannel.ReadNonNullReply(tTimeout);
				if (!Regex.Match(tRep, tExtraRep).Success)
					throw iChannel.CreateErrorFromReply(tRep);
			}
		}

		/// <summary>
		/// Gets the new, updated, removed lists.
		/// </summary>
		/// 
		/// <param name="iChannel">The channel on which to send/receive data.</param>
		/// <param name="iCategory">The category of object.</param>
		public bool GetCategoryChanges(AtChannel iChannel, string iCategory, string iAlea, ArrayList oNew, ArrayList oRemoved, ArrayList oUpdated)
		{
			// Returns false below version 2.00, on a phone error, or when the alea in the data
			// differs from iAlea; in those cases the lists are not filled. Otherwise it reads the
			// change blob and sorts each id by status: 1 new, 2 removed, 3 updated. Null lists are
			// skipped.
			if (this.protocolVersion < 200)
				return false;

			lock (iChannel.SyncRoot)
			{
				int tTimeout = int.Parse(config.GetStringOrDefault("KPSA_TO", "10000"));

				string tCmd = config.GetStringOrDefault("KPSA_CMD", @"AT+KPSA=""{category}""").Replace("{category}", iCategory);
				string tRep = iChannel.SendCommand(tCmd, tTimeout);
				int tErrorCode;
				if (iChannel.TryParseError(tRep, out tErrorCode))
					return false;

				Match tMatch = Regex.Match(tRep, config.GetStringOrDefault("KPSA_REP", @"\+KPSA: (?<value>\d+)"));
				if (!tMatch.Success)
					throw iChannel.CreateErrorFromReply(tRep);
				int tLength = int.Parse(tMatch.Groups["value"].Value);
				// Without URI info the blob is made of 11-byte records, so 33 bytes is accepted
				// and 34 throws.
				if (!hasUriInfo)
				{
					if (tLength / 11 * 11 != tLength)
						throw iChannel.CreateErrorFromReply(tRep);
				}

				tRep = iChannel.ReadNonNullReply(tTimeout);
				if (tRep != "CONNECT")
					throw iChannel.CreateErrorFromReply(tRep);

				byte[] tData = iChannel.ReadBytes(tLength, tTimeout);

				// A short read fails with an error built from an empty reply.
				if (tData.Length != tLength)
					throw iChannel.CreateErrorFromReply("");

				this.AwaitCommandTermination(iChannel, tTimeout);
				if (this.buggyOkAfterNoCarrier)
					iChannel.CheckOk();

				string tRevAlea;
				// With URI info the alea is the first 10 bytes. Without it, the alea is bytes 1 to
				// 10 of the first record, after its status byte.
				if (hasUriInfo)
					tRevAlea = DriveSwitching.EncodingBase.BinHex.GetString(tData, 0, 10);
				else
					tRevAlea = DriveSwitching.EncodingBase.BinHex.GetString(tData, 1, 10);
				if (tRevAlea != iAlea)
					return false;

				// When an id appears more than once: a later status 3 keeps the earlier status,
				// and an earlier status 2 always stays. Otherwise the later status wins. Examples:
				// 1 then 3 gives 1; 3 then 2 gives 2; 2 then 1 gives 2.
				Hashtable tState = new Hashtable();
				if (hasUriInfo)
				{
					int i = 10;
					// URI records are a status byte from 1 to 3, then a UTF-16LE id ending in a
					// zero char. Parsing stops at any other status byte or when fewer than 4 bytes
					// remain.
					while ((i < (tData.Length - 3)) && ((tData[i] > 0) && (tData[i] < 4)))
					{
						// Object state
						int tStatus = tData[i++];

						// Old bits ;)
						if (tData[i] == 13)
							i += 2;

						// Extract 
						string tId = "";
						// Each char is built little-endian from two bytes, so 0x41,0x00 gives 'A'.
						char c = (char)(tData[i] + (tData[i + 1] * 256));
						i += 2;
						while ((i < (tData.Length - 1)) && (c != 0x00))
						{
							tId += c;
							c = (char)(tData[i] + (tData[i + 1] * 256));
							i += 2;
						}

						if (tId != "")
						{
							// The id text is re-encoded with EncodingBase.UCS2 and read back as
							// ASCII before it is used as a key.
							tId = Encoding.ASCII.GetString(DriveSwitching.EncodingBase.UCS2.GetBytes(tId));
							object tOldState = tState[tId];
							if (tOldState != null)
							{
								tState.Remove(tId);
								if (tStatus == 3 || (int)tOldState == 2)
									tStatus = (int)tOldState;
							}
							tState.Add(tId, tStatus);
						}
					}
				}
				else
				{
					int tNumEntries = tLength / 11;
					// Record 0 holds the alea, so the loop starts at 1. Example: 44 bytes give 4
					// records and 3 changes.
					for (int i = 1; i < tNumEntries; i++)
					{
						iChannel.ReportProgress(1, tNumEntries);
						string tId = DriveSwitching.EncodingBase.BinHex.GetString(tData, (i * 11) + 1, 10);
						// In each 11-byte record, byte 0 is the status and bytes 1 to 10 are the
						// id.
						int tStatus = tData[i * 11];
						object tOldState = tState[tId];
						if (tOldState != null)
						{
							tState.Remove(tId);
							if (tStatus == 3 || (int)tOldState == 2)
								tStatus = (int)tOldState;
						}
						tState.Add(tId, tStatus);
					}
				}

				// Hashtable order is unspecified, so the output lists do not follow the order of
				// the data.
				foreach (string tId in tState.Keys)
				{
					switch ((int)tState[tId])
					{
						case 0x01:
							{
								if (oNew != null)
									oNew.Add(tId);
								break;
							}
						case 0x02:
							{
								if (oRemoved != null)
									oRemoved.Add(tId);
								break;
							}
						case 0x03:
							{
								if (oUpdated != null)
									oUpdated.Add(tId);
								break;
							}
					}
				}
			}
			return true;
		}

		public void ResetChanges(AtChannel iChannel)
		{
			this.ClearAllChanges(iChannel);
		}

		public string StartChangeSession(AtChannel iChannel, string iCategory)
		{
			lock (iChannel.SyncRoot)
			{
				// The alea is the local time as yyMMddHHmmss, a literal 0, then seven fraction
				// digits: 20 characters in all.
				string tRetval = DateTime.Now.ToString("yyMMddHHmmss0fffffff", DateTimeFormatInfo.InvariantInfo);
				int tTimeout = int.Parse(config.GetStringOrDefault("KPSC_TO", "-1"));

				string tCmd = config.GetStringOrDefault("KPSC_CMD", @"AT+KPSC=""{category}"",""{alea}""").Replace("{category}", iCategory).Replace("{alea}", tRetval);
				string tRep = iChannel.SendCommand(tCmd, tTimeout);
				if (!Regex.Match(tRep, config.GetStringOrDefault("KPSC_REP", @"OK")).Success)
					throw iChannel.CreateErrorFromReply(tRep);

				// After the phone accepts the alea for the category, the change logs for all
				// categories are cleared. lock is re-entrant, so the nested lock in
				// ClearAllChanges does not block.
				this.ResetChanges(iChannel);
				return tRetval;
			}
		}

		#endregion

		#region PhoneSyncClient

		/// <summary>
		/// Checks if AT+KSPC supports a category.
		/// </summary>
		/// 
		/// <param name="iCategory">The category to test.</param>
		/// <returns>True if category is supported, false otherwise.</returns>
		public bool IsCategorySupported(string iCategory)
		{
			// Requires a successful Initialize, since supportedCategories is null before it.
			// ArrayList.IndexOf compares strings exactly, with case.
			return supportedCategories.IndexOf(iCategory) >= 0;
		}

		/// <summary>
		/// True only for categories that the phone reported and that are also in the configured
		/// binary list.
		/// </summary>
		public bool IsBinaryCategorySupported(string iCategory)
		{
			return ((this.supportedCategories.IndexOf(iCategory) >= 0) && (this.binaryCategories.IndexOf(iCategory) >= 0));
		}

		public bool IsTextCategorySupported(string iCategory)
		{
			return ((this.supportedCategories.IndexOf(iCategory) >= 0) && (this.textCategories.IndexOf(iCategory) >= 0));
		}

		/// <summary>
		/// Only from version 2.00. The category comes from BEGIN_SYNC_CATEGORY, which defaults to
		/// PICTURES, and can be overridden per channel usage through a key with the usage as four
		/// hex digits, so usage 10 reads BEGIN_SYNC_000A_CATEGORY. The change query is run with a
		/// fixed alea and no lists; its result is ignored.
		/// </summary>
		public void SyncDefaultCategory(AtChannel iChannel)
		{
			if (this.protocolVersion >= 200)
			{
				string tCategories = this.config.GetStringOrDefault("BEGIN_SYNC_CATEGORY", "PICTURES");
				tCategories = this.config.GetStringOrDefault("BEGIN_SYNC_" + ((int)iChannel.Usage).ToString("X4") + "_CATEGORY", tCategories);
				if ((tCategories != null) && (tCategories != "") && IsCategorySupported(tCategories))
					this.GetCategoryChanges(iChannel, tCategories, "00000000000000000000", null, null, null);
			}
		}

		/// <summary>
		/// Only from version 2.00. It sends the "ALL" session command with a fixed alea, and the
		/// reply must match KPSC_ALL_REP.
		/// </summary>
		public void ClearAllChanges(AtChannel iChannel)
		{
			lastError = null;

			if (this.protocolVersion >= 200)
			{
				lock (iChannel.SyncRoot)
				{
					string tRep = iChannel.Query(config.GetStringOrDefault("KPSC_ALL_CMD", @"AT+KPSC=""ALL"",""00000000000000000000"""));
					if (!Regex.Match(tRep, config.GetStringOrDefault("KPSC_ALL_REP", "OK")).Success)
						throw iChannel.CreateErrorFromReply(tRep);
				}
			}
		}

		#endregion

		#region PhoneSyncClient

		/// <summary>
		/// Ends a raw data transfer. With the buggyNoCarrier flag it sends an empty string, then
		/// requires a line containing "NO CARRIER" and a line containing "ERROR", and throws EREAD
		/// if either is missing. Without the flag, CheckNotNoCarrier handles the ending.
		/// </summary>
		protected void AwaitCommandTermination(AtChannel iChannel, int iTimeout)
		{
			if (this.buggyNoCarrier)
			{
				iChannel.WriteString("");
				string tRep = iChannel.ReadLine(iTimeout);
				if (!Regex.Match(tRep, "NO CARRIER").Success)
					throw new UnknownException(FileErrorCode.EREAD, ""); // Fatal
				tRep = iChannel.ReadLine(iTimeout);
				if (!Regex.Match(tRep, "ERROR").Success)
					throw new UnknownException(FileErrorCode.EREAD, ""); // Fatal
			}
			else
				iChannel.CheckNotNoCarrier(iTimeout);
		}

		/// <summary>
		/// Works only on a ModemPort; any other channel type makes the cast throw
		/// InvalidCastException. A channel with no port is left alone.
		/// </summary>
		private void AbortPort(Channel iChannel)
		{
			SerialPortWrapper tPort = ((ModemPort)iChannel).Port;
			if (tPort != null)
				tPort.Abort();
		}

		#endregion

		/// <summary>
		/// Same version threshold that turns on change tracking in GetCategoryChanges.
		/// </summary>
		public bool HasAleaSupport
		{
			get { return this.protocolVersion >= 200; }
		}

		public SyncClientDriver Driver
		{
			get { return this.driver; }
		}

		#region PhoneSyncClient Propriétés

		/// <summary>
		/// True once Initialize has set supportedCategories.
		/// </summary>
		public bool IsValid
		{
			get { return supportedCategories != null; }
		}

		public int Version
		{
			get { return this.protocolVersion; }
		}

		/// <summary>
		/// True from version 2.00, the level at which GetPhonebookEntryCount returns -1 and
		/// GetCategoryCounts supplies the counts.
		/// </summary>
		public bool HasCardCountSupport
		{
			get { return this.protocolVersion >= 200; }
		}

		#endregion
	}
}
