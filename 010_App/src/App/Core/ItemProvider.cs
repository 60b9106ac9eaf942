namespace App.Core
{
	/// <summary>
	/// Has no members.
	/// </summary>
	public class ItemProvider
	{
		public ItemProvider()
		{}
	}
}
