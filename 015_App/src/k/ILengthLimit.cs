namespace k
{
    /// <summary>
    /// The limits of a contact store as the contact editor asks them (Capabilities).
    /// </summary>
    public interface ILengthLimit
    {
        /// <summary>
        /// True when the store keeps a picture with its contacts.
        /// </summary>
        bool IsPictureSupported();
    }
}
