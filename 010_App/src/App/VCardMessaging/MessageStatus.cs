namespace App.VCardMessaging
{
	/// <summary>
	/// State of a message the handheld is sending, as its status function returns it.
	/// </summary>
	internal enum MessageStatus : byte
	{
		MSG_STATUS_OK = 0,
		MSG_STATUS_NOK_TRYING = 1,
		MSG_STATUS_UNKNOWN = 2
	}
}
