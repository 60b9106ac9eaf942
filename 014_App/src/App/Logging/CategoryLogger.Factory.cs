using System;
using App.Contacts2;
using App.Ndis;
using DORRITIX.Software.SystemTools.Log;

namespace App.Logging
{
	/// <summary>
	/// The program's log factory: the engine (010, 015) asks App.Contacts2.Log for a logger per
	/// category, and gets a CategoryLogger that writes under that category to the program's
	/// ConfigurableLogger.
	/// </summary>
	public partial class CategoryLogger
	{
		public CategoryLogger(string iCategory)
		{
			this.category = iCategory;
		}

		/// <summary>
		/// Makes every category logger write to iLogger (the settings logger, disposed on exit by
		/// SettingsForm.DisposeLogger) and hands the engine's categories to CategoryLogger. A null
		/// logger leaves the engine's logging off.
		/// </summary>
		public static void Register(ConfigurableLogger iLogger)
		{
			if (iLogger == null)
			{
				return;
			}
			logger = iLogger;
			Log.LogFactory += new Log.LogFactoryMethod(CategoryLogger.CreateLogger);
		}

		public LogLevel2 Severity
		{
			get
			{
				return LogLevel2.Info;
			}
		}

		public bool IsDebug
		{
			get
			{
				return false;
			}
		}

		public void InfoFormat(string fmt, params object[] args)
		{
			this.Info(fmt, args);
		}

		public void Warning(string iStr)
		{
			logger.Write(category, SeverityLevel.Warning, iStr);
		}

		public void WarningFormat(string fmt, params object[] args)
		{
			logger.Write(category, SeverityLevel.Warning, string.Format(fmt, args));
		}

		public void ErrorFormat(string fmt, params object[] args)
		{
			this.Error(fmt, args);
		}

		public void DebugFormat(string fmt, params object[] args)
		{
			this.Debug(fmt, args);
		}
	}
}
