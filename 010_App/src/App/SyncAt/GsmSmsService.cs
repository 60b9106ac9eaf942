/*
 * Drives SMS work over AT commands in text mode on a GSM modem: it sends messages, reads messages
 * by slot, writes messages into modem storage and deletes them. GsmSmsService builds one
 * MemoryAccess for the SIM memory and one for the phone memory, and IsReady selects each with
 * +CPMS, dropping any that fail and falling back to the mixed memory when both fail. MemoryAccess
 * runs the per-memory commands (+CPMS, +CMGR, +CMGW, +CMGS, +CMGD) and keeps a cache of messages
 * keyed by slot ID. StoreAndSendApi queues messages per memory name and, when read, writes them
 * through the service's memories and then empties the queue. Command templates, reply patterns and
 * timeouts come from config keys with built-in defaults, and multi-step exchanges hold the
 * channel's SyncRoot lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using App.Configuration;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts2;
using App.Core;
using App.Modem;
using ConnectionModel;
using Devices;

namespace App.SyncAt
{
    /// <summary>
    /// Call IsReady on a channel before reading or storing. It decides which of the two memories
    /// stay usable and whether store-and-send stays on, and the other members rely on that outcome.
    /// </summary>
    public class GsmSmsService : ISmsService
    {
        #region Campos

        /// <summary>
        /// Every method that takes a channel overwrites this with that channel's driver, so it
        /// follows the last channel used and not only the constructor argument.
        /// </summary>
        protected AtDriver Driver;                  // Controlador del driver
        protected IConfigStore Config;              // Configuración general
        /// <summary>
        /// Null when config turns store-and-send off, or after IsReady finds that Initialize
        /// failed.
        /// </summary>
        protected IMessageStore StorageHandler;     // Almacenamiento para store and send

        /// <summary>
        /// Both memory fields can become null in IsReady when selecting that memory throws. Once
        /// one is null it stays null for the life of this object.
        /// </summary>
        private MessageMemory simMemory; //SM
        private MessageMemory phoneMemory; //ME

        #endregion

        #region Propiedades
        /// <summary>
        /// These can return null after IsReady, so callers have to check them before use.
        /// </summary>
        public MessageMemory SimMemory { get { return simMemory; } }
        public MessageMemory PhoneMemory { get { return phoneMemory; } }
        #region S_Y_F_ADDITIONAL_PROPERTY
        public IMessageStore StorageApi { get { return StorageHandler; } }
        #endregion
        /// <summary>
        /// Both limits are fixed at 160 characters and do not depend on the driver's encoding.
        /// </summary>
        public int MaxGsmChars { get { return 160; } }
        public int MaxUnicodeChars { get { return 160; } }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Maps a source to the AT storage name used in +CPMS. For example, Sim gives "SM", and
        /// None is treated like Phone. An unlisted value gives null, and string.Replace with a null
        /// value simply removes the placeholder from the command.
        /// </summary>
        private static string MemoryName(PhonebookSource iMemory) {
            switch (iMemory) {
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

        /// <summary>
        /// Strips the characters that would end or split an AT command line: the quote that closes
        /// the number, CR and LF, the semicolon that chains commands, and Ctrl-Z (0x1A), which ends
        /// text entry. For example, "+34 600;1" becomes "+34 6001".
        /// </summary>
        private static string SafeNumber(string number) {
            if (number == null)
                return null;
            return number.Replace("\"", "").Replace("\r", "").Replace("\n", "").Replace(";", "").Replace("\x1A", "");
        }
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        /// <param name="iDriver"></param>
        /// <param name="iCfg"></param>
        public GsmSmsService(AtDriver iDriver, IConfigStore iCfg)
        {
            Driver = iDriver;
            Config = iCfg;

            // Building the two memory objects sends nothing to the modem. The first +CPMS exchange
            // happens in IsReady.
            simMemory = new MemoryAccess(Driver, Config, PhonebookSource.Sim);
            phoneMemory = new MemoryAccess(Driver, Config, PhonebookSource.Phone);

            // The comparison is exact and case-sensitive, so any value other than "FALSE",
            // including "false", leaves store-and-send enabled.
            if (Config.GetRawString("SUPPORT_STORE_AND_SEND") != "FALSE") {
                StorageHandler = new StoreAndSendApi(iDriver, iCfg, this);
            }
        }

        #endregion

        /// <summary>
        /// Puts the modem in text mode, tries each memory, and returns true when at least one
        /// memory can be used. The cast throws InvalidCastException when the channel is not an
        /// AtChannel.
        /// </summary>
        public bool IsReady(Channel iChannel)
        {
            AtChannel chn = (AtChannel) iChannel;
            Driver = (AtDriver) chn.Driver;

            String icaReply;

            // Si hay algún problema, termina.
            lock (chn.SyncRoot)
            {
                // If the text-mode reply does not match, a reply that parses as a device error
                // code makes the method return false. Any other reply is turned into an exception
                // and thrown.
                icaReply = chn.Query(Config.GetStringOrDefault("CPMF_CMD", "AT+CMGF=1"));
                if (!Regex.Match(icaReply, Config.GetStringOrDefault("CPMF_REP", "OK")).Success)
                {
                    int error;
                    if (!Driver.TryParseError(icaReply, out error))
                        throw chn.CreateErrorFromReply(icaReply);
                    return false;
                }
            }

            // SelectMemory throws when the +CPMS reply does not parse, and that drops the memory
            // here. When text mode fails inside SelectMemory, it returns without throwing, so the
            // memory is kept. On a second call a null memory throws inside the try and stays null.
            try { simMemory.SelectMemory(iChannel); }
            catch { simMemory = null; }

            try { phoneMemory.SelectMemory(iChannel); }
            catch { phoneMemory = null; }

            // Si simMemory y phoneMemory son null => la memoria es MT y usamos phoneMemory a secas
            if (simMemory == null && phoneMemory == null)
            {
                // The mixed-memory fallback is stored in phoneMemory, so reads for "ME" and "MT"
                // both go through it.
                phoneMemory = new MemoryAccess(Driver, Config, PhonebookSource.Mixed);
                try { phoneMemory.SelectMemory(iChannel); }
                catch { phoneMemory = null; }
            }
            // A failed Initialize turns off store-and-send for good, since nothing shown creates
            // the handler again.
            if (StorageHandler != null && !StorageHandler.Initialize(chn))
                StorageHandler = null;

            // Ready means at least one of SIM, phone or mixed memory could be selected.
            return (simMemory != null || phoneMemory != null);
        }

        /// <summary>
        /// Método que crea un mensaje para el sistema GSM
        /// </summary>
        /// <param name="iRecipient">Número de destino del mensaje</param>
        /// <param name="iClass">Clase del mensaje</param>
        /// <param name="iText">Texto a enviar</param>
        public ISmsMessage CreateMessage(string iRecipient, int iClass, string iText, bool iReqStatusRep)
        {
            // Only recipient, text and the status-report flag are kept. The class argument is not
            // stored on the message.
            return new StoredMessage { 
                Recipient = iRecipient, 
                Text = iText,
                RequestAck = iReqStatusRep
            };
        }

        /// <summary>
        /// Método que crea un mensaje programado para el sistema GSM
        /// </summary>
        /// <param name="iRecipient">Número de destino del mensaje</param>
        /// <param name="iClass">Clase del mensaje</param>
        /// <param name="iPeriod">Periodo de programación</param>
        /// <param name="SmsC">SMSC que se utilizará para mandar el SMS</param>
        /// <param name="iText">Texto a enviar</param>
        public ISmsMessage CreateMessageWithPeriod(string iRecipient, int iClass, int iPeriod, string SmsC, string iText, bool iReqStatusRep)
        {
            // Like CreateMessage, this keeps only recipient, text and the status-report flag.
            // Class, period and SMSC are not stored.
            return new StoredMessage { 
                Recipient = iRecipient, 
                Text = iText,
                RequestAck = iReqStatusRep
            };
        }

        /// <summary>
        /// Sends the message with +CMGS and returns the network reference number. Inside the lock
        /// it sets text mode, builds the command, waits for the input prompt, writes the body ended
        /// by Ctrl-Z, and parses the reference from the reply.
        /// </summary>
        public int StoreSms(Channel iChannel, ISmsMessage iTexto)
        {
            AtChannel chn = (AtChannel) iChannel;
            Driver = (AtDriver) chn.Driver;

            String icaReply;
            String icaCommand;

            lock (chn.SyncRoot)
            {
                icaReply = chn.Query(Config.GetStringOrDefault("CPMF_CMD", "AT+CMGF=1"));
                if (!Regex.Match(icaReply, Config.GetStringOrDefault("CPMF_REP", "OK")).Success)
                    throw chn.CreateErrorFromReply(icaReply);

                StoredMessage loMessage = (StoredMessage) iTexto;

                if (!loMessage.RequestAck)
                    icaReply = chn.Query("");
                else
                    icaReply = chn.Query("");

                Thread.Sleep(500);

                // The template placeholders are {number} and {type}. A null recipient leaves
                // {number} empty and then fails with NullReferenceException at the '+' check
                // below.
                icaCommand = Config.GetStringOrDefault("CMGS_TEXTO_CMD", "AT+CMGS=\"{number}\",{type}");
                icaCommand = icaCommand.Replace("{number}", SafeNumber(loMessage.Recipient));
                // 145 marks an international number and 129 any other number. A '+' anywhere in
                // the recipient selects 145: "+34600111222" gives 145 and "600111222" gives 129.
                icaCommand = icaCommand.Replace("{type}", (loMessage.Recipient.IndexOf("+") == -1) ? "129" : "145");

                // int.Parse throws FormatException on a non-numeric config value. The same
                // timeout, 20000 ms by default, covers both the prompt wait and each reply read.
                int timeout = int.Parse(Config.GetStringOrDefault("CMGS_TO", "20000"));
                chn.WriteString(icaCommand);

                // The configured prompt text (empty by default) is passed to SendRaw with the send
                // timeout before any body bytes go out.
                chn.SendRaw(Config.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""), timeout);

                Thread.Sleep(500);

                // Codificamos el texto en GSM o Unicode según el texto
                byte[] lauPDUPayload = Driver.Encoding.GetBytes(loMessage.Text);

                // Copies the encoded text and appends byte 26 (Ctrl-Z), which ends text entry. A
                // two-byte payload "Hi" becomes three bytes: 'H', 'i', 26.
                byte[] lauMessage = new byte[lauPDUPayload.Length + 1];
                int liI;

                for (liI = 0; liI < lauPDUPayload.Length; liI++)
                    lauMessage[liI] = lauPDUPayload[liI];

                // EOF
                lauMessage[liI] = (byte)26;

                chn.WriteAll(lauMessage);

                // By default the reply must contain "+CMGS: <n>", and the digits are captured as
                // group "ref".
                icaReply = chn.ReadNonNullReply(timeout);

                Regex lReg = new Regex(Config.GetStringOrDefault("CMGS_TEXTO_REP", "\\+CMGS:\\s*(?<ref>\\d+)"));
                Match oResult = lReg.Match(icaReply);

                if (!oResult.Success)
                {
                    // CMGS_EXTRA_REP describes an intermediate line before the +CMGS line. When it
                    // is set and matches, one more reply is read and must match the +CMGS pattern.
                    // When it is unset, a first reply without +CMGS throws at once.
                    icaCommand = Config.GetStringOrDefault("CMGS_EXTRA_REP", "");

                    if (icaCommand.Length == 0)
                        throw chn.CreateErrorFromReply(icaReply);

                    if (!Regex.Match(icaReply, icaCommand).Success)
                        throw chn.CreateErrorFromReply(icaReply);

                    icaReply = chn.ReadNonNullReply(timeout);

                    oResult = lReg.Match(icaReply);

                    if (!oResult.Success)
                        throw chn.CreateErrorFromReply(icaReply);
                }

                // CheckOk is called before the reference is returned, so it stays inside the same
                // locked exchange.
                chn.CheckOk();

                // Devolvemos referencia
                return int.Parse(oResult.Groups["ref"].Value);
            }
        }


        /// <summary>
        /// Método que devuelve una colección con los mensajes recibidos
        /// </summary>
        /// <param name="iChannel">Canal de comunicaciones</param>
        /// <param name="memory">Memoria utilizada en la app para llamar a este método</param>
        /// <param name="index">Índice del mensaje</param>
        /// <param name="ignoreTZ">
        ///     True si ignoramos timezone, False si no lo ignoramos.
        /// </param>
        /// <returns>Colección de mensajes</returns>
        public ICollection ReadSmsList(Channel iChannel, String memory, int index, bool ignoreTZ)
        {
            AtChannel chn = (AtChannel)iChannel;
            Driver = (AtDriver)chn.Driver;

            if (chn == null) return null;

            lock (chn.SyncRoot)
            {
                // The placeholder carries only the slot number as its ID, and ReadMessage parses
                // that ID to choose the slot to read.
                ISmsMessage texto = new StoredMessage();
                ((StoredMessage)texto).ID = index.ToString();
                // The memory name is compared in upper case, so "sm" works too. A null name
                // throws, and an unknown name skips the read and passes the placeholder on.
                switch (memory.ToUpper())
                {
                    case "SM":
                        // IsReady drops a memory it could not select; there is then nothing to read.
                        if (simMemory == null) return null;
                        // When the slot is empty, the placeholder with only its ID stays in texto
                        // and is passed to CreateFromTexts.
                        simMemory.ReadMessage(iChannel, ignoreTZ, ref texto);
                        break;
                    case "ME":
                    case "MT":
                        if (phoneMemory == null) return null;
                        phoneMemory.ReadMessage(iChannel, ignoreTZ, ref texto);
                        break;
                }

                ICollection loTexts = null;

                if (texto != null)
                {
                    IList<ISmsMessage> texts = new List<ISmsMessage>();
                    texts.Add(texto);

                    ArrayList loAdded, loUpdated, loDeleted, loErrors;

                    // The single message is wrapped in a list for SmsMessage.CreateFromTexts. The
                    // four out lists it fills are dropped, and its returned collection is the
                    // result.
                    loTexts = SmsMessage.CreateFromTexts((ICollection)texts,
                        out loAdded, out loUpdated, out loDeleted, out loErrors);
                }

                return loTexts;
            }
        }

        /// <summary>
        /// A plain holder for one text message. Strings start empty, and the dates keep
        /// default(DateTime) until a parsed date is assigned.
        /// </summary>
        public class StoredMessage : ISmsMessage
        {
            private String id = "", text = "", sender = "", recipient = "";
            private String status = "";

            private bool requestAck = false;
            private DateTime sendDate, receiveDate, ackDate;
            private bool isAck = false;

            public String ID { get { return id; } set { id = value; } }
            public String Text { get { return text; } set { text = value; } }
            public String Sender { get { return sender; } set { sender = value; } }
            public String Recipient { get { return recipient; } set { recipient = value; } }

            public DateTime SendDate { get { return sendDate; } set { sendDate = value; } }
            public DateTime ReceiveDate { get { return receiveDate; } set { receiveDate = value; } }
            public bool IsAck { get { return isAck; } set { isAck = value; } }
            public DateTime AckDate { get { return ackDate; } set { ackDate = value; } }
            public String Status { get { return status; } set { status = value; } }
            public bool RequestAck { get { return requestAck; } set { requestAck = value; } }

            /// <summary>
            /// The check ignores case and looks for "rec " anywhere in the status. "REC UNREAD"
            /// gives Receive, while "STO SENT" or an empty status gives Send.
            /// </summary>
            public Direction EnumStatus
            {
                get
                {
                    if (status.ToLower().Contains("rec "))
                        return Direction.Receive;
                    else
                        return Direction.Send;
                }
            }

            /// <summary>
            /// Always false. The send and store code reads RequestAck instead.
            /// </summary>
            public bool ReqStatusRep { get { return false; } }
        }

        /// <summary>
        /// Clase interna que define el comportamiento para poder entrar en alguna memoria del dispositivo GSM (SM o ME)
        /// </summary>
        public class MemoryAccess : MessageMemory
        {
            #region Campo

            /// <summary>
            /// Each method overwrites this field with the driver of the channel it is given.
            /// </summary>
            protected AtDriver Driver;           // Controlador del driver
            protected IConfigStore Config;       // Configuración general
            protected PhonebookSource Memory;    // Memoria que se utilizará en esta clase
            /// <summary>
            /// SelectMemory fills both counts from the +CPMS reply, and ReadAllMessages uses them
            /// to bound its scan of slots.
            /// </summary>
            public int UsedCount = 0;
            public int TotalCount = 0;
            /// <summary>
            /// Cache of messages keyed by slot ID string. ReadAllMessages refills it, SaveMessage
            /// adds to it, and DeleteMessage removes from it. ReadMessageAt leaves it unchanged.
            /// Add throws ArgumentException on an ID already present.
            /// </summary>
            private HybridDictionary messages = new HybridDictionary();

            #endregion

            #region Propiedades
            public ICollection Textos { get { return messages.Values; } }
            #endregion

            /// <summary>
            /// Propiedad que indica si hace falta leer los mensajes otra vez o no
            /// </summary>
            protected bool needToLoad = true;
            /// <summary>
            /// Starts true and becomes false on the first ReadAllMessages. Nothing in this class
            /// sets it back to true.
            /// </summary>
            public bool NeedToLoadMessage { get { return needToLoad; } }

            /// <summary>
            /// Constructor para memorias estandar como: 
            ///     SM_MT
            ///     ME_MT_TA
            ///     SM
            ///     ME_MT
            /// </summary>
            /// <param name="iDriver">Driver que gestiona el canal de comunicaciones</param>
            /// <param name="iCfg">Fichero de configuración</param>
            /// <param name="iMem">Memoria de la entidad de información a la que estamos accediendo</param>
            public MemoryAccess(AtDriver iDriver, IConfigStore iCfg, PhonebookSource iMem)
            {
                Memory = iMem;
                Driver = iDriver;
                Config = iCfg;
                UsedCount = 0;
                TotalCount = 0;
            }

            public int MemoryUsed { get { return this.UsedCount; } }
            public int MemoryTotal { get { return this.TotalCount; } }

            /// <summary>
            /// Makes this memory the modem's active storage and refreshes UsedCount and TotalCount.
            /// The two MemoryAccess objects share one modem, so the active storage is whichever
            /// object ran this last.
            /// </summary>
            public void SelectMemory(Channel iChannel)
            {
                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                // Variables
                String icaReply;

                // Si hay algún problema, termina.
                lock (chn.SyncRoot)
                {
                    // When the text-mode reply does not match, the method returns without an
                    // exception and leaves the counts as they were.
                    icaReply = chn.Query(Config.GetStringOrDefault("CPMF_CMD", "AT+CMGF=1"));
                    if (!Regex.Match(icaReply, Config.GetStringOrDefault("CPMF_REP", "OK")).Success)
                        return;

                    //Inicializa el modo de las memorias
                    String lsMemCmd = Config.GetStringOrDefault("CPMS_CMD", "AT+CPMS={activemem},{activemem},{receivemem}");
                    // Both placeholders get the same name. With the default template, Phone gives
                    // "AT+CPMS=ME,ME,ME".
                    lsMemCmd = lsMemCmd.Replace("{activemem}", MemoryName(Memory));
                    lsMemCmd = lsMemCmd.Replace("{receivemem}", MemoryName(Memory));

                    // The +CPMS exchange always uses a 10000 ms timeout, which is not read from
                    // config.
                    icaReply = chn.SendCommand(lsMemCmd, 10000);

                    // The default pattern accepts an optional "+CPMS:" prefix and takes the first
                    // two numbers. "+CPMS: 3,30,3,30,3,30" gives used 3 and total 30. A custom
                    // pattern may contain {activemem}, which is replaced with the memory name.
                    String lsRepCmd = Config.GetStringOrDefault("CPMS_REP", "^(\\+CPMS:\\s*)?(?<used>\\d+),(?<total>\\d+)");
                    lsRepCmd = lsRepCmd.Replace("{activemem}", MemoryName(Memory));

                    Regex regex = new Regex(lsRepCmd);
                    Match result = regex.Match(icaReply);

                    // This exception is what IsReady catches to drop the memory.
                    if (!result.Success)
                        throw chn.CreateErrorFromReply(icaReply);

                    this.UsedCount = int.Parse(result.Groups["used"].Value);
                    this.TotalCount = int.Parse(result.Groups["total"].Value);

                    chn.CheckOk();
                }
            }

            /// <summary>
            /// Método para recoger el texto recibido 
            /// </summary>
            /// <param name="iChannel">Canal de comunicaciones</param>
            /// <param name="ignoreTZ">True si hay que ignorar el TimeZone, False si no.</param>
            /// <param name="texto">Texto tratado y decodificado de salida</param>
            public void ReadMessage(Channel iChannel, bool ignoreTZ, ref ISmsMessage texto)
            {
                AtChannel chn = (AtChannel)iChannel;
                lock (chn.SyncRoot)
                {
                    // The memory is selected again before each read, because the other memory
                    // object may have switched the modem's storage since.
                    this.SelectMemory(iChannel);

                    // The ID must be a numeric string, or int.Parse throws FormatException.
                    ISmsMessage tmpTexto = this.ReadMessageAt(iChannel, int.Parse(texto.ID), ignoreTZ);
                    // On an empty slot the caller's object is left in place rather than set to
                    // null.
                    if (tmpTexto != null) texto = tmpTexto;
                }
            }

            /// <summary>
            /// Reads one slot with +CMGR and returns a message, or null when the slot is empty or
            /// no pattern matches. The method takes no lock itself; ReadMessage and ReadAllMessages
            /// call it while holding the channel lock.
            /// </summary>
            public ISmsMessage ReadMessageAt(Channel iChannel, int index, bool ignoreTZ)
            {
                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                //Preparamos el comando de petición de mensaje
                String icaCmdReq = Config.GetStringOrDefault("CMGR_TEXT_CMD", "AT+CMGR={index}");
                icaCmdReq = icaCmdReq.Replace("{index}", index.ToString());

                int icTimeout = int.Parse(Config.GetStringOrDefault("CMGR_TO", "1000"));
                // With the empty default, the pattern matches every reply, so each reply counts as
                // a normal text and the named groups come back empty.
                Regex loReqRep = new Regex(Config.GetStringOrDefault("CMGR_TEXT_REP", ""));
                /*Lanzamos la petición al dispositivo*/
                String icaTextoReq = "";

                // Only DeviceNotFoundException is caught, and the reply then stays empty. An empty
                // reply is not "OK", so it still enters the loop and is tested against the
                // patterns. Other exceptions propagate.
                try 
                {
                    icaTextoReq = chn.SendCommand(icaCmdReq, icTimeout);
                }
                catch (DeviceNotFoundException)
                {
                    Trace.WriteLine("Timeout on " + icaCmdReq + " Reply=" + icaTextoReq);
                }

                StoredMessage oTexto = null;

                // A bare "OK" reply marks an empty slot and returns null. After a message is
                // parsed, the variable holds its body, so the loop runs again and tests the body
                // against the patterns. It ends when neither pattern matches, or at once when the
                // body is exactly "OK".
                while (icaTextoReq != "OK")
                {
                    //Actualizamos el progreso
                    chn.ReportProgress(this.messages.Count, this.UsedCount);

                    //Buscamos si es un mensaje de texto normal
                    Match m1 = loReqRep.Match(icaTextoReq);
                    // Once the normal-text pattern fails, loReqRep is replaced by the
                    // status-report pattern for the rest of this call.
                    if (!m1.Success)
                    {
                        // Buscamos si es un ACK
                        loReqRep = new Regex(Config.GetStringOrDefault("CMGR_TEXT_SRR_REP", ""));
                        m1 = loReqRep.Match(icaTextoReq);

                        if (!m1.Success)
                        {
                            icaTextoReq = "OK";
                            continue;
                        }

                        // A status report fills both Sender and Recipient from the same "number"
                        // group and is marked IsAck.
                        oTexto = new StoredMessage();
                        oTexto.ID = index.ToString();
                        oTexto.IsAck = true;
                        oTexto.Status = m1.Groups["status"].Value;
                        oTexto.Sender = m1.Groups["number"].Value;
                        oTexto.Recipient = m1.Groups["number"].Value;

                        // The "senddate" group is parsed with TEXTO_DATE into ReceiveDate. The
                        // date groups are year, mouth, day, hour, min and sec, and a missing or
                        // non-numeric group throws FormatException outside any try.
                        Match m2 = Regex.Match(m1.Groups["senddate"].Value, Config.GetStringOrDefault("TEXTO_DATE", ""));

                        if (m2.Success)
                        {
                            DateTime date = new DateTime(
                                Int32.Parse(m2.Groups["year"].Value),
                                Int32.Parse(m2.Groups["mouth"].Value),
                                Int32.Parse(m2.Groups["day"].Value),
                                Int32.Parse(m2.Groups["hour"].Value),
                                Int32.Parse(m2.Groups["min"].Value),
                                Int32.Parse(m2.Groups["sec"].Value));


                            #region TZ

                            // The offset counts quarter hours and is subtracted to reach UTC.
                            // Timezone "8" with sign "+" gives 120 minutes, so 14:00 becomes
                            // 12:00. A parse failure is swallowed and leaves the date as read.
                            // With ignoreTZ, ToUniversalTime treats the unspecified date as local
                            // machine time.
                            if (!ignoreTZ)
                            {
                                try
                                {
                                    int tz = Int32.Parse(m2.Groups["timezone"].Value) * 15;
                                    if (m2.Groups["sign"].Value == "-")
                                        tz = -tz;

                                    date = date.AddMinutes(-tz);
                                }
                                catch { }
                            }
                            else
                                date = date.ToUniversalTime();

                            oTexto.ReceiveDate = date;

                            #endregion
                        }

                        // The ack date reuses TEXTO_DATE but reads its offset from group "tz". A
                        // missing or non-numeric value throws inside the try and leaves date2 as
                        // parsed.
                        m2 = Regex.Match(m1.Groups["ackdate"].Value, Config.GetStringOrDefault("TEXTO_DATE", ""));
                        if (m2.Success)
                        {
                            DateTime date2 = new DateTime(
                                Int32.Parse(m2.Groups["year"].Value),
                                Int32.Parse(m2.Groups["mouth"].Value),
                                Int32.Parse(m2.Groups["day"].Value),
                                Int32.Parse(m2.Groups["hour"].Value),
                                Int32.Parse(m2.Groups["min"].Value),
                                Int32.Parse(m2.Groups["sec"].Value));

                            #region TZ

                            if (!ignoreTZ)
                            {
                                try
                                {
                                    int tz = Int32.Parse(m2.Groups["tz"].Value) * 15;
                                    if (m2.Groups["sign"].Value == "-")
                                        tz = -tz;

                                    date2 = date2.AddMinutes(-tz);
                                }
                                catch { }
                            }
                            else
                                date2 = date2.ToUniversalTime();

                            oTexto.AckDate = date2;

                            #endregion
                        }

                        // The body arrives as the reply line that follows the header.
                        icaTextoReq = chn.ReadNonNullReply(icTimeout);

                        // Drops the last two characters of the body line, so a 7-character reply
                        // keeps its first 5. A reply shorter than two characters throws
                        // ArgumentOutOfRangeException.
                        icaTextoReq = icaTextoReq.Substring(0, icaTextoReq.Length - 2);

                        // The body string is turned back into bytes with EncodingBase.Byte and
                        // then decoded with the driver's encoding, the same encoding the send path
                        // uses for GetBytes.
                        oTexto.Text = Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(icaTextoReq));
                    }
                    else
                    {
                        //Generamos el nuevo texto
                        oTexto = new StoredMessage();
                        oTexto.ID = index.ToString();
                        oTexto.Status = m1.Groups["status"].Value;
                        oTexto.Sender = m1.Groups["number"].Value;
                        oTexto.Recipient = m1.Groups["number"].Value;

                        // A normal text reads its date from the "date" group and applies no
                        // offset, whatever ignoreTZ says.
                        Match m2 = Regex.Match(m1.Groups["date"].Value, Config.GetStringOrDefault("TEXTO_DATE", ""));

                        if (m2.Success)
                        {
                            DateTime date = new DateTime(
                                Int32.Parse(m2.Groups["year"].Value),
                                Int32.Parse(m2.Groups["mouth"].Value),
                                Int32.Parse(m2.Groups["day"].Value),
                                Int32.Parse(m2.Groups["hour"].Value),
                                Int32.Parse(m2.Groups["min"].Value),
                                Int32.Parse(m2.Groups["sec"].Value));
                            oTexto.ReceiveDate = date;
                        }

                        icaTextoReq = chn.ReadNonNullReply(icTimeout);

                        icaTextoReq = icaTextoReq.Substring(0, icaTextoReq.Length - 2);

                        oTexto.Text = Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(icaTextoReq));
                    }

                    // CheckOk runs after each parsed message, before the loop condition is tested
                    // again.
                    chn.CheckOk();
                }

                // Holds the last message parsed in the loop, or null if nothing matched.
                return oTexto;
            }

            /// <summary>
            /// Método que rellena todos los mensajes de esta memoria en la colección
            /// </summary>
            /// <param name="iChannel"></param>
            public void ReadAllMessages(Channel iChannel, bool ignoreTZ)
            {
                //No hace falta volver a recargarselo
                this.needToLoad = false;

                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                // needToLoad has already been cleared above, so it stays false even if the read
                // below throws.
                lock (chn.SyncRoot)
                {
                    //Limpiamos la colección ya que queremos cogerlo todo de nuevo
                    this.messages.Clear();

                    // Progress -1, -1 is reported before the memory is selected and the counts are
                    // known.
                    chn.ReportProgress(-1, -1);
                    this.SelectMemory(iChannel);

                    // index counts the messages found, and tmpIndx is the slot number, which
                    // starts at 1.
                    int index = 0, tmpIndx = 1;

                    // The scan stops once UsedCount messages are found or the slots run past
                    // TotalCount. With used 3, total 30 and messages in slots 1, 4 and 9, it reads
                    // nine slots.
                    while (index < this.UsedCount && tmpIndx <= this.TotalCount)
                    {

                        //Miramos si el texto no existe y si no es un mensaje del sistema 'tipo connecting..xxx'
                        StoredMessage texto = (StoredMessage)this.ReadMessageAt(iChannel, tmpIndx, ignoreTZ);

                        // No existe ningún mensaje en esa posición!
                        if (texto != null)
                        {
                            // Every found message counts toward UsedCount, including the ones the
                            // filter below leaves out of the cache.
                            index++;
                            // A text whose third to fifth characters are "000" is skipped unless
                            // it contains a space. "AB000123" is skipped, and "AB000 hi" is kept.
                            Match result = Regex.Match(texto.Text, "^..000.*");
                            bool hayEspacios = texto.Text.Contains(" ");

                            if (!result.Success || hayEspacios)
                            {
                                // IDs in one pass are distinct slot numbers and the cache was
                                // cleared first, so Add meets no duplicates here.
                                this.messages.Add(texto.ID, texto);
                            }
                        }

                        tmpIndx++;
                    }
                }
            }

            /// <summary>
            /// Método que borra un mensaje
            /// </summary>
            /// <param name="iChannel"></param>
            /// <param name="iTexto"></param>
            public void DeleteMessage(Channel iChannel, ISmsMessage iTexto)
            {
                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                // Only IDs in the cache are deleted, so a message must have been loaded by
                // ReadAllMessages or written by SaveMessage first.
                lock (chn.SyncRoot)
                {
                    StoredMessage oTexto;
                    oTexto = (StoredMessage)iTexto;
                    // No pedimos a la tarjeta si no tenemos el mensaje en la cache 
                    // para no provocar errores con los id no existentes
                    if (!messages.Contains(oTexto.ID)) return;

                    String sDelete;
                    int iTimeOut;

                    // The memory is selected again so that +CMGD acts on this storage and not the
                    // one the other memory object selected last.
                    this.SelectMemory(iChannel);

                    sDelete = Config.GetStringOrDefault("CMGD_CMD", "AT+CMGD={id}");
                    sDelete = sDelete.Replace("{id}", oTexto.ID.ToString());
                    // The default -1 is passed to SendCommand as given.
                    iTimeOut = int.Parse(Config.GetStringOrDefault("CMGD_TO", "-1"));

                    String icaReply = chn.SendCommand(sDelete, iTimeOut);

                    // The cache entry is removed only when the reply matches CMGD_REP. On a failed
                    // delete the entry stays, so a later call tries again.
                    if (Regex.Match(icaReply, Config.GetStringOrDefault("CMGD_REP", "OK")).Success)
                        messages.Remove(oTexto.ID);
                }
            }

            #region S_Y_F_ADDITIONAL_METHODS

            // Nuevos métodos utilizados por el store and forward
            public String StatusText(MessageStatus status) {
                // Gives the status text for +CMGW. Unsent gives "STO UNSENT", and Authent or any
                // value not listed gives an empty string.
                switch (status) {
                    case MessageStatus.Sent:
                        return "STO SENT";
                    case MessageStatus.Unsent:
                        return "STO UNSENT";
                    case MessageStatus.Read:
                        return "REC READ";
                    case MessageStatus.Unread:
                        return "REC UNREAD";
                    case MessageStatus.All:
                        return "ALL";
                    default: // MessageStatus.Authent
                        return "";
                }
            }

            /// <summary>
            /// Writes the message into this memory with +CMGW and returns the same object with its
            /// ID set to the modem's slot index. The steps match the send path: command, prompt,
            /// body with Ctrl-Z, then the reply.
            /// </summary>
            public ISmsMessage SaveMessage(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus)
            {
                //Prototipo:
                //+CMGW: <index>
                // OK
                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                StoredMessage lMensaje = (StoredMessage)iTexto;

                lock (chn.SyncRoot)
                {
                    this.SelectMemory(iChannel);

                    int icTimeout = int.Parse(Config.GetStringOrDefault("CMGW_TO", "10000"));

                    // "+34600111222" with Unsent gives AT+CMGW="+34600111222",145,"STO UNSENT".
                    String lsCommand = Config.GetStringOrDefault("CMGW_TEXTO_CMD", "AT+CMGW=\"{number}\",{type},\"{status}\"");
                    lsCommand = lsCommand.Replace("{number}", SafeNumber(lMensaje.Recipient));
                    lsCommand = lsCommand.Replace("{type}", (lMensaje.Recipient.IndexOf("+") == -1) ? "129" : "145");
                    
                    // For Authent the whole ",{status}" text, comma included, is removed, leaving
                    // AT+CMGW="<number>",<type>.
                    if (iStatus != MessageStatus.Authent)
                        lsCommand = lsCommand.Replace("{status}", this.StatusText(iStatus));
                    else
                        lsCommand = lsCommand.Replace(",{status}", "");

                    chn.WriteString(lsCommand);
                    chn.SendRaw(Config.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""), icTimeout);

                    // Codificamos el texto en GSM o Unicode según el texto
                    byte[] lauPDUPayload = Driver.Encoding.GetBytes(lMensaje.Text);
                    // The payload is followed by byte 26 (Ctrl-Z), as in StoreSms.
                    byte[] lauMessage = new byte[lauPDUPayload.Length + 1];

                    int liI;
                    for (liI = 0; liI < lauPDUPayload.Length; liI++)
                        lauMessage[liI] = lauPDUPayload[liI];

                    // EOF
                    lauMessage[liI] = (Byte) 26;

                    chn.WriteAll(lauMessage);
                    String lsReply = chn.ReadNonNullReply(icTimeout);
                    Regex lReg = new Regex(Config.GetStringOrDefault("CMGW_TEXTO_REP", "\\+CMGW:\\s*(?<id>\\d+)"));
                    Match oResult = lReg.Match(lsReply);

                    // On a mismatch nothing is cached and the ID is left unchanged.
                    if (!oResult.Success)
                        throw chn.CreateErrorFromReply(lsReply);

                    // The caller's object is changed in place, so the ID it carried before is
                    // replaced.
                    lMensaje.ID = oResult.Groups["id"].Value;

                    chn.CheckOk();

                    // If the slot ID is already in the cache, Add throws ArgumentException after
                    // the modem has already stored the message.
                    this.messages.Add(lMensaje.ID, lMensaje);

                    return lMensaje;
                }
            }

            /// <summary>
            /// Writes the message into this memory and then sends the same text with +CMGS. refId
            /// stays -1 unless the send reply yields a reference.
            /// </summary>
            public ISmsMessage SaveMessageWithId(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus, out int refId)
            {
                //Prototipo:
                //+CMGW: <index>
                // OK
                refId = -1;

                AtChannel chn = (AtChannel)iChannel;
                Driver = (AtDriver)chn.Driver;

                // SaveMessage takes and releases the channel lock itself, so the pause and the
                // send below run as a separate locked step.
                ISmsMessage loReqRep = this.SaveMessage(iChannel, iTexto, iStatus);

                // The pause between write and send is STORE_AND_SEND_TEMPORIZATION milliseconds, 0
                // by default.
                int liTempori = int.Parse(Config.GetStringOrDefault("STORE_AND_SEND_TEMPORIZATION", "0"));
                Thread.Sleep(liTempori);

                // Recipient and text come from iTexto, which is the same object SaveMessage
                // returned with its new ID.
                String lsCommand = Config.GetStringOrDefault("CMGS_TEXTO_CMD", "AT+CMGS=\"{number}\",{type}");
                lsCommand = lsCommand.Replace("{number}", SafeNumber(((StoredMessage)iTexto).Recipient));
                lsCommand = lsCommand.Replace("{type}", (((StoredMessage)iTexto).Recipient.IndexOf("+") == -1) ? "129" : "145");
                
                int timeout = int.Parse(Config.GetStringOrDefault("CMGS_TO", "20000"));

                // The send and its replies go under the channel lock, so no other command comes
                // between them.
                lock (chn.SyncRoot)
                {
                    chn.WriteString(lsCommand);
                    chn.SendRaw(Config.GetStringOrDefault("PDU_READY_TO_RECIEVE", ""), timeout);

                    Thread.Sleep(500);

                    // Codificamos el texto en GSM o Unicode según el texto
                    byte[] lauPDUPayload = Driver.Encoding.GetBytes(((StoredMessage)iTexto).Text);

                    byte[] lauMessage = new byte[lauPDUPayload.Length + 1];

                    int liI;
                    for (liI = 0; liI < lauPDUPayload.Length; liI++)
                        lauMessage[liI] = lauPDUPayload[liI];

                    // EOF
                    lauMessage[liI] = (byte)26;

                    chn.WriteAll(lauMessage);

                    String lsReply = chn.ReadNonNullReply(timeout);

                    Regex lReg = new Regex(Config.GetStringOrDefault("CMGS_TEXTO_REP", "\\+CMGS:\\s*(?<ref>\\d+)"));
                    Match oResult = lReg.Match(lsReply);

                    if (!oResult.Success)
                    {
                        lsCommand = Config.GetStringOrDefault("CMGS_EXTRA_REP", "");

                        if (lsCommand.Length == 0)
                            throw chn.CreateErrorFromReply(lsReply);

                        if (!Regex.Match(lsReply, lsCommand).Success)
                            throw chn.CreateErrorFromReply(lsReply);

                        lsReply = chn.ReadNonNullReply(timeout);

                        oResult = lReg.Match(lsReply);

                        if (!oResult.Success)
                            throw chn.CreateErrorFromReply(lsReply);
                    }

                    chn.CheckOk();

                    // With "+CMGS: 5" refId becomes 5. An exception anywhere above leaves it at
                    // -1.
                    refId = int.Parse(oResult.Groups["ref"].Value);
                }
                // The result is the stored message carrying the slot ID; the send reference
                // reaches the caller only through refId.
                return loReqRep;
            }

            #endregion
        }

        /// <summary>
        /// Holds messages per memory name until they are read back, then writes them through the
        /// service's SimMemory or PhoneMemory.
        /// </summary>
        public class StoreAndSendApi : IMessageStore
        {
            protected AtDriver Driver;
            protected IConfigStore Config;
            protected GsmSmsService Gateway;

            /// <summary>
            /// Created by Initialize. Calling SaveMessage or a read method before Initialize throws
            /// NullReferenceException.
            /// </summary>
            private IDictionary<String, IList<ISmsMessage>> pending;

            public StoreAndSendApi(AtDriver driver, IConfigStore cfg, GsmSmsService iApi)
            {
                Driver = driver;
                Config = cfg;
                Gateway = iApi;
            }

            /// <summary>
            /// Fails only when there is no service. Each call replaces the queue, so anything
            /// pending is dropped.
            /// </summary>
            public bool Initialize(Channel channel)
            {
                if (Gateway == null)
                    return false;

                pending = new Dictionary<String, IList<ISmsMessage>>();

                return true;
            }

            /// <summary>
            /// The same message is queued once per name. With { "SM", "ME" } it is written to both
            /// memories, and a name listed twice queues it twice. A null message or a null or empty
            /// array queues nothing and returns false.
            /// </summary>
            public bool SaveMessage(ISmsMessage texto, String[] memories)
            {
                if (texto == null || memories == null || memories.Length == 0)
                    return false;

                foreach (String memory in memories)
                {
                    if (!pending.ContainsKey(memory))
                        pending.Add(memory, new List<ISmsMessage>());

                    pending[memory].Add(texto);
                }

                return true;
            }

            /// <summary>
            /// Flushes the queue, writing each message with Unsent status.
            /// </summary>
            public IList<ISmsMessage> ReadMessages(Channel channel)
            {
                return ReadMessagesByStatus(channel, MessageStatus.Unsent);
            }

            /// <summary>
            /// Writes every queued message into its memory with the given status and returns the
            /// stored objects. Names other than SM, ME and MT are skipped. A memory dropped by
            /// IsReady is null here and throws NullReferenceException.
            /// </summary>
            public IList<ISmsMessage> ReadMessagesByStatus(Channel channel, MessageStatus status)
            {
                IList<ISmsMessage> texts = new List<ISmsMessage>();

                try
                {
                    foreach (String memory in pending.Keys)
                    {
                        IList<ISmsMessage> messages = pending[memory];

                        if (messages != null && messages.Count > 0)
                            foreach (ISmsMessage message in messages)
                            {
                                switch (memory)
                                {
                                    case "SM":
                                        // SaveMessage changes the queued object itself. A message
                                        // queued under both SM and ME appears twice in the result,
                                        // and both entries hold the ID from the last write.
                                        texts.Add(Gateway.SimMemory.SaveMessage(channel, message, status));
                                        break;
                                    case "ME":
                                    case "MT":
                                        texts.Add(Gateway.PhoneMemory.SaveMessage(channel, message, status));
                                        break;
                                }
                            }
                    }
                }
                finally
                {
                    // The queue is cleared even when a write throws. Messages not yet written are
                    // lost, and the partial result is not returned because the exception
                    // propagates.
                    pending.Clear();
                }

                return texts;
            }

            /// <summary>
            /// Like ReadMessagesByStatus, but each message is also sent after being written. The
            /// send references are discarded.
            /// </summary>
            public IList<ISmsMessage> ReadStoredMessages(Channel channel)
            {
                IList<ISmsMessage> result = new List<ISmsMessage>();

                try
                {
                    foreach (String memory in pending.Keys)
                    {
                        IList<ISmsMessage> messages = pending[memory];

                        if (messages != null && messages.Count > 0)
                            foreach (ISmsMessage message in messages)
                            {
                                // refId is filled by each call and not read afterwards.
                                int refId;
                                switch (memory)
                                {
                                    case "SM":
                                        result.Add(Gateway.SimMemory.SaveMessageWithId(channel, message, MessageStatus.Unsent, out refId));
                                        break;
                                    case "ME":
                                    case "MT":
                                        result.Add(Gateway.PhoneMemory.SaveMessageWithId(channel, message, MessageStatus.Unsent, out refId));
                                        break;
                                }
                            }
                    }
                }
                finally
                {
                    // As above, a failure partway through still clears everything that was queued.
                    pending.Clear();
                }

                return result;
            }
        }
    }
}
