/*
 * Defines XML-serializable settings: a named, numbered hardware lock, a variant that adds VID and
 * PID strings, and evaluation settings. XmlInclude on the base lets an XmlSerializer built for
 * HardwareLock also write and read VidPidLock instances.
 */
namespace JaldeVel
{
    using System;
    using System.Xml.Serialization;

	[Serializable]
	[XmlInclude(typeof(VidPidLock))]
	[XmlRoot("HardwareLock")]
	public class HardwareLock
	{
		public HardwareLock() { }

		private string m_sName = "";
		private int m_iId = 0;

		[XmlElement("Name")]
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		[XmlElement("Id")]
		public int Id
		{
			get { return m_iId; }
			set { m_iId = value; }
		}
	}

	[Serializable]
	[XmlRoot("VidPidLock")]
	[XmlType("VidPidLock")]
	public class VidPidLock : HardwareLock
	{

		public VidPidLock() { }

		private string m_sVid = "";
		private string m_sPid = "";

		[XmlElement("Vid")]
		public string Vid
		{
			get { return m_sVid; }
			set { m_sVid = value; }
		}

		[XmlElement("Pid")]
		public string Pid
		{
			get { return m_sPid; }
			set { m_sPid = value; }
		}
	}

	[Serializable]
	[XmlRoot("Evaluation")]
	public class Evaluation
	{
		/// <summary>
		/// These initializers supply the defaults whenever the XML omits an element, because
		/// XmlSerializer constructs the object and sets only the elements present.
		/// </summary>
		private int m_iDays = 30;
		private int m_iSubProduct = 0;
		private int m_iStep = 330;
		private string m_sString = "http://www.phone-suite.example";

		[XmlElement("Days")]
		public int Days
		{
			get { return m_iDays; }
			set { m_iDays = value; }
		}

		[XmlElement("SubProduct")]
		public int SubProduct
		{
			get { return m_iSubProduct; }
			set { m_iSubProduct = value; }
		}

		[XmlElement("Step")]
		public int Step
		{
			get { return m_iStep; }
			set { m_iStep = value; }
		}

		[XmlElement("BuyLink")]
		public string BuyLink
		{
			get { return m_sString; }
			set { m_sString = value; }
		}
	}
}
