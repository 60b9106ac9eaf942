namespace App.Storage
{
	/// <summary>
	/// Settings of a dial-up (PPP) link to a phone.
	/// </summary>
	public class DialUpSettings
	{
		/// <summary>
		/// Authentication a data context accepts; the values add up, PAP 1 and CHAP 2.
		/// </summary>
		public enum PapChapMode
		{
			None = 0,
			Pap = 1,
			Chap = 2,
			PapOrChap = 3
		}
	}
}
