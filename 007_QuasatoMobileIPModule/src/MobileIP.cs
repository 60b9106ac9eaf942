namespace Quasato.MobileIPModule
{
    /// <summary>
    /// This enumeration in used when the component is disabled
    /// or when the connexion is not made yet (registration)
    /// </summary>
    public enum MobileIpStatus
    {
        /// <summary>
        /// ByPassed means the component is disabled; NotRegistered and Registered track
        /// registration while active.
        /// </summary>
        ByPassed,
        NotRegistered, 
        Registered
    }

    /// <summary>
    /// The knowkn algorithm claimed in rfc3220 to be mandatory
    /// </summary>
    public enum MobileIpAuthAlg
    {
        /// <summary>
        /// HmacMd5 is the default that SecurityAssociation assigns.
        /// </summary>
        HmacMd5,
        Hmac,
        Chap
    }

    /// <summary>
    /// Replay protections alorithm
    /// </summary>
    public enum MobileIpReplayProtection
    {
        /// <summary>
        /// None is the default in SecurityAssociation, so no replay protection is applied until one
        /// is chosen.
        /// </summary>
        None,
        Nonce,
        Timestamp
    }
}
