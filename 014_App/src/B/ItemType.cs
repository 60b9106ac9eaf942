namespace B
{
	/// <summary>
	/// The kind of data a SmartSync item synchronizes. Undefined names no kind (a PIM source row of
	/// the location list, shown under its own name).
	/// </summary>
	public enum ItemType
	{
		Undefined = 0,
		Contact = 1,
		Event = 2,
		Task = 3
	}

	/// <summary>
	/// How a SmartSync item reconciles the computer and the phone. The values are those the user
	/// preferences store (SmartSyncContactMethod...; 4, merging, by default).
	/// </summary>
	public enum SyncMethod
	{
		ReplaceOnDevice = 1,
		ReplaceOnComputer = 2,
		ShareData = 4
	}
}
