/*
 * Translates string ids through a chain of up to four resolvers. The chain holds the requested
 * locale, its two-letter prefix, the fallback locale, and finally an identity resolver that
 * returns the id itself. SetLocale rebuilds the chain whenever the locale, fallback or provider
 * changes, and Translate takes the first non-null answer in chain order. The static
 * CurrentLocalizer acts as the process-wide default that FormLocalizer uses.
 */
using System;
using App.Device;
using App.Ndis;
using App.Obex2;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace App.Storage
{
	public class Localizer
	{
		protected static Localizer currentLocalizer = null;
		public static Localizer CurrentLocalizer
		{
			get { return currentLocalizer; }
			set { currentLocalizer = value; }
		}
		protected string fallbackLocale = "";
		protected string locale = "";
		protected string bestMatchLocale = "";
		private string rawLocale = "";
		private string rawFallbackLocale = "";

		protected IResourceProvider resolver;
		/// <summary>
		/// Four slots: at most three locale tables plus the identity resolver.
		/// </summary>
		protected IPhoneIdResolver[] resolvers = new IPhoneIdResolver[4];

		public Localizer( IResourceProvider iResolver, string iFallbackLocale )
		{
			// The stored forms are lowercase with hyphens removed and only feed the Locale
			// property. The raw strings are what gets passed to the provider.
			fallbackLocale = iFallbackLocale.Replace( "-", "" ).ToLower();
			rawFallbackLocale = iFallbackLocale;
			this.SetResolver( iResolver );
		}

		public void SetResolver( IResourceProvider iResolver )
		{
			resolver = iResolver;
			// Rebuilds the chain with the last requested locale, which is "" right after
			// construction.
			this.SetLocale( rawLocale, rawFallbackLocale );
		}

		public void SetLocale( string iLocale )
		{
			this.SetLocale( iLocale, rawFallbackLocale );
		}

		public void SetLocale( string iLocale, string iFallbackLocale )
		{
			locale = iLocale.Replace( "-", "" ).ToLower();
			fallbackLocale = iFallbackLocale.Replace( "-", "" ).ToLower();
			rawLocale = iLocale;
			rawFallbackLocale = iFallbackLocale;

			int index = 0;

			if ( null != resolver )
			{
				// first: try iLocale
				resolvers[index] = resolver.GetResources( iLocale );
				if ( null != resolvers[index] )
				{
					index = index + 1;
					if ( 1 == index )
						bestMatchLocale = iLocale;
				}

				// second: try short version of iLocale
				if ( iLocale.Length > 2 )
				{
					// Example: for "de-AT" this tries "de". Together with fallback "en", the
					// lookups are "de-AT", "de", "en".
					resolvers[index] = resolver.GetResources( iLocale.Substring( 0, 2 ) );
					if ( null != resolvers[index] )
					{
						index = index + 1;
						if ( 1 == index )
							bestMatchLocale = iLocale.Substring( 0, 2 );
					}
				}

				// third: try iFallbackLocale
				if ( ( iFallbackLocale != iLocale ) && ( iLocale.Length <= 2 || iFallbackLocale != iLocale.Substring( 0, 2 ) ) )
				{
					resolvers[index] = resolver.GetResources( iFallbackLocale );
					if ( null != resolvers[index] )
					{
						index = index + 1;
						if ( 1 == index )
							bestMatchLocale = iFallbackLocale;
					}
				}
			}
			// final: null resolver...
			resolvers[index] = new IdentityResolver();
		}
		public string Locale
		{
			get { return locale; }
		}

		/// <summary>
		/// The first locale that had a table. It is not reset when a call finds none, so it then
		/// keeps its earlier value.
		/// </summary>
		public string BestMatch
		{
			get { return bestMatchLocale; }
		}
		public string Translate( string iId )
		{
			string r;

			// Example: with only "de" and "en" tables loaded, an id missing from both reaches the
			// identity resolver at slot 2 and comes back unchanged.
			if ( null == ( r = resolvers[0].ResolveId( iId ) ) )
				if ( null == ( r = resolvers[1].ResolveId( iId ) ) )
					if ( null == ( r = resolvers[2].ResolveId( iId ) ) )
						if ( null == ( r = resolvers[3].ResolveId( iId ) ) )
							r = iId;

			return r;
		}
		protected class IdentityResolver : IPhoneIdResolver
		{
			public string ResolveId( string iId )
			{
				return iId;
			}
		}
	}
}
