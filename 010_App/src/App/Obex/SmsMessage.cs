/*
 * Holds one SMS message as plain settable fields: sender, reference, value code, receive and
 * acknowledgement times, the message body and its PDU list. Only the PDU list does more than store
 * and return a value.
 */
using System;
using System.Collections;
using App.Contacts;
using SmartConnect;

namespace App.Obex
{
	public class SmsMessage
	{
		protected string SenderName;
		protected int RefId;
		protected int ValueCode;
		protected DateTime AckTime;
		protected DateTime RecvTime;
		protected ISmsMessage Body;
		protected ArrayList PduList = new ArrayList();

		public SmsMessage()
		{
			// Sender starts as an empty string rather than null.
			SenderName = "";
		}

		public string Sender
		{
			get{ return SenderName; }
			set{ SenderName = value; }
		}	

		public int Ref
		{
			get { return RefId; }
			set { RefId = value; }
		}	 

		public int Value
		{
			get { return ValueCode; }
			set { ValueCode = value; }
		}

		public DateTime RecvDate
		{
			get { return this.RecvTime; }
			set { this.RecvTime = value; }
		}

		public DateTime AckDate
		{
			get { return AckTime; }
			set { AckTime = value; }
		}

		public ISmsMessage Texto
		{
			get { return Body; }
			set	{ Body = value; }
		}

		/// <summary>
		/// The getter builds a new ISmsPdu array on each call, and the setter replaces the whole
		/// list instead of appending to it.
		/// </summary>
		public ISmsPdu[] Pdus
		{
			get
			{
				return (ISmsPdu[]) PduList.ToArray(typeof(ISmsPdu));
			}

			set
			{
				PduList.Clear();

				PduList.AddRange(value);
			}
		}
	}
}
