using System;
using System.IO;
using System.Xml.Serialization;

namespace App.Dialogs
{
	public sealed partial class ShortcutStore
	{
		/// <summary>
		/// The dashboard has room for this many shortcuts.
		/// </summary>
		private const int MaxShortcuts = 20;

		private string FilePath
		{
			get
			{
				return Path.Combine(this.ShortcutsPath, this.fileName + this.fileExtension);
			}
		}

		/// <summary>
		/// The store as it was saved, or an empty one when nothing was saved or the file cannot be
		/// read.
		/// </summary>
		private static ShortcutStore Load()
		{
			ShortcutStore store = new ShortcutStore();
			if (File.Exists(store.FilePath))
			{
				try
				{
					using (FileStream stream = new FileStream(store.FilePath, FileMode.Open, FileAccess.Read))
					{
						store = (ShortcutStore)new XmlSerializer(typeof(ShortcutStore)).Deserialize(stream);
					}
				}
				catch (InvalidOperationException)
				{
				}
				catch (IOException)
				{
				}
			}
			return store;
		}

		/// <summary>
		/// Puts a shortcut into the list: in place of the same shortcut, or of the one of the same
		/// name, else at the end. Save() then saves the list.
		/// </summary>
		[XmlIgnore]
		public Shortcut Shortcut
		{
			set
			{
				int index = this.shortcuts.IndexOf(value);
				if (index < 0)
				{
					Shortcut existing = this.Find(value.Name);
					index = existing != null ? this.shortcuts.IndexOf(existing) : -1;
				}
				if (index >= 0)
				{
					this.shortcuts[index] = value;
				}
				else
				{
					this.shortcuts.Add(value);
				}
			}
		}

		/// <summary>
		/// Saves the list in the program's data folder.
		/// </summary>
		public void Save()
		{
			Directory.CreateDirectory(this.ShortcutsPath);
			using (FileStream stream = new FileStream(this.FilePath, FileMode.Create, FileAccess.Write))
			{
				new XmlSerializer(typeof(ShortcutStore)).Serialize(stream, this);
			}
		}

		/// <summary>
		/// The shortcut of that name, whatever its case; null when there is none.
		/// </summary>
		public Shortcut Find(string name)
		{
			foreach (Shortcut shortcut in this.shortcuts)
			{
				if (string.Compare(shortcut.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					return shortcut;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the shortcut of that name out of the list; Save() then saves the list.
		/// </summary>
		public void Remove(string name)
		{
			Shortcut shortcut = this.Find(name);
			if (shortcut != null)
			{
				this.shortcuts.Remove(shortcut);
			}
		}

		/// <summary>
		/// True when the dashboard has no room for another shortcut.
		/// </summary>
		public bool IsFull()
		{
			return this.shortcuts.Count >= MaxShortcuts;
		}
	}
}
