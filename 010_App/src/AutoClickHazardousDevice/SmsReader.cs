/*
 * Declares the SMS-side contracts: an API for connecting, sending PDUs and reading messages over a
 * channel, a flat SMS entry record, a generic security prompt delegate, a message memory interface
 * and a contact interface.
 */
using System;
using System.Collections;

using App.Contacts;
using App.Contacts2;
using App.Obex;
using App.Storage;
using App.SyncAt;

namespace AutoClickHazardousDevice
{
	public interface SmsApiBase
	{
		bool Connect(Channel iChannel);

		bool Disconnect(Channel iChannel);

		bool Initialize(Channel iChannel);

		int SendPdu(Channel iChannel, byte[] iPdu);

		bool ResetModem(Channel iChannel);

		bool SetTextMode(Channel iChannel, int mode, string mids, string dcss);

        /// <summary>
        /// msgCounter is an out value, so every implementation must assign it before returning,
        /// even when the collection is empty.
        /// </summary>
        System.Collections.ICollection ReadMessages(Channel iChannel,string memory, int index, bool ignoreTZ, out int msgCounter);

        System.Collections.ICollection ListMessages(Channel iChannel, string pdu, int index, bool ignoreTZ);

		bool SetSmsCenter(Channel iChannel, string newSMSC, string code);

		ISmsStorage SimMemory
		{
			get;
		}

		ISmsStorage PhoneMemory
		{
			get;
		}

		App.Phonebook.IMessageStore StorageApi
		{
			get;
		}

		string SMSCNumber
		{
			get;
		}

		bool HasHeaderSupport
		{
			get;
		}

		bool SupportSmsUnsollicitedEvent
		{
			get;
		}
	}

	/// <summary>
	/// The array fields hold references, so copying the struct shares the same arrays and a change
	/// through one copy shows in the other.
	/// </summary>
	public struct SmsEntry
	{
		public string Text;
		public string[] TextParts;
		public int[] TextOffsets;
		public string[] Labels;
		public int[] LabelOffsets;
		public uint[] LabelFlags;
		public string Address;
		public string Company;
		public string Department;
		public string Email;
		public string Url;
		public string Phone;
		public string Fax;
		public uint  Timestamp;
		public PictureKind Status;

		public string FirstName;
		public string LastName;
	}

	#region Events

	/// <summary>
	/// A multicast instance returns only the last handler's WlanProfile to the caller.
	/// </summary>
	[Serializable]
	public delegate WlanProfile SecurityPromptHandler<TEventArgs> (object sender, TEventArgs e);

	#endregion 
}

namespace App.Modem
{
	public interface MessageMemory
	{
		void SelectMemory(Channel iChannel);

		/// <summary>
		/// texto is passed by ref, so an implementation may replace the caller's message object
		/// rather than fill it in.
		/// </summary>
		void ReadMessage(Channel iChannel, bool ignoreTZ, ref ISmsMessage texto);

		void ReadAllMessages(Channel iChannel, bool ignoreTZ);

		void DeleteMessage(Channel iChannel, ISmsMessage iTexto);

        ISmsMessage SaveMessage(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus);

		ISmsMessage SaveMessageWithId(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus,  out int refId);

		ICollection Textos
		{ 
			get;
		}

		int MemoryUsed 
		{
			get;
		}

		int MemoryTotal 
		{
			get;
		}

		bool NeedToLoadMessage
		{
			get;
		}
	}
}

namespace Devices
{
	public interface IContact
	{
		string Id
		{
			get;
			set;
		}

		App.Configuration.VCard VCard
		{
			get;
		}

		/// <summary>
		/// Error is write-only; callers can set it but not read it back through this interface.
		/// </summary>
		System.Exception Error 
		{ 
			set; 
		}
	}
}
