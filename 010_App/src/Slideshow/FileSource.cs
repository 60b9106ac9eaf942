/*
 * Opens a SMIL document from a path and opens files it names relative to the document's folder.
 */
namespace Slideshow
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	public class FileSource : ISmilSource
	{
		private string sourcePath;

		public FileSource (string iPath)
		{
			sourcePath = iPath;
		}

		public Stream Source
		{
			get
			{
				return new FileStream(sourcePath, FileMode.Open, FileAccess.Read);
			}
		}

		/// <summary>
		/// Switches the process working directory to the document's folder, then restores it;
		/// returns null if opening fails.
		/// </summary>
		public Stream OpenRelative(string iName)
		{
			Stream result = null;
			string cw = System.IO.Directory.GetCurrentDirectory();
			try
			{
				System.IO.Directory.SetCurrentDirectory(Path.GetDirectoryName(sourcePath));
				result = new FileStream(iName, FileMode.Open, FileAccess.Read);
				System.IO.Directory.SetCurrentDirectory(cw);
			}
			catch (SystemException )
			{
				System.IO.Directory.SetCurrentDirectory(cw);
			}
			return result;
		}
	}
}
