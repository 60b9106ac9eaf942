using System;
using System.IO;

namespace App.CallLists
{
	public partial class ContactRepository
	{
		/// <summary>
		/// Opens the cache file of the store and loads what it holds: record 1 holds the
		/// capabilities, the records above it the contacts.
		/// </summary>
		protected void OpenCache(string iCachePath)
		{
			this.RecordStore = new global::Connections.RecordStorage(iCachePath, 1);
			this.Entries.Clear();
			byte[] caps = this.RecordStore.Read(1);
			if (caps != null)
			{
				this.CapabilityMap.Load(new MemoryStream(caps));
			}
			foreach (int id in this.RecordStore.Ids)
			{
				PhoneBackedContact contact = new PhoneBackedContact();
				if (contact.ReadFrom(new MemoryStream(this.RecordStore.Read(id))))
				{
					contact.TeId = id;
					this.Entries.Add(contact);
				}
			}
		}

		/// <summary>
		/// Progress of the channel while contacts are read or written.
		/// </summary>
		protected void ReportProgress(int iPos, int iMax, int target, int unit)
		{
			SetRange(iPos, iMax, target, unit);
		}
	}
}
