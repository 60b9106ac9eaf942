namespace Quasato.Connection
{
    /// <summary>
    /// Enumeration to specify how the encryption will be processed on the authentication.
    /// </summary>
    public enum EncryptionTypes
    {
        /// <summary>
        /// No encryption is applied.
        /// </summary>
        None = 0,

        /// <summary>
        /// The password will be encrypted and required the equipment used to encryption.
        /// </summary>
        Require = 1,

        /// <summary>
        /// The password will be encrypted and required the most secure method of encryption.
        /// </summary>
        RequireMax = 2,

        /// <summary>
        /// The password will be not encrypted, but can be encrypted if the equipment supported.
        /// </summary>
        Optional = 3
    }
}
