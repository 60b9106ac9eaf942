/*
 * A static logging front end. Messages go to one process-wide current ILogger, and category
 * loggers come from factory delegates that subscribe to LogFactory. Both paths fall back to a
 * shared NullLogger, so callers never check for null. The format overloads run String.Format
 * before forwarding, and debug messages are dropped unless the current logger reports Debug
 * severity.
 */
using System;
using System.Runtime.CompilerServices;
using App.Ndis;
using App.Obex;
using App.Contacts.Simulator;

namespace App.Contacts2
{
	public class Log
	{
		#region Aux + Factory
		public delegate ILogger LogFactoryMethod( string iCategory );

		private static LogFactoryMethod factory;

		public static event LogFactoryMethod LogFactory
		{
			// Synchronized on a static accessor locks the type, so concurrent subscriptions cannot
			// lose an update to the multicast delegate.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { factory += value; }

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { factory -= value; }
		}
		#endregion

		public static ILogger GetLogger( string iCategory )
		{
			if ( factory == null )
				return nullLogger;
			// When several factories are subscribed, each one runs and the logger from the last
			// one added is returned.
			return factory( iCategory );
		}
		#region Normal Mode
		protected static ILogger nullLogger = new NullLogger();
		protected static ILogger currentLogger = nullLogger;

		public static ILogger Logger
		{
			// Assigning null restores the shared NullLogger, so currentLogger is never null.
			set { currentLogger = ( value == null ) ? nullLogger : value; }
			get { return currentLogger; }
		}

		/// <summary>
		/// Each level is forwarded to the ILogger method of the same level.
		/// </summary>
		public static void LogInfo( String iStr )
		{
			currentLogger.Info( iStr );
		}

		public static void LogInfo( String fmt, params Object[] args )
		{
			currentLogger.Info( String.Format( fmt, args ) );
		}

		public static void LogWarning( String iStr )
		{
			currentLogger.Warning( iStr );
		}

		public static void LogWarning( String fmt, params Object[] args )
		{
			currentLogger.Warning( String.Format( fmt, args ) );
		}

		public static void LogError( String iStr )
		{
			currentLogger.Error( iStr );
		}

		public static void LogError( String fmt, params Object[] args )
		{
			currentLogger.Error( String.Format( fmt, args ) );
		}
		#endregion
		#region Debug Mode
		public static void LogDebug( String iStr )
		{
			// The severity check comes before String.Format, so disabled debug calls pay no
			// formatting cost.
			if ( IsDebug )
				currentLogger.Debug( iStr );
		}

		public static void LogDebug( String fmt, params Object[] args )
		{
			if ( IsDebug )
				currentLogger.Debug( String.Format( fmt, args ) );
		}

		public static bool IsDebug
		{
			get { return currentLogger.Severity == LogLevel2.Debug; }
		}

		#endregion
	}
}
