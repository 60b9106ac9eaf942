using System;
using System.Text.RegularExpressions;

using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Storage;

namespace App.Modem
{
	/// <summary>
	/// Dial-up (RAS) commands of a phone driver: the AT commands that set a data context (APN,
	/// QoS, authentication, bearer) before a modem dials. Each command is built as text from the
	/// templates of the driver's RAS section (defaults from 3GPP TS 27.007), sent on a channel by
	/// the Apply forms, or joined into the modem's extra initialisation string.
	/// </summary>
	public class RasService
	{
		protected AtDriver driver;

		protected IConfigStore config;

		public RasService(AtDriver iDriver)
		{
			driver = iDriver;
			config = iDriver.IniFile.GetSectionOrEmpty("RAS");
		}

		/// <summary>
		/// The service is used when the phone answers AT on the channel.
		/// </summary>
		public bool Initialize(Channel iChannel)
		{
			AtChannel channel = iChannel as AtChannel;
			if (channel == null)
			{
				return false;
			}
			string reply = channel.SendCommand(config.GetStringOrDefault("RAS_TEST_CMD", "AT"), config.GetIntOrDefault("RAS_TEST_TO", 2000));
			return Regex.Match(reply, config.GetStringOrDefault("RAS_TEST_REP", "OK")).Success;
		}

		#region Settings
		/// <summary>
		/// Commands the modem's initialisation string always starts with (may be empty).
		/// </summary>
		public string GetExtraInitCommands()
		{
			return config.GetStringOrDefault("EXTRA_INIT_CMD", "");
		}

		/// <summary>
		/// Whether the QoS, authentication and custom commands are joined to the context command.
		/// </summary>
		public bool UsesExtendedInitCommands()
		{
			return config.GetBoolOrDefault("EXTENDED_INIT_CMDS", true);
		}

		/// <summary>
		/// The text put between two joined commands.
		/// </summary>
		public string GetInitCommandSeparator()
		{
			return config.GetStringOrDefault("INIT_CMD_SEPARATOR", ";");
		}

		/// <summary>
		/// Whether the phone dials with the generic number (no context id in it).
		/// </summary>
		public bool DialsDefaultContext()
		{
			return config.GetBoolOrDefault("DIAL_DEFAULT_CONTEXT", false);
		}

		/// <summary>
		/// Whether the phone takes the UMTS (R99) QoS commands.
		/// </summary>
		public bool HasUmtsQos(AtChannel iChannel)
		{
			return config.GetBoolOrDefault("HAS_UMTS_QOS", true);
		}

		/// <summary>
		/// Sends the initialisation commands on the channel; false when the phone refuses one.
		/// </summary>
		public bool SendExtraInitCommands(AtChannel iChannel)
		{
			string commands = GetExtraInitCommands();
			if (string.IsNullOrEmpty(commands))
			{
				return true;
			}
			foreach (string command in commands.Split(new string[] { GetInitCommandSeparator() }, StringSplitOptions.RemoveEmptyEntries))
			{
				string text = command.StartsWith("AT", StringComparison.OrdinalIgnoreCase) ? command : "AT" + command;
				if (!Regex.Match(iChannel.SendCommand(text, driver.ReplyTimeout), "OK").Success)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The number a data call dials: "*99***cid#", or "*99#" for cid -1.
		/// </summary>
		public string GetDialNumber(int iContextNumber)
		{
			if (iContextNumber < 0)
			{
				return config.GetStringOrDefault("DIAL_NUMBER", "*99#");
			}
			return config.GetStringOrDefault("DIAL_CONTEXT_NUMBER", "*99***{cid}#").Replace("{cid}", iContextNumber.ToString());
		}
		#endregion

		#region Context
		/// <summary>
		/// The PDP context command (AT+CGDCONT); the short form leaves the optional fields out.
		/// </summary>
		public string BuildContextCommand(bool iShort, int iContextNumber, string iAccessPointName, string iIpAddress, bool iSoftwareCompression, bool iIpHeaderCompression)
		{
			string command = iShort
				? config.GetStringOrDefault("CGDCONT_SHORT_CMD", "AT+CGDCONT={cid},\"IP\",\"{apn}\"")
				: config.GetStringOrDefault("CGDCONT_CMD", "AT+CGDCONT={cid},\"IP\",\"{apn}\",\"{ip}\",{dcomp},{hcomp}");
			return command.Replace("{cid}", iContextNumber.ToString())
				.Replace("{apn}", iAccessPointName == null ? "" : iAccessPointName)
				.Replace("{ip}", iIpAddress == null ? "" : iIpAddress)
				.Replace("{dcomp}", iSoftwareCompression ? "1" : "0")
				.Replace("{hcomp}", iIpHeaderCompression ? "1" : "0");
		}

		public void ApplyContext(AtChannel iChannel, bool iShort, int iContextNumber, string iAccessPointName, string iIpAddress, bool iSoftwareCompression, bool iIpHeaderCompression)
		{
			Send(iChannel, BuildContextCommand(iShort, iContextNumber, iAccessPointName, iIpAddress, iSoftwareCompression, iIpHeaderCompression));
		}
		#endregion

		#region GPRS QoS
		/// <summary>
		/// The minimum acceptable QoS command (AT+CGQMIN).
		/// </summary>
		public string BuildMinQosCommand(int iCid, int iPrecedence, int iDelay, int iReliability, int iPeak, int iMean)
		{
			return FormatQos(config.GetStringOrDefault("CGQMIN_CMD", "AT+CGQMIN={cid},{precedence},{delay},{reliability},{peak},{mean}"), iCid, iPrecedence, iDelay, iReliability, iPeak, iMean);
		}

		public void ApplyMinQos(AtChannel iChannel, int iCid, int iPrecedence, int iDelay, int iReliability, int iPeak, int iMean)
		{
			Send(iChannel, BuildMinQosCommand(iCid, iPrecedence, iDelay, iReliability, iPeak, iMean));
		}

		/// <summary>
		/// The requested QoS command (AT+CGQREQ).
		/// </summary>
		public string BuildRequestedQosCommand(int iCid, int iPrecedence, int iDelay, int iReliability, int iPeak, int iMean)
		{
			return FormatQos(config.GetStringOrDefault("CGQREQ_CMD", "AT+CGQREQ={cid},{precedence},{delay},{reliability},{peak},{mean}"), iCid, iPrecedence, iDelay, iReliability, iPeak, iMean);
		}

		public void ApplyRequestedQos(AtChannel iChannel, int iCid, int iPrecedence, int iDelay, int iReliability, int iPeak, int iMean)
		{
			Send(iChannel, BuildRequestedQosCommand(iCid, iPrecedence, iDelay, iReliability, iPeak, iMean));
		}

		protected static string FormatQos(string iTemplate, int iCid, int iPrecedence, int iDelay, int iReliability, int iPeak, int iMean)
		{
			return iTemplate.Replace("{cid}", iCid.ToString())
				.Replace("{precedence}", iPrecedence.ToString())
				.Replace("{delay}", iDelay.ToString())
				.Replace("{reliability}", iReliability.ToString())
				.Replace("{peak}", iPeak.ToString())
				.Replace("{mean}", iMean.ToString());
		}
		#endregion

		#region UMTS QoS
		/// <summary>
		/// The minimum acceptable UMTS QoS command (AT+CGEQMIN).
		/// </summary>
		public string BuildMinUmtsQosCommand(int iCid, int iTrafficClass, int iMaxBitrateUp, int iMaxBitrateDown, int iGuaranteedUp, int iGuaranteedDown, int iDeliveryOrder, int iMaxSduSize, string iSduErrorRatio, string iResidualBer, int iDeliveryOfErroneousSdus, int iTransferDelay, int iTrafficHandlingPriority)
		{
			return FormatUmts(config.GetStringOrDefault("CGEQMIN_CMD", "AT+CGEQMIN={cid},{class},{maxup},{maxdown},{gtdup},{gtddown},{order},{sdu},\"{sduerr}\",\"{ber}\",{erroneous},{delay},{priority}"),
				iCid, iTrafficClass, iMaxBitrateUp, iMaxBitrateDown, iGuaranteedUp, iGuaranteedDown, iDeliveryOrder, iMaxSduSize, iSduErrorRatio, iResidualBer, iDeliveryOfErroneousSdus, iTransferDelay, iTrafficHandlingPriority);
		}

		public void ApplyMinUmtsQos(AtChannel iChannel, int iCid, int iTrafficClass, int iMaxBitrateUp, int iMaxBitrateDown, int iGuaranteedUp, int iGuaranteedDown, int iDeliveryOrder, int iMaxSduSize, string iSduErrorRatio, string iResidualBer, int iDeliveryOfErroneousSdus, int iTransferDelay, int iTrafficHandlingPriority)
		{
			Send(iChannel, BuildMinUmtsQosCommand(iCid, iTrafficClass, iMaxBitrateUp, iMaxBitrateDown, iGuaranteedUp, iGuaranteedDown, iDeliveryOrder, iMaxSduSize, iSduErrorRatio, iResidualBer, iDeliveryOfErroneousSdus, iTransferDelay, iTrafficHandlingPriority));
		}

		/// <summary>
		/// The requested UMTS QoS command (AT+CGEQREQ).
		/// </summary>
		public string BuildRequestedUmtsQosCommand(int iCid, int iTrafficClass, int iMaxBitrateUp, int iMaxBitrateDown, int iGuaranteedUp, int iGuaranteedDown, int iDeliveryOrder, int iMaxSduSize, string iSduErrorRatio, string iResidualBer, int iDeliveryOfErroneousSdus, int iTransferDelay, int iTrafficHandlingPriority)
		{
			return FormatUmts(config.GetStringOrDefault("CGEQREQ_CMD", "AT+CGEQREQ={cid},{class},{maxup},{maxdown},{gtdup},{gtddown},{order},{sdu},\"{sduerr}\",\"{ber}\",{erroneous},{delay},{priority}"),
				iCid, iTrafficClass, iMaxBitrateUp, iMaxBitrateDown, iGuaranteedUp, iGuaranteedDown, iDeliveryOrder, iMaxSduSize, iSduErrorRatio, iResidualBer, iDeliveryOfErroneousSdus, iTransferDelay, iTrafficHandlingPriority);
		}

		public void ApplyRequestedUmtsQos(AtChannel iChannel, int iCid, int iTrafficClass, int iMaxBitrateUp, int iMaxBitrateDown, int iGuaranteedUp, int iGuaranteedDown, int iDeliveryOrder, int iMaxSduSize, string iSduErrorRatio, string iResidualBer, int iDeliveryOfErroneousSdus, int iTransferDelay, int iTrafficHandlingPriority)
		{
			Send(iChannel, BuildRequestedUmtsQosCommand(iCid, iTrafficClass, iMaxBitrateUp, iMaxBitrateDown, iGuaranteedUp, iGuaranteedDown, iDeliveryOrder, iMaxSduSize, iSduErrorRatio, iResidualBer, iDeliveryOfErroneousSdus, iTransferDelay, iTrafficHandlingPriority));
		}

		protected static string FormatUmts(string iTemplate, int iCid, int iTrafficClass, int iMaxBitrateUp, int iMaxBitrateDown, int iGuaranteedUp, int iGuaranteedDown, int iDeliveryOrder, int iMaxSduSize, string iSduErrorRatio, string iResidualBer, int iDeliveryOfErroneousSdus, int iTransferDelay, int iTrafficHandlingPriority)
		{
			return iTemplate.Replace("{cid}", iCid.ToString())
				.Replace("{class}", iTrafficClass.ToString())
				.Replace("{maxup}", iMaxBitrateUp.ToString())
				.Replace("{maxdown}", iMaxBitrateDown.ToString())
				.Replace("{gtdup}", iGuaranteedUp.ToString())
				.Replace("{gtddown}", iGuaranteedDown.ToString())
				.Replace("{order}", iDeliveryOrder.ToString())
				.Replace("{sdu}", iMaxSduSize.ToString())
				.Replace("{sduerr}", iSduErrorRatio == null ? "" : iSduErrorRatio)
				.Replace("{ber}", iResidualBer == null ? "" : iResidualBer)
				.Replace("{erroneous}", iDeliveryOfErroneousSdus.ToString())
				.Replace("{delay}", iTransferDelay.ToString())
				.Replace("{priority}", iTrafficHandlingPriority.ToString());
		}
		#endregion

		#region Bearer and authentication
		/// <summary>
		/// The bearer service command (AT+CBST) of a circuit-switched data call.
		/// </summary>
		public string BuildBearerCommand(int iSpeed, int iName, int iConnectionElement)
		{
			return config.GetStringOrDefault("CBST_CMD", "AT+CBST={speed},{name},{ce}")
				.Replace("{speed}", iSpeed.ToString())
				.Replace("{name}", iName.ToString())
				.Replace("{ce}", iConnectionElement.ToString());
		}

		public void ApplyBearer(AtChannel iChannel, int iSpeed, int iName, int iConnectionElement)
		{
			Send(iChannel, BuildBearerCommand(iSpeed, iName, iConnectionElement));
		}

		/// <summary>
		/// The authentication command of the data context; empty when the phone has none.
		/// </summary>
		public string BuildAuthCommand(DialUpSettings.PapChapMode iMode)
		{
			return config.GetStringOrDefault("AUTH_CMD", "").Replace("{auth}", ((int)iMode).ToString());
		}

		public void ApplyAuth(AtChannel iChannel, DialUpSettings.PapChapMode iMode)
		{
			string command = BuildAuthCommand(iMode);
			if (command.Length > 0)
			{
				Send(iChannel, command);
			}
		}
		#endregion

		/// <summary>
		/// Sends one command; a reply other than OK throws the phone's error.
		/// </summary>
		protected void Send(AtChannel iChannel, string iCommand)
		{
			string reply = iChannel.SendCommand(iCommand, config.GetIntOrDefault("RAS_CMD_TO", driver.ReplyTimeout));
			if (!Regex.Match(reply, config.GetStringOrDefault("RAS_CMD_REP", "OK")).Success)
			{
				throw iChannel.CreateErrorFromReply(reply);
			}
		}
	}
}
