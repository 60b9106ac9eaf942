/*
 * Reads and changes SIM PIN state over an AT channel by sending +CPIN, +CPWD and +CLCK commands
 * and matching the replies against regex patterns. Each command and pattern can be overridden from
 * the config store and has a built-in fallback. IsPinLocked runs QuerySupportPin, which reads the
 * +CPWD=? test reply (cached per command in the PhoneDriver) and the optional attempt counters
 * from GetPinInfo, then stores the result in supportedPin. SupportedPins and GetPinAttemptsLeft
 * only read that stored value, so IsPinLocked must have returned true before they are used. A
 * query is normally followed by CheckOk on the same channel to read the final result;
 * QuerySupportPin skips it for cached replies and for bare OK or error replies.
 */
using System;
using System.Text.RegularExpressions;
using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Modem;
using App.Obex2;
using CiscoVpn;
using DriveSwitching;
using SmartConnect;

namespace App.Connectivity
{
    /// <summary>
    /// SIM card PIN service over an AT channel
    /// </summary>
    public class SimPinManager : IPinManager
    {
        /// <summary>
        /// Must be a PhoneDriver at run time, because QuerySupportPin casts it to reach
        /// ATCommandsCache; a failed cast is caught there and yields null.
        /// </summary>
        private AtDriver     _Driver;
        private IConfigStore _Config;
        /// <summary>
        /// Set only by IsPinLocked. It is null until that has run, or when QuerySupportPin fails,
        /// and GetPinAttemptsLeft dereferences it without a null check.
        /// </summary>
        private SimPinInfo   supportedPin;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="cfg"></param>
        public SimPinManager(AtDriver driver, IConfigStore cfg)
        {
            _Driver = driver;
            _Config = cfg;
        }

        #region IPinManager Members

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Read only public property to sense the pin
        /// </summary>
        public SimPinInfo SupportedPins
        {
            get { return supportedPin; }
        }
        #endregion

        /// <summary>
        /// This method is made to be used like a costructor
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool IsPinLocked(Channel channel)
        {
            // Queries again on every call and replaces the stored info. Returns true exactly when
            // QuerySupportPin built a SimPinInfo, that is when the +CPWD=? reply had an SC entry.
            supportedPin = QuerySupportPin(channel);
            return(!(supportedPin == null) );
        }

        /// <summary>
        /// Test the status of the pin code (READY,PIN,PUK,READY,PH-PIN)
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public SimState GetPinState(Channel channel)
        {
            // A null channel gives SimUnknow. The cast sits outside the try, so an argument that
            // is not an AtChannel throws InvalidCastException to the caller instead of being
            // logged.
            AtChannel simChannel = (AtChannel)channel;
            if (simChannel == null)
            {
                return SimState.SimUnknow;
            }

            try
            {
                string txtCpinCmd = _Config.GetStringOrDefault("CPIN_Q_CMD", "AT+CPIN?");
                // Configuring CPIN_Q_CMD as an empty string skips the query and ends at the
                // SimUnknow return below.
                if (txtCpinCmd != "")
                {
                    SimState result = SimState.SimUnknow;

                    //raw value.
                    string txtRep = simChannel.Query(txtCpinCmd);

                    //if channel is in transparent mode, the designed command isn't used. Refresh reply...
                    if (txtRep.Contains(txtCpinCmd))
                        txtRep = simChannel.ReadDefaultReply();

                    // The tests run in a fixed order and the first match wins: READY, then PH-SIM
                    // PIN before SIM PIN, because "PH-SIM PIN" would also match "SIM PIN$". The $
                    // anchors keep SIM PIN and SIM PUK from matching replies that end in PIN2 or
                    // PUK2. Example: "+CPIN: SIM PIN2" fails READY, PH-SIM PIN, SIM PIN$ and \bSIM
                    // PUK$, then matches SIM PIN2$ and gives SimPin2.
                    if (!Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_READY_Q_REP", "READY")).Success)
                    {
                        if (Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_PH_SIMPIN_Q_REP", "PH-SIM PIN")).Success)
                        {
                            result = SimState.PhSimPin;
                        }
                        else if (Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_SIMPIN_Q_REP", "SIM PIN$")).Success)
                        {
                            result = SimState.SimPin;
                        }
                        else if (Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_SIMPUK_Q_REP", "\\bSIM PUK$")).Success)
                        {
                            result = SimState.SimPuk;
                        }
                        else if (Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_SIMPIN2_Q_REP", "SIM PIN2$")).Success)
                        {
                            result = SimState.SimPin2;
                        }
                        else if (Regex.Match(txtRep, _Config.GetStringOrDefault("CPIN_SIMPUK2_Q_REP", "SIM PUK2$")).Success)
                        {
                            result = SimState.SimPuk2;
                        }
                        else
                        {
                            result = SimState.SimUnknow;
                        }
                    }
                    else
                    {
                        result = SimState.SimReady;
                    }
                    // CheckOk runs after the state has been classified. If it throws, the catches
                    // below log the error and SimUnknow is returned instead of the computed state.
                    simChannel.CheckOk();
                    return result;
                }
            }
            catch (UnknownException dle)
            {
                Log.LogError("{0} {1}", new object[] { dle.Message, dle.StackTrace });
            }
            catch (Exception ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
            }
            return SimState.SimUnknow;
        }

        /// <summary>
        /// Changes the PIN or PIN2 code.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="kindOfPin"></param>
        /// <param name="previousPinCode"></param>
        /// <param name="newPinCode"></param>
        /// <returns></returns>
        public bool ChangePin(Channel channel, PinType kindOfPin, string previousPinCode, string newPinCode)
        {
            // Same cast-then-null check as GetPinState. There is no exception handling here, so
            // failures in Query and CheckOk propagate to the caller.
            AtChannel simChannel = (AtChannel)channel;
            if (simChannel == null)
            {
                return false;
            }

            // necessary
            if ((string.IsNullOrEmpty(previousPinCode)) || (string.IsNullOrEmpty(newPinCode)))
            {
                return false;
            }
            // not necessary
            if (previousPinCode == newPinCode)
            {
                // Identical old and new codes return true without sending any command to the
                // modem.
                return true;
            }

            // Any PinType other than Pin2 keeps the SC facility.
            string facility = "SC"; // String ("SC") for PIN1 and String ("P2") for PIN2
            switch (kindOfPin)
            {
                case PinType.Pin:
                    facility = "SC";
                    break;
                case PinType.Pin2:
                    facility = "P2";
                    break;
                default:
                    break;
            }

            // Example: Pin2 with "1234" and "5678" gives AT+CPWD="P2","1234","5678".
            string cmd    = string.Format("AT+CPWD=\"{0}\",\"{1}\",\"{2}\"", facility, previousPinCode, newPinCode);
            string txt    = simChannel.Query(cmd);
        
            simChannel.CheckOk();
            // Success is judged by the Query reply containing OK anywhere; CheckOk has already run
            // by this point.
            return Regex.Match(txt, "OK").Success;
        }

        /// <summary>
        /// Returns the pin size of the previous or requested pin.
        /// </summary>
        /// <param name="kindOfPin"></param>
        /// <returns></returns>
        public int GetPinAttemptsLeft(PinType kindOfPin)
        {
            // Reads the sizes held in supportedPin, which QuerySupportPin filled from the +CPWD=?
            // lengths (default 4), so nothing is sent to the modem. Returns 0 when the SimPinInfo
            // flag checked for that kind is false, or when the kind is neither Pin nor Pin2.
            int result = 0;
            switch (kindOfPin)
            {
                case PinType.Pin:
                    if (supportedPin.IsSimPhPinSupported)
                    {
                        result = supportedPin.SimPinSize;
                    }
                    break;
                case PinType.Pin2:
                    if (supportedPin.IsSimPin2Supported)
                    {
                        result = supportedPin.SimPin2Size;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns true if the pin code has been enabled
        /// </summary>
        /// <param name="channel">the channel</param>
        /// <returns>true if success, false otherwise.</returns>
        public bool IsPinVerified(Channel channel)
        {
            // Uses a type test instead of a cast, so a channel that is not an AtChannel returns
            // false without throwing.
            if (!(channel is AtChannel))
            {
                return false;
            }
            AtChannel simChannel = (AtChannel)channel;
            //Raw result. exemple: +CLCK: 1
            string txtCpinReq_Ind = _Config.GetStringOrDefault("CPINREQUEST_IND", "AT+CLCK=\"SC\",2");
            // The default sends AT+CLCK in query mode (2) for the SC facility.
            string txtCpinReq     = simChannel.Query(txtCpinReq_Ind);

            //Match the integer after the ":"
            Match matchEnable     = Regex.Match(txtCpinReq, _Config.GetStringOrDefault("CPINREQUEST_CNF", "^(\\+CLCK:\\s*)?(?<mode>.*)$"));
            // The value stays -1 when the pattern does not match. When it matches but the mode
            // text is not an integer, TryParse writes 0. Only 1 counts as enabled, so "+CLCK: 1"
            // gives true and "+CLCK: 0" gives false.
            int enable            = -1;

            if (matchEnable.Success)
                int.TryParse(matchEnable.Groups["mode"].Value, out enable);

            simChannel.CheckOk();
            return (enable == 1);
        }

        /// <summary>
        /// Activate or desactivate the pin code
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="enable"></param>
        /// <param name="pinCode"></param>
        /// <returns></returns>
        public bool EnablePin(Channel channel, bool enable, string pinCode)
        {
            if (!(channel is AtChannel) || String.IsNullOrEmpty(pinCode))
            {
                return false;
            }

            AtChannel simChannel = (AtChannel)channel;

            // Example: enable true with pin "1234" formats the default as AT+CLCK="SC",1,"1234". A
            // configured CPINREQUEST_CMD must keep {0} for the mode and {1} for the code.
            string cmd = string.Format(_Config.GetStringOrDefault("CPINREQUEST_CMD", "AT+CLCK=\"SC\",{0},\"{1}\""), enable ? '1' : '0', pinCode);

            string txt = simChannel.Query(cmd);

            simChannel.CheckOk();
            // Success is judged by CPINREQUEST_REP (default OK) matching the query reply.
            return Regex.Match(txt, _Config.GetStringOrDefault("CPINREQUEST_REP", "OK")).Success;
        }

        /// <summary>
        /// Returns the remaining attempts for the PIN and PUK codes.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public PinCodes GetPinInfo(Channel channel)
        {
            // This command has no default, so unless CPINTRY_Q_CMD is configured the method
            // returns null without sending anything.
            string cpin_nbtry_Ind = _Config.GetStringOrDefault("CPINTRY_Q_CMD", "");

            if (!(channel is AtChannel) || String.IsNullOrEmpty(cpin_nbtry_Ind))
            {
                return null;
            }
            AtChannel simChannel = (AtChannel)channel;
        
            //-------
            string txt                            = simChannel.Query(cpin_nbtry_Ind);
            PinCodes result                       = null;
            // The default pattern ignores case and reads a reply such as "+CPNNUM: PIN1=3;
            // PUK1=10; PIN2=3; PUK2=10" into PinCodes(3, 10, 3, 10).
            Match matchNbTry  = Regex.Match(txt, _Config.GetStringOrDefault("CPINTRY_Q_REP", @"^\+CPNNUM:\s*pin1\s*=\s*(?<pin1>\d+);\s*puk1\s*=\s*(?<puk1>\d+);\s*pin2\s*=\s*(?<pin2>\d+);\s*puk2\s*=\s*(?<puk2>\d+)\s*"), RegexOptions.IgnoreCase);
            if (matchNbTry.Success)
            {
                try
                {
                    // The default pattern defines no pin or status group, so this Value is empty
                    // and the else branch runs. A configured pattern with those groups takes the
                    // switch instead: it puts the pin count in the PIN slot for status 1 or 2, in
                    // the PUK slot for status 3, and zeros everywhere otherwise.
                    if (!String.IsNullOrEmpty(matchNbTry.Groups["pin"].Value))
                    {
                        switch (matchNbTry.Groups["status"].Value)
                        {
                            case "1":
                            case "2":// PIN is blocked
                                result = new PinCodes(int.Parse(matchNbTry.Groups["pin"].Value), 0, 0, 0);
                                break;
                            case "3":// PUK is blocked
                                result = new PinCodes(0, int.Parse(matchNbTry.Groups["pin"].Value), 0, 0);
                                break;
                            default:
                                result = new PinCodes(0, 0, 0, 0);
                                break;
                        }
                    }
                    else
                    {
                        // A named group that did not capture gives -1 for that counter.
                        int pin1 = (String.IsNullOrEmpty(matchNbTry.Groups["pin1"].Value)) ? -1 : int.Parse(matchNbTry.Groups["pin1"].Value);
                        int puk1 = (String.IsNullOrEmpty(matchNbTry.Groups["puk1"].Value)) ? -1 : int.Parse(matchNbTry.Groups["puk1"].Value);
                        int pin2 = (String.IsNullOrEmpty(matchNbTry.Groups["pin2"].Value)) ? -1 : int.Parse(matchNbTry.Groups["pin2"].Value);
                        int puk2 = (String.IsNullOrEmpty(matchNbTry.Groups["puk2"].Value)) ? -1 : int.Parse(matchNbTry.Groups["puk2"].Value);

                        result = new PinCodes(pin1, puk1, pin2, puk2);
                    }
                }
                catch (ArgumentNullException)
                {
                    // Parse failures, such as a count too large for an int, leave the result null.
                    result = null;
                }
                catch (FormatException)
                {
                    result = null;
                }
                catch (OverflowException)
                {
                    result = null;
                }
            }
            // CheckOk runs whether or not the reply matched.
            simChannel.CheckOk();

            return result;
        }
        #endregion

        /// <summary>
        /// Return the pin supported for this device. Used intern to test pin code.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        private SimPinInfo QuerySupportPin(Channel channel)
        {
            // Returns null for a null channel, an empty CPWD_Q_CMD, any exception, or a reply
            // without an SC entry.
            AtChannel simchannel = (AtChannel)channel;
            if (simchannel == null)
            {
                return null;
            }

            SimPinInfo result = null;

            try
            {
                // These default code lengths are kept when the reply has no P2 entry.
                int pin       = 4;
                int pin2      = 4;
                string cpwdQ  = _Config.GetStringOrDefault("CPWD_Q_CMD", "AT+CPWD=?");

                if (cpwdQ == null || cpwdQ.Length == 0)
                    return null;

                string txt   = "";
                int errorCode;

                //Look in the cache if exist
                bool isCacheContainsCmd = ((PhoneDriver)_Driver).ATCommandsCache.IsCached(cpwdQ);
                // The +CPWD=? reply is cached per command string in the PhoneDriver, so repeated
                // IsPinLocked calls send it to the modem only once.
                if (!isCacheContainsCmd)
                {
                    txt = simchannel.Query(cpwdQ);
                    ((PhoneDriver)_Driver).ATCommandsCache.StoreValue(cpwdQ, txt);
                }
                else
                {
                    txt = ((PhoneDriver)_Driver).ATCommandsCache.GetCachedValue(cpwdQ);
                }

                // {facility} is filled in twice from the same pattern, first with SC and then with
                // P2. Example: the reply +CPWD: ("SC",8),("P2",8) gives pin 8 and pin2 8.
                string regexpattern = _Config.GetStringOrDefault("CPWD_Q_REP", "^\\+CPWD:.*\\(\"{facility}\"\\s*,\\s*(?<pwdlength>\\d+)\\).*").Replace("{facility}", "SC");
                Regex regex = new Regex(regexpattern);
                Match m     = regex.Match(txt);

                if (m.Success)
                {
                    pin     = int.Parse(m.Groups["pwdlength"].Value);

                    regexpattern = _Config.GetStringOrDefault("CPWD_Q_REP", "^\\+CPWD:.*\\(\"{facility}\"\\s*,\\s*(?<pwdlength>\\d+)\\).*").Replace("{facility}", "P2");
                    regex = new Regex(regexpattern);
                    m = regex.Match(txt);

                    if (m.Success)
                    {
                        pin2 = int.Parse(m.Groups["pwdlength"].Value);
                    }
                    // A reply taken from the cache came with no query, so there is no final result
                    // to read.
                    if (isCacheContainsCmd == false)
                        simchannel.CheckOk();

                    // GetPinInfo sends its own command when CPINTRY_Q_CMD is configured. A PIN2
                    // attempt count of 0 stores a PIN2 length of 0.
                    PinCodes simtry = GetPinInfo(channel);

                    if (simtry!=null)
                    {
                        result = new SimPinInfo("SC", pin, "P2", simtry.Pin2 == 0 ? 0 : pin2);
                    }
                    else
                    {
                        result = new SimPinInfo("SC", pin, "P2", pin2);
                    }
                }
                else if (isCacheContainsCmd == false && txt != "OK" && !_Driver.TryParseError(txt, out errorCode))
                {
                    // An information reply without the SC entry is still followed by its OK;
                    // a bare OK or an error reply is the whole answer.
                    simchannel.CheckOk();
                }
            }
            catch (UnknownException)
            {
                return null;
            }
            catch
            {
                // Any other failure also yields null, including a _Driver that is not a
                // PhoneDriver or a length that int.Parse rejects.
                return null;
            }
            return result;
        }
    }
}
