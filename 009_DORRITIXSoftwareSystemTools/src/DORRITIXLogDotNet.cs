namespace DORRITIXLogDotNet
{
	/// <summary>
	/// The namespace that the DORRITIXLog client names (see 014's RemoveDuplicatesForm.cs).
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
