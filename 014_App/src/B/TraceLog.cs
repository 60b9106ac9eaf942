using System;
using App.Contacts2;
using App.Obex;

namespace B
{
	/// <summary>
	/// Trace of the SmartSync windows: each step written on entry (Write) and on exit (WriteEnd),
	/// with the step's details, under the "SmartSync" category of the program's log.
	/// </summary>
	public static class TraceLog
	{
		private const string Category = "SmartSync";

		private static ILogger Logger
		{
			get
			{
				return Log.GetLogger(Category);
			}
		}

		public static void Write(string iStep)
		{
			Logger.Debug(">>> " + iStep);
		}

		public static void Write(string fmt, params object[] args)
		{
			Logger.Debug(">>> " + string.Format(fmt, args));
		}

		public static void WriteEnd(string iStep)
		{
			Logger.Debug("<<< " + iStep);
		}

		public static void Debug(string iStr)
		{
			Logger.Debug(iStr);
		}

		public static void Debug(string fmt, params object[] args)
		{
			Logger.DebugFormat(fmt, args);
		}

		public static void Info(string iStr)
		{
			Logger.Info(iStr);
		}

		public static void Info(string fmt, params object[] args)
		{
			Logger.InfoFormat(fmt, args);
		}
	}
}
