/*
 * Serves a SMIL presentation and the media it references out of a MIME part. Source reads the
 * root's "Start" value and asks the root for the part with that Content-ID. It returns that part's
 * bytes only when the type is application/smil. OpenRelative resolves other names by trying three
 * fields in turn, and both members return null when nothing matches.
 */
using System;
using System.IO;

using App.Contacts.Sim;

namespace App.Device
{
	public class PartStreamSource : Slideshow.ISmilSource
	{

		private IMimePart rootPart;

		public PartStreamSource(IMimePart iDecoder)
		{
			rootPart=iDecoder;
		}

		public Stream Source
		{
			get
			{
				if(rootPart!=null)
				{
					// The Start value is passed on unchanged, so it must already carry the form
					// the Content-ID lookup expects.
					IMimeValue	tLink=rootPart.GetFieldValue("Start");
					if(tLink!=null)
					{
						IMimePart	tDecoder=rootPart.AddField("Content-ID",tLink.String);
						if(tDecoder!=null&&tDecoder.MimeType=="application/smil"&&tDecoder.Value!=null)
						{
							return new MemoryStream(tDecoder.Value);
						}
					}
				}
				return null;
			}
		}

		public Stream OpenRelative(string iName)
		{
			if(rootPart!=null)
			{
				// The name is wrapped in angle brackets for the Content-ID lookup, so "img.jpg" is
				// looked up as "<img.jpg>". Name and Content-Location are tried with the bare name
				// only if that lookup returns null.
				IMimePart	tDecoder=rootPart.AddField("Content-ID","<"+iName+">");
				if(tDecoder==null)
				{
					tDecoder=rootPart.AddField("Name",iName);
				}
				if(tDecoder==null)
				{
					tDecoder=rootPart.AddField("Content-Location",iName);
				}
				if(tDecoder!=null&&tDecoder.Value!=null)
				{
					return new MemoryStream(tDecoder.Value);
				}
			}
			return null;;
		}
	}
}
