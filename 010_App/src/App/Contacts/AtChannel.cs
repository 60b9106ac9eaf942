/*
 * Drives an AT-command modem over a serial port: opening with a probe-and-retry handshake, sending
 * commands and reading their replies, unlocking the SIM, querying device properties and choosing a
 * character set. ReadReply and ReadUntilText filter out lines the driver classes as unsolicited
 * and, while listeners are registered, queue them in unsolicitedQueue. A background thread drains
 * that queue to the listeners and polls the port when idle. Command traffic is serialized on
 * SyncRoot, which SendCommand, the initialization routines and the polling thread all take, while
 * the queue has its own lock. Opening runs Initialize, whose order is flow control, phone
 * functionality, SIM unlock, init commands, ready wait, serial check, then charset. Most commands,
 * reply patterns and timeouts come from the ini main section, with built-in defaults.
 */
namespace App.Contacts
{
    using App.Core;
    using App.Obex2;
    using SmartConnect;
    using App.Modem;
    using DriveSwitching;
    using App.Connectivity;
    using Devices;
    using App.Contacts2;
    using App.Contacts.Phone;
    using App.Contacts.Sim;
    using App.Storage;
    using App.Hotspots;
    using App.Obex;
    using CiscoVpn;
    using CountedFields;
    using System;
    using System.Collections;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class AtChannel : ModemPort
    {
        /// <summary>
        /// Background reader that dispatches unsolicited lines; a .NET Thread can be started only
        /// once, so every reopen path builds a fresh one before starting it.
        /// </summary>
        protected Thread unsolicitedThread;
        /// <summary>
        /// Set by ShutdownUnsolicited to ask RunUnsolicitedThread to leave its loop; the thread
        /// clears it on entry.
        /// </summary>
        protected bool stopUnsolicited;
        /// <summary>
        /// Strings of unsolicited modem output waiting for dispatch; producers and the consumer
        /// always lock its SyncRoot, which is separate from the command SyncRoot.
        /// </summary>
        protected ArrayList unsolicitedQueue = new ArrayList();
        /// <summary>
        /// Charset last confirmed by SetCharset and exposed by CurrentEncoding; it starts as GSM
        /// and no other method here changes it.
        /// </summary>
        protected Encoding encoding = EncodingBase.GSM;
        /// <summary>
        /// SIM state seen on the previous pass of UnlockSim, used there to notice a change of state
        /// and reset SecurityCodeFailed.
        /// </summary>
        protected SimState simState = SimState.SimUnknow;

        /// <summary>
        /// The thread is only created here; it is started by OpenPort or AddListener once the port
        /// is open and at least one listener exists.
        /// </summary>
        public AtChannel(AtDriver iDriver, DeviceCatalog.Port iPortInfo) : base(iDriver, iPortInfo)
        {
            this.unsolicitedThread = new Thread(new ThreadStart(this.RunUnsolicitedThread));
            this.unsolicitedThread.Name = "Unsolicited command";
            this.unsolicitedThread.IsBackground = true;
        }

        /// <summary>
        /// Stops the unsolicited thread, but only when listeners exist, since only then was it
        /// started; the port is closed either way.
        /// </summary>
        protected void ShutdownUnsolicited()
        {
            if (base.listeners.Count > 0)
            {
                this.stopUnsolicited = true;
                // Waits for the reply timeout plus 2000 ms so a ReadReply already in progress on
                // the thread can finish before Abort is used.
                this.unsolicitedThread.Join(this.driver.ReplyTimeout + 0x7d0);
                this.unsolicitedThread.Abort();
            }
            this.port.Close();
        }

        /// <summary>
        /// Reopens the port without Initialize and, if listeners exist, restarts dispatch on a new
        /// thread object.
        /// </summary>
        protected void ReopenPortWithRetry()
        {
            this.OpenWithRetry(this.openPortName, this.speed, this.mode);
            if (base.listeners.Count > 0)
            {
                this.unsolicitedThread = new Thread(new ThreadStart(this.RunUnsolicitedThread));
                this.unsolicitedThread.Name = "Unsolicited command";
                this.unsolicitedThread.IsBackground = true;
                this.unsolicitedThread.Start();
            }
        }

        /// <summary>
        /// Each attempt opens the port, waits OPEN_WAIT ms, writes the probe commands and succeeds
        /// once any line comes back within OPEN_TIMEOUT. With OPEN_RETRY = 3 the do-while makes
        /// three attempts (3, 2, 1 before the decrement reaches 0); the default 1 makes a single
        /// attempt.
        /// </summary>
        protected override void OpenWithRetry(string iPortName, int iSpeed, SerialPortWrapper.IoMode iMode)
        {
            int retries = this.iniFile.MainSection.ReadInt("OPEN_RETRY", 1);
            do
            {
                base.OpenWithRetry(iPortName, iSpeed, iMode);
                try
                {
                    Thread.Sleep(this.iniFile.MainSection.ReadInt("OPEN_WAIT", 100));
                    // Sends INT_CMDS_ON_OPEN with a 1000 ms write timeout; any non-null line read
                    // back counts as proof the modem answers.
                    this.port.WriteLine(this.iniFile.MainSection.ReadString("INT_CMDS_ON_OPEN", "ATE0Q0V1"), 0x3e8);
                    if (this.port.ReadLine(this.iniFile.MainSection.ReadInt("OPEN_TIMEOUT", 0x3e8)) != null)
                    {
                        this.creationTicks = DateTime.Now.Ticks;
                        Log.LogInfo("Port {0} sucessfuly open", new object[] { iPortName });
                        return;
                    }
                }
                catch (ErrorException)
                {
                    Log.LogWarning("Port {0} sending AT failed", new object[] { iPortName });
                }
                catch
                {
                    Log.LogWarning("Port {0} sending AT failed (unknown wexception)", new object[] { iPortName });
                    // An exception other than ErrorException ends retrying at once: with retries
                    // at 0, the pre-decrement in the loop test gives -1.
                    retries = 0;
                }
                this.port.Close();
            }
            while (--retries > 0);
            // Reached after every attempt has failed; the port was closed at the end of each
            // attempt.
            Log.LogWarning("Port {0} throwing ATDisconnectedException", new object[] { iPortName });
            throw new App.Obex2.UnknownException();
        }

        /// <summary>
        /// Opens through the base class, then runs the full Initialize against the driver's known
        /// serial number; the unsolicited thread starts only after initialization succeeded.
        /// </summary>
        protected override void OpenPort()
        {
            base.OpenPort();
            try
            {
                try
                {
                    this.Initialize(((PhoneDriver)this.driver).SerialNumber);
                }
                catch
                {
                    // Clearing openPortName makes the finally block close the port, and it also makes
                    // ResetConnection do nothing later.
                    this.openPortName = null;
                    throw;
                }
                // Only reached when Initialize did not throw, so listeners never see traffic from
                // a half-initialized modem.
                if (base.listeners.Count > 0)
                {
                    this.unsolicitedThread.Start();
                }
            }
            finally
            {
                if (this.openPortName == null)
                {
                    this.port.Close();
                }
            }
        }

        /// <summary>
        /// Like OpenPort but skips Initialize, and always creates a new thread object because the
        /// one from an earlier open may already have run.
        /// </summary>
        protected override void ReopenPort()
        {
            base.OpenPort();
            try
            {
                if (base.listeners.Count > 0)
                {
                    this.unsolicitedThread = new Thread(new ThreadStart(this.RunUnsolicitedThread));
                    this.unsolicitedThread.Name = "Unsolicited command";
                    this.unsolicitedThread.IsBackground = true;
                    this.unsolicitedThread.Start();
                }
            }
            finally
            {
                if (this.openPortName == null)
                {
                    this.port.Close();
                }
            }
        }

        /// <summary>
        /// Clears isAborting, which SendCommand checks before every attempt, before the base class
        /// closes the port.
        /// </summary>
        public override void Close()
        {
            this.isAborting = false;
            base.Close();
        }

        /// <summary>
        /// Turns a failed reply into an exception: a reply the driver can parse as an error code
        /// gives a GsmErrorException carrying the driver's class and text for that code; anything
        /// else gives an UnknownException quoting the raw reply.
        /// </summary>
        public virtual Exception CreateErrorFromReply(string iReply)
        {
            int errorCode;
            if (this.driver.TryParseError(iReply, out errorCode))
            {
                return new GsmErrorException(this.driver.GetErrorClass(errorCode), errorCode, this.driver.GetErrorText(errorCode));
            }
            return new App.Obex2.UnknownException(FileErrorCode.UNKNOWN, string.Format("Unknown string <{0}> returned by device.", iReply));
        }

        /// <summary>
        /// A negative timeout selects the driver's ReplyTimeout; Send below always uses that
        /// default.
        /// </summary>
        public virtual void SendRaw(string iText, int iTimeout)
        {
            if (iTimeout < 0)
            {
                iTimeout = this.driver.ReplyTimeout;
            }
            this.port.WaitForText(iText, iTimeout);
        }

        public virtual void Send(string iText)
        {
            this.port.WaitForText(iText, this.driver.ReplyTimeout);
        }

        /// <summary>
        /// Reads one byte at a time, 100 ms per read, until the accumulated text contains iText or
        /// the budget runs out. The budget counts iterations, not wall time: iTimeout 2000 allows
        /// 20 reads whatever each read took.
        /// </summary>
        public virtual void ReadUntilText(string iText, int iTimeout)
        {
            if (iTimeout < 0)
            {
                iTimeout = this.driver.ReplyTimeout;
            }
            int elapsed = 0;
            string buffer = null;
            string line = null;
            StringBuilder builder = new StringBuilder();
            // A complete line is recognised only when the accumulated buffer both starts and ends
            // with CRLF, the framing of a verbose-mode result line.
            while ((string.IsNullOrEmpty(buffer) || !buffer.Contains(iText)) && (elapsed < iTimeout))
            {
                builder.Append(Encoding.ASCII.GetString(((SerialPortStream)this.port).ReadBytes(1, 100)));
                buffer = builder.ToString();
                if (buffer.StartsWith("\r\n") && buffer.EndsWith("\r\n"))
                {
                    line = buffer.Trim(new char[] { '\r', '\n' });
                }
                // Unsolicited lines are pulled out of the buffer so they cannot be taken as the
                // awaited text; continuation lines are appended with the driver's separator for as
                // long as the driver asks for another line.
                if (!string.IsNullOrEmpty(line) && this.driver.IsUnsolicited(line))
                {
                    string item = line;
                    while (this.driver.IsMustReadNextLine(item))
                    {
                        item = this.port.ReadLine(iTimeout);
                        if (!string.IsNullOrEmpty(item))
                        {
                            line = line + this.driver.UnsolicitedSeparator + item;
                        }
                    }
                    // Without listeners the unsolicited text is dropped, but the buffer is still
                    // cleared below.
                    if (base.listeners.Count > 0)
                    {
                        lock (this.unsolicitedQueue.SyncRoot)
                        {
                            this.unsolicitedQueue.Add(line);
                        }
                    }
                    // Clearing the builder after an unsolicited line means the search for iText
                    // restarts on text that follows it; ordinary text stays in the buffer and
                    // remains searchable.
                    builder.Remove(0, builder.Length);
                    line = null;
                }
                elapsed += 100;
            }
        }

        /// <summary>
        /// Returns the first line that is not unsolicited, or null when the port read times out.
        /// Unsolicited lines met on the way are queued for listeners (with one continuation line if
        /// the driver wants it) or, without listeners, discarded together with their continuation
        /// line.
        /// </summary>
        public virtual string ReadReply(int iTimeout)
        {
            if (iTimeout < 0)
            {
                iTimeout = this.driver.ReplyTimeout;
            }
            string item = this.port.ReadLine(iTimeout);
            while ((item != null) && this.driver.IsUnsolicited(item))
            {
                if (base.listeners.Count > 0)
                {
                    lock (this.unsolicitedQueue.SyncRoot)
                    {
                        // The continuation line is read while the queue lock is held, so the
                        // dispatcher cannot remove a partly built entry.
                        if (this.driver.IsMustReadNextLine(item))
                        {
                            string nextLine = this.port.ReadLine(iTimeout);
                            if (nextLine != null)
                            {
                                item = item + this.driver.UnsolicitedSeparator + nextLine;
                            }
                        }
                        this.unsolicitedQueue.Add(item);
                    }
                }
                else if (this.driver.IsMustReadNextLine(item))
                {
                    this.port.ReadLine(iTimeout);
                }
                item = this.port.ReadLine(iTimeout);
            }
            return item;
        }

        /// <summary>
        /// Expects the next line to contain NO CARRIER anywhere; any other line is turned into an
        /// exception by CreateErrorFromReply. A timeout makes ReadLine throw first.
        /// </summary>
        public virtual void CheckNotNoCarrier(int iTimeout)
        {
            string iString = this.ReadLine(iTimeout);
            if (!Regex.Match(iString, "NO CARRIER").Success)
            {
                throw this.CreateErrorFromReply(iString);
            }
        }

        /// <summary>
        /// Unlike ReadReply, this returns the raw next line without filtering unsolicited output,
        /// and a timeout throws DeviceNotFoundException instead of returning null.
        /// </summary>
        public virtual string ReadLine(int iTimeout)
        {
            if (iTimeout < 0)
            {
                iTimeout = this.driver.ReplyTimeout;
            }
            string line = this.port.ReadLine(iTimeout);
            if (line == null)
            {
                throw new DeviceNotFoundException(((PhoneDriver)this.driver).DeviceModel);
            }
            return line;
        }

        /// <summary>
        /// ReadReply with unsolicited filtering, but a timeout becomes DeviceNotFoundException, so
        /// callers never see null.
        /// </summary>
        public virtual string ReadNonNullReply(int iTimeout)
        {
            string reply = this.ReadReply(iTimeout);
            if (reply == null)
            {
                throw new DeviceNotFoundException(((PhoneDriver)this.driver).DeviceModel);
            }
            return reply;
        }

        public virtual string ReadDefaultReply()
        {
            return this.ReadNonNullReply(this.driver.ReplyTimeout);
        }

        /// <summary>
        /// Writes the text through WriteRaw rather than WriteLine; both writers here use the
        /// driver's WriteTimeOut.
        /// </summary>
        public virtual void WriteData(string iString)
        {
            this.port.WriteRaw(iString, this.driver.WriteTimeOut);
        }

        public virtual void WriteString(string iString)
        {
            this.port.WriteLine(iString, this.driver.WriteTimeOut);
        }

        /// <summary>
        /// Sends one command line and returns its first non-unsolicited reply line, including an
        /// error reply. If the reply is an error and the driver's TryLockSharedChannel accepts the
        /// code, the command is resent after one second until the busy budget is spent. An empty
        /// command returns null without touching the port.
        /// </summary>
        public virtual string SendCommand(string iString, int iTimeout)
        {
            if (string.IsNullOrEmpty(iString))
            {
                return null;
            }
            try
            {
                // Holding SyncRoot across write and read keeps the polling thread and other
                // callers from interleaving their own commands with this exchange.
                lock (this.SyncRoot)
                {
                    // Converts BusyTimeout from milliseconds to a retry count, rounding up: 2500
                    // ms gives (2500 + 999) / 1000 = 3, and the loop then allows four attempts
                    // (retries 3, 2, 1, 0). A BusyTimeout of 0 allows exactly one attempt.
                    int retries = (this.driver.BusyTimeout + 0x3e7) / 0x3e8;
                    int errorCode = 0;
                    while ((retries >= 0) && !this.isAborting)
                    {
                        this.port.WriteLine(iString, this.driver.WriteTimeOut);
                        string iReply = this.ReadNonNullReply(iTimeout);
                        if (!this.TryParseError(iReply, out errorCode))
                        {
                            return iReply;
                        }
                        // A false result means the error is not one to wait out, so the error line
                        // goes back to the caller for it to interpret.
                        if (!this.driver.TryLockSharedChannel(errorCode))
                        {
                            return iReply;
                        }
                        retries--;
                        Thread.Sleep(0x3e8);
                    }
                    // Leaving the loop by abort raises GsmOtherException, which
                    // RunUnsolicitedThread ignores; running out of retries raises a ModemException
                    // with the last error code.
                    if (this.isAborting)
                    {
                        throw new GsmOtherException();
                    }
                    throw new App.Obex.ModemException(errorCode);
                }
            }
            catch (Exception exception)
            {
                // Quoted arguments are masked before logging, so AT+CPIN="1234" is written as
                // AT+CPIN="***" and codes do not reach the log.
                string loggedCommand = Regex.Replace(iString, "\"[^\"]*\"", "\"***\"");
                Log.LogError("ATChannel.WriteCmd({0}, {1}) Failed:{2}", new object[] { loggedCommand, iTimeout, exception.ToString() });
                throw;
            }
        }

        public virtual string Query(string iString)
        {
            return this.SendCommand(iString, this.driver.ReplyTimeout);
        }

        public bool ExecuteCommand(AtCommand atCmd)
        {
            return this.ExecuteCommandCached(atCmd, false);
        }

        /// <summary>
        /// Runs an AtCommand and collects its data lines until a final status. The first line comes
        /// from the modem or, when cacheCommand is set and an entry exists, from the driver's AT
        /// command cache. False means a null or error status; true means OK or a line matching
        /// ValidResponseEndsWithPattern.
        /// </summary>
        public bool ExecuteCommandCached(AtCommand atCmd, bool cacheCommand)
        {
            bool? result = null;
            atCmd.ClearReply();
            lock (this.SyncRoot)
            {
                string reply;
                bool cached = false;
                if (cacheCommand)
                {
                    // The cache stores only the first reply line returned by SendCommand, so later
                    // data lines of a multi-line answer are not cached.
                    cached = base.Driver.ATCommandsCache.IsCached(atCmd.Command);
                    if (!cached)
                    {
                        reply = this.SendCommand(atCmd.Command, atCmd.Timeout);
                        base.Driver.ATCommandsCache.StoreValue(atCmd.Command, reply);
                    }
                    else
                    {
                        reply = base.Driver.ATCommandsCache.GetCachedValue(atCmd.Command);
                    }
                }
                else
                {
                    reply = this.SendCommand(atCmd.Command, atCmd.Timeout);
                }
                Regex validResponseEndsWithPattern = atCmd.ValidResponseEndsWithPattern;
                int errorCode = 0;
                // One iteration per reply line: an error or null ends with false, OK ends with
                // true, any other line is kept as data.
                while (!result.HasValue)
                {
                    if ((reply == null) || this.TryParseError(reply, out errorCode))
                    {
                        atCmd.ReplyStatus = reply;
                        result = false;
                    }
                    else if (reply == "OK")
                    {
                        atCmd.ReplyStatus = reply;
                        result = true;
                    }
                    else
                    {
                        atCmd.AddReply(reply);
                        // A command whose final line is not OK can define this pattern; for
                        // example a pattern matching "CONNECT" makes a CONNECT line both a data
                        // line and the successful status.
                        if ((validResponseEndsWithPattern != null) && validResponseEndsWithPattern.IsMatch(reply))
                        {
                            atCmd.ReplyStatus = reply;
                            result = true;
                        }
                        else if (cacheCommand && cached)
                        {
                            // A cached answer has no further lines to read, so the cached line is
                            // followed by a synthetic OK. For example a cached "+CGMI: X" is added
                            // as data and the next iteration returns true.
                            reply = "OK";
                        }
                        else
                        {
                            // Reads the next line with the default timeout; a timeout here throws
                            // DeviceNotFoundException out of the method instead of producing
                            // false.
                            reply = this.ReadDefaultReply();
                        }
                    }
                }
            }
            return result.Value;
        }

        /// <summary>
        /// Consumes the next line, normally the OK that closes a query. Every exception, including
        /// the error built for a non-OK line and a timeout, is swallowed, so in effect it only
        /// discards one line.
        /// </summary>
        public virtual void CheckOk()
        {
            try
            {
                string iReply = this.ReadNonNullReply(this.driver.ReplyTimeout);
                if (iReply != "OK")
                {
                    throw this.CreateErrorFromReply(iReply);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as CheckOk with a caller-chosen timeout; failures are swallowed in the same way.
        /// </summary>
        public virtual void CheckOkWithTimeout(int timeout)
        {
            try
            {
                string iReply = this.ReadNonNullReply(timeout);
                if (iReply != "OK")
                {
                    throw this.CreateErrorFromReply(iReply);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a property through three ini keys built from iProp: _TO for the timeout, _CMD for
        /// the command (default "AT+" plus iProp, so "CGSN" sends AT+CGSN) and _REP for a regex
        /// whose "result" group is returned. Returns an empty string when the command is configured
        /// empty or the reply does not match.
        /// </summary>
        public string QueryProperty(string iProp)
        {
            lock (this.SyncRoot)
            {
                int iTimeout = this.iniFile.MainSection.ReadInt(iProp + "_TO", this.driver.ReplyTimeout);
                string iCommand = this.iniFile.MainSection.ReadString(iProp + "_CMD", "AT+" + iProp);
                if (!string.IsNullOrEmpty(iCommand))
                {
                    string input = this.SendCommand(iCommand, iTimeout);
                    // The default pattern captures the whole first reply line, so without an
                    // override the answer is simply that line.
                    Regex regex = new Regex(this.iniFile.MainSection.ReadString(iProp + "_REP", @"^(?<result>.*)$"));
                    Match match = regex.Match(input);
                    if (match.Success)
                    {
                        // Consumes the closing OK after a matched data line so it is not read as
                        // the reply to the next command.
                        this.CheckOk();
                        if (match.Groups["result"].Success)
                        {
                            input = match.Groups["result"].Value;
                        }
                        else
                        {
                            input = "";
                        }
                        return input;
                    }
                    // On a mismatch the remaining lines are read with 200 ms timeouts until an
                    // empty line or until the timeout throws, which the empty catch absorbs.
                    try
                    {
                        do
                        {
                            input = this.ReadNonNullReply(200);
                        }
                        while (!string.IsNullOrEmpty(input));
                    }
                    catch
                    {
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Up to three attempts are made; an UnknownException leads to another attempt, any other
        /// exception returns an empty string at once.
        /// </summary>
        public string GetSerialNumber()
        {
            int attempt = 0;
            while (attempt++ < 3)
            {
                try
                {
                    string serial = this.QueryProperty("CGSN").Replace(" ", "");
                    if (Regex.Match(serial, @"^\d+$").Success)
                    {
                        // The round trip through long drops leading zeros ("0123" gives "123"); a
                        // digit string too long for long throws OverflowException, which the bare
                        // catch turns into "".
                        return long.Parse(serial).ToString();
                    }
                }
                catch (App.Obex2.UnknownException)
                {
                }
                catch
                {
                    // The same empty result is returned after three non-numeric answers, so
                    // callers cannot tell a failed read from a missing serial.
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Reads CGMR through QueryProperty with spaces removed, under the same three-attempt rule
        /// as GetSerialNumber.
        /// </summary>
        public string GetModelName()
        {
            int attempt = 0;
            while (attempt++ < 3)
            {
                try
                {
                    return this.QueryProperty("CGMR").Replace(" ", "");
                }
                catch (App.Obex2.UnknownException)
                {
                }
                catch
                {
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Tries AT&amp;K3 first and AT+IFC=2,2 second, accepting any reply that contains OK. Each
        /// failure drains 500 ms of input so leftover lines do not become the reply to the next
        /// command.
        /// </summary>
        public bool EnableHardwareFlowControl()
        {
            string input = this.Query("AT&K3");
            if (Regex.Match(input, "OK").Success)
            {
                return true;
            }
            this.port.DrainInput(500);
            input = this.Query("AT+IFC=2,2");
            if (Regex.Match(input, "OK").Success)
            {
                return true;
            }
            this.port.DrainInput(500);
            return false;
        }

        public virtual void ResetAndInitialize()
        {
            this.ResetConnection(true);
        }

        /// <summary>
        /// Does nothing unless a port name is recorded, which OpenPort clears when Initialize
        /// fails. Otherwise it stops the listener thread, closes and reopens the port in Timeout
        /// mode, then reinitializes or sends only RESET_WO_INIT_CMD.
        /// </summary>
        public virtual void ResetConnection(bool iSendInitCommands)
        {
            if (this.openPortName != null)
            {
                // The thread must be stopped before the reopen because it reads from the same
                // port.
                this.ShutdownUnsolicited();
                Thread.Sleep(this.iniFile.MainSection.ReadInt("RESET_CONNECTION_DELAY", 100));
                this.isAborting = false;
                this.OpenWithRetry(this.openPortName, this.speed, SerialPortWrapper.IoMode.Timeout);
                if (iSendInitCommands)
                {
                    this.Initialize(((PhoneDriver)this.driver).SerialNumber);
                }
                else
                {
                    // If RESET_WO_INIT_CMD is absent or empty, SendCommand returns null without
                    // sending, and the drain still clears the input.
                    this.Query(this.iniFile.MainSection.ReadRaw("RESET_WO_INIT_CMD"));
                    this.port.DrainInput(100);
                }
                // A new thread object is needed because the previous one has already run.
                if (base.listeners.Count > 0)
                {
                    this.unsolicitedThread = new Thread(new ThreadStart(this.RunUnsolicitedThread));
                    this.unsolicitedThread.Name = "Unsolicited command";
                    this.unsolicitedThread.IsBackground = true;
                    this.unsolicitedThread.Start();
                }
            }
        }

        /// <summary>
        /// Splits the list on commas, so "AT&amp;F,ATE0Q0V1,AT+CMEE=1" sends three commands; a
        /// single command cannot contain a comma. Each command is sent on a drained port, and lines
        /// are read with 2000 ms timeouts until one equals OK.
        /// </summary>
        public virtual bool SendInitCommands(string iCommands)
        {
            for (Match match = new Regex("[^,]+").Match(iCommands); match.Success; match = match.NextMatch())
            {
                this.port.DrainInput(0);
                this.WriteString(match.Value);
                string iText = this.ReadReply(0x7d0);
                // Lines other than OK are skipped, including error replies, so a rejected command
                // only ends when the reads time out.
                while ((iText != null) && (iText != "OK"))
                {
                    iText = this.ReadReply(0x7d0);
                }
                // A timeout stops the whole sequence with false, and the remaining commands are
                // not sent.
                if (iText == null)
                {
                    return false;
                }
                // CommandDelay gives the modem time between commands; it is applied only after a
                // command got its OK.
                Thread.Sleep(this.driver.CommandDelay);
            }
            return true;
        }

        /// <summary>
        /// Brings a freshly opened modem to a usable state in a fixed order; the SIM must be
        /// unlocked before the init commands and the ready wait. A non-empty iSerialNumberToVerify
        /// makes the method fail if the port now answers with another serial number.
        /// </summary>
        public virtual void Initialize(string iSerialNumberToVerify)
        {
            lock (this.SyncRoot)
            {
                string command = "";
                string reply = "";
                string flowControl = this.iniFile.MainSection.ReadString("FLOWCTRL", "HARD");
                // Software flow control is set on the host side before any command is sent;
                // hardware mode changes nothing here, and the modem side is set later through
                // FLOWCTRL_<mode>_CMD.
                if (flowControl == "SOFT")
                {
                    this.port.SetFlowControl(SerialPortWrapper.FlowControl.Soft, false, true);
                }
                this.port.DrainInput(200);
                this.SetPhoneFunctionality();
                this.UnlockSim();
                // The default list resets to factory settings, turns echo off and verbose results
                // on, and enables numeric error codes that TryParseError can read.
                this.SendInitCommands(this.iniFile.MainSection.ReadString("INIT_CMDS", "AT&F,ATE0Q0V1,AT+CMEE=1"));
                this.port.DrainInput(500);
                this.WaitPhoneReady();
                if (!string.IsNullOrEmpty(iSerialNumberToVerify))
                {
                    string serialNumber = this.GetSerialNumber();
                    // Same-length serials mean another device of the same kind answered; any other
                    // mismatch, such as the empty string from a failed read against 15 stored
                    // digits, gives GsmErrorException instead.
                    if (serialNumber != iSerialNumberToVerify)
                    {
                        if (serialNumber.Length == iSerialNumberToVerify.Length)
                        {
                            throw new SerialNumberChangedException(iSerialNumberToVerify, serialNumber);
                        }
                        throw new GsmErrorException(FileErrorCode.EREAD, 10, "");
                    }
                }
                command = this.iniFile.MainSection.ReadString("FLOWCTRL_" + flowControl + "_CMD", "");
                if (command != "")
                {
                    reply = this.Query(command);
                    // A reply not matching FLOWCTRL_<mode>_REP (default OK) triggers the AT&K3 and
                    // AT+IFC fallback, and only when that also fails does the mismatched reply
                    // become an exception.
                    if (!Regex.Match(reply, this.iniFile.MainSection.ReadString("FLOWCTRL_" + flowControl + "_REP", "OK")).Success && !this.EnableHardwareFlowControl())
                    {
                        throw this.CreateErrorFromReply(reply);
                    }
                }
                string encodingName = null;
                encodingName = this.driver.EncodingName;
                // The charset named by the driver is applied with CSCS_CMD; the reply is not
                // inspected and the encoding field is not updated here.
                command = this.iniFile.MainSection.ReadString("CSCS_CMD", "AT+CSCS=\"{encoding}\"");
                if (command != "")
                {
                    command = command.Replace("{encoding}", encodingName);
                    reply = this.Query(command);
                }
            }
            // Set after the lock is released, on success only, since every failure above throws
            // first.
            this.port.Encoding = EncodingBase.Byte;
        }

        /// <summary>
        /// Sends CFUN_CMD only when HAS_PHONE_FUNCTIONALITY is set and CFUN_CMD is non-empty, with
        /// {mode} replaced by 1, or by FUNCTIONALITY_FLIGHT_MODE when the driver asks for flight
        /// mode and that key is configured.
        /// </summary>
        public virtual void SetPhoneFunctionality()
        {
            if (this.iniFile.MainSection.ReadFlag("HAS_PHONE_FUNCTIONALITY"))
            {
                int mode = 1;
                if (((PhoneDriver)this.driver).InitInFlightMode && (this.iniFile.MainSection.ReadInt("FUNCTIONALITY_FLIGHT_MODE", -1) != -1))
                {
                    mode = this.iniFile.MainSection.ReadInt("FUNCTIONALITY_FLIGHT_MODE", -1);
                }
                string iString = this.iniFile.MainSection.ReadString("CFUN_CMD", "");
                if (!string.IsNullOrEmpty(iString))
                {
                    iString = iString.Replace("{mode}", mode.ToString());
                    // CFUN_TO defaults to 5000 ms; a first line other than OK is followed by one
                    // more read so the status line is consumed.
                    if (this.SendCommand(iString, this.iniFile.MainSection.ReadInt("CFUN_TO", 0x1388)) != "OK")
                    {
                        this.CheckOk();
                    }
                }
            }
        }

        /// <summary>
        /// Loops until the SIM reports ready: each pass reads the remaining tries, queries the PIN
        /// state, maps the reply to a SimState and supplies the driver's SecurityCode where a code
        /// can be entered. After a code is accepted it is cleared, so if the next pass still needs
        /// a code, EnterPin gets null and the method throws SimPinException.
        /// </summary>
        public virtual void UnlockSim()
        {
            bool ready = false;
            bool unlockUsingCpin = this.iniFile.MainSection.ReadBool("OPERATOR_UNLOCK_USING_CPIN", false);
            while (!ready)
            {
                string pinTriesCmd = this.iniFile.MainSection.ReadString("CPINTRY_Q_CMD", "");
                if (!string.IsNullOrEmpty(pinTriesCmd))
                {
                    this.driver.PinTries = this.ReadPinTries(pinTriesCmd);
                }
                SimState state = SimState.SimUnknow;
                string reply = "";
                int errorCode;
                string command = this.iniFile.MainSection.ReadString("CPIN_Q_CMD", "AT+CPIN?");
                if (command != "")
                {
                    // Up to three queries 300 ms apart; the first reply that is not an error is
                    // kept, otherwise the last error reply is.
                    for (int i = 0; i < 3; i++)
                    {
                        reply = this.Query(command);
                        // A reply containing the command itself is an echo, so the real answer is
                        // the next line.
                        if (reply.Contains(command))
                        {
                            reply = this.ReadDefaultReply();
                        }
                        if (!this.TryParseError(reply, out errorCode))
                        {
                            break;
                        }
                        Thread.Sleep(300);
                    }
                    // Order matters because patterns overlap: the default "SIM PIN$" also matches
                    // "PH-SIM PIN", so the plain SIM PIN case is tested last, after every PH-*
                    // form.
                    if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_READY_Q_REP", "READY")).Success)
                    {
                        state = SimState.SimReady;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_SIMPIN_Q_REP", "PH-SIM PIN$")).Success)
                    {
                        state = SimState.PhSimPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_SIMPIN2_Q_REP", "SIM PIN2$")).Success)
                    {
                        state = SimState.SimPin2;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_SIMPUK_Q_REP", "\\bSIM PUK$")).Success)
                    {
                        state = SimState.SimPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_SIMPUK2_Q_REP", "SIM PUK2$")).Success)
                    {
                        state = SimState.SimPuk2;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_NET_Q_REP", "PH-NET PIN$")).Success)
                    {
                        state = SimState.PhNetPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_NETPUK_Q_REP", "PH-NET PUK$")).Success)
                    {
                        state = SimState.PhNetPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_NETSUB_Q_REP", "PH-NETSUB PIN$")).Success)
                    {
                        state = SimState.PhNetSubPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_NETSUBPUK_Q_REP", "PH-NETSUB PUK$")).Success)
                    {
                        state = SimState.PhNetSubPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_SP_Q_REP", "PH-SP PIN$")).Success)
                    {
                        state = SimState.PhSpPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_SPPUK_Q_REP", "PH-SP PUK$")).Success)
                    {
                        state = SimState.PhSpPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_CORP_Q_REP", "PH-CORP PIN$")).Success)
                    {
                        state = SimState.PhCorpPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_CORPPUK_Q_REP", "PH-CORP PUK$")).Success)
                    {
                        state = SimState.PhCorpPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_FSIM_Q_REP", "PH-FSIM PIN$")).Success)
                    {
                        state = SimState.PhFSimPin;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_PH_FSIMPUK_Q_REP", "PH-FSIM PUK$")).Success)
                    {
                        state = SimState.PhFSimPuk;
                    }
                    else if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_SIMPIN_Q_REP", "SIM PIN$")).Success)
                    {
                        state = SimState.SimPin;
                    }
                    else
                    {
                        // An unrecognised reply ends the method with an exception chosen by the
                        // not-present pattern and by whether the reply parses as an error code.
                        if (Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_NOT_PRESENT_Q_REP", "")).Success)
                        {
                            Log.LogError(string.Format("Raise 'ATSimNotPresentException' on reply {0}.", reply));
                            throw new Devices.DeviceException(reply);
                        }
                        if (!this.TryParseError(reply, out errorCode))
                        {
                            Log.LogError(string.Format("Raise 'ATDeviceLockedException' on reply {0}.", reply));
                            throw new ProtocolException(reply);
                        }
                        Log.LogError(string.Format("Raise 'ATSimNotSupportedException' on reply {0}.", reply));
                        throw new SimNumberException(reply);
                    }
                    // A state line is followed by the closing OK, which is consumed here.
                    if (reply != "OK")
                    {
                        this.CheckOk();
                    }
                }
                if (state != SimState.SimReady)
                {
                    switch (state)
                    {
                        case SimState.SimPin:
                        case SimState.SimPuk:
                        case SimState.SimPin2:
                        case SimState.SimPuk2:
                            // A change of state since the last pass, such as PIN to PUK, resets
                            // SecurityCodeFailed so a flag from the earlier code does not carry
                            // over.
                            if (this.simState != state)
                            {
                                ((PhoneDriver)this.driver).SecurityCodeFailed = false;
                            }
                            if (!this.EnterPin(state, this.driver.SecurityCode))
                            {
                                Log.LogError(string.Format("Raise 'AuthenticationRequiredException' on reply {0}.", reply));
                                throw new SimPinException(state, ((PhoneDriver)this.driver).PinTries);
                            }
                            ((PhoneDriver)this.driver).SecurityCode = null;
                            // Clearing the code before the next pass keeps the same code from
                            // being sent again.
                            break;

                        case SimState.PhSimPin:
                        case SimState.PhNetPin:
                        case SimState.PhNetSubPin:
                        case SimState.PhSpPin:
                        case SimState.PhCorpPin:
                        case SimState.PhFSimPin:
                            // OPERATOR_UNLOCK_USING_CPIN picks the unlock route for these phone
                            // locks: AT+CPIN through EnterPin, or AT+CLCK through
                            // EnterFacilityPassword.
                            if ((unlockUsingCpin && !this.EnterPin(state, this.driver.SecurityCode)) || (!unlockUsingCpin && !this.EnterFacilityPassword(state, this.driver.SecurityCode)))
                            {
                                Log.LogError(string.Format("Raise 'AuthenticationRequiredException' on reply {0}.", reply));
                                throw new SimPinException(state, ((PhoneDriver)this.driver).PinTries);
                            }
                            ((PhoneDriver)this.driver).SecurityCode = null;
                            break;

                        // Phone-lock PUK states have no unlock path here and always end in
                        // ProtocolException.
                        case SimState.PhNetPuk:
                        case SimState.PhNetSubPuk:
                        case SimState.PhSpPuk:
                        case SimState.PhCorpPuk:
                        case SimState.PhFSimPuk:
                            Log.LogError(string.Format("Raise 'ATDeviceLockedException' on reply {0}.", reply));
                            throw new ProtocolException(reply);
                    }
                }
                else
                {
                    ready = true;
                }
                // Recorded at the end of each pass so the next pass can compare against it.
                this.simState = state;
            }
        }

        /// <summary>
        /// Sends the code with CPIN_CMD, or CPUK_CMD for the PUK states, and keeps
        /// SecurityCodeFailed and PinTries up to date. A null or empty code sends nothing and
        /// returns false.
        /// </summary>
        public virtual bool EnterPin(SimState pinState, string code)
        {
            bool result = false;
            string command = "";
            string reply = "";
            if (!string.IsNullOrEmpty(code))
            {
                ((PhoneDriver)this.driver).SecurityCodeFailed = false;
                this.port.DrainInput(200);
                // The default PUK template also supplies a new PIN: code "12345678" becomes
                // AT+CPIN="12345678","0000".
                if ((pinState == SimState.SimPuk) || (pinState == SimState.SimPuk2))
                {
                    command = this.iniFile.MainSection.ReadString("CPUK_CMD", "AT+CPIN=\"{pin}\",\"0000\"").Replace("{pin}", code);
                }
                else
                {
                    command = this.iniFile.MainSection.ReadString("CPIN_CMD", "AT+CPIN=\"{pin}\"").Replace("{pin}", code);
                }
                reply = this.SendCommand(command, this.iniFile.MainSection.ReadInt("CPIN_TO_CMD", 0x7d0));
                // Echo handling as in UnlockSim: a reply containing the command is replaced by the
                // next line.
                if (reply.Contains(command))
                {
                    reply = this.ReadDefaultReply();
                }
                result = Regex.Match(reply, this.iniFile.MainSection.ReadString("CPIN_REP", "OK")).Success;
                if (!result)
                {
                    // Tries are reread after a rejected code so the caller can report the
                    // remaining count.
                    string pinTriesCmd = this.iniFile.MainSection.ReadString("CPINTRY_Q_CMD", "");
                    if (!string.IsNullOrEmpty(pinTriesCmd))
                    {
                        this.driver.PinTries = this.ReadPinTries(pinTriesCmd);
                    }
                    int errorCode;
                    if (this.TryParseError(reply, out errorCode))
                    {
                        // SecurityCodeFailed is set only when the matching counter (Pin, Pin2, Puk
                        // or Puk2 for the state) is still above zero; when tries are unknown it is
                        // set whenever the reply was an error.
                        if (((PhoneDriver)this.driver).PinTries != null)
                        {
                            if (((pinState == SimState.SimPin) && (((PhoneDriver)this.driver).PinTries.Pin > 0)) || ((pinState == SimState.SimPin2) && (((PhoneDriver)this.driver).PinTries.Pin2 > 0)))
                            {
                                ((PhoneDriver)this.driver).SecurityCodeFailed = true;
                            }
                            if (((pinState == SimState.SimPuk) && (((PhoneDriver)this.driver).PinTries.Puk > 0)) || ((pinState == SimState.SimPuk2) && (((PhoneDriver)this.driver).PinTries.Puk2 > 0)))
                            {
                                ((PhoneDriver)this.driver).SecurityCodeFailed = true;
                            }
                        }
                        else
                        {
                            ((PhoneDriver)this.driver).SecurityCodeFailed = true;
                        }
                        // The error code only selects a log message; none of these cases throws or
                        // changes the result.
                        switch (errorCode)
                        {
                            case 10:
                                Log.LogError(string.Format("Raise 'ATSimNotPresentException' on error code {0}.", errorCode));
                                break;

                            case 12:
                                Log.LogError(string.Format("Raise 'Puk AuthenticationRequiredException' error code {0}.", errorCode));
                                break;

                            case 16:
                                Log.LogError(string.Format("Raise 'AuthenticationRequiredException' error code {0}.", errorCode));
                                break;

                            case 40:
                            case 0x229:
                                Log.LogError(string.Format("Raise 'PHNet AuthenticationRequiredException' error code {0}.", errorCode));
                                break;

                            case 41:
                            case 0x22a:
                                Log.LogError(string.Format("Raise 'PHNetPuk AuthenticationRequiredException' error code {0}.", errorCode));
                                break;
                        }
                    }
                }
                // A first line other than OK is followed by one more read to consume the closing
                // status.
                if (reply != "OK")
                {
                    this.CheckOk();
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Unlocks a phone-lock state with AT+CLCK in mode 0, which 3GPP defines as unlock. Returns
        /// false without sending for an empty code or for a state with no facility mapping;
        /// otherwise returns whether the reply matched CFACILITYLOCK_REP.
        /// </summary>
        public virtual bool EnterFacilityPassword(SimState pinState, string code)
        {
            bool result = false;
            string facility = "";
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }
            ((PhoneDriver)this.driver).SecurityCodeFailed = false;
            // Each PH-* PIN state maps to its facility code, overridable in the ini; every other
            // state gets none.
            switch (pinState)
            {
                case SimState.PhCorpPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_CORP_PARAM", "PC");
                    break;

                case SimState.PhFSimPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_FSIM_PARAM", "PF");
                    break;

                case SimState.PhNetPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_NET_PARAM", "PN");
                    break;

                case SimState.PhNetSubPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_NET_SUB", "PU");
                    break;

                case SimState.PhSpPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_SP_PARAM", "PP");
                    break;

                case SimState.PhSimPin:
                    facility = this.iniFile.MainSection.ReadString("CLCK_PH_SIM_PARAM", "PS");
                    break;

                default:
                    facility = "";
                    break;
            }
            if (!string.IsNullOrEmpty(facility))
            {
                string command = "";
                string reply = "";
                this.port.DrainInput(200);
                // With the defaults and PhNetPin this produces AT+CLCK="PN",0,"<code>".
                command = this.iniFile.MainSection.ReadString("CFACILITYLOCK", "AT+CLCK=\"{fac}\",{mode},\"{password}\"");
                command = command.Replace("{fac}", facility);
                command = command.Replace("{mode}", "0");
                command = command.Replace("{password}", code);
                reply = this.Query(command);
                if (reply.Contains(command))
                {
                    reply = this.ReadDefaultReply();
                }
                result = Regex.Match(reply, this.iniFile.MainSection.ReadString("CFACILITYLOCK_REP", "OK")).Success;
                // A rejected password refreshes PinTries and always sets SecurityCodeFailed,
                // unlike EnterPin, which looks at the counters.
                if (!result)
                {
                    string pinTriesCmd = this.iniFile.MainSection.ReadString("CPINTRY_Q_CMD", "");
                    if (!string.IsNullOrEmpty(pinTriesCmd))
                    {
                        this.driver.PinTries = this.ReadPinTries(pinTriesCmd);
                    }
                    ((PhoneDriver)this.driver).SecurityCodeFailed = true;
                }
                if (reply != "OK")
                {
                    this.CheckOk();
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the tries query, skips an echoed command line and parses the answer with
        /// CPINTRY_Q_REP (case-insensitive) into a PinCodes. Returns null when the query is empty,
        /// the pattern does not match, a number cannot be parsed, or any other exception occurs
        /// before parsing.
        /// </summary>
        public PinCodes ReadPinTries(string pinTriesCmd)
        {
            Log.LogInfo("CheckPinTries.");
            PinCodes tries = null;
            try
            {
                string reply = "";
                if (!string.IsNullOrEmpty(pinTriesCmd))
                {
                    int timeout = this.iniFile.MainSection.ReadInt("CPINTRY_Q_CMD_TO", this.driver.ReplyTimeout);
                    reply = this.SendCommand(pinTriesCmd, timeout);
                    // LastIndexOf finds the command anywhere in the line, so an echoed command is
                    // detected even with surrounding text.
                    if (reply.LastIndexOf(pinTriesCmd) != -1)
                    {
                        reply = this.ReadDefaultReply();
                        if (Log.IsDebug)
                        {
                            Log.LogDebug("CheckPinTries: Skip echo, CPINTRY_Q_CMD response: {0}", new object[] { reply });
                        }
                    }
                    Match match = Regex.Match(reply, this.iniFile.MainSection.ReadString("CPINTRY_Q_REP", ""), RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        try
                        {
                            // A pattern with a single "pin" group fills one slot of PinCodes
                            // depending on "status": "2" fills the first slot, an empty status,
                            // "1" or "3" fill the second, and any other status gives all zeros.
                            if (!string.IsNullOrEmpty(match.Groups["pin"].Value))
                            {
                                string status;
                                if (!string.IsNullOrEmpty(status = match.Groups["status"].Value) && !(status == "1"))
                                {
                                    if (status == "2")
                                    {
                                        tries = new PinCodes(int.Parse(match.Groups["pin"].Value), 0, 0, 0);
                                    }
                                    else if (status == "3")
                                    {
                                        tries = new PinCodes(0, int.Parse(match.Groups["pin"].Value), 0, 0);
                                    }
                                    else
                                    {
                                        tries = new PinCodes(0, 0, 0, 0);
                                    }
                                }
                                else
                                {
                                    tries = new PinCodes(0, int.Parse(match.Groups["pin"].Value), 0, 0);
                                }
                            }
                            else
                            {
                                // The four-group form fills pin1, puk1, pin2 and puk2 in that
                                // order; a group that did not capture becomes -1, read as unknown.
                                int pin1 = string.IsNullOrEmpty(match.Groups["pin1"].Value) ? -1 : int.Parse(match.Groups["pin1"].Value);
                                int puk1 = string.IsNullOrEmpty(match.Groups["puk1"].Value) ? -1 : int.Parse(match.Groups["puk1"].Value);
                                int pin2 = string.IsNullOrEmpty(match.Groups["pin2"].Value) ? -1 : int.Parse(match.Groups["pin2"].Value);
                                int puk2 = string.IsNullOrEmpty(match.Groups["puk2"].Value) ? -1 : int.Parse(match.Groups["puk2"].Value);
                                tries = new PinCodes(pin1, puk1, pin2, puk2);
                            }
                        }
                        catch (ArgumentNullException)
                        {
                            // Malformed numbers give null rather than a partial PinCodes.
                            tries = null;
                        }
                        catch (FormatException)
                        {
                            tries = null;
                        }
                        catch (OverflowException)
                        {
                            tries = null;
                        }
                    }
                    int errorCode;
                    // After a data reply the closing OK is consumed; an error reply is already
                    // final.
                    if (!this.TryParseError(reply, out errorCode))
                    {
                        this.CheckOk();
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors from the exchange are only logged, so callers get null or the tries
                // parsed before the failure.
                Log.LogError(exception.Message + exception.StackTrace);
            }
            return tries;
        }

        public virtual void WaitPhoneReady()
        {
            this.WaitPhoneReadyWithPrefix("");
        }

        /// <summary>
        /// Polls PHONE_READY_CMD, with its ini keys prefixed by cat, until the modem stops
        /// answering with the busy pattern, then waits and drains leftover lines. Without a
        /// configured command it returns at once.
        /// </summary>
        public virtual void WaitPhoneReadyWithPrefix(string cat)
        {
            string command = this.iniFile.MainSection.ReadString(cat + "PHONE_READY_CMD", "");
            if (command != "")
            {
                int delay = this.iniFile.MainSection.ReadInt(cat + "PHONE_READY_CMD_DELAY", 0x3e8);
                // The poll count is the busy budget divided by the delay: the defaults give 60000
                // / 1000 = 60 polls one second apart.
                int attempts = this.iniFile.MainSection.ReadInt(cat + "BUSY_TIMEOUT", 0xea60) / delay;
                string reply = "";
                int attempt = 0;
                while (attempt < attempts)
                {
                    reply = this.Query(command);
                    if (Regex.Match(reply, this.iniFile.MainSection.ReadString(cat + "PHONE_BUSY_REP", "ERROR")).Success)
                    {
                        attempt++;
                        Thread.Sleep(delay);
                        continue;
                    }
                    // After a non-busy answer, lines are read with 200 ms timeouts until one
                    // matches the ready pattern or a read times out and returns null.
                    while ((reply != null) && !Regex.Match(reply, this.iniFile.MainSection.ReadString(cat + "PHONE_READY_REP", "OK")).Success)
                    {
                        reply = this.ReadReply(200);
                    }
                    break;
                }
                Thread.Sleep(this.iniFile.MainSection.ReadInt(cat + "PHONE_READY_CMD_END_DELAY", 0x3e8));
                try
                {
                    // Drains every line still pending after the end delay; a timeout returns null,
                    // which ends the loop.
                    do
                    {
                        reply = this.ReadReply(200);
                    }
                    while (!string.IsNullOrEmpty(reply));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the "result" group of the NAME_Q_REP match, or null when no name command is
        /// configured or the reply does not match.
        /// </summary>
        public virtual string GetDeviceName()
        {
            string name = null;
            string command = this.iniFile.MainSection.ReadString("NAME_Q_CMD", "");
            if (command != "")
            {
                string reply = this.Query(command);
                Match match = Regex.Match(reply, this.iniFile.MainSection.ReadString("NAME_Q_REP", ""));
                if (match.Success)
                {
                    name = match.Groups["result"].Value;
                    // When the driver uses UCS2, the name text is turned into bytes with the GSM
                    // encoding and decoded again as UCS2.
                    if (this.Ucs2Encoding)
                    {
                        name = EncodingBase.UCS2.GetString(EncodingBase.GSM.GetBytes(name));
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Switches the modem's charset with CSCS_CMD and updates the encoding field only when the
        /// reply matches CSCS_REP. An error reply leaves the encoding unchanged without throwing;
        /// any other non-matching reply throws.
        /// </summary>
        public virtual void SetCharset(string encodingName)
        {
            lock (this.SyncRoot)
            {
                string command = this.iniFile.MainSection.ReadString("CSCS_CMD", "AT+CSCS=\"{encoding}\"");
                if (string.IsNullOrEmpty(command))
                {
                    return;
                }
                command = command.Replace("{encoding}", encodingName);
                string reply = this.Query(command);
                if (!Regex.Match(reply, this.iniFile.MainSection.ReadString("CSCS_REP", "OK")).Success)
                {
                    int errorCode;
                    if (!this.TryParseError(reply, out errorCode))
                    {
                        throw this.CreateErrorFromReply(reply);
                    }
                }
                else if (encodingName.Contains("UTF8") || encodingName.Contains("UTF-8"))
                {
                    // Names are matched by substring, so both "UTF8" and "UTF-8" select UTF-8, and
                    // any name not recognised here selects GSM.
                    this.encoding = Encoding.UTF8;
                }
                else if (encodingName.Contains("UTF7") || encodingName.Contains("UTF-7"))
                {
                    this.encoding = Encoding.UTF7;
                }
                else if (encodingName.Contains("UCS2"))
                {
                    this.encoding = EncodingBase.UCS2;
                }
                else
                {
                    this.encoding = EncodingBase.GSM;
                }
            }
        }

        /// <summary>
        /// Chooses a charset the modem supports, preferring CSCS_PREF, applies it on the modem and
        /// returns the matching Encoding with its name. Without CSCS_Q_CMD the preferred name is
        /// returned without any exchange.
        /// </summary>
        public virtual Encoding GetCharset(out string oEncodingName)
        {
            string encodingName = this.iniFile.MainSection.ReadString("CSCS_PREF", "UTF-8");
            lock (this.SyncRoot)
            {
                string command = this.iniFile.MainSection.ReadString("CSCS_Q_CMD", "");
                if (command.Length != 0)
                {
                    ArrayList supported = new ArrayList();
                    string reply = "";
                    // The supported-charset list is cached per command, so only the first call per
                    // driver asks the modem.
                    if (base.Driver.ATCommandsCache.IsCached(command))
                    {
                        reply = base.Driver.ATCommandsCache.GetCachedValue(command);
                    }
                    else
                    {
                        reply = this.Query(command);
                        // On a live query the closing OK is consumed before the reply is cached.
                        this.CheckOk();
                        base.Driver.ATCommandsCache.StoreValue(command, reply);
                    }
                    // The default pattern takes every word-like token: "+CSCS: ("GSM","UCS2")"
                    // yields CSCS, GSM and UCS2, of which GSM and UCS2 are kept.
                    Regex regex = new Regex(this.iniFile.MainSection.ReadString("CSCS_Q_REP", @"(?<result>\w[\d\w]*)"));
                    Match match = regex.Match(reply);
                    while (match.Success)
                    {
                        string value = match.Groups["result"].Value;
                        if (((value == "UCS2") || (value == "UTF-8")) || ((value == "UTF8") || (value == "GSM")))
                        {
                            supported.Add(match.Groups["result"].Value);
                        }
                        match = match.NextMatch();
                    }
                    // Fallback order when the preferred name is not supported: UTF8, UTF-8, UCS2,
                    // then GSM. In the example above a preference of "UTF-8" ends as "UCS2".
                    if (!supported.Contains(encodingName))
                    {
                        if (supported.Contains("UTF8"))
                        {
                            encodingName = "UTF8";
                        }
                        else if (supported.Contains("UTF-8"))
                        {
                            encodingName = "UTF-8";
                        }
                        else if (supported.Contains("UCS2"))
                        {
                            encodingName = "UCS2";
                        }
                        else
                        {
                            encodingName = "GSM";
                        }
                    }
                    command = this.iniFile.MainSection.ReadString("CSCS_CMD", "AT+CSCS=\"{encoding}\"");
                    command = command.Replace("{encoding}", encodingName);
                    reply = this.Query(command);
                    // An error reply to the set command falls back to reporting GSM without
                    // sending another command; any other mismatched reply throws.
                    if (!Regex.Match(reply, this.iniFile.MainSection.ReadString("CSCS_REP", "OK")).Success)
                    {
                        int errorCode;
                        if (!this.TryParseError(reply, out errorCode))
                        {
                            throw this.CreateErrorFromReply(reply);
                        }
                        encodingName = "GSM";
                    }
                }
            }
            // The name is reported before mapping; UTF-7 can only be returned when it is the
            // preferred name and no query command is configured.
            oEncodingName = encodingName;
            if ((encodingName == "UTF-8") || (encodingName == "UTF8"))
            {
                return Encoding.UTF8;
            }
            if ((encodingName == "UTF-7") || (encodingName == "UTF7"))
            {
                return Encoding.UTF7;
            }
            if (encodingName == "UCS2")
            {
                return EncodingBase.UCS2;
            }
            return EncodingBase.GSM;
        }

        /// <summary>
        /// Empties the queue while the port is open and listeners exist, taking one item at a time
        /// under the queue lock and calling listeners outside it, so a slow listener does not hold
        /// up ReadReply queuing new lines.
        /// </summary>
        protected void DispatchUnsolicited()
        {
            while (((SerialPortStream)this.port).IsOpen && ((base.listeners.Count > 0) && (this.unsolicitedQueue.Count > 0)))
            {
                string item = "";
                lock (this.unsolicitedQueue.SyncRoot)
                {
                    if (this.unsolicitedQueue.Count > 0)
                    {
                        item = (string) this.unsolicitedQueue[0];
                        this.unsolicitedQueue.RemoveAt(0);
                    }
                }
                // The empty string marks a queue that another thread emptied between the count
                // check and the lock.
                if (item != "")
                {
                    this.NotifyListeners(item);
                }
            }
        }

        /// <summary>
        /// Body of the background thread: dispatches queued lines, reads the port for unsolicited
        /// output when it is idle, and sends a bare AT as keep-alive when no traffic has been seen
        /// recently. It runs while the port is open, listeners exist and no stop was requested.
        /// </summary>
        protected void RunUnsolicitedThread()
        {
            this.stopUnsolicited = false;
            // Lines queued before this thread started are discarded.
            lock (this.unsolicitedQueue.SyncRoot)
            {
                this.unsolicitedQueue.Clear();
            }
            while (((SerialPortStream)this.port).IsOpen && ((base.listeners.Count > 0) && !this.stopUnsolicited))
            {
                // Polling happens only while OpenCount is exactly 1; otherwise the thread sleeps
                // 100 ms and checks again.
                if (base.OpenCount == 1)
                {
                    if (this.unsolicitedQueue.Count > 0)
                    {
                        this.DispatchUnsolicited();
                    }
                    try
                    {
                        // Conditions are rechecked under SyncRoot because another caller may have
                        // closed the port or started a command while the thread waited for the
                        // lock.
                        lock (this.SyncRoot)
                        {
                            if (((SerialPortStream)this.port).IsOpen && ((base.listeners.Count > 0) && (base.OpenCount == 1)))
                            {
                                // ReadReply with a zero timeout; any unsolicited lines it meets
                                // land in the queue, and a normal line is discarded.
                                this.ReadReply(0);
                            }
                        }
                        if (this.unsolicitedQueue.Count > 0)
                        {
                            this.DispatchUnsolicited();
                        }
                        else
                        {
                            Thread.Sleep(200);
                            // The keep-alive compares the current time with the port's
                            // LastReadWrite; a bare AT written under SyncRoot keeps the link
                            // active.
                            if (DateTime.Now.Subtract(((SerialPortStream)this.port).LastReadWrite).Seconds > 5)
                            {
                                lock (this.SyncRoot)
                                {
                                    this.Query("AT");
                                }
                            }
                        }
                    }
                    catch (GsmOtherException)
                    {
                    }
                    catch (ErrorException)
                    {
                        // An ErrorException ends the thread: pending lines are delivered first,
                        // then listeners get a null notification before the thread returns.
                        this.DispatchUnsolicited();
                        base.NotifyListeners(null);
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Starts the thread when the first listener arrives on an already open port; later
        /// listeners just join the list.
        /// </summary>
        public override void AddListener(Channel.CommandHandler iDlgt)
        {
            base.AddListener(iDlgt);
            if ((base.listeners.Count == 1) && ((SerialPortStream)this.port).IsOpen)
            {
                this.unsolicitedThread.Start();
            }
        }

        /// <summary>
        /// Delegates to the driver, which defines what counts as an error reply and which code it
        /// carries.
        /// </summary>
        public virtual bool TryParseError(string iReply, out int iError)
        {
            return this.driver.TryParseError(iReply, out iError);
        }

        /// <summary>
        /// These flags reflect the driver's encoding, which can differ from the charset confirmed
        /// by SetCharset.
        /// </summary>
        public bool Ucs2Encoding
        {
            get
            {
                return (this.driver.Encoding == EncodingBase.UCS2);
            }
        }

        public bool GsmEncoding
        {
            get
            {
                return (this.driver.Encoding == EncodingBase.GSM);
            }
        }

        public bool Utf8Encoding
        {
            get
            {
                return (this.driver.Encoding == Encoding.UTF8);
            }
        }

        public bool Utf7Encoding
        {
            get
            {
                return (this.driver.Encoding == Encoding.UTF7);
            }
        }

        /// <summary>
        /// Returns the charset last confirmed by SetCharset, GSM until that succeeds.
        /// </summary>
        public Encoding CurrentEncoding
        {
            get
            {
                return this.encoding;
            }
        }
    }
}
