/*
 * Drives an AT-command modem. The constructor reads timeouts, busy error codes, an error regex and
 * three sets of unsolicited reply keys from the driver's main ini section. When an AT channel is
 * initialised, InitChannel queries the device's identity and charset, then starts each optional
 * service API that its ini flag enables. A service whose start-up check on the channel fails is
 * left null, so its property returns null. Reply lines are sorted by prefix with IsUnsolicited and
 * IsMustReadNextLine, and TryParseError turns an error line into a numeric code that GetErrorText,
 * GetErrorClass and TryLockSharedChannel can take. MMS sending is the exception: its API is built
 * lazily, on first access of MmsSendApi.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using App.Configuration;
using App.Connectivity;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts.Sim;
using App.Contacts2;
using App.Core;
using App.Device;
using App.Hotspots;
using App.Ndis;
using App.Storage;
using App.SyncAt;
using AutoClickHazardousDevice;
using CountedFields;
using Devices;
using DriveSwitching;
using SmartConnect;

namespace App.Modem {
	public class AtDriver : PhoneDriver
	{
		/// <summary>
		/// Timeouts and delay are read once in the constructor from WRITE_TIMEOUT, BUSY_TIMEOUT,
		/// REPLY_TIMEOUT and COMMAND_DELAY, with defaults of 1000, 60000, 2000 and 20.
		/// </summary>
		protected int writeTimeOut;
		protected int busyTimeout;
		protected int replyTimeout;
		protected string unsolicitedSeparator;
		protected int commandDelay;
		/// <summary>
		/// Boxed ints parsed from BUSY_ERROR_IDS. TryLockSharedChannel only tests whether a code is
		/// in this list.
		/// </summary>
		protected ArrayList busyErrorIds;
		/// <summary>
		/// Regex text for TryParseError. If it has a named group called result, that group carries
		/// the numeric error code.
		/// </summary>
		protected string errorPattern;
		/// <summary>
		/// These three tables serve as sets: only their keys are used, and every value is null.
		/// </summary>
		protected Hashtable unsolicitedFormatted;
		protected Hashtable unsolicitedMustReadNextLine;
		protected Hashtable unsolicitedRaw;
		/// <summary>
		/// Set to GSM by the constructor, then replaced in InitChannel by whatever charset the
		/// channel reports.
		/// </summary>
		protected Encoding encoding;
		protected string encodingName;
		protected SyncMlDriver syncMlConnector;
		protected PhonebookApi contactApi;
		
        protected RasService rasApi;
        protected SmsApi smsApi;
		protected ISmsService textoApi;
		protected VoiceCallControl dialApi;
		protected ModemController infoApi;
		protected MuxInitializer muxApi;
		protected NetworkStatus networkApi;
		
        protected MmsTransaction mmsSendApi;
        protected ClockSync dateApi;
        protected SimPinManager pinApi;
        /// <summary>
        /// Holds the result of the single Start call made when MmsSendApi builds mmsSendApi.
        /// MmsSendApi only returns the API while this is true.
        /// </summary>
        protected bool mmsSendReady;
        protected bool driverFlag;
        protected string driverName;

        public static PhoneDriver Create()
        {
            return new AtDriver(null);
        }

        protected AtDriver(IniFile iDrvFile) : base(iDrvFile)
        {
            encodingName = "GSM";
            encoding = EncodingBase.GSM;
            // int.Parse throws a FormatException if the ini value is not a plain integer, so a
            // malformed setting stops construction.
            writeTimeOut = int.Parse(iniFile.MainSection.GetStringOrDefault("WRITE_TIMEOUT", "1000"));
            busyTimeout = int.Parse(iniFile.MainSection.GetStringOrDefault("BUSY_TIMEOUT", "60000"));
            replyTimeout = int.Parse(iniFile.MainSection.GetStringOrDefault("REPLY_TIMEOUT", "2000"));
            commandDelay = int.Parse(iniFile.MainSection.GetStringOrDefault("COMMAND_DELAY", "20"));
            unsolicitedSeparator = iniFile.MainSection.GetStringOrDefault("UNSOLICITED_SEPARATOR", " ");
            busyErrorIds = new ArrayList();

            string temp = iniFile.MainSection.GetStringOrDefault("BUSY_ERROR_IDS", "12,212,-13");
            // Every signed integer in the setting is picked up, so any non-digit character works
            // as a separator. The default "12,212,-13" yields 12, 212 and -13.
            Regex regex = new Regex(@"-?\d+");
            Match m;
            for (m = regex.Match(temp); m.Success; m = m.NextMatch())
                busyErrorIds.Add(int.Parse(m.Value));

            // The default pattern matches a bare "ERROR" line, which has no result group, or "+CME
            // ERROR: n" and "+CMS ERROR: n", where the signed n is captured as result.
            errorPattern = iniFile.MainSection.GetStringOrDefault("ERROR_PATTERN", @"^ERROR$|^\+CM[ES] ERROR: (?<result>-?\d+)$");

            unsolicitedRaw = new Hashtable();
            // Raw entries are whole reply lines, which IsUnsolicited compares exactly. Unlike the
            // two lists below, these are not checked for empty or repeated keys.
            string[] keys = iniFile.MainSection.GetSplitStringsUnique("UNSOLICITED_RAW", true, ',');
            if (keys != null)
                foreach (string key in keys)
                    unsolicitedRaw.Add(key, null);

            unsolicitedFormatted = new Hashtable();
            // Formatted entries are prefix names without the leading + or ^ and without the colon
            // part. For example, CREG matches the reply "+CREG: 1".
            keys = iniFile.MainSection.GetSplitStringsUnique("UNSOLICITED_FORMATED", true, ',');
            if (keys != null)
                foreach (string key in keys)
                {
                    if (string.IsNullOrEmpty(key)) continue;
                    // Hashtable.Add throws on a key that is already present, so a repeated key is
                    // logged as a warning and skipped instead.
                    if (!unsolicitedFormatted.ContainsKey(key))
                        unsolicitedFormatted.Add(key, null);
                    else
                        Log.LogWarning(string.Format("ATDriver : Key {0} already exists.", key));
                }

            unsolicitedMustReadNextLine = new Hashtable();
            // Keys whose reply line IsMustReadNextLine reports as followed by one more line that
            // belongs to it. They are matched the same way as the formatted keys.
            keys = iniFile.MainSection.GetSplitStringsUnique("UNSOLICITED_MUSTREADNEXTLINE", true, ',');
            if (keys != null)
                foreach (string key in keys)
                {
                    if (string.IsNullOrEmpty(key)) continue;
                    if (!unsolicitedMustReadNextLine.ContainsKey(key))
                        unsolicitedMustReadNextLine.Add(key, null);
                    else
                        Log.LogWarning(string.Format("ATDriver : Key {0} already exists.", key));
                }
        }

        #region MobileDriver Members

        /// <summary>
        /// A non-null warning from the base is returned first. Otherwise the method looks up the
        /// device by SerialNumber and returns the OwnerInfo of the first port that shares at least
        /// one flag with iUsage, has owner text, and is not the port the shared channel is on. It
        /// returns null when no port qualifies or the device is unknown.
        /// </summary>
        public override string GetOwnerInfo(DeviceCatalog.PortFeatures iUsage)
        {
            string warning = base.GetOwnerInfo(iUsage);
            if (warning != null) return warning;

            string portName = null;
            // With no shared channel portName stays null, and the port-name test below then
            // accepts every port.
            if (sharedChannel != null)
                portName = ((AtChannel)sharedChannel).PortName;

            DeviceCatalog.Device2 modem = DeviceCatalog.FindDevice(SerialNumber);
            if (modem != null)
                foreach (DeviceCatalog.Port pi in modem.Ports)
                    if ((pi.Features & iUsage) != DeviceCatalog.PortFeatures.None &&
                        !string.IsNullOrEmpty(pi.OwnerInfo) &&
                        (string.IsNullOrEmpty(portName) || portName != pi.Name))
                        return pi.OwnerInfo;

            return null;
        }

        public override void OnChannelOpened(Channel iChannel)
        {
            // This is an exact type test, so a subclass of AtChannel goes to the base handler,
            // unlike InitChannel, which accepts subclasses.
            if (iChannel.GetType() == typeof(AtChannel))
            {
                // Begin device sync
                string cmd = iniFile.MainSection.GetStringOrDefault("BEGIN_SYNC_CMD", "");
                // A command set for this usage overrides the generic one. The key has the usage
                // value as four uppercase hex digits, so usage 32 reads BEGIN_SYNC_0020_CMD. An
                // empty result means no command is sent.
                cmd = iniFile.MainSection.GetStringOrDefault("BEGIN_SYNC_" + ((int)iChannel.Usage).ToString("X4") + "_CMD", cmd);
                if (!string.IsNullOrEmpty(cmd))
                    ((AtChannel)iChannel).Query(cmd);// Begin device sync
            }
            else base.OnChannelOpened(iChannel);
        }

        public override void OnChannelClosed(Channel iChannel)
        {
            if (iChannel.GetType() == typeof(AtChannel))
            {
                // End device sync
                string cmd = iniFile.MainSection.GetStringOrDefault("END_SYNC_CMD", "");
                // Same lookup as on opening: END_SYNC_CMD, overridden by the per-usage
                // END_SYNC_xxxx_CMD. Nothing is sent when both are empty.
                cmd = iniFile.MainSection.GetStringOrDefault("END_SYNC_" + ((int)iChannel.Usage).ToString("X4") + "_CMD", cmd);
                if (!string.IsNullOrEmpty(cmd))
                    ((AtChannel)iChannel).Query(cmd);// End device sync
            }
            else base.OnChannelClosed(iChannel);
        }

        /// <summary>
        /// Returns true only when iError is one of the configured busy codes. With the default
        /// list, 12, 212 and -13 give true and everything else gives false.
        /// </summary>
        public virtual bool TryLockSharedChannel(int iError)
        {
            return busyErrorIds.Contains(iError);
        }

        public virtual bool IsMustReadNextLine(string iReply)
        {
            // Only lines of at least three characters that start with + or ^ are looked up. The
            // key runs from the second character up to the character before the first colon, or to
            // the end if there is no colon.
            if (iReply.Length > 2 && (iReply[0] == '+' || iReply[0] == '^'))
            {
                int i = iReply.Length - 1;
                int j = iReply.IndexOf(':');
                // Index 0 holds + or ^, so a colon, if found, is always at index 1 or later, and j
                // > 0 just means a colon was found.
                if (j > 0) i = j - 1;
                // Substring(1, i) takes i characters. For "+CREG: 1", j is 5 and i is 4, giving
                // "CREG". For "+RING", i is Length - 1, which gives "RING".
                string key = iReply.Substring(1, i);
                if (unsolicitedMustReadNextLine.ContainsKey(key)) return true;
            }
            return false;
        }

        public virtual bool IsUnsolicited(string iReply)
        {
            // The prefix key is taken exactly as in IsMustReadNextLine, but it is checked against
            // the formatted set.
            if (iReply.Length > 2 && (iReply[0] == '+' || iReply[0] == '^'))
            {
                int i = iReply.Length - 1;
                int j = iReply.IndexOf(':');
                if (j > 0) i = j - 1;
                string key = iReply.Substring(1, i);
                if (unsolicitedFormatted.ContainsKey(key)) return true;
            }

            // This fallback is the only way a line with no + or ^ prefix, or one shorter than
            // three characters, can count as unsolicited: it needs an exact UNSOLICITED_RAW entry.
            return unsolicitedRaw.ContainsKey(iReply);
        }

        /// <summary>
        /// Maps a code from TryParseError to readable text. +CMS codes from 1 to 399 arrive raised
        /// by 1000, so "+CMS ERROR: 42" reaches this method as 1042, "Congestion". Codes with no
        /// case return an empty string, not null.
        /// </summary>
        public virtual string GetErrorText(int iError)
        {
            switch (iError)
            {
                case 1: return "no connection to phone";
                case 2: return "phone-adaptor link reserved";
                case 3: return "operation not allowed";
                case 4: return "operation not supported";
                case 5: return "PH-SIM PIN required";
                case 6: return "PH-FSIM PIN required";
                case 7: return "PH-FSIM PUK required";
                case 10: return "SIM not inserted";
                case 11: return "SIM PIN required";
                case 12: return "SIM PUK required";
                case 13: return "SIM failure";
                case 14: return "SIM busy";
                case 15: return "SIM wrong";
                case 16: return "incorrect password";
                case 17: return "SIM PIN2 required";
                case 18: return "SIM PUK2 required";
                case 20: return "memory full";
                case 21: return "invalid index";
                case 22: return "not found";
                case 23: return "memory failure";
                case 24: return "text string too long";
                case 25: return "invalid characters in text string";
                case 26: return "dial string too long";
                case 27: return "invalid characters in dial string";
                case 30: return "no network service";
                case 31: return "network timeout";
                case 32: return "network not allowed - emergency calls only";
                case 40: return "network personalisation PIN required";
                case 41: return "network personalisation PUK required";
                case 42: return "network subset personalisation PIN required";
                case 43: return "network subset personalisation PUK required";
                case 44: return "service provider personalisation PIN required";
                case 45: return "service provider personalisation PUK required";
                case 46: return "corporate personalisation PIN required";
                case 47: return "corporate personalisation PUK required";

                // This text is returned only for a literal 500. TryParseError does not produce 500
                // itself.
                case 500: return "Unknown error";

                // TryParseError produces 999 for a bare ERROR line and for a reported code of 0.
                case 999: return "phone failure";

                #region rindex

                //Remote Index error extension

                //http://www.3gpp.org/ftp/Specs/archive/27_series/27.007/27007-460.zip
                //7.19 Remote Index error extension SWI_PCTRL

                //<err> values (remote index):
                //1008 Operator determined barring
                //1010 Call barred
                case 1008: return "Operator determined barring";
                case 1010: return "Call barred";

                #endregion rindex

                #region srerr

                //SMS error extension

                //http://www.3gpp.org/ftp/Specs/archive/27_series/27.007/27007-460.zip
                //7.20 SMS error extension SMS_PCTRL

                //<err> values (SMS):
                //1021 Short message transfer rejected
                //1027 Destination out of service
                //1028 Unidentified subscriber
                //1029 Facility rejected
                //1030 Unknown subscriber
                //1038 Network out of order
                //1041 Temporary failure
                //1042 Congestion
                //1047 Resources unavailable, unspecified
                //1050 Requested facility not subscribed

                case 1021: return "Short message transfer rejected";
                case 1027: return "Destination out of service";
                case 1028: return "Unidentified subscriber";
                case 1029: return "Facility rejected";
                case 1030: return "Unknown subscriber";
                case 1038: return "Network out of order";
                case 1041: return "Temporary failure";
                case 1042: return "Congestion";
                case 1047: return "Resources unavailable, unspecified";
                case 1050: return "Requested facility not subscribed";

                #endregion srerr

                #region cracc

                //Call Related CC Cause Extension
                //(if the value is less than or equal to 128, refer to the Euro ISDN specification)

                //http://www.3gpp.org/ftp/Specs/archive/27_series/27.007/27007-460.zip
                //7.23 Call related cause extension CRACC_PCTRL

                //<err> values (call related):
                //1069 Requested facility not implemented
                //1081 Invalid short message transfer reference value
                //1095 Invalid message, unspecified
                //1096 Invalid mandatory information
                //1097 Message type non-existent or not implemented
                //1098 Message not compatible with short message protocol state
                //1099 Information element non-existent or not implemented
                //1111 Protocol error, unspecified
                //1127 Interworking, unspecified
                //1128 Telematic interworking not supported
                //1129 Short message Type 0 not supported
                //1130 Cannot replace short message

                case 1069: return "Requested facility not implemented";
                case 1081: return "Invalid short message transfer reference value";
                case 1095: return "Invalid message, unspecified";
                case 1096: return "Invalid mandatory information";
                case 1097: return "Message type non-existent or not implemented";
                case 1098: return "Message not compatible with short message protocol state";
                case 1099: return "Information element non-existent or not implemented";
                case 1111: return "Protocol error, unspecified";
                case 1127: return "Interworking, unspecified";
                case 1128: return "Telematic interworking not supported";
                case 1129: return "Short message Type 0 not supported";
                case 1130: return "Cannot replace short message";

                #endregion cracc

                #region cseerr

                //CS (3GPP TS 24.008 [8]) SM cause values (3GPP TS 24.011 [6] annex E-2)

                //http://www.3gpp.org/ftp/Specs/archive/27_series/27.007/27007-460.zip
                //7.24 CS sub-system error extension CSERR_PCTRL

                //<err> values (CS related):
                //1143 Unspecified TP-PID error
                //1144 Data coding scheme (alphabet) not supported
                //1145 Message class not supported
                //1159 Unspecified TP-DCS error
                //1160 Command cannot be actioned
                //1161 Command unsupported

                case 1143: return "Unspecified TP-PID error";
                case 1144: return "Data coding scheme (alphabet) not supported";
                case 1145: return "Message class not supported";
                case 1159: return "Unspecified TP-DCS error";
                case 1160: return "Command cannot be actioned";
                case 1161: return "Command unsupported";

                #endregion cseerr

                #region nwerr

                //Network related SM errors

                //<err> values (Network related):
                //1175 Unspecified TP-Command error
                //1176 TPDU not supported
                //1192 SC busy
                //1193 No SC subscription
                //1194 SC system failure
                //1195 Invalid SME address
                //1196 Destination SME barred
                //1197 SM Rejected-Duplicate SM
                //1198 TP-VPF not supported
                //1199 TP-VP not supported
                //1208 (U)SIM SMS storage full
                //1209 No SMS storage capability in (U)SIM
                //1210 Error in MS
                //1211 Memory Capacity Exceeded
                //1212 SIM Application Toolkit Busy
                //1213 SIM data download error

                case 1175: return "Unspecified TP-Command error";
                case 1176: return "TPDU not supported";
                case 1192: return "SC busy";
                case 1193: return "No SC subscription";
                case 1194: return "SC system failure";
                case 1195: return "Invalid SME address";
                case 1196: return "Destination SME barred";
                case 1197: return "SM Rejected-Duplicate SM";
                case 1198: return "TP-VPF not supported";
                case 1199: return "TP-VP not supported";
                case 1208: return "D0 SIM SMS storage full";
                case 1209: return "No SMS storage capability in SIM";
                case 1210: return "Error in MS";
                case 1211: return "Memory Capacity Exceeded";
                case 1212: return "SIM Application Toolkit Busy";
                case 1213: return "SIM data download error";

                #endregion nwerr

                #region eerr

                //General errors and Call and network related errors

                //http://www.developershome.com/at_commands/index.asp?page=8_3_2

                //+CME ERROR

                //<err> values (general):
                case 1300: return "Phone failure";
                case 1301: return "SMS service of phone reserved";
                case 1302: return "Operation not allowed";
                case 1303: return "Operation not supported";
                case 1304: return "Invalid PDU mode parameter";
                case 1305: return "Invalid text mode parameter";

                case 1310: return "SIM not inserted";
                case 1311: return "SIM PIN necessary";
                case 1312: return "PH-SIM PIN necessary";
                case 1313: return "SIM failure";
                case 1314: return "SIM busy";
                case 1315: return "SIM wrong";

                //Memory related issue (insufficient space, etc.)
                case 1320: return "Memory failure";
                case 1321: return "Invalid memory index";
                case 1322: return "Memory Full";//ie. memory outside bounds

                //SMS related issue
                case 1330: return "SMSC (message service center) address unknown";
                case 1331: return "No network service";

                #endregion eerr
            }

            return "";
        }

        /// <summary>
        /// Sorts a parsed code into a file-style error class. Any code without a case falls through
        /// to EIO, including every code below 1000. So "SIM busy" as 14 gives EIO, while 1314 gives
        /// EBUSY.
        /// </summary>
        public virtual FileErrorCode GetErrorClass(int iError)
        {
            switch (iError)
            {
                // Temporary failure and congestion are the only codes classed as EAGAIN.
                case 1041:
                case 1042:
                    return FileErrorCode.EAGAIN;

                case 1081:
                case 1095:
                case 1096:
                    return FileErrorCode.EINVAL;

                case 1097:
                case 1099:
                    return FileErrorCode.ENOSYS;

                case 1111:
                case 1129:
                case 1143:
                    return FileErrorCode.EINVAL;

                case 1144:
                case 1145:
                    return FileErrorCode.ENOSYS;

                case 1159:
                    return FileErrorCode.EINVAL;

                case 1160:
                    return FileErrorCode.EACCES;

                case 1161:
                    return FileErrorCode.ENOSYS;

                case 1301:
                case 1302:
                case 1303:
                    return FileErrorCode.EACCES;

                case 1304:
                case 1305:
                    return FileErrorCode.EINVAL;

                case 1175:
                case 1176:
                    return FileErrorCode.ENOSYS;

                case 1192:
                    return FileErrorCode.EBUSY;

                case 1195:
                    return FileErrorCode.EINVAL;

                // The storage-full and capacity codes from 1208 to 1211 and the 1322 "Memory Full"
                // code are the codes classed as ENOMEM.
                case 1208:
                case 1209:
                case 1210:
                case 1211:
                    return FileErrorCode.ENOMEM;

                case 1212:
                    return FileErrorCode.EBUSY;

                case 1314:
                    return FileErrorCode.EBUSY;

                case 1320:
                    return FileErrorCode.EACCES;

                // An invalid memory index and an unknown SMSC address (1330) are both classed as
                // ENOFILE.
                case 1321:
                    return FileErrorCode.ENOFILE;

                case 1322:
                    return FileErrorCode.ENOMEM;

                case 1330:
                    return FileErrorCode.ENOFILE;

            }

            return FileErrorCode.EIO;
        }

        /// <summary>
        /// Returns true and sets iError when the reply matches errorPattern. Otherwise it returns
        /// false and sets iError to 0. The regex is built from errorPattern again on each call.
        /// </summary>
        public virtual bool TryParseError(string iReply, out int iError)
        {
            Regex rex = new Regex(errorPattern);
            Match matcher = rex.Match(iReply);
            if (matcher.Success)
            {
                if (matcher.Groups["result"].Success)
                {
                    string message = matcher.Groups["result"].Value;
                    // int.Parse throws if the captured text is not a valid int or is outside the
                    // int range.
                    iError = int.Parse(message);
                    // Code 0 becomes 999. A positive code under 400 on a reply that contains "CMS"
                    // anywhere is raised by 1000, so "+CMS ERROR: 330" gives 1330, while "+CME
                    // ERROR: 10" stays 10 ("SIM not inserted").
                    if (iError == 0) iError = 999;
                    else if (iError > 0 && iError < 400 && iReply.IndexOf("CMS") >= 0)
                        iError += 1000;
                }
                else iError = 999;

                return true;
            }

            iError = 0;
            return false;
        }

        #endregion

        /// <summary>
        /// Ports with the AT protocol get an AtChannel, and all other ports get a ModemPort.
        /// </summary>
        protected override Channel CreateChannel(DeviceCatalog.Port iPortInfo)
        {
            if (iPortInfo.Protocol == DeviceCatalog.ProtocolKind.AT)
                return new AtChannel(this, iPortInfo);

            return new ModemPort(this, iPortInfo);
        }

        protected override void InitChannel(Channel iChannel)
        {
            // Channels that are not AtChannel or a subclass return here. For them, no identity is
            // read and no service API is started.
            if (!typeof(AtChannel).IsAssignableFrom(iChannel.GetType()))
                return;

            AtChannel channel = (AtChannel)iChannel;

            // Identity values come from the channel in this order, and each later step depends on
            // the ones before it.
            serialNumber = channel.GetSerialNumber();
            simNumber = channel.QueryProperty("CIMI");
            // Replaces the first characters of simNumber with forceOperator. If simNumber is null
            // or shorter than forceOperator, Substring throws, the error is logged, and simNumber
            // keeps the queried value.
            if (!string.IsNullOrEmpty(forceOperator))
            {
                try
                {
                    simNumber = forceOperator + simNumber.Substring(forceOperator.Length);
                }
                catch (Exception e)
                {
                    Log.LogWarning("{0} {1}", new object[] { e.Message, e.StackTrace });
                }
            }
            operatorName = channel.QueryProperty("COPSQ");
            firmwareRevision = channel.GetModelName();

            deviceModel = channel.QueryProperty("CGMM");
            // OVERRIDE_MODEL and OVERRIDE_MANUFACTURER replace what is reported, while deviceModel
            // and deviceManufacturer keep the device's own values. GetRawString returning null
            // means the key is absent.
            model = iniFile.MainSection.GetRawString("OVERRIDE_MODEL");
            if (model == null) model = deviceModel;

            deviceManufacturer = channel.QueryProperty("CGMI");
            manufacturer = iniFile.MainSection.GetRawString("OVERRIDE_MANUFACTURER");
            if (manufacturer == null) manufacturer = deviceManufacturer;

            // The cache is given the override values, not the raw device values.
            if (atCommandCache != null) atCommandCache.SetDeviceInfo(manufacturer, model, serialNumber, firmwareRevision);
            // Replaces the GSM default set in the constructor. encodingName is filled through the
            // out parameter.
            encoding = channel.GetCharset(out encodingName);

            driverName = channel.GetDeviceName();
            // If the channel gives no device name, the name is built. A model that already
            // contains the manufacturer is used alone: "Foo X1" with manufacturer "Foo" stays "Foo
            // X1", while model "X1" becomes "Foo X1".
            if (driverName == null)
                if (model.Contains(manufacturer)) driverName = model;
                else driverName = manufacturer + " " + model;

            // Contacts, SMS, texto, dial and SyncML are only started when outphoneSupported is
            // set. The blocks after this one do not depend on it.
            if (outphoneSupported)
            {
                #region Contact

                if (iniFile.MainSection.IsTrue("HAS_CONTACT_API"))
                {
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATContactApi init");
                    contactApi = new PhonebookApi(this, iniFile.MainSection);
                    // Each API below follows the same pattern: build it only if its HAS_ flag is
                    // set, check it on this channel, and clear it back to null if the check
                    // returns false.
                    if (!contactApi.Start(channel))
                    {
                        contactApi = null;
                        if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATContactApi Failed");
                    }
                }

                #endregion

                #region Sms

                if (iniFile.MainSection.IsTrue("HAS_SMS_API"))
                {
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATSmsApi init");
                    smsApi = new SmsApi(this, iniFile.MainSection);
                    if (!smsApi.Connect(channel))
                    {
                        smsApi = null;
                        if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATSmsApi Failed");
                    }
                }

                #endregion

                #region Texto

                // The texto API is started only when there is no SMS API, whether because
                // HAS_SMS_API is off or because the SMS start failed just above.
                if (iniFile.MainSection.IsTrue("HAS_TEXTO_API"))
                    if (smsApi == null)
                    {
                        if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATTextoApi init");
                        textoApi = new GsmSmsService(this, iniFile.MainSection);
                        if (!textoApi.IsReady(channel))
                        {
                            textoApi = null;
                            if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATTextoApi Failed");
                        }
                    }

                #endregion

                #region Dial

                if (iniFile.MainSection.IsTrue("HAS_DIAL_API"))
                {
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATDialApi init");
                    dialApi = new VoiceCallControl(this);
                    if (!dialApi.IsAvailable(channel))
                    {
                        dialApi = null;
                        if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATDialApi Failed");
                    }
                }

                #endregion

                #region SyncMl

                // SyncML is chosen by the port's SyncML feature flag, not by an ini key.
                if ((iChannel.Features & DeviceCatalog.PortFeatures.SyncML) == DeviceCatalog.PortFeatures.SyncML)
                {
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATSyncMLConnector init");
                    try
                    {
                        syncMlConnector = new ObexSyncDriver();
                        if (syncMlConnector.StartSession(this, channel))
                        {
                            // Only vCard, vEvent and vTodo APIs that are still null are filled, so
                            // ones that are already set are kept.
                            if (phoneVCardApi == null) phoneVCardApi = syncMlConnector.VCardApi;
                            if (veventApi == null) veventApi = syncMlConnector.VEventApi;
                            if (vtodoApi == null) vtodoApi = syncMlConnector.VTodoApi;
                        }
                        else syncMlConnector = null;
                    }
                    catch { syncMlConnector = null; }
                    if (syncMlConnector == null)
                        if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATSyncMLConnector Failed");
                }

                #endregion
            }

            #region Info

            // From here on, each API is started for every AT channel, whether or not
            // outphoneSupported is set.
            if (iniFile.MainSection.IsTrue("HAS_INFO_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATInfoApi init");
                infoApi = new ModemController(this, iniFile.MainSection);
                if (!infoApi.Initialize(channel))
                {
                    infoApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATInfoApi Failed");
                }
            }

            #endregion

            #region Network

            if (iniFile.MainSection.IsTrue("HAS_NETWORK_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATNetworkApi init");
                networkApi = new NetworkStatus(this, iniFile.MainSection);
                // The network API is kept only when IsHotspotEnabled returns true for this
                // channel.
                if (!networkApi.IsHotspotEnabled(channel))
                {
                    networkApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATNetworkApi Failed");
                }
            }

            #endregion

            #region Mux

            if (iniFile.MainSection.IsTrue("HAS_MUX_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATMuxApi init");
                muxApi = new MuxInitializer(this, iniFile.MainSection);
                if (!muxApi.InitializeMux(channel))
                {
                    muxApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATMuxApi Failed");
                }
            }

            #endregion

            #region Date/Time

            if (iniFile.MainSection.IsTrue("HAS_DATE_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATDateApi init");
                dateApi = new ClockSync(this, iniFile.MainSection);
                if (!dateApi.TryMeasureOffset(channel))
                {
                    dateApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATDateApi Failed");
                }
            }

            #endregion

            #region Pin

            if (iniFile.MainSection.IsTrue("HAS_PIN_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATPinApi init");
                pinApi = new SimPinManager(this, iniFile.MainSection);
                // The PIN API is kept only when IsPinLocked returns true for this channel.
                if (!pinApi.IsPinLocked(channel))
                {
                    pinApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATPinApi Failed");
                }
            }

            #endregion

            #region Ras

            if (iniFile.MainSection.IsTrue("HAS_RAS_API"))
            {
                if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATRasApi init");
                rasApi = new RasService(this);
                if (!rasApi.Initialize(channel))
                {
                    rasApi = null;
                    if (Log.IsDebug) Log.LogDebug("INITDRIVER: ATRasApi Failed");
                }
            }

            #endregion
        }

        #region APIs

        public virtual RasService RasApi
        {
            get { return rasApi; }
        }

        /// <summary>
        /// Goes through the virtual RasApi property, not the field, so a subclass that overrides
        /// RasApi also changes this answer.
        /// </summary>
        public override bool HasRasSupport
        {
            get { return RasApi != null; }
        }

        public override ContactApiBase ContactApi
        {
            get { return contactApi; }
        }

        public override ITelephony DialApi
        {
            get { return dialApi; }
        }

        public override SmsApiBase SmsApi
        {
            get { return smsApi; }
        }

        public override ISmsService TextoApi
        {
            get { return textoApi; }
        }

        public override IPhoneModem InfoApi
        {
            get { return infoApi; }
        }

        public override bool HasInfoSupport
        {
            get { return infoApi != null; }
        }

        public override bool HasGsmSupport
        {
            // Read from the ini on every access. It is true unless HAS_GSM_SUPPORT is set to
            // false.
            get { return iniFile.MainSection.GetBoolOrDefault("HAS_GSM_SUPPORT", true); }
        }

        public override IHotspotService NetworkApi
        {
            get { return networkApi; }
        }

        public override IChannelCapabilities MuxApi
        {
            get { return muxApi; }
        }

        public override IDeviceClock DateApi
        {
            get { return dateApi; }
        }

        public override bool HasDateSupport
        {
            get { return dateApi != null; }
        }

        public override IPinManager PinApi
        {
            get { return pinApi; }
        }

        /// <summary>
        /// Built on the first access when both HAS_MMS_API and HAS_RAS_API are true. Once the field
        /// is set, Start is not tried again, so a failed start makes every later call return null.
        /// </summary>
        public override MmsTransaction MmsSendApi
        {
            get
            {
                if (iniFile.MainSection.IsTrue("HAS_MMS_API") &&
                    iniFile.MainSection.IsTrue("HAS_RAS_API") && mmsSendApi == null)
                {
                    mmsSendApi = new App.Connectivity.MmsSender(this);
                    // Start is called with null, and its result decides for good whether this
                    // getter returns the API.
                    mmsSendReady = mmsSendApi.Start(null);
                }

                return mmsSendReady ? mmsSendApi : null;
            }
        }

        #endregion

        #region Proprietes

        public Encoding Encoding
        {
            get { return encoding; }
        }

        public string EncodingName
        {
            get { return encodingName; }
        }

        public int WriteTimeOut
        {
            get { return writeTimeOut; }
        }

        public int BusyTimeout
        {
            get { return busyTimeout; }
        }

        public int ReplyTimeout
        {
            get { return replyTimeout; }
        }

        public string UnsolicitedSeparator
        {
            get { return unsolicitedSeparator; }
        }

        public int CommandDelay
        {
            get { return commandDelay; }
        }

        /// <summary>
        /// Returns the list field itself, not a copy.
        /// </summary>
        public ArrayList BusyErrorIds
        {
            get { return busyErrorIds; }
        }

        public string ErrorPattern
        {
            get { return errorPattern; }
        }

        /// <summary>
        /// Null until InitChannel has run on an AT channel, which is where driverName is set.
        /// </summary>
        public override string Name
        {
            get { return driverName; }
        }

        #endregion
    }
}
