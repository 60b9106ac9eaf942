/*
 * Generates a SMIL document for a message and stores it in the message's Smile field. The message
 * text becomes the first timed slide, and each non-text, non-audio enclosure follows as its own
 * image slide. Audio enclosures are added as untimed audio elements. The layout size and per-slide
 * duration come from the Width, Height and Delay properties, so set those before calling Compose.
 */
using System;
using System.Windows.Forms;

using App.Core;
using App.Ndis;

namespace CountedFields
{
	public class SlideSmilBuilder
	{
		public SlideSmilBuilder()
		{
		}
		/// <summary>
		/// Pixel size of the root layout, and the size given to each region.
		/// </summary>
		protected int	layoutHeight	= 320;
		protected int	layoutWidth	= 176;
		/// <summary>
		/// Duration of each text or image slide, in milliseconds.
		/// </summary>
		protected int	slideDelay	= 5000;

		protected static string BuildTextElement(string iName,int iBegin,int iDuration)
		{
			string	tContent="<par><text src=\"%NAME%\" region=\"Text\" dur=\"%DURATION%ms\"  /></par>";
			tContent=tContent.Replace("%BEGIN%",iBegin.ToString());
			tContent=tContent.Replace("%DURATION%",iDuration.ToString());
			tContent=tContent.Replace("%NAME%",iName);
			return tContent;
		}

		protected static string BuildImageElement(string iName,int iBegin,int iDuration)
		{
			string	tContent="<par><img src=\"%NAME%\" region=\"Image\" dur=\"%DURATION%ms\" /></par>";
			tContent=tContent.Replace("%BEGIN%",iBegin.ToString());
			tContent=tContent.Replace("%DURATION%",iDuration.ToString());
			tContent=tContent.Replace("%NAME%",iName);
			return tContent;
		}

		protected static string BuildAudioElement(string iName)
		{
			string	tContent="<par><audio src=\"%NAME%\" /></par>";
			tContent=tContent.Replace("%NAME%",iName);
			return tContent;
		}
		
		/// <summary>
		/// Coordinates are emitted as whole pixels; for example ("Text",0,0,176,320) yields
		/// width="176px" height="320px" top="0px" left="0px".
		/// </summary>
		protected static string BuildRegionElement(string iId,int iLeft,int iTop,int iWidth,int iHeight)
		{
			string	tContent="<region id=\"%ID%\" width=\"%WIDTH%px\" height=\"%HEIGHT%px\" top=\"%TOP%px\" left=\"%LEFT%px\" />";
			tContent=tContent.Replace("%ID%",iId);
			tContent=tContent.Replace("%LEFT%",iLeft.ToString());
			tContent=tContent.Replace("%TOP%",iTop.ToString());
			tContent=tContent.Replace("%WIDTH%",iWidth.ToString());
			tContent=tContent.Replace("%HEIGHT%",iHeight.ToString());
			return tContent;
		}
		
		public void Compose(SmsMessage iMessage)
		{
			string	tOutput="<smil><head><layout><root-layout width=\"%WIDTH%px\" height=\"%HEIGHT%px\" />%REGIONS%</layout></head><body>%BODY%</body></smil>";
			
			tOutput=tOutput.Replace("%WIDTH%",layoutWidth.ToString());
			tOutput=tOutput.Replace("%HEIGHT%",layoutHeight.ToString());
			
			// Counts the enclosures whose MIME type contains neither "audio" nor "text". The Image
			// region is declared only when this count is nonzero.
			int tLen=0;
			foreach(string s in iMessage.Enclosures)
			{
				string tType=MmsTransaction.MmsMessage.GetMimeType(s);
				if(tType.IndexOf("audio")==-1&&tType.IndexOf("text")==-1)
				{
					tLen++;
				}
			}

			// Both regions start at the origin and span the full layout, so text and images occupy
			// the same area.
			string tRegion=BuildRegionElement("Text",0,0,layoutWidth,layoutHeight);
			if(tLen>0)
			{
				tRegion+=BuildRegionElement("Image",0,0,layoutWidth,layoutHeight);
			}
			tOutput=tOutput.Replace("%REGIONS%",tRegion);

			

			string	tBody="";

			int tBegin=0;
			// A null or empty Text adds no text slide, so the first image then starts the body.
			if(iMessage.Text!=null&&iMessage.Text!="")
			{
				tBody+=BuildTextElement("main.txt",tBegin,slideDelay);
				tBegin+=slideDelay;
			}
			foreach(string s in iMessage.Enclosures)
			{
				// Audio is matched only when the type starts with "audio", whereas the count above
				// matches "audio" anywhere in the type. An audio element gets no duration and does
				// not advance tBegin.
				if(MmsTransaction.MmsMessage.GetMimeType(s).IndexOf("audio")==0)
				{
					tBody+=BuildAudioElement(s);
				}
				else if(MmsTransaction.MmsMessage.GetMimeType(s).IndexOf("text")==-1)
				{
					// Each image is its own par with a slideDelay duration. With text and two
					// images at 5000, the body holds three 5000ms pars, one after another.
					tBody+=BuildImageElement(s,tBegin,slideDelay);
					tBegin+=slideDelay;
				}
			}

			tOutput=tOutput.Replace("%BODY%",tBody);

			iMessage.Smile=tOutput;
		}

		public int Height
		{
			get
			{
				return layoutHeight;
			}
			set
			{
				layoutHeight=value;
			}
		}

		public int Width
		{
			get
			{
				return layoutWidth;
			}
			set
			{
				layoutWidth=value;
			}
		}

		public int Delay
		{
			get
			{
				return slideDelay;
			}
			set
			{
				slideDelay=value;
			}
		}
	}
}
