namespace Connections
{
	using System;

	using App.CallHistory;
	using App.Sims;
	using O;

	/// <summary>
	/// Wraps either a message or a delivery receipt; exactly one of Msg and MsgAck is set, and
	/// IsAck tells which.
	/// </summary>
	public class MessageEnvelope : IDeviceMessage
	{
		#region Constants
		
		private const string XMlKeyRecipients = "ToTxt";
		private const string XMlKeyMeId = "MeId";
		private const string XMlKeyAckRef = "AckRef";
		protected MessageContent message = null;
		protected AckMessage ackMessage = null;
		#endregion

		#region Constructors

		public MessageEnvelope()
		{
			message = new MessageContent();
		}

		internal MessageEnvelope(AckMessage iMsg)
		{
			ackMessage = iMsg;
		}

		internal MessageEnvelope(MessageContent iMsg)
		{
			message = iMsg;
			// Builds the semicolon-joined recipient text only when none was given, e.g. {"A","B"}
			// becomes "A;B".
			if (string.IsNullOrEmpty(RecipientsText) && message.Recipients != null && message.Recipients.Length > 0)
			{
				string Recipients = "";
				foreach (string sRecipient in message.Recipients)
				{
					Recipients += sRecipient + ";";
				}

				RecipientsText = Recipients.TrimEnd(';');
			}
		}
		#endregion

		#region Public properties
		public string RecipientsText
		{
			get;
			set;
		}

		public string AckRef
		{
			get;
			set;
		}

		public string MeId
		{
			get;
			set;
		}

		/// <summary>
		/// True only for the receipt constructor; the parameterless constructor creates an empty
		/// message instead.
		/// </summary>
		public bool IsAck
		{
			get { return ackMessage != null; }
		}

		public MessageContent Msg
		{
			get { return message; }
		}
	
		public AckMessage MsgAck
		{
			get { return ackMessage; }
		}
	
		#endregion
	}
}
