namespace App.Contacts.Simulator
{
	/// <summary>
	/// Observer of the bytes a serial port stream carries: it is told when the port opens and
	/// closes, and gets every block read and written.
	/// </summary>
	public interface IPlayer
	{
		void Connect(string iPortName, string iKey);

		void Record(byte[] iData, int iPos, int iLen);

		void Play(byte[] iData, int iPos, int iLen);

		void CompletePackage();
	}
}
