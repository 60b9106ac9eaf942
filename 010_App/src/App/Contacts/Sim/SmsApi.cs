using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using App.Contacts;
using App.Modem;
using App.Configuration;
using App.Contacts2;
using SmartConnect;
using App.Obex2;
using App.Core;
using CountedFields;
using App.Contacts.Simulator;
using App.Storage;
using App.SyncAt;
using AutoClickHazardousDevice;
using EncodingBase = DriveSwitching.EncodingBase;

namespace App.Contacts.Sim
{
	/// <summary>
	/// API SMS pilotée par commandes AT.
	/// </summary>
	public class SmsApi: SmsApiBase
	{
		#region Variables diverses
		protected bool initStarted;
		protected bool isReady;
		protected AtDriver driver;
		protected IConfigStore config;
		protected long creationTime;
		protected PhonebookSource currentMemory;
		protected PhonebookSource lastReceiveMemory;
		protected PhonebookSource physActiveMemory;
		protected App.Phonebook.IMessageStore storageApi;
		protected bool supportsReceiveMemory;
		protected int usedCount;
		protected int totalCount;
		protected int cpmsParamCount;
		protected string smscNumber;
		protected bool memoryChanged;
		protected MemoryStore simMemory;
		protected MemoryStore phoneMemory;
		protected ArrayList multiPartParts;
		#endregion

		#region StoredPdu
		/// <summary>
		/// Classe repr??sentant un message, tel que stock?? dans 
		/// une m??moire ME et lu en consultant  une m??moire ME, SM ou MT.
		/// </summary>
		public class StoredPdu: ISmsPdu
		{
			#region Variables diverses
			private byte[] content;
			private MessageStatus status;
			private int id;
			#endregion

			#region StoredPdu
			/// <summary>
			/// Constructeur de la classe StoredPdu.
			/// </summary>
			public StoredPdu()
			{
			}
			#endregion

			#region Id
			/// <summary>
			/// Acc??s ?? l'index correspondant au message.
			/// </summary>
			public int Id
			{
				get {return this.id;}
				set {this.id = value;}
			}
			#endregion

			#region Content
			/// <summary>
			/// Acc??s au contenu octet du message.
			/// </summary>
			public byte[] Content
			{
				get {return this.content;}
				set {this.content = value;}
			}
			#endregion

			#region Status
			/// <summary>
			/// Acc??s ?? l'??tat du message.
			/// </summary>
			public MessageStatus Status
			{
				get {return this.status;}
				set {this.status = value;}
			}
			#endregion
		}
		#endregion

		#region MemoryStore
		/// <summary>
		/// repr??sentent l'ensemble des messages stock??s au sein de l'une des m??moires Sim, Phone ou Mixed.
		/// 
		/// Ces objets permettent de g??rer le chargement diff??r?? des messages pr??sents dans l'une de ces m??moires.
		/// </summary>
		protected class MemoryStore: ISmsStorage
		{
			#region Variables diverses
			protected SmsApi api;
			protected PhonebookSource memory;
			protected ArrayList pdus;
			protected AtDriver driver;
			protected IConfigStore config;
			protected int usedCount;
			protected int totalCount;
			protected bool needToLoad = true;
			#endregion
			
			#region MemoryStore
			/// <summary>
			/// Constructeur de la classe MemoryStore.
			/// </summary>
			/// <param name="iDriver">Le pilote ME utilis??</param>
			/// <param name="iCfg">La configuration de l'utilisateur</param>
			/// <param name="iMem">La "m??moire" g??r??e</param>
			public MemoryStore(AtDriver iDriver, IConfigStore iCfg, SmsApi iApi, PhonebookSource iMem)
			{
				this.api = iApi;
				this.memory = iMem;
				this.pdus = new ArrayList();
				this.driver = iDriver;
				this.config = iCfg;
				this.usedCount = 0;
				this.totalCount = 0;
			}
			#endregion

			#region MemoryUsed
			/// <summary>
			/// Donne le nombre de messages actuellement en m??moire.
			/// </summary>
			public int MemoryUsed
			{
				get {return this.usedCount;}
			}
			#endregion

			#region MemoryTotal
			/// <summary>
			/// D??finit le nombre maximum de messages pouvant tenir dans cette m??moire.
			/// </summary>
			public int MemoryTotal
			{
				get {return this.totalCount;}
			}
			#endregion

			#region NeedToLoadMessage
			/// <summary>
			/// Renvoit si cette m??moire a besoin que l'on appelle la methode ReadMemory pour ??tre charg??e.
			/// </summary>
			public bool NeedToLoadMessage
			{
				get {return this.needToLoad;}
			}
			#endregion

			#region GoToMemory
			/// <summary>
			/// Rend active la m??moire g??r??e par l'objet et met ?? jour le nombre de messages pr??sents
			/// et le nombre maximum de messages pouvant ??tre pr??sents au sein de la m??moire active.
			/// </summary>
			public void Reload(Channel iChannel)
			{
				this.ReadCounts(iChannel);
			}

			public void ReadCounts(Channel iChannel)
			{
				AtChannel mChnl = (AtChannel)iChannel;
				this.driver = (AtDriver)mChnl.Driver;

				string mReqMem;
				string mReply;
				string mRep;
				Regex mRx;
				Match mMatch;

				lock (mChnl.SyncRoot)
				{
					// On appelle CPMS avec les param??tres ad??quats
					mReqMem = this.api.CPMS_Cmd;
					// The read slot gets this store's memory while the receive slot keeps the
					// chosen receive memory.
					mReqMem = mReqMem.Replace("{activemem}", SmsApi.GetMemoryName(this.memory));
					mReqMem = mReqMem.Replace("{receivemem}", SmsApi.GetMemoryName(this.api.ReceiveMemory));
					mReply = mChnl.Query(mReqMem);

					// on lit la r??ponse
					mRep = this.config.GetStringOrDefault("CPMS_REP", "^(\\+CPMS:\\s*)?(?<used>\\d+),(?<total>\\d+)");
					mRep = mRep.Replace("{activemem}", SmsApi.GetMemoryName(this.memory));
					mRx = new Regex(mRep);
					mMatch = mRx.Match(mReply);
					// When CPMS_REP_STIP_IF_ERROR is set, the trailing line is read and discarded
					// before the throw so it does not shift the next command's replies.
					if (mMatch.Success == false)
					{
						if (this.config.GetBoolOrDefault("CPMS_REP_STIP_IF_ERROR", false) == true)
						{
							// On consomme la r??ponse restante
							try
							{
							mChnl.ReadNonNullReply(100);
							}
							catch
							{
							}
						}
						throw mChnl.CreateErrorFromReply(mReply);
					}

					// An out-of-range count is stored as 0 instead of failing the whole query.
					try
					{
						this.usedCount = int.Parse(mMatch.Groups["used"].Value);
					}
					catch (OverflowException)
					{
						this.usedCount = 0;
					}
					
					try
					{
						this.totalCount = int.Parse(mMatch.Groups["total"].Value);
					}
					catch (OverflowException)
					{
						this.totalCount = 0;
					}

					// The final OK is read while the lock is held so no other command can
					// interleave on the channel.
					mChnl.CheckOk();
				}
			}
			#endregion

			#region ReadPduContent
			/// <summary>
			/// Permet de rempli l'un des objets PduMessage avec les informations sur le message last?? ?? l'index donn??
			/// selon la syntaxe form??e de la mani??re suivante: messages de la forme
			/// +CMGR 1,,"PDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDUPDU\n\r
			/// OK\n\r
			/// </summary>
			/// <returns>Un message PDU ou Lance Exception</returns>
			private byte[] ReadPduContent(AtChannel iChannel, int iId, out MessageStatus oStatus)
			{
				oStatus = MessageStatus.Read;
				byte[] r = null;
				string mReqInst;
				int mTO;

				// The template holds {index} and CMGR_TO is in milliseconds, 1000 by default.
				mReqInst = this.config.GetStringOrDefault("CMGR_CMD", "AT+CMGR={index}");
				mReqInst = mReqInst.Replace("{index}", iId.ToString());
				mTO = int.Parse(this.config.GetStringOrDefault("CMGR_TO", "1000"));
				Regex mRx = new Regex(this.config.GetStringOrDefault("CMGR_REP", @"^\+CMGR:\s*(?<status>\d+),,(?<lenght>\d+)"));
				string mReply = "";
				try
				{
				mReply = iChannel.SendCommand(mReqInst, mTO);
				}
				catch(DeviceNotFoundException)
				{
				Log.LogInfo("Timeout on " + mReqInst + " Reply=" + mReply);
				}
				// A CMGR reply is a header, a hex PDU line, then OK; the loop ends on OK, and an
				// empty slot that only answers OK leaves the result null.
				while(mReply != "OK")
				{	
					Match mMatch = mRx.Match(mReply);
					if (mMatch.Success == false)
					{
						// With CMGR_SKIP_ERROR an error reply is treated as an empty slot and null
						// is returned.
						if (this.config.IsTrue("CMGR_SKIP_ERROR") == true)
						{
							mReply = "OK";
						}
						else
						{
							throw iChannel.CreateErrorFromReply(mReply);
						}
					}
					else
					{
						oStatus = (MessageStatus) int.Parse(mMatch.Groups["status"].Value);
						mReply = iChannel.ReadNonNullReply(mTO);
						r = EncodingBase.BinHex.GetBytes(mReply);
						mReply = iChannel.ReadNonNullReply(mTO);
					}
				}
				return r;
			}
			#endregion

			#region ReadPdu
			/// <summary>
			/// Permet de lire les informations d'un message en m??moire, on lui passe un Id : c'est l'index retourn?? par
			/// la m??thode ReadMemory.
			/// On lui pass?? aussi un pointeur sur un Pdu afin de le remplir avec le contenu correspondant au message.
			/// </summary>
			/// <param name="ioPdu">Un objet Pdu dont le champs Id est le bon et qui sera mis ?? jour par la r??ponse du ME.</param>
			public void UpdatePdu(Channel iChannel, ISmsPdu ioPdu)
			{
				AtChannel mChnl = (AtChannel)iChannel;
				byte[] mPdu;
				MessageStatus mEtat;

				lock(mChnl.SyncRoot)
				{				
					this.api.SetActiveMemory(mChnl, this.memory);
					// Content is only overwritten when the index actually held a message.
					mPdu = this.ReadPduContent(mChnl, ((StoredPdu)ioPdu).Id, out mEtat); 
					if (mPdu != null)
					{
						ioPdu.Content = mPdu;
					}
					this.api.RefreshDriver(mChnl);
				}
			}
			#endregion

			#region ReadMemory
			/// <summary>
			/// Permet de lire toute une m??moire.
			/// La m??moire est mise ?? jour automatiquement.
			/// </summary>
			public void ReadAll(Channel iChannel)
			{
				this.needToLoad = false;
				this.ReadByStatus(iChannel, MessageStatus.All);
			}
			#endregion

			#region ReadMemory2
			/// <summary>
			/// Permet de lire toute une m??moire. Les messages sont lus au plus vite en utilisant
			/// un seul CMGL si la configuration le permet, sinon des AT+CMGR={index} successifs.
			/// </summary>
			public void ReadByStatus(Channel iChannel, MessageStatus reqStatus)
			{
				AtChannel mChnl = (AtChannel)iChannel;
				driver = (AtDriver)mChnl.Driver;

				string mReqInst;
				int mTO;
				Regex mRx;
				string mReply;
				Match mMatch;
				StoredPdu mPdu;
				int i;
				MessageStatus mEtat;
				
				lock(mChnl.SyncRoot)
				{
					// The list is rebuilt from scratch on every full read, so indexes from an
					// earlier read are no longer valid.
					this.pdus.Clear();
					api.SetActiveMemory(mChnl, this.memory);
					// On signale la progression
					mChnl.ReportProgress(-1, -1);

					// On compare les r??f??rences de m??moire
					if (this.memory != this.api.PhysActiveMemory || this.api.MemoryUpdated == true)
					{
						this.Reload(iChannel);
					}

					// On remet le status ?? non mise ?? jour
					this.api.MemoryUpdated = false;

					if (this.config.IsTrue("CMGL_MULTIPLE")==true)
					{
						mReqInst = this.config.GetStringOrDefault("CMGL_CMD", "AT+CMGL={status}");
						mReqInst = mReqInst.Replace("{status}", ((int)reqStatus).ToString());
						mTO = int.Parse(this.config.GetStringOrDefault("CMGL_TO", "10000"));
						mRx = new Regex(this.config.GetStringOrDefault("CMGL_REP", @"^\+CMGL:\s*(?<id>\d+),(?<status>\d+)"));

						mReply = mChnl.SendCommand(mReqInst, mTO);
						while (mReply != "OK")
						{
							mChnl.ReportProgress(-1, -1);

							mMatch = mRx.Match(mReply);
							if (mMatch.Success == false)
							{
								throw mChnl.CreateErrorFromReply(mReply);
							}
							mPdu = new StoredPdu();
							mPdu.Id = int.Parse(mMatch.Groups["id"].Value);
							mPdu.Status = (MessageStatus)int.Parse(mMatch.Groups["status"].Value);
							mReply = mChnl.ReadNonNullReply(mTO);
							mPdu.Content = EncodingBase.BinHex.GetBytes(mReply);

							// R??cup??ration du pdu dans la liste
							this.pdus.Add(mPdu);

							// A timeout after a message entry is treated as the end of the
							// listing.
							try
							{
								mReply = mChnl.ReadNonNullReply(mTO);
							}
							catch (DeviceNotFoundException)
							{
								break;
							}
						}
						this.api.RefreshDriver(mChnl);
					}
					else
					{
						// Indexes are probed from 1 to totalCount and stop as soon as usedCount
						// messages are found, so gaps in storage cost one CMGR each; e.g. used 3,
						// total 20, messages at 1, 4, 9 stops after index 9.
						for(i = 1; this.pdus.Count < this.usedCount && i <= this.totalCount; i++)
						{
							mChnl.ReportProgress(this.pdus.Count, this.usedCount);
							mPdu = new StoredPdu();
							mPdu.Id = i;
							mPdu.Content = this.ReadPduContent(mChnl, i, out mEtat);
							if (mPdu.Content != null)
							{
								mPdu.Status = mEtat;
								this.pdus.Add(mPdu);
							}
						}
						this.api.RefreshDriver(mChnl);
					}
				}
			}
			#endregion

			#region DeletePdu
			/// <summary>
			/// permet de supprimer le message correspondant au pdu pass?? en param??tre.
			/// Ce message dois d'abord avoir ??t?? charg?? avec LoadPdus pour que l'index
			/// correspondant au pdu soit correct.
			/// Si la m??moire n'est pas active ?? l'appel, l elle se rend active avant l'appel, puis remet l'ancienne ref??rence de m??moire active.	
			/// </summary>
			public void DeletePdu(Channel iChannel, ISmsPdu iPdu)
			{
				AtChannel mChnl = (AtChannel)iChannel;
				driver = (AtDriver)mChnl.Driver;
				StoredPdu mPdu;
				string mReqInst;
				int mTO;
				string mReply;
				
				lock (mChnl.SyncRoot)
				{
					mPdu = (StoredPdu) iPdu;
					// Only a message listed by this store can be deleted, because its Id must be
					// an index of this memory.
					if(this.pdus.Contains(mPdu) == false)
						return;

					//L'appel ne charge pas les messages de la m??moire
					api.SetActiveMemory(mChnl, this.memory);
					mReqInst = this.config.GetStringOrDefault("CMGD_CMD", "AT+CMGD={id}");
					mReqInst = mReqInst.Replace("{id}", mPdu.Id.ToString());
					// A timeout of -1 is passed straight to SendCommand when CMGD_TO is not
					// configured.
					mTO = int.Parse(this.config.GetStringOrDefault("CMGD_TO", "-1"));
					mReply = mChnl.SendCommand(mReqInst, mTO);
					if (Regex.Match(mReply, this.config.GetStringOrDefault("CMGD_REP", "OK")).Success)
					{
						this.pdus.Remove(mPdu);
						this.usedCount--;
						api.RefreshDriver(mChnl);		
					}
					else
					{
						api.RefreshDriver(mChnl);		
						throw new App.Obex2.UnknownException(FileErrorCode.EDELETE, "AT.ATSmsApi.PduMemory.DeletePdu failed.");
					}
				}
			}
			#endregion

			#region StoreAndSendPdu
			/// <summary>
			/// Stocke le message en m??moire puis l'envoie par la commande CMSS.
			/// </summary>
			public ISmsPdu SendStoredPdu(Channel iChannel, byte[] iContent, MessageStatus iStatus, out int id)
			{
				id = -1;

				// On r??cup??re le message stock??
				ISmsPdu mPdu = this.CreatePdu(iChannel, iContent, iStatus);
				// Optional delay between writing the message and sending it from storage; the
				// default is none.
				int iTemporization = int.Parse(this.config.GetStringOrDefault("STORE_AND_SEND_TEMPORIZATION", "0"));
				System.Threading.Thread.Sleep(iTemporization);
				if (mPdu != null)
				{
					// On r??cup??re le PduMessage
					StoredPdu mPdu2 = (StoredPdu) mPdu;

					AtChannel mChnl = (AtChannel)iChannel;
					this.driver = (AtDriver)mChnl.Driver;

					string mReqInst;
					int mTO;
					string mReply;
					Regex mRx; 
					Match mMatch; 
					
					lock (mChnl.SyncRoot)
					{
						// The memory is selected and CMSS and its replies are sent under the lock.
						api.SetActiveMemory(mChnl, this.memory);

						mTO = int.Parse(this.config.GetStringOrDefault("CMGS_TO", "20000"));
						mReqInst = this.config.GetStringOrDefault("CMSS_CMD", "AT+CMSS={id}");
						mReqInst = mReqInst.Replace("{id}", mPdu2.Id.ToString());
						mReply = mChnl.SendCommand(mReqInst, mTO);
						mRx = new Regex(this.config.GetStringOrDefault("CMSS_REP", @"\+CMSS:\s*(?<id>\d+)"));
						mMatch = mRx.Match(mReply);
						if (mMatch.Success == false)
						{
							throw mChnl.CreateErrorFromReply(mReply);
						}
						mChnl.CheckOk();
						id = mPdu2.Id;
					}
				}
				return mPdu;
			}
			#endregion
			
			#region StoreSms
			public ISmsPdu CreatePdu(Channel iChannel, byte[] iContent, MessageStatus iStatus)
			{
				AtChannel mChnl = (AtChannel)iChannel;
				this.driver = (AtDriver)mChnl.Driver;

				int mLen = PduDecoder.GetSmscLength(iContent);
				int mTO;
				string mReqInst;
				byte[] mCtrlZ;
				string mReply;
				Regex mRx; 
				Match mMatch; 
				StoredPdu mSmsPDU; 
				
				lock (mChnl.SyncRoot)
				{
					this.api.SetActiveMemory(mChnl, this.memory);

					mTO = int.Parse(this.config.GetStringOrDefault("CMGW_TO", "10000"));
					mReqInst = this.config.GetStringOrDefault("CMGW_CMD", "AT+CMGW={len}");
					// For Authent the ",{status}" argument is removed entirely; otherwise the
					// status number is substituted into the template.
					if(iStatus != MessageStatus.Authent)
						mReqInst = mReqInst.Replace("{status}", ((int)iStatus).ToString());
					else
						mReqInst = mReqInst.Replace(",{status}", "");
					mReqInst = mReqInst.Replace("{len}", mLen.ToString());
					mChnl.WriteString(mReqInst);
					mChnl.SendRaw(this.config.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""), mTO);
					mChnl.WriteData(EncodingBase.BinHex.GetString(iContent));
					mCtrlZ = new byte[]{26};
					mChnl.WriteAll(mCtrlZ);

					mReply = mChnl.ReadNonNullReply(mTO);
					mRx = new Regex(this.config.GetStringOrDefault("CMGW_REP", @"\+CMGW:\s*(?<id>\d+)"));
					mMatch = mRx.Match(mReply);
					if (mMatch.Success == false)
					{
						throw mChnl.CreateErrorFromReply(mReply);
					}
					mChnl.CheckOk();
					// Fixed four-second wait after each write, applied to every stored message.
					System.Threading.Thread.Sleep(4000);
					mSmsPDU = new StoredPdu();
					mSmsPDU.Content = iContent;
					mSmsPDU.Status = iStatus;
					// The message index comes from the +CMGW reply and is what CMSS later sends.
					mSmsPDU.Id = int.Parse(mMatch.Groups["id"].Value);
					this.pdus.Add(mSmsPDU);
					this.usedCount ++;
					return mSmsPDU;
				}
			}
			#endregion

			#region Acc??s aux messages pdu charg??s
			/// <summary>
			/// Renvoit l'ensemble des messages pdu stock?? au sein de cette m??moire.
			/// </summary>
			public ISmsPdu[] Pdus
			{
				get
				{
					return (ISmsPdu[]) this.pdus.ToArray(typeof(ISmsPdu));
				}
			}

			/// <summary>
			/// Renvoit l'ensemble du contenu des messages pdu stocl??s au sein de cette m??moire.
			/// </summary>
			public byte[][] PdusContent
			{
				get
				{
					byte[][] mRes;
					int mCounter;

					// The array follows the current list order, so it matches Pdus only until the
					// list changes.
					mRes = new byte[this.pdus.Count][];
					mCounter = 0;
					foreach(ISmsPdu mItem in this.pdus)
						mRes[mCounter++] = mItem.Content;
					return mRes;
				}
			}
			#endregion
		}
		#endregion

		#region DeferredSendQueue
		/// <summary>
		/// Messages en attente de stockage en m??moire par m??moire.
		/// </summary>
		public class DeferredSendQueue: App.Phonebook.IMessageStore
		{
			#region Variables diverses
			protected AtDriver modemDriver;
			protected IConfigStore configuration;
			protected SmsApi smsApi;
			#endregion

			private IDictionary<string, IList<ArrayList>> pendingPdus;
			#region DeferredSendQueue
			/// <summary>
			/// Constructeur pour instancier le processus d'envoi diff??r??.
			/// </summary>
			/// <param name="driver">Le pilote ME sur lequel l'envoi est fait</param>
			/// <param name="cfg">La configuration de l'utilisateur</param>
			public DeferredSendQueue(AtDriver driver, IConfigStore cfg, SmsApi iApi)
			{
				this.modemDriver = driver;
				this.configuration = cfg;
				this.smsApi = iApi;
			}
			#endregion

			#region Open
			/// <summary>
			/// Permet d'initialiser le processus.
			/// </summary>
			public bool Open(Channel channel)
			{
				if (this.smsApi == null) {return false;}
				
				// D??finition de la table permettant de connaitre les messages stock??s
				// en attente de la commande StoreAndSend
				this.pendingPdus = new Dictionary<string, IList<ArrayList>>();

				return true;
			}
			#endregion

			#region SaveMessages
			/// <summary>
			/// Ajoute les pdus ?? la liste d'attente de chacune des m??moires donn??es.
			/// </summary>
			public bool SaveMessages(ArrayList pdus, string[] memories)
			{
				if(pdus == null || pdus.Count == 0 || memories == null || memories.Length == 0)
					return false;

				foreach(string mem in memories)
				{
					// Si la memoire n'est pas dans la liste, on l'ajoute
					if (this.pendingPdus.ContainsKey(mem) == false)
					{
						this.pendingPdus.Add(mem, new List<ArrayList>() );
					}
					// The same list is added under every memory named, so one message can be
					// stored once per memory.
					this.pendingPdus[mem].Add(pdus);
				}
				return true;
			}
			#endregion

			#region ReadAllMessages
			public IList<ISmsPdu> ReadAllMessages(Channel channel)
			{
				// On r??cup??re les messages stock??s en m??moire
				return ReadMessagesByStatus(channel, MessageStatus.Unsent);
			}

			public IList<ISmsPdu> ReadMessagesByStatus(Channel channel, MessageStatus status)
			{
				// Liste des pdus stock??s au pr??alable
				IList<ISmsPdu> mPduList = new List<ISmsPdu>();
				// Liste des pdus stock??s au pr??alable par memoire
				IList<ArrayList> lPduList;

				try
				{
					foreach(string mem in this.pendingPdus.Keys)
					{
						lPduList = this.pendingPdus[mem];
						if(lPduList == null || lPduList.Count == 0)
							continue;
						foreach (ArrayList list in lPduList)
						foreach (byte[] pdu in list)
						{	// Une arrayList contient les pdus d'un seul message
							switch (mem)
							{
								// The names match GetMemoryName: SM goes to the SIM store, ME and MT
								// to the phone store; any other name is skipped but still cleared
								// below.
								case "SM":
									mPduList.Add(this.smsApi.SimMemory.CreatePdu(channel, pdu, status));
									break;
								case "ME":
								case "MT":
									mPduList.Add(this.smsApi.PhoneMemory.CreatePdu(channel, pdu, status));
									break;
							}
						}
					}
				}
				finally
				{
					// The queue is emptied even when a write threw halfway, so that the messages
					// already written are not written again by the next call.
					this.pendingPdus.Clear();
				}
				return mPduList;
			}
			#endregion

			#region ReadStoredMessages
			public IList<ISmsPdu> ReadStoredMessages(Channel channel)
			{
				// Liste des pdus stock??s au pr??alable
				IList<ISmsPdu> mPduList = new List<ISmsPdu>();
				// Liste des pdus stock??s au pr??alable par memoire
				IList<ArrayList> lPduList;
				// dummy variable
				int id;

				try
				{
					foreach(string mem in this.pendingPdus.Keys)
					{
						lPduList = this.pendingPdus[mem];
						if(lPduList == null || lPduList.Count == 0)
							continue;
						foreach (ArrayList list in lPduList)
						foreach (byte[] pdu in list)
						{	// Une arrayList contient les pdus d'un seul message
							switch (mem)
							{
								case "SM":
									mPduList.Add(this.smsApi.SimMemory.SendStoredPdu(channel, pdu, MessageStatus.Unsent, out id));
									break;
								case "ME":
								case "MT":
									mPduList.Add(this.smsApi.PhoneMemory.SendStoredPdu(channel, pdu, MessageStatus.Unsent, out id));
									break;
							}
						}
					}
				}
				finally
				{
					this.pendingPdus.Clear();
				}
				return mPduList;
			}
			#endregion
		}
		#endregion

		#region MultiPartEntry
		private class MultiPartEntry
		{
			#region Variables diverses
			private int partNum;	// Le numero de partie
			private int partRef;	// La reference commune du message multipart
			private int partCount;	// Le nombre de partie du message multipart
			private ISmsPdu pdu;	// Le message recu
			#endregion

			#region MultiPartEntry
			/// <summary>
			/// Constructeur d'une partie de message multipart.
			/// </summary>
			/// <param name="pdu">La partie du message re??ue</param>
			/// <param name="partNum">Le numero de partie</param>
			/// <param name="partRef">La reference commune du message multipart</param>
			/// <param name="partCount">Le nombre de partie du message multipart</param>
			public MultiPartEntry(ISmsPdu pdu, int partNum, int partRef, int partCount)
			{
				this.pdu = pdu;
				this.partNum = partNum;
				this.partRef = partRef;
				this.partCount = partCount;
			}
			#endregion

			#region Acc??s aux constantes
			/// <summary>
			/// Acc??s au message re??u
			/// </summary>
			public ISmsPdu Pdu
			{
				get{return this.pdu;}
			}

			/// <summary>
			/// Acc??s au numero de partie
			/// </summary>
			public int PartNum
			{
				get{return this.partNum;}
			}

			/// <summary>
			/// Acc??s ?? la reference commune
			/// </summary>
			public int PartRef
			{
				get{return this.partRef;}
			}

			/// <summary>
			/// Acc??s au nombre de parties
			/// </summary>
			public int PartCount
			{
				get{return this.partCount;}
			}
			#endregion
		}
		#endregion


		#region Constructeur de la classe SmsApi.
		/// <summary>
		/// Constructeur de la classe SmsApi.
		/// </summary>
		/// <param name="iDriver">Le pilote de communication n??cessaire au fonctionnement du Deleg??e (voir classe Driver)</param>
		public SmsApi(AtDriver iDriver, IConfigStore iCfg)
		{
			// Recopie des informations vitales sur le protocole AT et les
			// messages d'erreurs donn??s ?? l'utilisateur
			this.driver = iDriver;
			this.config = iCfg;
			// On suppose que chaque "carte" de ME stocke ses propres messages
			this.lastReceiveMemory = PhonebookSource.None;
			this.physActiveMemory = PhonebookSource.None;
			// Pour l'instant, la SMSAPI pour ce modem n'est pas encore
			// mise ?? jour comme quoi les m??moires ont chang?? d'index
			this.memoryChanged = false;

			// Pr??paration du nouveau processus
			this.simMemory = new MemoryStore(this.driver, this.config, this, PhonebookSource.Sim);
			this.phoneMemory = new MemoryStore(this.driver, this.config, this, PhonebookSource.Phone);

			// Store-then-send is on unless the setting is exactly "FALSE".
			if (iCfg.GetRawString("SUPPORT_STORE_AND_SEND") != "FALSE")
			{
			this.storageApi = new DeferredSendQueue(iDriver, iCfg, this);
			}
			this.multiPartParts = new ArrayList();
		}
		#endregion

		#region Acc??s ?? CPMS
		public string CPMS_Cmd
		{
			get
			{
				string mCmd;

				mCmd = this.config.GetStringOrDefault("CPMS_CMD", "AT+CPMS={activemem},{activemem},{receivemem}");

				// Si jamais CPMS_CMD n'??tait pas d??finitif, on suppose que l'utilisation de deux param??tre 
				// est coh??rent
				if(mCmd == "")
				{
					// With fewer than two parameters only the active memory is sent; otherwise
					// both read and write memories are set to the same value.
					if (this.cpmsParamCount < 2)
					{
						mCmd = "AT+CPMS=\"{activemem}\"";
					}
					else
					{
						mCmd = "AT+CPMS=\"{activemem}\",\"{activemem}\"";
					}	
				}

				// Records whether the command template has a separate receive-memory slot;
				// SetActiveMemory and SetReceiveMemory pick their arguments from this flag, so it
				// must be read through this property before they run.
				this.supportsReceiveMemory = mCmd.Replace("{receivemem}", "") != mCmd;

				return mCmd;
			}
		}
		#endregion

		#region Initialisation de l'api
		/// <summary>
		/// D??clenche la proc??dure d'initialisation qui initialise aussi les
		/// diff??rentes m??moires disponibles
		/// </summary>
		protected void EnsureReady(Channel iChannel)
		{
			// Initialisation runs at most once; a later failure is reported by throwing every time
			// until isReady becomes true through IsReady.
			if (this.initStarted == false)
			{
				this.initStarted = true;
				
				// On consid??re l'api pr??te pendant l'initialisation
				this.isReady = true;

				// Sauvegarde du r??sultat de l'initialisation
				this.isReady = this.Initialize(iChannel);
			}

			// Exception si l'initialisation a ??chou??
			if (this.isReady == false)
				throw new StartupException();
		}
		#endregion

		#region Init
		/// <summary>
		/// H??rit?? du messageApi.
		/// On recherche parmi les capacit??s SMS, les m??moires auxquelles
		/// ont a acc??s.
		/// Cela va permettre ensuite de savoir si un message peut directement
		/// ??tre envoy?? en m??moire.
		/// </summary>
		/// <returns></returns>
		public virtual bool Initialize(Channel iChannel)
		{
			AtChannel mChnl = (AtChannel)iChannel;
			lock (mChnl.SyncRoot)
			{
				mChnl.WaitPhoneReadyWithPrefix("SMSAPI_");
				if (this.SetPduMode(mChnl) == false) {return false;}

				string mReply = "";
				string mReq = "";

				mReply = this.config.GetRawString("CPMS_Q_OVR");
				if(String.IsNullOrEmpty(mReply))
				{
					mReq = this.config.GetStringOrDefault("CPMS_Q_CMD", "AT+CPMS=?");
					if (!((PhoneDriver)this.driver).ATCommandsCache.IsCached(mReq))
					{
						mReply = mChnl.Query(mReq);
						mChnl.CheckOk();
						((PhoneDriver)this.driver).ATCommandsCache.StoreValue(mReq, mReply);
					}
					else
					{
						mReply = ((PhoneDriver)this.driver).ATCommandsCache.GetCachedValue(mReq);
					}
				}

				string mSMS_MEM = this.config.GetStringOrDefault("SMS_MEM", "SM,ME,MT");
				bool mSimOk = mReply.Contains("SM") && mSMS_MEM.Contains("SM");
				bool mPhoneOk = mReply.Contains("ME") && mSMS_MEM.Contains("ME");
				bool mMixedOk = mReply.Contains("MT") && mSMS_MEM.Contains("MT");

				// Au minimum 3 r??f??rences de ce type dans la r??ponse -> on suppose que le premier
				// type supporte l'??criture et le second la lecture
				this.cpmsParamCount = 0;
				int mIndex = 0;
				// Counts opening parentheses in the CPMS test reply to learn how many memory
				// parameters the modem accepts, e.g. "(SM,ME),(SM,ME),(SM)" gives 3; CPMS_Cmd uses
				// this count only when CPMS_CMD is configured as empty.
				while((mIndex = mReply.IndexOf('(')) >= 0)
				{
					this.cpmsParamCount++;
					mReply = mReply.Substring(mIndex + 1);
				}

				// On supporte manuellement les memoires
				if (this.config.GetBoolOrDefault("CPMS_FORCE", false) == true)
				{
					mSimOk = true;
					mPhoneOk = true;
				}

				// SIM memory is used when the phone memory is also present, or when there is no
				// mixed memory; otherwise the mixed memory stands in for both.
				if(mSimOk == true && (mPhoneOk == true || mMixedOk == false))
				{
					try
					{
						this.SelectMemory(iChannel, PhonebookSource.Sim, PhonebookSource.Sim);
						this.currentMemory = PhonebookSource.Sim;
						if(this.simMemory != null)
							this.simMemory.Reload(iChannel);
					}
					// thrown if format not supported
					catch (ApplicationException)
					{ this.simMemory = null; }
				} else
				{
					this.simMemory = null;
				}

				if(mPhoneOk == true)
				{
					try
					{
						this.SelectMemory(iChannel, PhonebookSource.Phone, PhonebookSource.Phone);
						this.currentMemory = PhonebookSource.Phone;
						if(this.phoneMemory != null)
							this.phoneMemory.Reload(iChannel);
					}
					catch (ApplicationException)
					{ this.phoneMemory = null; }
				} else
				{
					this.phoneMemory = null;
				}

				if(mMixedOk == true)
				{	// Cas o?? on a la m??moire Sim et Phone et Mixed image de Sim + Phone
					// The mixed memory replaces phoneMemory only when SIM or phone is missing;
					// with all three present the separate SIM and phone stores are kept and MT is
					// ignored.
					if(mPhoneOk == false || mSimOk == false)
					{
						// Le cas contraire est traite ici
						try
						{
							// Creation de la m??moire
							this.phoneMemory = new MemoryStore(this.driver, this.config, this, PhonebookSource.Mixed);
							this.SelectMemory(iChannel, PhonebookSource.Mixed, PhonebookSource.Mixed);
							// Recup??ration de la m??moire
							this.currentMemory = PhonebookSource.Mixed;
							if(this.phoneMemory != null)
								this.phoneMemory.Reload(iChannel);
						}
						catch (ApplicationException)
						{ this.phoneMemory = null; }
					}
				}

				// Quelques capacit??s de base en plus :
				// Initialisation de l'adresse du smsc
				mReq = this.config.GetStringOrDefault("CSCA_Q_CMD", "");
				if (!string.IsNullOrEmpty(mReq))
				{
					try
					{
						// The service centre number is read in the GSM character set; the finally
						// block always restores the driver's own encoding, even when the query
						// throws.
						mChnl.SetCharset("GSM");
					}
					catch
					{}
					{
						try
						{
							// on r??cup??re le smsc actuel
							mReply = mChnl.Query(mReq);
							// on l'extrait
							Match mMatch = Regex.Match(mReply, this.config.GetStringOrDefault("CSCA_Q_REP", "^(\\+CSCA:\\s*)?\"(?<smsc>.*)\",(?<total>\\d+)"));
							// Faut pas que ce smsc soit vide
							if (mMatch.Success)
							{
								// on le stock
								this.smscNumber = mMatch.Groups["smsc"].Value;
							}
							else
							{
								Log.LogError("ATSmsApi.Init: Invalid CSCA response:{0}.", new object[] { mReply });
								this.smscNumber = null;
							}
							// An error reply such as +CMS ERROR already ends the exchange, so
							// CheckOk is only awaited when the reply is not an error.
							if (!this.driver.TryParseError(mReply, out int mOur_Problem_Man))
							{
								mChnl.CheckOk();
							}
						}
						finally
						{
							try
							{
								mChnl.SetCharset(((AtDriver)iChannel.Driver).EncodingName);
							}
							catch{}
						}
					}
				}

				// Initialisation de l'API pour le "send and sotre"
				if(this.storageApi != null && this.storageApi.Open(iChannel) == false)
				{
					this.storageApi = null;
				}
				// Initialisation succeeds as long as at least one of the two stores survived
				// memory selection.
				return this.phoneMemory != null || this.simMemory != null;
			}
		}
		#endregion
		
		#region SetPduMode
		public bool SetPduMode(AtChannel chnl)
		{
			// Pr??paration commune ?? l'envoi, r??ception (Avec contr??le du mode)
			string mReply = chnl.Query(this.config.GetStringOrDefault("CPMF_CMD", "AT+CMGF=0"));
			// A non-matching reply returns false, and throws only when the driver recognises it as
			// an error.
			if (!Regex.Match(mReply, this.config.GetStringOrDefault("CPMF_REP", "OK")).Success)
			{
				int mOur_Problem_Man;
				if (this.driver.TryParseError(mReply, out mOur_Problem_Man))
					throw chnl.CreateErrorFromReply(mReply);
				return false;
			}

			// Some modems send a second line after AT+CMGF; when CPMF_EXT_REP is configured that
			// line must also match.
			if (this.config.GetStringOrDefault("CPMF_EXT_REP", "") != "")
			{
				mReply = chnl.ReadDefaultReply();
				if (!Regex.Match(mReply, this.config.GetStringOrDefault("CPMF_EXT_REP", "")).Success)
				{
					int mOur_Problem_Man;
					if (this.driver.TryParseError(mReply, out mOur_Problem_Man))
						throw chnl.CreateErrorFromReply(mReply);
					return false;

				}
			}
			return true;
		}
		#endregion

		#region TryInitialize
		/// <summary>
		/// Permet d'initialiser le processus de l'objet.
		/// Attention, il peut ne pas y avoir d'initialisation suivant la configuration retenu. (notamment
		/// pour la messageapi de s60v1 en GSM)
		/// </summary>
		public bool Connect(Channel iChannel)
		{
			AtChannel mChnl = (AtChannel) iChannel;
			// When DELAYED_SMSAPI is set, initialisation is left to the first call through
			// EnsureReady.
			if (this.config.IsTrue("DELAYED_SMSAPI"))
			{
				// Rien besoin de le faire
				return true;
			} else
			{
				// Traitement habituel
				return this.Initialize(iChannel);
			}
		}
		#endregion

		#region Disconnect
		/// <summary>
		/// Forgets the initialisation, so the next use of the API initialises it again.
		/// </summary>
		public bool Disconnect(Channel iChannel)
		{
			this.initStarted = false;
			this.isReady = false;
			return true;
		}
		#endregion

		#region ResetModem
		/// <summary>
		/// Runs the initialisation again (PDU mode, memories, SMSC).
		/// </summary>
		public bool ResetModem(Channel iChannel)
		{
			this.initStarted = true;
			this.isReady = this.Initialize(iChannel);
			return this.isReady;
		}
		#endregion

		#region IsReady
		public bool IsReady(Channel iChannel)
		{
			// Unlike EnsureReady, this retries Initialize on every call while the API is not
			// ready.
			return this.isReady || this.Initialize(iChannel);
		}
		#endregion

		#region SetSmsc
		/// <summary>
		/// On fixe le smsc
		/// </summary>
		public bool SetSmsCenter(Channel iChannel, string newSMSC, string code)
		{
			this.EnsureReady(iChannel);
			AtChannel mChnl = (AtChannel)iChannel;
			if (mChnl == null)
			{
			return false;
			}

			lock (mChnl.SyncRoot)
			{
				try
				{
				// The number is written in the GSM character set; the finally block restores the
				// driver's encoding whatever the outcome.
				mChnl.SetCharset("GSM");
				}
				catch
				{}
				{
					try
					{
						string mReq = this.config.GetStringOrDefault("CSCA_CMD", "AT+CSCA=\"{number}\",{code}");
						if (!string.IsNullOrEmpty(mReq))
						{
							// Substituts
							mReq = mReq.Replace("{number}", SanitizeAtArgument(newSMSC));
							if (mReq.LastIndexOf(",{code}") != -1)
							{
								// Without an explicit type, a leading "+" selects 145
								// (international number) and anything else 129 (unknown/national),
								// the type-of-address values used by AT+CSCA.
								if (string.IsNullOrEmpty(code))
								{
									if (newSMSC.StartsWith("+"))
									{
										code = "145";
									}
									else
									{
										code = "129";
									}
								}
								mReq = mReq.Replace("{code}", SanitizeAtArgument(code));
							}
							if (Log.IsDebug){Log.LogDebug(string.Format("SetSMSC: send {0}.", mReq));}
							string mReply = mChnl.Query(mReq);
							// Some modems echo the command; when the echo is returned, the real
							// reply is the next line.
							if (mReply.Contains(mReq))
							{
								// La commande est fiv??
								mReply = mChnl.ReadDefaultReply();
							}
								
							Regex mRx = new Regex(this.config.GetStringOrDefault("CSCA_REP", "OK"));
							if (mRx.Match(mReply).Success)
							{
								this.smscNumber = newSMSC;
							}
							return mRx.Match(mReply).Success;
						}
					}
					finally
					{
						try
						{
							mChnl.SetCharset(((AtDriver)iChannel.Driver).EncodingName);
						}
						catch{}
					}
				}
				return false;
			}
		}
		#endregion

		#region Acc??s au deux m??moires de stockage.
		/// <summary>
		/// Recupere la PduMemory associ??e aux messages virtuels (Sim ou Me)
		/// En fait, si on peut, cette m??moire repr??sente uniquement les messages en SIM quand jamais c'est possible.
		/// S'il n'y a pas de SIM, c'est la m??moire "Mixte" qui est de retourn??e
		/// </summary>
		public ISmsStorage SimMemory
		{
			get{return this.simMemory;}
		}

		/// <summary>
		/// Recupere la PduMemory associ??e aux messages physiques (Phone memory)
		/// </summary>
		public ISmsStorage PhoneMemory
		{
			get{return this.phoneMemory;}
		}
		#endregion

		#region Acc??s ?? l'API pour la store and send
		/// <summary>
		/// Recuperation de l'objet TextMessage permettant la store and send,
		/// S'il y en a un...
		/// </summary>
		public App.Phonebook.IMessageStore StorageApi
		{
			get { return this.storageApi;}
		}
		#endregion

		#region Acc??s a l'adresse du SMSC ?? utiliser
		/// <summary>
		/// Recuperation de l'adresse du SMSC programm??e
		/// </summary>
		public string SMSCNumber
		{
			get {return this.smscNumber;}
		}
		#endregion
		
		#region Fonctions statiques pour substituter le CPMS
		private static string GetMemoryName(PhonebookSource iMemory)
		{
		    // None maps to ME as well, so an unset memory still produces a valid CPMS argument;
		    // unknown values give null and Replace then removes the placeholder.
		    switch (iMemory)
		    {
		        case PhonebookSource.None:
		        case PhonebookSource.Phone:
		            return "ME";
		        case PhonebookSource.Sim:
		            return "SM";
		        case PhonebookSource.Mixed:
		            return "MT";
		        default:
		            return null;
		    }
		}

		private static string SanitizeAtArgument(string value)
		{
			if (value == null)
				return null;
			// Strips quotes, CR, LF, semicolons and Ctrl-Z so a value substituted into an AT
			// command cannot close the quoted argument, start a new command or end a PDU entry.
			return Regex.Replace(value, "[\"\r\n;\x1A]", "");
		}
		#endregion

		#region Changement de m??moire
		protected void SelectMemory(Channel iChannel, PhonebookSource iActiveMem, PhonebookSource iReceiveMem)
		{
			AtChannel mChnl = (AtChannel) iChannel;
			this.driver = (AtDriver)mChnl.Driver;

			lock (mChnl.SyncRoot)
			{
				if (this.config.IsTrue("CMGF_FORCERECALL"))
				{
					this.SetPduMode(mChnl);
				}
				int mBusyCounter = this.config.GetIntOrDefault("CPMS_BUSY_RETRY", 3);
				int mCounter = 0;
				bool mIsValid = false;
				string mReply = "";
				Regex mRx = null;
				Match mMatch = null;
				// CPMS is retried up to CPMS_BUSY_RETRY times (default 3) while the reply does not
				// match, since the memory may be busy; CheckOk is read every time so the OK does
				// not linger into the next command.
				while (mCounter < mBusyCounter && !mIsValid)
				{
					string mCmd = this.CPMS_Cmd;	// AT+CPMS
					mCmd = mCmd.Replace("{activemem}", GetMemoryName(iActiveMem));
					mCmd = mCmd.Replace("{receivemem}", GetMemoryName(iReceiveMem));
					mReply = mChnl.SendCommand(mCmd, int.Parse(this.config.GetStringOrDefault("CPMS_TO", "2000")));

					string mReg = this.config.GetStringOrDefault("CPMS_REP", "^(\\+CPMS:\\s*)?(?<used>\\d+),(?<total>\\d+)");
					mReg = mReg.Replace("{activemem}", GetMemoryName(iActiveMem));
					mRx = new Regex(mReg);

					mMatch = mRx.Match(mReply);

					mChnl.CheckOk();
					if (mMatch.Success == true)
					{
						mIsValid = true;
					}
					mCounter++;
				}
				if (!mIsValid)
				{
				    throw mChnl.CreateErrorFromReply(mReply);
				}

				try
				{
					// A change in the used count marks the memories as updated, which makes the
					// next full read call Reload before listing.
					int olddUsed = this.usedCount;
					this.usedCount = int.Parse(mMatch.Groups["used"].Value);
					if (olddUsed != this.usedCount)
					{
						this.memoryChanged = true;
					}
				}
				catch (OverflowException)
				{
					this.usedCount = 0;
				}

				try
				{
					this.totalCount = int.Parse(mMatch.Groups["total"].Value);
				}
				catch (OverflowException)
				{
					this.totalCount = 0;
				}

				// Modification du numero passif de memoire
				this.lastReceiveMemory = iReceiveMem;
				// Modification du numero physique de memoire
				this.physActiveMemory = iActiveMem;
				// Mis ?? jour de la date de derni??re commande executee
				this.creationTime = ((ModemPort)mChnl).CreationTime;
			}
		}

		public void SetReceiveMemory(Channel iChannel, PhonebookSource iValue)
		{
			// Pour ??tre sur que la m??moire a ??t?? charg??e avant
			this.EnsureReady(iChannel);

			AtChannel mChnl = (AtChannel) iChannel;
			this.driver = (AtDriver)mChnl.Driver;
			this.currentMemory = iValue;

			// When the modem takes a separate receive memory, the current active memory is kept
			// and only the receive slot changes.
			if (this.supportsReceiveMemory == true)
			{
				// Initialisation de la m??moire active
				this.SelectMemory(mChnl, this.physActiveMemory, this.currentMemory);
			} else
			{
				// Initialisation de la m??moire active
				this.SelectMemory(mChnl, this.currentMemory, this.currentMemory);
			}
		}

		public bool MemoryUpdated
		{
			get {return this.memoryChanged;}
			set {this.memoryChanged = value;}
		}
		#endregion

		#region Acces a PhysActiveMemory
		public PhonebookSource PhysActiveMemory
		{
			get {return this.physActiveMemory;}
		}
		#endregion

		#region Acc??s aux m??moires
		public PhonebookSource ReceiveMemory
		{
			get {return this.currentMemory;}
		}
		#endregion

		#region Support des headers
		public bool HasHeaderSupport
		{
			get
			{
				return this.config.GetBoolOrDefault("SMSAPI_HAS_HEADER_SUPPORT",true);
			}
		}
		#endregion

		#region SetActiveMemory
		public void SetActiveMemory(Channel iChannel, PhonebookSource iMemory)
		{
			// Pour ??tre sur que la m??moire a ??t?? charg??e avant
			this.EnsureReady(iChannel);

			AtChannel mChnl = (AtChannel) iChannel;
			this.driver = (AtDriver)mChnl.Driver;

			// Without a separate receive slot, changing the active memory also changes where
			// messages are received.
			if (this.supportsReceiveMemory == true)
			{
				// Initialisation de la m??moire active
				this.SelectMemory(mChnl, iMemory, this.currentMemory);
			} else
			{
				// Initialisation de la m??moire active
				this.SelectMemory(mChnl, iMemory, iMemory);
			}
		}

		#endregion

		#region RefreshDriver
		public void RefreshDriver(Channel iChannel)
		{
			// Pour ??tre sur que la m??moire a ??t?? charg??e avant
			this.EnsureReady(iChannel);

			AtChannel mChnl = (AtChannel) iChannel;
			this.driver = (AtDriver)mChnl.Driver;
		}
		#endregion

		#region RefreshMemories
		/// <summary>
		/// Methode d?clenchee par la reception d'un message pdu (Unsollicited)
		/// </summary>
		public bool RefreshMemories(Channel iChannel)
		{
			// Only the stores that exist are re-counted; returns false when neither memory is
			// available.
			if (this.simMemory == null && this.phoneMemory == null)
			{
				// On a pas besoin de recharger les SMS
				return false;
			}
			
			// Message en SM
			if (this.simMemory != null)
			{
				this.simMemory.ReadCounts(iChannel);
			}
			if (this.phoneMemory != null)
			{
				this.phoneMemory.ReadCounts(iChannel);
			}

			return true;
		}
		#endregion

		#region SendPdu
		/// <summary>
		/// Envoit le message PDU sur la voie physique iChannel par la commande CMGS
		/// et renvoie la r??f??rence du message envoy??.
		/// </summary>
		public virtual int SendPdu(Channel iChannel, byte[] iContent)
		{
			this.EnsureReady(iChannel);
			AtChannel mChnl = (AtChannel)iChannel;
			this.driver = (AtDriver)mChnl.Driver;

			int mLen;				// La longueur du message PDU
			string mReqInst;		// L'instruction envoy?? au modem
			string mReply;			// La r?ponse envoy??e par le modem, du type +CMGS #RefMSG#
			byte[] mCtrlZ;			// Pour les PDU: Le caract?re de fin d'??criture
			Regex mRx;				// L'objet regex permettra d'analyser la r??ponse
			Match mMatch; 
			
			lock (mChnl.SyncRoot)
			{
				if (this.config.IsTrue("CMGF_FORCERECALL"))
				{
					this.SetPduMode(mChnl);
				}

				// Longueur du PDU de l'objet
				mLen = PduDecoder.GetSmscLength(iContent);

				string pre_tx = this.config.GetStringOrDefault("PRE_SENDPDU", "");
				if(pre_tx != "")
					mChnl.Query(pre_tx);

				// Fixed one-second pause between any pre-send command and AT+CMGS.
				System.Threading.Thread.Sleep(1000);

				// Formation de l'AT en fonction du param??tre longueur du PDU. Le contenu sera envoy?? apr??s
				int mTO;
				mReqInst = this.config.GetStringOrDefault("CMGS_CMD", "AT+CMGS={len}");
				mReqInst = mReqInst.Replace("{len}", mLen.ToString());
				mTO = int.Parse(this.config.GetStringOrDefault("CMGS_TO", "20000"));
				mChnl.WriteString(mReqInst);
				// The PDU hex must not be written before the modem's prompt text
				// (PDU_READY_TO_RECIEVE) arrives.
				mChnl.ReadUntilText(this.config.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""), mTO);
							
				// Une fois que ">" sur le "ModuleWrapper", pour le message on l'envoit directement par
				// la m??thode simple
				{
					string _str;
					// With PDU_ENCODE_SMSC_PLUS_CHAR, when hex characters 2–3 are "91"
					// (international SMSC address type) and character 5 is '0', that character is
					// replaced by '+'; e.g. "07911234..." stays unchanged because character 5 is
					// '2', while "0791320..." becomes "07913+...".
					if (this.config.GetBoolOrDefault("PDU_ENCODE_SMSC_PLUS_CHAR", false) == true && EncodingBase.BinHex.GetString(iContent).Substring(2, 2) == "91" && EncodingBase.BinHex.GetString(iContent)[5] == '0')
					{
						_str = EncodingBase.BinHex.GetString(iContent).Remove(5, 1);
						_str = _str.Insert(5, "+");
					} else
					{
						_str = EncodingBase.BinHex.GetString(iContent);
					}
					mChnl.WriteData(_str);
				}
				// Ctrl-Z (byte 26) ends the PDU entry and starts the send.
				mCtrlZ = new byte[]{26};
				mChnl.WriteAll(mCtrlZ);

				// Retrieve message
				mReply = mChnl.ReadNonNullReply(mTO);
				mRx = new Regex(this.config.GetStringOrDefault("CMGS_REP", @"\+CMGS:\s*(?<ref>\d+)"));
				mMatch = mRx.Match(mReply);
				if (mMatch.Success == false)
				{
					// Some modems send an extra line before +CMGS; when it matches CMGS_EXTRA_REP
					// the next line is read and must carry the reference.
					mReqInst = this.config.GetStringOrDefault("CMGS_EXTRA_REP", "");
					if(mReqInst.Length == 0)
						throw mChnl.CreateErrorFromReply(mReply);

					if(!Regex.Match(mReply, mReqInst).Success)
						throw mChnl.CreateErrorFromReply(mReply);

					mReply = mChnl.ReadNonNullReply(mTO);
					mMatch = mRx.Match(mReply);

					if(mMatch.Success == false)
						throw mChnl.CreateErrorFromReply(mReply);
				}
				mChnl.CheckOk();
				string pos_tx = this.config.GetStringOrDefault("POST_SENDPDU", "");
				if(pos_tx != "") mChnl.Query(pos_tx);
				// A reference that is not a number gives 0 rather than an exception.
				if(int.TryParse(mMatch.Groups["ref"].Value, out int mRes))
				{
					return mRes;
				}
				else return 0;
			}
		}
		#endregion

		/// <summary>
		/// Fonction permettant de v??rifier que l'mobile supporte les donn??es non sollicit??es pour 
		/// la r??ception des SMS
		/// </summary>
		/// <returns>True si les messages sont re??us par &quote;unsolicited&quote;</returns>
		public bool SupportSmsUnsollicitedEvent
		{
			get
			{
				string mReq = this.config.GetStringOrDefault("CNMI_CMD", "");
				// toute ou rien
				return mReq != null && !string.IsNullOrEmpty(mReq);
			}
		}

		/// <summary>
		/// Fonction permettant de sp??cifier comment les messages doivent faire remonter les informations
		/// de r??ception par notification de r??sultats non sollicit??s (unsollicited)
		/// </summary>
		/// <returns>True si la requ??te a r??ussi.</returns>
		public bool EnableUnsolicited(Channel iChannel)
		{
			this.EnsureReady(iChannel);

			AtChannel mChnl = (AtChannel) iChannel;
			if (mChnl == null)
			{
			return false;
			}

			lock (mChnl.SyncRoot)
			{
				string mReq = this.config.GetStringOrDefault("CNMI_CMD", "");
				if(!string.IsNullOrEmpty(mReq))
				{
					string mReply = mChnl.Query(mReq);
					if (mReply.Contains(mReq))
					{
						// La commande est fiv??
						mReply = mChnl.ReadDefaultReply();
					}
						
					Regex mRx = new Regex(this.config.GetStringOrDefault("CNMI_REP", "OK"));
					return mRx.Match(mReply).Success;
				}
			}
			return false;
		}

		/// <summary>
		/// D??finit les types de donn??es autoris??es pour la radiodiffusion
		/// </summary>
		public bool SetTextMode(Channel iChannel, int mode, string mids, string dcss)
		{
			this.EnsureReady(iChannel);

			AtChannel mChnl = (AtChannel)iChannel;
			// Both the message ids and coding schemes are required; an empty list is refused
			// without sending anything.
			if (mChnl == null || string.IsNullOrEmpty(mids) || string.IsNullOrEmpty(dcss))
			{
			return false;
			}

			lock (mChnl.SyncRoot)
			{
				string mReq = this.config.GetStringOrDefault("CSCB_CMD", "");
				if (!string.IsNullOrEmpty(mReq))
				{
					// Substituts
					mReq = mReq.Replace("{mode}", mode.ToString());
					mReq = mReq.Replace("{mids}", SanitizeAtArgument(mids));
					mReq = mReq.Replace("{dcss}", SanitizeAtArgument(dcss));

					string mReply = mChnl.Query(mReq);
					if (mReply.Contains(mReq))
					{
						// La commande est fiv??
						mReply = mChnl.ReadDefaultReply();
					}
						
					Regex mRx = new Regex(this.config.GetStringOrDefault("CSCB_REP", "OK"));
					return mRx.Match(mReply).Success;
				}
			}
			return false;
		}

		#region ReadMessages
		/// <summary>
		/// Permet de r??cup??rer les messages en les tardifiant
		/// </summary>
		public ICollection ReadMessages(Channel iChannel, string memory, int index, bool ignoreTZ, out int msgCounter)
		{
			msgCounter = 0;

			this.EnsureReady(iChannel);
			bool mFull = false;

			AtChannel mChnl = (AtChannel)iChannel;
			if (mChnl == null)
			{
				return null;
			}

			lock (mChnl.SyncRoot)
			{
				ICollection mDatas = null;
				StoredPdu mPDU = new StoredPdu();
				mPDU.Id=index;
				// A memory name other than SM, ME or MT reads nothing and no message is decoded;
				// the switch uses a null store when that memory failed to initialise.
				switch (memory.ToUpper())
				{
					case "SM":
						// M??moire SIM
						this.simMemory.UpdatePdu(iChannel, mPDU);
						mFull = (this.simMemory.MemoryUsed == this.simMemory.MemoryTotal);
						break;
					case "ME":
					case "MT":
						// M??moire Portable
						this.phoneMemory.UpdatePdu(iChannel, mPDU);
						mFull = (this.phoneMemory.MemoryUsed == this.phoneMemory.MemoryTotal);
						break;
				}
				#region Extraction des informations si le pdu a ??t?? trouv?? en m??moire
				// Decoding only runs when a message was read at that index.
				if (mPDU.Content != null) // Nouveau mode
				{
					// On reconstruit le pdu pour chaque
					IList<ISmsPdu> mPduList = new List<ISmsPdu>();
					// On suppose que le permier pdu est valable
					bool mCombine = false;

					// On d??code les informations
					SmsMessage.ParsedPdu mPI = new SmsMessage.ParsedPdu(mPDU, ignoreTZ);

					// On verifie si le pdu est multipart
					if (mPI.IsMultiPart == true)
					{	// On l'ajoute meme s'il n'est pas a inserer :
						// Comme ??a on ??vite de nettoyer la liste trop souvent

						// Enregistrement des informations du pdu multipart
						this.multiPartParts.Add(new MultiPartEntry(mPDU, mPI.MultiPartSeqNum, mPI.MultiPartRef, mPI.MultiPartSeqCount));

						// On a un pdu multipart, il faut voir si on a tous les segments ?? cette it??ration
						ArrayList mCompleteIndexes = new ArrayList();
						int mCurIndex = 0;
						ArrayList mSpotted = new ArrayList();
						// Pour chaque pdu on regarde si c'est un message multipart
						foreach(MultiPartEntry mPart in this.multiPartParts)
						{	// La reference commune de la partie
							int mPartRef = mPart.PartRef;
							// Le nombre de parties attendues
							int mPartCount = mPart.PartCount;
							// Reset du tableau
							mSpotted.Clear();
							// Pour chaque autre segment
							int mMsg = 0;
							foreach(MultiPartEntry mPrt in this.multiPartParts)
							{
								if (mPrt.PartRef == mPartRef && !mSpotted.Contains(mPrt.PartNum))
								{
									mSpotted.Add(mPrt.PartNum);
									mMsg ++;
								}
							}
							// Every part of a completed message matches here, so all of them are
							// collected and removed together.
							if (mMsg == mPartCount)
							{// Ajout de ce message
								mCompleteIndexes.Add(mCurIndex);
								mPduList.Add(mPart.Pdu);
							}
							mCurIndex ++;
						}
						if (mPduList.Count > 0)
						{	// On supprime les messages multiples s??lectionn??s
							// Removal runs from the highest index down so earlier removals do not
							// shift the indexes still to be removed.
							for (int mCurIndex2 = mCompleteIndexes.Count - 1; mCurIndex2 >= 0; mCurIndex2 --)
							{
								this.multiPartParts.RemoveAt((int)mCompleteIndexes[mCurIndex2]);
							}
							mCombine = true;
						}
					}
					else
					{	// Le pdu n'est pas un message multipart: il a juste
						// ?? ??tre affich??
						mPduList.Add(mPDU);
						// on le regroupera avec les autres messages simples pour
						// collecter les informations
						mCombine = true;
					}

					// D??codage des informations ?? envoyer?
					if (mCombine)
					{
						// On extrait les informations des PDUs
						mDatas = SmsMessage.ParsePdusWithMemoryFlag((ICollection)mPduList, ignoreTZ, mFull, out ArrayList mFirstLines, out ArrayList mSubjects, out ArrayList mScomList, out ArrayList StatusOutputList, out msgCounter);
					}
				}
				#endregion

				return mDatas;
			}
		}
		#endregion

		#region DecodePdu
		public ICollection ListMessages(Channel iChannel, string pdu, int index, bool ignoreTZ)
		{
			int mCount = 0;
			
			StoredPdu mPDU = new StoredPdu();
			mPDU.Id=index;
			mPDU.Content = EncodingBase.BinHex.GetBytes(pdu);
			IList<ISmsPdu> mPduList = new List<ISmsPdu>();
			mPduList.Add(mPDU);

			ArrayList mFirstLines, mSubjects, mScomList, mStatusOutputList;
			SmsMessage.ParsePdusWithMemoryFlag((ICollection)mPduList, ignoreTZ, false, out mFirstLines, out mSubjects, out mScomList, out mStatusOutputList, out mCount);

			// Only the decoded messages are returned; the other lists from parsing are discarded.
			return (App.Obex.SmsMessage[])mFirstLines.ToArray(typeof(App.Obex.SmsMessage));
		}

		#endregion
	}
}
