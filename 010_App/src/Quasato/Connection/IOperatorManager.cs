namespace Quasato.Connection
{
    /// <summary>
    /// OperatorManager
    /// </summary>
    public interface IOperatorManager 
    {
        /// <summary>
        /// Gets the country list
        /// </summary>
        string[] GetCountryList
        {get;}
        
        /// <summary>
        /// Gets or sets the country network filter
        /// </summary>
        string CountryNetworkFilter
        {get;set;}
        
        /// <summary>
        /// Gets or sets the operator network filter
        /// </summary>
        string OperatorNetworkFilter
        {get;set;}

        /// <summary>
        /// Gets whether the operator is supported
        /// </summary>
        /// <param name="countryNetworkCode">Country network code</param>
        /// <param name="threeDigitsOperatorNetworkCode">Three digits operator network code</param>
        bool IsOperatorSupported(string countryNetworkCode, string threeDigitsOperatorNetworkCode);

        /// <summary>
        /// Clears the operator and country network filters
        /// </summary>
        void ResetFilters();

        /// <summary>
        /// Gets the connection profile from its connection index
        /// </summary>
        /// <param name="iFromIndex">Index</param>
        ConnectionProfile GetProfileByIndex(ConnectionProfileIdx iFromIndex);

        /// <summary>
        /// Gets the array of connection profiles index
        /// </summary>
        ConnectionProfileIdx[] GetProfileIndexes();

        /// <summary>
        /// Gets all the available operator profiles on the memory of this device.
        /// </summary>
        /// <returns>Array of operator profile list</returns>
        OperatorProfile[] GetOperatorProfiles();

        /// <summary>
        /// Gets the operator profile to the country code required
        /// </summary>
        /// <param name="iCountryCode">Country code</param>
        /// <returns> Array of operator profiles</returns>
        OperatorProfile[] GetOperatorsByCountry(string iCountryCode);

        /// <summary>
        /// Gets the connection profiles indexes from the country and operator codes
        /// </summary>
        /// <param name="iCountryCode">Country code</param>
        /// <param name="iOperatorCode">Operator code</param>
        ConnectionProfileIdx[] GetProfileIndexesByOperator(  string iCountryCode,
                                                                            string iOperatorCode);
    }
}
