/*
 * Log objects tag text with a category and pass it to one static Handler event shared by all
 * instances. Nothing is sent while no handler is subscribed. Debug and Info are filtered by
 * MaxSeverity, while Warning and Error always pass.
 */
namespace MapiLibrary
{
	public class Log
	{
		static public event LogHandler Handler;
		public enum ESeverity {Error, Warning, Info, Debug,
			/// <summary>Other names of the four severities.</summary>
			ERROR = Error, WARNING = Warning, INFO = Info, DEBUG = Debug, Emergency = Error, Information = Info};
		public ESeverity MaxSeverity { get{return m_MaxSeverity;} set{m_MaxSeverity = value;} }

		public delegate void LogHandler(string iCategory, ESeverity iSeverity, string iText);

		public Log(string iCategory)
		{m_Category = iCategory;}

		public void Debug(string iStr)
		{
			// Severities count up from Error (0) to Debug (3), so with MaxSeverity set to Info
			// (2), Info passes and Debug is dropped.
			if (Handler != null && m_MaxSeverity >= ESeverity.Debug)
				Handler(m_Category, ESeverity.Debug, iStr); 
		}
		public void Info(string iStr)
		{
			if (Handler != null && m_MaxSeverity >= ESeverity.Info)
				Handler(m_Category, ESeverity.Info, iStr); 
		}
		public void Warning(string iStr)
		{
			if (Handler != null)
				Handler(m_Category, ESeverity.Warning, iStr); 
		}
		public void Error(string iStr)
		{
			if (Handler != null)
				Handler(m_Category, ESeverity.Error, iStr); 
		}

		//--------------------------------------------------------------
		private string					m_Category = "";
		/// <summary>
		/// Debug, the highest value, lets every message through.
		/// </summary>
		private ESeverity				m_MaxSeverity = ESeverity.Debug;
	}
}
