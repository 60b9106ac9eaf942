/*
 * Wraps one profile-index entry and reads its fields in either of two layouts: old fixed-width
 * text, or five semicolon-separated parts. BuildKey produces either layout from a profile and an
 * index. For example, country "123", operator "45", index 7 and a GSM profile named Home give
 * "123450071Home" or "123;45;007;1;Home". Both layouts yield FileName "12345007",
 * CountryNetworkCode "123", OperatorNetworkCode "45" and ConType Gsm.
 */
using System;


namespace Quasato.Connection
{
	public class ConnectionProfileIdx
	{	private string strIdx;
		private bool oldFormat = true;


		public ConnectionProfileIdx(string iIndexEntry)
		{
			strIdx = iIndexEntry;
			// An entry counts as new format when splitting on ';' yields five or more parts.
			// Old-format parsing relies on fixed widths of 3, 2, 3 and 1 characters before the
			// name.
			if (iIndexEntry.Split(';').Length>=5) oldFormat=false;
		}

		public ConnectionProfile Profile
		{	get { return m_profile; }
			set { m_profile = value; }
		}

		public string Name
		{	get 
			{	if (oldFormat) return strIdx.Substring(9);
				else return strIdx.Split(';')[4];
			}
		}

		public string FileName
		{	get 
			{	if (oldFormat) return strIdx.Substring(0,8);
				else { string[] parts = strIdx.Split(';');
						return parts[0] + parts[1] + parts[2];
				}
			}
		}			

		public string CountryNetworkCode
		{	get 
			{	if (oldFormat) return strIdx.Substring(0,3);
				else return strIdx.Split(';')[0];
			}
		}

		public string OperatorNetworkCode
		{	get 
			{	if (oldFormat) return strIdx.Substring(3,2);
				else return strIdx.Split(';')[1];
			}
		}

		public ProfileKind ConType
		{	get 
			{	if (oldFormat) return (ProfileKind) int.Parse(strIdx.Substring(8,1));
				else return (ProfileKind) int.Parse(strIdx.Split(';')[3]);
			}
		}

		public static string BuildKey(ConnectionProfile iProfile, int iIndex)
		{	string strIndex = iIndex.ToString();
			while (strIndex.Length<3) strIndex="0"+strIndex;
			return iProfile.CountryNetworkCode
					+iProfile.OperatorNetworkCode
					+strIndex;
		}

		public static string BuildKey(ConnectionProfile iProfile, int iIndex, bool oldFormat)
		{	ProfileKind con;
			// The check uses exact type equality, so every other type, including
			// ConnectionProfileRas, is written as Unknown (0).
			if (iProfile.GetType() == typeof(ConnectionProfileMmsc)) con = ProfileKind.Mmsc;
			else if (iProfile.GetType() == typeof(ConnectionProfileUmtsEdgeGprs)) con = ProfileKind.UmtsEdgeGprs;
			else if (iProfile.GetType() == typeof(ConnectionProfileGsm)) con = ProfileKind.Gsm;
			else if (iProfile.GetType() == typeof(ConnectionProfileWirelessLan)) con = ProfileKind.WirelessLan;
			else con = ProfileKind.Unknown;

			if (oldFormat)
				return BuildKey(iProfile, iIndex)
						+((int)con).ToString()
						+iProfile.Name;

			string strIndex = iIndex.ToString();
			while (strIndex.Length<3) strIndex="0"+strIndex;
			return iProfile.CountryNetworkCode+";"
					+iProfile.OperatorNetworkCode+";"
					+strIndex + ";"+((int)con).ToString()+";"
					+iProfile.Name;
		}

		private ConnectionProfile m_profile;
   	

		public enum ProfileKind: int
		{	Unknown = 0,
			Gsm = 1,
			UmtsEdgeGprs = 2,
			Mmsc = 3,
			WirelessLan = 4
		};
	}
}
