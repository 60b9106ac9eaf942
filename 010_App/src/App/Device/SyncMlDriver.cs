/*
 * Binds SyncML sessions from a single shared wrapper component to device channels, and holds the
 * sync sources and per-session state they use. StartSession reads the SYNCML config section,
 * builds an XML driver description from it, starts a wrapper session, registers this instance
 * under the session ID, and opens a sync source for each configured datastore type. The wrapper
 * reports transport and log events through static callbacks. The transport callback uses
 * driversBySession to find the owning driver, which then reads or writes bytes on the channel
 * stored by OnOpen. Connect and Disconnect keep two reference counts, so the channel is opened and
 * closed, and the wrapper connected and disconnected, only on the first and last matching call.
 * The element list and the location-to-Alea map are exposed to the sync sources as per-session
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Text;

using smlW;
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Obex;
using App.Phonebook;
using CellBroadcast;
using ConnectionModel;
using CountedFields;
using Devices;
using SmartConnect;

namespace App.Device
{
    /// <summary>
    /// SyncML session bound to a device channel.
    /// </summary>
    public class SyncMlDriver
    {
        //syncml
        #region SYNCML PUBLIC MEMBERS
        public SyncSession session = new SyncSession();
        public SyncResults results = new SyncResults();
        #endregion

        #region SYNCML PROTECTED STATIC MEMBERS
        /// <summary>
        /// Gates every session: Supported must be set true before StartSession proceeds, and
        /// SmlWrapper sets it false when the wrapper instance cannot be obtained.
        /// </summary>
        protected static bool wrapperSupported                                          = false;
        /// <summary>
        /// One wrapper instance, created lazily and shared by every driver in the process.
        /// </summary>
        protected static ISMLImpl.ISMLWrapper wrapperInstance;
        /// <summary>
        /// Static and assigned in StartSession. GetAlea, SetAlea, PopElement, PushElement and
        /// OnSyncMLLog dereference it, so they need a StartSession call that passed the SUPPORTED
        /// check.
        /// </summary>
        protected static ILogger logger                                                 = null;
        /// <summary>
        /// Maps wrapper session IDs to their drivers, so the static transport callback can route to
        /// the right instance. Entries are added after SessionInit and removed by FreeSyncMLSession
        /// or when datastore setup throws.
        /// </summary>
        protected static Dictionary<int, SyncMlDriver> driversBySession                 = new Dictionary<int, SyncMlDriver>();
        #endregion

        #region SYNCML PRIVATE MEMBERS
        /// <summary>
        /// Number of Connect calls not yet matched by Disconnect. The channel is opened when this
        /// goes from 0 to 1 and closed when it returns to 0.
        /// </summary>
        private int   m_iClientChannelCount;
        /// <summary>
        /// Same counting as above, but for the wrapper Connect and Disconnect calls.
        /// </summary>
        private int   m_iTransactionCount;
        private IPhonebookStore m_cVCardApi;
        private IEventStore     m_cVEventApi;
        private IEventStore     m_cVTodoApi;
        private ISmsService     m_cVSMSApi;
        private Dictionary<string, string> m_mapUri2Alea = new Dictionary<string, string>();
        #endregion

        #region SYNCML PROTECTED MEMBERS
        protected IConfigStore mainSection;
        protected IConfigStore syncIni;
        protected Channel      channel;
        #endregion

        public ILogger Log { get { return logger; } }

        #region SYNCML METHODS
        /// <summary>
        /// TryGetValue overwrites the initial "" with null when the location is absent, so an
        /// unknown location returns null. A hit is also logged.
        /// </summary>
        public string GetAlea(string Location)
        {
            string Alea = "";
            if(m_mapUri2Alea.TryGetValue(Location,out Alea) == true)
                logger.Warning( "[WP] GET Alea (LOCATION["+Location+"] ALEA["+Alea+"])");
            return Alea;
        }

        /// <summary>
        /// Replaces any existing value for the location, and a null Alea just removes the entry.
        /// OldAlea appears empty in the log when there was no previous value.
        /// </summary>
        public void SetAlea(string Location, string Alea)
        {
            string OldAlea = "";
            if ( m_mapUri2Alea.TryGetValue(Location,out OldAlea) == true ) 
                m_mapUri2Alea.Remove(Location);
            logger.Warning( "[WP] SET Alea (LOCATION["+Location+"] OLD["+OldAlea+"] NEW["+Alea+"])");
            if ( Alea != null )
                m_mapUri2Alea.Add(Location,Alea);
        }
        /// <summary>
        /// The first of VCARD, VEVENT and VTODO found in the data wins, so data containing both
        /// VCARD and VEVENT reports VCARD. Null or unrecognised data gives "???".
        /// </summary>
        private string GetElementType(Element e)
        {
            if(e != null)
            {
                if(e.Data.Contains("VCARD")) { return "VCARD"; }
                if(e.Data.Contains("VEVENT")) { return "VEVENT"; }
                if(e.Data.Contains("VTODO")) { return "VTODO"; }
            }
            return "???";
        }
        /// <summary>
        /// Builds the identity key PushElement compares: type, GUID and LUID together, for example
        /// "VCARD-GUID:g1-LUID:7".
        /// </summary>
        private string GetElementAsString(Element e)
        {
            if(e == null) 
                return "???";
            else 
                return GetElementType(e) + "-GUID:" + e.Guid + "-LUID:" + e.Luid;
        }
        public bool HasElementOfType(string type, Element e)
        {
            if( e != null )
                if(e.Data.Contains(type)) { return true; }

            return false;
        }
        /// <summary>
        /// Pending elements in insertion order. PopElement takes the first whose data contains the
        /// type; PushElement replaces an element with the same key by appending the new one at the
        /// end.
        /// </summary>
        List<Element> m_vElements = new List<Element>();
        public Element PopElement(string type)
        {
            foreach(Element e in m_vElements)
            {
                if(e.Data.Contains(type))
                {
                    // Returning right after Remove means the enumeration never advances over the
                    // modified list.
                    m_vElements.Remove(e);
                    logger.Warning("[WP] POP Element (TYPE["+type+"] GUID["+e.Guid+"])");
                    return e;
                }
            }
            return null;
        }
        /// <summary>
        /// A null element returns false and leaves the list unchanged, because nulls are never
        /// stored and so no stored key equals "???".
        /// </summary>
        public bool PushElement(Element e)
        {
            string Guid1 = "",Guid2 = "";

            Guid1 = GetElementAsString(e);

            foreach (Element e2 in m_vElements)
            {
                Guid2 = GetElementAsString(e2);
                if (Guid1 == Guid2)
                {
                    m_vElements.Remove(e2);
                    break;
                }
            }

            if( e != null )
            {
                m_vElements.Add(e);
                logger.Warning("[WP] PUSH Element (TYPE["+GetElementType(e)+"] GUID["+e.Guid+"])");
                return true;
            }

            return false;
        }
		
        /// <summary>
        /// Each DATASTORES entry must have exactly four colon-separated fields,
        /// type:SourceUri:Location:ContentType; other entries are skipped. The first entry matching
        /// the category wins. Example: "VCARD:./pb:PB:text/x-vcard" for VCARD gives "./pb", "PB"
        /// and "text/x-vcard". BOTH never matches, VNOTE matches a VMSG type, and all three outputs
        /// stay "???" when false is returned.
        /// </summary>
        public bool FindDatastore(SyncFlags iCategory, out string SourceUri, out string Location, out string ContentType)
        {
            SourceUri    = "???";
            Location     = "???";
            ContentType  = "???";
			
            string[] strSplit;

            foreach (string theDatastore in syncIni.GetStringArray("DATASTORES"))
            {
                strSplit   = theDatastore.Split(':');
                // true when the datastore supports the category.
                bool matches  = false;
				
                if (strSplit.Length == 4)
                {
                    switch (iCategory)
                    {
                        case SyncFlags.BOTH:
                            break;
                        case SyncFlags.VCARD:
                            if (strSplit[0].Contains("VCARD"))
                                matches = true;
                            break;
                        case SyncFlags.VEVENT:
                            if (strSplit[0].Contains("VEVENT"))
                                matches = true;
                            break;
                        case SyncFlags.VTODO:
                            if (strSplit[0].Contains("VTODO"))
                                matches = true;
                            break;
                        case SyncFlags.VNOTE:
                            if (strSplit[0].Contains("VMSG"))
                                matches = true;
                            break;
                        default:
                            break;
                    }
                }
                // extract info from datastore.
                if (matches)
                {
                    SourceUri    = strSplit[1];
                    Location     = strSplit[2];
                    ContentType  = strSplit[3];
                    return true;
                }
            }
            // does not support relevant datastore, not normal.
            return false;
        }

        /// <summary>
        /// Returns null when the wrapper is not supported or could not be obtained. Create and the
        /// event subscriptions run only once, because the instance is cached in the static field.
        /// </summary>
        public ISMLImpl.ISMLWrapper SmlWrapper
        {
            get
            {
                if ( ( wrapperSupported == true ) && ( wrapperInstance == null ))
                {
                    wrapperInstance = ISMLImpl.GetISMLWrapper.GetInstance("WPII-smlM-Component");
                    if ( wrapperInstance != null )
                    {
                        wrapperInstance.Create();
                        wrapperInstance.CustomTransport  += new ISMLImpl.ISMLWrapper.CustomTransportEventHandler( SyncMlDriver.OnSyncMLTransport );
                        wrapperInstance.LogRaised    += new ISMLImpl.ISMLWrapper.LogEventHandler( SyncMlDriver.OnSyncMLLog );
                    }
                    else
                    {
                        wrapperSupported = false;
                    }
                }
            
                return wrapperInstance;
            }
        }

        public IPhonebookStore                      VCardApi            { get { return m_cVCardApi;                 } }
        public IEventStore                          VEventApi           { get { return m_cVEventApi;                } }
        public IEventStore                          VTodoApi            { get { return m_cVTodoApi;                 } }
        public ISmsService                          VSMSApi    { get { return m_cVSMSApi;        } }
        public int                                  SessionId           { get { return session.SessionID;    } }

        public static bool                          Supported           { get { return wrapperSupported  ;              } 
                                                                            set { wrapperSupported = value  ;              }         }

        public IConfigStore                         IniSection          { get { return syncIni   ; } }
        public Channel                              Channel             { get { return channel            ; } }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Emits one element for each config entry named with the uppercased section name plus "_",
        /// using the rest of the name as the tag. Example: TRANSPORT_Type=2 inside "Transport"
        /// becomes &lt;Type&gt;2&lt;/Type&gt;.
        /// </summary>
        private string GetXmlSection(string iSectionName)
        {
            StringBuilder  sb       = new StringBuilder();

            sb.AppendLine("<" + iSectionName + ">");
            foreach (string k in syncIni.GetEntries())
            {
                string prefix = iSectionName.ToUpper() + "_";
                if( k.StartsWith( prefix ) )
                {
                    string k2 = k.Substring(prefix.Length);
                    sb.AppendLine("<" + k2 + ">" + syncIni.GetStringOrDefault(k, "") + "</" + k2 + ">");
                }
                
            }
           
            sb.AppendLine("</" + iSectionName + ">");
            return sb.ToString();
        }
        //------------------------------------------- 
        public string XmlDriver
        {
            get
            {
                // Builds the XML description handed to the wrapper through session.Driver. It
                // holds the Transport, Session and Protocol sections, the model, and one Datastore
                // element for each four-field DATASTORES entry.
                StringBuilder  sb       = new StringBuilder();

                sb.AppendLine("<Driver>");

                // Syncml
                sb.AppendLine("<SyncML>");

                sb.Append(GetXmlSection("Transport"));

                sb.Append(GetXmlSection("Session"));

                sb.Append(GetXmlSection("Protocol"));

                sb.AppendLine("<Model>" + syncIni.GetRawString("MODEL") + "</Model>");

                sb.AppendLine("<Datastores>");
                string[] strSplit;
                foreach (string datastore in syncIni.GetStringArray("DATASTORES"))
                {
                    strSplit = datastore.Split(':');
                    if (strSplit.Length == 4)
                    {
                        sb.AppendLine("<Datastore type=\"" + strSplit[0] + "\" uri=\"" + strSplit[1] + "\" location=\"" + strSplit[2] + "\" mime=\"" + strSplit[3] + "\" />");
                    }
                }
				
                sb.AppendLine("</Datastores>");

                sb.AppendLine("</SyncML>");

                //-------------------------
                sb.AppendLine("</Driver>");
                return sb.ToString();
            }
        }
        //-------------------------------------------
        private void FreeSyncMLSession()
        {
            // Terminates the wrapper session and unregisters it, so late transport callbacks for
            // this ID return false.
            SmlWrapper.SessionTerm(session);
            if(driversBySession.ContainsKey(session.SessionID))
                driversBySession.Remove(session.SessionID);

        }
        //Loaded from parent device
        public virtual bool StartSession(PhoneDriver iDriver, Channel iChannel)
        {
            // Steps run in order: the wrapper gate, the SYNCML config check, diagnostic logging,
            // SessionInit, registration, then datastore setup. Returns true only when at least one
            // vCard, vEvent or vTodo source opened. Every failure path after SessionInit
            // terminates the session and sets the ID to -1.
            if (!wrapperSupported) { return false; }
            syncIni     = iDriver.IniFile.GetSection("SYNCML");
            if (syncIni == null || !syncIni.IsTrue("SUPPORTED")) { return false; }
            
            logger                                = App.Contacts2.Log.GetLogger("SyncML");
            //-------------------------
            logger.Warning("[WP] The SyncML protocol is supported by this device ------------------------------");
            logger.Warning("[WP] Model is : " + syncIni.GetRawString("MODEL"));
          
            // These switches only log the configured values and change no state.
            switch (syncIni.GetInt("TRANSPORT_Type"))
            {
                case (int)SyncMLTransportType.HTTP_SERVER:   logger.Warning("[WP] Transport is : HTTP Server"); break;
                case (int)SyncMLTransportType.HTTP_CLIENT:   logger.Warning("[WP] Transport is : HTTP Client"); break;
                case (int)SyncMLTransportType.OBEX_CLIENT:   logger.Warning("[WP] Transport is : OBEX Client"); break;
                case (int)SyncMLTransportType.OBEX_SERVER:   logger.Warning("[WP] Transport is : OBEX Server"); break;
                default:                                    logger.Warning("[WP] Transport is : ???"); break;
            }
            
            switch (syncIni.GetInt("PROTOCOL_NotificationVersion"))
            {
                case (int)SyncMLVersion.V_1_0:               logger.Warning("[WP] SyncML version is : 1.0"); break;
                case (int)SyncMLVersion.V_1_1:               logger.Warning("[WP] SyncML version is : 1.1"); break;
                case (int)SyncMLVersion.V_1_2:               logger.Warning("[WP] SyncML version is : 1.2"); break;
                default:                                    logger.Warning("[WP] SyncML version is : ???"); break;
            }
            
            switch (syncIni.GetInt("PROTOCOL_MimeType"))
            {
                case (int)SyncMLMimeType.Xml:                logger.Warning("[WP] MIME type is : XML"); break;
                case (int)SyncMLMimeType.WbXml:              logger.Warning("[WP] MIME type is : WBXML"); break;
                default:                                    logger.Warning("[WP] MIME type is : ???"); break;
            }
            //-----------------------
            try
            {
                // The XML description must be set before SessionInit, which receives it through
                // the session.
                session.Driver   = new xmlDriver();
                session.Driver.m_doc   = XmlDriver;
	            
                SmlWrapper.SessionInit(session);
                // -1 means the wrapper did not create a session.
                if ( session.SessionID != -1 )
                {
                    try
                    {
                        // Add throws if the ID is already registered; the catch below then
                        // terminates the session and false is returned.
                        driversBySession.Add(session.SessionID,this);
                        try
                        {
                            string[]	strSplit;
							
                            foreach (string theDatastore in syncIni.GetStringArray("DATASTORES"))
                            {
                                strSplit       = theDatastore.Split(':');
                                // The type field may list several types separated by '|', for
                                // example "VCARD|VTODO" sets up both sources. Fields 2 and 3 are
                                // indexed without a length check, so a short entry throws and is
                                // handled by the catches below.
                                string[] sa    = strSplit[0].Split('|');
                                string credit  = "[WP] Datastore (NAME["+strSplit[2]+"] TYPE["+strSplit[3]+"]) is configured and supports";
                                foreach (string s in sa)
                                {
                                    credit += " " + s;
                                    // Each source is set back to null if it fails to initialise. A
                                    // later datastore of the same type replaces an earlier one.
                                    if (s=="VCARD")	{ m_cVCardApi  = new VCardSyncSource(iDriver.IniFile.MainSection, this); if(!m_cVCardApi.Initialize(iChannel)) { m_cVCardApi = null; }  }
                                    else if (s=="VEVENT") {m_cVEventApi = new VEventSyncSource(iDriver.IniFile.MainSection, "VEVENT", this); if(!m_cVEventApi.Open(iChannel)) { m_cVEventApi = null; }  }
                                    else if (s=="VTODO") {m_cVTodoApi  = new VEventSyncSource(iDriver.IniFile.MainSection, "VTODO", this); if(!m_cVTodoApi.Open(iChannel)) { m_cVTodoApi = null; }  }
                                    else if (s=="VMSG")	{ m_cVSMSApi = new SmsTransport(syncIni , this); if( !m_cVSMSApi.IsReady(iChannel) ) { m_cVSMSApi = null; }  }
                                }
                                logger.Warning(credit);
                            }
                        }
                        catch
                        {
                            // Unregisters before rethrowing, so the outer catch only has to
                            // terminate the wrapper session.
                            driversBySession.Remove(session.SessionID);
                            throw;
                        }
                        // An SMS source alone is not enough to keep the session.
                        if ( (m_cVCardApi != null) || (m_cVEventApi != null) || (m_cVTodoApi != null))
                        {
                            return true;
                        }
                        FreeSyncMLSession();
                        session.SessionID = -1;
                    }
                    catch
                    {
                        // Reached when registration or datastore setup throws; the session is
                        // terminated and marked invalid.
                        SmlWrapper.SessionTerm(session);
                        session.SessionID = -1;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        //-------------------------------------------
        private static bool OnSyncMLTransport(int iSessId, CustomTransportEvent cte, int timeout)
        {
            // Callbacks for an unregistered session ID return false.
            SyncMlDriver lDriver;
            if (driversBySession.TryGetValue(iSessId, out lDriver) == false)
                return false;
            return lDriver.OnSyncMLTransport(cte,timeout);
        }
        //-------------------------------------------
        private bool OnSyncMLTransport(CustomTransportEvent cte, int timeout)
        {
            // Receive reads at most 8092 bytes per call: a requested m_MaxSize of 20000 reads
            // 8092, while 100 reads 100. Both branches use the channel stored by OnOpen, so before
            // Connect the access throws, is caught, and false is returned. Unknown event types
            // also return false.
            switch (cte.m_Type)
            {
                case smlW.CustomTransportType.Receive:

                    int       lRead;
                    byte[]    lBufRead;
                    
                    try
                    {
                        lRead           = (int)((cte.m_MaxSize>8092u) ? 8092u : cte.m_MaxSize);
                        lBufRead        = channel.ReadBytes(lRead , timeout);
                        cte.Set( lBufRead , (uint)lBufRead.Length );
                    }
                    catch
                    {
                        return false;
                    }

                    break;

                case smlW.CustomTransportType.Send:

                    
                    byte[]    lBufWrite;
                    uint      lWriteSize;
                    
                    try
                    {
                        lBufWrite    = null;
                        lWriteSize   = 0 ;
                        cte.Get( ref lBufWrite ,ref lWriteSize );
                        channel.WriteBytes( lBufWrite, 0, (int)lWriteSize, timeout );
                    }
                    catch
                    {
                        return false;
                    }

                    break;

                default:
                    return false;
            }
            return true;
        }
        //-------------------------------------------

        private static void OnSyncMLLog(ISMLImpl.LogLevel level ,  string log)
        {
            // Maps wrapper levels onto logger methods as listed: DEBUG goes to Error and INFO to
            // Warning. Levels not listed are dropped.
            switch (level)
            {
                case ISMLImpl.LogLevel.LOG:           logger.Info(log);    break;
                case ISMLImpl.LogLevel.INFO:          logger.Warning(log); break;
                case ISMLImpl.LogLevel.DEBUG:         logger.Error(log);   break;
                case ISMLImpl.LogLevel.TRACE:         logger.Debug(log);   break;
            }
        } 
        //------------------------------------------- 
        public void Connect(Channel iChannel, string iTargetUri, string iSourceUri)
        {
            // The first client opens the channel and subscribes to its abort event, and only the
            // first transaction calls the wrapper Connect. If the wrapper Connect throws, the
            // transaction count is not incremented, the client count is rolled back, and the
            // channel is closed again if this was the only client.
            if (m_iClientChannelCount == 0)
            {
                OnOpen(iChannel);
                iChannel.AbortEvent += new Channel.AbortHandler(OnAbortTransaction);
            }
            m_iClientChannelCount++;

            try
            {
                if (m_iTransactionCount == 0)
                {
                    SmlWrapper.Connect(session, iTargetUri, iSourceUri);
                }
                m_iTransactionCount++;
            }
            catch
            {
                m_iClientChannelCount--;
                if (m_iClientChannelCount == 0)
                {
                    iChannel.AbortEvent -= new Channel.AbortHandler(OnAbortTransaction);
                    OnClose();
                }
                throw;
            }
        }
        //-------------------------------------------
        private void OnAbortTransaction(Channel iChannel)
        {
            // An abort raised on the channel aborts the whole wrapper session.
            SmlWrapper.Abort(session);
        }
        //-------------------------------------------

        public void Disconnect(Channel iChannel)
        {
            try
            {
                // Mirrors Connect: the wrapper disconnects on the last transaction. The finally
                // block still decrements the client count and closes the channel even if the
                // wrapper Disconnect throws.
                m_iTransactionCount--;
                if ( m_iTransactionCount == 0 )
                {
                    SmlWrapper.Disconnect(session);
                }
            }
            finally
            {
                m_iClientChannelCount--;
                if (m_iClientChannelCount == 0)
                {
                    // Unsubscribing works with a new delegate because delegates compare equal by
                    // target and method.
                    iChannel.AbortEvent -= new Channel.AbortHandler(OnAbortTransaction);
                    OnClose();
                }
            }
        }


        public virtual bool SupportsCategory(SyncFlags iCategory)
        {
            // The base class claims every category; subclasses can narrow this.
            return true;
        }

        /// <summary>
        /// Overrides must call this first so the channel field is set before they use it, as
        /// ObexSyncDriver does.
        /// </summary>
        protected virtual void OnOpen(Channel iChannel)
        {
            channel = iChannel;
        }

        protected virtual void OnClose()
        {
            // Clearing the channel makes later transport callbacks fail until the next Connect.
            channel = null;
        }
        #endregion
    }
}
