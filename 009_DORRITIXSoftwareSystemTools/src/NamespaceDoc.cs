namespace DORRITIX.Software.SystemTools
{
	/// <summary>
	/// Base namespace for the extensions libraries.
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
