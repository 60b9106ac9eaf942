using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Printing;
using App.Sims;
using Configuration;
using Drivers;
using Xunit;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The engine's jobs as the program joins them: its start, then the stand-in phone of
	/// stubs/serialportLib found, connected and used through the engine's public calls.
	/// </summary>
	[Collection("Engine")]
	public class EngineJobTests
	{
		private static void WaitUntil(Func<bool> iCondition, string iWhat)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!iCondition())
			{
				if (DateTime.Now > end)
				{
					throw new TimeoutException(iWhat);
				}
				Thread.Sleep(200);
			}
		}

		[Fact]
		public void Start_WithoutAProduct_IsRefusedAndReported()
		{
			// products.xml is only accepted through DecryptingStream.A: a plain file beside the
			// engine is refused like no file at all, and the start reports it.
			string file = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(ProductSettings)).Location), "products.xml");
			bool wasSet = TestProductSettings.IsSet;
			TestProductSettings.Clear();
			try
			{
				Assert.False(ProductSettings.TryLoadProduct(TestProductSettings.ProductId));
				File.WriteAllText(file, "<Products><Product><Id>" + TestProductSettings.ProductId + "</Id></Product></Products>");
				Assert.False(ProductSettings.TryLoadProduct(TestProductSettings.ProductId));
				ApplicationException e = Assert.Throws<ApplicationException>(() => WirelessManager.InitializeWireless(TestProductSettings.ProductId, false, null));
				Assert.Equal("Could not load features", e.Message);
			}
			finally
			{
				File.Delete(file);
				if (wasSet)
				{
					TestProductSettings.Set();
				}
			}
		}

		[Fact]
		public void Start_RegistersThePhoneDrivers()
		{
			Engine.Start();
			// LoadDrivers indexed the driver files beside the engine and registered the 010
			// driver classes, so the stand-in phones' driver file is found for them.
			Assert.NotNull(SmartConnect.PhoneDriver.FindDriverFile("Standin", "GSM100", Engine.StandinSerial));
			Assert.NotNull(g.DeviceDriver.Create("Standin", "GSM100", Engine.StandinSerial));
		}

		[Fact]
		public void Discovery_ConnectsTheStandinPhone()
		{
			PhoneBase phone = Engine.Phone;
			Assert.True(phone.IsConnected);
			Assert.Equal("Standin", phone.Manufacturer);
			Assert.True(phone.HasSmsSupport);
			Assert.True(Directory.Exists(phone.CacheFolder));
		}

		[Fact]
		public void Calls_DialThenHangUp()
		{
			DialCenter center = new DialCenter(Engine.Phone);
			try
			{
				Assert.True(center.DialNumber("0612345678"));
				WaitUntil(() => center.CurrentCalls == 1, "The dialled call did not show.");
				center.HangUpAllCalls();
				WaitUntil(() => center.CurrentCalls == 0, "The call was not hung up.");
			}
			finally
			{
				DialCenter.Release(ref center);
			}
		}

		[Fact]
		public void Messages_ReceiveFillsTheFoldersFromThePhone()
		{
			MessageStore store = Engine.Phone.MsgMgr;
			store.Receive();
			IMailboxNode inbox = store.Root.AddChild("@INBOX");
			List<string> texts = new List<string>();
			foreach (StoredMessage index in inbox.Indexes)
			{
				IDeviceMessage message = inbox.GetMessage(index.MessageId);
				if (message != null && !message.IsAck)
				{
					texts.Add(message.Msg.Text);
				}
			}
			Assert.Contains("See you at noon.", texts);
			Assert.Contains("Call me back please", texts);
		}

		[Fact]
		public void Contacts_ReadsThePhoneMemory()
		{
			ContactsStore store = Engine.Phone.PhoneContacts;
			Assert.NotNull(store);
			store.Refresh();
			List<string> names = new List<string>();
			foreach (Contact contact in store.Contacts)
			{
				names.Add(contact.FullName);
			}
			Assert.Contains("Bob Durand", names);
			Assert.Contains("Claire Petit", names);
		}
	}
}
