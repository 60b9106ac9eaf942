/*
 * Describes one network operator: country and operator codes, a display name and a homepage URL.
 * Instances come either from one line of the operator index, parsed by the string constructor, or
 * from an XML file through LoadFromFile. SaveToFile writes the same XML shape, which the
 * XmlElement attributes define.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using App.SyncAt;
using CellBroadcast;


namespace Quasato.Connection
{
	/// <summary>
	/// Load / Save / Represent request of additional data.
	/// </summary>
	[Serializable(), XmlRoot("operator-profile")]
	public class OperatorProfile
	{
        #region ATTRIBUTE
        private string name;
        private string countryNetworkCode;
        private string operatorNetworkCode;
        private string homepageUrl;
        #endregion

        internal static string ProfileSuffix = "osc";

        #region PROPERTIES
        /// <summary>
        /// The XmlElement names are what appears in saved files. Renaming one means existing files
        /// no longer fill that property.
        /// </summary>
        [XmlElement("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlElement("country-network-code")]
        public string CountryNetworkCode
        {
            get { return countryNetworkCode; }
            set { countryNetworkCode = value; }
        }

        [XmlElement("operator-network-code")]
        public string OperatorNetworkCode
        {
            get { return operatorNetworkCode; }
            set { operatorNetworkCode = value; }
        }

        [XmlElement("homepage-url")]
        public string HomepageUrl
        {
            get { return homepageUrl; }
            set { homepageUrl = value; }
        }
        #endregion

        /// <summary>
        /// XmlSerializer needs this constructor: it creates the object this way and then sets the
        /// properties.
        /// </summary>
        public OperatorProfile()
        {
        }

        public OperatorProfile(string iProfileString)
        {
            // Two line layouts are accepted. With a tab, the text before it is the network code:
            // its first three characters are the country code and the rest is the operator code,
            // so "26201\tNetA" gives "262", "01" and "NetA". Without a tab the layout is fixed:
            // characters 0-2 are the country, 3-4 the operator, 5 is skipped and the name starts
            // at 6, so "26201 NetA" gives the same values. Shorter lines throw
            // ArgumentOutOfRangeException.
            int tabIndex = iProfileString.IndexOf('\t');
            if (tabIndex >= 0)
            {
                string networkCode = iProfileString.Substring(0, tabIndex);
                this.countryNetworkCode = networkCode.Substring(0, 3);
                this.operatorNetworkCode = networkCode.Substring(3);
                this.name = iProfileString.Substring(tabIndex + 1);
            }
            else
            {
                this.countryNetworkCode = iProfileString.Substring(0, 3);
                this.operatorNetworkCode = iProfileString.Substring(3, 2);
                this.name = iProfileString.Substring(6);
            }

            // A second tab splits the name from the homepage URL, and everything after it, further
            // tabs included, goes to HomepageUrl. Without that tab HomepageUrl is set to empty, so
            // it is never null after this constructor.
            int urlIndex = this.name.IndexOf('\t');
            if (urlIndex >= 0)
            {
                this.homepageUrl = this.name.Substring(urlIndex + 1);
                this.name = this.name.Substring(0, urlIndex);
                return;
            }
            this.homepageUrl = "";
        }

        #region SERIALIZE

        public void SaveToFile(string profileFile)
        {
            // Writes the XML straight to the file, replacing any content it had.
            System.IO.TextWriter writeFile = new StreamWriter(profileFile);
            XmlSerializer x = new XmlSerializer(typeof(OperatorProfile));
            x.Serialize(writeFile, this);
            writeFile.Close();
            writeFile.Dispose();
        }

        public static OperatorProfile LoadFromFile(string profileFile)
        {
            OperatorProfile io = null;
            // A missing file returns null without logging. That is the same result as the failures
            // caught below, so callers cannot tell the cases apart.
            if (File.Exists(profileFile) == false)
            {
                return null;
            }
            XmlSerializer x = new XmlSerializer(typeof(OperatorProfile));
            FileStream readFile = null;
            XmlReader r = null;
            try
            {
                readFile = new FileStream(profileFile, FileMode.Open, FileAccess.Read);
                EncodedStream i = new EncodedStream(readFile);
                XmlTextReader textReader = new XmlTextReader(i);
                // With XmlResolver set to null, the reader does not resolve external DTDs or
                // entities that the file references.
                textReader.XmlResolver = null;
                r = textReader;
                // XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
                // which is caught below.
                io = (OperatorProfile)x.Deserialize(r);
            }
            catch (LoadFailureException g)
            {
                // Each listed failure is logged at Debug level only when ConnectionManager.Logger
                // is set, and then null is returned. Other exception types propagate to the
                // caller.
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (DirectoryNotFoundException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (WebException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (System.InvalidOperationException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (UriFormatException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (IOException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            catch (OutOfMemoryException g)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("LoadProfile: " + g.Message);
                }
                return null;
            }
            finally
            {
                // Runs on every path, including the returns inside the catch blocks, so the reader
                // and the file stream are always released.
                if (r != null)
                {
                    r.Close();
                    r = null;
                }
                if (readFile != null)
                {
                    readFile.Dispose();
                    readFile = null;
                }
            }
            return io;
        }
        #endregion
    }
}
