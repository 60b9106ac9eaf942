using System;
using App.Storage;
using Configuration;

namespace App.Logging
{
	/// <summary>
	/// The program's current string tables and skin, set once by Program.Main before any form
	/// opens. Every text lookup goes through the same Localizer; an id that no table holds comes
	/// back as the id itself.
	/// </summary>
	public static class Localizer2
	{
		private static Localizer localizer;
		private static SkinInfo curSkin;

		/// <summary>
		/// The string tables (010's Localizer over the program's .rc files).
		/// </summary>
		public static Localizer Localizer
		{
			get
			{
				return localizer;
			}
			set
			{
				localizer = value;
				Localizer.CurrentLocalizer = value;
			}
		}

		/// <summary>
		/// The skin whose colours the forms apply; null when no skin was found.
		/// </summary>
		public static SkinInfo CurSkin
		{
			get
			{
				return curSkin;
			}
			set
			{
				curSkin = value;
			}
		}

		/// <summary>
		/// The colour table of the system look, shared by every skin that has none of its own.
		/// </summary>
		public static DefaultColorTable SystemColorTable
		{
			get
			{
				return SkinInfo.DefaultSystemColorTable;
			}
		}

		/// <summary>
		/// Where the events that the engine raises on its own threads are handed to the windows:
		/// the dashboard's thread; null before the dashboard exists, the events then being
		/// handled where they are raised.
		/// </summary>
		public static System.ComponentModel.ISynchronizeInvoke AsyncEventList
		{
			get
			{
				return AppHost.Dashboard;
			}
		}

		public static string GetString(string iId)
		{
			return localizer.Translate(iId);
		}

		public static string GetText(string iId)
		{
			return localizer.Translate(iId);
		}

		public static string GetWord(string iId)
		{
			return localizer.Translate(iId);
		}

		public static string Get(string iId)
		{
			return localizer.Translate(iId);
		}

		public static string Translate(string iId)
		{
			return localizer.Translate(iId);
		}

		/// <summary>
		/// A name stored as a string id (a built-in pool or profile) is shown translated; any other
		/// name comes back unchanged.
		/// </summary>
		public static string Decode(string iName)
		{
			return localizer.Translate(iName);
		}
	}
}
