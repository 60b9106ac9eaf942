namespace B
{
	/// <summary>
	/// Settings of the contacts item: beside the common ones, the smart filter whose contacts alone
	/// go to the phone (empty: every contact).
	/// </summary>
	public class ContactSettings : SyncItemSettings
	{
		private string selectedFilterId = "";

		public ContactSettings()
			: base(ItemType.Contact)
		{
		}

		public string SelectedFilterId
		{
			get
			{
				return this.selectedFilterId;
			}
			set
			{
				this.selectedFilterId = value ?? "";
			}
		}
	}
}
