using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ActiveSync;
using App.Obex;
using App.Obex2;
using App.Phonebook;
using AutoClickHazardousDevice;
using CountedFields;
using Devices;
using App.Modem;
using LicensesServer;
using Quasato.Connection;
using Quasato.SmartConnect;
using Quasato.WebServices.LicensesServer.Client;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The rules the connection core's jobs rest on: profiles written and read back through the
	/// code's own streams, the operator index, and the MMS, SMS, WSP and WTP codecs.
	/// </summary>
	[Collection("Core010")]
	public class Core010RulesTests : IDisposable
	{
		private readonly string folder;

		public Core010RulesTests()
		{
			folder = Path.Combine(Path.GetTempPath(), "core010-rules-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		private static ConnectionProfileUmtsEdgeGprs NewProfile()
		{
			ConnectionProfileUmtsEdgeGprs profile = new ConnectionProfileUmtsEdgeGprs();
			profile.Name = "Office GPRS";
			profile.LocalPhoneNumber = "*99#";
			profile.AccessPointName = "office.apn";
			profile.Login = "user";
			profile.CountryNetworkCode = "001";
			profile.OperatorNetworkCode = "01";
			return profile;
		}

		[Fact]
		public void ProfileSavedPlainOrEncodedReadsBackTheSameSettings()
		{
			string plain = Path.Combine(folder, "plain.psc");
			NewProfile().Save(plain);
			string encoded = Path.Combine(folder, "encoded.psc");
			NewProfile().Save(encoded);
			// The files shipped with the product are XOR-encoded with a key in their header;
			// LoadFromFile reads both forms through EncodedStream.
			App.SyncAt.EncodedStream.EncodeFiles(encoded, 0x5A3C);
			Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encoded));

			foreach (string file in new string[] { plain, encoded })
			{
				ConnectionProfileUmtsEdgeGprs read = ConnectionProfile.LoadFromFile(file) as ConnectionProfileUmtsEdgeGprs;
				Assert.NotNull(read);
				Assert.Equal("Office GPRS", read.Name);
				Assert.Equal("*99#", read.LocalPhoneNumber);
				Assert.Equal("office.apn", read.AccessPointName);
				Assert.Equal("user", read.Login);
			}

			// A file that is not a profile loads as no profile.
			File.WriteAllText(Path.Combine(folder, "broken.psc"), "<connection-profile><name>");
			Assert.Null(ConnectionProfile.LoadFromFile(Path.Combine(folder, "broken.psc")));
		}

		[Fact]
		public void OperatorIndexReadsBothLineFormsAndFiltersByCodes()
		{
			Directory.CreateDirectory(Path.Combine(folder, "Operators"));
			Directory.CreateDirectory(Path.Combine(folder, "Profiles"));
			// Tab-separated operators (with and without a homepage) and the fixed-width old form.
			File.WriteAllText(Path.Combine(folder, "Operators", "operators.idx"),
				"00101\tFirst\thttp://first.test/\n00102\tSecond\n00203 Third\n");
			// The separated index form and the fixed-width old form (key, kind digit, name).
			File.WriteAllText(Path.Combine(folder, "Profiles", "psc.idx"),
				"001;01;001;2;First Web\n002030012Third Web\n");
			OperatorManager manager = new OperatorManager(Path.Combine(folder, "Operators"), Path.Combine(folder, "Profiles"));

			OperatorProfile[] operators = manager.GetOperatorsByCountry("001");
			Assert.Equal(2, operators.Length);
			Assert.Equal("http://first.test/", operators[0].HomepageUrl);
			Assert.Equal("", operators[1].HomepageUrl);
			Assert.Equal("Third", manager.GetOperatorsByCountry("002")[0].Name);

			ConnectionProfileIdx old = manager.GetProfileIndexesByOperator("002", "03")[0];
			Assert.Equal("00203001", old.FileName);
			Assert.Equal("Third Web", old.Name);
			Assert.Equal(ConnectionProfileIdx.ProfileKind.UmtsEdgeGprs, old.ConType);

			// Only three-digit operator codes are supported.
			Assert.False(manager.IsOperatorSupported("001", "01"));
			File.AppendAllText(Path.Combine(folder, "Operators", "operators.idx"), "310410\tLong\n");
			manager = new OperatorManager(Path.Combine(folder, "Operators"), Path.Combine(folder, "Profiles"));
			Assert.True(manager.IsOperatorSupported("310", "410"));

			// A missing index file makes the manager fail to start.
			File.Delete(Path.Combine(folder, "Profiles", "psc.idx"));
			Assert.Throws<FileNotFoundException>(() => new OperatorManager(Path.Combine(folder, "Operators"), Path.Combine(folder, "Profiles")));
		}

		[Fact]
		public void SmsSubmitPduPacksSeptetsAndSwitchesToUcs2()
		{
			SmsPdu pdu = new SmsPdu();
			pdu.SetDestination("+46708251358");
			pdu.SetMessageClass(4);
			pdu.SetText("hellohello");
			Assert.Equal("0091000B916407281553F80000FF0AE8329BFD4697D9EC37", Hex(pdu.Encode()));

			// Text outside the GSM alphabet goes as UCS2, two octets a character.
			pdu.SetText("\u0416\u0416");
			Assert.Equal("0091000B916407281553F80008FF0404160416", Hex(pdu.Encode()));

			// 161 GSM characters do not fit one message.
			pdu.SetText(new string('a', 161));
			Assert.ThrowsAny<Exception>(() => pdu.Encode());
		}

		[Fact]
		public void MmsEncodedByTheComposerDecodesBack()
		{
			MmsEncoder encoder = new MmsEncoder();
			encoder.AddRecipient("+33612345678", MmsEncoder.RecipientType.To);
			encoder.Subject = "Holiday";
			encoder.XMmsDeliveryReport = true;
			encoder.Smile = "<smil><body><par><text src=\"note.txt\"/></par></body></smil>";
			encoder.AddAttachment("text/plain", "note.txt", Encoding.UTF8.GetBytes("See you"));
			MemoryStream stream = new MemoryStream();
			encoder.WriteTo(stream);

			MmsDecoder decoder = new MmsDecoder(stream.ToArray());
			Assert.Equal(MmsDecoder.MessageType.m_send_req, decoder.XMmsMessageType);
			Assert.Equal(new string[] { "+33612345678/TYPE=PLMN" }, decoder.To);
			Assert.Equal("Holiday", decoder.Subject);
			Assert.True(decoder.XMmsDeliveryReport);
			// The body is the SMIL presentation followed by the attachment.
			Assert.Equal("application/vnd.wap.multipart.related", decoder.Content.MimeType);
			Assert.Equal(2, decoder.Content.Parts.Length);
			Assert.Equal("application/smil", decoder.Content.Parts[0].MimeType);
			Assert.Equal("See you", Encoding.UTF8.GetString(decoder.Content.Parts[1].Value));
		}

		[Fact]
		public void MmsDecoderGivesTheContentTypeOfTheMessage()
		{
			MmsEncoder encoder = new MmsEncoder();
			encoder.AddRecipient("+33612345678", MmsEncoder.RecipientType.To);
			encoder.AddAttachment("text/plain", "note.txt", Encoding.UTF8.GetBytes("See you"));
			MemoryStream stream = new MemoryStream();
			encoder.WriteTo(stream);
			Assert.Equal("application/vnd.wap.multipart.related", new MmsDecoder(stream.ToArray()).ContentType);
		}

		[Fact]
		public void MmsSubjectWithItsCharsetDecodesWithTheFieldsAfterIt()
		{
			// A subject as phones write it: its length, UTF-8, the text and its end null; then a text/plain body.
			List<byte> pdu = new List<byte> { 0x8C, 0x84, 0x96, 0x09, 0xEA };
			pdu.AddRange(Encoding.ASCII.GetBytes("Holiday\0"));
			pdu.AddRange(new byte[] { 0x84, 0x83, 0x48, 0x69 });
			MmsDecoder decoder = new MmsDecoder(pdu.ToArray());
			Assert.Equal("Holiday", decoder.Subject);
			Assert.Equal("text/plain", decoder.Content.MimeType);
		}

		[Fact]
		public void MmsWithoutSmilIsEncodedWithAnEmptyPresentation()
		{
			MmsEncoder encoder = new MmsEncoder();
			encoder.AddRecipient("+33612345678", MmsEncoder.RecipientType.To);
			encoder.AddAttachment("text/plain", "note.txt", Encoding.UTF8.GetBytes("See you"));
			MemoryStream stream = new MemoryStream();
			encoder.WriteTo(stream);

			MmsDecoder decoder = new MmsDecoder(stream.ToArray());
			Assert.Equal(2, decoder.Content.Parts.Length);
			Assert.Equal("See you", Encoding.UTF8.GetString(decoder.Content.Parts[1].Value));
		}

		[Fact]
		public void ForwardedMmsDecodesTheHeadersAfterItsPreviouslySentFields()
		{
			MmsEncoder encoder = new MmsEncoder();
			encoder.AddRecipient("+33612345678", MmsEncoder.RecipientType.To);
			encoder.Subject = "Fwd: Holiday";
			encoder.Smile = "<smil><body><par><text src=\"note.txt\"/></par></body></smil>";
			encoder.AddAttachment("text/plain", "note.txt", Encoding.UTF8.GetBytes("See you"));
			MemoryStream stream = new MemoryStream();
			encoder.WriteTo(stream);
			// After the message type: previously sent by +33600000001, and on 2024-03-05 10:15.
			List<byte> pdu = new List<byte>(stream.ToArray());
			pdu.InsertRange(2, new byte[] { 0xA0, 0x0E, 0x81 });
			pdu.InsertRange(5, Encoding.ASCII.GetBytes("+33600000001\0"));
			pdu.InsertRange(18, new byte[] { 0xA1, 0x06, 0x81, 0x04, 0x65, 0xE6, 0xF0, 0xA4 });

			MmsDecoder decoder = new MmsDecoder(pdu.ToArray());
			Assert.Equal(new string[] { "+33612345678/TYPE=PLMN" }, decoder.To);
			Assert.Equal("Fwd: Holiday", decoder.Subject);
		}

		[Fact]
		public void WapPdusReadAndWriteTheirFields()
		{
			// uintvar: seven bits a byte, high bit set while more follow.
			Assert.Equal(128, WspCodec.ReadUintVar(new BinaryReader(new MemoryStream(new byte[] { 0x81, 0x00 }))));
			Assert.Equal("abc", WspCodec.ReadString(new BinaryReader(new MemoryStream(new byte[] { 0x61, 0x62, 0x63, 0x00, 0x64 }))));

			// A WTP invoke (class 2, new transaction id, user acknowledgement) reads and writes back
			// the same octets.
			byte[] invoke = new byte[] { 0x0A, 0x12, 0x34, 0x32, 0x01, 0x02, 0x03 };
			WtpPdu pdu = new WtpPdu(invoke);
			Assert.Equal(invoke, pdu.Serialize());
		}

		/// <summary>
		/// Runs a strategy test with a connection manager (Wi-Fi stand-in loaded), SmartConnect on
		/// the shipped database, and the list of the events SmartConnect reports.
		/// </summary>
		private void WithSmartConnect(Action<ConnectionManager, SmartConnectManager, List<ConnectionManagerEventArgs>> iTest)
		{
			using (ConnectionManager manager = new ConnectionManager(folder + Path.DirectorySeparatorChar, "Data", true))
			using (SmartConnectManager smartConnect = new SmartConnectManager())
			{
				Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
				smartConnect.Initialize(Path.Combine(folder, "Data"), manager, null);
				List<ConnectionManagerEventArgs> events = new List<ConnectionManagerEventArgs>();
				smartConnect.ConnectionEventHandler += delegate(object sender, ConnectionManagerEventArgs args) { lock (events) events.Add(args); };
				iTest(manager, smartConnect, events);
			}
		}

		private static List<string> Prepared(List<ConnectionManagerEventArgs> iEvents)
		{
			lock (iEvents)
			{
				return iEvents.FindAll(e => e.State == ConnectionState.PreparingDevice).ConvertAll(e => e.Name);
			}
		}

		[Fact]
		public void StrategyTriesTheUserHotspotFirstAndFallsBackToOneInTheAir()
		{
			WithSmartConnect(delegate(ConnectionManager manager, SmartConnectManager smartConnect, List<ConnectionManagerEventArgs> events)
			{
				NetworkInterfaceInformation adapter = manager.GetNetworkInterface("wlan0");
				DeviceInfo adapterEntry = DeviceInfo.GetOrAdd(adapter.Name, adapter.Model, adapter.SerialNumber);
				WirelessDevice device = new WirelessDevice(adapter.Name, adapter.SerialNumber, DeviceTransport.USB, null, WirelessStandard.Wireless_802_11_g);
				smartConnect.AddDevice(ref device);
				IList<AccessPointInformation> air = manager.GetAccessPoints(adapter.Name);

				// The user's own profile of the home network, with a pass phrase the access point
				// refuses, and the open hotspot as found in the air.
				ConnectionProfileWirelessLan home = new ConnectionProfileWirelessLan(air[0]);
				home.SecurityType = 4;
				home.WpaPskPassPhrase = Encoding.ASCII.GetBytes("not the key");
				manager.SelectBook(manager.PersonalPhonebook);
				manager.AddProfile(home, adapterEntry);
				smartConnect.AddProfile(device.DeviceId, home, manager.PersonalPhonebook, null);
				smartConnect.AddProfile(device.DeviceId, air[1], null);

				smartConnect.LaunchDataConnection();
				Core010JobsTests.WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Connected); }, "no hotspot was connected");
				Assert.Equal(new string[] { "HomeNetwork", "CityHotspot" }, Prepared(events).ToArray());
				Assert.Equal("CityHotspot", events.Find(e => e.State == ConnectionState.Connected).Name);
				smartConnect.StopDataConnection(false);
			});
		}

		[Fact]
		public void StrategyDialsUpOnlyFromADeviceWithAnAuthorisedSim()
		{
			WithSmartConnect(delegate(ConnectionManager manager, SmartConnectManager smartConnect, List<ConnectionManagerEventArgs> events)
			{
				const string Imsi = "001010123456789";
				WirelessDevice dongle = new WirelessDevice("USB dongle", "DONGLE-1", DeviceTransport.USB, null, WirelessStandard.Wireless_802_11_g);
				smartConnect.AddDevice(ref dongle);
				WirelessDevice phone = new WirelessDevice("Phone modem", "356938035643809", DeviceTransport.Gsm, Imsi, WirelessStandard.Wireless_802_11_g);
				smartConnect.AddDevice(ref phone);
				ConnectionProfileUmtsEdgeGprs web = new ConnectionProfileUmtsEdgeGprs();
				web.Name = "Dongle web";
				smartConnect.AddProfile(dongle.DeviceId, web, "default", null);
				ConnectionProfileGsm dialUp = new ConnectionProfileGsm();
				dialUp.Name = "Phone dial-up";
				smartConnect.AddProfile(phone.DeviceId, dialUp, "default", null);

				// Adding the phone put its SIM on the list; without it, nothing may dial, and a USB
				// device never dials.
				Assert.True(smartConnect.IsAutorizedImsi(Imsi));
				smartConnect.ResetAutorizedImsi();
				smartConnect.LaunchDataConnection();
				Assert.Empty(Prepared(events));
				Assert.Equal("ER_NO_PROFILE_TO_CONNECT", events[events.Count - 1].ErrorDescription);

				smartConnect.AutorizedImsi(Imsi);
				smartConnect.LaunchDataConnection();
				Assert.Equal(new string[] { "Phone dial-up" }, Prepared(events).ToArray());
				smartConnect.StopDataConnection(false);
			});
		}

		[Fact]
		public void LicenceServerRefusalsLeaveEveryCheckInForce()
		{
			int port = Core010JobsTests.FreePort();
			string url = "http://localhost:" + port + "/LicensesServer.asmx";
			Core010JobsTests.WithSoapClients(delegate
			{
				using (LicensesServerStandIn server = new LicensesServerStandIn(port))
				{
					server.Start();
					// The usage log goes to the server, which refuses it; the caller goes on.
					UsageLogger usages = new UsageLogger(url, 1, new Version(1, 0), new string[] { "IMEI", "IMSI", "other" }, "01 23 45 67 89 AB CD EF", "FE DC BA 98 76 54 32 10");
					Assert.Equal(new UsageLogger.UsageKind[] { UsageLogger.UsageKind.IMEI, UsageLogger.UsageKind.IMSI }, usages.Usages);
					usages.LogUsage(UsageLogger.UsageKind.IMEI, new string[] { "356938035643809" });
					Assert.True(server.RefusedCount > 0);

					// A key is neither cleared from the black list nor counted.
					LicensesServerProxy proxy = new LicensesServerProxy(url);
					Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => proxy.IsLicenseKeyBlackListed("ABCD1234EFGH5678"));
					Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => proxy.LicenseKeyCount("ABCD1234EFGH5678", "0000000000000000"));
				}

				// With the server gone, the client still fails closed.
				Assert.ThrowsAny<System.Net.WebException>(() => new LicensesServerProxy(url).IsLicenseKeyBlackListed("ABCD1234EFGH5678"));
			});
		}

		private static string Hex(byte[] iData)
		{
			return BitConverter.ToString(iData).Replace("-", "");
		}
	}
}
