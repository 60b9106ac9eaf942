/*
 * Holds MMS PDU byte codes as nested enums: message types, header field identifiers, and the
 * values of message class, priority, response status and report status. Each value enum starts its
 * codes at 0x80 and keeps Unknown at 0, which is what an uninitialised field of these types holds.
 */
namespace App.Storage
{
#region Enumerators

	public class MmsConstants
	{
		public enum MessageType
		{
			Unknown						= 0x00,
			m_send_req					= 0x80,
			m_send_conf					= 0x81,
			m_notification_ind			= 0x82,
			m_notifyresp_ind			= 0x83,
			m_retrieve_conf				= 0x84,
			m_acknowledge_ind			= 0x85,
			m_delivery_ind				= 0x86
		}
		/// <summary>
		/// Protected, so only MmsConstants and derived classes use it. Last repeats 0x21, the value
		/// of XMmsPreviouslySentDate, so it marks the top of the field range, and Enum.ToString may
		/// give either name for 0x21.
		/// </summary>
		protected enum HeaderField
		{
			Bcc                         = 0x01,
			Cc                          = 0x02,
			XMmsContentLocation         = 0x03,
			ContentType                 = 0x04,
			Date                        = 0x05,
			XMmsDeliveryReport          = 0x06,
			XMmsDeliveryTime            = 0x07,
			XMmsExpiry                  = 0x08,
			From                        = 0x09,
			XMmsMessageClass            = 0x0A,
			MessageID                   = 0x0B,
			XMmsMessageType             = 0x0C,
			XMmsMMSVersion              = 0x0D,
			XMmsMessageSize             = 0x0E,
			XMmsPriority                = 0x0F,
			XMmsReadReport              = 0x10,
			XMmsReportAllowed           = 0x11,
			XMmsResponseStatus          = 0x12,
			XMmsResponseText            = 0x13,
			XMmsSenderVisibility        = 0x14,
			XMmsStatus                  = 0x15,
			Subject                     = 0x16,
			To                          = 0x17,
			XMmsTransactionId           = 0x18,
			XMmsRetrieveStatus          = 0x19,
			XMmsRetrieveText            = 0x1A,
			XMmsReadStatus              = 0x1B,
			XMmsReplyCharging           = 0x1C,
			XMmsReplyChargingDeadline   = 0x1D,
			XMmsReplyChargingID         = 0x1E,
			XMmsReplyChargingSize       = 0x1F,
			XMmsPreviouslySentBy        = 0x20,
			XMmsPreviouslySentDate      = 0x21,
			Last						= 0x21
		}
		public enum MessageClass
		{
			Unknown				= 0x00,
			Personal			= 0x80,
			Advertisement		= 0x81,
			Informational		= 0x82,
			Auto				= 0x83
		}
		public enum MessagePriority
		{
			Unknown				= 0x00,
			Low					= 0x80,
			Normal				= 0x81,
			High				= 0x82
		}
		/// <summary>
		/// Ok is 0x80 and every listed error lies from 0x81 to 0x88, so any listed status above Ok
		/// is an error.
		/// </summary>
		public enum ResponseStatus
		{
			Unknown													= 0x00,
			Ok														= 0x80,
			Error_unspecified										= 0x81,
			Error_service_denied									= 0x82,
			Error_message_format_corrupt							= 0x83,
			Error_sending_address_unresolved						= 0x84,
			Error_message_not_found									= 0x85,
			Error_network_problem									= 0x86,
			Error_content_not_accepted								= 0x87,
			Error_unsupported_message								= 0x88
		}
		public enum ReportStatus
		{
			Unknown				= 0x00,
			Expired				= 0x80,
			Retrieved			= 0x81,
			Rejected			= 0x82,
			Deferred			= 0x83,
			Unrecognised		= 0x84
		}
	}
#endregion
}
