using System;
using App.SmartSyncUi;

namespace B
{
	/// <summary>
	/// The settings of one SmartSync item (contacts, events or to-dos): whether it is synchronized,
	/// with which PIM folder (Phonebook is the PIM source, Directory and DirectoryId its folder),
	/// how (Method), whether the data of the replaced side is erased first (EraseData), and how
	/// its last synchronization ended.
	/// </summary>
	public interface IEraseAleaSettings
	{
		ItemType Type
		{
			get;
		}

		bool Enabled
		{
			get;
			set;
		}

		string Phonebook
		{
			get;
			set;
		}

		string Directory
		{
			get;
			set;
		}

		string DirectoryId
		{
			get;
			set;
		}

		SyncMethod Method
		{
			get;
			set;
		}

		bool EraseData
		{
			get;
			set;
		}

		/// <summary>
		/// The stores are read again from scratch before they are compared.
		/// </summary>
		bool EraseAlea
		{
			get;
			set;
		}

		/// <summary>
		/// Who does not support the item (the phone model), empty when it is supported.
		/// </summary>
		string WhoDoesNotSupport
		{
			get;
			set;
		}

		bool Supported
		{
			get;
		}

		/// <summary>
		/// How the last synchronization ended: NeverSynced, Done or Failed.
		/// </summary>
		SyncState State
		{
			get;
			set;
		}

		DateTime LastSync
		{
			get;
			set;
		}

		/// <summary>
		/// True when the item is to be synchronized: enabled, supported and given a PIM folder.
		/// </summary>
		bool IsChanged();
	}
}
