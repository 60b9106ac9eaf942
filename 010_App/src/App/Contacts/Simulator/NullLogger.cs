/*
 * An ILogger that discards every message. Its Severity is fixed at Info, so IsDebug is false and
 * Log skips debug formatting. Log uses it as the default whenever no logger or factory is set.
 */
using System;
using App.Ndis;
using App.Obex;

namespace App.Contacts.Simulator
{
	public class NullLogger : ILogger
	{
		public LogLevel2 Severity
		{
			get { return LogLevel2.Info; }
		}

		public bool IsDebug
		{
			get { return Severity == LogLevel2.Debug; }
		}

		public void Info( String iStr )
		{
		}

		public void InfoFormat( String fmt, params Object[] args )
		{
		}

		public void Warning( String iStr )
		{
		}

		public void WarningFormat( String fmt, params Object[] args )
		{
		}

		public void Error( String iStr )
		{
		}

		public void ErrorFormat( String fmt, params Object[] args )
		{
		}

		public void Debug( String iStr )
		{
		}

		public void DebugFormat( String fmt, params Object[] args )
		{
		}
	}
}
