/*
 * Keeps the operator list and the provided-profile index in memory and answers lookups on them.
 * The constructor reads both index files once, one entry per line, and then clears the filters;
 * every later query works on these in-memory lists. CountryNetworkFilter and OperatorNetworkFilter
 * are shared state that GetOperatorProfiles and GetProfileIndexes read, so set them before calling
 * those methods. GetOperatorsByCountry and GetProfileIndexesByOperator take their codes as
 * arguments and ignore the filters. Full profiles are read from disk only when GetProfileByIndex
 * first asks for them.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using App.SyncAt;

namespace Quasato.Connection
{
    public class OperatorManager : IOperatorManager
    {
        //dateibasierte OperatorenProvider Datenhaltung
        private System.Collections.ArrayList operatorProvidedProfiles = new ArrayList();
        /// <summary>
        /// Holds ConnectionProfileIdx entries read from psc.idx. The list above holds
        /// OperatorProfile entries read from operators.idx.
        /// </summary>
        private System.Collections.ArrayList indexProvidedProfiles = new ArrayList();
        private string operatorsPath;
        private string providedProfilesPath;

        /// <summary>
        /// Returns the distinct country codes taken from the profile index entries, not from the
        /// operator list. The dictionary serves only as a set that drops duplicates.
        /// </summary>
        public string[] GetCountryList
        {
            get
            {
                Dictionary<string, object> countryCodes = new Dictionary<string, object>();
                foreach (ConnectionProfileIdx indexProvidedProfile in this.indexProvidedProfiles)
                {
                    if (!countryCodes.ContainsKey(indexProvidedProfile.CountryNetworkCode))
                    {
                        countryCodes.Add(indexProvidedProfile.CountryNetworkCode, null);
                    }
                }
                List<string> list = new List<string>();
                list.AddRange(countryCodes.Keys);
                return list.ToArray();
            }
        }

        /// <summary>
        /// An empty string means no filter; ResetFilters restores these values.
        /// </summary>
        private string countryNetworkCode = "";
        private string operatorNetworkCode = "";

        public OperatorManager(string operatorsPath, string profilesPath)
        {
            this.operatorsPath = operatorsPath;
            this.providedProfilesPath = profilesPath;

            this.LoadIndexes(operatorsPath, profilesPath);
            this.ResetFilters();
        }

        public string CountryNetworkFilter
        {
            get
            {
                return countryNetworkCode;
            }
            set
            {
                countryNetworkCode = value;
            }
        }

        public string OperatorNetworkFilter
        {
            get
            {
                return operatorNetworkCode;
            }
            set
            {
                operatorNetworkCode = value;
            }
        }

        #region IOperatorManager Members

        public void ResetFilters()
        {
            this.OperatorNetworkFilter = "";
            this.CountryNetworkFilter = "";
        }

        /// <summary>
        /// Tests whether the given country and operator codes are in the operator profiles.
        /// </summary>
        /// <param name="countryNetworkCode"></param>
        /// <param name="threeDigitsOperatorNetworkCode"></param>
        /// <returns></returns>
        public bool IsOperatorSupported(string countryNetworkCode, string threeDigitsOperatorNetworkCode)
        {
            //an ISO Country Code is only valid if the Operator Code is 3 digits.
            if (threeDigitsOperatorNetworkCode.Length < 3) return false;

            // Codes match case-insensitively, and only operator entries whose own code has exactly
            // three characters can match. Example: ("262", "010") is supported only if some entry
            // has country "262" and operator "010", while ("262", "01") is already rejected by the
            // length check.
            foreach (OperatorProfile operatorProvidedProfile in this.operatorProvidedProfiles)
            {
                if (String.Compare(countryNetworkCode, operatorProvidedProfile.CountryNetworkCode, true) == 0
                    && operatorProvidedProfile.OperatorNetworkCode.Length == 3
                    && String.Compare(threeDigitsOperatorNetworkCode, operatorProvidedProfile.OperatorNetworkCode, true) == 0
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public ConnectionProfile GetProfileByIndex(ConnectionProfileIdx iFromIndex)
        {
            // The loaded profile is cached on the index entry itself, so later calls for the same
            // entry return that object without reading the file again. The file is FileName plus
            // the profile extension under the provided-profiles path.
            if (iFromIndex.Profile == null)
            {
                iFromIndex.Profile = ConnectionProfile.LoadFromFile(Path.Combine(this.providedProfilesPath, iFromIndex.FileName + "." + ConnectionProfile.ProfileExtension));
            }

            return iFromIndex.Profile;
        }

        public ConnectionProfileIdx[] GetProfileIndexes()
        {
            // The filters first narrow the operator list, and each remaining operator then selects
            // index entries.
            OperatorProfile[] operators = this.GetOperatorProfiles();
            ArrayList choiceProfiles = new ArrayList();

            foreach (OperatorProfile choicedProfile in operators)
            {
                foreach (ConnectionProfileIdx indexProvidedProfile in this.indexProvidedProfiles)
                {
                    // With an empty country filter the country check is skipped. The operator
                    // check below is skipped only when both filters are empty. With both filters
                    // empty, every index entry is added once per listed operator.
                    if (choicedProfile.CountryNetworkCode.CompareTo(indexProvidedProfile.CountryNetworkCode) == 0
                        || this.CountryNetworkFilter.Length == 0)
                    {
                        // Example: with country filter "262" and no operator filter, each operator
                        // in 262 picks the entries whose country is 262 and whose operator code
                        // equals its own. With only an operator filter such as "01", the country
                        // check is skipped and entries match on operator code alone, from any
                        // country. Such an entry is then added once for each matching operator.
                        if (choicedProfile.OperatorNetworkCode.CompareTo(indexProvidedProfile.OperatorNetworkCode) == 0
                            || (this.OperatorNetworkFilter.Length == 0 && this.CountryNetworkFilter.Length == 0))
                        {
                            choiceProfiles.Add(indexProvidedProfile);
                        }
                    }
                }
            }

            ConnectionProfileIdx[] retValues = new ConnectionProfileIdx[choiceProfiles.Count];
            choiceProfiles.CopyTo(retValues);
            return retValues;
        }

        public OperatorProfile[] GetOperatorProfiles()
        {
            ArrayList opProfiles = new ArrayList();
            foreach (OperatorProfile operatorProvidedProfile in this.operatorProvidedProfiles)
            {
                // The filters compare with CompareTo, which is culture-sensitive and
                // case-sensitive, unlike the == used by GetOperatorsByCountry.
                if (this.OperatorNetworkFilter.Length == 0 || this.OperatorNetworkFilter.CompareTo(operatorProvidedProfile.OperatorNetworkCode) == 0)
                {
                    if (this.CountryNetworkFilter.Length == 0 || this.CountryNetworkFilter.CompareTo(operatorProvidedProfile.CountryNetworkCode) == 0)
                    {
                        opProfiles.Add(operatorProvidedProfile);
                    }
                }
            }

            OperatorProfile[] retValues = new OperatorProfile[opProfiles.Count];
            opProfiles.CopyTo(retValues);
            return retValues;
        }

        public OperatorProfile[] GetOperatorsByCountry(string iCountryCode)
        {
            List<OperatorProfile> operators = new List<OperatorProfile>();
            foreach (OperatorProfile operatorProvidedProfile in this.operatorProvidedProfiles)
            {
                // A null or empty country code returns every operator.
                if (string.IsNullOrEmpty(iCountryCode) || operatorProvidedProfile.CountryNetworkCode == iCountryCode)
                {
                    operators.Add(operatorProvidedProfile);
                }
            }
            return operators.ToArray();
        }

        public ConnectionProfileIdx[] GetProfileIndexesByOperator(string iCountryCode, string iOperatorCode)
        {
            List<ConnectionProfileIdx> indexes = new List<ConnectionProfileIdx>();
            foreach (ConnectionProfileIdx indexProvidedProfile in this.indexProvidedProfiles)
            {
                // Null or empty codes act as wildcards, so (null, null) returns all index entries.
                // Given codes must match exactly.
                if (string.IsNullOrEmpty(iCountryCode) || indexProvidedProfile.CountryNetworkCode == iCountryCode)
                {
                    if (string.IsNullOrEmpty(iOperatorCode) || indexProvidedProfile.OperatorNetworkCode == iOperatorCode)
                    {
                        indexes.Add(indexProvidedProfile);
                    }
                }
            }
            return indexes.ToArray();
        }

        protected internal void LoadIndexes(string operatorsPath, string profilesPath)
        {
            // Both lists are cleared before reading, so calling this again replaces the entries
            // rather than appending. If operators.idx cannot be opened, the exception propagates
            // after the operator list was cleared, and the index list keeps its previous entries.
            this.operatorProvidedProfiles.Clear();
            using (FileStream fileIn = new FileStream(Path.Combine(operatorsPath, "operators.idx"), FileMode.Open, FileAccess.Read))
            {
                // Each decoded line becomes one OperatorProfile through its parsing constructor. A
                // line that constructor cannot parse stops the load with an exception.
                StreamReader reader = new StreamReader(new EncodedStream(fileIn));
                string line = reader.ReadLine();
                    
                while (line != null)
                {
                    this.operatorProvidedProfiles.Add(new OperatorProfile(line));
                    line = reader.ReadLine();
                }
            }
            this.indexProvidedProfiles.Clear();
            using (FileStream fileIn = new FileStream(Path.Combine(profilesPath, "psc.idx"), FileMode.Open, FileAccess.Read))
            {
                StreamReader reader = new StreamReader(new EncodedStream(fileIn));
                string line = reader.ReadLine();

                while (line != null)
                {
                    // Each line of psc.idx becomes one ConnectionProfileIdx. This class uses only
                    // its codes, its FileName and its cached Profile.
                    this.indexProvidedProfiles.Add(new ConnectionProfileIdx(line));
                    line = reader.ReadLine();
                }
            }
        }

        #endregion
    }
}
