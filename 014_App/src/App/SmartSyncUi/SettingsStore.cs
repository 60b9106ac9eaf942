using System;
using System.Collections.Generic;
using App.CallLists;
using App.Sims;
using B;
using JaldeVel;

namespace App.SmartSyncUi
{
	/// <summary>
	/// The settings of the SmartSync items, kept in the user preferences (UserPreferences: the
	/// SmartSync method, erase and filter values of each item, and one SmartSyncFolder per item for
	/// its PIM folder). Each phone gets its own settings objects, so that the outcome of its last
	/// synchronization is kept for the run.
	/// </summary>
	public static class SettingsStore
	{
		private static Dictionary<string, IEraseAleaSettings> items = new Dictionary<string, IEraseAleaSettings>();

		/// <summary>
		/// The settings of the iType item of iPhone, read from the user preferences on first use.
		/// </summary>
		public static IEraseAleaSettings GetItem(PhoneBase iPhone, ItemType iType)
		{
			string key = SettingsStore.KeyOf(iPhone, iType);
			IEraseAleaSettings item;
			if (!SettingsStore.items.TryGetValue(key, out item))
			{
				if (iType == ItemType.Contact)
				{
					item = new ContactSettings();
				}
				else
				{
					item = new CalendarSettings(iType);
				}
				SettingsStore.Read(item);
				SettingsStore.items[key] = item;
			}
			return item;
		}

		/// <summary>
		/// Writes iItem into the user preferences; Save stores them.
		/// </summary>
		public static void SetItem(PhoneBase iPhone, IEraseAleaSettings iItem)
		{
			SettingsStore.items[SettingsStore.KeyOf(iPhone, iItem.Type)] = iItem;
			SettingsStore.Write(iItem);
		}

		public static void Save()
		{
			UserPreferences.SavePreferences();
		}

		private static string KeyOf(PhoneBase iPhone, ItemType iType)
		{
			return (iPhone == null ? "" : iPhone.SerialNumber) + "/" + iType;
		}

		private static SyncMethod ToMethod(int iValue)
		{
			if (Enum.IsDefined(typeof(SyncMethod), iValue))
			{
				return (SyncMethod)iValue;
			}
			return SyncMethod.ShareData;
		}

		private static void Read(IEraseAleaSettings iItem)
		{
			switch (iItem.Type)
			{
			case ItemType.Contact:
				ContactSettings contact = (ContactSettings)iItem;
				contact.Method = SettingsStore.ToMethod(UserPreferences.SmartSyncContactMethod);
				contact.EraseData = UserPreferences.SmartSyncContactEnableEraseData;
				contact.EraseAlea = UserPreferences.SmartSyncContactEnableEraseAlea;
				contact.SelectedFilterId = UserPreferences.SmartSyncContactSelectedFilterId;
				break;
			case ItemType.Event:
				CalendarSettings events = (CalendarSettings)iItem;
				events.Method = SettingsStore.ToMethod(UserPreferences.SmartSyncEventMethod);
				events.EraseData = UserPreferences.SmartSyncEventEnableEraseData;
				events.EraseAlea = UserPreferences.SmartSyncEventEnableEraseAlea;
				events.Filter = UserPreferences.SmartSyncEnableEventDate;
				events.DateBefore = UserPreferences.SmartSyncEventDateBefore;
				events.DateBeforeType = UserPreferences.SmartSyncEventDateBeforeType;
				events.DateAfter = UserPreferences.SmartSyncEventDateAfter;
				events.DateAfterType = UserPreferences.SmartSyncEventDateAfterType;
				break;
			case ItemType.Task:
				CalendarSettings tasks = (CalendarSettings)iItem;
				tasks.Method = SettingsStore.ToMethod(UserPreferences.SmartSyncTaskMethod);
				tasks.EraseData = UserPreferences.SmartSyncTaskEnableEraseData;
				tasks.EraseAlea = UserPreferences.SmartSyncTaskEnableEraseAlea;
				tasks.Filter = UserPreferences.SmartSyncEnableToDosDate;
				tasks.DateBefore = UserPreferences.SmartSyncToDosDateBefore;
				tasks.DateBeforeType = UserPreferences.SmartSyncToDosDateBeforeType;
				tasks.DateAfter = UserPreferences.SmartSyncToDosDateAfter;
				tasks.DateAfterType = UserPreferences.SmartSyncToDosDateAfterType;
				break;
			}
			SmartSyncFolder folder = SettingsStore.FindFolder(iItem.Type);
			if (folder != null)
			{
				iItem.Enabled = folder.Enabled;
				iItem.Phonebook = folder.Code;
				iItem.Directory = folder.Folder;
				iItem.DirectoryId = folder.Id;
			}
		}

		private static void Write(IEraseAleaSettings iItem)
		{
			switch (iItem.Type)
			{
			case ItemType.Contact:
				ContactSettings contact = (ContactSettings)iItem;
				UserPreferences.SmartSyncContactMethod = (int)contact.Method;
				UserPreferences.SmartSyncContactEnableEraseData = contact.EraseData;
				UserPreferences.SmartSyncContactEnableEraseAlea = contact.EraseAlea;
				UserPreferences.SmartSyncContactSelectedFilterId = contact.SelectedFilterId;
				break;
			case ItemType.Event:
				CalendarSettings events = (CalendarSettings)iItem;
				UserPreferences.SmartSyncEventMethod = (int)events.Method;
				UserPreferences.SmartSyncEventEnableEraseData = events.EraseData;
				UserPreferences.SmartSyncEventEnableEraseAlea = events.EraseAlea;
				UserPreferences.SmartSyncEnableEventDate = events.Filter;
				UserPreferences.SmartSyncEventDateBefore = events.DateBefore;
				UserPreferences.SmartSyncEventDateBeforeType = events.DateBeforeType;
				UserPreferences.SmartSyncEventDateAfter = events.DateAfter;
				UserPreferences.SmartSyncEventDateAfterType = events.DateAfterType;
				break;
			case ItemType.Task:
				CalendarSettings tasks = (CalendarSettings)iItem;
				UserPreferences.SmartSyncTaskMethod = (int)tasks.Method;
				UserPreferences.SmartSyncTaskEnableEraseData = tasks.EraseData;
				UserPreferences.SmartSyncTaskEnableEraseAlea = tasks.EraseAlea;
				UserPreferences.SmartSyncEnableToDosDate = tasks.Filter;
				UserPreferences.SmartSyncToDosDateBefore = tasks.DateBefore;
				UserPreferences.SmartSyncToDosDateBeforeType = tasks.DateBeforeType;
				UserPreferences.SmartSyncToDosDateAfter = tasks.DateAfter;
				UserPreferences.SmartSyncToDosDateAfterType = tasks.DateAfterType;
				break;
			}
			List<SmartSyncFolder> folders = new List<SmartSyncFolder>();
			foreach (SmartSyncFolder folder in UserPreferences.SmartSyncFolders)
			{
				if (folder.Type != iItem.Type.ToString())
				{
					folders.Add(folder);
				}
			}
			folders.Add(new SmartSyncFolder(iItem.Type.ToString(), iItem.Phonebook, iItem.Directory, iItem.DirectoryId, iItem.Enabled));
			UserPreferences.SmartSyncFolders = folders.ToArray();
		}

		private static SmartSyncFolder FindFolder(ItemType iType)
		{
			SmartSyncFolder[] folders = UserPreferences.SmartSyncFolders;
			if (folders == null)
			{
				return null;
			}
			foreach (SmartSyncFolder folder in folders)
			{
				if (folder.Type == iType.ToString())
				{
					return folder;
				}
			}
			return null;
		}
	}
}
