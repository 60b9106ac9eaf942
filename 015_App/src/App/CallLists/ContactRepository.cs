/*
 * Keeps a cached list of contacts for either the phone memory ("ME") or the SIM ("SM"), and
 * mirrors them to and from the device over a session channel. Synchronize, Save and Delete open
 * the channel through OpenChannel and close it through CloseChannel, so they work both alone and
 * inside a BeginSession/EndSession pair, which OpenCount reference-counts. Each contact is
 * serialized into RecordStore under its TeId. The SIM number sits at index 0, and the serialized
 * SimCapabilities at index 1. PhoneBackedContact adapts a device record to the generic Contact
 * model, and SimCapabilities narrows the allowed fields to what the loaded device memory reports.
 */
using System;
using System.Collections;
using System.IO;

namespace App.CallLists
{
	public partial class ContactRepository : global::App.Sims.ContactsStore
	{
		/// <summary>
		/// Field limits for this repository. The constructors seed them, then Synchronize and a
		/// forced Save update them from the device memory and write them to record index 1.
		/// </summary>
		protected SimCapabilities CapabilityMap;
		/// <summary>
		/// Device memory for RepositoryKind. OpenChannel loads it lazily. While it is null,
		/// MaxContacts is 0 and IsValid is true.
		/// </summary>
		protected global::n.ContactMemory ContactStore;
		/// <summary>
		/// Memory type code, "ME" or "SM". It picks the driver memory, the cache file name and the
		/// Id format.
		/// </summary>
		protected string RepositoryKind;
		/// <summary>
		/// Nesting depth of BeginSession calls. While it is non-zero, OpenChannel and CloseChannel
		/// leave the shared channel alone.
		/// </summary>
		protected int OpenCount;
		protected global::Connections.RecordStorage RecordStore;
		/// <summary>
		/// In-memory contact list behind Contacts. CreateContact and CloneContact check it against
		/// MaxContacts.
		/// </summary>
		protected ArrayList Entries = new ArrayList();

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="iPhone">Interface sur le téléphone</param>
		public ContactRepository(PhoneBase iPhone) : base(iPhone, "PHONE")
		{
            // RepositoryKind must be set before OpenCache because the path embeds it, giving
            // "contacts_ME.cache".
            this.RepositoryKind = "ME";
            this.CapabilityMap = new SimCapabilities();
			OpenCache(this.ownerPhone.CacheFolder + "\\contacts_" + this.RepositoryKind + ".cache");			
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="iPhone">Interface sur le téléphone ( optionnel )</param>
		public ContactRepository(PhoneBase iPhone, global::App.Printing.ISimCard iSim) : base(iPhone, iSim, "SIM")
		{
            this.Entries = new ArrayList();
            this.RepositoryKind = "SM";
            // The defaults in SimCapabilities stay in force when no phone or driver file is
            // available.
            this.CapabilityMap = new SimCapabilities();
			if (iPhone != null && iPhone.DriverFile != null)
			{
                this.CapabilityMap.LoadFromSection(iPhone.DriverFile.GetCapabilitySection("SIM_CAPABILITIES"), "VCFCAPS_");
				global::Connections.DriverFile g = iPhone.DriverFile.GetMainSection();
				string h = g.c("SIM_MANDATORY_FIELDS", "Name|Telephone");
                // ',' and '|' are passed as the separators, matching the "Name|Telephone" default
                // set in SimCapabilities.
                this.CapabilityMap.SetMandatoryFields(h, ',', '|');				
			}

            // SIM contacts are cached per SIM card, so a cache left in the phone folder is moved
            // into the SIM folder before opening.
            string src = this.simCard.SimCacheFolder + "\\contacts_SM.cache";
            if (this.ownerPhone != null)
            {
                string dest = this.ownerPhone.CacheFolder + "\\contacts_SM.cache";

                if (File.Exists(dest))
                {
                    try
                    {
                        // File.Move throws if the target already exists or the move fails. The
                        // exception is only logged, the old file stays in place, and the
                        // SIM-folder path is opened anyway.
                        File.Move(dest, src);
                    }
                    catch (System.Exception ex)
                    {
                        global::k.Logger.a("Unable to migrate SIM simple contacts repository : " + ex.Message);
                    }
                }
            }

            OpenCache(src);
		}
   
		
		/// <summary>
		/// Numero du telephone associé a la carte SIM
		/// </summary>
		public string SimNumber
		{
			get
			{
                // Record index 0 holds the SIM number as ASCII bytes. A missing record yields "".
                byte[] data = this.RecordStore.Read(0);
				if (data == null)
				{
					return "";
				}
				else
				{
					return System.Text.Encoding.ASCII.GetString(data);
				}
			}
			set
			{
				byte[] data = System.Text.Encoding.ASCII.GetBytes(value);
                this.RecordStore.b(0, data);
			}
		}

		/// <summary>
		/// Nettoyage des contacts et preparation pour sauvegarde
		/// </summary>
		public override void FlushStore()
		{
			base.FlushStore();
            this.RecordStore.b();
		}

		/// <summary>
		/// Aborting the channel makes the Synchronize loop stop after the current entry by throwing
		/// SyncException.
		/// </summary>
		public override void CancelChannel()
		{
			global::k.ChannelHandle channel = base.sessionChannel;
			if (channel != null)
			{
				channel.Abort();
			}
		}	

		protected void ReserveRange(int iPos, int iMax)
		{
			// Same as SetRange with target and unit both 0.
			SetRange(iPos,iMax,0,0);
		}
		protected void SetRange(int iPos, int iMax, int target, int unit)
		{
			base.s(iPos,iMax, target, unit);
		}	
		
		/// <summary>
		/// Demande d'ouverture de la session de synchronisation
		/// </summary>
		public override void BeginSession()
		{
			this.sessionError = null;
			// Only the outermost BeginSession opens the channel. Nested calls just raise the
			// count, and sessionError is cleared on every call.
			if (this.OpenCount == 0)
			{
				OpenChannel();
			}
			this.OpenCount++;
		}

		/// <summary>
		/// Demande de fermeture de la session de synchronisation	
		/// </summary>
		public override void EndSession()
		{
			// The guard keeps the count from going negative on unmatched calls. When it reaches
			// zero, the channel is closed and RecordStore.c is called.
			if (this.OpenCount > 0)
			{
				this.OpenCount--;
			}
			if (this.OpenCount == 0)
			{
				CloseChannel();
                this.RecordStore.c();
			}
		}

		/// <summary>
		/// Ouverture de la session de synchronisation
		/// </summary>
		protected void OpenChannel()
		{
			// The memory is fetched before the OpenCount check, so ContactStore is set even when a
			// session already holds the channel.
			if (this.ContactStore == null)
			{
                this.ContactStore = this.ownerPhone.Driver.i().GetMemory(RepositoryKind);
			}
            // Inside a BeginSession the channel already exists, so no second channel is requested.
            if (this.OpenCount != 0)
            {
                return;
            }
			this.sessionChannel = this.ownerPhone.ChannelProvider.B(global::M.SessionHandler.ChannelUsageType.Contacts, "contact");
			// Channel state changes are routed to ReportProgress.
			this.sessionChannel.g(new global::k.ChannelHandle.ChannelStateHandler(ReportProgress));
		}

		/// <summary>
		/// Fermeture de la session de synchronisation
		/// </summary>
		protected void CloseChannel()
		{
            // Keeps the session channel alive while a BeginSession is outstanding. Save, Delete
            // and Synchronize can therefore call this unconditionally in their finally blocks.
            if (this.OpenCount != 0)
            {
                return;
            }
			this.ownerPhone.ChannelProvider.B(this.sessionChannel);
			this.sessionChannel = null;
		}	

		/// <summary>
		/// Fermeture de la session
		/// </summary>
		public override void ResetState()
		{
			base.ResetState();
            this.Entries.Clear();
            // Clears the serialized contacts and the SIM number and capability records too, not
            // only the in-memory list.
            this.RecordStore.Clear();
		}


		/// <summary>
		/// Retourne vrai si la synchronisation des contacts a un sens
		/// </summary>
		public override bool CanBeSynchronized
		{
			get
			{
				// Each link must exist: owner phone, driver, driver session and a memory of this
				// kind. The SIM must also belong to the owner phone, and the phone must either
				// support this channel usage or already hold an open channel.
				if (this.ownerPhone == null) return false;
				global::g.DeviceDriver driver = this.ownerPhone.Driver;
				if (driver == null) return false;
				global::Network.DriverSession provider = driver.i();
				if (provider == null) return false;
				if (provider.GetMemory(RepositoryKind) == null) return false;
				if (this.simCard.Phone == null || this.simCard.Phone != this.ownerPhone) return false;
				return ((this.ownerPhone.DeviceFeatures & ChannelUsage) != 0 || sessionChannel != null);
			}
		}

		/// <summary>
		/// Retourne un identifiant pour le stockage
		/// </summary>
		public override string Id
		{
			get
			{
				// A SIM repository is keyed by the SIM number, "SIM:" plus the number. Any other
				// kind becomes "PHONE_ME:" followed by the base Id.
				if (this.RepositoryKind == "SM")
				{
					return "SIM:" + this.ownerPhone.SimNumber;
				}
				return "PHONE_" + RepositoryKind + ":" + base.Id;
			}
		}

		/// <summary>
		/// Synchronisation des donnees
		/// </summary>
		public override bool Synchronize()
		{
			return SynchronizeWithOptions(false);
		}

        /// <summary>
        /// Rebuilds Entries and RecordStore entirely from the device. CanBeSynchronized must be
        /// true, otherwise false is returned without touching anything.
        /// </summary>
        public override bool SynchronizeWithOptions(bool iEraseAlea)
        {
            if (!this.CanBeSynchronized)
            {
                return (false);
            }
            bool oRes = false;
            global::g.DeviceDriver driver = this.ownerPhone.Driver;
            //----------- Connexion
            this.ContactStore = null;
            OpenChannel();
            try
            {
                this.Entries.Clear();
                this.RecordStore.Clear();                
                //------------ Memory
                this.SimNumber = driver.b1();
                // Loading uses the session channel, so it must come after OpenChannel.
                this.ContactStore.Load(this.sessionChannel);                

                //------------- Stockage
                if (this.ContactStore != null)
                {
                    this.CapabilityMap.ApplyMemory(this.ContactStore);
                }
                // Each device record is wrapped and filtered by the capability map, then
                // serialized under its TeId. The picture is released after writing, so only the
                // stored bytes keep it.
                foreach (global::L.PhoneContactRecord item in this.ContactStore.GetEntries())
                {
                    PhoneBackedContact contact = new PhoneBackedContact(item);
                    contact.D(this.CapabilityMap);
                    this.Entries.Add(contact);
                    contact.TeId = this.RecordStore.C();
                    System.IO.MemoryStream ms = new MemoryStream();
                    contact.WriteTo(ms);
                    this.RecordStore.b(contact.TeId, ms.ToArray());
                    contact.ReleasePicture();
                    // The abort check runs after each entry. A CancelChannel leaves the entries
                    // processed so far in Entries and RecordStore, and the exception propagates
                    // after the finally closes the channel.
                    if (sessionChannel.IsAborting())
                    {
                        throw (new global::l.SyncException());
                    }
                }
                MemoryStream oStream = new MemoryStream();
                CapabilityMap.Save(oStream);
                // Record index 1 holds the serialized capabilities, next to the SIM number at
                // index 0.
                RecordStore.b(1, oStream.ToArray());
                RecordStore.c();
                Synchronized = true;
                oRes = true;
            }
            finally
            {
                this.CloseChannel();
            }
            return oRes;
        }
		
		public override bool NeedsReload()
		{
			return false;
		}
		
		
		/// <summary>
		/// Ajoute ou met a jour un contact dans le telephone
		/// </summary>
		public override void Save(global::Configuration.Contact iContact)
		{
            // When the contact's MeId no longer matches its device record index, the old record is
            // deleted and a new one created. For example, MeId "12" on a record at index 5 deletes
            // index 5 and creates an entry for 12.
            global::L.PhoneContactRecord pContact = ((PhoneBackedContact)iContact).PhoneContact;
            bool oForceChange = false;
            if (!String.IsNullOrEmpty(iContact.MeId) && pContact != null)
            {
                if (iContact.MeId != pContact.GetIndex().ToString())
                {
                    oForceChange = true;
                    Delete(iContact);
                }
            }

            //------------------- Connexion
            OpenChannel();
            try
            {
				//------------------- Création
				global::L.PhoneContactRecord newPhoneContact = ((PhoneBackedContact)iContact).PhoneContact;
                if (oForceChange)
                {
                    newPhoneContact = null;
                }
                // No device record yet, or a forced change: a new entry is created. Only the
                // second phone number and the first email are sent. The first number comes from
                // Number.
                if (newPhoneContact == null)
				{
					((PhoneBackedContact)iContact).PhoneContact = ContactStore.CreateEntry(sessionChannel, iContact.Name, ((PhoneBackedContact)iContact).Number, iContact.MeId, iContact.Group, iContact.PhoneNumbers.Length >= 2 ? iContact.PhoneNumbers[1].Value : String.Empty, iContact.EMails.Length > 0 ? iContact.EMails[0].Value : String.Empty, iContact.Note ) ;
				}
				else
				{
					//------------------- Modification
					newPhoneContact.SetName(iContact.Name);
					newPhoneContact.SetNumber(((PhoneBackedContact)iContact).Number);
					// Int32.Parse throws FormatException if MeId is not numeric. For a
					// record-backed contact with no override, MeId is the record index as text.
					newPhoneContact.SetIndex(Int32.Parse(iContact.MeId));
					newPhoneContact.SetGroup(iContact.Group);
					newPhoneContact.SetAdditionalNumber(iContact.PhoneNumbers.Length >= 2  ? iContact.PhoneNumbers[1].Value : String.Empty );
					newPhoneContact.SetEmail( iContact.EMails.Length > 0 ? iContact.EMails[0].Value : string.Empty );
					newPhoneContact.SetNote (iContact.Note ) ;	
					ContactStore.SaveEntry(sessionChannel, newPhoneContact);
				}
				// A TeId of 0 means the contact has never been written to RecordStore, so a new id
				// is taken from RecordStore.C.
				if (((PhoneBackedContact)iContact).TeId == 0)
				{
                    ((PhoneBackedContact)iContact).TeId = RecordStore.C();
				}

				//------------------- Sauvegarde du buffer
				MemoryStream nContact = new MemoryStream();
				iContact.WriteTo(nContact);
                this.RecordStore.b(((PhoneBackedContact)iContact).TeId, nContact.ToArray());
				iContact.ReleasePicture();
			}
			finally
			{
				//------------------- Fermeture
				CloseChannel();
			}

            // After a forced change the whole list is rebuilt from device memory, as in
            // Synchronize, but null groups become "" and there is no abort check. The caller's
            // contact object is not kept in Entries; fresh wrappers replace it.
            if (oForceChange)
            {
                Entries.Clear();
                RecordStore.Clear();                
                //------------- Stockage
                if (this.ContactStore != null)
                {
                    this.CapabilityMap.ApplyMemory(this.ContactStore);
                }
                foreach (global::L.PhoneContactRecord item in this.ContactStore.GetEntries())
                {
                    PhoneBackedContact contact = new PhoneBackedContact(item);
                    if (contact.Group == null)
                    {
                        contact.Group = "";
                    }
                    contact.D(this.CapabilityMap);
                    this.Entries.Add(contact);
                    contact.TeId = this.RecordStore.C();
                    System.IO.MemoryStream ms = new MemoryStream();
                    contact.WriteTo(ms);
                    this.RecordStore.b(contact.TeId, ms.ToArray());
                    contact.ReleasePicture();
                }
                MemoryStream oStream = new MemoryStream();
                CapabilityMap.Save(oStream);
                RecordStore.b(1, oStream.ToArray());
                RecordStore.c();
            }
        }
		/// <summary>
		/// Supprime un contact dans le telephone
		/// </summary>
		public override void Delete(global::Configuration.Contact iContact)
		{
			// A contact that was never saved to the device is only dropped from the list. Its
			// RecordStore data, if any, is left alone.
			global::L.PhoneContactRecord pContact = ((PhoneBackedContact)iContact).PhoneContact;
			if (pContact == null)
			{
                this.Entries.Remove(iContact);
			}
			else
			{
				//------------------- Connexion
				OpenChannel();
				try
				{
					ContactStore.DeleteEntry(sessionChannel, pContact);
                    this.Entries.Remove(iContact);
					// The RecordStore call runs only when the contact was serialized, meaning it
					// has a non-zero TeId.
					if (((PhoneBackedContact)iContact).TeId != 0)
					{
                        this.RecordStore.b(((PhoneBackedContact)iContact).TeId);
					}
				}
				finally
				{
					//------------------- Fermeture
					CloseChannel();
				}
			}
		}

		/// <summary>
		/// Ajout d'un contact
		/// </summary>
		public override global::Configuration.Contact CreateContact()
		{
			// MaxContacts is 0 until ContactStore is loaded, so this returns null before any
			// session or synchronization. The new contact lives only in Entries until Save writes
			// it to the device.
			if (this.Entries.Count >= MaxContacts)
			{
				return null;
			}			
			global::Configuration.Contact contact= new PhoneBackedContact();
            this.Entries.Add(contact);
			return contact;
		}

		/// <summary>
		/// Ajout d'un contact
		/// </summary>
		public override global::Configuration.Contact CloneContact(global::Configuration.Contact iCopyOf)
		{
			// Same limit as CreateContact. The copy goes through the PhoneBackedContact copy
			// constructor, so it is reduced to the fields a device record can hold.
			if (this.Entries.Count >= MaxContacts)
			{
				return null;
			}			
			global::Configuration.Contact contact= new PhoneBackedContact(iCopyOf);
            this.Entries.Add(contact);
			return contact;
		}

		/// <summary>
		/// Retourne la liste des contacts existants
		/// </summary>
		public override global::Configuration.Contact[] Contacts
		{
			get
			{
                // Returns a new typed array. Changes to the array do not change Entries.
                return (global::Configuration.Contact[])this.Entries.ToArray(typeof(global::Configuration.Contact));
			}
		}
		
		/// <summary>
		/// Retourne le nombre max de contacts géré
		/// </summary>
		public override int MaxContacts
		{
			get
			{
				if (this.ContactStore == null)
				{
					return 0;
				}
				return this.ContactStore.GetMaxContacts();
			}
		}
		
		/// <summary>
		/// Retourne vrai si le stockage est valide
		/// </summary>
		public override bool IsValid
		{
			get
			{
				// With no memory loaded yet the repository counts as valid. Otherwise the device
				// memory decides.
				return this.ContactStore == null || this.ContactStore.IsValid();
			}
		}

		/// <summary>
		/// Interface
		/// </summary>
		public override global::k.Capabilities Caps
		{
			get
			{
                return CapabilityMap;
			}
		}

		/// <summary>
		/// Retourne le nom du simple contact en interne
		/// </summary>
		public override	string Name
		{
			get
			{
				// Simple contacts have no internal name, so an empty string is returned.
				return "";
			}
		}

        #region Fils

        #region Table Contact
        /// <summary>
		/// Contact SIM
		/// </summary>
		public class PhoneBackedContact : global::Configuration.Contact
		{
            /// <summary>
            /// Contrat contact telephone + carte SIM
            /// </summary>
			protected global::L.PhoneContactRecord InnerContact;

            /// <summary>
            /// Id du contact en général dans la base de données interne
            /// </summary>
            protected int RecordId;

            /// <summary>
            /// Permet de forcer l'id en surchargeant éventuellement l id du téléphone
            /// </summary>
            protected string MeIdOverride = "";

            /// <summary>
            /// Constructeur
            /// </summary>
			public PhoneBackedContact()
			{
				
			}

			/// <summary>
			/// Constructeur
			/// </summary>
			public PhoneBackedContact(global::L.PhoneContactRecord iPhoneContact)
			{
				// Maps a device record onto Contact fields. The record name goes wholly into
				// lastName, and slot 1 of phoneNumbers exists only when the additional number is
				// non-empty.
				InnerContact = iPhoneContact;
				lastName = InnerContact.GetName();
				if (InnerContact.GetAdditionalNumber() != "")
				{
					phoneNumbers = new global::Configuration.Contact.TypedValue[2];
					phoneNumbers[1] = new global::Configuration.Contact.TypedValue(0,InnerContact.GetAdditionalNumber());
				}
				else
				{
					phoneNumbers = new global::Configuration.Contact.TypedValue[1];					
				}
				phoneNumbers[0] = new global::Configuration.Contact.TypedValue(0,InnerContact.GetNumber());
				// With an empty device email, eMails is left as the base Contact sets it.
				if (InnerContact.GetEmail() != "")
				{
					eMails = new global::Configuration.Contact.TypedValue[1];
					eMails[0] = new global::Configuration.Contact.TypedValue(0,InnerContact.GetEmail());
				}
				group = InnerContact.GetGroup();
				note = InnerContact.GetNote();
			}
	
			/// <summary>
			/// Constructeur
			/// </summary>
			public PhoneBackedContact(global::Configuration.Contact iCopyOf)
			{
				MeIdOverride = "";
				// The first name is appended to the name with a space, giving one name field. For
				// example, "Smith" and "Ann" become "Smith Ann".
				lastName = iCopyOf.Name;
				if (iCopyOf.FirstName != null && iCopyOf.FirstName != "")
				{
					if (lastName.Length > 0)
						lastName += " ";
					lastName				+= iCopyOf.FirstName;
				}
				// A missing preferred number becomes "0000000000", the same fallback that Number
				// returns.
				string number = iCopyOf.PrefPhoneNumber;
				if (number == null)
					number = "0000000000";
				if (iCopyOf.PhoneNumbers.Length > 1)
				{
					phoneNumbers = new global::Configuration.Contact.TypedValue[2];
					// Slot 1 takes the first number that differs from the preferred one; if every
					// number matches, only slot 0 is kept.
					foreach (global::Configuration.Contact.TypedValue pn in iCopyOf.PhoneNumbers)
					{
						if (pn.Value != number)
						{
							phoneNumbers[1] = new global::Configuration.Contact.TypedValue(0,pn.Value);
							break;
						}
					}
					if (phoneNumbers[1] == null)
					{
						phoneNumbers = new global::Configuration.Contact.TypedValue[1];
					}
				}
				else
				{
					phoneNumbers = new global::Configuration.Contact.TypedValue[1];					
				}
				phoneNumbers[0] = new global::Configuration.Contact.TypedValue(0,number);

				string email  = iCopyOf.PrefEMail;
				if (email == null)
					email = "";
				// With several emails, slot 1 is filled only when some address differs from the
				// preferred one. If none differs, slot 1 stays null. Slot 0 is the preferred
				// address, or "" when there is none.
				if (iCopyOf.EMails.Length > 1)
				{
					eMails = new global::Configuration.Contact.TypedValue[2];
					foreach (global::Configuration.Contact.TypedValue pn in iCopyOf.EMails)
					{
						if (pn.Value != email)
						{
							eMails[1] = new global::Configuration.Contact.TypedValue(0,pn.Value);
							break;
						}
					}
				}
				else
				{
					eMails = new global::Configuration.Contact.TypedValue[1];					
				}
				eMails[0] = new global::Configuration.Contact.TypedValue(0,email);

				note				= iCopyOf.Note;
				group				= iCopyOf.Group;
			}	

			/// <summary>
			/// Overwritten as a copy is made: one name field, the name then the first name.
			/// </summary>
			public override void OverwriteWith(global::Configuration.Contact iSource)
			{
				CopyFrom(new PhoneBackedContact(iSource));
			}
			
			/// <summary>
			/// Numero de telephone
			/// </summary>
			public string Number
			{
				get
				{
					// Slot 0 always holds the main number. An empty array gives the placeholder
					// "0000000000".
					if (this.phoneNumbers.Length > 0)
					{
						return this.phoneNumbers[0].Value;
					}
					return "0000000000";
				}
			}
	
			/// <summary>
			/// Sauvegarde du contact
			/// </summary>
			public override void WriteTo(Stream oStream)
			{
				global::Configuration.Contact.ContactWriter wStrm = new global::Configuration.Contact.ContactWriter(oStream);
                // Format version byte. ReadFrom expects fields in exactly this order, with MeId
                // last from version 1 on.
                wStrm.Write((byte)1);
                wStrm.Write(this.lastName);
                wStrm.Write(this.firstName);
                wStrm.Write(this.fullName);
                wStrm.Write(this.jobTitle);
                wStrm.Write(this.company);
                wStrm.Write(this.group);
                ((global::i.BinaryCallWriter)wStrm).WriteDate(this.birthday);
                ((global::i.BinaryCallWriter)wStrm).WriteByteArray(this.pictureData);
                ((global::i.BinaryCallWriter)wStrm).WriteByteArray(this.logoData);
                wStrm.WriteTypedValues(this.eMails);
                wStrm.WriteTypedValues(this.phoneNumbers);
                wStrm.WriteTypedValues(this.urls);
                wStrm.WriteTypedValues(this.ims);
                wStrm.WritePostalAddresses(this.mailAddresses);
                wStrm.Write(this.note);
                // Writes the effective MeId, which is the override or else the device record
                // index.
                wStrm.Write(this.MeId);
                wStrm.Flush();
			}

            public override bool ReadFrom(System.IO.Stream iStream)
            {
                bool oRes = false;
                // Clearing the override first means a version 0 record or a failed read leaves no
                // stale MeId.
                MeIdOverride = "";
                global::Configuration.Contact.ContactReader rStrm = new global::Configuration.Contact.ContactReader(iStream);
                try
                {
                    int version = rStrm.ReadByte();
                    // Version 0 records end after the note, version 1 adds MeId, and any higher
                    // version returns false without reading fields.
                    if (version <= 1)
                    {
                        this.lastName = rStrm.ReadString();
                        this.firstName = rStrm.ReadString();
                        this.fullName = rStrm.ReadString();
                        this.jobTitle = rStrm.ReadString();
                        this.company = rStrm.ReadString();
                        this.group = rStrm.ReadString();
                        this.birthday = ((global::j.BinaryCallReader)rStrm).ReadDate();
                        this.pictureData = ((global::j.BinaryCallReader)rStrm).ReadByteArray();
                        this.logoData = ((global::j.BinaryCallReader)rStrm).ReadByteArray();
                        this.eMails = rStrm.ReadTypedValues();
                        this.phoneNumbers = rStrm.ReadTypedValues();
                        this.urls = rStrm.ReadTypedValues();
                        this.ims = rStrm.ReadTypedValues();
                        this.mailAddresses = rStrm.ReadPostalAddresses();
                        this.note = rStrm.ReadString();
                        if (version >= 1)
                        {
                            MeIdOverride = rStrm.ReadString();
                        }
                        oRes = true;
                    }
                }
                catch (System.SystemException)
                {
                }
                // Read errors that are SystemExceptions, such as a truncated stream, are caught
                // and give false. Fields read before the error keep their new values.
                return (oRes);
            }	

			/// <summary>
			/// Champ externe SIM
			/// </summary>
			public global::L.PhoneContactRecord PhoneContact
			{
				get
				{
					return InnerContact;
				}
				set
				{
					InnerContact = value;
				}
			}
			
			/// <summary>
			/// Id en interne
			/// </summary>
			public int TeId
			{
				get
				{
					return RecordId;
				}
				set
				{
					RecordId = value;
				}
			}
			
			/// <summary>
			/// Champ d'identification
			/// </summary>
			public override		string	MeId
			{
				get																			
				{	
					// A non-empty override wins over the device index. For example, index 7 with
					// no override returns "7", while override "12" returns "12". The setter only
					// changes the override.
					if (InnerContact == null)
						return MeIdOverride;
					if (!String.IsNullOrEmpty(MeIdOverride))
						return MeIdOverride;
					return InnerContact.GetIndex().ToString();
				}
				set																			
				{	
					MeIdOverride =value;
				}
			}

		}
        #endregion
        #region Table Capabilities
        /// <summary>
		/// Description du simple contact pour les sim
		/// </summary>
		protected class SimCapabilities : global::k.Capabilities
		{
			/// <summary>
			/// Constructeur
			/// </summary>
			public SimCapabilities() : base("Contact SIMRep")
			{
				// Defaults before any memory is applied: exactly one name, at most one telephone,
				// and both limited to 256 characters.
				SetSupported(CapabilityFlag.Name, true);
				SetMaxCount(CapabilityFlag.Name, 1);
				SetMinCount(CapabilityFlag.Name, 1);
				SetSupported(CapabilityFlag.Telephone, true);
				SetMaxCount(CapabilityFlag.Telephone, 1);
				SetMaxLength(CapabilityFlag.Name, 256);
				SetMaxLength(CapabilityFlag.Telephone, 256);
                this.SetMandatoryFields("Name|Telephone", ',', '|');
			}		
	
			/// <summary>
			/// Mise à jour de l'interface
			/// </summary>
			public void ApplyMemory(global::n.ContactMemory iMemory)
			{
				// Replaces the constructor defaults with the limits reported by the loaded memory.
				// The name gets both a plain and a Unicode length limit.
				SetMaxLength(CapabilityFlag.Name ,iMemory.GetMaxNameLen());
				SetUnicodeNameLength(iMemory.GetMaxUnicodeNameLen());
				SetMaxLength(CapabilityFlag.Telephone ,iMemory.GetMaxNumberLen());
				SetMaxLength(CapabilityFlag.Group ,iMemory.GetMaxGroupLen());
				SetMaxLength(CapabilityFlag.Note ,iMemory.GetMaxNoteLen());
				// A non-zero additional number length allows a second telephone, which matches
				// slot 1 of PhoneBackedContact.phoneNumbers.
				if (iMemory.GetMaxAdditionalNumberLen() > 0)
				{
					SetMaxCount(CapabilityFlag.Telephone,2);
				}
				else
				{
					SetMaxCount(CapabilityFlag.Telephone, 1);
				}
				// A zero email length turns email off by allowing zero entries. Otherwise one
				// address up to that length is allowed.
				if (iMemory.GetMaxEmailLen() > 0)
				{
					SetMaxCount(CapabilityFlag.Email, 1);
					SetMaxLength(CapabilityFlag.Email,iMemory.GetMaxEmailLen());			
				}
				else
				{
					SetMaxCount(CapabilityFlag.Email, 0);					
				}
			}
		}	
		#endregion
        #endregion
    }
}
