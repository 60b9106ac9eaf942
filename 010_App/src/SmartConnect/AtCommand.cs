using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SmartConnect
{
    /// <summary>
    /// Wrapper class for AT command.
    /// </summary>
    public class AtCommand
    {
        #region PUBLIC FIELDS
        /// <summary>
        /// Default is 2000ms.
        /// </summary>
        public static int DefaultTimeout = 2000;
        #endregion

        #region PRIVATE FIELDS
        private string                 m_ATCmdText;
        private Regex                  m_MatchRegex;
        private Match                  m_Match;
        private List<String>           m_ReplyList;
        private Regex                  m_ValidResponseRegex;
        private string                 m_ReplyStatus;
        private int                    m_Timeout;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theATCmd">AT command</param>
        /// <param name="regex">regular expression to check for a success response from AT command. Can be null.</param>
        public AtCommand(string theATCmd, Regex regex, int timeout)
        {
            // A null regex is stored as given, and MatchReply then throws on first use, so callers
            // wanting a match must pass a pattern.
            m_ATCmdText  = theATCmd;
            m_MatchRegex = regex;
            m_Match      = null;
            m_ReplyList  = new List<string>();
            m_ReplyStatus = String.Empty;
            Timeout      = timeout;
            // No end-of-response pattern by default; the reader decides when a reply is complete
            // unless one is set.
            m_ValidResponseRegex = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theATCmd">AT command</param>
        /// <param name="regex">regular expression to check for a success response from AT command. Can be null.</param>
        public AtCommand(string theATCmd, Regex regex) : this(theATCmd, regex, DefaultTimeout)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theATCmd">AT command</param>
        /// <param name="regex">regular expression string to check for a success response from AT command. Can be null.</param>
        public AtCommand(string theATCmd, string regexPattern) : 
            this(theATCmd, new Regex(regexPattern, RegexOptions.Multiline), DefaultTimeout)
        {
        }

        /// The regex will always find success.
        public AtCommand(string theATCmd) : 
            this(theATCmd, new Regex(".*" , RegexOptions.Multiline), DefaultTimeout)
        {
        }

        /// Timeout set to a timeout; The regex will always find success.
        public AtCommand(string theATCmd, int timeout) : 
            this(theATCmd, new Regex(".*" , RegexOptions.Multiline), timeout)
        {
        }
	
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Timeout for this AT Command. Defaut is DefaultTimeout.
        /// </summary>
        public int Timeout
        {
            set { m_Timeout = value; }
            get { return m_Timeout; }
        }

        /// <summary>
        /// Gets or sets the regular expression that marks the end of a valid response.
        /// </summary>
        public Regex ValidResponseEndsWithPattern
        {
            set { m_ValidResponseRegex = value; }
            get { return m_ValidResponseRegex; }
        }

        /// <summary>
        /// Gets the AT command text.
        /// </summary>
        public string Command
        {
            get { return m_ATCmdText; }
        }

        /// <summary>
        /// Gets a System.Text.RegularExpressions.Match object that describes the match associated
        /// with the AT command.
        /// </summary>
        public Match MatchReply
        {
            get
            {
                // The match is computed once from the reply lines joined with "\n" and then
                // cached; ClearReply resets it, but AddReply does not, so reading this before all
                // lines have arrived keeps a stale match.
                if (m_Match == null)m_Match = m_MatchRegex.Match((m_ReplyList.Count > 0) ? String.Join("\n", m_ReplyList.ToArray()) : String.Empty);
                return m_Match;
            }
        }

        /// <summary>
        /// Gets the full text of the reply for the AT command execution.
        /// </summary>
        public string FullReply
        {
            // Lines are joined with "\n" only, so multi-line patterns see one line per reply
            // entry, e.g. "+CPIN: READY" and "OK" become "+CPIN: READY\nOK".
            get { return String.Join("\n", m_ReplyList.ToArray()); }
        }

        /// <summary>
        /// Gets the full reply to the AT command execution in a string array. Each line of the AT reply
        /// contains the line in the split string.
        /// </summary>
        public string[] DataReply
        {
            get { return m_ReplyList.ToArray(); }
        }

        /// <summary>
        /// Gets the status for the AT command execution.
        /// </summary>
        public string ReplyStatus
        {
            get { return m_ReplyStatus; }
            internal set { m_ReplyStatus = value; }
        }
        #endregion

        #region INTERNAL METHODS
        /// <summary>
        /// Resets the AT command. Removes any reply the AT command received.
        /// </summary>
        internal void ClearReply()
        {
            // Reply lines, status and the cached match are cleared together so a reused command
            // never mixes old and new replies.
            m_ReplyList.Clear();
            m_ReplyStatus = String.Empty;
            m_Match = null;
        }

        /// <summary>
        /// Adds a reply line to the list of reply lines received from the phone.
        /// </summary>
        /// <param name="reply"></param>
        internal void AddReply(string reply)
        {
            m_ReplyList.Add(reply);
        }
        #endregion
    }
}
