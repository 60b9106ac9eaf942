/*
 * Drives voice telephony on a modem through AT commands. It detects which voice features the
 * device offers, dials, answers, hangs up and switches calls, and sends DTMF tones. It also
 * handles call forwarding, caller-id restriction, mute, hands-free, volume and call history. Every
 * command string, reply pattern and timeout is read from a configuration section with a built-in
 * default, and most replies are checked by matching a regular expression against them. IsAvailable
 * must run first, because it resets and fills the support flags that the other methods and the
 * Has... properties test. The list of current calls is shared state: with CLCC support GetCalls
 * refreshes it from the device, and otherwise Dial, AnswerCall, HangUp and the unsolicited RING,
 * +CLIP, NO CARRIER and BUSY handler keep it by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Text.RegularExpressions;

using App.Modem;
using App.Configuration;
using App.Contacts2;
using App.Obex;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts.Phone;
using App.Ndis;
using App.SyncAt;
using SmartConnect;
using CountedFields;
using CiscoVpn;
using DriveSwitching;

namespace App.Connectivity
{
    /// <summary>
    /// Each public method takes the channel to talk on and casts it to AtChannel with 'as'. For a
    /// channel of another type, GetRestriction, QueryLineIdRestrictionSupport and
    /// IsConferenceSupported return their negative result, while the other methods use the cast
    /// result without a null check once they reach the device.
    /// </summary>
    public class VoiceCallControl : ITelephony
    {
        protected AtDriver Driver;// parent
        protected IConfigStore Config;
        protected ArrayList CallList; // Managed calls
        protected bool VolumeFeedbackSupported; // Support VolumeFeedback
        protected bool VolumeUpDown; // Volume LinearFadder = false | UPDOWN

        protected bool MuteSupported; //this.SupportsMute
        protected bool HandFreeSupported; //Support Handfree

        protected bool ClccSupported; //Support CLCC
        /// <summary>
        /// Null until IsLineIdRestrictionSupported first asks the device; after that the cached
        /// answer is reused, and IsAvailable does not clear it, so it keeps its value across later
        /// IsAvailable calls.
        /// </summary>
        protected bool? LineIdRestrictionSupported; //Support CLIR
        protected bool CallForwardingSupported; //Support CCFC

        /// <summary>
        /// Created anew on each IsAvailable call so that InitializeVoice, which IsAvailable calls
        /// after setting ClccSupported, has a handler to register with the driver when CLCC is not
        /// supported.
        /// </summary>
        protected Channel.CommandHandler UnsolicitedHandler; // Unsolicited device cmd detection object.

        /// <summary>
        /// The three history flags are set back to null at the start of IsAvailable and get a value
        /// only when SUPPORT_VOICE is on; the Has...CallsHistorySupport properties read Value,
        /// which throws InvalidOperationException while a flag is still null.
        /// </summary>
        protected bool? DialedHistorySupported; //Support getting dialed calls List (memstor=DC)
        protected bool? ReceivedHistorySupported; //Support getting received calls list (memstor=RC)
        protected bool? MissedHistorySupported; //Support getting missed calls list (memstor=MC)

        #region declaration

        /// <summary>
        /// Describes one call: either a live call held in CallList or a history entry built by
        /// ListCallHistory. For live calls CallId is the device's call index (1 for calls added by
        /// hand); for history entries it is the phonebook slot index.
        /// </summary>
        [Serializable]
        public class CallInfo : ICall
        {
            private int callId; // Internal call id fro the device.
            private CallState status; // Status of the call.
            private TransferMode mode; // Mode of the call.
            private SmsDirection direction; // Direction of the call.
            private PhoneNumberType type; // Type of the destination number.
            private bool isMultiParty; // Is a multi-party call
            private string number; // Distant number
            protected DateTime StartTime; // Start date of a historic call
            protected TimeSpan Elapsed; // Duration of a historic call

            /// <summary>
            /// Defaults mark every field as unknown: CallId -1, empty number, not multi-party, and
            /// a start time of now, which ListCallHistory overwrites with the stored date or
            /// DateTime.MinValue.
            /// </summary>
            public CallInfo()
            {
                callId = -1;
                status = CallState.Unknown;
                mode = TransferMode.Unknown;
                direction = SmsDirection.Unknown;
                type = PhoneNumberType.Unknown;
                isMultiParty = false;
                number = "";
                StartTime = DateTime.Now;
                Elapsed = default(TimeSpan);
            }

            public int CallId
            {
                get { return callId; }
                set { callId = value; }
            }
            public CallState Status
            {
                set { status = value; }
                get { return status; }
            }
            public TransferMode Mode
            {
                set { mode = value; }
                get { return mode; }
            }
            public SmsDirection Direction
            {
                set { direction = value; }
                get { return direction; }
            }
            public PhoneNumberType Type
            {
                set { type = value; }
                get { return type; }
            }
            public bool IsMultiParty
            {
                set { isMultiParty = value; }
                get { return isMultiParty; }
            }
            public string Number
            {
                set { number = value; }
                get { return number; }
            }

            // For Historic calls
            public DateTime StartDate
            {
                set { StartTime = value; }
                get { return StartTime; }
            }

            // For Historic calls
            public TimeSpan ElapsedTime
            {
                set { Elapsed = value; }
                get { return Elapsed; }
            }
        }

        /// <summary>
        /// Holds one call forwarding rule: GetCallForwarding returns it filled from the device
        /// reply, and SetCallForwarding reads Reason, Mode, Number, Type, Class and
        /// TimeToWaitBeforeForwarding from it to build the command.
        /// </summary>
        [Serializable]
        public class CallForwardingSettings : ICallForwardingSetting
        {
            string number;
            int timeToWait;
            CallForwardingType reason;
            BearerServices forwardingClass;
            PhoneLockOperation mode;
            PhoneNumberType type;

            /// <summary>
            /// Destination number
            /// </summary>
            public string Number
            {
                get { return number; }
                set { number = value; }
            }

            /// <summary>
            /// Define the duration in seconds associated with Reason: NoReply
            /// </summary>
            public int TimeToWaitBeforeForwarding
            {
                get { return timeToWait; }
                set { timeToWait = value; }
            }

            /// <summary>
            /// This overload sets only class, reason and the 20-second wait; number stays null and
            /// mode keeps the enum's default value, so Mode and Number must be set explicitly to
            /// describe a rule.
            /// </summary>
            public CallForwardingSettings(BearerServices forwardingClass, CallForwardingType forwardingReason)
            {
                this.forwardingClass = forwardingClass;
                reason = forwardingReason;
                timeToWait = 20; // seconds
            }
            /// <summary>
            /// Used by GetCallForwarding. The 20-second wait survives only when the reply has no
            /// type field, because a NoReply line with a type field overwrites it with the reported
            /// time or with 0.
            /// </summary>
            public CallForwardingSettings()
            {
                mode = PhoneLockOperation.Disable;
                number = "";
                reason = CallForwardingType.Unknown;
                timeToWait = 20;
            }

            /// <summary>
            /// Reason
            /// </summary>
            public CallForwardingType Reason
            {
                get { return reason; }
                set { reason = value; }
            }

            /// <summary>
            /// Class
            /// </summary>
            public BearerServices Class
            {
                get { return forwardingClass; }
                set { forwardingClass = value; }
            }

            /// <summary>
            /// Type of the call forwarding number
            /// </summary>
            public PhoneNumberType Type
            {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// State of the Call Forwarding
            /// </summary>
            public PhoneLockOperation Mode
            {
                get { return mode; }
                set { mode = value; }
            }
        }
        #endregion declaration

        /// <summary>
        /// Static yet assigned in the instance constructor, so all instances share one logger and
        /// each new instance sets it again.
        /// </summary>
        public static ILogger Logger;

        #region Constructor

        /// <summary>
        /// Takes its settings from the VOICE section of the driver's INI file; the cast throws
        /// InvalidCastException when the driver is not a PhoneDriver.
        /// </summary>
        public VoiceCallControl(AtDriver iDriver)
            : this(iDriver, ((PhoneDriver)iDriver).IniFile.GetSection("VOICE"))
        {

        }

        /// <summary>
        /// Only stores the driver and settings; no device I/O happens here, so the support flags
        /// stay false or null until IsAvailable runs.
        /// </summary>
        public VoiceCallControl(AtDriver iDriver, IConfigStore iCfg)
        {
            Driver = iDriver;
            Config = iCfg;
            CallList = new ArrayList();
            Logger = Log.GetLogger("ATDialApi");
        }
        #endregion Constructor

        #region Public functions
        /// <summary>
        /// Detect the voice features supported by the device and init voice
        /// </summary>
        /// <param name="iChannel">Channel</param>
        public bool IsAvailable(Channel iChannel)
        {
            // The flags below are reset so a repeated call reflects the current device and
            // configuration. CallForwardingSupported and LineIdRestrictionSupported are not reset
            // here, so they keep earlier values when SUPPORT_VOICE is off and the method returns
            // false.
            VolumeFeedbackSupported = false; // Assume we do not support volume feedback features
            VolumeUpDown = false; // Assume we do not support volume updown features
            HandFreeSupported = false;
            MuteSupported = false;
            ClccSupported = false; // Assume we do not support CLCC device command.
            CallList.Clear(); // Clear previously saved calls.
            UnsolicitedHandler = new Channel.CommandHandler(this.AtUnsolicitedCmdOccurred);
            DialedHistorySupported = null;
            ReceivedHistorySupported = null;
            MissedHistorySupported = null;

            AtChannel AT = iChannel as AtChannel;

            // Check channel supports voice AT commands
            if (Config.GetBoolOrDefault("SUPPORT_VOICE", false))
            {
                // Have we call support
                ClccSupported = Config.GetBoolOrDefault("SUPPORT_CLCC", true);

                // Init our service
                if (Config.GetBoolOrDefault("INIT_VOICE", false))
                    this.InitializeVoice(iChannel);

                // Call forwarding support detection
                CallForwardingSupported = this.QueryCallForwardingSupport(iChannel);

                // Volume feedback support detection
                VolumeFeedbackSupported = this.QueryVolumeFeedbackSupport(iChannel);
                // HandFreeSupported was cleared above, so hands-free support comes only from
                // configuration: both HANDFREE_SWITCH_ON and HANDFREE_SWITCH_OFF must be
                // non-empty.
                if (!HandFreeSupported)
                    HandFreeSupported = !String.IsNullOrEmpty(Config.GetRawString("HANDFREE_SWITCH_ON")) && !String.IsNullOrEmpty(Config.GetRawString("HANDFREE_SWITCH_OFF"));
                // Mute detection runs whenever voice is supported; unlike call forwarding it has
                // no SUPPORT_ key and relies only on the device answering the CMUT test command.
                MuteSupported = this.QueryMuteSupport(iChannel);

                // Historic support detection
                string history = Config.GetRawString("CALL_HISTORY_SUPPORT");
                // CALL_HISTORY_SUPPORT is first tested as plain text, so a storage name absent
                // from it is marked unsupported without asking the device. A name that is present
                // is then checked entry by entry and against the device in
                // IsMemoryStorageSupported.
                if (history.Contains("DC"))
                    DialedHistorySupported = this.IsMemoryStorageSupported(iChannel, "DC");
                else
                    DialedHistorySupported = false;

                if (history.Contains("RC"))
                    ReceivedHistorySupported = this.IsMemoryStorageSupported(iChannel, "RC");
                else
                    ReceivedHistorySupported = false;

                if (history.Contains("MC"))
                    MissedHistorySupported = this.IsMemoryStorageSupported(iChannel, "MC");
                else
                    MissedHistorySupported = false;
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Support call forwarding.
        /// <remarks>Call IsAvailable() to detect. Only valid after a call of IsAvailable()</remarks>
        /// </summary>
        /// <returns>true if supported, false otherwise.</returns>
        public bool HasCallForwardingSupport
        {
            get { return CallForwardingSupported; }
        }
        /// <summary>
        /// Asks the device only when SUPPORT_CCFC is on; then the CCFC test command must succeed
        /// against CCFC_Q_REP (OK by default). IsAvailable stores the result, and it gates
        /// GetCallForwarding, SetCallForwarding and CancelCallForwarding.
        /// </summary>
        protected bool QueryCallForwardingSupport(Channel iChannel)
        {
            bool res = false;

            if (Config.GetBoolOrDefault("SUPPORT_CCFC", false))
            {
                AtChannel AT = iChannel as AtChannel;
                string command = Config.GetStringOrDefault("CCFC_Q_CMD", "AT+CCFC=?");
                Regex parser = new Regex(Config.GetStringOrDefault("CCFC_Q_REP", "OK"));
                AtCommand cmdQ = new AtCommand(command, parser);

                if (AT.ExecuteCommandCached(cmdQ, true))
                    res = true;
            }
            return res;
        }

        /// <summary>
        /// Get entries list of the selected call forwarding option for the current device.
        /// </summary>
        /// <param name="iChannel">Channel</param>
        /// <param name="forwardingReason">Reason for the call to be forwarded</param>
        /// <param name="forwardingClass">Class for the communication to be forwarded.</param>
        /// <returns>An initialized CallForwarding entry containing values for (Reason, Class, Number) .</returns>
        public ICallForwardingSetting GetCallForwarding(Channel iChannel, CallForwardingType forwardingReason, BearerServices forwardingClass)
        {
            // Stays null when forwarding is unsupported, so callers get null rather than an
            // exception in that case.
            CallForwardingSettings forwarding = null;

            if (CallForwardingSupported)
            {
                AtChannel AT = iChannel as AtChannel;
                lock (AT.SyncRoot)
                {
                    // With the default template and a reason whose numeric value is 0, the command
                    // becomes AT+CCFC=0,<QueryStatus as a number>, asking for the current status
                    // of that reason.
                    string command = Config.GetStringOrDefault("CCFC_CMD", "AT+CCFC={reason},{mode}");
                    command = command.Replace("{reason}", ((int)forwardingReason).ToString());
                    command = command.Replace("{mode}", ((int)PhoneLockOperation.QueryStatus).ToString());

                    int timeout = int.Parse(Config.GetStringOrDefault("CCFC_TO", "8000"));
                    // The default pattern requires status and class. Number with type, then
                    // subaddress with subaddress type, then time are nested optional groups, so a
                    // bare +CCFC: 0,1 matches with only status and class filled.
                    Regex parser = new Regex(Config.GetStringOrDefault("CCFC_REP", "^\\+CCFC:\\s*(?<status>\\d+),(?<classX>\\d+)(,\"?(?<number>[^\",]*)\"?,(?<type>\\d+)(,\"?(?<subaddr>[^\",]*)\"?,(?<satype>\\d+)?(,(?<time>\\d+))?)?)?"));

                    string reply;
                    reply = AT.SendCommand(command, timeout);
                    int error;
                    bool isError = false; // true if error Code received

                    // The first reply may already be an error code; the loop is then skipped and
                    // the check after it throws.
                    isError = AT.TryParseError(reply, out error);
                    forwarding = new CallForwardingSettings();
                    forwarding.Reason = forwardingReason;
                    forwarding.Class = forwardingClass;

                    bool isCallForwardingListed = false;
                    // Reads one +CCFC line after another until the final OK, an error code or a
                    // null reply; any line that does not match the pattern is turned into an
                    // exception at once.
                    while (reply != null && reply != "OK" && !isError)
                    {
                        AT.ReportProgress(-1, -1);
                        Match matchQ = parser.Match(reply);
                        if (!matchQ.Success)
                            throw AT.CreateErrorFromReply(reply);

                        try
                        {
                            BearerServices mask;
                            // A missing class field is treated as the requested class, so such a
                            // line always counts as applying.
                            if (matchQ.Groups["classX"] != null && !string.IsNullOrEmpty(matchQ.Groups["classX"].Value))
                                mask = (BearerServices)int.Parse(matchQ.Groups["classX"].Value);
                            else
                                mask = forwardingClass;
                            // A line applies when its class mask covers every bit of the requested
                            // class: class 7 applies to a request for class 1 because 7 & 1 == 1,
                            // while class 4 does not because 4 & 1 == 0. Later applying lines
                            // overwrite values from earlier ones.
                            if ((mask & forwardingClass) == forwardingClass)
                            {
                                // A status of 1 reads as Enable; any other number reads as
                                // Disable.
                                isCallForwardingListed = true;
                                //status
                                if (matchQ.Groups["status"].Value != null && matchQ.Groups["status"].Value != "")
                                    if (int.Parse(matchQ.Groups["status"].Value) == 1)
                                        forwarding.Mode = PhoneLockOperation.Enable;
                                    else
                                        forwarding.Mode = PhoneLockOperation.Disable;
                                //type
                                if (matchQ.Groups["type"].Value != null && matchQ.Groups["type"].Value != "")
                                {
                                    // Number, type and time are read only when the type field is
                                    // present; an empty number keeps the earlier value, the empty
                                    // string from the constructor or a previous line.
                                    if (matchQ.Groups["number"].Value != null && matchQ.Groups["number"].Value != "")
                                        forwarding.Number = matchQ.Groups["number"].Value;
                                    int type = int.Parse(matchQ.Groups["type"].Value);
                                    // Type codes other than the numeric values of International
                                    // and National become Unknown.
                                    if (type == (int)PhoneNumberType.International)
                                        forwarding.Type = PhoneNumberType.International;
                                    else if (type == (int)PhoneNumberType.National)
                                        forwarding.Type = PhoneNumberType.National;
                                    else
                                        forwarding.Type = PhoneNumberType.Unknown;
                                    // The wait time is read only for NoReply; a missing time field
                                    // sets it to 0 rather than keeping the default 20.
                                    if (forwarding.Reason == CallForwardingType.NoReply)
                                    {
                                        //time
                                        if (matchQ.Groups["time"].Value != null && matchQ.Groups["time"].Value != "")
                                            forwarding.TimeToWaitBeforeForwarding = int.Parse(matchQ.Groups["time"].Value);
                                        else
                                            forwarding.TimeToWaitBeforeForwarding = 0;
                                    }
                                }
                            }
                            // The next line is read inside the try, so a read failure is also
                            // reported through CreateErrorFromReply for the last line received.
                            reply = AT.ReadNonNullReply(timeout);
                            isError = AT.TryParseError(reply, out error);
                        }
                        catch
                        {
                            // Any parse or read failure, such as a field int.Parse cannot convert,
                            // becomes the error built from the current reply.
                            throw AT.CreateErrorFromReply(reply);
                        }
                    }

                    // Mode could not be evaluated, at least One resultset per forwardingclass should exist
                    if (!isCallForwardingListed)
                        forwarding.Mode = PhoneLockOperation.Unknown;

                    // An error code ends the loop but is still raised as an exception, after Mode
                    // has been settled.
                    if (isError) // we were waiting for a command but we get an error instead.
                        throw AT.CreateErrorFromReply(reply);
                }
            }
            return forwarding;
        }

        /// <summary>
        /// Set call forwarding for the current device.
        /// </summary>
        /// <param name="iChannel">Channel</param>
        /// <param name="callForwarding">instance defining of type, mode, class, number and time to wait</param>
        public bool SetCallForwarding(Channel iChannel, ICallForwardingSetting callForwarding)
        {
            bool res;
            // Returns false without touching the device when forwarding is unsupported, the
            // setting is null or its Mode is Unknown; device failures throw instead.
            if (CallForwardingSupported && (callForwarding != null) && (callForwarding.Mode != PhoneLockOperation.Unknown))
            {
                // When CCFC_NEED_REGISTER is on (the default), an Enable first erases any rule for
                // the same reason. That call takes the channel lock on its own and throws on
                // failure, which stops this method before its command is sent.
                if (Config.GetBoolOrDefault("CCFC_NEED_REGISTER", true) && callForwarding.Mode == PhoneLockOperation.Enable)
                    this.CancelCallForwarding(iChannel, callForwarding.Reason);

                AtChannel AT = iChannel as AtChannel;

                lock (AT.SyncRoot)
                {
                    // Placeholders are replaced one by one; the removal substrings below take
                    // effect only when the configured CCFC_CMD2 contains them verbatim, as the
                    // default does.
                    string command = Config.GetStringOrDefault("CCFC_CMD2", "AT+CCFC={reason},{mode},\"{number}\",{type},{class},{subaddr},{satype},{time}");

                    if (callForwarding.Mode == PhoneLockOperation.Disable)
                    {
                        command = command.Replace("{reason}", ((int)callForwarding.Reason).ToString());
                        command = command.Replace("{mode}", ((int)callForwarding.Mode).ToString());
                        // Disable sends only reason and mode: with reason value 2 and the default
                        // template the command is AT+CCFC=2,<Disable as a number>.
                        command = command.Replace(",\"{number}\",{type},{class},{subaddr},{satype},{time}", "");
                    }
                    else
                    {
                        // Registration is sent in place of Enable when CCFC_NEED_REGISTER is on;
                        // otherwise the requested mode goes out unchanged.
                        command = command.Replace("{reason}", ((int)callForwarding.Reason).ToString());
                        // remember the requested mode : if register is needed, mode is forced to 3 until an unregister command is sent later.
                        if (Config.GetBoolOrDefault("CCFC_NEED_REGISTER", true) && callForwarding.Mode == PhoneLockOperation.Enable)
                            command = command.Replace("{mode}", ((int)PhoneLockOperation.Registration).ToString());
                        else
                            command = command.Replace("{mode}", ((int)callForwarding.Mode).ToString());

                        // A null Number removes the placeholder, since String.Replace treats a
                        // null replacement as empty, leaving an empty quoted number.
                        command = command.Replace("{number}", callForwarding.Number);
                        command = command.Replace("{type}", ((int)callForwarding.Type).ToString());
                        command = command.Replace("{class}", ((int)callForwarding.Class).ToString());

                        int timeToWait = 0;
                        // A wait time is added when CCFC_NEED_ALWAYS_TIME is on, or when
                        // CCFC_SUPPORTIME (on by default) is on and the reason is NoReply, all
                        // forwarding or all conditional forwarding; every other case leaves
                        // timeToWait at 0.
                        if (Config.GetBoolOrDefault("CCFC_NEED_ALWAYS_TIME", false) || (Config.GetBoolOrDefault("CCFC_SUPPORTIME", true) && (callForwarding.Reason == CallForwardingType.NoReply || callForwarding.Reason == CallForwardingType.AllCallForwarding || callForwarding.Reason == CallForwardingType.AllConditionalCallForwarding)))
                        {
                            timeToWait = callForwarding.TimeToWaitBeforeForwarding;
                            // Values outside 1 to 30 seconds fall back to CCFC_TIMEDEFAULT_VALUE
                            // (20 by default): a request of 45 or 0 is sent as 20, while 15 stays
                            // 15.
                            if (timeToWait > 30 || timeToWait < 1)
                                timeToWait = Config.GetIntOrDefault("CCFC_TIMEDEFAULT_VALUE", 20);
                        }

                        // With a time, subaddress and its type become empty fields, giving
                        // AT+CCFC=<reason>,<mode>,"<number>",<type>,<class>,,,20; without one the
                        // three trailing fields are dropped.
                        if (timeToWait > 0)
                        {
                            command = command.Replace("{subaddr}", "");
                            command = command.Replace("{satype}", "");
                            command = command.Replace("{time}", timeToWait.ToString());
                        }
                        else
                            command = command.Replace(",{subaddr},{satype},{time}", "");
                    }

                    // CCFC_TO is parsed with int.Parse, so a non-numeric setting throws
                    // FormatException here.
                    int timeout = int.Parse(Config.GetStringOrDefault("CCFC_TO", "8000"));

                    string reply;
                    reply = AT.SendCommand(command, timeout);
                    // Success means the reply contains a match for CCFC_REP2 (OK by default);
                    // anything else is thrown as a device error, so res is never false on this
                    // path.
                    Match match = Regex.Match(reply, Config.GetStringOrDefault("CCFC_REP2", "OK"));
                    if (!match.Success)
                        throw AT.CreateErrorFromReply(reply);
                    else
                        res = true;
                }
            }
            else
                return false;
            return res;
        }

        /// <summary>
        /// Sends reason and Erasure mode only, e.g. AT+CCFC=&lt;reason&gt;,&lt;Erasure as a
        /// number&gt;. Returns false when forwarding is unsupported and throws when the reply does
        /// not match CCFC_REP2.
        /// </summary>
        public bool CancelCallForwarding(Channel iChannel, CallForwardingType forwardingReason)
        {
            bool res;
            if (CallForwardingSupported)
            {
                AtChannel AT = iChannel as AtChannel;

                lock (AT.SyncRoot)
                {
                    string command = Config.GetStringOrDefault("CCFC_CMD2", "AT+CCFC={reason},{mode},\"{number}\",{type},{class},{subaddr},{satype},{time}");
                    command = command.Replace("{reason}", ((int)forwardingReason).ToString());
                    command = command.Replace("{mode}", ((int)PhoneLockOperation.Erasure).ToString());
                    command = command.Replace(",\"{number}\",{type},{class},{subaddr},{satype},{time}", "");

                    int timeout = int.Parse(Config.GetStringOrDefault("CCFC_TO", "8000"));

                    string reply;
                    reply = AT.SendCommand(command, timeout);
                    Match match = Regex.Match(reply, Config.GetStringOrDefault("CCFC_REP2", "OK"));
                    if (!match.Success)
                        throw AT.CreateErrorFromReply(reply);
                    else
                        res = true;
                }
            }
            else
                return false;
            return res;
        }
        /// <summary>
        /// Get caller id restriction options
        /// </summary>
        /// <returns>'actual' restrictions</returns>
        public NetworkSetting GetRestriction(Channel iChannel)
        {
            // Starts as Unknown and stays so when the channel is not an AtChannel, CLIR is
            // unsupported, the query fails or the set field is not a number; only that outcome is
            // logged.
            NetworkSetting restriction = NetworkSetting.Unknown;
            AtChannel AT = iChannel as AtChannel;

            if (AT != null && this.IsLineIdRestrictionSupported(iChannel))
            {
                int timeout = int.Parse(Config.GetStringOrDefault("CLIR_STATE_TO", "5000"));
                string commandGet = Config.GetStringOrDefault("CLIR_STATE_CMD", "AT+CLIR?");
                // The default pattern is not anchored and takes the first run of digits as the
                // setting. A reply +CLIR: 1,4 gives set 1 and status 4, and the set value is cast
                // straight to NetworkSetting.
                string replyRegex = Config.GetStringOrDefault("CLIR_STATE_REP", @"(?<set>\d+)(,(?<status>\d+))?");
                AtCommand cmdGet = new AtCommand(commandGet, replyRegex);
                cmdGet.Timeout = timeout;
                if (AT.ExecuteCommand(cmdGet))
                {
                    Match match = cmdGet.MatchReply;
                    if (match.Success)
                    {
                        string value = match.Groups["set"].Value;
                        int iNumber;
                        if (!String.IsNullOrEmpty(value) && Int32.TryParse(value, out iNumber))
                            restriction = (NetworkSetting)iNumber;
                    }
                }
            }

            if (restriction == NetworkSetting.Unknown)
                Logger.Debug("GetLineIdRestriction fails!");

            return restriction;
        }

        /// <summary>
        /// Set caller id restriction options
        /// </summary>
        /// <param name="restriction">Restrictions to be set</param>
        public void SetRestriction(Channel iChannel, NetworkSetting restriction)
        {
            // Failures and missing support are only logged; no exception or result reaches the
            // caller. The numeric value of the NetworkSetting is written, e.g. AT+CLIR=1 for a
            // value of 1.
            AtChannel AT = iChannel as AtChannel;

            if (this.IsLineIdRestrictionSupported(iChannel))
            {
                string command;
                command = Config.GetStringOrDefault("CLIR_CMD", "AT+CLIR={activate}");
                command = command.Replace("{activate}", ((int)restriction).ToString());
                AtCommand cmd = new AtCommand(command, Config.GetStringOrDefault("CLIR_REP", "OK"));
                if (!AT.ExecuteCommand(cmd))
                {
                    Logger.Debug("SetLineIdRestriction fails!");
                    return;
                }
            }
            else
            {
                Logger.Debug("SetLineIdRestriction() is called whereas there is no lineIdRestrictionSupport!");
                return;
            }
        }

        /// <summary>
        /// Gets whether the device is capable of setting/getting line id restriction mode
        /// </summary>
        /// <returns>true if capable of getting or setting</returns>
        public bool IsLineIdRestrictionSupported(Channel iChannel)
        {
            // The first call asks the device and caches the answer; later calls, including those
            // from GetRestriction and SetRestriction, reuse it without further I/O.
            if (!LineIdRestrictionSupported.HasValue)
                LineIdRestrictionSupported = this.QueryLineIdRestrictionSupport(iChannel);

            return LineIdRestrictionSupported.Value;
        }

        public bool QueryLineIdRestrictionSupport(Channel iChannel)
        {
            // Needs SUPPORT_CLIR and an AtChannel, otherwise false is returned without sending
            // anything. The channel lock is held while the reply lines are read.
            bool lineIdRestrictionSupport = false;
            AtChannel AT = iChannel as AtChannel;
            if (AT != null && Config.GetBoolOrDefault("SUPPORT_CLIR", false))
                lock (AT.SyncRoot)
                {
                    string commandQ = Config.GetStringOrDefault("CLIR_Q_CMD", "AT+CLIR=?");
                    string reply = AT.Query(commandQ);
                    // Reads reply lines until one matches CLIR_Q_REP (support found), an error
                    // code arrives or no reply is left; with the default pattern OK, the first
                    // line containing OK ends the loop with success.
                    while (reply != null)
                    {
                        int error;
                        if (AT.TryParseError(reply, out error))
                            break;
                        Match match = Regex.Match(reply, Config.GetStringOrDefault("CLIR_Q_REP", "OK"));
                        if (match.Success)
                        {
                            lineIdRestrictionSupport = true;
                            break;
                        }

                        reply = AT.ReadDefaultReply();
                    }
                }
            return lineIdRestrictionSupport;
        }

        public bool QueryVolumeFeedbackSupport(Channel iChannel)
        {
            // Any exception from the query is swallowed and counts as unsupported, so this step of
            // IsAvailable cannot fail on it.
            bool AtGetVolumeLevelStateSupport = false;
            try
            {
                int volumeLevel;
                AtGetVolumeLevelStateSupport = QueryVolumeLevel(iChannel, out volumeLevel);
            }
            catch
            {
            }

            return AtGetVolumeLevelStateSupport;
        }

        /// <summary>
        /// Does the device allow to get the actual volume level ?
        /// If yes volumeLevel contains the actual volume level.
        /// </summary>
        /// <param name="iChannel"></param>
        /// <param name="volumeLevel"></param>
        /// <returns></returns>
        public bool QueryVolumeLevel(Channel iChannel, out int volumeLevel)
        {
            // int.MinValue marks 'no reading': callers see it when VOLUME_LEVEL_STATE_CMD is empty
            // or the command fails.
            volumeLevel = int.MinValue;
            bool supportsFunctionnallity = false;
            string sCmd = Config.GetRawString("VOLUME_LEVEL_STATE_CMD");
            if (!String.IsNullOrEmpty(sCmd))
            {
                AtChannel AT = iChannel as AtChannel;
                // The default pattern captures a single digit as the level.
                string sRep = Config.GetStringOrDefault("VOLUME_LEVEL_STATE_REP", @"(?<volume>\d)");
                AtCommand cmdQ = new AtCommand(sCmd, sRep);
                string timeout = Config.GetStringOrDefault("VOLUME_LEVEL_STATE_TO", "");
                int iTimeout;
                // A timeout is applied only when VOLUME_LEVEL_STATE_TO holds an integer; otherwise
                // the AtCommand keeps its own default.
                if (timeout != "" && int.TryParse(timeout, out iTimeout))
                    cmdQ.Timeout = iTimeout;
                if (AT.ExecuteCommand(cmdQ))
                {
                    supportsFunctionnallity = true;
                    // The command counts as supported even when the captured text is not a number;
                    // TryParse then sets volumeLevel to 0, and only a debug message records it.
                    if (!int.TryParse(cmdQ.MatchReply.Groups["volume"].Value, out volumeLevel))
                        Logger.Debug("Unable to parse the returned value from <" + sRep + ">.");
                }
            }
            return supportsFunctionnallity;
        }

        // Detects the supported range of speaker volume levels.
        public bool GetSpeakerLevelRange(Channel iChannel, out int minSpeakerLevel, out int maxSpeakerLevel)
        {
            // Both limits stay -1 unless a range is found.
            bool supportsFunctionnallity = false;
            minSpeakerLevel = -1;
            maxSpeakerLevel = -1;

            string VolumeType = Config.GetStringOrDefault("VOLUME_SET", "LINEAR");
            // This is the only place VolumeUpDown becomes true. VOLUME_SET is upper-cased before
            // the comparison, so 'updown' also qualifies. In that mode there is no range, and the
            // method returns true with -1 and -1.
            VolumeUpDown = !(String.IsNullOrEmpty(VolumeType)) && VolumeType.ToUpper() == "UPDOWN";
            if (VolumeUpDown)
                supportsFunctionnallity = true;
            else
            {
                AtChannel AT = iChannel as AtChannel;
                // The default pattern reads a reply such as +CLVL: (0-5) as minimum 0 and maximum
                // 5.
                AtCommand cmdQ = new AtCommand(Config.GetStringOrDefault("CLVL_Q_CMD", "AT+CLVL=?"), Config.GetStringOrDefault("CLVL_Q_REP", @"^\+CLVL:\s*\(?(?<minivol>\d+)-(?<maxvol>\d+)\)"));

                if (AT.ExecuteCommand(cmdQ))
                {
                    Match match = cmdQ.MatchReply;
                    if (match.Success)
                    {
                        supportsFunctionnallity = true;
                        // VOLUME_LEVEL_RANGE overrides the device range once the device has
                        // answered. '1,7' gives 1 and 7, while text without exactly one comma
                        // gives -1 and -1, yet the method still returns true.
                        string audioVolLevelRange = Config.GetRawString("VOLUME_LEVEL_RANGE");
                        if (String.IsNullOrEmpty(audioVolLevelRange))
                        {
                            minSpeakerLevel = int.Parse(match.Groups["minivol"].Value);
                            maxSpeakerLevel = int.Parse(match.Groups["maxvol"].Value);
                        }
                        else
                        {
                            string[] resultList = audioVolLevelRange.Split(',');
                            minSpeakerLevel = (resultList.Length == 2) ? int.Parse(resultList[0]) : -1;
                            maxSpeakerLevel = (resultList.Length == 2) ? int.Parse(resultList[1]) : -1;
                        }
                    }
                }
            }
            return supportsFunctionnallity;
        }
        public bool QueryMuteSupport(Channel iChannel)
        {
            // Mute counts as supported when ExecuteCommandCached reports success for the CMUT test
            // command against CMUT_Q_REP (OK by default).
            bool supportsFunctionnallity = false;

            AtChannel AT = iChannel as AtChannel;
            string commandQ = Config.GetStringOrDefault("CMUT_Q_CMD", "AT+CMUT=?");
            Regex parserQ = new Regex(Config.GetStringOrDefault("CMUT_Q_REP", "OK"));
            AtCommand cmdQ = new AtCommand(commandQ, parserQ);

            if (AT.ExecuteCommandCached(cmdQ, true))
                supportsFunctionnallity = true;

            return supportsFunctionnallity;
        }

        /// <summary>
        /// Init the service.
        /// </summary>
        /// <param name="iChannel">Channel.</param>
        public void InitializeVoice(Channel iChannel)
        {
            // Runs under the channel lock. The optional VOICE_INIT_CMD must reply with a match for
            // VOICE_INIT_REP, or an exception stops the method before the handler is registered.
            AtChannel AT = iChannel as AtChannel;

            lock (AT.SyncRoot)
            {
                string command = Config.GetStringOrDefault("VOICE_INIT_CMD", "");
                if (command != "")
                {
                    string reply = AT.Query(command);
                    Match match = Regex.Match(reply, Config.GetStringOrDefault("VOICE_INIT_REP", "OK"));
                    if (!match.Success)
                        throw AT.CreateErrorFromReply(reply);
                }

                // Without CLCC the call list can only follow RING, +CLIP, NO CARRIER and BUSY
                // lines, so the unsolicited handler is registered; a failure to register is
                // logged, not rethrown. The handler comes from IsAvailable, which must have run
                // first.
                if (!ClccSupported)
                {
                    try
                    {
                        Driver.AddHandler(UnsolicitedHandler);
                    }
                    catch (Exception ex)
                    {
                        Logger.DebugFormat("Subscribe To Unsolicited Cmds raise exception {0} {1}", new object[] { ex.Message, ex.StackTrace });
                    }
                }
            }
        }

        /// <summary>
        /// retrieve, if supported, information about the given memstor
        /// </summary>
        /// <param name="memStor">id of the memstor category</param>
        protected bool IsMemoryStorageSupported(Channel iChannel, string memStor)
        {
            // Two checks in order: the storage must be listed in CALL_HISTORY_SUPPORT (an empty
            // list allows any), then the device's CPBS test reply must contain it.
            bool supported = false;
            string[] supportedMemStor = Config.GetSplitStrings("CALL_HISTORY_SUPPORT", ',');
            if (supportedMemStor.Length > 0)
            {
                foreach (string mem in supportedMemStor)
                    if (mem == memStor)
                    {
                        supported = true;
                        break;
                    }
            }
            else
                supported = true;

            // Check from device
            if (supported)
            {
                AtChannel AT = iChannel as AtChannel;

                AtCommand cmdQ = new AtCommand(Config.GetStringOrDefault("CPBS_Q_CMD", "AT+CPBS=?"), Config.GetStringOrDefault("CPBS_Q_REP", @"\((?<mem>.*)\)"));
                supported = AT.ExecuteCommandCached(cmdQ, true);
                Match match = cmdQ.MatchReply;
                // The result of ExecuteCommandCached is overwritten, and only the match decides.
                // For a reply ("SM","DC","MC") the mem group holds the text inside the
                // parentheses, so DC and MC pass while RC fails.
                supported = match.Success && match.Groups["mem"].Value.Contains(memStor);
            }
            return supported;
        }

        /// <summary>
        /// Retrieve list of memory slots from the memStor memory.
        /// </summary>
        /// <param name="memStor">
        /// The phonebook storage
        /// </param>
        /// <returns>
        /// Callers list of the memory slot requested
        /// </returns>
        public List<ICall> ListCallHistory(Channel iChannel, string memStor)
        {
            // Selects the storage, reads its index range, narrows the range to the used count and
            // reads all entries with one CPBR command. Throws when the selection is refused; other
            // failures give an empty list.
            AtChannel AT = iChannel as AtChannel;
            List<ICall> calls = new List<ICall>();
            int firstIndex = 1;
            int lastIndex = 0;
            // With the default template and memStor DC the command is AT+CPBS="DC"; a reply not
            // matching CPBS_REP throws.
            string command = Config.GetStringOrDefault("CPBS_CMD", "AT+CPBS=\"{mem}\"");
            command = command.Replace("{mem}", memStor);
            // Setting the active MEM entityname
            string reply;
            reply = AT.Query(command);
            Match match = Regex.Match(reply, Config.GetStringOrDefault("CPBS_REP", "OK"));
            if (!match.Success)
                throw AT.CreateErrorFromReply(reply);

            // Get Size of current memowy support
            AtCommand cmdQ = new AtCommand(string.Format("AT+CPBR=?", memStor), @"^\+CPBR:\s* \((?<firstIndex>\d+)-(?<lastIndex>\d+)\),(?<max1>\d+),(?<max2>\d+)");
            // A failed range query is not an error: the list is returned empty.
            if (!(AT.ExecuteCommand(cmdQ)))
                return calls;
            // A range reply of (1-30) sets firstIndex 1 and lastIndex 30.
            firstIndex = int.Parse(cmdQ.MatchReply.Groups["firstIndex"].Value);
            lastIndex = int.Parse(cmdQ.MatchReply.Groups["lastIndex"].Value);

            // Reajust call back list size
            AtCommand cmdS = new AtCommand("AT+CPBS?", @"^\+CPBS:\s*""" + memStor + @"""(,(?<used>\d+),(?<total>\d+))*");
            // If AT+CPBS? reports a used count, it replaces lastIndex: a reply +CPBS: "DC",5,30
            // reads slots 1 to 5 instead of 1 to 30.
            if (AT.ExecuteCommand(cmdS) && cmdS.MatchReply.Success && cmdS.MatchReply.Groups["used"].Success)
                lastIndex = int.Parse(cmdS.MatchReply.Groups["used"].Value);

            // read entries
            AtCommand CmdRead = new AtCommand(string.Format("AT+CPBR={0},{1}", firstIndex, lastIndex), @"^\+CPBR: (?<index>\d+),(?<number>""?[^"",]*""?),(?<type>\d+)(,(?<text>""[^""]*"")(,(?<dateTime>""[^""]*""))?)?$");
            // When the used count is 0, lastIndex falls below firstIndex and nothing is read,
            // giving an empty list.
            if (lastIndex >= firstIndex && AT.ExecuteCommand(CmdRead) && CmdRead.MatchReply.Success)
            {
                // Entries come from successive matches of the read pattern through NextMatch,
                // starting at MatchReply.
                for (Match match1 = CmdRead.MatchReply; match1 != null && match1.Success; match1 = match1.NextMatch())
                {
                    CallInfo call;
                    call = new CallInfo();
                    call.CallId = int.Parse(match1.Groups["index"].Value);
                    call.Mode = TransferMode.Voice;
                    // Direction follows the storage: DC is outgoing, RC incoming, and anything
                    // else, including MC, Unknown.
                    call.Direction = memStor == "DC" ? SmsDirection.MobileOriginated : memStor == "RC" ? SmsDirection.MobileTerminated : SmsDirection.Unknown;
                    call.Number = match1.Groups["number"].Value.Trim("\"".ToCharArray());
                    int type = int.Parse(match1.Groups["type"].Value);
                    // Only the type codes 145 and 129 are kept, cast to PhoneNumberType; every
                    // other code becomes 0.
                    call.Type = (PhoneNumberType)((type == 145 || type == 129) ? type : 0);
                    call.Status = CallState.Terminated;
                    // The stored date is parsed with DateTime.Parse under the current culture;
                    // entries without a date get DateTime.MinValue, and the elapsed time is always
                    // zero.
                    if (match1.Groups["dateTime"].Success)
                        call.StartDate = DateTime.Parse(match1.Groups["dateTime"].Value.Trim(",\"".ToCharArray()));
                    else
                        call.StartDate = DateTime.MinValue;
                    call.ElapsedTime = TimeSpan.Parse("00:00");
                    calls.Add(call);
                }
            }
            return calls;
        }

        /// <summary>
        /// Dial voice call to the given numer
        /// </summary>
        /// <param name="number">Phone number</param>
        public void Dial(Channel iChannel, string number)
        {
            // A null number is ignored silently; an empty one is still dialled.
            if (number == null)
                return;

            bool hasTerminated = false;

            // Test if 2 calls are active and son, TERMINATED the current call automaticaly.
            if (CallList.Count >= 1)
            {
                // With at least one tracked call and HOLD_CURRENT_CALL_ON_NEW_DIAL set, AT+CHLD=2
                // is sent first and remembered, so it can be sent again if the dial fails.
                if (Config.IsTrue("HOLD_CURRENT_CALL_ON_NEW_DIAL"))
                {
                    ControlCall(iChannel, 2);
                    hasTerminated = true;
                }
            }
            // Clean call list to avoid bugs on dual call
            CallList.Clear();
            // The list is emptied before dialling in every case. With CLCC, GetCalls rebuilds it;
            // without CLCC, only the entry added below remains.
            AtChannel AT = iChannel as AtChannel;
            string cmd;
            string dialCmdInt = Config.GetStringOrDefault("DIAL_CMD_INT", "");
            // DIAL_CMD_INT is used only for numbers starting with '+', which it receives without
            // the plus: a template X{num} and +4412345 give X4412345.
            if (!String.IsNullOrEmpty(dialCmdInt) && number.StartsWith("+"))
                cmd = dialCmdInt.Replace("{num}", number.TrimStart('+'));
            else
            {
                // Otherwise DIAL_CMD takes precedence over ATD_CMD, which defaults to ATD{num};,
                // so 0123456 becomes ATD0123456;.
                dialCmdInt = Config.GetStringOrDefault("ATD_CMD", "ATD{num};");
                cmd = Config.GetStringOrDefault("DIAL_CMD", dialCmdInt);
                cmd = cmd.Replace("{num}", number);
            }
            AtCommand cmdBis = new AtCommand(cmd);
            // DIAL_CMD_TO overrides ATD_TO; both default to 5000.
            int timeout = int.Parse(Config.GetStringOrDefault("ATD_TO", "5000"));
            timeout = int.Parse(Config.GetStringOrDefault("DIAL_CMD_TO", timeout.ToString()));
            cmdBis.Timeout = timeout;

            if (!AT.ExecuteCommand(cmdBis))
            {
                // CHLD=2 is sent again to revert the earlier switch before the dial error is
                // thrown.
                if (hasTerminated)
                    ControlCall(iChannel, 2);
                throw AT.CreateErrorFromReply(cmdBis.FullReply);
            }
            else
            {
                // Without CLCC the call cannot be read back, so a single outgoing entry with
                // CallId 1 and status Active is added as soon as the dial command succeeds.
                if (!ClccSupported) // Device does not support CLCC
                {
                    // Add the call manually to the list as we do not have the info
                    CallInfo call = new CallInfo();
                    call.CallId = 1;
                    call.Direction = SmsDirection.MobileOriginated;
                    call.IsMultiParty = false;
                    call.Mode = TransferMode.Voice;
                    call.Number = number;
                    call.Type = PhoneNumberType.Unknown;
                    call.Status = CallState.Active;
                    CallList.Add(call);
                    if (Logger.Severity == 0)
                        Logger.Info("Current device has no CLCC support, add manually to the list of managed calls.");
                }
            }
        }


        public void HoldAndAnswer(Channel iChannel)
        {
            // Sends AT+CHLD=2 by default, which the ControlCall summary describes as reverting
            // active and held calls; a failed command throws.
            AtChannel AT = iChannel as AtChannel;
            string cmd = Config.GetStringOrDefault("HOLDTHENANSWER_CMD", "AT+CHLD=2");
            int timeOut = int.Parse(Config.GetStringOrDefault("HOLDTHENANSWER_CMD_TO", "500"));
            AtCommand cmdBis = new AtCommand(cmd);
            if (!AT.ExecuteCommand(cmdBis))
                throw AT.CreateErrorFromReply(cmdBis.FullReply);
        }

        /// <summary>
        /// Respond to an incoming call.
        /// </summary>
        public void AnswerCall(Channel iChannel)
        {
            // Answering goes through HoldAndAnswer instead of ATA only when more than one call is
            // tracked and HOLD_CURRENT_CALL_ON_NEW_DIAL is set.
            if (CallList.Count > 1)
            {
                if (Config.IsTrue("HOLD_CURRENT_CALL_ON_NEW_DIAL"))
                {
                    HoldAndAnswer(iChannel);
                    return;
                }
            }


            AtChannel AT = iChannel as AtChannel;
            string cmd = Config.GetStringOrDefault("ATA_CMD", "ATA");
            AtCommand cmdBis = new AtCommand(cmd);
            if (!AT.ExecuteCommand(cmdBis))
            {
                throw AT.CreateErrorFromReply(cmdBis.FullReply);
            }
            // Since we do not support CLCC, if we have just one call ATA must be for this call.
            if (!ClccSupported)
            {
                // Without CLCC, a single tracked call is promoted to Active only if it is
                // MobileTerminated and Incoming; with any other list size a debug line is logged
                // and nothing changes.
                Logger.Warning("We answer to the call but as device does not support CLCC ...");
                if (CallList.Count == 1)
                {
                    Logger.Warning("we set the call manualy.");
                    CallInfo call = CallList[0] as CallInfo;
                    if (call != null && (call.Direction == SmsDirection.MobileTerminated) && (call.Status == CallState.Incoming))
                    {
                        call.Status = CallState.Active;
                        return;
                    }
                }
                else
                {
                    Logger.Debug("OUPS! Unable to set the call manualy.");
                }
            }

        }

        public void SendDtmf(Channel iChannel, char num)
        {
            AtChannel AT = iChannel as AtChannel;
            lock (AT.SyncRoot)
            {
                // One DTMF digit per command: '5' gives AT+VTS=5 with the default template; a
                // reply not matching DTMF_REP throws.
                string command = Config.GetStringOrDefault("DTMF_CMD", "AT+VTS={num}");
                command = command.Replace("{num}", num.ToString());
                string reply = AT.Query(command);
                Match match = Regex.Match(reply, Config.GetStringOrDefault("DTMF_REP", "OK"));
                if (!match.Success)
                    throw AT.CreateErrorFromReply(reply);
            }
        }

        /// <summary>
        /// Disconnect all the calls
        /// </summary>
        public void HangUp(Channel iChannel)
        {
            AtChannel AT = iChannel as AtChannel;
            // With more than one tracked call and HOLD_CURRENT_CALL_ON_NEW_DIAL set, only the
            // active calls are released with CHLD=1 and the held ones stay; ATH is not sent.
            if ((CallList.Count > 1))
            {
                if (Config.IsTrue("HOLD_CURRENT_CALL_ON_NEW_DIAL"))
                {
                    ControlCall(AT, 1);
                    return;
                }
            }

            // ATH_REP is passed as the reply pattern; a mismatch throws before the list is
            // touched.
            string cmd = Config.GetStringOrDefault("ATH_CMD", "ATH");
            string reply = Config.GetStringOrDefault("ATH_REP", "OK");
            AtCommand cmdBis = new AtCommand(cmd, reply/*regexp*/);
            if (!AT.ExecuteCommand(cmdBis))
                throw AT.CreateErrorFromReply(cmdBis.FullReply);
            // With CLCC the list is left as is until GetCalls refreshes it; without CLCC it is
            // emptied here.
            if (!ClccSupported)
                CallList.Clear();
        }

        /// <summary>
        /// Manage active/background call
        /// </summary>
        /// <param name="action">
        /// 0 : Release the held calls
        /// 1 : Release the active calls
        /// 2 : Revert for active and held calls
        /// </param>
        public void ControlCall(Channel iChannel, int action)
        {
            AtChannel AT = iChannel as AtChannel;
            // The action number is substituted as given, with no range check, so any CHLD
            // subcommand number can be sent.
            string cmd = Config.GetStringOrDefault("CHLD_CMD", "AT+CHLD={action}");
            cmd = cmd.Replace("{action}", action.ToString());
            AtCommand cmdBis = new AtCommand(cmd);
            if (!AT.ExecuteCommand(cmdBis))
                throw AT.CreateErrorFromReply(cmdBis.FullReply);
        }

        /// <summary>
        /// Refresh the list of current calls from the device when CLCC is supported.
        /// </summary>
        /// <returns>Current list of calls</returns>
        public ICall[] GetCalls(Channel iChannel)
        {
            AtChannel AT = iChannel as AtChannel;
            lock (AT.SyncRoot)
            {
                // The list is rebuilt from the device only with CLCC; otherwise the hand-kept list
                // is returned unchanged. The list is cleared before the query, so a failed AT+CLCC
                // leaves it empty.
                if (ClccSupported)
                {
                    CallList.Clear();
                    string command = Config.GetStringOrDefault("CLCC_CMD", "AT+CLCC");
                    int timeout = int.Parse(Config.GetStringOrDefault("CLCC_TO", "5000"));
                    // Default pattern fields: id, direction, status, mode and multi-party flag,
                    // then an optional quoted number with its type. For example, +CLCC:
                    // 1,0,0,0,0,"0123",129 gives call 1, status Active, not multi-party, number
                    // 0123.
                    Regex parser = new Regex(Config.GetStringOrDefault("CLCC_REP", "^\\+CLCC:\\s*(?<id>\\d+),(?<dir>\\d+),(?<stat>\\d+),(?<mode>\\d+),(?<mpty>\\d+)(,\"?(?<number>[^\",]*)\"?,(?<type>\\d+))?"));
                    AtCommand cmdQ = new AtCommand(command, timeout);
                    if (AT.ExecuteCommand(cmdQ))
                    {
                        // Every data line must match the pattern. One that does not, or whose
                        // fields fail to parse, aborts the refresh with an exception, leaving the
                        // list with only the calls parsed so far.
                        foreach (string reply in cmdQ.DataReply)
                        {
                            AT.ReportProgress(-1, -1);
                            Match match = parser.Match(reply);
                            if (!match.Success)
                                throw AT.CreateErrorFromReply(reply);

                            try
                            {
                                // Fields missing from a line keep the CallInfo defaults. Direction
                                // is cast from the dir digit and is inferred from the status only
                                // when dir is empty, which the default pattern, requiring dir,
                                // never allows.
                                CallInfo call = new CallInfo();
                                //id
                                if (match.Groups["id"].Value != null && match.Groups["id"].Value != "")
                                    call.CallId = int.Parse(match.Groups["id"].Value);
                                //status
                                if (match.Groups["stat"].Value != null && match.Groups["stat"].Value != "")
                                {
                                    switch (int.Parse(match.Groups["stat"].Value))
                                    {
                                        case 0: call.Status = CallState.Active; break;
                                        case 1: call.Status = CallState.Held; break;
                                        case 2: call.Status = CallState.Dialing; break;
                                        case 3: call.Status = CallState.Alerting; break;
                                        case 4: call.Status = CallState.Incoming; break;
                                        case 5: call.Status = CallState.Waiting; break;
                                        case 6: call.Status = CallState.Terminated; break;
                                        default: call.Status = CallState.Unknown; break;
                                    }
                                }
                                //direction
                                if (match.Groups["dir"].Value != null && match.Groups["dir"].Value != "")
                                    call.Direction = (SmsDirection)int.Parse(match.Groups["dir"].Value);
                                else if (call.Status == CallState.Alerting || call.Status == CallState.Dialing)
                                    call.Direction = SmsDirection.MobileOriginated;
                                else if (call.Status == CallState.Incoming || call.Status == CallState.Waiting)
                                    call.Direction = SmsDirection.MobileTerminated;
                                //mode
                                if (match.Groups["mode"].Value != null && match.Groups["mode"].Value != "")
                                    call.Mode = (TransferMode)int.Parse(match.Groups["mode"].Value);
                                //multi party
                                if (match.Groups["mpty"].Value != null && match.Groups["mpty"].Value != "")
                                    call.IsMultiParty = int.Parse(match.Groups["mpty"].Value) == 1;
                                //type
                                if (match.Groups["type"].Value != null && match.Groups["type"].Value != "")
                                {
                                    if (match.Groups["number"].Value != null && match.Groups["number"].Value != "")
                                        call.Number = match.Groups["number"].Value;
                                    int type = int.Parse(match.Groups["type"].Value);
                                    // Type codes other than the numeric values of International
                                    // and National become Unknown; an empty number keeps the
                                    // default empty string.
                                    if (type == (int)PhoneNumberType.International)
                                        call.Type = PhoneNumberType.International;
                                    else if (type == (int)PhoneNumberType.National)
                                        call.Type = PhoneNumberType.National;
                                    else
                                        call.Type = PhoneNumberType.Unknown;
                                }
                                CallList.Add(call);
                            }
                            catch
                            {
                                throw AT.CreateErrorFromReply(reply);
                            }
                        }
                    }
                }
            }
            // Returns a copy as an array, so later changes to the list do not alter it.
            return (ICall[])CallList.ToArray(typeof(ICall));
        }

        /// <summary>
        /// Return a list of current call list
        /// </summary>
        /// <remark>Only reliable when HasIncomingCallsSupport is true.</remark>
        /// <returns>Current list of calls</returns>
        public ICall[] Calls
        {
            // Returns the current list without asking the device; with CLCC it is as fresh as the
            // last GetCalls.
            get { return (ICall[])CallList.ToArray(typeof(ICall)); }
        }

        /// <summary>
        /// Does the device supports mute functionnality
        /// </summary>
        public bool HasMuteSupport
        {
            get { return this.MuteSupported; }
        }

        /// <summary>
        /// Does the device support joining held and active calls (AT+CHLD=3)
        /// </summary>
        public bool IsConferenceSupported(Channel iChannel)
        {
            bool supportsFunctionnallity = false;
            AtChannel AT = iChannel as AtChannel;
            if (AT != null)
            {
                string replyRegex = Config.GetStringOrDefault("CHLD_Q_REP", @"(?<hld01234>[\d,]+)");
                AtCommand cmdQ = new AtCommand(Config.GetStringOrDefault("CHLD_Q_CMD", "AT+CHLD=?"), replyRegex);
                // Conference support is assumed when the full reply contains the character 3
                // anywhere, as in +CHLD: (0,1,1x,2,2x,3,4).
                if ((AT.ExecuteCommand(cmdQ)) && cmdQ.FullReply.Contains("3"))
                    supportsFunctionnallity = true;
            }
            return supportsFunctionnallity;
        }

        public bool HasVolumeFeedbackSupport
        {
            get { return this.VolumeFeedbackSupported; }
        }

        public bool HasHandFreeSupport
        {
            get { return this.HandFreeSupported; }
        }

        #region Support Incoming calls
        /// <summary>
        /// Supports unsolicited commands ?
        /// </summary>
        public bool HasIncomingCallsSupport
        {
            get
            {
                // Read from configuration on every access, defaulting to true; no device query is
                // made.
                return Config.GetBoolOrDefault("SUPPORT_INCOMING_CALL", true);
            }
        }
        #endregion Support Incoming calls

        #region Support History Calls
        public bool HasCallsHistorySupport
        {
            get
            {
                bool support = false;
                // The non-short-circuit | reads all three properties, so one null flag makes this
                // throw even when another flag is true.
                support |= HasDialedCallsHistorySupport | HasReceivedCallsHistorySupport | HasMissedCallsHistorySupport;
                return support;
            }
        }
        public bool HasDialedCallsHistorySupport
        {
            get { return this.DialedHistorySupported.Value; }
        }
        public bool HasReceivedCallsHistorySupport
        {
            get { return this.ReceivedHistorySupported.Value; }
        }
        public bool HasMissedCallsHistorySupport
        {
            get { return this.MissedHistorySupported.Value; }
        }
        #endregion Support History Calls

        #region Handfree control
        public void SetHandsFree(Channel iChannel, bool activate)
        {
            // Does nothing unless IsAvailable found both switch commands configured; the command
            // result is not checked, so a failure is silent.
            if (HandFreeSupported)
            {
                AtChannel AT = iChannel as AtChannel;
                AtCommand cmdQ = null;

                string strHandFreeOn = Config.GetRawString("HANDFREE_SWITCH_ON");
                string strHandFreeOff = Config.GetRawString("HANDFREE_SWITCH_OFF");

                if (!String.IsNullOrEmpty(strHandFreeOn) && !String.IsNullOrEmpty(strHandFreeOff))
                {
                    Regex parserQ = new Regex(Config.GetStringOrDefault("HANDFREE_REP", "OK"));
                    int tout = int.Parse(Config.GetStringOrDefault("HANDFREE_TO", "5000"));

                    // HANDFREE_REP and HANDFREE_TO apply to both switch commands alike.
                    cmdQ = new AtCommand((activate == true) ? strHandFreeOn : strHandFreeOff, parserQ, tout);
                    AT.ExecuteCommand(cmdQ);
                }
            }
        }
        #endregion Handfree control

        #region Mute control
        /// <summary>
        /// Switch the microphone mute on or off.
        /// </summary>
        /// <param name="activate">
        /// The activate.
        /// </param>
        public void SetMute(Channel iChannel, bool activate)
        {
            // Ignored silently when mute is unsupported; otherwise 1 mutes and 0 unmutes, and a
            // reply not matching CMUT_REP throws.
            if (MuteSupported)
            {
                AtChannel AT = iChannel as AtChannel;
                lock (AT.SyncRoot)
                {
                    string command;
                    command = Config.GetStringOrDefault("CMUT_CMD", "AT+CMUT={activate}");
                    command = command.Replace("{activate}", activate ? "1" : "0");

                    string reply = AT.Query(command);
                    Match match = Regex.Match(reply, Config.GetStringOrDefault("CMUT_REP", "OK"));
                    if (!match.Success)
                        throw AT.CreateErrorFromReply(reply);
                }
            }
        }
        #endregion Mute control

        #region Volume control
        /// <summary>
        /// Set the speaker volume level.
        /// </summary>
        /// <param name="volume">
        /// The volume.
        /// </param>
        public void SetVolume(Channel iChannel, int volume)
        {
            AtChannel AT = iChannel as AtChannel;
            string command = Config.GetStringOrDefault("CLVL_CMD", "AT+CLVL={level}");
            // The level is written as given, with no check against the range from
            // GetSpeakerLevelRange; failure is only logged, and only at severity 0.
            command = command.Replace("{level}", volume.ToString());
            AtCommand cmdQ = new AtCommand(command, Config.GetStringOrDefault("CLVL_REP", "OK"));
            if (!AT.ExecuteCommand(cmdQ) && Logger.Severity == 0)
                Logger.Info("Unable to set volume with value '" + volume.ToString() + "!");
        }

        /// <summary>
        /// Get the speaker volume level.
        /// </summary>
        /// <param name="volume">
        /// The volume.
        /// </param>
        public void GetVolume(Channel iChannel, out int volume)
        {
            // volume is int.MinValue when no level command is configured or it fails, and 0 when
            // the reply could not be parsed.
            if (!QueryVolumeLevel(iChannel, out volume))
                if (Logger.Severity == 0)
                    Logger.Info("Unable to get the volume level.");
        }

        /// <summary>
        /// Increase or decrease the speaker volume by one step.
        /// </summary>
        /// <param name="increase">
        /// The increase.
        /// </param>
        public void AdjustVolume(Channel iChannel, bool increase)
        {
            AtChannel AT = iChannel as AtChannel;
            lock (AT.SyncRoot)
            {
                string commandIncrease, commandDecrease, actualCommand;
                commandIncrease = Config.GetStringOrDefault("VOLUME_UP_CMD", "AT+CKPD=\"U\"");
                commandDecrease = Config.GetStringOrDefault("VOLUME_DOWN_CMD", "AT+CKPD=\"D\"");
                // Sends one key press per call, by default AT+CKPD="U" or AT+CKPD="D";
                // VolumeUpDown is not consulted here.
                actualCommand = increase ? commandIncrease : commandDecrease;
                string reply = AT.Query(actualCommand);
                Match match = Regex.Match(reply, Config.GetStringOrDefault("VOLUME_UPDOWN_REP", "OK"));
                if (!match.Success)
                    throw AT.CreateErrorFromReply(reply);
            }
        }
        #endregion Volume Control

        #region Incoming calls
        /// <summary>
        /// Refuse the incoming call.
        /// </summary>
        public void RejectCall(Channel iChannel)
        {
            AtChannel AT = iChannel as AtChannel;
            // Rejects with AT+CHUP by default. CallList is not changed here, so without CLCC the
            // incoming entry stays until something else clears it, such as a NO CARRIER or BUSY
            // line.
            AtCommand cmd = new AtCommand(Config.GetStringOrDefault("REJECT_CMD", "AT+CHUP"), Config.GetStringOrDefault("REJECT_REP", "OK"));
            if (!AT.ExecuteCommand(cmd))
                throw AT.CreateErrorFromReply(cmd.FullReply);
        }

        /// <summary>
        /// True while a tracked call is incoming or waiting.
        /// </summary>
        public bool HasPendingCall(Channel iChannel)
        {
            foreach (CallInfo call in CallList)
            {
                // The test is a bitwise AND, so a status counts when it shares any bit with
                // Incoming or Waiting. The foreach cast needs every entry to be a CallInfo, which
                // holds for every entry this class adds.
                if ((call.Status & (CallState.Incoming | CallState.Waiting)) != 0)
                    return true;
            }
            return false;
        }
        #endregion Incoming calls

        #region Mute state
        /// <summary>
        /// Whether the microphone is muted; false when mute is not supported.
        /// </summary>
        public bool IsMuted(Channel iChannel)
        {
            if (!MuteSupported)
                return false;
            AtChannel AT = iChannel as AtChannel;
            // Uses the same CMUT_Q_CMD and CMUT_Q_REP keys as QueryMuteSupport, only with
            // different defaults, so configuring them for one changes the other too. Returns true
            // only for a reported value of 1.
            AtCommand cmd = new AtCommand(Config.GetStringOrDefault("CMUT_Q_CMD", "AT+CMUT?"), Config.GetStringOrDefault("CMUT_Q_REP", @"\+CMUT:\s*(?<mute>\d)"));
            return AT.ExecuteCommand(cmd) && cmd.MatchReply.Success && cmd.MatchReply.Groups["mute"].Value == "1";
        }
        #endregion Mute state
        #endregion Public functions

        #region Notification
        /// <summary>
        /// Analyse unsollicited at command
        /// </summary>
        /// <param name="sender">The event cell</param>
        /// <param name="unsolicitedCmd">The unsollicited command</param>
        private void AtUnsolicitedCmdOccurred(object sender, string unsolicitedCmd)
        {
            // Called by the driver with each unsolicited line once InitializeVoice has registered
            // it; every branch acts only without CLCC.
            if (String.IsNullOrEmpty(unsolicitedCmd))
                return;

            // Lines are compared exactly; NO CARRIER or BUSY clears the whole hand-kept list,
            // ending every tracked call at once.
            if (unsolicitedCmd == "NO CARRIER" || unsolicitedCmd == "BUSY")
            {
                if (!ClccSupported) // We have no CLCC device command support
                {
                    // Clear the list manually
                    CallList.Clear();
                }
            }
            else if (unsolicitedCmd == "RING")
            {
                if (!ClccSupported) // We have no CLCC device command support
                {
                    // Repeated RING lines add nothing once a call is tracked; the first RING
                    // creates incoming call 1 with no number.
                    if (CallList.Count == 0) // Do not add if we got a CLIP unsolicited RING message.
                    {
                        CallInfo call = new CallInfo();
                        call.CallId = 1;
                        call.Direction = SmsDirection.MobileTerminated;
                        call.Mode = TransferMode.Voice;
                        call.Status = CallState.Incoming;
                        CallList.Add(call);
                    }
                }
            }
            else
            {
                if (!ClccSupported) // We have no CLCC device command support
                {
                    // Any other line is tried as caller id: by default +CLIP: "0123456",129 gives
                    // number 0123456 and a type code checked against International and National.
                    Regex callerInfoRegex = new Regex(Config.GetStringOrDefault("CLIP_UNSOLICITED_REP", @"^\+CLIP:\s*""?(?<number>[^"",]*)""?,(?<type>\d+)"));
                    Match callerInfo = callerInfoRegex.Match(unsolicitedCmd);
                    // Applied only when exactly one call is tracked, whatever its direction, so a
                    // +CLIP that arrives before any RING is ignored; the matched call is then
                    // marked Incoming.
                    if (callerInfo.Success && CallList.Count == 1)
                    {
                        CallInfo call = (CallInfo)CallList[0];
                        if (callerInfo.Groups["type"].Value != null && callerInfo.Groups["type"].Value != "")
                        {
                            int type = int.Parse(callerInfo.Groups["type"].Value);
                            if (type == (int)PhoneNumberType.International)
                                call.Type = PhoneNumberType.International;
                            else if (type == (int)PhoneNumberType.National)
                                call.Type = PhoneNumberType.National;
                            else
                                call.Type = PhoneNumberType.Unknown;
                        }
                        if (callerInfo.Groups["number"].Value != null && callerInfo.Groups["number"].Value != "")
                            call.Number = callerInfo.Groups["number"].Value;
                        call.Status = CallState.Incoming;
                    }
                }
            }
        }
        #endregion Notification
    }
}
