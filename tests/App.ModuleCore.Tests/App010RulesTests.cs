using System;
using System.IO;
using System.Text;

using App.Configuration;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Modem;
using App.Storage;
using App.VCardMessaging;
using DriveSwitching;
using SmartConnect;
using Xunit;
using ContactField = App.Contacts2.ContactCapabilities.ContactField;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The rules the phone jobs of 010_App/src/App rest on: AT error replies, the GSM and UCS2
	/// codecs, PDU decoding, vCards, driver files, contact capabilities and string tables.
	/// </summary>
	[Collection("StandinPhone")]
	public class App010RulesTests
	{
		static App010RulesTests()
		{
			App010Drivers.Register();
		}

		private static byte[] Hex(string iHex)
		{
			byte[] bytes = new byte[iHex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = Convert.ToByte(iHex.Substring(2 * i, 2), 16);
			}
			return bytes;
		}

		[Fact]
		public void AtErrorRepliesGiveTheirCodesAndPinErrors()
		{
			AtDriver driver = (AtDriver)PhoneDriver.CreateDriver("Standin", "GSM100", "356938035643809");
			int code;
			Assert.True(driver.TryParseError("+CME ERROR: 16", out code));
			Assert.Equal(16, code);
			Assert.Equal("incorrect password", driver.GetErrorText(code));
			Assert.True(driver.TryParseError("+CME ERROR: 11", out code));
			Assert.Equal("SIM PIN required", driver.GetErrorText(code));
			// Message service errors are moved above 1000, away from the equipment errors.
			Assert.True(driver.TryParseError("+CMS ERROR: 42", out code));
			Assert.Equal(1042, code);
			Assert.True(driver.TryParseError("ERROR", out code));
			Assert.Equal(999, code);
			Assert.False(driver.TryParseError("OK", out code));
			Assert.False(driver.TryParseError("+CPIN: READY", out code));
		}

		[Fact]
		public void DriverFilesInheritTheGenericDriverAndKeepTrailingSpaces()
		{
			IniFile file = PhoneDriver.FindDriverFile("Standin", "GSM200", "356938035643817");
			// The stand-in phones' file names no [VOICE] section; the generic gsm.drv gives it.
			Assert.True(file.GetSection("VOICE").GetBoolOrDefault("SUPPORT_VOICE", false));
			Assert.Equal("AT+CSCA?", file.MainSection.GetStringOrDefault("CSCA_Q_CMD", ""));
			Assert.Equal("> ", file.MainSection.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""));
			Assert.Null(file.GetSection("NO_SUCH_SECTION"));
			Assert.Null(PhoneDriver.FindDriverFile("Other", "GSM100", "356938035643809"));
		}

		[Fact]
		public void GsmAndUcs2CodecsMapTheirAlphabets()
		{
			Encoding gsm = EncodingBase.GSM;
			// '@' is 0x00; the euro sign and brackets take the escape 0x1B; é is 0x05.
			Assert.Equal(Hex("00486920 1B651B3C051B3E".Replace(" ", "")), gsm.GetBytes("@Hi €[é]"));
			Assert.Equal("@Hi €[é]", gsm.GetString(Hex("004869201B651B3C051B3E")));
			// A character outside the alphabet becomes '?'.
			Assert.Equal(new byte[] { 0x3F }, gsm.GetBytes("\u0416"));

			Encoding ucs2 = EncodingBase.UCS2;
			Assert.Equal("04160061", Encoding.ASCII.GetString(ucs2.GetBytes("\u0416a")));
			Assert.Equal("\u0416a", ucs2.GetString(Encoding.ASCII.GetBytes("04160061")));
		}

		[Fact]
		public void PduDecoderReadsSeptetsUcs2AndConcatenatedParts()
		{
			PduDecoder text = new PduDecoder(Hex("07911326040000F0040B916407281553F800004230500151004005C8329BFD06"), false, true);
			Assert.Equal("+31624000000", text.Smsc);
			Assert.Equal("+46708251358", text.Sender);
			Assert.Equal("Hello", text.Text);
			Assert.False(text.IsMultiPart);
			Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 0), text.RecvDate);

			// A user data header (0x44) of a concatenated message, then UCS2 text.
			PduDecoder part = new PduDecoder(Hex("07911326040000F0440B916407281553F80008423050015100400A0500032A020104160061"), false, true);
			Assert.Equal("\u0416a", part.Text);
			Assert.True(part.IsMultiPart);
			Assert.Equal(0x2A, part.MultiPartRef);
			Assert.Equal(1, part.MultiPartSeqNum);
			Assert.Equal(2, part.MultiPartSeqCount);
		}

		[Fact]
		public void PduDecoderReadsAlphanumericSendersAndStatusReports()
		{
			// Eight characters fill the seven octets of the address.
			PduDecoder text = new PduDecoder(Hex("07911326040000F0040ED0537AD84D4EBB6300004230500151004005C8329BFD06"), false, true);
			Assert.Equal("Standin1", text.Sender);
			Assert.Equal("Hello", text.Text);

			// A report on message reference 0, stamped by the centre before midnight and delivered after.
			PduDecoder report = new PduDecoder(Hex("07911326040000F006000B916407281553F8423050329500004230600010000000"), false, true);
			Assert.True(report.IsAck);
			Assert.Equal("+46708251358", report.Sender);
			Assert.Equal(new DateTime(2024, 3, 5, 23, 59, 0), report.RecvDate);
			Assert.Equal(new DateTime(2024, 3, 6, 0, 1, 0), report.AckDate);
		}

		[Fact]
		public void RapiMmsWithAPhotoOfMoreThan64KiBReadsBackItsAttachment()
		{
			RapiMmsTransaction.RapiMessage mms = new RapiMmsTransaction.RapiMessage();
			mms.TOs = new string[] { "+33612345678" };
			mms.Subject = "Holiday";
			mms.Text = "See you";
			mms.Enclosures = new RapiMmsTransaction.RapiEnclosure[] { new RapiMmsTransaction.RapiEnclosure("photo.jpg", new byte[70000]) };
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			MemoryStream stream = new MemoryStream();
			typeof(RapiMmsTransaction.RapiMessage).GetMethod("WriteTo", flags).Invoke(null, new object[] { stream, mms });
			RapiMmsTransaction.RapiMessage again = (RapiMmsTransaction.RapiMessage)typeof(RapiMmsTransaction.RapiMessage).GetMethod("ReadFrom", flags).Invoke(null, new object[] { stream });
			Assert.Equal("photo.jpg", again.Enclosures[0].Name);
			Assert.Equal(70000, again.Enclosures[0].Data.Length);
		}

		[Fact]
		public void VCardReadsQuotedPrintableAndWritesBothVersions()
		{
			string text = "BEGIN:VCARD\r\nVERSION:2.1\r\nN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:Dur=C3=A9;Zo=\r\n=C3=A9\r\n"
				+ "TEL;CELL:+33612345678\r\nTEL;WORK;VOICE:0140000000\r\nEND:VCARD\r\n";
			VCard card = new VCard();
			Assert.True(card.Read(new MemoryStream(Encoding.ASCII.GetBytes(text))));
			Assert.Equal("Dur\u00e9\u0001Zo\u00e9", card.GetText("N").Replace(";", "\u0001"));
			Assert.Equal(2, card.GetFields("TEL").Length);

			foreach (VCardVersion2 version in new VCardVersion2[] { VCardVersion2.vCard21, VCardVersion2.vCard30 })
			{
				VCard again = new VCard();
				Assert.True(again.Read(new MemoryStream(card.ToBytes(version))));
				Assert.Equal(card.GetText("N"), again.GetText("N"));
				Assert.Equal("+33612345678", again.GetFields("TEL")[0].Text);
			}
		}

		[Fact]
		public void PhoneContactCardGivesItsGroupsBackToTheRecord()
		{
			App.Core.ItemProvider.RawContact contact = new App.Core.ItemProvider.RawContact();
			contact.Name = "Dora Lemaire";
			contact.PhoneNumbers = new string[] { "+33655554444" };
			contact.Groups = new uint[] { 2 };
			App.Core.VCard card = App.Core.VCard.FromRawContact(contact, new System.Collections.Generic.Dictionary<int, string> { { 2, "Family" } }, null, null);
			App.Core.ItemProvider.RawContact again;
			card.ToRawContact(out again);
			Assert.Equal(2u, again.Groups[0]);
		}

		[Fact]
		public void PhoneContactCardWithFourGroupsGivesThemAllBack()
		{
			App.Core.VCard card = new App.Core.VCard(new VCard());
			card.AddField(new VCardField("FN", "Dora Lemaire"));
			card.AddField(new VCardField("CATEGORIES", "1,2,3,4"));
			App.Core.ItemProvider.RawContact again;
			card.ToRawContact(out again);
			Assert.Equal(new uint[] { 1, 2, 3, 4 }, again.Groups);
		}

		[Fact]
		public void CalendarWrittenWithVersion30SettingsReadsBackItsLines()
		{
			CalendarEntry entry = new CalendarEntry("");
			entry.AddField(new VCardField("DESCRIPTION", "Bring the slides" + Environment.NewLine + "and the charger"));
			// The calendar declares 1.0, so its fields keep the 2.1 rules whatever version is asked.
			CalendarEntry again = new CalendarEntry("");
			Assert.True(again.Read(new MemoryStream(entry.ToBytes(VCardVersion2.vCard30))));
			Assert.Equal(entry.GetText("DESCRIPTION"), again.GetText("DESCRIPTION"));
		}

		[Fact]
		public void CapabilitiesOfAHandsetFallBackToTheShippedDefault()
		{
			DefaultCapabilities caps = new DefaultCapabilities();
			// A document that does not read gives the default capabilities of WmeCapabilities.xml.
			caps.SetCapabilitiesFromXml(Encoding.UTF8.GetBytes("<not-capabilities/>"), null);
			Assert.Equal(1000, caps.EntriesCapacity);
			Assert.Equal(6, caps.ContactCaps.GetMaxCount(ContactField.Telephone));
			Assert.Equal(3, caps.ContactCaps.GetMaxCount(ContactField.eMail));
			Assert.Equal(2, caps.ContactCaps.GetMaxCount(ContactField.Address));
			Assert.Equal(256, caps.ContactCaps.GetMaxLength(ContactField.Telephone));

			string handset = "<?xml version=\"1.0\"?><!DOCTYPE CAPABILITIES SYSTEM \"WmeCapabilities.dtd\"><CAPABILITIES>"
				+ "<REPOSITORY Id=\"SIM\" ContactsCapacity=\"250\"><FN Length=\"0-14\"/><TEL Type=\"CELL\" Length=\"0-20\"/></REPOSITORY>"
				+ "</CAPABILITIES>";
			DefaultCapabilities sim = new DefaultCapabilities();
			sim.SetCapabilitiesFromXml(Encoding.UTF8.GetBytes(handset), "SIM");
			Assert.Equal(250, sim.EntriesCapacity);
			Assert.Equal(14, sim.ContactCaps.GetMaxLength(ContactField.FullName));
			Assert.Equal(1, sim.ContactCaps.GetMaxCount(ContactField.Telephone));
		}

		[Fact]
		public void OwnContactCardKeepsAddressAndTelephoneTypesApart()
		{
			App.Connectivity.DefaultContactCard card = new App.Connectivity.DefaultContactCard(null);
			Assert.Equal(new PhoneBookCapabilities.CapabilityFlags[] { PhoneBookCapabilities.CapabilityFlags.Home, PhoneBookCapabilities.CapabilityFlags.Work },
				card.GetExtTypes(ContactField.Address));
			Assert.Equal(6, card.GetExtTypes(ContactField.Telephone).Length);
		}

		[Fact]
		public void Mp3TagsGiveTheirTextFramesInTheirEncodings()
		{
			string file = Path.Combine(Path.GetTempPath(), "App010Tags" + Guid.NewGuid().ToString("N") + ".mp3");
			try
			{
				// ID3v2.3: a UTF-16 title, 2000 bytes of cover art (a plain 32-bit size), then a
				// big-endian UTF-16 artist and a Latin-1 album, and padding.
				MemoryStream frames = new MemoryStream();
				Id3Frame(frames, "TIT2", Concat(new byte[] { 1, 0xFF, 0xFE }, Encoding.Unicode.GetBytes("Caf\u00e9")));
				Id3Frame(frames, "APIC", new byte[2000]);
				Id3Frame(frames, "TPE1", Concat(new byte[] { 1, 0xFE, 0xFF }, Encoding.BigEndianUnicode.GetBytes("Zo\u00eb")));
				Id3Frame(frames, "TALB", Concat(new byte[] { 0 }, Encoding.ASCII.GetBytes("Album")));
				frames.Write(new byte[64], 0, 64);
				File.WriteAllBytes(file, Id3Tag(3, frames.ToArray()));
				Mp3Reader reader = new Mp3Reader(file);
				Assert.True(reader.HasID3V2);
				Assert.Equal("Caf\u00e9", reader.GetHeaderV2.Title);
				Assert.Equal("Zo\u00eb", reader.GetHeaderV2.Artist);
				Assert.Equal("Album", reader.GetHeaderV2.Album);

				// ID3v2.2: three-letter ids and three-byte sizes, no flags.
				frames = new MemoryStream();
				foreach (string[] frame in new string[][] { new string[] { "TT2", "Song" }, new string[] { "TP1", "Band" } })
				{
					byte[] text = Concat(new byte[] { 0 }, Encoding.ASCII.GetBytes(frame[1]));
					frames.Write(Encoding.ASCII.GetBytes(frame[0]), 0, 3);
					frames.Write(new byte[] { 0, 0, (byte)text.Length }, 0, 3);
					frames.Write(text, 0, text.Length);
				}
				frames.Write(new byte[64], 0, 64);
				File.WriteAllBytes(file, Id3Tag(2, frames.ToArray()));
				reader = new Mp3Reader(file);
				Assert.Equal("Song", reader.GetHeaderV2.Title);
				Assert.Equal("Band", reader.GetHeaderV2.Artist);
			}
			finally
			{
				File.Delete(file);
			}
		}

		private static byte[] Concat(byte[] iFirst, byte[] iSecond)
		{
			byte[] bytes = new byte[iFirst.Length + iSecond.Length];
			iFirst.CopyTo(bytes, 0);
			iSecond.CopyTo(bytes, iFirst.Length);
			return bytes;
		}

		private static void Id3Frame(MemoryStream oFrames, string iId, byte[] iData)
		{
			oFrames.Write(Encoding.ASCII.GetBytes(iId), 0, 4);
			oFrames.Write(new byte[] { 0, 0, (byte)(iData.Length >> 8), (byte)iData.Length, 0, 0 }, 0, 6);
			oFrames.Write(iData, 0, iData.Length);
		}

		/// <summary>
		/// An ID3v2 tag of that version round the frames (its size in 7-bit groups), then a little
		/// audio.
		/// </summary>
		private static byte[] Id3Tag(byte iVersion, byte[] iFrames)
		{
			int size = iFrames.Length;
			byte[] header = new byte[] { (byte)'I', (byte)'D', (byte)'3', iVersion, 0, 0, (byte)((size >> 21) & 0x7F), (byte)((size >> 14) & 0x7F), (byte)((size >> 7) & 0x7F), (byte)(size & 0x7F) };
			return Concat(Concat(header, iFrames), new byte[256]);
		}

		[Fact]
		public void StringTablesFallBackToTheDefaultLanguage()
		{
			string folder = Path.Combine(Path.GetTempPath(), "App010Strings" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				File.WriteAllText(Path.Combine(folder, "Strings_en.rc"), "STRINGTABLE\nBEGIN\n// comment\nLB_APP \"Phone Manager\"\nLB_QUOTE \"Say \\\"hi\\\"\"\nEND\n");
				File.WriteAllText(Path.Combine(folder, "Strings_fr.rc"), "STRINGTABLE\nBEGIN\nLB_APP \"Gestionnaire\"\nEND\n");
				Localizer localizer = new Localizer(new FileResourceResolver(Path.Combine(folder, "Strings_")), "en");
				localizer.SetLocale("fr");
				Assert.Equal("Gestionnaire", localizer.Translate("LB_APP"));
				Assert.Equal("Say \"hi\"", localizer.Translate("LB_QUOTE"));

				// An id no table holds is shown as it is.
				Assert.Equal("LB_MISSING", localizer.Translate("LB_MISSING"));
				localizer.SetLocale("en-GB");
				Assert.Equal("en", localizer.BestMatch);
				Assert.Equal("Phone Manager", localizer.Translate("LB_APP"));

				File.WriteAllText(Path.Combine(folder, "Strings_de.rc"), "STRINGTABLE\nBEGIN\nnot a string line\nEND\n");
				Assert.ThrowsAny<Exception>(() => new FileResourceResolver(Path.Combine(folder, "Strings_")).GetResources("de"));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		private class LevelLogger : App.Obex.ILogger
		{
			public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
			public App.Ndis.LogLevel2 Severity { get { return App.Ndis.LogLevel2.Debug; } }
			public bool IsDebug { get { return true; } }
			private void Add(string iLevel, string iStr) { lock (Lines) Lines.Add(iLevel + " " + iStr); }
			public void Info(string iStr) { Add("Info", iStr); }
			public void InfoFormat(string fmt, params object[] args) { Add("Info", string.Format(fmt, args)); }
			public void Warning(string iStr) { Add("Warning", iStr); }
			public void WarningFormat(string fmt, params object[] args) { Add("Warning", string.Format(fmt, args)); }
			public void Error(string iStr) { Add("Error", iStr); }
			public void ErrorFormat(string fmt, params object[] args) { Add("Error", string.Format(fmt, args)); }
			public void Debug(string iStr) { Add("Debug", iStr); }
			public void DebugFormat(string fmt, params object[] args) { Add("Debug", string.Format(fmt, args)); }
		}

		[Fact]
		public void LogWritesEachMessageAtItsOwnLevel()
		{
			LevelLogger logger = new LevelLogger();
			App.Obex.ILogger previous = Log.Logger;
			Log.Logger = logger;
			try
			{
				Log.LogInfo("rules {0}", "i");
				Log.LogWarning("rules w");
				Log.LogError("rules {0}", "e");
				Log.LogDebug("rules d");
			}
			finally
			{
				Log.Logger = previous;
			}
			Assert.Contains("Info rules i", logger.Lines);
			Assert.Contains("Warning rules w", logger.Lines);
			Assert.Contains("Error rules e", logger.Lines);
			Assert.Contains("Debug rules d", logger.Lines);
		}
	}
}
