using System;
using App.SmartSyncUi;

namespace B
{
	/// <summary>
	/// What the settings of the three SmartSync items share; SettingsStore reads and writes them
	/// in the user preferences.
	/// </summary>
	public abstract class SyncItemSettings : IEraseAleaSettings
	{
		private ItemType type;
		private bool enabled;
		private string phonebook = "";
		private string directory = "";
		private string directoryId = "";
		private SyncMethod method = SyncMethod.ShareData;
		private bool eraseData;
		private bool eraseAlea;
		private string whoDoesNotSupport = "";
		private SyncState state = SyncState.NeverSynced;
		private DateTime lastSync = DateTime.MinValue;

		protected SyncItemSettings(ItemType iType)
		{
			this.type = iType;
		}

		public ItemType Type
		{
			get
			{
				return this.type;
			}
		}

		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
			}
		}

		public string Phonebook
		{
			get
			{
				return this.phonebook;
			}
			set
			{
				this.phonebook = value ?? "";
			}
		}

		public string Directory
		{
			get
			{
				return this.directory;
			}
			set
			{
				this.directory = value ?? "";
			}
		}

		public string DirectoryId
		{
			get
			{
				return this.directoryId;
			}
			set
			{
				this.directoryId = value ?? "";
			}
		}

		public SyncMethod Method
		{
			get
			{
				return this.method;
			}
			set
			{
				this.method = value;
			}
		}

		public bool EraseData
		{
			get
			{
				return this.eraseData;
			}
			set
			{
				this.eraseData = value;
			}
		}

		public bool EraseAlea
		{
			get
			{
				return this.eraseAlea;
			}
			set
			{
				this.eraseAlea = value;
			}
		}

		public string WhoDoesNotSupport
		{
			get
			{
				return this.whoDoesNotSupport;
			}
			set
			{
				this.whoDoesNotSupport = value ?? "";
			}
		}

		public bool Supported
		{
			get
			{
				return this.whoDoesNotSupport.Length == 0;
			}
		}

		public SyncState State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		public DateTime LastSync
		{
			get
			{
				return this.lastSync;
			}
			set
			{
				this.lastSync = value;
			}
		}

		public bool IsChanged()
		{
			return this.enabled && this.Supported && this.phonebook.Length > 0 && this.directoryId.Length > 0;
		}
	}
}
