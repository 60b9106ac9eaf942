/*
 * Supplies streams: one fixed Source stream and others opened by name.
 */
using System.IO;


namespace Slideshow
{
	public interface IStreamSource
	{
		Stream Source
		{
			get;
		}

		Stream OpenStream (string iName);
	}
}
