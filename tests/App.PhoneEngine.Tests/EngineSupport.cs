using System;
using System.IO;
using System.Threading;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using Configuration;
using JaldeVel;
using Xunit;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The engine keeps its product, its phones and its discovery in static state, so every test
	/// of this project runs in this one collection, one after the other.
	/// </summary>
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}

	/// <summary>
	/// Sets the product object the way a successful ProductSettings.TryLoadProduct does (the
	/// product, then its sub-product 0 as first profile). products.xml itself is not readable
	/// (DecryptingStream decodes none), so this is how the tests begin behind that check.
	/// </summary>
	public class TestProductSettings : ProductSettings
	{
		public const int ProductId = 7001;

		public static bool IsSet
		{
			get { return CurrentProduct != null; }
		}

		public static void Set()
		{
			if (CurrentProduct != null)
			{
				return;
			}
			Product product = new Product();
			product.Id = ProductId;
			product.Name = "Phone engine tests";
			product.InstallName = "PhoneEngineTests";
			product.DisplayName = "Phone engine tests";
			product.Vendor = "Tests";
			product.InternalPath = "PhoneEngineTests";
			product.MessageKey = "01 23 45 67 89 AB CD EF";
			product.MessageIV = "FE DC BA 98 76 54 32 10";
			product.DiscoveryTimeout = 100;
			SubProduct sub = new SubProduct();
			sub.Id = 0;
			sub.Name = "Tests";
			sub.StoreDataInApplicationDrive = true;
			// A product that manages phones (not only data cards), and reads their drafts and sent
			// messages.
			sub.Outphone = true;
			sub.MessagesReadDraftsSent = true;
			product.SubProducts = new SubProduct[] { sub };
			CurrentProduct = product;
			AddProfile(ProductId, 0);
		}

		/// <summary>Puts the engine back to "no product loaded".</summary>
		public static void Clear()
		{
			CurrentProduct = null;
			Profiles.Clear();
		}
	}

	/// <summary>
	/// The phone class the program registers through PhoneBase.Factory (014 registers its own
	/// subclass the same way); a serial can be given for the tests that work on a phone's cache.
	/// </summary>
	public class TestPhone : PhoneBase
	{
		public TestPhone()
		{
		}

		public TestPhone(string iSerial)
		{
			Serial = iSerial;
		}
	}

	/// <summary>
	/// The program's start (WirelessManager.InitializeWireless) with the test product, once per
	/// run, and the stand-in phone of stubs/serialportLib found and connected by the engine.
	/// </summary>
	public static class Engine
	{
		/// <summary>IMEI of the stand-in phone whose SIM asks no PIN (standin-phone.txt).</summary>
		public const string StandinSerial = "356938035643809";

		/// <summary>IMEI of the stand-in phone whose SIM asks for its PIN, and that PIN.</summary>
		public const string LockedSerial = "356938035643817";
		public const string LockedPin = "1234";

		/// <summary>IMEI of the stand-in phone whose MMS, events and to-dos go over sync AT.</summary>
		public const string SyncSerial = "356938035643833";

		private static bool started;

		private static PhoneBase phone;

		public static void Start()
		{
			if (started)
			{
				return;
			}
			TestProductSettings.Set();
			PhoneBase.Factory += delegate { return new TestPhone(); };
			// The program's PIN prompt (014 registers its own before the start): the engine asks it
			// for the code of a phone whose SIM is locked.
			PhoneBase.OnReadSecurityCode += delegate(PhoneBase iPhone) { return iPhone.SerialNumber == LockedSerial ? LockedPin : null; };
			WirelessManager.InitializeWireless(TestProductSettings.ProductId, false, null);
			// The devices known from their caches and the SIM registry, which the connection of a
			// phone looks its SIM up in.
			PhoneBase.LoadDevices(false);
			started = true;
			// The program's refresh loop calls RefreshDevices every few hundred ms from the start,
			// and a pass scans at most once in 10 s unless the device list changed: the phones the
			// tests use are connected here, at once, for the whole run.
			phone = Connected(StandinSerial);
			Connected(LockedSerial);
			Connected(SyncSerial);
		}

		/// <summary>The stand-in phone whose SIM asks no PIN, connected by the engine.</summary>
		public static PhoneBase Phone
		{
			get
			{
				Start();
				if (phone == null || !phone.IsConnected)
				{
					phone = Connected(StandinSerial);
				}
				return phone;
			}
		}

		/// <summary>
		/// The stand-in phone of that IMEI once the engine has connected it, as the program's
		/// refresh loop does (PhoneBase.RefreshDevices every few hundred ms).
		/// </summary>
		public static PhoneBase Connected(string iSerial)
		{
			Start();
			DateTime end = DateTime.Now.AddSeconds(60);
			while (DateTime.Now < end)
			{
				PhoneBase.RefreshDevices();
				foreach (PhoneBase p in PhoneBase.ConnectedPhones)
				{
					// Connected once a later refresh has raised its Connected event.
					if (p.SerialNumber == iSerial && p.IsConnected)
					{
						return p;
					}
				}
				Thread.Sleep(200);
			}
			throw new TimeoutException("The engine did not connect the stand-in phone " + iSerial + ".");
		}

		/// <summary>A fresh folder under the test output for one test's files.</summary>
		public static string NewFolder(string iName)
		{
			string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "work"), iName + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
