using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using B=App.Configuration;
using OD=App.Storage;
using OC=App.Contacts.Simulator;
using T=App.Contacts2;

#region Obex phonebook classes

namespace App.Obex
{
	/// <summary>
	/// Phonebook access over the SyncML sync target
	/// </summary>
	public class SyncMlPhonebook:T.VCardProviderBase
	{
		#region class protected members

		protected OD.SyncObex obex;
		protected bool syncRequested;
		protected bool countRequested;
		protected string lastAlea;
		protected Hashtable cardsById;

		#endregion class protected members

		#region class constructor & initializer

		#region constructor

		public SyncMlPhonebook(OD.SyncObex iObex,B.IConfigStore iCfg):base(iCfg)
		{
			obex=iObex;
		}
		#endregion constructor

		#endregion class constructor & initializer

		#region class stateless services

		/// <summary>
		/// Connect to the handset and to the sync target.
		/// </summary>
		public override bool Initialize(T.Channel iChannel)
		{
			bool retVal=false;
			if(!base.Initialize(iChannel))
			{
				return false;
			}

			cardsById=null;
			obex.Connect(iChannel,"SYNCML-SYNC");
			retVal=true;
			return retVal;
		}


		/// <summary>
		/// Reads the IDs of the cards changed and deleted since the given alea.
		/// Return false if no alea is given.
		/// </summary>
		public override bool SyncCards(T.Channel iChannel,String iAlea,ArrayList oUpdated,ArrayList oRemoved,out int oTotalCount)
		{
			oTotalCount = -1;
			cardsById=null;

			if (iAlea==null || iAlea=="") return false;

			bool retVal=false;

			obex.Connect(iChannel,"SYNCML-SYNC");
			try
			{
				// check if the current pseudo-Id equals the one from the handset
				// otherwise we need to request the change info
				Byte[] bytes=obex.DownloadFile("telecom/pb/luid/cc.log");
				Match result=Regex.Match(System.Text.Encoding.ASCII.GetString(bytes),"\\d+");

				if (result.Success) 
				{
					lastAlea=result.Value;
					retVal=lastAlea==iAlea;
				}

				if (!retVal)
				{
                    // telecom/pb/luid/{alea}.log contains the IDs of the changed PhoneBook objects since the last reset 
                    bytes = obex.DownloadFile("telecom/pb/luid/" + iAlea + ".log");
                    string log_output = System.Text.Encoding.ASCII.GetString(bytes);
					// Parse Added and Modified tags
				    result=Regex.Match(log_output,"M:\\d+::(?<id>[0-9A-Z]+)");
					for (; result.Success ; result=result.NextMatch()) oUpdated.Add(result.Groups["id"].Value);

					// Parse Deleted tags
					result=Regex.Match(log_output,"H:\\d+::(?<id>[0-9A-Z]+)");
					for (; result.Success ; result=result.NextMatch()) oRemoved.Add(result.Groups["id"].Value);

					retVal=true;
				}

				oTotalCount=ParseTotalRecords(obex.DownloadFile("telecom/pb/info.log"));
			}
			finally
			{
				obex.Disconnect();
			}

			return retVal;
		}

		/// <summary>
		/// Read all pseudo IDs from the handset. They will store on the class
		/// level to answer successive calls to ReadCardCore.
		/// You should only call this function once for each fresh connection.
		/// </summary>
		public override void ListCardIds(T.Channel iChannel,ArrayList oIds)
		{
			cardsById=null;
			obex.Connect(iChannel,"SYNCML-SYNC");
			try
			{
				if(lastAlea==null||lastAlea=="")
				{
					Byte[] bytes=obex.DownloadFile("telecom/pb/luid/cc.log");
					Match result=Regex.Match(System.Text.Encoding.ASCII.GetString(bytes),"\\d+");
					if (result.Success) 
					{
						lastAlea=result.Value;
					}
				}

				MemoryStream mem=new SyncMlCountingStream(iChannel,totalRecords);
				obex.DownloadToStream("telecom/pb.vcf",mem);

				mem.Position=0;

				B.VCard card=new B.VCard();
				cardsById=new Hashtable();
				
				while (card.Read(mem,false))
				{
					B.VCardField prop=card.GetField("X-IRMC-LUID");
					if (prop!=null && !cardsById.ContainsKey(prop.Text))
					{
						oIds.Add(prop.Text);
						cardsById.Add(prop.Text,card);
					}

					card=new B.VCard();
				}
			}
			finally
			{
				obex.Disconnect(); 
			}
		}
		
		public override B.VCard ReadCardCore(T.Channel iChannel,String iId)
		{
			B.VCard retVal=null;

			if (null!=cardsById)
			{
				retVal=(B.VCard)cardsById[iId];
			}

			if (retVal==null)
			{
				cardsById=null;

				obex.Connect(iChannel,"SYNCML-SYNC");
				try
				{
					MemoryStream mem=new MemoryStream();
					obex.DownloadToStream("telecom/pb/luid/"+iId+".vcf",mem);

					mem.Position=0;
					retVal=new B.VCard();
					if (!retVal.Read(mem,false))
					{
						retVal=null;
                    }
				}
				finally
				{
					obex.Disconnect();
				}
			}
			return retVal;
		}


		/// <summary>
		/// Extract 'physical' ID and 'pseudo' ID from ARL segement.
		/// </summary>
		/// <param name="oId">retrieved 'physical' ID for ARL header.</param>
		/// <param name="oAlea">retrieved 'pseudo' ID for ARL header.</param>
		protected void ParseHeader(OC.ObexClient.Header iHeader,out String oId,out String oAlea)
		{
			if (iHeader.Value == null)
				throw new App.Obex2.UnknownException(CountedFields.FileErrorCode.UNKNOWN,"");

			if (iHeader.Value[0]!=1) 
				throw new App.Obex2.UnknownException(CountedFields.FileErrorCode.UNKNOWN,"");

			try		
			{
				int pl=(int)iHeader.Value[1];			
				oId=System.Text.Encoding.ASCII.GetString(iHeader.Value,2,pl);
				int al=(int)iHeader.Value[pl+3];			
				oAlea=System.Text.Encoding.ASCII.GetString(iHeader.Value,pl+4,al);
			}
			catch (IndexOutOfRangeException)
			{
				throw new App.Obex2.UnknownException(CountedFields.FileErrorCode.UNKNOWN,"");
			}
		}



		/// <summary>
		/// Deletes one VCard from the handset.
		/// 
		/// SyncCards must have been called first.
		/// </summary>
		public override void DeleteCard(T.Channel iChannel,String iId)
		{
			cardsById=null;

			obex.Connect(iChannel,"SYNCML-SYNC");
			try
			{
				OC.ObexClient.Header reply=obex.PutFile("telecom/pb/luid/"+iId+".vcf",null,lastAlea);
				
				String retId;
				ParseHeader(reply,out retId, out lastAlea);
				if (retId!=iId) 
					throw new App.Obex2.UnknownException(CountedFields.FileErrorCode.UNKNOWN,"");
			}
			finally
			{
				obex.Disconnect();
			}
		}

		/// <summary>
		/// Saves one VCard to the handset.
		/// If the id already exists, the card will be overwritten.
		/// If the id is null, a new physical ID will be created.
		/// 
		/// SyncCards must have been called first.
		/// </summary>
		public override String WriteCardCore(T.Channel iChannel,B.VCard iCard,String iId)
		{
			cardsById=null;
			String id="";

			obex.Connect(iChannel,"SYNCML-SYNC");
			try
			{
				MemoryStream mem=new MemoryStream();
				iCard.WriteCard(mem,EncoderParams);
				mem.Position=0;

				if (iId==null) iId="";
				OC.ObexClient.Header reply=obex.PutFile("telecom/pb/luid/"+iId+".vcf",mem,lastAlea); // note: lastAlea contains pseudo-ID that comes with 0x42 (in reply)
                ParseHeader(reply, out id, out lastAlea);
			}
			finally
			{
				obex.Disconnect();
			}
			return id;
		}

		public override String GetFingerprint(T.Channel iChannel)
		{
			return lastAlea;
		}

		public override void ResetStore(T.Channel iChannel)
		{
			cardsById=null;
		}

		public override int MaxSlots
		{
			get { return maxRecords; }
		}

		public override bool HasAleaSupport
		{
			get { return true; }
		}

		public override bool HasCardCountSupport
		{
			get { return false; }
		}

        #endregion class stateless services

        #region class SyncMlCountingStream

        /// <summary>
        /// Class to overload write of stream in downloading data from obex.
        /// The main purpose is to count number of card that are downloaded.
        /// Is needed by the adapter to send progress information.
        /// </summary>
        protected class SyncMlCountingStream : System.IO.MemoryStream
        {
            #region class protected members

            protected int cardsWritten;
            protected int cardCount;
            protected T.Channel channel;
            protected int expectedLength=-1;
            #endregion class protected members
 
            #region class constructor & initializer


            #region constructor

            public SyncMlCountingStream(T.Channel iChannel,int iCardCount)
            {
                channel   = iChannel;
                cardCount = iCardCount;
            }
            #endregion constructor

            #endregion class constructor & initializer

            public override void Write(byte[] buffer, int offset, int count)
            {
                base.Write(buffer,offset,count);
                if(expectedLength==-1)
                {
	                string buf_String = System.Text.Encoding.ASCII.GetString(buffer,offset,count);
	                int fIndex = 0;
	                while ((fIndex = buf_String.IndexOf("BEGIN:VCARD", fIndex, buf_String.Length-fIndex)) != -1) 
		                {
		                cardsWritten++;
		                fIndex += 10;
		                }
	                channel.ReportProgress(cardsWritten,cardCount);
                }
                else
                {
	                channel.ReportProgress((int)this.Position,expectedLength);
                }
            }

            public override void SetLength(long value)
            {
                base.SetLength(value);
                expectedLength=value==0?-1:(int)value;
                channel.ReportProgress((int)this.Position,expectedLength);
            }
        }
		#endregion class SyncMlCountingStream
	}
}

namespace CountedFields
{
	/// <summary>
	/// Phonebook access over the IrMC sync target
	/// </summary>
	public class IrmcPhonebook:T.VCardProviderBase
	{
		#region class protected members

		protected OD.SyncObex obex;
		protected bool syncRequested;
		protected bool countRequested;
		protected string lastAlea;
		protected Hashtable cardsById;
		protected int openCount;

		#endregion class protected members

		#region class constructor & initializer

		#region constructor

		public IrmcPhonebook(OD.SyncObex iObex,B.IConfigStore iCfg):base(iCfg)
		{
			obex=iObex;
		}
		#endregion constructor

		#endregion class constructor & initializer


		#region class stateless services

		/// <summary>
		/// Begin transaction with the handset and connect to the IrMC sync target.
		/// </summary>
		public override void Flush(T.Channel iChannel)
		{
			if(openCount==0)
			{
				base.Flush(iChannel);
				obex.Connect(iChannel,"IRMC-SYNC");
			}
			openCount++;
		}

		/// <summary>
		/// End transaction with the handset.
		/// </summary>
		public override void Open(T.Channel iChannel)
		{
			openCount--;
			if(!config.GetBoolOrDefault("OBEX_DO_NOT_DISCONNECT",false) && openCount==0)
			{
				obex.Disconnect();
				base.Open(iChannel);
			}
		}

		/// <summary>
		/// Connect to the handset and read the phonebook capabilities.
		/// </summary>
		public override bool Initialize(T.Channel iChannel)
		{
			bool retVal=false;
			if(!base.Initialize(iChannel))
			{
				return false;
			}

			cardsById=null;
			Flush(iChannel);
			try
			{
				try
				{
					Byte[] bytes=obex.DownloadFile("telecom/pb/info.log");
					ParseCapabilities(bytes);
					LoadCaps("OVERRIDE_VCFCAPS_");
					retVal=true;
				}
				catch(OD.GsmErrorException)
				{
				}
			}
			finally
			{
				Open(iChannel);
			}
			return retVal;
		}


		/// <summary>
		/// Reads the IDs of the cards changed and deleted since the given alea.
		/// Return false if no alea is given.
		/// </summary>
		public override bool SyncCards(T.Channel iChannel,String iAlea,ArrayList oUpdated,ArrayList oRemoved,out int oTotalCount)
		{
			oTotalCount = -1;
			cardsById=null;

			if (iAlea==null || iAlea=="") return false;

			bool retVal=false;

			Flush(iChannel);
			try
			{
				// check if the current pseudo-Id equals the one from the handset
				// otherwise we need to request the change info
				Byte[] bytes=obex.DownloadFile("telecom/pb/luid/cc.log");
				Match result=Regex.Match(System.Text.Encoding.ASCII.GetString(bytes),"\\d+");

				if (result.Success) 
				{
					lastAlea=result.Value;
					retVal=lastAlea==iAlea;
				}
				if (!retVal)
				{
					// telecom/pb/luid/{alea}.log contains the
					// IDs of the changed PhoneBook objects since
					// the last reset PARSING
					bytes=obex.DownloadFile("telecom/pb/luid/"+iAlea+".log");
					String log_output = System.Text.Encoding.ASCII.GetString(bytes);
					// * Parse Added and Modified tags
				    result=Regex.Match(log_output,"M:\\d+::(?<id>[0-9A-Z]+)");
					for (; result.Success ; result=result.NextMatch()) oUpdated.Add(result.Groups["id"].Value);

					// * Parse Deleted tags
					result=Regex.Match(log_output,"H:\\d+::(?<id>[0-9A-Z]+)");

					for (; result.Success ; result=result.NextMatch()) oRemoved.Add(result.Groups["id"].Value);

					retVal=true;
				}

				oTotalCount=ParseTotalRecords(obex.DownloadFile("telecom/pb/info.log"));
			}
			finally
			{
				Open(iChannel);
			}

			return retVal;
		}

		/// <summary>
		/// Read all pseudo IDs from the handset. They will store on the class
		/// level to answer successive calls to ReadCardCore.
		/// You should only call this function once for each fresh connection.
		/// </summary>
		public override void ListCardIds(T.Channel iChannel,ArrayList oIds)
		{
			cardsById=null;
			Flush(iChannel);
			try
			{
				// Read IrMC header file
				// cc.log -In this file is stored secondary id( lastAlea ) of PhoneBook DB 
				if(lastAlea==null||lastAlea=="")
				{
					Byte[] bytes=obex.DownloadFile("telecom/pb/luid/cc.log");
					Match result=Regex.Match(System.Text.Encoding.ASCII.GetString(bytes),"\\d+");
					if (result.Success) 
					{
						lastAlea=result.Value;
					}
				}

				MemoryStream mem=new IrmcCountingStream(iChannel,totalRecords);
				obex.DownloadToStream("telecom/pb.vcf",mem);
				// pb.vcf contains all PhoneBook objects
				mem.Position=0;

				B.VCard card=new B.VCard();
				cardsById=new Hashtable();
				
				while (card.Read(mem,false))
				{
					B.VCardField prop=card.GetField("X-IRMC-LUID");
					if (prop!=null &&  !(cardsById.ContainsKey(prop.Text)))
					{
						oIds.Add(prop.Text);
						cardsById.Add(prop.Text,card);
					}

					card=new B.VCard();
				}
			}
			finally
			{
				Open(iChannel);
			}
		}
		
		public override B.VCard ReadCardCore(T.Channel iChannel,String iId)
		{
			B.VCard retVal=null;

			if (null!=cardsById)
			{
				retVal=(B.VCard)cardsById[iId];
			}

			if (retVal==null)
			{
				cardsById=null;

				Flush(iChannel);
				try
				{
					MemoryStream mem=new MemoryStream();
					obex.DownloadToStream("telecom/pb/luid/"+iId+".vcf",mem);

					mem.Position=0;
					retVal=new B.VCard();
					if (!retVal.Read(mem,false))
					{
						retVal=null;
                    }
				}
				finally
				{
					Open(iChannel);
				}
			}
			return retVal;
		}


		/// <summary>
		/// Extract 'physical' ID and 'pseudo' ID from ARL segement.
		/// </summary>
		/// <param name="oId">retrieved 'physical' ID for ARL header.</param>
		/// <param name="oAlea">retrieved 'pseudo' ID for ARL header.</param>
		protected void ParseHeader(OC.ObexClient.Header iHeader,out String oId,out String oAlea)
		{
			if (iHeader.Value == null)
				throw new App.Obex2.UnknownException(FileErrorCode.UNKNOWN,"");

			if (iHeader.Value[0]!=1) 
				throw new App.Obex2.UnknownException(FileErrorCode.UNKNOWN,"");

			try		
			{
				int pl=(int)iHeader.Value[1];			
				oId=System.Text.Encoding.ASCII.GetString(iHeader.Value,2,pl);
				int al=(int)iHeader.Value[pl+3];			
				oAlea=System.Text.Encoding.ASCII.GetString(iHeader.Value,pl+4,al);
			}
			catch (IndexOutOfRangeException)
			{
				throw new App.Obex2.UnknownException(FileErrorCode.UNKNOWN,"");
			}
		}



		/// <summary>
		/// Deletes one VCard from the handset.
		/// 
		/// SyncCards must have been called first.
		/// </summary>
		public override void DeleteCard(T.Channel iChannel,String iId)
		{
			cardsById=null;

			Flush(iChannel);
			try
			{
                // telecom/pb/luid/<id>.vcf	 
                // To delete a vCard, do a put operation without an object body
                OC.ObexClient.Header reply = obex.PutFile("telecom/pb/luid/" + iId + ".vcf", null, lastAlea);
				
				String retId;
                ParseHeader(reply, out retId, out lastAlea);
				if (retId!=iId) 
					throw new App.Obex2.UnknownException(FileErrorCode.UNKNOWN,"");
			}
			finally
			{
				Open(iChannel);
			}
		}

		/// <summary>
		/// Saves one VCard to the handset.
		/// If the id already exists, the card will be overwritten.
		/// If the id is null, a new physical ID will be created.
		/// 
		/// SyncCards must have been called first.
		/// </summary>
		public override String WriteCardCore(T.Channel iChannel,B.VCard iCard,String iId)
		{
			cardsById=null;
			String id="";

			Flush(iChannel);
			try
			{
                // Copy VCard to the local memory buffer
                MemoryStream mem = new MemoryStream();
				iCard.WriteCard(mem,EncoderParams);
				mem.Position=0;

				if (iId==null) iId="";

                // Write PhoneBook entry (VCARD) to the target device using PUT operations
                // Remark: the file name have to contain only id
                //         if the id is zero-length than new entry will be created
                OC.ObexClient.Header reply = obex.PutFile("telecom/pb/luid/" + iId + ".vcf", mem, lastAlea);
                ParseHeader(reply, out id, out lastAlea);
			}
			finally
			{
				Open(iChannel);
			}
			return id;
		}

		public override String GetFingerprint(T.Channel iChannel)
		{
			return lastAlea;
		}

		public override void ResetStore(T.Channel iChannel)
		{
			cardsById=null;
		}

		public override int MaxSlots
		{
			get { return maxRecords; }
		}

		public override bool HasAleaSupport
		{
			get { return true; }
		}

		public override bool HasCardCountSupport
		{
			get { return false; }
		}
        #endregion class stateless services

        #region class IrmcCountingStream

        /// <summary>
        /// Class to overload write of stream in downloading data from obex.
        /// The main purpose is to count number of card that are downloaded.
        /// Is needed by the adapter to send progress information.
        /// </summary>
        protected class IrmcCountingStream : System.IO.MemoryStream
        {
            #region class protected members

            protected int cardsWritten;
            protected int cardCount;
            protected T.Channel channel;
            protected int expectedLength=-1;
            #endregion class protected members
 
            #region class constructor & initializer


            #region constructor

            public IrmcCountingStream(T.Channel iChannel,int iCardCount)
            {
                channel   = iChannel;
                cardCount = iCardCount;
            }
            #endregion constructor

            #endregion class constructor & initializer

            public override void Write(byte[] buffer, int offset, int count)
            {
                base.Write(buffer,offset,count);
                if(expectedLength==-1)
                {
	                string buf_String = System.Text.Encoding.ASCII.GetString(buffer,offset,count);
	                int fIndex = 0;
	                while ((fIndex = buf_String.IndexOf("BEGIN:VCARD", fIndex, buf_String.Length-fIndex)) != -1) 
		                {
		                cardsWritten++;
		                fIndex += 10;
		                }
	                channel.ReportProgress(cardsWritten,cardCount);
                }
                else
                {
	                channel.ReportProgress((int)this.Position,expectedLength);
                }
            }

            public override void SetLength(long value)
            {
                base.SetLength(value);
                expectedLength=value==0?-1:(int)value;
                channel.ReportProgress((int)this.Position,expectedLength);
            }
        }
        #endregion class IrmcCountingStream
	}
}

#endregion Obex phonebook classes
