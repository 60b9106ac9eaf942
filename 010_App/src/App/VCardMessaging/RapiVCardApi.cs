using System;
using System.Collections;
using System.IO;
using System.Text;
using App.Configuration;
using App.Contacts2;
using App.Core;

namespace App.VCardMessaging {
	using VCard = App.Configuration.VCard;

	/// <summary>An internal repository class for managing RAPI exchange of vCard</summary>
	public abstract class RapiVCardApi : VCardProviderBase {
		#region RapiVCardApi protected members ...
		
		protected string RepositoryId;
		protected RapiDriver Driver;
		protected IntegrityTable Entries;
		protected IntegrityTable PreviousEntries;
		protected RapiContactStore Api;
		protected ContactCapsBase ContactDevice;
		protected IConfigStore Config;
		protected EncoderSettings DefaultEncoderParams=new EncoderSettings(VCardVersion2.vCard21);
		protected ASCIIEncoding AsciiEncoder=new ASCIIEncoding();
		protected UnicodeEncoding UnicodeEncoder=new UnicodeEncoding();

		/// <summary>Init the repository content with all items</summary>
		protected void LoadEntries(IntegrityTable vCardList) {
			vCardList.Clear();
			TlvBuffer r;
			// The repository id is sent to the device as ASCII bytes, so ids outside ASCII reach
			// it altered.
			this.Api.ListCardIds(this.AsciiEncoder.GetBytes(this.RepositoryId), out r);
			// A null or empty reply leaves the table cleared, which later reads as an empty
			// repository.
			if(r!=null && !r.IsEmpty) {
				string vCardId=null;
				string OcId=null;

				IEnumerator enumerator=r.GetEnumerator();
				enumerator.Reset();
				// The reply is a flat list of pairs: a type 1 element holding the card id, then a
				// type 2 element holding its integrity tag.
				while(enumerator.MoveNext()) {
					Tlv sc1=(Tlv)enumerator.Current;
					System.Diagnostics.Trace.Assert(sc1.type==1);
					vCardId=this.AsciiEncoder.GetString(sc1.mValue);
					// The second MoveNext is only checked by an assert; in a release build an odd
					// element count reuses the last element as the tag.
					bool res=enumerator.MoveNext();
					System.Diagnostics.Trace.Assert(res);
					Tlv sc2=(Tlv)enumerator.Current;
					System.Diagnostics.Trace.Assert(sc2.type == 2);
					OcId = this.AsciiEncoder.GetString(sc2.mValue);
					
					IntegrityItem newItem=new IntegrityItem(vCardId,OcId);
					// Upsert lets a repeated card id keep only its last tag instead of throwing as
					// Add would.
					vCardList.Upsert(newItem) ;
				}
			}
		}

		/// <summary>Load the repository contact capabilities</summary>
		protected void SaveEntries () {
			byte[] vCard;						
			// The capabilities arrive as XML bytes and are handed on unchanged to the contact
			// device.
			this.Api.QueryContactsCaps(this.AsciiEncoder.GetBytes(this.RepositoryId), out vCard);
			this.ContactDevice.SetCapabilitiesFromXml(vCard, null);
		}
		#endregion
		
		#region Private types

		/// <summary>For internal purpose only: encapsulation of the vCardItem integrity data tag</summary>
		protected class IntegrityItem {
			public string Id;public string IntegrityTag;
			public IntegrityItem(string sId,string sIntegrityDataTag) {
				this.Id = sId;
				this.IntegrityTag = sIntegrityDataTag;
			}
		}
		/// <summary>For internal purpose only: encapsulation of the collection of vCardItem integrity data tags (using the key=vCardItem.Id)</summary>
		protected class IntegrityTable : Hashtable {
			public IntegrityTable() : base() { }
			public void Upsert(IntegrityItem vCardItem) {
				if(ContainsKey(vCardItem.Id)) {
					// Replacing through the indexer keeps duplicate ids from raising the exception
					// Hashtable.Add throws.
					this[vCardItem.Id] = vCardItem;
				} else {
					Add(vCardItem.Id, vCardItem);
				}
			}
			public void RemoveById(string vCardItemId) {
				Remove(vCardItemId);
			}
		}
		#endregion
		
		#region Constructors
		protected RapiVCardApi (RapiDriver iDriver, IConfigStore iCfg) : base(iCfg) {
			Driver=iDriver;
			Config=iCfg;
		}
		#endregion


		#region PimRepository members
		public override bool Initialize(Channel iChannel) {
			bool baseOk = base.Initialize(iChannel);
			if(baseOk) {
				System.Diagnostics.Trace.Assert(this.RepositoryId!="", "For each targeted repository, implement a new class that derive from RapiVCardApi and set a strong value to m_repositoryId.");

				this.Entries=new IntegrityTable();
				// Api stays null if the channel is not a RapiChannel or its ceRapi is not a
				// RapiContactStore; later calls then fail with a null reference.
				this.Api = (iChannel as RapiChannel).ceRapi as RapiContactStore;
			}
			return baseOk;
		}
		/// <summary>Return all vCard Ids in your oIds list.</summary>
		// WARN: the oIds list is systematically cleared ...
		public override void ListCardIds(Channel iChannel, ArrayList oIds) {
			// Entries becomes the baseline that SyncCards compares against, so this call must come
			// before the first sync.
			this.Entries.Clear();
			this.LoadEntries(this.Entries);
			oIds.Clear();
			// Ids come from Hashtable keys, so their order is not defined.
			oIds.AddRange(this.Entries.Keys);
		}
		/// <summary>Identify updated and removed vCards.<br/>
		/// rem: oUpdated and oRemoved are systematically cleared.</summary>
		public override bool SyncCards(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount) {
			oUpdated.Clear();
			oRemoved.Clear();
			// With an empty baseline every card would read as new, so the sync is refused and -1
			// marks the count as unknown.
			if(this.Entries.Count == 0) {oTotalCount = -1;return false;}

			IntegrityTable avzFresh=new IntegrityTable();
			this.LoadEntries(avzFresh);
			// The count is taken from the fresh listing, so it is the phonebook's current size.
			oTotalCount = avzFresh.Count;

			// Identify updated and deleted
			foreach(string key in avzFresh.Keys) {
				if(this.Entries.ContainsKey(key)) {
					IntegrityItem newVCard = avzFresh[key] as IntegrityItem;
					// A changed tag means the device content changed since the last snapshot.
					if(((this.Entries[key] as IntegrityItem).IntegrityTag != newVCard.IntegrityTag)) {
						oUpdated.Add(newVCard.Id); // because of integrity alea
					}
				} else {
					oUpdated.Add(key); // this item was never seen before
				}
				// Removing each matched key leaves in Entries only the cards that vanished from
				// the device.
				this.Entries.Remove(key);
			}

			// What is remaining in Entries are vCards which were not found. So it has been removed !
			foreach(string key in this.Entries.Keys) {
				oRemoved.Add(key);
			}
			
			// The fresh listing becomes the next baseline, so a card changes or disappears in only
			// one sync.
			this.Entries.Clear(); this.Entries = avzFresh; // Last step for setting the local state mirror.
			return true;
		}
		/// <summary>Write some vCard elements to repository and return its id. 
		/// # If sCardId==null, then we create the vCard in the peer repository 
		/// # else we update a stored vCard.</summary>
		public override string WriteCardCore(Channel iChannel, VCard vCard, string sCardId) {
			string szVcard="";
			if(sCardId==null) {
				// The device assigns the new id and returns the card's integrity tag, which is
				// stored so the next sync does not report this write as a change.
				this.Api.AddVCard(this.AsciiEncoder.GetBytes(this.RepositoryId), vCard.ToBytes(), out sCardId, out szVcard);
			} else {
				this.Api.ModifyVCard(this.AsciiEncoder.GetBytes(this.RepositoryId), sCardId, vCard.ToBytes(), out szVcard);
			}
			// A write updates the mirror too, so our own edits never come back as updates.
			this.Entries.Upsert(new IntegrityItem(sCardId, szVcard)); // Update local state mirror.
			return sCardId;
		}
		/// <summary>Return the requested vCard.</summary>
		public override VCard ReadCardCore(Channel iChannel, string sCardId) {
			VCard r=new VCard();
			try {
				byte[] vCard;
				this.Api.ReadCard(this.AsciiEncoder.GetBytes(this.RepositoryId), sCardId, out vCard);
				// A null reply throws here; the catch below logs it and passes the error on.
				MemoryStream oStream=new MemoryStream(vCard, 0, vCard.Length);
				bool parsed = r.Read(oStream);
				if(!parsed) {
					throw new RapiException2("DoReadCard function has badly parsed vCard.");
				}
			} catch(Exception ex) {
				string szMsg=string.Format("RapiVCardApi::DoReadCard raise ERROR: {0}", ex.ToString());
				Log.LogError(szMsg);
				throw;
			}
			return r;
		}
		/// <summary>Delete a specified vCard.</summary>
		public override void DeleteCard(Channel iChannel, string sCardId) {
			this.Api.RemoveCard(this.AsciiEncoder.GetBytes(this.RepositoryId), sCardId);
			// Dropping the id from the mirror keeps the next sync from reporting this deletion as
			// removed.
			this.Entries.RemoveById(sCardId); // Update local state mirror.
		}

		/// <summary>
		/// The cast fails unless the contact device is a CapabilitiesParser.
		/// </summary>
		public override int MaxSlots { get {return ((CapabilitiesParser)this.ContactDevice).EntriesCapacity; } }
		public override ContactCapabilities Caps { get {return this.ContactDevice.ContactCaps;} }
		public override EncoderSettings EncoderParams { get {return this.DefaultEncoderParams; } }
		/// <summary>
		/// Each card carries its own integrity tag, so changes are found per card, not by a
		/// repository fingerprint.
		/// </summary>
		public override bool HasAleaSupport { get {return true;} }
		#endregion		
		
		#region PimRepository virtual members
		public override string GetFingerprint(Channel iChannel) { // get
			// A constant string keeps the repository fingerprint the same, so repository-level
			// change checks never fire.
			return "INTEGRITY is implemented at contact level."; 
		}
		#endregion
	}
}
