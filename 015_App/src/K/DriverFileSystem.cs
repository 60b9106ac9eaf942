namespace K
{
    /// <summary>
    /// The file tree of a phone read through its driver: Connections.PhoneFileSystem under the
    /// name the phone uses.
    /// </summary>
    public class DriverFileSystem : Connections.PhoneFileSystem
    {
        public DriverFileSystem(App.CallLists.PhoneBase iPhone)
            : base(iPhone)
        {
        }
    }
}
