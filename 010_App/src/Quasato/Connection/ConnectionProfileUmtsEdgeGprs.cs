using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{
	/// <summary>
	/// GPRS, EDGE and UMTS-Profile for dialing providers
	/// </summary>
	[XmlRoot("connection-profile-umts-edge-gprs"),
	XmlType("connection-profile-umts-edge-gprs"),
	Serializable]
	public class ConnectionProfileUmtsEdgeGprs : ConnectionProfileRas
	{
		private string accessPointName="";
		private QualityOfService qosMin = new QualityOfService();
		private QualityOfService qosWanted = new QualityOfService();
		/// <summary>
		/// Minimum R99 values: background class with a transfer delay code of 2.
		/// </summary>
		private QualityOfServiceR99 qosR99Min = new QualityOfServiceR99(
			3,			// Traffic Class = Background
			0,			// Delivery Order = Sort Delivery
			0,			// Error Detection
			0,			// Erronous SDURequired
			0,			// SDU error ratio
			0,			// residual bit error ratio
			0,			// delievery of erranous SDUs
			"0E0",		// maximum bitrate
			"0E0",		// guaranteed bitrate
			2,			// transfer delay
			0,			// Traffic Handling Priority
			0			// allocation/retention priority
			);	
		/// <summary>
		/// Requested R99 values ask for the interactive class; both rate strings "0E0" leave the
		/// bitrate open.
		/// </summary>
		private QualityOfServiceR99 qosR99Wanted = new QualityOfServiceR99(
			4,          // class = interactive
			0,			// delivery = No
			0,			// errdetect = No (interactive services, can live with packet errors)
			0,			// erSDUr = No
			0,			// sduErrRatio = none
			2,			// bitErrRatio
			0,			// delErr = yes, go forward gentlemen
			"0E0",		// maxBitrate = max per PDP
			"0E0",		// guaranBitrate? nah, we take the best
			3,			// transferDelay = 3 = best (GGSN2GPLMN)
			0,			// trafHandlPrio = highest
			0	// allocRetentPrio = good for interactive
			);	

		public  ConnectionProfileUmtsEdgeGprs() : base()
		{	ApprovedNetworks = ConnectionTypes.Gprs|ConnectionTypes.Edge|ConnectionTypes.Umts;
		}

		[XmlElement("access-point-name")]
		public string AccessPointName
		{	get { return accessPointName; }
			set { accessPointName = value; }
		}

		[XmlElement("minimum-quality-of-service")]
		public QualityOfService MinimumQualityOfService
		{	get { return qosMin; }
			set { qosMin = value; }
		}

		[XmlElement("requested-quality-of-service")]
		public QualityOfService RequestedQualityOfService
		{	get { return qosWanted; }
			set { qosWanted = value; }
		}

		[XmlElement("minimum-quality-of-service-R99")]
		public QualityOfServiceR99 MinimumQualityOfServiceR99
		{	get { return qosR99Min; }
			set { qosR99Min = value; }
		}

		[XmlElement("requested-quality-of-service-R99")]
		public QualityOfServiceR99 RequestedQualityOfServiceR99
		{	get { return qosR99Wanted; }
			set { qosR99Wanted = value; }
		}


		public override object Clone()
		{	ConnectionProfileUmtsEdgeGprs thisClone = new ConnectionProfileUmtsEdgeGprs();
			return CopyTo(thisClone);
		}

		protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{	base.CopyTo(newProfile);

			((ConnectionProfileUmtsEdgeGprs)newProfile).accessPointName = accessPointName;
			((ConnectionProfileUmtsEdgeGprs)newProfile).qosMin = qosMin;
			((ConnectionProfileUmtsEdgeGprs)newProfile).qosR99Min = qosR99Min;
			((ConnectionProfileUmtsEdgeGprs)newProfile).qosWanted = qosWanted;
			((ConnectionProfileUmtsEdgeGprs)newProfile).qosR99Wanted = qosR99Wanted;
			return newProfile;
		}
	}
}
