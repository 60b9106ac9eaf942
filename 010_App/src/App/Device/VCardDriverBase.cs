using System;
using System.Collections;
using System.Collections.Generic;

using ActiveSync;
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Ndis;
using AutoClickHazardousDevice;
using ConnectionModel;
using Devices;
using SmartConnect;

using DeviceCard = App.Core.VCard;

namespace App.Device
{
	/// <summary>
	/// This class provides the common PhoneBook implementation for the LG storages.
	/// </summary>
	public abstract class VCardDriverBase : VCardProviderBase
	{
		#region CTOR
		protected ContactStore		contacts;
		protected ContactCapsBase	capabilities;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public VCardDriverBase( PhoneFileDriver iDriver ) : 
			base( ((PhoneDriver)iDriver).IniFile.MainSection )
		{
			encoderParams = new EncoderSettings( VCardVersion2.vCard21 );
		
		} // Ctor


		#endregion // CTOR


		#region Slot Operation
		/// <summary>
		/// Compares the present state of the PhoneBook with its previous state (represented by the <paramref name="iAlea"/> version)
		/// and returns the lists of inserted/updated and removed contacts entries between these two states. If the member HasAleaSupport is <b>false</b>, then this operation should 
		/// not be called. 
		/// </summary>
		/// <see cref="HasAleaSupport"/>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="iAlea">The Alea object containing the reference indications of the PhoneBook present state. Can't be null.</param>
		/// <param name="oUpdated">On output, the list of entries updated.</param>
		/// <param name="oRemoved">On output, the list of entries removed.</param>
		/// <param name="oTotalCount">On output, the number of total entries in the phonebook, or -1 if the phonebook is empty.
		/// </param>
		/// <returns>
		/// <b>true</b> if the operation succeed, <b>false</b> otherwise.
		/// </returns>
		public override bool SyncCards(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
		{
			// Both output lists are cleared first, so on every return path they hold only this
			// call's results.
			oUpdated.Clear();
			oRemoved.Clear();
		
			// An empty cache means there is no earlier state to compare with, so the call reports
			// -1 and false without reloading the store.
			if ( contacts.Count == 0 )
			{
				oTotalCount = -1;
				return ( false );
			}

			// The cached keys are copied before Load replaces the cache; afterwards they are the
			// only record of the previous state.
			string[] lastContacts = new string[contacts.Keys.Count];
			contacts.Keys.CopyTo(lastContacts,0);
			List<string>	cacheUIDs = new List<string>(lastContacts);
			
			contacts.Load();
			// The total counts the freshly loaded entries, so it is the phonebook's current size.
			oTotalCount = contacts.Count;
			
			// Every loaded key goes to oUpdated whether it is new or already cached. Each key
			// matched here is taken off the cached list, so whatever is left on it is gone from
			// the store.
			foreach ( string key in contacts.Keys )
			{
				if ( !cacheUIDs.Contains(key) )
				{
					oUpdated.Add(key);
				}
				else
				{
					oUpdated.Add(key);
				}
				cacheUIDs.Remove(key);
			}
		
			// Keys still on the list were cached but did not come back from the reload, so they
			// are reported as removed.
			foreach ( string key in cacheUIDs )
			{
				oRemoved.Add(key);
			}
		
			return true;

		}


		/// <summary>
		/// This operation allow the user to retrieve the list of all contact entries identifiers.
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="oIds">On output, the list of all the entries Id of the phonebook.
		/// </param>
		public override void ListCardIds(Channel iChannel, ArrayList oIds)
		{
			// The store is reloaded before the ids are listed, so the list reflects the device
			// rather than an earlier cache.
			contacts.Load();

			oIds.Clear();
			oIds.AddRange(contacts.Keys);
		}


		/// <summary>
		/// This operation allow the user to retrieve an entry (identified by the <paramref name="iId"/> member).
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="iId">The identifier of the entry to read.</param>
		/// <returns>
		/// The <see cref="VCard" /> representing the query entry.
		/// </returns>
		public override VCard ReadCardCore(Channel iChannel, string iId)
		{
			// Only the cached contacts are read. An id that is not cached logs a warning and
			// returns null instead of throwing.
			if( contacts.ContainsKey(iId) )
			{
				return contacts[iId];
			}

			Log.LogWarning("Try to read the contact '"+iId+"' but it not exists !");

			return null;
		}


		/// <summary>
		/// This operation allow the user to erase an entry (identified by the <paramref name="iId"/> member).
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="iId">The identifier of the entry to erase.</param>
		public override void DeleteCard(Channel iChannel, string iId)
		{
			if( contacts.ContainsKey(iId) )
			{
				// int.Parse throws on a cached key that is not a decimal number.
				int record = int.Parse(iId);
				bool result;

				// Bit 0x01000000 picks the call. When it is clear, DeleteContact is used and the
				// message says "Sim"; when it is set, RemoveContact is used and the message says
				// "Me". For example, 0x01000005 takes the Me path.
				bool SIM = ( (record & 0x01000000)!=0x01000000 );
				if( SIM )
				{
					result = DeviceSession.DeleteContact(record);
				}
				else
				{
					result = DeviceSession.RemoveContact(record);
				}

				if( result )
				{
					// The cache entry is dropped only after the device reports success, so a
					// failed delete leaves the cache unchanged and throws.
					contacts.Remove(iId);
				}
				else
				{
					throw new ContactException(string.Format("Unable to delete the {0} contact with Id '0x{1:X4}'!",( SIM?"Sim":"Me" ),record) );
				}
			}
			else
			{
				Log.LogWarning("Try to remove the contact '"+iId+"' but it not exists !");
			}
		}


		/// <summary>
		/// This operation allow the user to write (add a new, or update an existing entry) in the PhoneBook.
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="iCard">The contact entry to write in the phonebook.</param>
		/// <param name="iId">The identifier of the entry to write, or <b>null</b>
		/// if we want to add a new entry.
		/// </param>
		/// <returns>
		/// The identifier of the entry that was added, updated.
		/// </returns>
		public override string WriteCardCore(Channel iChannel, VCard iCard, string iId)
		{
			bool result;
			// For writes, the storage kind comes from the store's Source rather than from any id
			// bit.
			bool SIM = contacts.Source == ContactStore.ContactStorage.Sim;
			DeviceCard lgCard = new DeviceCard(iCard);
			// A null id means a new entry. The device assigns the record id, and that id becomes
			// the cache key and the return value.
			if( iId == null ) // New entry
			{
				App.Core.ItemProvider.RawContact	sml_card;
				lgCard.ToRawContact(out sml_card);

				int recordID;
				if( SIM )
				{
					result = DeviceSession.AddContact(sml_card,out recordID);
				}
				else
				{
					result = DeviceSession.CreateContact(sml_card,out recordID);
				}

				if( result )
				{
					// recordID is stored as a decimal string, which matches the int.Parse and
					// TryParse in the delete and update paths.
					contacts.Add(recordID.ToString(),lgCard);
				}
				else
				{
					throw new ContactException(string.Format("Unable to add the {0} contact with Id '0x{1:X4}'!",( SIM?"Sim":"Me" ),recordID) );
				}
			
				return recordID.ToString();
			}
			else if( contacts.ContainsKey(iId) )
			{
				int record;
				// An id that is cached but is not a number throws, and the id text appears in the
				// message.
				if( int.TryParse(iId,out record) )
				{
					App.Core.ItemProvider.RawContact	sml_card;
					lgCard.ToRawContact(out sml_card);

					if( SIM )
					{
						result = DeviceSession.UpdateContact(sml_card,record);
					}
					else
					{
						result = DeviceSession.ModifyContact(sml_card,record);
					}

					if( result )
					{
						// The cache is replaced only after the device accepts the update.
						contacts[iId] = lgCard;
					}
					else
					{
						throw new ContactException(string.Format("Unable to update the {0} contact with Id '0x{1:X4}'!",( SIM?"Sim":"Me" ),record) );
					}
				}
				else
				{
					throw new ContactException(string.Format("Unable to update the {0} contact with Id '{1}'!",( SIM?"Sim":"Me" ),iId) );
				}
			
				return iId;
			}

			// A non-null id that is not cached logs a warning and returns null, and nothing is
			// written.
			Log.LogWarning("Try to write the contact '"+iId+"' but it not exists !");

			return null;
		}


		/// <summary>
		/// This operation allow the user to manage multiple (write or erase) operations in the PhoneBook. It should be the preferred method.
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		/// <param name="iOperations">The operation list representing the multiple entries operations (write or erase entries). Can't be null.</param>
		/// <param name="iProgress">The provided progress handler to send progress events defined on the API. Can't be null.</param>
		public override void ApplyOperations(Channel iChannel, IContact[] iOperations, OperationProgressHandler iProgress )
		{
			base.ApplyOperations(iChannel, iOperations, iProgress);
			return;
		}


		#endregion // SlotOperation

		#region Session Management
		public override void ResetStore(Channel iChannel)
		{
			base.ResetStore(iChannel);
		}


		/// <summary>
		/// Called just before the disconnection from a device. All pending operations on the device should be cancelled at this time (according to the Protocol specification
		/// of the device).
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		public override void Flush(Channel iChannel)
		{
			try
			{
				// If starting the session throws, EndSession(true) is called before rethrowing.
				// "throw ex" resets the stack trace to this method.
				DeviceSession.StartSession(iChannel as ConnectionHandle);
			}
			catch ( Exception ex )
			{
				DeviceSession.EndSession(true);
				throw ex;
			}
		}


		/// <summary>
		/// Called after the disconnection from a device to terminate the session on the device.
		/// </summary>
		/// <param name="iChannel">The communication channel.</param>
		public override void Open(Channel iChannel)
		{
			try
			{
				//************************************************************
				//*** SML-driver terminate ***
				//************************************************************
				DeviceSession.EndSession(false);
			}
			catch
			{
				// If the normal EndSession(false) throws, EndSession(true) is called and the
				// exception is swallowed, so Open never throws from here.
				DeviceSession.EndSession(true);
			}
			finally
			{
				// Joining the current thread with a timeout blocks for the full 1968 ms, because a
				// thread cannot end while it waits on itself. This pause runs on every path.
				System.Threading.Thread.CurrentThread.Join( 1968 );
			}
		}


		/// <summary>
		/// The maximum number of entries the phonebook can hold.
		/// </summary>
		public override int MaxSlots
		{
			get
			{
				// The capacity comes from the contact store, so the store must be assigned, as
				// Initialize does, before this is read.
				return contacts.Caps_EntriesCapacity;
			}
		}


		/// <summary>
		/// This operation is normally the first operation made by the client to ask support for iAlea operation. If the support is not there, the other iAlea
		/// operations may not be called. Some PhoneBooks do not support iAlea operations directly because of the cost of developing such 
		/// a feature, so this member is to be called prior to any iAlea operation.
		/// </summary>
		public override bool HasAleaSupport
		{
			get
			{
				// This always returns true, so callers always take the SyncCards path.
				return true;
			}
		}
		#endregion

		public override string GetFingerprint(Channel iChannel)
		{
			return "INTEGRITY is implemented at contact level.";
		}
		#region internal

		public override ContactCapabilities Caps
		{
			get
			{
				return capabilities;
			}
		}

		/// <summary>
		/// Contacts encoding parameters.
		/// </summary>
		public override EncoderSettings EncoderParams
		{
			get
			{
				return encoderParams;
			}
		}

		#endregion // internal
	} // class VCardDriverBase
} // namespace App.Device
