/*
 * Writes a fixed one-slide SMIL document into the message's Smile field: a 176x320 image region
 * above an 18px text strip, with both shown together for 5000 ms.
 */
using System;
using System.Windows.Forms;

using App.Core;

namespace App.Ndis
{
	public class SingleImageSmilBuilder
	{
		public SingleImageSmilBuilder(SmsMessage iMessage)
		{
			string	tSmil="<smil><head><layout><root-layout width=\"176px\" height=\"338px\" /><region id=\"Image\" width=\"176px\" height=\"320px\" top=\"0px\" left=\"0px\" fit=\"hidden\" /><region id=\"Text\" width=\"176px\" height=\"18px\" top=\"320px\" left=\"0px\" fit=\"hidden\" /></layout></head><body><par dur=\"5000ms\" ><img src=\"image.jpg\" region=\"Image\" /><text src=\"main.txt\" region=\"Text\" ></text></par></body></smil>";
			// Only the first enclosure replaces the image placeholder, and with no enclosures the
			// src stays "image.jpg".
			if(iMessage.Enclosures.Length>0)
			{
				tSmil=tSmil.Replace("image.jpg",iMessage.Enclosures[0]);
			}
			iMessage.Smile=tSmil;
		}
	}
}
