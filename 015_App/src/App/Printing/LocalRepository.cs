/*
 * Stores contacts as serialized bytes keyed by an integer TeId in a Connections.ContactChanges2
 * tracker and mirrors them in an in-memory list. SaveContact assigns an id on first save and
 * writes the bytes, and DeleteContact removes the contact from the list and the tracker. Batches
 * nest through a counter, so the tracker's c call runs when the outermost EndBatch closes.
 */
using System.Collections;
using System.IO;

using Configuration;
using App.CallHistory;

namespace App.Printing
{
	public class LocalRepository: Repository
	{
		#region Helper members
		protected k.Capabilities capabilities;
		protected ArrayList contacts;
		protected int batchDepth;
		protected Connections.ContactChanges2 changeTracker;

		/// <summary>
		/// Opens the store kept in the cache file iCachePath and loads the contacts it holds.
		/// </summary>
		public LocalRepository(string iCachePath) : base(null, "LOCAL")
		{
			capabilities = new k.Capabilities("LocalRep");
			contacts = new ArrayList();
			changeTracker = new Connections.ContactChanges2(iCachePath);
			// Only contacts for which a returns true are kept, and each takes the id it was read
			// under.
			foreach (int id in changeTracker.Ids)
			{
				LocalContact contact = new LocalContact();
				if (contact.a(new MemoryStream(changeTracker.Read(id))))
				{
					contact.TeId = id;
					contacts.Add(contact);
				}
			}
		}
		public override void FlushSubRepositories()
		{
			base.FlushSubRepositories();
			changeTracker.b();
		}
		public override void BeginBatch()
		{
			// Does not call the base, so lastError is left as it was.
			batchDepth++;
		}
		public override void EndBatch()
		{
			// Extra EndBatch calls at depth 0 keep the counter at 0 and still call c.
			if (batchDepth > 0)
			{
				batchDepth--;
			}
			if (batchDepth == 0)
			{
				changeTracker.c();
			}
		}

		#endregion
		
		#region Synchronized
		public override bool HasPendingChanges() { return Purge(false); }
		public override bool Purge(bool iEraseAlea) { return true; }
		public override bool IsAvailable() { return true; }
		#endregion
		
		#region Synchronized
		public override bool Synchronized { get { return true; } }
		#endregion
		
		public override void SaveContact(Contact iContact)
		{
			// The cast throws for contacts not made by this store.
			LocalContact localContact = (LocalContact)iContact;
			// TeId 0 marks a contact never saved, which gets a new id from C before its bytes are
			// written. Saving does not add the contact to the in-memory list; CreateContact and
			// CopyContact do that.
			if (localContact.TeId == 0)
			{
				localContact.TeId = changeTracker.C();
			}
			MemoryStream output = new MemoryStream();
			iContact.A(output);
			changeTracker.b(((LocalContact)iContact).TeId, output.ToArray());
		}
		public override void DeleteContact(Contact iContact)
		{
			LocalContact localContact = (LocalContact)iContact;
			contacts.Remove(iContact);
			// A contact never saved has nothing in the tracker, so only the list entry is removed.
			if (localContact.TeId != 0)
			{
				changeTracker.b(localContact.TeId);
			}
		}
		public override Contact CreateContact()
		{
			Contact contact = new LocalContact();
			contacts.Add(contact);
			return contact;
		}
		public override Contact CopyContact(Contact iCopyOf)
		{
			// The copy is added and saved at once. A later SaveContact, as CopyTo makes, reuses
			// the same TeId.
			Contact contact = new LocalContact(iCopyOf);
			contacts.Add(contact);
			SaveContact(contact);
			return contact;
		}

		public override Contact[] Contacts { get { return (Contact[])contacts.ToArray(typeof(Contact)); } }
		
		public override void Refresh()
		{
		}


		#region Properties and Abilities
		public override bool IsTrash { get { return true; } }
		public override int MaxContacts { get { return 2147483647; } }
		public override bool CanWriteContact { get { return true; } }
		public override k.Capabilities Caps { get { return capabilities; } }
		public override string Name { get { return ""; } }
		#endregion
		
		#region Local contact class
		protected class LocalContact: Contact
		{
			protected int teId;
			public LocalContact() { }
			public LocalContact(Contact iCopyOf)
			{
				MemoryStream output = new MemoryStream();
				iCopyOf.A(output);
				// The stream is rewound so a reads the bytes A just wrote, from the start.
				output.Position = 0;
				a(output);
			}

			public int TeId { get { return teId; } set { teId = value; } }
			public override string MeId { get { return teId.ToString(); } }
		}
		#endregion
	}
}
