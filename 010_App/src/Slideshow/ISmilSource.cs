namespace Slideshow
{
	using System.IO;

	/// <summary>
	/// What a SMIL presentation is played from: the SMIL document and the media it names.
	/// </summary>
	public interface ISmilSource
	{
		/// <summary>
		/// A new stream on the SMIL document.
		/// </summary>
		Stream Source
		{
			get;
		}

		/// <summary>
		/// A new stream on a media file that the document names, or null when there is none.
		/// </summary>
		Stream OpenRelative(string iName);
	}
}
