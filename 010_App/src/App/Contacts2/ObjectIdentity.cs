namespace App.Contacts2 {
    /// <summary>
    /// Provider information of the protected storage (PST_PROVIDERINFO): size, capabilities,
    /// provider id and a pointer to the provider's name.
    /// </summary>
    internal struct ObjectIdentity {

        private uint size;

        private uint capabilities;

        private global::System.Guid id;

        private global::System.IntPtr name;
    }
}
