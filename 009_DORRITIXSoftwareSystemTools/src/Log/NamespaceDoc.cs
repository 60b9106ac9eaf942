namespace DORRITIX.Software.SystemTools.Log
{
	/// <summary>
	/// The namespace for the Logging Component.
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
