/*
 * Defines the SMS service contract: readiness per channel, message creation with or without a
 * validity period, storing and reading, SIM and phone memories, and per-encoding length limits.
 */
using System.Collections;

using App.Contacts;
using App.Contacts2;
using App.Modem;


namespace Devices
{
	public interface ISmsService
	{
		bool IsReady( Channel iChannel );

		ISmsMessage CreateMessage( string iRecipient, int iClass, string iText, bool iReqStatusRep );

		ISmsMessage CreateMessageWithPeriod(string iRecipient, int iClass, int iPeriod, string SmsC, string iText, bool iReqStatusRep);

		int StoreSms( Channel iChannel, ISmsMessage iTexto );

		/// <summary>
		/// Unlike SmsApiBase.ReadMessages, this read gives no message count back.
		/// </summary>
		ICollection ReadSmsList( Channel iChannel, string memory, int index, bool ignoreTZ );

		MessageMemory SimMemory
		{
			get;
		}

		MessageMemory PhoneMemory
		{
			get;
		}


		App.Contacts.Sim.IMessageStore StorageApi
		{
			get;
		}

		int MaxGsmChars
		{
			get;
		}

		int MaxUnicodeChars
		{
			get;
		}
	}
}
