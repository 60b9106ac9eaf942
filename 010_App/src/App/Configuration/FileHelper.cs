/*
 * Builds scratch locations and names on disk: a per-process temp folder name, timestamped
 * subfolders under it, best-effort directory deletion, and filename or path checks against allowed
 * characters. CreateTempDir and TryDeleteDirectory report failure through "" or false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace App.Configuration
{
	public class FileHelper
	{
		public static string GetUniqueTempDir
		{
			get
            {
			    string TempDir = null;
			    try
			    {
					// Product "App" in process 4120 gives <temp>\App-4120. The path is only built
					// here, not created, and the catch falls back to <temp>\4120.
					TempDir = Path.Combine( Path.GetTempPath(), string.Format("{0}-{1}", Application.ProductName, Process.GetCurrentProcess().Id.ToString()));
			    }
			    catch
			    {
					TempDir = Path.Combine( Path.GetTempPath(), Process.GetCurrentProcess().Id.ToString());
			    }
			    return TempDir;
			}
		}

		public static string CreateTempDir(string serialNumber, bool createDir)
		{
			string tmpPath = "";

			string prefix = "SmartTmp";
			if (serialNumber != null && serialNumber.Length > 0) prefix = serialNumber;

			// Ticks keep successive calls apart; serial "AB12" gives <unique temp dir>\AB12
			// followed by the tick count.
			tmpPath = Path.Combine( GetUniqueTempDir, prefix+DateTime.Now.Ticks.ToString());

			if (createDir)
			{
				try
				{
					if (!Directory.Exists(tmpPath))
					{
						Directory.CreateDirectory(tmpPath);
					}
				}
				catch (Exception)
				{
					// Empty, not null, signals failed creation.
					tmpPath = "";
				}
			}

			return tmpPath;
		}

		public static bool TryDeleteDirectory(string directoryName, bool recursive)
		{
			if ( Directory.Exists(directoryName) )
			{
				try
				{
					Directory.Delete(directoryName, recursive);
					return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		public static string MakeValidFileName(string fileName, int maxLength, bool FilterFilename, bool bFilterAsSystem)
		{
			string newFilename = null;
			string ext = Path.GetExtension(fileName);
			string fname = Path.GetFileNameWithoutExtension(fileName);
			int flen = fname.Length;
			// dlen is the room left for the stem; the extension is never trimmed.
			int dlen = maxLength - ext.Length;
			char[] invalidPathChars;

				
			if(bFilterAsSystem)
			{
				newFilename = fname;
				invalidPathChars = Path.GetInvalidFileNameChars();
				foreach ( char m in invalidPathChars)
				{
					newFilename = newFilename.Replace(m, '_');
				}
			}
			else
			{
				// maxLength 10 with "my:report#1.txt" gives dlen 6 and "myrepo.txt". The first
				// kept character is added even when dlen is 0 or less.
				for(int i=0; i< flen; i++)
				{
					if(Char.IsLetterOrDigit(fname, i) || Char.IsWhiteSpace(fname, i) || (fname[i] == '-') || 
						(fname[i] == '_') ||  (fname[i] == '.'))
					{
						if( (newFilename == null) || (newFilename.Length < dlen))
							newFilename += fname[i];
					}
				}
			}
			// Only the filter branch can leave null, when nothing was kept.
			if(newFilename == null)
				newFilename = "unnamed";
			newFilename+=ext;

			if( FilterFilename &&  newFilename != null && newFilename.Length>0)
			{
				newFilename = LogEncoder.ToPhoneFileName( newFilename ) ;
				Trace.WriteLine("UserDirectory.CheckIfValidFileName= "+ newFilename );
			}
			return newFilename;
		}

		public static bool IsValidPath(string pathName)
		{
			char[] invalidPathChars = Path.GetInvalidPathChars();
			bool valid = true;

			foreach ( char m in invalidPathChars)
			{
				if(pathName.IndexOf(m) != -1 ) valid=false;
			}

			return valid;
		}
	}
}
