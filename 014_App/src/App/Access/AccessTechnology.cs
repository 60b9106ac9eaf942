namespace App.Access
{
	/// <summary>
	/// Radio access technology of an operator in the +COPS list ("AcT"): the value the phone
	/// reports and takes when the operator is selected by hand.
	/// </summary>
	public enum AccessTechnology
	{
		UNKNOWN = -1,
		GSM = 0,
		GSM_COMPACT = 1,
		UMTS = 2
	}
}
