/*
 * Keeps a counter per action name in a process-wide singleton and stores it as XML in
 * userstat.xml, in the directory passed to Load. Load must run first: it sets the path, reads any
 * existing file and marks the object initialized. Until then, Increment, Reset and GetActionCounts
 * only log an error. Save writes the counts, or deletes the file when there are none, then clears
 * the flag, so Load must run again before counting resumes. Failures are logged and reported
 * through false or null results instead of exceptions.
 */
using System;
using System.Resources;
using System.Text;
using System.IO;
using System.Xml;

namespace App.Obex2
{
    /// <summary>
    /// Counts the actions of the user during navigation and keeps them in an XML file.
    /// </summary>
    public class UserStatistics2
    {
        #region Private fields
        private App.Configuration.SerializableDictionary<string, int> m_actionName;
        private static UserStatistics2 m_TheInstance = null;
        private static readonly Object s_lockForThreadUnsafe = new Object();
        private static readonly string m_fileName = "userstat.xml";
        private bool m_bInitialized;
        private string m_FullFileName;
        #endregion

        #region Private Construtors
        private UserStatistics2()
        {
            m_actionName = new App.Configuration.SerializableDictionary<string, int>();
            m_bInitialized = false;
            m_FullFileName = null;
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Returns the <see cref="UserStatistics2"/> instance.
        /// </summary>
        public static UserStatistics2 Instance
        {
            get
            {
                // The lock makes sure only one instance is created when several threads ask at
                // once. The other members take no lock.
                lock (s_lockForThreadUnsafe)
                {
                    if (m_TheInstance == null)
                    {
                        m_TheInstance = new UserStatistics2();
                    }
                    return m_TheInstance;
                }
            }
        }
        public bool Load(string path)
        {
            // A second Load is refused while initialized, which keeps the earlier path. Once Save
            // has cleared the flag, Load is allowed again.
            if (m_bInitialized||(String.IsNullOrEmpty(path)))
            {
                App.Contacts2.Log.LogError("UserStatistics object already initialized or wrong parameters");
                return false;
            }
            try
            {
                m_FullFileName = Path.Combine(path, m_fileName);
                if (String.IsNullOrEmpty(m_FullFileName))
                {
                    throw new CellBroadcast.LoadFailureException();
                }
                    // A missing file is not an error: counting starts from the current dictionary
                    // and the object still becomes initialized.
                    if (File.Exists(m_FullFileName))
                    {
                        using (XmlTextReader tr = new XmlTextReader(m_FullFileName))
                        {
                            m_actionName.ReadXml(tr);
                        }
                    }
                m_bInitialized = true;
                return true;
            }
            catch (Exception ex)
            {
                App.Contacts2.Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
            }
            return false;
        }
        public bool Save()
        {
            if (!m_bInitialized)
            {
                App.Contacts2.Log.LogError("UserStatistics object not initialized");
                // When Load never ran, nothing is written and true is still returned.
                return true;
            }
            try
            {
                // With no counts the file is removed instead of written empty. File.Delete does
                // not throw when the file is absent.
                if (m_actionName.Count == 0)
                {
                    File.Delete(m_FullFileName);
                }
                else
                {
                    using (XmlTextWriter tw = new XmlTextWriter(m_FullFileName, System.Text.Encoding.UTF8))
                    {
                        m_actionName.WriteXml(tw);
                    }
                }
                m_bInitialized = false;
                return true;
            }
            catch (Exception ex)
            {
                App.Contacts2.Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Adds or increments an Action in the collection.
        /// </summary>
        /// <param name="key">Key of the Action.</param>
        public void Increment(string key)
        {
            if (!m_bInitialized || (String.IsNullOrEmpty(key)))
            {
                App.Contacts2.Log.LogError("UserStatistics object not initialized or wrong parameters");
                return;
            }
            try
            {
                // A new key starts at 1, and an existing key is raised in place, so three calls
                // with one key give 3.
                if (!m_actionName.ContainsKey(key))
                {
                    m_actionName.Add(key, 1);
                }
                else
                {
                    m_actionName[key]++;
                }
            }
            catch (Exception ex)
            {
                App.Contacts2.Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
            }
        }

        public void Reset()
        {
            if (!m_bInitialized)
            {
                App.Contacts2.Log.LogError("UserStatistics object not initialized");
                return;
            }
            // Only the in-memory counts are cleared. The file keeps its contents until Save, which
            // deletes it if nothing was counted since.
            m_actionName.Clear();
        }

        public Quasato.Portal.Object.ActionCountList GetActionCounts()
        {
            if (!m_bInitialized)
            {
                App.Contacts2.Log.LogError("UserStatistics object not initialized");
                return null;
            }
            Quasato.Portal.Object.ActionCountList actionList = null;
            try
            {
                // An empty dictionary gives null, the same result as the uninitialized case.
                if (m_actionName.Count != 0)
                {
                    actionList = new Quasato.Portal.Object.ActionCountList(m_actionName);
                }
            }
            catch (Exception ex)
            {
                App.Contacts2.Log.LogError("{0} {1}", ex.Message, ex.StackTrace);
            }
            return actionList;
        }

        #endregion
    }
}
