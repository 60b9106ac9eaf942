namespace DORRITIX.Software.SystemTools.Reflection
{
    /// <summary>
    /// Base namespace for the MethodReflection library.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
