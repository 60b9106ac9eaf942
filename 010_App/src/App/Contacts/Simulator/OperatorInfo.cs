/*
 * Holds one mobile operator's names, code and network registration details as plain get/set
 * values, and renders them all as a single line of text for display or logging.
 */
using global::App.Contacts2;
using global::ActiveSync;
using global::Devices;

namespace App.Contacts.Simulator
{
	public class OperatorInfo : IOperatorInfo
	{
		private global::ActiveSync.NetworkTechnology networkType;
		private NetworkRegistrationStatus networkStatus;
		private global::App.Contacts2.RegistrationMode networkMode;
		private global::Devices.PlmnMode plmnMode;
		private string longOperatorName;
		private string shortOperatorName;
		private string operatorCode;

		/// <summary>
		/// Strings start empty rather than null. Registration mode starts as Automatic, and status,
		/// technology and PLMN mode start as their Unknown or NotDetermined values.
		/// </summary>
		public OperatorInfo()
		{
			longOperatorName = "";
			shortOperatorName = "";
			operatorCode = "";
			networkMode = global::App.Contacts2.RegistrationMode.Automatic;
			networkStatus = global::App.Contacts.Simulator.NetworkRegistrationStatus.Unknown;
			networkType = global::ActiveSync.NetworkTechnology.NotDetermined;
			plmnMode = global::Devices.PlmnMode.NotDetermined;
		}

		/// <summary>
		/// Like every property here, the setter stores the value as given, with no checks, so null
		/// can replace the empty default.
		/// </summary>
		public string LongOperatorName
		{
			get
			{
				return longOperatorName;
			}
			set
			{
				longOperatorName = value;
			}
		}

		public string ShortOperatorName
		{
			get
			{
				return shortOperatorName;
			}
			set
			{
				shortOperatorName = value;
			}
		}

		public string OperatorCode
		{
			get
			{
				return operatorCode;
			}
			set
			{
				operatorCode = value;
			}
		}

		public global::ActiveSync.NetworkTechnology NetworkType
		{
			get
			{
				return networkType;
			}
			set
			{
				networkType = value;
			}
		}

		public global::App.Contacts.Simulator.NetworkRegistrationStatus NetworkStatus
		{
			get
			{
				return networkStatus;
			}
			set
			{
				networkStatus = value;
			}
		}

		public global::App.Contacts2.RegistrationMode NetworkMode
		{
			get
			{
				return networkMode;
			}
			set
			{
				networkMode = value;
			}
		}

		public global::Devices.PlmnMode PLMNMode
		{
			get
			{
				return plmnMode;
			}
			set
			{
				plmnMode = value;
			}
		}

		/// <summary>
		/// For a new instance this yields the type name, " - ", the hash code, then ":  -  -  -
		/// Automatic - Unknown - NotDetermined - NotDetermined.", with mode listed before status
		/// and type.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} - {1}: {2} - {3} - {4} - {5} - {6} - {7} - {8}.", GetType(), GetHashCode(), LongOperatorName, ShortOperatorName, OperatorCode, NetworkMode, NetworkStatus, NetworkType, PLMNMode);
		}
	}
}
