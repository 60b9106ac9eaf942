using System.Collections.Generic;
using App.Configuration;
using App.Phonebook;

namespace App.SyncAt
{
    /// <summary>
    /// Base for application connectors; the parameter methods are empty defaults, and settings
    /// holds the key-value filters.
    /// </summary>
    class ProviderBase
    {
        protected Dictionary<string, string> settings;
        protected string applicationName;
        protected string descriptionText;
        /// <summary>
        /// String.GetHashCode is not stable across runtimes or processes, so this value must not be
        /// stored or compared outside the current process.
        /// </summary>
        protected int applicationHash;

        /// <summary>
        /// A null application name throws here, at the GetHashCode call.
        /// </summary>
        public ProviderBase(string strApplication)
        {
            applicationName = strApplication;
            descriptionText = "";
            settings = new Dictionary<string, string>();
            applicationHash = applicationName.GetHashCode();
        }

        public ProviderBase(string strApplication, string strDescription)
        {
            applicationName = strApplication;
            descriptionText = strDescription;
            settings = new Dictionary<string, string>();
            applicationHash = applicationName.GetHashCode();
        }

        /// <summary>
        /// Get the application this connector is for
        /// </summary>
        /// <returns>The application's name</returns>
        public string Application
        {
            get
            {
                return applicationName;
            }
        }

        /// <summary>
        /// Get the description for this connector
        /// </summary>
        /// <returns>The description</returns>
        public string Description
        {
            get
            {
                return descriptionText;
            }
        }

        public virtual List<INameProvider> GetParameters()
        {
            // Returns null, not an empty list, so callers must check for null; LoadParameters
            // returns an empty list instead.
            return null;
        }

        public virtual void AddParameter(INameProvider parameters)
        {
        }
        
        public virtual void Execute(BlockFile bf, List<INameProvider> lstParameters)
        {
        }

        public virtual List<INameProvider> LoadParameters(BlockFile bf)
        {
            return new List<INameProvider>();
        }

        public virtual void RemoveParameter(INameProvider parameter)
        {
        }

        /// <summary>
        /// Replaces the list of filters
        /// </summary>
        /// <param name="filters">The filters to use</param>
        public void SetFilters(Dictionary<string, string> filters)
        {
            // The dictionary is kept by reference, so later changes through these methods are seen
            // by the caller's dictionary too.
            settings = filters;
        }

        /// <summary>
        /// Add a filter to the list of filters
        /// </summary>
        /// <param name="strKey">Name of the attribute to apply the filter to</param>
        /// <param name="strValue">Value to filter by</param>
        public void AddFilter(string strKey, string strValue)
        {
            // Dictionary.Add throws when the key already exists, so a duplicate filter name throws
            // rather than replacing the old value.
            settings.Add(strKey, strValue);
        }

        /// <summary>
        /// Removes a filter from the list of filters
        /// </summary>
        /// <param name="strKey">Filter to remove</param>
        public void RemoveFilter(string strKey)
        {
            settings.Remove(strKey);
        }

        /// <summary>
        /// Clears all filters
        /// </summary>
        public void ClearFilters()
        {
            settings.Clear();
        }
    }
}
