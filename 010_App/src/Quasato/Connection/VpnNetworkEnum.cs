namespace Quasato.Connection
{
    /// <summary>
    /// VPN backbone network protocol.
    /// </summary>
    public enum VpnNetworkEnum {
        /// <summary>
        /// Auto selection of the VPN network protocol.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Microsoft's virtual private network protocol.
        /// </summary>
        PPTP = 1,
        /// <summary>
        /// Private key IP traffic encryption algoritm.
        /// </summary>
        L2TPIPsec = 2,
    }
}
