/*
 * Reads and changes a phone modem's state over AT-command channels, with every command text, reply
 * pattern and timeout taken from the config store and built-in defaults as fallbacks. Initialize
 * finds where battery and signal sit in the indicator list, then calls Refresh. Refresh clears the
 * cached readings and fills them again in a fixed order while holding the channel's SyncRoot; the
 * properties then return those cached values without touching the modem. The setter methods
 * (operator, radio bands, network mode, functionality) build commands from templates by replacing
 * placeholders such as {mode}. Several of them also update the same cached fields. Network mode
 * and acquisition order are kept in a NetworkSettings object guarded by settingsLock.
 */
using System;
using SmartConnect;
using App.Contacts.Sim;
using App.Contacts;
using App.Modem;
using App.SyncAt;
using App.Configuration;
using App.Contacts2;
using App.Contacts.Simulator;
using Devices;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

namespace App.Contacts.Phone
{
	public class ModemController : IPhoneModem
	{
		/// <summary>
		/// Driver shared with other users of the modem; its ATCommandsCache lets the indicator-list
		/// query run once, and its EncodingName is the charset restored after GSM-charset
		/// exchanges.
		/// </summary>
		protected AtDriver driver;
		protected IConfigStore config;
		protected OperatorInfo currentOperator = null;
		/// <summary>
		/// -1 means "not read yet or not available"; Refresh resets both to -1 before reading, so a
		/// failed read shows as -1 rather than a stale value.
		/// </summary>
		protected int batteryCharge = -1, signalQuality = -1;
		/// <summary>
		/// Positions of the "battchg" and "signal" entries in the indicator list, found by
		/// Initialize and used by ReadIndicators to pick values out of the indicator reply; -1 when
		/// that indicator was not listed.
		/// </summary>
		protected int batteryIndex = -1, signalIndex = -1;
		/// <summary>
		/// Sticky flag: set by HasOperatorSelection and never cleared, and GetAvailableOperators
		/// tests it directly.
		/// </summary>
		protected bool operatorSelectionCached = false;
		/// <summary>
		/// Makes HasRadioBandSelection evaluate the config only on its first read.
		/// </summary>
		protected bool radioBandsChecked = false;
		protected int unreadSms = -1;
		protected NetworkRegistrationState registerState = NetworkRegistrationState.Unknown;
		/// <summary>
		/// Last known functionality level. Refresh does not reset it, so it keeps the last value
		/// read or set when a later read fails.
		/// </summary>
		protected int phoneFunctionality = -1;
		protected bool phoneFunctionalityCached = false;
		protected bool flightModeCached = false;
		protected bool radioBandSelectionSupported = false;
		protected int[] radioBandValues = new int[0];
		protected string[] radioBandNames = new string[0];
		protected NetworkSettings networkSettings;
		protected object settingsLock = new object();

		public ModemController(AtDriver iDriver, IConfigStore iCfg)
		 : base()
		{
			this.driver = iDriver;
			this.config = iCfg;
		}

		/// <summary>
		/// The channel must be an AtChannel; the cast throws otherwise. This method always returns
		/// true, and errors from Refresh propagate.
		/// </summary>
		public virtual bool Initialize(Channel iChannel)
		{
			var chnl = (AtChannel)iChannel;

			var strCmd=config.GetStringOrDefault("COPS_LONGALPHA_CMD", "");
			if (!string.IsNullOrEmpty(strCmd))
			{
				// {codelong} becomes 3 here; GetCurrentOperator uses "3,2" for the same template
				// when it retries.
				strCmd = strCmd.Replace("{codelong}", "3");
				chnl.Query(strCmd);
			}

			strCmd = config.GetStringOrDefault("CIND_Q_CMD", "");
			if (!string.IsNullOrEmpty(strCmd))
			{
				string strRep = "";
				// The indicator-list reply is cached by command text in the driver, so later
				// controllers on the same driver reuse it instead of querying again.
				bool fAlreadyExecuted = driver.ATCommandsCache.IsCached(strCmd);
				if (!fAlreadyExecuted)
				{
					strRep = chnl.Query(strCmd);
					driver.ATCommandsCache.StoreValue(strCmd, strRep);
				}
				else
				{
					strRep = driver.ATCommandsCache.GetCachedValue(strCmd);
				}

				int i;
				// For an error reply (as TryParseError judges it), the indexes stay -1 and Refresh
				// falls back to the dedicated battery and signal commands.
				if (!chnl.TryParseError(strRep, out i))
				{
					// Each regex match is one indicator name, and its count position is the index
					// ReadIndicators uses. With the default pattern, a reply listing
					// ("battchg",...),("signal",...) gives batteryIndex 0 and signalIndex 1.
					Match m = Regex.Match(strRep, config.GetStringOrDefault("CIND_Q_REP", "\\(\"(?<name>[a-z]+)\","));
					int nIndex = 0;
					while (m.Success)
					{
						if (m.Groups["name"].Value == "battchg")
						{
							batteryIndex = nIndex;
						}
						else if (m.Groups["name"].Value == "signal")
						{
							signalIndex = nIndex;
						}
						nIndex++;
						m = m.NextMatch();
					}
					// CheckOk is called only for a query that was just sent; a cached reply had no
					// live exchange on this channel.
					if (!fAlreadyExecuted)
					{
						chnl.CheckOk();
					}
				}
			}

			Refresh(iChannel);

			return true;
		}

		/// <summary>
		/// Reads current indicator values and maps only the two indexed positions; all other values
		/// are skipped. Returns silently when CIND_CMD is not configured or the reply is an error.
		/// </summary>
		protected void ReadIndicators(AtChannel iChannel)
		{
			string strCmd = config.GetStringOrDefault("CIND_CMD", "");
			if (string.IsNullOrEmpty(strCmd))
			{
				return;
			}
			string strResponse = iChannel.Query(strCmd);
			int i;
			if (iChannel.TryParseError(strResponse, out i))
			{
				return;
			}
			Match m = Regex.Match(strResponse, config.GetStringOrDefault("CIND_REP", "(?<value>\\d+)"));
			int nIndex = 0;
			while (m.Success)
			{
				if (nIndex == batteryIndex)
				{
					// Indicator values are scaled as value*100/5 with integer division, e.g. 3
					// gives 60 and 5 gives 100.
					batteryCharge = int.Parse(m.Groups["value"].Value) * 100 / 5;
				}
				else if (nIndex == signalIndex)
				{
					signalQuality = int.Parse(m.Groups["value"].Value) * 100 / 5;
				}
				nIndex++;
				m = m.NextMatch();
			}
			iChannel.CheckOk();
		}

		/// <summary>
		/// Runs only when CBC_CMD is configured, so the "AT+CBC" default on the next line is never
		/// used. The bcl group is stored as the percentage as-is.
		/// </summary>
		protected void ReadBatteryCharge(AtChannel iChannel)
		{
			if (config.GetStringOrDefault("CBC_CMD", "") != "")
			{
				string strCBC = iChannel.Query(config.GetStringOrDefault("CBC_CMD", "AT+CBC"));
				Match m = Regex.Match(strCBC, config.GetStringOrDefault("CBC_REP", "^(\\+CBC:\\s*)?(?<bcs>\\d),(?<bcl>\\d+)$"));
				if (m.Success)
				{
					batteryCharge = int.Parse(m.Groups["bcl"].Value);
					iChannel.CheckOk();
				}
				else
				{
					int i1;
					if (!iChannel.TryParseError(strCBC, out i1))
					{
						// A reply that neither matches nor parses as an error is raised as an
						// exception, which aborts the rest of Refresh.
						throw iChannel.CreateErrorFromReply(strCBC);
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other readers, this one always sends a command; without CSQ_CMD it uses
		/// "AT+CSQ".
		/// </summary>
		protected void ReadSignalQuality(AtChannel iChannel)
		{
			string strCSQ = iChannel.Query(config.GetStringOrDefault("CSQ_CMD", "AT+CSQ"));
			if (string.IsNullOrEmpty(strCSQ))
			{
				return;
			}
			Match m = Regex.Match(strCSQ, config.GetStringOrDefault("CSQ_REP", "^(\\+CSQ:\\s*)?(?<rssi>\\d+),(?<ber>\\d+)$"));
			if (m.Success)
			{
				int rssi = int.Parse(m.Groups["rssi"].Value);
				// An rssi of 99 leaves signalQuality at -1. Any other value is turned into a
				// percentage by one of the two branches below.
				if (rssi != 99)
				{
					if (config.GetBoolOrDefault("HAS_CUSTOM_SIGNAL_LEVEL", false))
					{
						// Custom thresholds bucket rssi into 0/40/60/80/100. With the defaults
						// 1,5,8,11: rssi 7 is above 5 and at most 8, so it gives 60, and rssi 15
						// gives 100.
						int nSL0 = config.GetIntOrDefault("SIGNAL_LEVEL_0_MAX", 1);
						int nSL1 = config.GetIntOrDefault("SIGNAL_LEVEL_1_MAX", 5);
						int nSL2 = config.GetIntOrDefault("SIGNAL_LEVEL_2_MAX", 8);
						int nSL3 = config.GetIntOrDefault("SIGNAL_LEVEL_3_MAX", 11);

						if (rssi <= nSL0)
							signalQuality = 0;
						else if (rssi <= nSL1)
							signalQuality = 40;
						else if (rssi <= nSL2)
							signalQuality = 60;
						else if (rssi <= nSL3)
							signalQuality = 80;
						else
							signalQuality = 100;
					}
					else
					{
						// Linear scale with integer division over a maximum rssi of 31, e.g. rssi
						// 20 gives 2000/31 = 64.
						signalQuality = 100 * rssi / 31;
					}
				}
				else
				{
					signalQuality = -1;
				}
				iChannel.CheckOk();
			}
			else
			{
				int i1;
				if (!iChannel.TryParseError(strCSQ, out i1))
				{
					throw iChannel.CreateErrorFromReply(strCSQ);
				}
			}
		}

		/// <summary>
		/// Runs only when UNREAD_SMS_CMD is configured. A matching reply sets unreadSms; otherwise
		/// a reply that is not an error reply throws.
		/// </summary>
		protected void ReadUnreadSms(AtChannel iChannel)
		{
			if (config.GetStringOrDefault("UNREAD_SMS_CMD", "") != "")
			{
				string strUnreadSms = iChannel.Query(config.GetStringOrDefault("UNREAD_SMS_CMD", "AT$BQMGC?"));
				Match m = Regex.Match(strUnreadSms, config.GetStringOrDefault("UNREAD_SMS_REP", "^(\\$BQMGC:\\s*)\\s*(?<unreadSms>\\d+)$"));
				if (m.Success)
				{
					unreadSms = int.Parse(m.Groups["unreadSms"].Value);
					iChannel.CheckOk();
				}
				int i1;
				if (!m.Success && !iChannel.TryParseError(strUnreadSms, out i1))
				{
					throw iChannel.CreateErrorFromReply(strUnreadSms);
				}
			}
		}

		/// <summary>
		/// Always clears currentOperator first, so it returns null whenever the query is not
		/// configured, fails to parse twice or throws. Exceptions are logged, not rethrown. Locking
		/// SyncRoot again inside Refresh is allowed because C# lock is reentrant on the same
		/// thread.
		/// </summary>
		protected OperatorInfo GetCurrentOperator(Channel iChannel)
		{
			var chnl = (AtChannel)iChannel;
			currentOperator = null;
			lock (chnl.SyncRoot)
			{
				try
				{
					string strReq = config.GetStringOrDefault("COPSQ_CMD", "AT+COPS?");
					if (!string.IsNullOrEmpty(strReq))
					{
						#region Thread SafeZone
						try
						{
							// The operator query is run in the GSM charset; a failure to switch is
							// ignored, and the finally block below restores the driver's charset
							// even if the query throws.
							chnl.SetCharset("GSM");
						}
						catch { }
						try
						{
							int nTimeout = config.GetIntOrDefault("COPSQ_TO", 2000);
							// Retry path: when the first reply does not parse and a long-alpha
							// template is configured, the format is set with {codelong} as "3,2"
							// and the same query is parsed once more.
							if (!ParseCurrentOperator(chnl, strReq, nTimeout) && !string.IsNullOrEmpty(config.GetStringOrDefault("COPS_LONGALPHA_CMD", "")))
							{
								string strComm = config.GetStringOrDefault("COPS_LONGALPHA_CMD", "");
								if (!string.IsNullOrEmpty(strComm))
								{
									strComm = strComm.Replace("{codelong}", "3,2");
									chnl.Query(strComm);
								}
								ParseCurrentOperator(chnl, strReq, nTimeout);
							}
						}
						finally
						{
							try
							{
								chnl.SetCharset(((AtDriver)((Channel)chnl).Driver).EncodingName);
							}
							catch { }
						}
						#endregion

					}
					else
					{
						Log.LogError("GetCurrentOperator: Empty string!");
					}
				}
				catch (Exception ex)
				{
					Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
					currentOperator = null;
				}
			}
			return currentOperator;
		}

		/// <summary>
		/// Sends the operator query and fills currentOperator from the reply. Returns false without
		/// creating an OperatorInfo when the reply does not match; in that case it reads leftover
		/// replies until one comes back empty.
		/// </summary>
		protected bool ParseCurrentOperator(AtChannel chnl, string cmd, int iTimeout)
		{
			bool bSuccess=false;
			string strRespond = chnl.SendCommand(cmd, iTimeout);
			Match m = Regex.Match(strRespond, config.GetStringOrDefault("COPSQ_REP", "^(\\+COPS:\\s*)?(?<mode>\\d+)(,(?<format>\\d+))?(,\"?(?<result>[^\",]*)\"?)?(,(?<AcT>\\d+))?"));
			if (m.Success)
			{
				chnl.CheckOk();
				currentOperator = new OperatorInfo();
				int iFormat;
				// The format digit picks which name field gets the quoted text: 0 long name, 1
				// short name, 2 operator code. A missing format becomes -1, which only logs a
				// warning, so the object keeps only the mode and access technology.
				bool success = Int32.TryParse(m.Groups["format"].Value, out iFormat);
				if(!success)
				{
					iFormat = -1;
				}
				if (iFormat == 0)
				{
					currentOperator.LongOperatorName = m.Groups["result"].Value;
				}
				else if (iFormat == 1)
				{
					currentOperator.ShortOperatorName = m.Groups["result"].Value;
				}
				else if (iFormat == 2)
				{
					currentOperator.OperatorCode = m.Groups["result"].Value;
				}
				else
				{
					Log.LogWarning(string.Format(("GetCurrentOperator: Invalid response: {0}."), strRespond));
				}

				// iFormat is reused here to hold the registration mode, which is cast straight to
				// RegistrationMode.
				if (int.TryParse(m.Groups["mode"].Value, out iFormat))
				{
					currentOperator.NetworkMode = (RegistrationMode)iFormat;
				}
				//WITH ACT option
				currentOperator.PLMNMode = PlmnMode.NotDetermined;
				string strAcT = m.Groups["AcT"].Value;
				string str2GPostfix = config.GetStringOrDefault("2G_POSTFIX", "");
				string str3GPostfix = config.GetStringOrDefault("3G_POSTFIX", "3G");
				// The access technology digit sets PLMNMode and may add a suffix to whichever
				// names are set. For example, with the default 3G_POSTFIX, "+COPS: 0,0,\"Name\",2"
				// gives LongOperatorName "Name 3G". The 2G suffix defaults to empty, so 2G names
				// stay unchanged unless one is configured. Digits other than 0 to 2 leave PLMNMode
				// NotDetermined.
				if (!string.IsNullOrEmpty(strAcT))
				{
					switch (strAcT)
					{
                        case "0":   //GSM
                            {
                                currentOperator.PLMNMode = PlmnMode.DG;
                                if (!string.IsNullOrEmpty(str2GPostfix))
                                {
                                    if (!string.IsNullOrEmpty(currentOperator.LongOperatorName))
                                    {
                                        currentOperator.LongOperatorName = currentOperator.LongOperatorName + " " + str2GPostfix;
                                    }
                                    if (!string.IsNullOrEmpty(currentOperator.ShortOperatorName))
                                    {
                                        currentOperator.ShortOperatorName = currentOperator.ShortOperatorName + " " + str2GPostfix;
                                    }
                                }
                                break;
                            }
                        case "1":   //GSM COMPACT
                            {
                                currentOperator.PLMNMode = PlmnMode.DGCompact;
                                if (!string.IsNullOrEmpty(str2GPostfix))
                                {
                                    if (!string.IsNullOrEmpty(currentOperator.LongOperatorName))
                                    {
                                        currentOperator.LongOperatorName = currentOperator.LongOperatorName + " " + str2GPostfix;
                                    }
                                    if (!string.IsNullOrEmpty(currentOperator.ShortOperatorName))
                                    {
                                        currentOperator.ShortOperatorName = currentOperator.ShortOperatorName + " " + str2GPostfix;
                                    }
                                }
                                break;
                            }
                        case "2":   //UTRAN
                            {
                                if (!string.IsNullOrEmpty(str3GPostfix))
                                {
                                    if (!string.IsNullOrEmpty(currentOperator.LongOperatorName))
                                    {
                                        currentOperator.LongOperatorName = currentOperator.LongOperatorName + " " + str3GPostfix;
                                    }
                                    if (!string.IsNullOrEmpty(currentOperator.ShortOperatorName))
                                    {
                                        currentOperator.ShortOperatorName = currentOperator.ShortOperatorName + " " + str3GPostfix;
                                    }
                                }
                                currentOperator.PLMNMode = PlmnMode.UTran;
                                break;
                            }
					}
				}

				bSuccess=true;
			}
			else
			{
                #region Thread SafeZone
                try
                {
                    string strTemp;
					for (strTemp = "enter while"; !string.IsNullOrEmpty(strTemp); )
                    {
						strTemp = chnl.ReadNonNullReply(200);
					}
                }
                catch { }
                #endregion
            }
			return bSuccess;
		}

		/// <summary>
		/// Updates registerState from the stat field only when CREG_Q_CMD is configured. Stat
		/// values outside 0 to 5 leave the state unchanged, which after Refresh means Unknown.
		/// </summary>
		protected void ReadRegistrationState(AtChannel iChannel)
		{
			string strQCmd = config.GetStringOrDefault("CREG_Q_CMD", "");
			if (!string.IsNullOrEmpty(strQCmd))
			{
				string sReply = iChannel.SendCommand(strQCmd, config.GetIntOrDefault("CREG_TO", 1000));
				// The optional lac and cid groups accept letters, digits, spaces and '+'. When they
				// fail to match, the optional part is skipped, but the "$" anchor then needs the
				// line to end after stat.
				Match m = Regex.Match(sReply, config.GetStringOrDefault("CREG_REP", "^(\\+CREG:\\s*)\\s*(?<n>\\d+)\\s*,\\s*(?<stat>\\d+)(\\s*,\\s*\"(?<lac>[a-zA-Z0-9 +]+)\"\\s*,\\s*\"(?<cid>[a-zA-Z0-9 +]+)\")?$"));
				if (m.Success)
				{
					int stat = int.Parse(m.Groups["stat"].Value);
					switch (stat)
					{
						case 0:
							registerState = NetworkRegistrationState.NotRegistered;
							break;
						case 1:
							registerState = NetworkRegistrationState.RegisteredHomeNetwork;
							break;
						case 2:
							registerState = NetworkRegistrationState.NotRegisteredSearching;
							break;
						case 3:
							registerState = NetworkRegistrationState.RegistrationDenied;
							break;
						case 4:
							registerState = NetworkRegistrationState.Unknown;
							break;
						case 5:
							registerState = NetworkRegistrationState.RegisteredRoaming;
							break;
					}
				}
				int i;
				// Error detection here goes through the driver rather than the channel. CheckOk is
				// skipped for error replies, and non-matching non-error replies still reach
				// CheckOk.
				if (!driver.TryParseError(sReply, out i))
				{
					iChannel.CheckOk();
				}
			}
		}

		/// <summary>
		/// Requires both the functionality feature flag and a query command; a non-matching reply
		/// that is not an error reply throws.
		/// </summary>
		protected void ReadPhoneFunctionality(AtChannel iChannel)
		{
			string strGet = config.GetStringOrDefault("CFUN_Q_CMD", "");
			if (HasPhoneFunctionality && !string.IsNullOrEmpty(strGet))
			{
				string strResp = iChannel.Query(strGet);
				Match m = Regex.Match(strResp, config.GetStringOrDefault("CFUN_Q_REP", "^(\\+CFUN:\\s*)?(?<mode>\\d+)"));
				if (m.Success)
				{
					phoneFunctionality = int.Parse(m.Groups["mode"].Value);
					iChannel.CheckOk();
				}
				else
				{
					int i;
					if (!iChannel.TryParseError(strResp, out i))
					{
						throw iChannel.CreateErrorFromReply(strResp);
					}
				}
			}
		}

		/// <summary>
		/// Reads network mode and acquisition order into networkSettings under settingsLock. It
		/// creates an Automatic/Automatic object first, so the getters have a value even when no
		/// query is configured or the reply does not parse.
		/// </summary>
		protected void LoadNetworkSettings(AtChannel iChannel)
		{
			lock (settingsLock)
			{
				string cmd = config.GetStringOrDefault("SYSCONFIG_Q_CMD", "");
				if (networkSettings == null)
				{
					networkSettings = new NetworkSettings(NetworkModePreference.Automatic, AcquisitionOrder.Automatic);
				}
				if (!string.IsNullOrEmpty(cmd))
				{
					string resp = iChannel.SendCommand(cmd, config.GetIntOrDefault("SYSCONFIG_CMD_TO", 1000));
					if (Log.IsDebug)
					{
						Log.LogDebug("LoadDeviceConfigurationSettings: Response to {0}: {1}", cmd, resp);
					}

					// With SYSCONFIG_Q_REP unset, the pattern is empty and matches any reply, so
					// no group has a value and only CheckOk runs.
					Match m = Regex.Match(resp, config.GetStringOrDefault("SYSCONFIG_Q_REP", ""));
					if (m.Success)
					{
						if (Log.IsDebug)
						{
							Log.LogDebug("LoadDeviceConfigurationSettings: Parsing successfully.");
						}
						// The reply pattern decides the layout. If it names an acqorder group,
						// mode and order are read from separate groups. If not, the single mode
						// value is run through both maps; with the default maps, "2" gives mode
						// Automatic and order WCDMAFirst.
						if(config.GetStringOrDefault("SYSCONFIG_Q_REP","").Contains("acqorder"))
						{
							if (m.Groups["mode"] != null && m.Groups["mode"].Value != null && m.Groups["mode"].Value.Length > 0)
							{
								networkSettings.Mode = ParseNetworkSelectionMode(m.Groups["mode"].Value);
							}
							if (m.Groups["acqorder"] != null && m.Groups["acqorder"].Value != null && m.Groups["acqorder"].Value.Length > 0)
							{
								networkSettings.AcqOrder = ParseAcquisitionOrder(m.Groups["acqorder"].Value);
							}
						}
						else
						{
							if(m.Groups["mode"]!=null && m.Groups["mode"].Value!=null && m.Groups["mode"].Value.Length>0)
							{
								networkSettings.Mode=ParseNetworkSelectionMode(m.Groups["mode"].Value);
								networkSettings.AcqOrder=ParseAcquisitionOrder(m.Groups["mode"].Value);
							}
						}
						iChannel.CheckOk();
					}
					else
					{
						Log.LogError("LoadDeviceConfigurationSettings: Parsing error.");
					}
				}
			}
		}

		/// <summary>
		/// Callers must pass an AtChannel. The order matters: indicators come first, and the
		/// dedicated battery and signal commands run only if those values are still -1 afterwards.
		/// The whole sequence holds SyncRoot, so other users of the channel cannot interleave
		/// commands. An exception from any reader stops the sequence and leaves later values at
		/// their reset state.
		/// </summary>
		public virtual void Refresh(Channel iChannel)
		{
			var chnl = (AtChannel)iChannel;

			lock (chnl.SyncRoot)
			{
				batteryCharge = -1;
				signalQuality = -1;
				unreadSms = -1;
				currentOperator = null;
				registerState = NetworkRegistrationState.Unknown;
				if (batteryIndex != -1 || signalIndex != -1)
				{
					ReadIndicators(chnl);
				}
				if (batteryCharge == -1)
				{
					ReadBatteryCharge(chnl);
				}
				if (signalQuality == -1)
				{
					ReadSignalQuality(chnl);
				}
				if (unreadSms == -1)
				{
					ReadUnreadSms(chnl);
				}
				ReadRegistrationState(chnl);
				// currentOperator was just cleared above, so the operator query runs on every
				// Refresh.
				if (currentOperator == null)
				{
					GetCurrentOperator(iChannel);
				}
				ReadPhoneFunctionality(chnl);
				LoadNetworkSettings(chnl);
			}
		}

		public virtual int BatteryCharge
		{
			get
			{
				return batteryCharge;
			}
		}

		public virtual int SignalQuality
		{
			get
			{
				return signalQuality;
			}
		}

		public virtual int UnreadSms
		{
			get
			{
				return unreadSms;
			}
		}

		public virtual int PhoneFunctionality
		{
			get
			{
				return phoneFunctionality;
			}
		}

		public virtual bool FlightMode
		{
			get
			{
				// True only when flight mode is supported and the last known functionality equals
				// the configured flight-mode level.
				return (HasFlightMode && phoneFunctionality == config.GetIntOrDefault("FUNCTIONALITY_FLIGHT_MODE", -1));
			}
		}

		/// <summary>
		/// Resets the modem's unread-SMS counter when a reset command is configured. The template's
		/// {act} becomes 0 and ",{value}" is removed, so the default becomes "AT$BQMGC=0". On a
		/// matching reply it clears the cached count to -1 until the next Refresh. Returns false
		/// when no command is configured.
		/// </summary>
		public virtual bool ApplySettings(Channel iChannel)
		{
			var chnl = (AtChannel)iChannel;

			string cmd = "";
			bool res = false;
			if (config.GetStringOrDefault(("RESET_UNREAD_SMS_COUNTER_CMD"), "") != "")
			{
				cmd = config.GetStringOrDefault("RESET_UNREAD_SMS_COUNTER_CMD", "AT$BQMGC={act},{value}");
				cmd = cmd.Replace("{act}", "0");
				cmd = cmd.Replace(",{value}", "");
				string sResp = chnl.Query(cmd);
				Match m = Regex.Match(sResp, config.GetStringOrDefault("RESET_UNREAD_SMS_COUNTER_REP", "OK"));
				res = m.Success;
				if (res)
				{
					unreadSms = -1;
				}
			}
			return res;
		}

		public virtual IOperatorInfo CurrentOperator
		{
			get
			{
				return currentOperator;
			}
		}

		public virtual bool Roaming
		{
			get
			{
				return (registerState == NetworkRegistrationState.RegisteredRoaming);
			}
		}

		public virtual NetworkRegistrationState RegisterState
		{
			get
			{
				return registerState;
			}
		}

		/// <summary>
		/// Reads under settingsLock so the value is not taken while LoadNetworkSettings replaces
		/// it; Automatic when nothing was loaded yet.
		/// </summary>
		public virtual NetworkModePreference NetworkSelectionMode
		{
			get
			{
				lock (settingsLock)
				{
					if (networkSettings != null)
					{
						return networkSettings.Mode;
					}
					return NetworkModePreference.Automatic;
				}
			}
		}

		public virtual AcquisitionOrder NetworkAcquisitionMode
		{
			get
			{
				lock (settingsLock)
				{
					if (networkSettings != null)
					{
						return networkSettings.AcqOrder;
					}
					return AcquisitionOrder.Automatic;
				}
			}
		}

		public bool HasBatterySupport
		{
			get
			{
				return config.IsTrue("HAS_BATTERY");
			}
		}

		/// <summary>
		/// Once the flag has been seen true, this returns true for the rest of the object's life,
		/// even if the config later says otherwise.
		/// </summary>
		public bool HasOperatorSelection
		{
			get
			{
				if (config.IsTrue("HAS_OPERATOR_SELECTION"))
				{
					this.operatorSelectionCached = true;
				}
				return this.operatorSelectionCached;
			}
		}

		public bool NeedSuspendDiscoveryForOperatorsList
		{
			get
			{
				return config.IsTrue("SUSPEND_DISC_OPERATORLIST");
			}
		}

		/// <summary>
		/// Returns an empty array unless HasOperatorSelection has already returned true, and null
		/// when anything throws. Each entry is a string of five quoted, comma-separated fields:
		/// status, long name, short name, code, access technology. For example,
		/// (2,"Long","Short","12345",2) gives "2","Long","Short","12345","2" with each field in
		/// double quotes.
		/// </summary>
		public string[] GetAvailableOperators(Channel iChannel)
		{
			ArrayList ret = new ArrayList();
			if (operatorSelectionCached == false)
			{
				return new string[0];
			}
			try
			{
				#region Default (E71)
				var chnl = (AtChannel)iChannel;

				// Timeouts come from the config as strings and are parsed with int.Parse, so a
				// non-numeric value throws and the catch below returns null.
				int iTimeout = int.Parse(config.GetStringOrDefault("COPSQL_TO", "60000"));

				string response = chnl.SendCommand(config.GetStringOrDefault("COPSQL_CMD", "AT+COPS=?"), iTimeout);
				if (config.GetStringOrDefault("COPSQL_BUSY_REP", "").Length > 0) // COPSQL_BUSY_REP element
				{
					int nDelay = config.GetIntOrDefault("COPSQL_BUSY_DELAY", 1000);
					// The busy retry count is total wait divided by delay: with the defaults,
					// 60000/1000 gives up to 60 retries of one second each. A delay of 0 makes
					// this division throw, which also ends in null.
					int iDelayCount = config.GetIntOrDefault("COPSQL_BUSY_TIMEOUT", 60000) / nDelay;
					for (int i = 0; i < iDelayCount; i++)
					{
						Match matchBusy = Regex.Match(response, config.GetStringOrDefault("COPSQL_BUSY_REP", "ERROR"));
						if (!matchBusy.Success)
						{
							break;
						}
						Thread.Sleep(nDelay);
						response = chnl.SendCommand(config.GetStringOrDefault("COPSQL_CMD", "AT+COPS=?"), iTimeout);
					}
				}
				Match m = Regex.Match(response, config.GetStringOrDefault("COPSQL_REP", "\\((?<opStatus>\\d*)\\s*,\\s*\"{0,1}(?<name>[^\"]*)\"{0,1}\\s*,\\s*\"\\s*(?<shortname>[^\"]*)\\s*\"\\s*,\\s*\"\\s*(?<opCode>\\w*)\"\\s*,{0,1}(?<Act>\\d*){0,1}\\)"));
				// In multi-line mode each operator arrives as a separate reply line, read until
				// one no longer matches the pattern. Otherwise all operators are matched
				// repeatedly within the single reply.
				if (config.GetBoolOrDefault("COPSQL_MULTIPLE_LINE", false))
				{
					while (m.Success)
					{
						string iStatus = m.Groups["opStatus"].Value;
						string name = m.Groups["name"].Value;
						string shortName = m.Groups["shortname"].Value;
						string code = m.Groups["opCode"].Value;
						// An empty access-technology group is reported as "0".
						string act = m.Groups["Act"].Value == "" ? "0" : m.Groups["Act"].Value;
						ret.Add(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"", iStatus, name, shortName, code, act));

						response = chnl.ReadNonNullReply(iTimeout);
						m = Regex.Match(response, config.GetStringOrDefault("COPSQL_REP", "\\((?<opStatus>\\d*)\\s*,\\s*\"{0,1}(?<name>[^\"]*)\"{0,1}\\s*,\\s*\"\\s*(?<shortname>[^\"]*)\\s*\"\\s*,\\s*\"\\s*(?<opCode>\\w*)\"\\s*,{0,1}(?<Act>\\d*){0,1}\\)"));
					}
				}
				else
				{
					while (m.Success)
					{
						string iStatus = m.Groups["opStatus"].Value;
						string name = m.Groups["name"].Value;
						string shortName = m.Groups["shortname"].Value;
						string code = m.Groups["opCode"].Value;
						string act = m.Groups["Act"].Value == "" ? "0" : m.Groups["Act"].Value;
						ret.Add(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"", iStatus, name, shortName, code, act));

						m = m.NextMatch();
					}
				}
				#endregion
			}
			catch (Exception ex)
			{
				Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
				return null;
			}
			return (string[])ret.ToArray(typeof(string));
		}

		/// <summary>
		/// An empty or null code selects automatic mode. Otherwise the code fills the manual
		/// template, and the access technology is appended only when HAS_COPS_ACT_OPTION is set and
		/// plmnType is not -1: code "12345" with plmnType 2 gives AT+COPS=1,2,"12345",2.
		/// </summary>
		public bool SelectOperator(Channel iChannel, string operatorCode, int plmnType)
		{
			var chnl = (AtChannel)iChannel;

			int iTimeout = int.Parse(config.GetStringOrDefault("COPS_TO", "25000"));
			#region Default (E71)
			string cmd = "";
			if ((operatorCode != null) && (operatorCode.Length > 0))
			{
				cmd = config.GetStringOrDefault("COPSMANUAL_CMD", "AT+COPS=1,2,\"{codeoperator}\"");
				cmd = cmd.Replace("{codeoperator}", operatorCode);
				if (config.GetBoolOrDefault("HAS_COPS_ACT_OPTION", false))
				{
					if (plmnType != -1)
					{
						cmd += string.Format(",{0}", plmnType);
					}
				}
			}
			else
			{
				cmd = config.GetStringOrDefault("COPSAUTO_CMD", "AT+COPS=0");
			}
			string sResp = chnl.SendCommand(cmd, iTimeout);
			bool isSelectionComplete = Regex.Match(sResp, config.GetStringOrDefault("COPS_REP", "OK")).Success;

            // The long-alphanumeric format command is sent after every selection attempt. Its
            // reply is ignored, and the return value reflects only the selection reply.
            cmd = config.GetStringOrDefault("COPS_LONGALPHA_CMD", "AT+COPS={codelong},0");
            cmd = cmd.Replace("{codelong}", "3");
            chnl.SendCommand(cmd, iTimeout);

			return isSelectionComplete;
			#endregion
		}

		/// <summary>
		/// Evaluated once. Support needs at least one stored band value and one stored band name.
		/// The arrays are sized one less than the number of split elements, and only non-empty
		/// elements are stored. Any exception, such as a non-numeric band value, leaves support
		/// false.
		/// </summary>
		public bool HasRadioBandSelection
		{
			get
			{
				if (!radioBandsChecked)
				{
					#region determine HasRadioBandSelection

					try
					{
						int iAllowedBasicLen = 0;
						int iInfoBasicLen = 0;

						string[] allowedElements = config.GetSplitStringsUnique("ALLOWED_RADIO_BANDS", true, ',');
						if ((allowedElements != null) && (allowedElements.Length > 1))
						{
							this.radioBandValues = new int[allowedElements.Length - 1];

							foreach (string allowedElement in allowedElements)
							{
								if ((allowedElement != null) && (allowedElement.Length > 0))
								{
									this.radioBandValues[iAllowedBasicLen++] = int.Parse(allowedElement);
								}
							}
						}
						{
							string[] InfoElements = config.GetSplitStringsUnique("INFO_RADIO_BANDS", true, ',');
							if ((InfoElements != null) && (InfoElements.Length > 1))
							{
								this.radioBandNames = new string[InfoElements.Length - 1];

								foreach (string InfoElement in InfoElements)
								{
									if ((InfoElement != null) && (InfoElement.Length > 0))
									{
										this.radioBandNames[iInfoBasicLen++] = InfoElement;
									}
								}
							}

							if ((iAllowedBasicLen > 0) && (iInfoBasicLen > 0))
							{
								this.radioBandSelectionSupported = true;
							}
						}
					}
					catch (Exception)
					{
						this.radioBandSelectionSupported = false;
					}
					this.radioBandsChecked = true;
					#endregion
				}
				return this.radioBandSelectionSupported;
			}
		}

		/// <summary>
		/// Tests the field rather than HasRadioBandSelection, so it returns -1 until that property
		/// has been read as true. It also returns -1 when the reply does not match or anything
		/// throws, all errors being swallowed.
		/// </summary>
		public int ReadSelectedRadioBand(Channel iChannel)
		{
			int res = -1;
			if (radioBandSelectionSupported)
			{
				var chnl = (AtChannel)iChannel;
				try
				{
					#region Thread SafeZone
					try
					{
						chnl.SetCharset("GSM");
					}
					catch { }
					try
					{
						string sRequest = config.GetStringOrDefault("SCFGQ_CMD", "AT^SCFG=\"Radio/Band\"");
						string sReply = chnl.SendCommand(sRequest, int.Parse(config.GetStringOrDefault("SCFGQ_TO", "5000")));
						Match m = Regex.Match(sReply, config.GetStringOrDefault("SCFGQ_REP", "^\\^SCFG:\\s*\"?(?<name>[^\",]*)\"?,\"?(?<preferred>\\d+)\"?,\"?(?<allowed>\\d+)\"?"));
						if (m.Success)
						{
							// Only the preferred band value is returned; the allowed value in the
							// same reply is ignored.
							res = int.Parse(m.Groups["preferred"].Value);
						}
					}
					finally
					{
						try
						{
							chnl.SetCharset(((AtDriver)((Channel)chnl).Driver).EncodingName);
						}
						catch { }
					}
					#endregion
				}
				catch { }
			}
			return res;
		}

		public bool HasNetworkSelection
		{
			get
			{
				return (!string.IsNullOrEmpty(config.GetStringOrDefault("SYSCONFIG_CMD", "")));
			}
		}

		public int[] RadioBandsValueList
		{
			get
			{
				return radioBandValues;
			}
		}

		public string[] RadioBandsNameList
		{
			get
			{
				return radioBandNames;
			}
		}

		/// <summary>
		/// Like ReadSelectedRadioBand, this needs HasRadioBandSelection to have been read first. A
		/// null allowed value becomes "15". The result is whether the reply matched the pattern,
		/// and CheckOk is called afterwards either way. Errors other than charset switching
		/// propagate, with the charset restored in finally.
		/// </summary>
		public bool SetRadioBands(Channel iChannel, string preferred, string allowed)
		{
			var chnl = (AtChannel)iChannel;

			bool ret = false;
			if (radioBandSelectionSupported)
			{
				#region Thread SafeZone
				try
				{
					chnl.SetCharset("GSM");
				}
				catch { }
				try
				{
					int iTimeout = int.Parse(config.GetStringOrDefault("SCFG_TO", "5000"));
					string commSCFG = config.GetStringOrDefault("SCFG_CMD", "AT^SCFG=\"Radio/Band\",\"{preferred}\",\"{allowed}\"");
					commSCFG = commSCFG.Replace("{preferred}", preferred);
					if (allowed != null)
					{
						commSCFG = commSCFG.Replace("{allowed}", allowed);
					}
					else
					{
						commSCFG = commSCFG.Replace("{allowed}", "15");
					}
					string responseSCFG = chnl.SendCommand(commSCFG, iTimeout);
					Match mSCFG = Regex.Match(responseSCFG, config.GetStringOrDefault("SCFG_REP", "^\\^SCFG:\\s*\"?(?<name>[^\",]*)\"?,\"?(?<preferred>\\d+)\"?,\"?(?<allowed>\\d+)\"?"));
					ret = mSCFG.Success;

					chnl.CheckOk();
				}
				finally
				{
					try
					{
						chnl.SetCharset(((AtDriver)((Channel)chnl).Driver).EncodingName);
					}
					catch { }
				}
				#endregion
			}
			return ret;
		}

		/// <summary>
		/// Rebuilds the value-to-mode map from SYSCONFIG_MODE_MAP on each call, with entries of the
		/// form {value, CATEGORY}. Unknown category names map to Automatic. A value listed twice
		/// makes Dictionary.Add throw. A mode absent from the map returns Automatic, so with the
		/// defaults "13" gives GSMOnly and "7" gives Automatic.
		/// </summary>
		protected NetworkModePreference ParseNetworkSelectionMode(string mode)
		{
			Match m = Regex.Match(config.GetStringOrDefault("SYSCONFIG_MODE_MAP", "{2, AUTOMATIC}, {14, WCDMAONLY}, {13, GSMONLY}"), @"{(?<val>[^,]*)\s*,\s*(?<cat>[^,]*)}");
			Dictionary<string, NetworkModePreference> map = new Dictionary<string, NetworkModePreference>();

			while (m.Success)
			{
				string strCat = m.Groups["cat"].Value;
				string strVal = m.Groups["val"].Value;
				NetworkModePreference level = NetworkModePreference.Automatic;
				if ((strCat!=null)&&(strCat.Length > 0))
				{
					switch (strCat)
					{
						case "AUTOMATIC":
							level = NetworkModePreference.Automatic;
							break;
						case "WCDMAONLY":
							level = NetworkModePreference.WCDMAOnly;
							break;
						case "GSMONLY":
							level = NetworkModePreference.GSMOnly;
							break;
						case "UNKNOWN":
							level = NetworkModePreference.Unknown;
							break;
					}
				}
				if ((strVal != null) && (strVal.Length > 0))
				{
					map.Add(strVal, level);
				}
				m = m.NextMatch();
			}

			if (map.ContainsKey(mode))
			{
				return map[mode];
			}
			return NetworkModePreference.Automatic;
		}

		/// <summary>
		/// Same scheme for acquisition order. With the default map, "1" gives GSMFirst and a value
		/// not in the map gives Automatic.
		/// </summary>
		protected AcquisitionOrder ParseAcquisitionOrder(string acqOrder)
		{
			Match m = Regex.Match(config.GetStringOrDefault("SYSCONFIG_ACQORDER_MAP", "{0, AUTOMATIC}, {1, GSMFIRST}, {2, WCDMAFIRST}"), @"{(?<val>[^,]*)\s*,\s*(?<cat>[^,]*)}");
			Dictionary<string, AcquisitionOrder> map = new Dictionary<string, AcquisitionOrder>();

			while (m.Success)
			{
				string strCat = m.Groups["cat"].Value;
				string strVal = m.Groups["val"].Value;
				AcquisitionOrder acq = AcquisitionOrder.Automatic;
				if ((strCat != null) && (strCat.Length > 0))
				{
					switch (strCat)
					{
						case "AUTOMATIC":
							acq = AcquisitionOrder.Automatic;
							break;
						case "WCDMAFIRST":
							acq = AcquisitionOrder.WCDMAFirst;
							break;
						case "GSMFIRST":
							acq = AcquisitionOrder.GSMFirst;
							break;
						case "UNKNOWN":
							acq = AcquisitionOrder.Unknown;
							break;
					}
				}
				if ((strVal != null) && (strVal.Length > 0))
				{
					map.Add(strVal, acq);
				}
				m = m.NextMatch();
			}

			if (map.ContainsKey(acqOrder))
			{
				return map[acqOrder];
			}
			return AcquisitionOrder.Automatic;
		}

		/// <summary>
		/// Reverse map: the UNMAP strings list {CATEGORY, value}, so here the regex group named val
		/// holds the category and cat holds the command value. A mode missing from the map falls
		/// back to the Automatic entry. If that entry is absent too, the lookup throws
		/// KeyNotFoundException, and a category listed twice makes Add throw.
		/// </summary>
		protected string FormatNetworkSelectionMode(NetworkModePreference mode)
		{
			Match m = Regex.Match(config.GetStringOrDefault("SYSCONFIG_MODE_UNMAP", "{AUTOMATIC, 2}, {WCDMAONLY, 14}, {GSMONLY, 13}"), @"{(?<val>[^,]*)\s*,\s*(?<cat>[^,]*)}");
			Dictionary<NetworkModePreference, string> map = new Dictionary<NetworkModePreference, string>();

			while (m.Success)
			{
				string strVal = m.Groups["cat"].Value;
				string strCat = m.Groups["val"].Value;
				NetworkModePreference level = NetworkModePreference.Automatic;
				if ((strCat != null) && (strCat.Length > 0))
				{
					switch (strCat)
					{
						case "AUTOMATIC":
							level = NetworkModePreference.Automatic;
							break;
						case "WCDMAONLY":
							level = NetworkModePreference.WCDMAOnly;
							break;
						case "GSMONLY":
							level = NetworkModePreference.GSMOnly;
							break;
						case "UNKNOWN":
							level = NetworkModePreference.Unknown;
							break;
					}
				}
				if ((strVal != null) && (strVal.Length > 0))
				{
					map.Add(level, strVal);
				}
				m = m.NextMatch();
			}

			if (map.ContainsKey(mode))
			{
				return map[mode];
			}
			return map[NetworkModePreference.Automatic];
		}

		protected string FormatAcquisitionOrder(AcquisitionOrder acqOrder)
		{
			// By default all three acquisition orders format to "3", so the order has no effect on
			// the command unless SYSCONFIG_ACQORDER_UNMAP is configured.
			Match m = Regex.Match(config.GetStringOrDefault("SYSCONFIG_ACQORDER_UNMAP", "{AUTOMATIC, 3}, {GSMFIRST, 3}, {WCDMAFIRST, 3}"), @"{(?<val>[^,]*)\s*,\s*(?<cat>[^,]*)}");
			Dictionary<AcquisitionOrder, string> map = new Dictionary<AcquisitionOrder, string>();

			while (m.Success)
			{
				string strVal = m.Groups["cat"].Value;
				string strCat = m.Groups["val"].Value;
				AcquisitionOrder acq = AcquisitionOrder.Automatic;
				if ((strCat != null) && (strCat.Length > 0))
				{
					switch (strCat)
					{
						case "AUTOMATIC":
							acq = AcquisitionOrder.Automatic;
							break;
						case "WCDMAFIRST":
							acq = AcquisitionOrder.WCDMAFirst;
							break;
						case "GSMFIRST":
							acq = AcquisitionOrder.GSMFirst;
							break;
						case "UNKNOWN":
							acq = AcquisitionOrder.Unknown;
							break;
					}
				}
				if ((strVal != null) && (strVal.Length > 0))
				{
					map.Add(acq, strVal);
				}
				m = m.NextMatch();
			}

			if (map.ContainsKey(acqOrder))
			{
				return map[acqOrder];
			}
			return map[AcquisitionOrder.Automatic];
		}

		/// <summary>
		/// Does nothing and returns false unless SYSCONFIG_CMD is configured. On a matching reply
		/// it stores the requested values, then re-reads them with LoadNetworkSettings, which may
		/// replace them with what the modem reports. CheckOk runs whether or not the reply matched.
		/// </summary>
		public bool SetNetworkSelection(Channel iChannel, NetworkModePreference mode, AcquisitionOrder acqOrder)
		{
			var chnl = (AtChannel)iChannel;

			bool ret = false;

			if (HasNetworkSelection)
			{
				string strComm = config.GetStringOrDefault("SYSCONFIG_CMD", "");
				if (!string.IsNullOrEmpty(strComm))
				{
					int iTimeout = int.Parse(config.GetStringOrDefault("SYSCONFIG_CMD_TO", "1000"));
					// A template with only a {mode} slot carries one value. An Automatic mode
					// paired with GSMFirst or WCDMAFirst sends the acquisition-order value there
					// instead of the mode value. Templates with both slots get each value in its
					// own slot.
					if (!strComm.Contains("{acqorder}"))
					{
						if (mode == NetworkModePreference.Automatic)
						{
							if (acqOrder == AcquisitionOrder.GSMFirst || acqOrder == AcquisitionOrder.WCDMAFirst)
							{
								strComm = strComm.Replace("{mode}", FormatAcquisitionOrder(acqOrder));
							}
							else
							{
								strComm = strComm.Replace("{mode}", FormatNetworkSelectionMode(mode));
							}
						}
						else
						{
							strComm = strComm.Replace("{mode}", FormatNetworkSelectionMode(mode));
						}
					}
					else
					{
						strComm = strComm.Replace("{mode}", FormatNetworkSelectionMode(mode));
						strComm = strComm.Replace("{acqorder}", FormatAcquisitionOrder(acqOrder));
					}
					// Roaming and service-domain slots are filled with the fixed values 2 and 4.
					// For a template "X={mode},{acqorder},{roam},{srvdomain}" and the defaults,
					// GSMOnly with GSMFirst gives "X=13,3,2,4".
					strComm = strComm.Replace("{roam}", "2");
					strComm = strComm.Replace("{srvdomain}", "4");
					string resp = chnl.SendCommand(strComm, iTimeout);
					Match mSysConf = Regex.Match(resp, config.GetStringOrDefault("SYSCONFIG_REP", "OK"));
					if (mSysConf.Success)
					{
						if (networkSettings == null)
						{
							networkSettings = new NetworkSettings(mode, acqOrder);
						}
						else
						{
							networkSettings.Mode = mode;
							networkSettings.AcqOrder = acqOrder;
						}
						LoadNetworkSettings(chnl);
						ret = true;
					}
					chnl.CheckOk();
				}
			}
			return ret;
		}

		/// <summary>
		/// Re-sends the last loaded or set network settings; returns false when none exist yet.
		/// settingsLock is held across the call, and LoadNetworkSettings takes it again on the same
		/// thread, which C# lock allows.
		/// </summary>
		public bool ResetModem(Channel iChannel)
		{
			lock (settingsLock)
			{
				if (networkSettings == null)
				{
					return false;
				}
				return SetNetworkSelection(iChannel, networkSettings.Mode, networkSettings.AcqOrder);
			}
		}

		public bool HasSendSpecificCommandsOnClose
		{
			get
			{
				return !string.IsNullOrEmpty(config.GetStringOrDefault("QUIT_APP_CMD", ""));
			}
		}

		/// <summary>
		/// Sends the configured quit-app command and reports whether its reply matched. QUIT_APP_TO
		/// must hold an integer whenever QUIT_APP_CMD is set, because its default is empty and
		/// int.Parse would throw. Returns false when the command is not configured.
		/// </summary>
		public bool ConnectModem(Channel iChannel)
		{
			var chnl = (AtChannel)iChannel;

			if (chnl != null)
			{
				bool result = false;
				string strQuitApp = config.GetStringOrDefault("QUIT_APP_CMD", "");
				if (!string.IsNullOrEmpty(strQuitApp))
				{
					int iTimeout = int.Parse(config.GetStringOrDefault("QUIT_APP_TO", ""));
					Log.LogInfo("SendSpecificCommandsOnClose: {0}/{1}", strQuitApp, iTimeout);
					result = Regex.Match(chnl.SendCommand(strQuitApp, iTimeout), config.GetStringOrDefault("QUIT_APP_REP", "OK")).Success;
					chnl.CheckOk();
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Sticky like HasOperatorSelection: once the flag has been true, it stays true.
		/// </summary>
		public bool HasPhoneFunctionality
		{
			get
			{
				if (config.IsTrue("HAS_PHONE_FUNCTIONALITY"))
				{
					phoneFunctionalityCached = true;
				}
				return phoneFunctionalityCached;
			}
		}

		public bool HasFlightMode
		{
			get
			{
				// Flight mode requires functionality support; once seen true, it also stays true.
				if ((HasPhoneFunctionality) && (config.IsTrue("HAS_FLIGHT_MODE")))
				{
					flightModeCached = true;
				}
				return flightModeCached;
			}
		}

		/// <summary>
		/// Uses the flight-mode level to enable and the full level to disable. If the chosen level
		/// is not configured (-1), it returns false without sending anything.
		/// </summary>
		public bool SetFlightMode(Channel iChannel, bool enable)
		{
			if (!HasFlightMode)
			{
				return false;
			}
			int mode = enable ? config.GetIntOrDefault("FUNCTIONALITY_FLIGHT_MODE", -1) : config.GetIntOrDefault("FUNCTIONALITY_FULL", -1);
			return mode != -1 && SetFunctionality(iChannel, mode);
		}

		/// <summary>
		/// Switches to minimum functionality only when that level is configured and
		/// DETACH_ON_SUSPEND_EXIT is set; otherwise it sends nothing and reports success.
		/// </summary>
		public bool SaveSettings(Channel iChannel)
		{
			int mode = config.GetIntOrDefault("FUNCTIONALITY_MINIMUM", -1);
			if (mode != -1 && config.GetBoolOrDefault("DETACH_ON_SUSPEND_EXIT", false))
			{
				return SetFunctionality(iChannel, mode);
			}
			return true;
		}

		/// <summary>
		/// When the first reply does not match CFUN_REP, one more non-empty reply is read and
		/// tested, so a matching line that arrives later still counts. The cached
		/// phoneFunctionality changes only on a match. CheckOk runs whenever a command was sent.
		/// </summary>
		public bool SetFunctionality(Channel iChannel, int mode)
		{
			var chnl = (AtChannel)iChannel;

			bool result = false;
			if (HasPhoneFunctionality)
			{
				string cmd = config.GetStringOrDefault("CFUN_CMD", "");
				if (!string.IsNullOrEmpty(cmd))
				{
					int iTimeout = int.Parse(config.GetStringOrDefault("CFUN_TO", "1000"));
					cmd = cmd.Replace("{mode}", mode.ToString());
					string response = chnl.SendCommand(cmd, iTimeout);
					string checkReply = config.GetStringOrDefault("CFUN_REP", "OK");
					if (Regex.Match(response, checkReply).Success)
					{
						phoneFunctionality = mode;
						result = true;
					}
					else
					{
						response = chnl.ReadNonNullReply(iTimeout);
						if (Regex.Match(response, checkReply).Success)
						{
							phoneFunctionality = mode;
							result = true;
						}
					}
					chnl.CheckOk();
				}
			}
			return result;
		}

		/// <summary>
		/// Mutable pair of mode and acquisition order. Instances are shared through networkSettings
		/// and changed in place by LoadNetworkSettings and SetNetworkSelection, so readers should
		/// go through the controller's locked getters.
		/// </summary>
		public class NetworkSettings
		{
			private NetworkModePreference selectionMode;
			private AcquisitionOrder acquisitionOrder;
			public NetworkModePreference Mode
			{
				get
				{
					return selectionMode;
				}
				set
				{
					selectionMode = value;
				}
			}

			public AcquisitionOrder AcqOrder
			{
				get
				{
					return acquisitionOrder;
				}
				set
				{
					acquisitionOrder = value;
				}
			}

			public NetworkSettings(NetworkModePreference mode, AcquisitionOrder acqOrder)
			{
				selectionMode = mode;
				acquisitionOrder = acqOrder;
			}
		}
	}
}
