/*
 * Loads per-locale string tables from text files named by appending the locale and ".rc" to a
 * prefix. GetResources returns null when that file is absent, which lets a caller try other
 * locales. Otherwise ResourceFile parses the lines between BEGIN and END into an id-to-text
 * Hashtable. ResourceFile can also expand $ID$ references inside values, overlay entries from
 * another table, and write the table back in the same layout.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using App.Device;
using App.Ndis;
using App.Obex2;
using App.Connectivity;

namespace App.Modem
{
	public class FileResourceResolver : IResourceProvider
	{
		public IPhoneIdResolver GetResources( String iLocale )
		{
			// Example: prefix "strings_" and locale "de" look for "strings_de.rc"; the locale is
			// used exactly as given.
			if ( !File.Exists( filePrefix + iLocale + ".rc" ) )
				return null;

			return new ResourceFile( filePrefix + iLocale + ".rc" );
		}

		protected String filePrefix;

		public FileResourceResolver( String iFilePrefix )
		{
			filePrefix = iFilePrefix;
		}

		/************************************************************************/
		// Inner class for file based string tables
		/************************************************************************/
		public class ResourceFile : IPhoneIdResolver
		{
			protected Hashtable entries = new Hashtable();

			public ResourceFile( String iFilePath )
			{
				this.LoadEntries( iFilePath );
			}

			protected void LoadEntries( String iFilePath )
			{
				StreamReader file = File.OpenText( iFilePath );

				String line = "";
				// Skips everything up to a line that is exactly "BEGIN", with no surrounding
				// spaces. If the file ends first, the table is rejected.
				while ( line != "BEGIN" && null != line )
				{
					line = file.ReadLine();
				}

				if ( null == line )
					throw new InvalidStringTableException();

				line = file.ReadLine();

				// An entry is an id of letters, digits and underscores followed by a quoted value.
				// The greedy .* runs to the last quote, so quotes inside the value are kept.
				Regex regexStringDefition = new Regex( @"^\s*(?<id>[0-9_A-Za-z]+)\s*""(?<val>.*)""\s*$", RegexOptions.Compiled );
				Regex regexComment = new Regex( @"^\s*//.*$", RegexOptions.Compiled );
				while ( line != "END" && null != line )
				{
					if ( line != "" )
					{
						Match m = regexStringDefition.Match( line );
						if ( true == m.Success )
						{
							// Turns the two-character escapes \n and \" into a newline and a
							// quote.
							string val = m.Groups["val"].Value.Replace( "\\n", "\n" ).Replace( "\\\"", "\"" );
							// Hashtable.Add throws ArgumentException if the same id appears twice.
							entries.Add( m.Groups["id"].Value, val );
						}
						else
							if ( false == regexComment.Match( line ).Success )
								throw new InvalidStringTableException();
					}
					line = file.ReadLine();
				}

				file.Close();
			}

			public String ResolveId( String iId )
			{
				return (string) entries[iId];
			}

			public void ResolveReferences()
			{
				Hashtable duplicates = new Hashtable();
				foreach ( string key in entries.Keys )
				{
					string s = (string) entries[key];
					bool changed = false;
					while ( true )
					{
						// Each match is replaced by the referenced entry's text and the string is
						// scanned again, so references inside inserted text expand too. An id with
						// no entry throws ApplicationException carrying that id.
						Match m = Regex.Match( s, @"\$[A-Z]+_[0-9A-Z_]+\$" );
						if ( false == m.Success )
							break;

						// Drops the surrounding $ signs to get the id.
						string refId = m.Value.Substring( 1, m.Value.Length - 2 );
						if ( false == entries.Contains( refId ) )
							throw new ApplicationException( refId );
						s = s.Replace( m.Value, (string)entries[refId] );
						changed = true;
					}

					// New values are collected separately and written back after the loop, because
					// changing the Hashtable while enumerating its Keys would throw.
					if ( true == changed )
						duplicates.Add( key, s );
				}

				foreach ( string key in duplicates.Keys )
				{
					entries.Remove( key );
					entries.Add( key, duplicates[key] );
				}
				duplicates.Clear();
			}

			public void MergeFrom( ResourceFile iResolver )
			{
				// Entries from iResolver replace any entry with the same id and add the ones that
				// are missing.
				foreach ( string key in iResolver.entries.Keys )
				{
					entries.Remove( key );
					entries.Add( key, iResolver.entries[key] );
				}
			}

			public void Save( string iPath )
			{
				// Entries are written sorted by id, case-insensitively under the invariant
				// culture, in UTF-16 (Encoding.Unicode).
				SortedList sl = new SortedList( entries, new System.Collections.CaseInsensitiveComparer( System.Globalization.CultureInfo.InvariantCulture ) );
				StreamWriter sw = new StreamWriter( iPath, false, System.Text.Encoding.Unicode );

				sw.WriteLine();
				sw.WriteLine();
				sw.WriteLine( "STRINGTABLE" );
				sw.WriteLine( "BEGIN" );
				foreach ( DictionaryEntry de in sl )
				{
					// Newlines are escaped back to \n so each entry stays on one line.
					String t = ( de.Value as String ).Replace( "\n", "\\n" );
					sw.WriteLine( "\t" + de.Key + " \"" + t + "\"" );
				}
				sw.WriteLine( "END" );
				sw.Close();
			}

			/// <summary>
			/// Exposes the live table, so callers' changes affect ResolveId.
			/// </summary>
			public Hashtable StringTable
			{
				get { return entries; }
			}
		}
	}
}
