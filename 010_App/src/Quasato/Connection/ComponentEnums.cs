namespace Quasato.Connection
{
    /// <summary>
    /// Enumeration of the different implementations supported by the Connection Manager component
    /// </summary>
    public enum ComponentEnums
    {
        /// <summary>
        /// Windows Remote Access Service (RAS) implementation
        /// </summary>
        WinRas,

        /// <summary>
        /// Telephony API implementation
        /// </summary>
        WinTapi,

        /// <summary>
        /// Wifi network adapter implementation
        /// </summary>
        Wifi,

        /// <summary>
        /// Unknown implementation
        /// </summary>
        Unknown
    }
}
