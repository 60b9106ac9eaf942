/*
 * Three IDeviceLocator strategies that each turn a device path into a numeric device identifier.
 * One hashes the path, one reads it from the path with a configured regex, and one asks a
 * QuasatoClientService. The regex and service strategies return 0 when they fail.
 */
using System;

using App.Configuration;
using App.Contacts.Phone;
using App.Contacts2;
using App.Core;

namespace App.Device
{
    internal class PathHashIdentifier : IDeviceLocator
    {
        public long LocateDevice(IConfigStore msSection, string strDevicePath)
        {
            // Ignores the configuration and returns the int string hash widened to long.
            return strDevicePath.GetHashCode();
        }
    }
}

namespace App.Contacts
{
    internal class RegexImeiExtractor : IDeviceLocator
    {
        protected const string	ExtractorKey	= "EXTRACTOR";
        protected const string	ImeiGroup		= "IMEI";
        protected const string	HexFlagKey		= "EXTRACTOR_USE_HEX"; 

        public long LocateDevice( IConfigStore msSection, string strDevicePath )
        {
            try
            {
                // Reads the pattern from the EXTRACTOR key, or an empty pattern if the key is
                // missing; the digits must come from a group named IMEI.
                System.Text.RegularExpressions.Regex regex = 
                    new System.Text.RegularExpressions.Regex(msSection.GetStringOrDefault(ExtractorKey, ""));
                System.Text.RegularExpressions.Match  match = regex.Match(strDevicePath);
                if(match.Success && match.Groups[ImeiGroup] != null)
                {
                    if(msSection.GetBoolOrDefault(HexFlagKey, false))
                    {
                        // With EXTRACTOR_USE_HEX true, the text "1A" parses to 26; otherwise "1A"
                        // fails to parse and the method returns 0.
                        return long.Parse(match.Groups[ImeiGroup].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
                    }
                    else
                        return long.Parse(match.Groups[ImeiGroup].Value);
                }
            }
            catch{}
            // A bad pattern, no match, an empty group or an overflowing number all end here as 0.
            return 0;
        }
    }
}

namespace App.Modem
{
    internal class QuasatoImeiExtractor : IDeviceLocator
    {
        public long LocateDevice(IConfigStore msSection, string strDevicePath)
        {
            try
            {
                QuasatoClientService csSCPService = new QuasatoClientService(strDevicePath);

                return csSCPService.QueryDeviceIdentifier();
            }
            catch(Exception ex)
            {
                // Failures are logged only as warnings, and the caller receives 0.
                Log.LogWarning("Unable to retrieve IMEI using QuasatoSCP service {0}", new object[]{ex.Message}); 
            }

            return 0;
        }
    }
}
