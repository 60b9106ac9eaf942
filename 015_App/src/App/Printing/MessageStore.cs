/*
 * Keeps a disk cache of one phone's SMS and MMS under the phone's CacheFolder\messages. The cache
 * holds an index file for the rootFolder tree and three key lists (SIM, phone, MMS) that map
 * message keys to their entries on the device. Receive opens the shared message channel and reads
 * phone memory, then SIM, then MMS, through whichever driver API exists (PDU or text). It files
 * the results into @INBOX, @SENTBOX and @DRAFT, rebuilds the key tables and saves them. The
 * sending methods split messages into SMS and MMS and either push SMS as PDUs, store them into
 * device memory, or hand MMS to the MmsDriver, recording per-recipient result codes and ack
 * references on each message. Nested Begin/End calls share one channel through depth counters, so
 * each Begin must be paired with an End. The progressPos, progressMax, currentAction, progressInfo
 * and lastException fields feed every progress callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quasato;
using System.IO;
using System.Text.RegularExpressions;
using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Sims;
using Configuration;
using Connections;
using Drivers;
using Network;
using Phone;
using g;
using H;
using I;
using J;
using j;
using k;
using Logger = k.Logger;
using l;
using M;
using O;
using P;
using p;
using Q;

namespace App.Printing {
  /// <summary>
  /// Provides access to Short Message Storage.
  /// </summary>
  public class MessageStore {
  #region Nested Class

  #region ActionEnum

    /// <summary>
    /// Phase of the current operation: currentAction holds one of these values and every callback
    /// passes it, so a listener can tell connecting, loading, sending and completion reports apart.
    /// </summary>
    public enum ProgressAction {
      Connecting,
      Transfering,
      StartSending,
      Sending,
      LoadingSimSms,
      LoadingPhoneSms,
      LoadingMms,
      StartReceiving,
      Receiving,
      ReceiveCompleted,
      SendCompleted,
      Disconnecting
    }

    #endregion

  #region ProgressProc Delegate

    /// <summary>
    /// The delegate of the progress proc. It is called while loading, sending or receiving.
    /// </summary>
    /// <param name="iPos">The current position in this part.</param>
    /// <param name="iMax">The total amount of items in this part.</param>
    public delegate void ProgressCallback(ProgressAction iAction, int iPos, int iMax, int target, int unit, string info, Exception result);

    #endregion

  #endregion

  #region Constructor
    
    /// <summary>
    /// Creates the message store of a phone and loads the cached index
    /// and the key lists of the messages.
    /// </summary>
    public MessageStore(PhoneBase iPhone) {
      // Cleared so that the first callbacks of this store carry empty info text and no exception.
      progressInfo = "";
      lastException = null;
      this.devicePhone = iPhone;
      // The cache folder is created when missing, so the FileStream calls in SaveIndex and
      // SaveKeys can create their files without checking again.
      folderPath = this.devicePhone.CacheFolder + @"\messages";

      if (!Directory.Exists(folderPath))
        Directory.CreateDirectory(folderPath);

      rootFolder = new RootFolder(this);
      // Starts dirty so that a missing or unreadable index ends with a fresh index being written
      // by the SaveIndex call at the end of the constructor.
      indexDirty = true;
      // The index starts with an Int32 format marker, and the tree is loaded only when that marker
      // is 0. Any exception while opening or reading is swallowed, and the store continues with
      // whatever rootFolder holds at that point.
      if (File.Exists(IndexFilePath))
        try {
          FileStream fs = new FileStream(IndexFilePath, FileMode.Open, FileAccess.Read);
          try {
            BinaryReader reader = new BinaryReader(fs);
            if (reader.ReadInt32() == 0)
              rootFolder.Load(reader);
            indexDirty = false;
          } finally { fs.Close(); }
        } catch { }
      // Each of the five standard folder names is passed to AddChild, so all of them exist after
      // construction whether or not the index held them.
      if (rootFolder.AddChild("@INBOX") == null) rootFolder.GetChildByName("@INBOX");
      if (rootFolder.AddChild("@OUTBOX") == null) rootFolder.GetChildByName("@OUTBOX");
      if (rootFolder.AddChild("@SENTBOX") == null) rootFolder.GetChildByName("@SENTBOX");
      if (rootFolder.AddChild("@DRAFT") == null) rootFolder.GetChildByName("@DRAFT");
      if (rootFolder.AddChild("@TRASH") == null) rootFolder.GetChildByName("@TRASH");
      // AddChild returns the node for a name that already exists, which the lines below rely on.
      // Outbox, Draft, Trash and Sentbox are flagged Outgoing on every construction, and Inbox is
      // left as it is.
      rootFolder.AddChild("@OUTBOX").Outgoing = true;
      rootFolder.AddChild("@DRAFT").Outgoing = true;
      rootFolder.AddChild("@TRASH").Outgoing = true;
      rootFolder.AddChild("@SENTBOX").Outgoing = true;
      // keysDirty still has its default false here, so this call writes at most the index file,
      // not the key lists.
      SaveIndex();
      // load key lists
      simKeys = LoadKeys(SimKeysFilePath);
      phoneKeys = LoadKeys(PhoneKeysFilePath);
      mmsKeys = LoadKeys(MmsKeysFilePath);
    }

    #endregion

  #region File Functions

    /// <summary>
    /// Gets the filename of an SMS in the cache.
    /// </summary>
    internal string MessageFilePath(string iName, int iId) {
      // Cache file name: "f_" plus the id, with the folder name appended when it starts with '@'.
      // Example: ("@INBOX", 105) gives folderPath\f_105_@INBOX, while ("Work", 105) gives
      // folderPath\f_105. iName must be non-empty, or indexing [0] throws.
      if (iName[0] == '@')
        return folderPath + @"\f_" + iId + "_" + iName;
      return folderPath + @"\f_" + iId;
    }

  #endregion

  #region SIM / Phone / MMS-Functions

    /// <summary>
    /// Lookup uses StoredMessage.Key, the same key StoreMessages and the sending methods use when
    /// filling simKeys.
    /// </summary>
    public bool IsInSimKeys(StoredMessage iIndex) => simKeys.ContainsKey(iIndex.Key);

    /// <summary>
    /// MMS entries are keyed by the device id (MeId) listed by the MMS store, not by Key, so both
    /// tables are consulted.
    /// </summary>
    public bool HasPhoneKey(StoredMessage iIndex) => phoneKeys.ContainsKey(iIndex.Key) || (iIndex.MeId != null && mmsKeys.ContainsKey(iIndex.MeId));

    #endregion

  #region UniqueId in SMS Structure

    /// <summary>
    /// Counts upward from 100 and tests each value with rootFolder.HasMessage, so the result is
    /// never below 100.
    /// </summary>
    internal int UniqueId {
      get {
        int c = 0;
        for (c = 100; !rootFolder.HasMessage(c); ++c) { }
        return c;
      }
    }

    #endregion

  #region Connection Status

    /// <summary>
    /// Writes the index and the key lists if they have changed.
    /// </summary>
    public void SaveIndex() {
      // Layout matches the constructor's reader: an Int32 marker 0 followed by rootFolder.Save.
      // FileMode.Create truncates the previous file.
      if (indexDirty) {
        FileStream fs = new FileStream(IndexFilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(fs);
        writer.Write((int)0);
        rootFolder.Save(writer);
        writer.Flush();
        writer.Close();
        indexDirty = false;
      }
      // All three key files are rewritten together when any table changed. SaveKeys swallows I/O
      // errors, and keysDirty is cleared either way.
      if (keysDirty) {
        SaveKeys(simKeys, SimKeysFilePath);
        SaveKeys(phoneKeys, PhoneKeysFilePath);
        SaveKeys(mmsKeys, MmsKeysFilePath);
        keysDirty = false;
      }
    }

    /// <summary>
    /// Only sets the flag. Nothing reaches disk until the next SaveIndex call.
    /// </summary>
    internal void MarkIndexDirty() {
      indexDirty = true;
    }

    #endregion

    #region Policies

    /// <summary>
    /// Gets a value indicating if this device can receive any messages
    /// </summary>
    public bool CanReceive => devicePhone.HasMmsStorage || devicePhone.HasSmsSupport;

    /// <summary>
    /// Gets a value indicating if this device can send any messages
    /// </summary>
    public bool CanSend => devicePhone.CanSendMms || devicePhone.HasSmsSupport;

    /// <summary>
    /// Gets a value indicating if the messages currently can be synchronized.
    /// </summary>
    public bool CanBeSynchronized => devicePhone.IsConnected && (devicePhone.DeviceFeatures & SessionHandler.ChannelUsageType.Sms) != 0;

    /// <summary>
    /// Gets and sets a value indicating if the messages are synchronized.
    /// </summary>
    public bool Synchronized {
      get { return synchronizedFlag; }
      set { synchronizedFlag = value; }
    }

    /// <summary>
    /// Gets the channel provider
    /// </summary>
    public DriverBridge ChannelProvider => devicePhone.ChannelProvider;

    /// <summary>
    /// Gets the channel usage for synchronization
    /// </summary>
    public SessionHandler.ChannelUsageType ChannelUsage => SessionHandler.ChannelUsageType.Sms;

    #endregion

  #region Events

    #region Progress Event Helper

    /// <summary>
    /// Passes target and unit 0, which selects the plain iPos/iMax branch of
    /// ReportProgressDetailed.
    /// </summary>
    protected void ReportProgress(int iPos, int iMax) {
      ReportProgressDetailed(iPos, iMax, 0, 0);
    }

    /// <summary>
    /// Nothing is reported while no callback is set. An iMax of -1 marks a step of unknown length.
    /// </summary>
    protected void ReportProgressDetailed(int iPos, int iMax, int target, int unit) {
      if (progressCallback != null) {
        // For unknown length, the callback gets the overall part counters when there is more than
        // one part, and (-1, -1) otherwise, which a listener can show as indeterminate.
        if (iMax == -1) {
          if (iPos < 990)
            iPos = progressStep += 10;

          if (progressMax > 1)
            progressCallback(currentAction, progressPos, progressMax, target, unit, progressInfo, lastException);
          else 
            progressCallback(currentAction, -1, -1, target, unit, progressInfo, lastException);

        } else {
          // For known length, the position is clamped so a caller overshooting its count never
          // reports more than 100 percent.
          if (iPos > iMax)
            iPos = iMax;
          // progressMax is kept above progressPos so the scaled maximum below always exceeds the
          // current part.
          if (progressPos >= progressMax)
            progressMax = progressPos + 1;
          // With unit 0 the raw values pass through. Otherwise each part is worth 1000: for
          // progressPos 2, progressMax 5, iPos 30 and iMax 60, the callback gets 2000 + 30000/60 =
          // 2500 of 5000. In this branch iMax must not be 0, because it is a divisor.
          if (unit == 0)
            progressCallback(currentAction, iPos, iMax, target, unit, progressInfo, lastException);
          else 
            progressCallback(currentAction, progressPos * 1000 + iPos * 1000 / iMax, 1000 * progressMax, target, unit, progressInfo, lastException);

          // Restarts the unknown-length step counter after every known-length report.
          progressStep = 0;
        }
      }
    }

    #endregion

    #endregion

  #region Reset

    /// <summary>
    /// Delegates to rootFolder.Reset. Nothing is written to disk here.
    /// </summary>
    public void RefreshRoot() {
      rootFolder.Reset();
    }

  #endregion

    #region Channel Helper

    /// <summary>
    /// Reference-counted: only the outermost call obtains a channel. It throws
    /// NotConnectedException when the phone has no ChannelProvider, before channelDepth changes.
    /// </summary>
    protected void BeginOperation() {
      if (channelDepth == 0) {
        if (devicePhone.ChannelProvider == null)
          throw new NotConnectedException();
        // The channel comes from ChannelProvider.B for the Sms usage. ReportProgressDetailed is
        // handed to it as a ChannelStateHandler, so channel state reaches the same progress
        // callback.
        messageChannel = devicePhone.ChannelProvider.B(ChannelUsage, "message");
        messageChannel.g(new ChannelHandle.ChannelStateHandler(ReportProgressDetailed));
        // Part counters are reset each time a new channel is opened, so reports of a previous
        // operation do not carry over.
        progressPos = 0; progressMax = 1;
        // When a PDU SMS API exists, it is initialized with the new channel before any memory of
        // it is read or written.
        if (devicePhone.Driver.GetPduSmsApi() != null)
          devicePhone.Driver.GetPduSmsApi().Initialize(messageChannel);
      }
      // Incremented for nested calls too. Each BeginOperation needs exactly one EndOperation, or
      // the channel stays open.
      channelDepth++;
    }

    /// <summary>
    /// Only the call that brings the depth back to 0 returns the channel through ChannelProvider.B,
    /// and only while the phone still has a provider. The field is cleared either way, so no code
    /// may use messageChannel after the last EndOperation.
    /// </summary>
    protected void EndOperation() {
      channelDepth--;
      if (channelDepth == 0) {
        if (devicePhone != null && devicePhone.ChannelProvider != null)
          devicePhone.ChannelProvider.B(messageChannel);
        messageChannel = null;
      }
    }

    #endregion

    #region Phone Deactivator

  #region missing

    /// <summary>
    /// Returns the last eight digits of the first run of eight or more digits. Example: "+49
    /// 1701234567" matches "1701234567" and yields "01234567". Separators break runs, so "0170 123
    /// 4567" has no match and yields "". Regex.Match throws on a null number.
    /// </summary>
    protected string LastEightDigits(string iNumber) {
      Match m = Regex.Match(iNumber, PhoneNumberPattern);
      if(!m.Success) return "";
      return m.Value.Substring(m.Value.Length - 8, 8);
    }

    #endregion

    /// <summary>
    /// Removes from the first table holding the key, checked in the order MMS, SIM, phone. An
    /// unknown key returns before keysDirty is set.
    /// </summary>
    public void RemoveKey(string iKey) {
      if (mmsKeys.ContainsKey(iKey))
        mmsKeys.Remove(iKey);
      else if (simKeys.ContainsKey(iKey))
        simKeys.Remove(iKey);
      else if (phoneKeys.ContainsKey(iKey))
        phoneKeys.Remove(iKey);
      else return;
      keysDirty = true;
    }

    /// <summary>
    /// Needs a non-empty Storage array. An MMS also goes into mmsKeys. Storage "SM" selects
    /// simKeys, and "ME" or "MT" selects phoneKeys. The stored value is the StoredMessage itself. A
    /// key already present is left as it is.
    /// </summary>
    public void AddKey(StoredMessage msg) {
      if (msg.Storage == null || msg.Storage.Length == 0)
        return;
      if (msg.IsMms && !mmsKeys.ContainsKey(msg.Key))
        mmsKeys.Add(msg.Key, msg);
      if (msg.Storage[0] == "SM" && !simKeys.ContainsKey(msg.Key))
        simKeys.Add(msg.Key, msg);
      else if ((msg.Storage[0] == "ME" || msg.Storage[0] == "MT") && !phoneKeys.ContainsKey(msg.Key))
        phoneKeys.Add(msg.Key, msg);
      else return;
      keysDirty = true;
    }

    /// <summary>
    /// Returns false without a driver and without opening a channel. The PDU API is asked when
    /// present, and the text API only when it is absent. The result is the OR over the SIM and
    /// phone memories that exist.
    /// </summary>
    public bool HasRemoteEntries() {
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return false;
      BeginOperation();
      bool modified = false;
      try {
        if (d.GetPduSmsApi() != null) {
          if (d.GetPduSmsApi().GetSimMemory() != null)
            modified |= d.GetPduSmsApi().GetSimMemory().NeedsLoading();
          if (d.GetPduSmsApi().GetPhoneMemory() != null)
            modified |= d.GetPduSmsApi().GetPhoneMemory().NeedsLoading();
        } else if (d.GetTextSmsApi() != null) {
          if (d.GetTextSmsApi().GetSimMemory() != null)
            modified |= d.GetTextSmsApi().GetSimMemory().HasMessages();
          if (d.GetTextSmsApi().GetPhoneMemory() != null)
            modified |= d.GetTextSmsApi().GetPhoneMemory().HasMessages();
        }
      } finally {
        EndOperation();
      }
      return modified;
    }

    /// <summary>
    /// An MMS, recognized by its MeId in mmsKeys, is removed through the MMS store. Anything else
    /// is treated as an SMS in the SIM or phone table, and the driver API decides which value type
    /// the table entry must have.
    /// </summary>
    public void DeleteMessage(StoredMessage iIndex) {
      DeviceDriver drv = devicePhone.Driver;
      if (drv == null) return;
      BeginOperation();
      try {
        if (iIndex.MeId != null && mmsKeys.ContainsKey(iIndex.MeId)) {
          if (drv.GetMmsStore() != null) {
            // Without an MMS store on the driver, neither the device entry nor the key is removed.
            drv.GetMmsStore().Remove(messageChannel, iIndex.MeId);
            mmsKeys.Remove(iIndex.MeId);
          }
        } else {
          Hashtable table = null;
          SmsProvider iFolder;
          SmsMessageSource iFolder1;
          if (drv.GetPduSmsApi() != null) {
            iFolder = null;
            if (simKeys.ContainsKey(iIndex.Key)) {
              table = simKeys;
              iFolder = drv.GetPduSmsApi().GetSimMemory();
            } else if (phoneKeys.ContainsKey(iIndex.Key)) {
              table = phoneKeys;
              iFolder = drv.GetPduSmsApi().GetPhoneMemory();
            }
            if (iFolder != null) {
              if (table[iIndex.Key] != null) {
                // On the PDU path the table value must be a Pdu[], as the sending methods store
                // it, and each part is deleted separately. An abort stops the loop between parts.
                // A null value, as loaded from the key files, skips device deletion.
                foreach (Pdu ea1 in (Pdu[])table[iIndex.Key]) {
                  if (messageChannel.IsAborting()) break;
                  iFolder.DeletePdu(messageChannel, ea1);
                }
              }
              // The key is dropped even when the loop stopped early on an abort. The abort is then
              // raised as SyncException below.
              table.Remove(iIndex.Key);
            }
          } else if (drv.GetTextSmsApi() != null) {
            iFolder1 = null;
            if (simKeys.ContainsKey(iIndex.Key)) {
              table = simKeys;
              iFolder1 = drv.GetTextSmsApi().GetSimMemory();
            } else if (phoneKeys.ContainsKey(iIndex.Key)) {
              table = phoneKeys;
              iFolder1 = drv.GetTextSmsApi().GetPhoneMemory();
            }
            if (iFolder1 != null) {
              if (table[iIndex.Key] != null) {
                // On the text path the table value must be a single SmsMessage.
                SmsMessage iMessage = (SmsMessage)table[iIndex.Key];
                iFolder1.DeleteMessage(messageChannel, iMessage);
              }
              table.Remove(iIndex.Key);
            }
          }
        }
        // The message is marked as cached only, even when no table held its key.
        iIndex.Location = StorageLocation.Cache;
        // The abort check comes after the bookkeeping above, so a partly deleted message is
        // already marked Cache when the SyncException is thrown.
        if (messageChannel.IsAborting())
          throw new SyncException();
      } finally {
        EndOperation();
      }
    }

    #endregion

  #region Phone DM9 Memory

    /// <summary>
    /// Loads the SMS of the phone or the SIM memory through the text API.
    /// </summary>
    /// <param name="iFromPhone">true to read the phone memory, false to read the SIM.</param>
    /// <param name="iAckRefs">Receives the references of the delivery reports.</param>
    protected ICollection LoadSmsList(bool iFromPhone, ArrayList iAckRefs) {

      // Each missing piece (driver, text API, memory) yields an empty list. It uses
      // messageChannel, so it must run inside BeginOperation, as Receive calls it.
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return new ArrayList();
      SmsApi drv = d.GetTextSmsApi();
      if (drv == null) return new ArrayList();
      SmsMessageSource mg = iFromPhone ? drv.GetPhoneMemory() : drv.GetSimMemory();
      if (mg == null) return new ArrayList();

      // All messages are read before splitting. Of the SplitTexts out lists only acks are used,
      // and the returned collection goes to the caller.
      mg.ReadAllMessages(messageChannel, ProductSettings.IgnoreTZForSMSDecoder);

      ArrayList acks, sent, drafts, received;
      ICollection miCol = MessageContent.SplitTexts(mg.GetMessages(), out acks, out sent, out drafts, out received);

      foreach (AckMessage eiAck in acks) {
        // Ack reference format: "SMS_", the last eight digits, "_", then the full sender. Example:
        // sender "+491701234567" gives "SMS_01234567_+491701234567".
        iAckRefs.Add("SMS_" + LastEightDigits(eiAck.GetSender()) + "_" + eiAck.GetSender());
      }
      return miCol;
    }


    /// <summary>
    /// Loads Multiple SMS
    /// </summary>
    /// <param name="iFromPhone"></param>
    /// <param name="iAckRefs"></param>
    protected void LoadSmsFolders(out List<MessageContent> received, out List<MessageContent> sent, out List<MessageContent> drafts, out List<AckMessage> acks, bool iFromPhone, ArrayList iAckRefs) {
      // The out lists are created first, so every early return still hands the caller empty,
      // non-null lists.
      received = new List<MessageContent>();
      sent = new List<MessageContent>();
      drafts = new List<MessageContent>();
      acks = new List<AckMessage>();
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return;
      SmsApi drv = d.GetTextSmsApi();
      if (drv == null) return;
      SmsMessageSource mg = iFromPhone ? drv.GetPhoneMemory() : drv.GetSimMemory();
      if (mg == null) {
        Logger.B("LoadTextosEnhanced: SMS API not initilized properly.");
        return;
      }

      mg.ReadAllMessages(messageChannel, ProductSettings.IgnoreTZForSMSDecoder);

      ArrayList acksTemp, sentTemp, draftsTemp, receivedTemp;
      List<SmsMessage> messagesRead = new List<SmsMessage>();
      List<SmsMessage> messagesSent = new List<SmsMessage>();
      List<SmsMessage> messagesDrafts = new List<SmsMessage>();

      // Groups by status text: "REC READ", "REC UNREAD" and "ALL" count as received, "STO SENT" as
      // sent and "STO UNSENT" as drafts. A message with any other status is dropped.
      foreach(SmsMessage msg in mg.GetMessages()) {
        if (msg.GetStatus() == "REC READ" ||
            msg.GetStatus() == "REC UNREAD" ||
            msg.GetStatus() == "ALL")
          messagesRead.Add(msg);
        else if(msg.GetStatus() == "STO SENT")
          messagesSent.Add(msg);
        else if(msg.GetStatus() == "STO UNSENT")
          messagesDrafts.Add(msg);
      }

      // Each group is split on its own. Only the acks from the received group are collected, and
      // the out lists of the later calls overwrite the temporaries unused.
      ICollection miColRecv = MessageContent.SplitTexts(messagesRead.ToArray(), out acksTemp, out sentTemp, out draftsTemp, out receivedTemp);
      ICollection miColSent;
      ICollection miColDrafts;


      if (acksTemp.Count != 0) {
        foreach (AckMessage acksOne in acksTemp) {
          acks.Add(acksOne);
          iAckRefs.Add("SMS_" + LastEightDigits(acksOne.GetSender()) + "_" + acksOne.GetSender());
        }
      }

      foreach (MessageContent oneMessage in miColRecv)
      {
        // An entry is kept when B() differs from DateTime.MinValue or c() is non-empty, so entries
        // lacking both are dropped.
        if (oneMessage.B() != DateTime.MinValue || !string.IsNullOrEmpty(oneMessage.c()))
            received.Add(oneMessage);
      }

      // The SplitTexts results of the sent group go only through the recipient filter below.
      miColSent = MessageContent.SplitTexts(messagesSent.ToArray(), out acksTemp, out sentTemp, out draftsTemp, out receivedTemp);
      foreach (MessageContent oneMessage in miColSent) {
        // Sent messages are kept only when the first entry of GetRecipients() is non-empty.
        if (oneMessage.GetRecipients().Length > 0 && !string.IsNullOrEmpty(oneMessage.GetRecipients()[0]))
          sent.Add(oneMessage);
      }

      miColDrafts = MessageContent.SplitTexts(messagesDrafts.ToArray(), out acksTemp, out sentTemp, out draftsTemp, out receivedTemp);
      // Drafts get the storage tag of the memory they came from ("ME" or "SM"), the same tags
      // AddKey and the sending methods use to choose a key table.
      foreach (MessageContent oneMessage in miColDrafts) {
        if (iFromPhone)
          oneMessage.SetStorage(new string[] { "ME" });
        else
          oneMessage.SetStorage(new string[] { "SM" });
        drafts.Add(oneMessage);
      }
    }

    /// <summary>
    /// Same grouping and filtering as LoadSmsFolders, but it reads raw PDUs through the PDU API and
    /// compares SmsStatus values instead of status strings.
    /// </summary>
    protected void LoadSmsFoldersEnhanced(out List<MessageContent> received, out List<MessageContent> sent, out List<MessageContent> drafts, out List<AckMessage> acks, bool iFromPhone, ArrayList iAckRefs) {
      received = new List<MessageContent>();
      sent = new List<MessageContent>();
      drafts = new List<MessageContent>();
      acks = new List<AckMessage>();
      int ix;
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return;
      PduSmsApi sms = d.GetPduSmsApi();
      if (sms == null) return;
      SmsProvider mg = iFromPhone ? sms.GetPhoneMemory() : sms.GetSimMemory();
      if (mg == null) {
        Logger.B("LoadSmsesEnhanced: SMS API not initilized properly.");
        return;
      }

      // Reads everything from the chosen memory over the open channel before GetPdus is
      // enumerated.
      mg.ReadAll(messageChannel);

      ArrayList acksTemp, sentTemp, draftsTemp, receivedTemp;
      List<Pdu> messagesRead = new List<Pdu>();
      List<Pdu> messagesSent = new List<Pdu>();
      List<Pdu> messagesDrafts = new List<Pdu>();

      // Read, Unread and All count as received, Sent as sent and Unsent as drafts. PDUs with any
      // other status are dropped.
      foreach (Pdu msg in mg.GetPdus()) {
        if (msg.GetStatus() == SmsStatus.Read ||
            msg.GetStatus() == SmsStatus.Unread ||
            msg.GetStatus() == SmsStatus.All)
          messagesRead.Add(msg);
        else if(msg.GetStatus() == SmsStatus.Sent)
          messagesSent.Add(msg);
        else if(msg.GetStatus() == SmsStatus.Unsent)
          messagesDrafts.Add(msg);
      }

      // The extra flag passes whether the provider's GetMemoryUsed() and GetMemoryTotal() values are equal.
      ICollection miColRecv = MessageContent.SplitPdus(messagesRead.ToArray(), ProductSettings.IgnoreTZForSMSDecoder, mg.GetMemoryUsed() == mg.GetMemoryTotal(), out acksTemp, out sentTemp, out draftsTemp, out receivedTemp, out ix);
      ICollection miColSent;
      ICollection miColDrafts;


      if (acksTemp.Count != 0) {
        foreach (AckMessage acksOne in acksTemp) {
          acks.Add(acksOne);
          iAckRefs.Add("SMS_" + LastEightDigits(acksOne.GetSender()) + "_" + acksOne.GetSender());
        }
      }

      foreach (MessageContent oneMessage in miColRecv) {
        if (oneMessage.B() != DateTime.MinValue || !string.IsNullOrEmpty(oneMessage.c()))
          received.Add(oneMessage);
      }

      // The sent and draft groups use the SplitPdus overload without the memory-full flag, and
      // their acks are not collected.
      miColSent = MessageContent.SplitPdus(messagesSent.ToArray(), ProductSettings.IgnoreTZForSMSDecoder, out acksTemp, out sentTemp, out draftsTemp, out receivedTemp, out ix);
      foreach (MessageContent oneMessage in miColSent) {
        if (oneMessage.GetRecipients().Length > 0 && !string.IsNullOrEmpty(oneMessage.GetRecipients()[0]))
          sent.Add(oneMessage);
      }

      miColDrafts = MessageContent.SplitPdus(messagesDrafts.ToArray(), ProductSettings.IgnoreTZForSMSDecoder, out acksTemp, out sentTemp, out draftsTemp, out receivedTemp, out ix);
      // As in LoadSmsFolders, drafts are tagged "ME" or "SM" by source memory.
      foreach (MessageContent oneMessage in miColDrafts) {
        if (iFromPhone)
          oneMessage.SetStorage(new string[] { "ME" });
        else
          oneMessage.SetStorage(new string[] { "SM" });
        drafts.Add(oneMessage);
      }
    }

    /// <summary>
    /// Loads Multiple SMS
    /// </summary>
    /// <param name="iFromPhone"></param>
    /// <param name="iAckRefs"></param>
    /// <returns></returns>
    protected ICollection LoadSmsListEnhanced(bool iFromPhone, ArrayList iAckRefs) {
      // Splits all PDUs of one memory in a single call, whatever their status, and keeps entries
      // whose B() is set or whose c() is non-empty. Returns an empty list when any driver piece is
      // missing.
      int ix;
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return new ArrayList();
      PduSmsApi sms = d.GetPduSmsApi();
      if (sms == null) return new ArrayList();
      SmsProvider mg = iFromPhone ? sms.GetPhoneMemory() : sms.GetSimMemory();
      if (mg == null) return new ArrayList();

      mg.ReadAll(messageChannel);

      ArrayList acks;
      ArrayList sent;
      ArrayList drafts;
      ArrayList received;
      ICollection miCol = MessageContent.SplitPdus(mg.GetPdus(), ProductSettings.IgnoreTZForSMSDecoder, out acks, out sent, out drafts, out received, out ix);
      foreach (AckMessage eiAck in acks) {
        iAckRefs.Add("SMS_" + LastEightDigits(eiAck.GetSender()) + "_" + eiAck.GetSender());
      }

      List<MessageContent> messages = new List<MessageContent>();
      foreach (MessageContent oneMessage in miCol) {
        if (oneMessage.B() != DateTime.MinValue || !string.IsNullOrEmpty(oneMessage.c()))
          messages.Add(oneMessage);
      }
      return messages;
    }

    /// <summary>
    /// Adds the messages to iFolder.
    /// </summary>
    /// <param name="iMmses"></param>
    /// <param name="iFolder"></param>
    /// <param name="iNewKeys"></param>
    /// <param name="iPrevKeys"></param>
    /// <param name="iRead"></param>
    protected void StoreMessages(ICollection iMmses, IMailboxNode iFolder, Hashtable iNewKeys, Hashtable iPrevKeys, bool iRead) {
      // An empty collection returns before the folder is opened. Otherwise Open and Close bracket
      // the whole loop through finally.
      if (iMmses.Count == 0) return;
      iFolder.Open();
      try {
        foreach (object eaMms in iMmses) {
          IDeviceMessage smsFolder = null;
          StoredMessage key = null;
          // Blank text is replaced on the caller's MessageContent itself, so the placeholder stays
          // on the message.
          if (eaMms is MessageContent) {
            if (((MessageContent)eaMms).Text.Trim() == "")
              ((MessageContent)eaMms).SetText("<empty message>");
            smsFolder = new MessageEnvelope((MessageContent)eaMms);
            key = new StoredMessage(smsFolder, 0);
          } else if (eaMms is AckMessage) {
            smsFolder = new MessageEnvelope((AckMessage)eaMms);
            key = new StoredMessage(smsFolder, 0);
          }

          // Objects that are neither MessageContent nor AckMessage produce no key and are skipped.
          // A key already in iNewKeys is skipped too. Receive shares one table across its calls
          // per memory, so a message filed into the inbox is not filed again into another folder.
          if (key != null && !iNewKeys.ContainsKey(key.Key)) {
            // The table value is the message's Source, which DeleteMessage later reads back as the
            // device-side entry.
            if (eaMms is MessageContent)
              iNewKeys.Add(key.Key, ((MessageContent)eaMms).Source);
            else iNewKeys.Add(key.Key, ((AckMessage)eaMms).Source);
            // Keys absent from the previous table go through MarkRead with iRead. Keys already
            // known go through Add.
            if (!iPrevKeys.ContainsKey(key.Key))
              iFolder.MarkRead(smsFolder, iRead);
            else iFolder.Add(key.Key, smsFolder);
          }
        }
      } finally {
        iFolder.Close();
      }
    }

    /// <summary>
    /// Loads the MMS from the phone memory
    /// </summary>
    /// <param name="iPrevKeys"></param>
    /// <param name="iAckRefs"></param>
    protected void LoadMms(Hashtable iPrevKeys, System.Collections.ArrayList iAckRefs) {
      // Returns quietly without a driver or MMS store. It uses messageChannel, so it must run
      // inside BeginOperation.
      DeviceDriver d = devicePhone.Driver;
      if (d == null) return;
      MmsStore r = d.GetMmsStore();
      if (r == null) return;

      ArrayList keysToLoad = new ArrayList();
      string[] keysAll = r.ListIds(messageChannel);
      // save all keys in mmsKeys, and get the indexes to load
      foreach (string key in keysAll) {
        mmsKeys.Add(key, null);
        if (!iPrevKeys.ContainsKey(key)) keysToLoad.Add(key);
      }
      // One part per new MMS. ReportProgress(0, 100) with unit 0 passes raw values, while
      // progressPos advances per entry.
      progressMax = keysToLoad.Count;
      {
        StoredMms mms;
        IDeviceMessage eaMms;
        IMailboxNode folder;
        foreach (string key in keysToLoad) {
          ReportProgress(0, 100);
          try {
            // Per-entry failures are swallowed so one unreadable MMS does not stop the rest.
            // progressPos still advances.
            mms = r.GetEntry(messageChannel, key);
            // create eaMms of mms
            eaMms = new MessageEnvelope(MessageContent.FromMmsPdu(mms.GetPdu()));
            eaMms.MeId = key;
            StoredMessage ikey = new StoredMessage(eaMms, 0);
            // add eaMms to folder
            folder = null;
            // Only the five listed folder types are filed. Any other value leaves folder null, and
            // the MMS is not placed.
            switch (mms.GetFolder()) {
              case SmsFolderType.Draft:
                folder = rootFolder.AddChild("@DRAFT");
                break;
              case SmsFolderType.Trash:
                folder = rootFolder.AddChild("@TRASH");
                break;
              case SmsFolderType.Inbox:
                folder = rootFolder.AddChild("@INBOX");
                break;
              case SmsFolderType.Outbox:
                folder = rootFolder.AddChild("@OUTBOX");
                break;
              case SmsFolderType.Sent:
                folder = rootFolder.AddChild("@SENTBOX");
                break;
            }
            if (folder != null)
              folder.MarkRead(eaMms, false);
          } catch { }

          progressPos++;
        }
      }
    }
    #endregion

    #region Reading

    /// <summary>
    /// Loads all SMS from the SIM and phone memory, and the MMS.
    /// </summary>
    public void Receive() {
      // in1 records success. j, ifVar and i hold the change in key count for phone, SIM and MMS.
      // Example: 10 phone keys before and 13 after, no SIM change and 2 new MMS give 5, reported
      // as 5 of 5. Removals on the device make a count negative.
      bool in1 = true;
      int j = 0, ifVar = 0, i = 0;
      progressInfo = "";
      lastException = null;
      currentAction = ProgressAction.StartReceiving;
      ReportProgress(0, 100);
      // The first report comes before the channel opens. If BeginOperation throws, the key tables
      // have not been swapped yet.
      BeginOperation();
      // The old tables serve as the set of already known keys. Fresh tables collect only what the
      // device still holds, so keys of messages gone from the device disappear.
      Hashtable iPrevKeysPhone = phoneKeys;
      Hashtable iPrevKeysSim = simKeys;
      Hashtable iPrevKeysMms = mmsKeys;
      phoneKeys = new Hashtable();
      simKeys = new Hashtable();
      mmsKeys = new Hashtable();
      ArrayList iAckRefs = new ArrayList();
      progressPos = 0; progressMax = 1;
      try {
        IMailboxNode iInbox = rootFolder.AddChild("@INBOX");
        IMailboxNode iSentbox = rootFolder.AddChild("@SENTBOX");
        IMailboxNode iDraft = rootFolder.AddChild("@DRAFT");

        // Stages run phone, SIM, then MMS. A failing stage clears its own table and rethrows, so
        // later stages keep their empty new tables and SaveIndex is not reached, leaving the key
        // files on disk unchanged.
        currentAction = ProgressAction.LoadingPhoneSms;
        try {
          // When the driver's p() returns an object, it gets the channel through
          // PrepareForMessages before any memory is read.
          if (messageChannel != null && devicePhone.Driver != null && devicePhone.Driver.p() != null)
            devicePhone.Driver.p().PrepareForMessages(messageChannel);
          // The MessagesReadDraftsSent setting selects the folder-aware loaders, using the PDU API
          // when present and the text API otherwise. Without that setting both list loaders run,
          // and whichever API is absent yields an empty list, so everything lands in the inbox.
          if (ProductSettings.MessagesReadDraftsSent && devicePhone.Driver != null) {
            List<MessageContent> received, sent, drafts;
            List<AckMessage> acks;
            if (devicePhone.Driver.GetPduSmsApi() != null) {
              LoadSmsFoldersEnhanced(out received, out sent, out drafts, out acks, true, iAckRefs);
            } else {
              LoadSmsFolders(out received, out sent, out drafts, out acks, true, iAckRefs);
            }
            StoreMessages(received, iInbox, phoneKeys, iPrevKeysPhone, false);
            StoreMessages(acks, iInbox, phoneKeys, iPrevKeysPhone, true);
            StoreMessages(sent, iSentbox, phoneKeys, iPrevKeysPhone, true);
            StoreMessages(drafts, iDraft, phoneKeys, iPrevKeysPhone, true);
          } else {
            StoreMessages(LoadSmsListEnhanced(true, iAckRefs), iInbox, phoneKeys, iPrevKeysPhone, false);
            StoreMessages(LoadSmsList(true, iAckRefs), iInbox, phoneKeys, iPrevKeysPhone, false);
          }
        } catch {
          phoneKeys.Clear();
          in1 = false;
          throw;
        }
        // A negative value here means the phone memory now holds fewer keys than before.
        j = phoneKeys.Count - iPrevKeysPhone.Count;

        currentAction = ProgressAction.LoadingSimSms;
        try {
          if (ProductSettings.MessagesReadDraftsSent && devicePhone.Driver != null) {
            List<MessageContent> received, sent, drafts;
            List<AckMessage> acks;
            if (devicePhone.Driver.GetPduSmsApi() != null) {
              this.LoadSmsFoldersEnhanced(out received, out sent, out drafts, out acks, false, iAckRefs);
            } else {
              LoadSmsFolders(out received, out sent, out drafts, out acks, false, iAckRefs);
            }
            StoreMessages(received, iInbox, simKeys, iPrevKeysSim, false);
            StoreMessages(acks, iInbox, simKeys, iPrevKeysSim, false);
            StoreMessages(sent, iSentbox, simKeys, iPrevKeysSim, true);
            StoreMessages(drafts, iDraft, simKeys, iPrevKeysSim, true);
          } else {
            StoreMessages(LoadSmsListEnhanced(false, iAckRefs), iInbox, simKeys, iPrevKeysSim, false);
            StoreMessages(LoadSmsList(false, iAckRefs), iInbox, simKeys, iPrevKeysSim, false);
          }
        } catch {
          simKeys.Clear();
          in1 = false;
          throw;
        }
        ifVar = simKeys.Count - iPrevKeysSim.Count;

        currentAction = ProgressAction.LoadingMms;
        try {
          LoadMms(iPrevKeysMms, iAckRefs);
        } catch {
          mmsKeys.Clear();
          in1 = false;
          throw;
        }
        i = mmsKeys.Count - iPrevKeysMms.Count;

        // stores the message-keys which are in the SIM- / Phone-memory
        keysDirty = true;
        // Writes the index if dirty, and the three rebuilt key lists.
        SaveIndex();
      } finally {
        // Runs on failure too: the completion report with the summed counts and the channel
        // release always happen.
        progressPos = 0; progressMax = 1;
        int imax = j + ifVar + i;
        currentAction = ProgressAction.ReceiveCompleted;
        ReportProgress(imax, imax);
        EndOperation();
      }

      // Only reached when no stage threw, so Synchronized and Refresh follow a complete receive.
      Synchronized = in1;
      rootFolder.Refresh();
    }

    #endregion

    #region PreSavedMessage Clean-Up

    /// <summary>
    /// Keys are collected first and removed afterwards, because a Hashtable cannot be changed while
    /// its keys are enumerated. Only SmsMessage values with status "STO UNSENT" match, and Pdu[] or
    /// null values are kept.
    /// </summary>
    private void RemoveUnsentKeys(Hashtable table) {
      IList<string> iplKeysToRemove = new List<string>();
      foreach (string key in table.Keys) {
        if (table[key] is SmsMessage && ((SmsMessage)table[key]).GetStatus() == "STO UNSENT")
          iplKeysToRemove.Add(key);
      }
      if (iplKeysToRemove.Count != 0) {
        keysDirty = true;
        foreach (string key in iplKeysToRemove) {
          table.Remove(key);
        }
      }
    }

    #endregion

  #region Connection

    /// <summary>
    /// Adapts MmsDriver progress to the store's reporting. The driver state is ignored.
    /// </summary>
    internal void OnDriverProgress(MmsDriver.MmsProgressState iState, int iPos, int iMax, int target, int unit) {
      ReportProgressDetailed(iPos, iMax, target, unit);
    }

    /// <summary>
    /// Same adapter without target and unit, so the plain raw-value branch is used.
    /// </summary>
    internal void OnDriverProgressSimple(MmsDriver.MmsProgressState iState, int iPos, int iMax) {
      ReportProgress(iPos, iMax);
    }

    /// <summary>
    /// Opens the MMS connection.
    /// </summary>
    public void BeginSending() {
      // Reference-counted MMS session. Only the first call fetches the driver and throws
      // InvalidProfileException if it is missing. It then reports Connecting as indeterminate,
      // attaches OnDriverProgress, opens the message channel when the driver uses it, and opens
      // the session.
      if (mmsSessionDepth == 0) {
        MmsDriver m = devicePhone.Driver.GetMmsDriver();
        if (m == null) throw new InvalidProfileException();
        if (progressCallback != null)
          progressCallback(ProgressAction.Connecting, -1, -1, 0, 0, progressInfo, lastException);
        m.SetProgressHandler(new MmsDriver.MmsStateHandler(OnDriverProgress));
        if (m.UsesMessageChannel())
          BeginOperation();
        m.OpenSession();
        currentAction = ProgressAction.Sending;
      }
      mmsSessionDepth++;
    }

    /// <summary>
    /// Disconnects to the MMSC.
    /// </summary>
    public void EndSending() {
      // The call that brings the depth to 0 stops the driver, releases the channel if BeginSending
      // took one, and detaches the handler. Calls must match BeginSending one for one.
      mmsSessionDepth--;
      if (mmsSessionDepth == 0) {
        devicePhone.Driver.GetMmsDriver().Stop();
        if (devicePhone.Driver.GetMmsDriver().UsesMessageChannel())
          EndOperation();
        devicePhone.Driver.GetMmsDriver().SetProgressHandler(null);
      }
    }

    /// <summary>
    /// Sends an MMS through the MMS driver.
    /// </summary>
    /// <param name="iMms">The message to send.</param>
    public void SendMms(IDeviceMessage iMms) {
      // The session stays open around the send through finally. The transaction id returned by
      // Send is discarded.
      this.BeginSending();
      try {
        MmsDriver d = devicePhone.Driver.GetMmsDriver();
        if (d == null) throw new InvalidProfileException();
        d.Send(messageChannel, iMms.Msg, out string tid);
      } finally {
        EndSending();
      }
    }

    #endregion 

    #region Writing Helpers

    /// <summary>
    /// Opens the connection to the phone.
    /// </summary>
    public void BeginSmsSession() {
      // Counted apart from MMS sessions, but both count into channelDepth through BeginOperation,
      // so either may keep the channel open.
      if (smsSessionDepth == 0) {
        if (progressCallback != null)
          progressCallback(ProgressAction.Connecting, -1, -1, 0, 0, progressInfo, lastException);
        BeginOperation();
        currentAction = ProgressAction.Sending;
      }
      smsSessionDepth++;
    }

    /// <summary>
    /// Closes the connection to the phone.
    /// </summary>
    public void EndSmsSession() {
      smsSessionDepth--;
      if (smsSessionDepth == 0)
        EndOperation();
    }

    /// <summary>
    /// Sends the sms to the phone.
    /// </summary>
    /// <param name="iSms"></param>
    public void SendSms(IDeviceMessage iSms) {
      // Throws InvalidProfileException without a PDU API, and the session is still closed by
      // finally.
      this.BeginSmsSession();
      try {
        PduSmsApi drv = devicePhone.Driver.GetPduSmsApi();
        if (drv == null) throw new InvalidProfileException();
        ArrayList alExPDUs = iSms.Msg.GetSubmitPdus(drv.GetHeaderSupport());
        int i = 0;
        // Progress is reported before each send. With three PDUs the callback sees 1/3, 2/3 and
        // 3/3, each just before that PDU goes out.
        foreach (byte[] t in alExPDUs) {
          ReportProgress(++i, alExPDUs.Count);
          drv.SendPdu(messageChannel, t);
        }
      } finally {
        EndSmsSession();
      }
    }

    /// <summary>
    /// Sends multiple sms to phone.
    /// </summary>
    /// <param name="iMessages"></param>
    public Exception[] SendMessages(IDeviceMessage[] iMessages) { 
      // Saves messages into device memory rather than sending them. The returned array is parallel
      // to the input, and a null entry means no exception was recorded. Only Sms-kind messages are
      // processed, and the channel opens only when there is at least one.
      Exception[] iExpEx = new Exception[iMessages.Length];
      ArrayList alSentToPhone = new ArrayList();
      for (int i = 0; i < iMessages.Length; i++) {
        iExpEx[i] = null;
        if (iMessages[i].Msg.Type == MessageContent.MessageKind.Sms)
          alSentToPhone.Add(i);
      }

      currentAction = ProgressAction.Connecting;
      ReportProgress(0, 100);
      // progressMax counts every input message, while progressPos advances only for processed SMS.
      progressMax = iMessages.Length;
      bool bConnectionOpened = false;
      try {
        if (alSentToPhone.Count > 0) {
          BeginOperation();
          bConnectionOpened = true;
        }
        SyncException mte = null;
        currentAction = ProgressAction.Sending;
        foreach (int ii in alSentToPhone) {

          // Once an abort is seen or a SyncException is caught, every remaining message is skipped
          // and keeps a null entry.
          if (messageChannel.IsAborting())
            mte = new SyncException();
          if (mte != null)
            continue;

          MessageContent oMsg = iMessages[ii].Msg;

          ArrayList iSentResult = new ArrayList();

          // Results are reset to empty strings, keeping the length of the message's existing
          // results array.
          for (int ix = 0; ix < oMsg.GetResults().Length; ix++)
            iSentResult.Add("");
          oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));

          iSentResult.Clear();
          try {
            PduSmsApi drv = devicePhone.Driver.GetPduSmsApi();
            SmsApi drvK = devicePhone.Driver.GetTextSmsApi();
            // The PDU store is preferred. The text API is used only when there is no PDU API or it
            // has no store.
            if (drv != null && drv.GetStore() != null) {
              int ij = 0;
              bool bAck = oMsg.StatusReport;
              // SET_SMSC_INTO_PDU in the driver file's main section puts the phone's SMSC number
              // into the message. PDU_ENCODE_SMSC_PLUS_CHAR is always passed, with false when it
              // is absent.
              if (devicePhone.DriverFile.GetMainSection().F("SET_SMSC_INTO_PDU", false))
                oMsg.SetSmsc(drv.GetSmscNumber());

              oMsg.SetSmscEncodePlus(devicePhone.DriverFile.GetMainSection().F("PDU_ENCODE_SMSC_PLUS_CHAR", false));
              ArrayList inSentSms = oMsg.GetSubmitPdus(drv.GetHeaderSupport());

              // The PDUs are saved to the storage named by GetStorage(), and the stored messages
              // are read back. A non-empty readback replaces the table entry under the message
              // key, which DeleteMessage later walks part by part.
              devicePhone.Driver.GetPduSmsApi().GetStore().SaveMessages(inSentSms, oMsg.GetStorage());
              ReportProgress(++ij, inSentSms.Count);

              IList<Pdu> imiList = null;
              bool bStored = (imiList = drv.GetStore().ReadStoredMessages(messageChannel)) != null;
              if (imiList != null && imiList.Count > 0) {
                iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());

                StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                Pdu[] imiArr = new Pdu[imiList.Count];
                imiList.CopyTo(imiArr, 0);
                // The storage tag picks the table: "SM" selects SIM, "ME" or "MT" selects phone,
                // and any other tag records nothing.
                if (oMsg.GetStorage()[0] == "SM") {
                  if (!simKeys.ContainsKey(eaMsg.Key))
                    simKeys.Add(eaMsg.Key, imiArr);
                  else simKeys[eaMsg.Key] = imiArr;
                } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                  if (!phoneKeys.ContainsKey(eaMsg.Key))
                    phoneKeys.Add(eaMsg.Key, imiArr);
                  else phoneKeys[eaMsg.Key] = imiArr;
                }
              }
              // Ack reference: "SMS_", the last eight digits of the first recipient, "_", then the
              // readback flag as text. Example: recipient "01701234567" with a readback gives
              // "SMS_01234567_True".
              if (bAck) {
                iMessages[ii].AckRef = "SMS_" +
                    LastEightDigits(oMsg.GetRecipients()[0]) + "_" +
                    bStored;
                bAck = false;
              }

              iSentResult.Add("0");
            } else if (drvK != null) {
              // On the text path each recipient becomes its own SmsMessage. A failure for one
              // recipient is recorded and the loop moves on to the next.
              foreach (String iSmsc in iMessages[ii].Msg.GetRecipients()) {
                SmsMessage mwdm9 = drvK.CreateMessage(iSmsc,
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.C(),
                    iMessages[ii].Msg.B(),
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.GetRecipients());

                try {
                  drvK.GetStore().SaveMessage(mwdm9, oMsg.GetStorage());

                  IList<SmsMessage> imiList = drvK.GetStore().ReadStoredMessages(messageChannel);
                  if (imiList != null && imiList.Count > 0) {
                    iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());

                    StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                    SmsMessage[] imiArr = new SmsMessage[imiList.Count];
                    imiList.CopyTo(imiArr, 0);
                    if (oMsg.GetStorage()[0] == "SM") {
                      if (!simKeys.ContainsKey(eaMsg.Key))
                        simKeys.Add(eaMsg.Key, imiArr);
                      else simKeys[eaMsg.Key] = imiArr;
                    } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                      if (!phoneKeys.ContainsKey(eaMsg.Key))
                        phoneKeys.Add(eaMsg.Key, imiArr);
                      else phoneKeys[eaMsg.Key] = imiArr;
                    }
                  }
                } catch (Exception eEx) {
                  iExpEx[ii] = eEx;
                  // Exact type comparisons: subclasses of ContactException or SyncException do not
                  // match these checks.
                  if (eEx.GetType() == typeof(ContactException))
                    iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
                  else iSentResult.Add("-1");

                  if (eEx.GetType() == typeof(SyncException))
                    mte = (SyncException)eEx;

                  continue;
                }
              }
            } else iExpEx[ii] = new InvalidProfileException();

          } catch (Exception eEx) {
            iExpEx[ii] = eEx;
            if (eEx.GetType() == typeof(ContactException))
              iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
            else iSentResult.Add("-1");

            if (eEx.GetType() == typeof(SyncException))
              mte = (SyncException)eEx;
          } finally {
            // Advanced in finally, so failed messages also count as finished parts.
            progressPos++;
          }
        }
      } finally {
        // Counters are reset and the channel is released only if this method opened it.
        progressPos = 0; progressMax = 1;
        if (bConnectionOpened)
          EndOperation();
      }
      return iExpEx;
    }

    /// <summary>
    /// Sends multiple sms to phone.
    /// </summary>
    /// <param name="iMessages"></param>
    public Exception[] SendMessagesAcked(IDeviceMessage[] iMessages) {
      // Same flow as SendMessages, but readback uses ReadAllMessages on the PDU store and
      // ReadMessages on the text store. The PDU path here does not set the receive date, and the
      // text path sets it before checking the readback.
      Exception[] iExpEx = new Exception[iMessages.Length];
      ArrayList iSendIndex = new ArrayList();
      for (int i = 0; i < iMessages.Length; i++) {
        iExpEx[i] = null;
        if (iMessages[i].Msg.Type == MessageContent.MessageKind.Sms)
          iSendIndex.Add(i);
      }
      currentAction = ProgressAction.Connecting;
      ReportProgress(0, 100);
      progressMax = iMessages.Length;
      bool bConnectionOpened = false;
      try {
        if (iSendIndex.Count > 0) {
          BeginOperation();
          bConnectionOpened = true;
        }
        SyncException mte = null;
        currentAction = ProgressAction.Sending;
        foreach (int ii in iSendIndex) {

          // Same skip rule as SendMessages: after an abort or SyncException, later messages stay
          // unprocessed with null entries.
          if (messageChannel.IsAborting())
            mte = new SyncException();
          if (mte != null)
            continue;
          MessageContent oMsg = iMessages[ii].Msg;
          ArrayList iSentResult = new ArrayList();

          for (int ix = 0; ix < oMsg.GetResults().Length; ix++)
            iSentResult.Add("");
          oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));

          iSentResult.Clear();
          try {
            PduSmsApi drv = devicePhone.Driver.GetPduSmsApi();
            SmsApi drvK = devicePhone.Driver.GetTextSmsApi();
            if (drv != null && drv.GetStore() != null) {
              int ij = 0;
              bool bAck = oMsg.StatusReport;
              if (devicePhone.DriverFile.GetMainSection().F("SET_SMSC_INTO_PDU", false))
                oMsg.SetSmsc(drv.GetSmscNumber());

              oMsg.SetSmscEncodePlus(devicePhone.DriverFile.GetMainSection().F("PDU_ENCODE_SMSC_PLUS_CHAR", false));
              ArrayList inSentSms = oMsg.GetSubmitPdus(drv.GetHeaderSupport());

              devicePhone.Driver.GetPduSmsApi().GetStore().SaveMessages(inSentSms, oMsg.GetStorage());
              ReportProgress(++ij, inSentSms.Count);

              IList<Pdu> imiList = null;
              // The flag is true whenever the store returned a list, even an empty one, and it
              // goes into the ack reference below.
              bool bStored = (imiList = drv.GetStore().ReadAllMessages(messageChannel)) != null;
              if (imiList != null && imiList.Count > 0) {
                StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                Pdu[] imiArr = new Pdu[imiList.Count];
                imiList.CopyTo(imiArr, 0);
                if (oMsg.GetStorage()[0] == "SM") {
                  if (!simKeys.ContainsKey(eaMsg.Key))
                    simKeys.Add(eaMsg.Key, imiArr);
                  else simKeys[eaMsg.Key] = imiArr;
                } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                  if (!phoneKeys.ContainsKey(eaMsg.Key))
                    phoneKeys.Add(eaMsg.Key, imiArr);
                  else phoneKeys[eaMsg.Key] = imiArr;
                }
              }
              if (bAck) {
                iMessages[ii].AckRef = "SMS_" +
                    LastEightDigits(oMsg.GetRecipients()[0]) + "_" +
                    bStored;
                bAck = false;
              }

              iSentResult.Add("0");
            } else if (drvK != null) {
              foreach (String iSmsc in iMessages[ii].Msg.GetRecipients()) {

                SmsMessage mwdm9 = drvK.CreateMessage(iSmsc,
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.C(),
                    iMessages[ii].Msg.B(),
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.GetRecipients());

                try {
                  drvK.GetStore().SaveMessage(mwdm9, oMsg.GetStorage());

                  IList<SmsMessage> imiList = drvK.GetStore().ReadMessages(messageChannel);

                  iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());
                  if (imiList != null && imiList.Count > 0) {
                    StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                    SmsMessage[] imiArr = new SmsMessage[imiList.Count];
                    imiList.CopyTo(imiArr, 0);
                    if (oMsg.GetStorage()[0] == "SM") {
                      if (!simKeys.ContainsKey(eaMsg.Key))
                        simKeys.Add(eaMsg.Key, imiArr);
                      else simKeys[eaMsg.Key] = imiArr;
                    } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                      if (!phoneKeys.ContainsKey(eaMsg.Key))
                        phoneKeys.Add(eaMsg.Key, imiArr);
                      else phoneKeys[eaMsg.Key] = imiArr;
                    }
                  }
                } catch (Exception eEx) {
                  iExpEx[ii] = eEx;
                  if (eEx.GetType() == typeof(ContactException))
                    iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
                  else iSentResult.Add("-1");

                  if (eEx.GetType() == typeof(SyncException))
                    mte = (SyncException)eEx;

                  continue;
                }
              }
            } else iExpEx[ii] = new InvalidProfileException();

          } catch (Exception eEx) {
            iExpEx[ii] = eEx;
            if (eEx.GetType() == typeof(ContactException))
              iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
            else iSentResult.Add("-1");

            if (eEx.GetType() == typeof(SyncException))
              mte = (SyncException)eEx;
          } finally {
            progressPos++;
          }
        }
      } finally {
        progressPos = 0; progressMax = 1;
        if (bConnectionOpened)
          EndOperation();
      }
      return iExpEx;
    }

    /// <summary>
    /// Sends multiple sms to phone and reads back the stored messages of the given status.
    /// </summary>
    public Exception[] SendMessagesWithStatus(IDeviceMessage[] iMessages, SmsStatus status) { 

      // Same flow as SendMessages, but the stored messages are read back filtered by the given
      // status, and the receive date is set after every readback, empty or not.
      Exception[] iExpEx = new Exception[iMessages.Length];
      ArrayList iSendIndex = new ArrayList();
      for (int i = 0; i < iMessages.Length; i++) {
        iExpEx[i] = null;
        if (iMessages[i].Msg.Type == MessageContent.MessageKind.Sms)
          iSendIndex.Add(i);
      }
      currentAction = ProgressAction.Connecting;
      ReportProgress(0, 100);
      progressMax = iMessages.Length;
      bool bConnectionOpened = false;
      try {
        if (iSendIndex.Count > 0) {
          BeginOperation();
          bConnectionOpened = true;
        }
        SyncException mte = null;
        currentAction = ProgressAction.Sending;
        foreach (int ii in iSendIndex) {

          if (messageChannel.IsAborting())
            mte = new SyncException();
          if (mte != null)
            continue;
          MessageContent oMsg = iMessages[ii].Msg;
          ArrayList iSentResult = new ArrayList();

          for (int ix = 0; ix < oMsg.GetResults().Length; ix++)
            iSentResult.Add("");
          oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));

          iSentResult.Clear();
          try {
            PduSmsApi drv = devicePhone.Driver.GetPduSmsApi();
            SmsApi drvK = devicePhone.Driver.GetTextSmsApi();
            if (drv != null && drv.GetStore() != null) {
              int ij = 0;
              bool bAck = oMsg.StatusReport;
              if (devicePhone.DriverFile.GetMainSection().F("SET_SMSC_INTO_PDU", false))
                oMsg.SetSmsc(drv.GetSmscNumber());
              oMsg.SetSmscEncodePlus(devicePhone.DriverFile.GetMainSection().F("PDU_ENCODE_SMSC_PLUS_CHAR", false));
              ArrayList inSentSms = oMsg.GetSubmitPdus(drv.GetHeaderSupport());

              devicePhone.Driver.GetPduSmsApi().GetStore().SaveMessages(inSentSms, oMsg.GetStorage());
              ReportProgress(++ij, inSentSms.Count);

              IList<Pdu> imiList = null;
              // Only entries with the requested status are read back, so the recorded array may
              // differ from what an unfiltered read returns.
              bool bStored = (imiList = drv.GetStore().ReadMessagesByStatus(messageChannel, status)) != null;
              iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());
              if (imiList != null && imiList.Count > 0) {
                StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                Pdu[] imiArr = new Pdu[imiList.Count];
                imiList.CopyTo(imiArr, 0);
                if (oMsg.GetStorage()[0] == "SM") {
                  if (!simKeys.ContainsKey(eaMsg.Key))
                    simKeys.Add(eaMsg.Key, imiArr);
                  else simKeys[eaMsg.Key] = imiArr;
                } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                  if (!phoneKeys.ContainsKey(eaMsg.Key))
                    phoneKeys.Add(eaMsg.Key, imiArr);
                  else phoneKeys[eaMsg.Key] = imiArr;
                }
              }
              if (bAck) {
                iMessages[ii].AckRef = "SMS_" +
                    LastEightDigits(oMsg.GetRecipients()[0]) + "_" +
                    bStored;
                bAck = false;
              }
              iSentResult.Add("0");
            } else if (drvK != null) {
              foreach (String iSmsc in iMessages[ii].Msg.GetRecipients()) {

                SmsMessage mwdm9 = drvK.CreateMessage(iSmsc,
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.C(),
                    iMessages[ii].Msg.B(),
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.GetRecipients());

                try {
                  drvK.GetStore().SaveMessage(mwdm9, oMsg.GetStorage());

                  IList<SmsMessage> imiList = drvK.GetStore().ReadMessagesByStatus(messageChannel, status);
                  iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());
                  if (imiList != null && imiList.Count > 0) {
                    StoredMessage eaMsg = new StoredMessage(iMessages[ii], 0);
                    SmsMessage[] imiArr = new SmsMessage[imiList.Count];
                    imiList.CopyTo(imiArr, 0);
                    if (oMsg.GetStorage()[0] == "SM") {
                      if (!simKeys.ContainsKey(eaMsg.Key))
                        simKeys.Add(eaMsg.Key, imiArr);
                      else simKeys[eaMsg.Key] = imiArr;
                    } else if (oMsg.GetStorage()[0] == "ME" || oMsg.GetStorage()[0] == "MT") {
                      if (!phoneKeys.ContainsKey(eaMsg.Key))
                        phoneKeys.Add(eaMsg.Key, imiArr);
                      else phoneKeys[eaMsg.Key] = imiArr;
                    }
                  }
                } catch (Exception eEx) {
                  iExpEx[ii] = eEx;
                  if (eEx.GetType() == typeof(ContactException))
                    iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
                  else iSentResult.Add("-1");

                  if (eEx.GetType() == typeof(SyncException))
                    mte = (SyncException)eEx;

                  continue;
                }
              }
            } else iExpEx[ii] = new InvalidProfileException();

          } catch (Exception eEx) {
            iExpEx[ii] = eEx;
            if (eEx.GetType() == typeof(ContactException))
              iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
            else iSentResult.Add("-1");

            if (eEx.GetType() == typeof(SyncException))
              mte = (SyncException)eEx;
          } finally {
            progressPos++;
          }
        }
      } finally {
        progressPos = 0; progressMax = 1;
        if (bConnectionOpened)
          EndOperation();
      }
      return iExpEx;
    }

    #endregion

    #region Sending MMS over DM9

    /// <summary>
    /// Sends over the air: Mms-kind messages go to the MMS list and every other kind to the SMS
    /// list. All SMS are processed first, then all MMS. Returns one exception slot per input, with
    /// null meaning no failure was recorded.
    /// </summary>
    public Exception[] SendAllMessages(IDeviceMessage[] iMessages) {
      Exception[] iExpEx = new Exception[iMessages.Length];
      ArrayList iSendSMS = new ArrayList();
      ArrayList iSendMMS = new ArrayList();
      for (int i = 0; i < iMessages.Length; i++) {
        iExpEx[i] = null;
        if (iMessages[i].Msg.Type == MessageContent.MessageKind.Mms)
          iSendMMS.Add(i);
        else
          iSendSMS.Add(i);
      }
      progressInfo = "";
      lastException = null;
      PduSmsApi drv = devicePhone.Driver.GetPduSmsApi();
      SmsApi drvK = devicePhone.Driver.GetTextSmsApi();
      MmsDriver mDrv = devicePhone.Driver.GetMmsDriver();


      currentAction = ProgressAction.Connecting;
      ReportProgress(0, 100);

      // lockACSIMMS records that this method opened the message channel, and lockACSISMS records
      // that it opened an MMS session. The finally block closes exactly these.
      bool lockACSISMS = false;
      bool lockACSIMMS = false;
      // The channel is needed for any SMS, and for MMS only when the MMS driver runs over the
      // message channel.
      if (iSendSMS.Count > 0 || (mDrv != null && mDrv.UsesMessageChannel() && iSendMMS.Count > 0)) {
        BeginOperation();
        lockACSIMMS = true;
      }

      progressPos = 0; progressMax = iMessages.Length;
      try {
        SyncException mte = null;
        NotConnectedException smtbe = null;
        currentAction = ProgressAction.Sending;
        foreach (int ii in iSendSMS) {
          // Abort and disconnection are checked before each message. Once either is seen, every
          // later message gets that exception without being sent.
          if (messageChannel != null && messageChannel.IsAborting())
            mte = new SyncException();
          if (devicePhone == null || !devicePhone.IsConnected)
            smtbe = new NotConnectedException();
          if (mte != null || smtbe != null) {
            if (smtbe == null)
              iExpEx[ii] = mte;
            else iExpEx[ii] = smtbe;
            continue;
          }
          MessageContent oMsg = iMessages[ii].Msg;
          // Results are sized to the recipient count and filled with "", one slot per recipient.
          oMsg.SetResults(new string[oMsg.GetRecipients().Length]);
          ArrayList iSentResult = new ArrayList();

          for (int ix = 0; ix < oMsg.GetResults().Length; ix++)
            iSentResult.Add("");
          oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));

          iSentResult.Clear();
          try {
            if (drv != null) {
              // for every recipient
              int ij = 0;
              bool bAck = false;
              // A status report sets AckRef once, from the first PDU sent successfully, using the
              // SIM index that SendPdu returns.
              if (oMsg.StatusReport) bAck = true;
              if (devicePhone.DriverFile.GetMainSection().F("SET_SMSC_INTO_PDU", false) && drv != null)
                iMessages[ii].Msg.SetSmsc(drv.GetSmscNumber());

              iMessages[ii].Msg.SetSmscEncodePlus(devicePhone.DriverFile.GetMainSection().F("PDU_ENCODE_SMSC_PLUS_CHAR", false));
              ArrayList inSentSms = iMessages[ii].Msg.GetSubmitPdus(drv.GetHeaderSupport());
              currentAction = ProgressAction.StartSending;
              progressInfo = iMessages[ii].RecipientsText;
              lastException = null;
              ReportProgress(0, inSentSms.Count);
              currentAction = ProgressAction.Sending;
              string toSend = "0";
              // imod is the number of PDUs per recipient, and one result is recorded per group.
              // Example: 2 recipients and 6 PDUs give imod 3, so results are added after PDU 3 and
              // PDU 6.
              int imod = oMsg.GetRecipients().Length;
              if (inSentSms.Count > 1)
                imod = inSentSms.Count / oMsg.GetRecipients().Length;

              int iCounter = 0;
              foreach (byte[] iSentByte in inSentSms) {

                if (messageChannel != null && messageChannel.IsAborting())
                  mte = new SyncException();
                if (devicePhone == null || !devicePhone.IsConnected)
                  smtbe = new NotConnectedException();
                // After an abort or disconnection, the remaining PDUs are not sent and their
                // recipient's result becomes "-1".
                if (mte != null || smtbe != null) {
                  toSend = "-1";
                  if (smtbe == null)
                    iExpEx[ii] = mte;
                  else iExpEx[ii] = smtbe;
                } else {
                  ReportProgress(ij++, inSentSms.Count);
                  try {
                    int iSIMInd = drv.SendPdu(messageChannel, iSentByte);
                    if (bAck) {
                      iMessages[ii].AckRef = "SMS_" +
                          LastEightDigits(oMsg.GetRecipients()[0]) + "_" +
                          iSIMInd;
                      bAck = false;
                    }
                    iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());
                  } catch (Exception eEx) {
                    // The failure is logged and handed to the listener through lastException. A
                    // ContactException error code also becomes progressInfo. The result stored for
                    // the recipient is "-1" in every case.
                    iExpEx[ii] = eEx;
                    Logger.B(String.Format("Error in SendMessages:<{0}>, {1}",
                        eEx.Message, eEx.GetType().FullName));
                    lastException = eEx;
                    if (eEx.GetType() == typeof(ContactException)) {
                      toSend = ((ContactException)eEx).GetErrorCode().ToString();
                      progressInfo = ((ContactException)eEx).GetErrorCode().ToString();
                    }

                    toSend = "-1";

                    if (eEx.GetType() == typeof(SyncException))
                      mte = (SyncException)eEx;

                    if (eEx.GetType() == typeof(NotConnectedException))
                      smtbe = (NotConnectedException)eEx;

                  }
                }

                // Closes a recipient group after imod PDUs and starts the next one with "0".
                iCounter++;
                if (iCounter >= imod) {
                  iSentResult.Add(toSend);
                  iCounter = 0;
                  toSend = "0";
                }
              }
              currentAction = ProgressAction.SendCompleted;
              ReportProgress(ij, inSentSms.Count);
            } else if (drvK != null) {
              int ij = 0;
              // The text API stores one SmsMessage per recipient through StoreSms. Each recipient
              // gets "0", its ContactException code, or "-1", with StartSending, Sending and
              // SendCompleted reports around it.
              foreach (string iSmsc in iMessages[ii].Msg.GetRecipients()) {
                currentAction = ProgressAction.StartSending;
                progressInfo = iMessages[ii].Msg.GetRecipients()[0];
                lastException = null;
                ReportProgress(0, iMessages[ii].Msg.GetRecipients().Length);
                currentAction = ProgressAction.Sending;
                ReportProgress(ij++, iMessages[ii].Msg.GetRecipients().Length);
                SmsMessage mwdm9 = drvK.CreateMessage(iSmsc,
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.C(),
                    iMessages[ii].Msg.B(),
                    iMessages[ii].Msg.GetRecipients(),
                    iMessages[ii].Msg.GetRecipients());
                try {
                  drvK.StoreSms(messageChannel, mwdm9);
                  iSentResult.Add("0");
                  iMessages[ii].Msg.SetReceiveDate(DateTime.Now.ToUniversalTime());
                } catch (Exception eEx) {
                  iExpEx[ii] = eEx;
                  lastException = eEx;
                  if (eEx.GetType() == typeof(ContactException))
                    iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
                  else iSentResult.Add("-1");

                  if (eEx.GetType() == typeof(SyncException))
                    mte = (SyncException)eEx;

                  if (eEx.GetType() == typeof(NotConnectedException))
                    smtbe = (NotConnectedException)eEx;
                }

                currentAction = ProgressAction.SendCompleted;
                ReportProgress(ij, iMessages[ii].Msg.GetRecipients().Length);
              }
            } else {
              // Neither SMS API is available, so the message fails with InvalidProfileException
              // and a single "-1".
              iExpEx[ii] = new InvalidProfileException();
              iSentResult.Add("-1");
            }

          } catch (Exception eEx) {
            iExpEx[ii] = eEx;
            if (eEx.GetType() == typeof(ContactException))
              iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
            else iSentResult.Add("-1");

            if (eEx.GetType() == typeof(SyncException))
              mte = (SyncException)eEx;

            if (eEx.GetType() == typeof(NotConnectedException))
              smtbe = (NotConnectedException)eEx;
          } finally {
            progressPos++;
          }
          // Shorter result lists are padded with their last value. Example: 3 recipients with
          // results ["0"] become ["0", "0", "0"].
          while (iSentResult.Count < oMsg.GetResults().Length) {
            String iLast = (String)iSentResult[iSentResult.Count - 1];
            while (iSentResult.Count < oMsg.GetResults().Length)
              iSentResult.Add(iLast);
          }
          oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));
        }

        // When the MMS driver does not use the channel, the SMS channel is released before the MMS
        // phase. Otherwise it stays open for MMS and is released in finally.
        if (lockACSIMMS && mDrv != null && !mDrv.UsesMessageChannel()) {
          EndOperation();
          lockACSIMMS = false;
        }

        if (mDrv != null && iSendMMS.Count > 0) {
          try {
            int ii = 0;
            currentAction = ProgressAction.Connecting;
            // When the driver uses the channel, BeginSending takes a second channel reference,
            // which is released later by EndSending before the final EndOperation.
            BeginSending();
            lockACSISMS = true;
            foreach (int iIndex in iSendMMS) {
              if (messageChannel != null && messageChannel.IsAborting())
                mte = new SyncException();
              if (devicePhone == null || !devicePhone.IsConnected)
                smtbe = new NotConnectedException();
              if (mte != null || smtbe != null) {
                if (smtbe == null)
                  iExpEx[iIndex] = mte;
                else iExpEx[iIndex] = smtbe;
              } else {
                currentAction = ProgressAction.StartSending;
                progressInfo = iMessages[iIndex].RecipientsText;
                lastException = null;
                ReportProgress(ii, iSendMMS.Count);
                currentAction = ProgressAction.Sending;
                MessageContent oMsg = iMessages[iIndex].Msg;
                oMsg.SetResults(new String[oMsg.GetRecipients().Length]);

                ArrayList iSentResult = new ArrayList();
                for (int ix = 0; ix < oMsg.GetResults().Length; ix++)
                  iSentResult.Add("");
                oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));
                iSentResult.Clear();

                ReportProgress(ii, iSendMMS.Count); ii++;
                try {
                  if (mDrv != null) {
                    // A status report makes the transaction reference returned by the driver the
                    // ack reference, prefixed "MMS_".
                    mDrv.SendMessage(messageChannel, iMessages[iIndex].Msg, out string tid, out string trid);
                    if (oMsg.StatusReport)
                      // set AckRef for SyncSession
                      iMessages[iIndex].AckRef = "MMS_" + trid;

                    iSentResult.Add("0");
                  } else
                    iExpEx[iIndex] = new InvalidProfileException();
                } catch (Exception eEx) {
                  iExpEx[iIndex] = eEx;
                  lastException = eEx;
                  if (eEx.GetType() == typeof(ContactException))
                    iSentResult.Add(((ContactException)eEx).GetErrorCode().ToString());
                  else iSentResult.Add("-1");

                  if (eEx.GetType() == typeof(SyncException))
                    mte = (SyncException)eEx;

                  if (eEx.GetType() == typeof(NotConnectedException))
                    smtbe = (NotConnectedException)eEx;
                } finally {
                  progressPos++;
                }
                oMsg.SetResults((String[])iSentResult.ToArray(typeof(string)));
              }

              currentAction = ProgressAction.SendCompleted;
              ReportProgress(ii, iSendMMS.Count);

            }
          } catch (Exception eEx) {
            // Catches failures outside the per-message handling, such as BeginSending throwing. If
            // the phase was still Connecting, a StartSending/SendCompleted pair carrying the
            // exception is reported using the first message's recipients. Every MMS slot then gets
            // the exception, replacing earlier per-message entries.
            if (currentAction == ProgressAction.Connecting) {
              currentAction = ProgressAction.StartSending;
              progressInfo = iMessages[0].RecipientsText;
              lastException = null;
              ReportProgress(0, 100);
              lastException = eEx;
              currentAction = ProgressAction.SendCompleted;
              ReportProgress(0, 100);
            }
            foreach (int ix in iSendMMS)
              iExpEx[ix] = eEx;
          }
        }
      } finally {
        // Closes in reverse order of opening, MMS session first and then the channel, each only if
        // this method opened it.
        currentAction = ProgressAction.Disconnecting;
        progressPos = 0; progressMax = 1;
        if (lockACSISMS)
          EndSending();
        if (lockACSIMMS)
          EndOperation();
      }
      return iExpEx;
    }

  #endregion 

  #region Storing Keys

    /// <summary>
    /// Writes the keys of the Hashtable to the file with the specified path
    /// </summary>
    /// <param name="iTable"></param>
    /// <param name="iFilePath"></param>
    protected void SaveKeys(Hashtable iTable, string iFilePath) {
      // Serialize Hashtable
      try {
        // File format: BinaryWriter length-prefixed strings, one per key, ended by an empty
        // string. Values are not written. I/O errors are swallowed.
        FileStream fs = new FileStream(iFilePath, FileMode.Create, FileAccess.Write);
        try {
          BinaryWriter writer = new BinaryWriter(fs);
          foreach (string key in iTable.Keys)
            writer.Write(key);
          writer.Write("");
        } finally {
          fs.Close();
        }
      } catch { }
    }

    /// <summary>
    /// Reads the keys of a Hashtable from the file with the specified path
    /// </summary>
    /// <param name="iFilePath"></param>
    protected Hashtable LoadKeys(string iFilePath) {
      // Reads until the empty terminator. Keys present in ConvertedKeys are replaced by their
      // mapped key, and every value is null. On a truncated file, a read error or a duplicate key
      // (Hashtable.Add throws), the exception is swallowed and the keys read so far are returned.
      Hashtable ht = new Hashtable();
      if (File.Exists(iFilePath))
        try {
          FileStream fs = new FileStream(iFilePath, FileMode.Open, FileAccess.Read);
          try {
            BinaryReader reader = new BinaryReader(fs);
            string key = reader.ReadString();
            while (key != "") {
              if (ConvertedKeys.ContainsKey(key))
                key = ConvertedKeys[key];
              ht.Add(key, null);
              key = reader.ReadString();
            }

          } finally {
            fs.Close();
          }
        } catch { }
      return ht;
    }

    #endregion

  #region Properties

  #region Phone

    public PhoneBase Phone => devicePhone;

  #endregion

  #region ProgressHandler

    /// <summary>
    /// The delegate invoked by every report. Setting null turns reporting off, because each report
    /// first checks for a callback.
    /// </summary>
    public ProgressCallback ProgressProc {
      get { return progressCallback; }
      set { progressCallback = value; }
    }

  #endregion 

  #region Root

    public IMailboxNode Root => rootFolder;

    #endregion

  #region Timeout

    /// <summary>
    /// Stop the whole transaction
    /// </summary>
    public void Cancel() {
      // The field is copied to a local first, so the null check and Abort use the same channel
      // even if EndOperation clears the field in between. Aborting makes the IsAborting checks in
      // the loops stop, and the MMS driver is cancelled as well.
      ChannelHandle chann = messageChannel;
      if (chann != null)
        chann.Abort();
      DeviceDriver d = devicePhone.Driver;
      if (d != null) {
        MmsDriver m = d.GetMmsDriver();
        if (m != null)
          m.Cancel();
      }
    }

    #endregion

  #region Files

    /// <summary>
    /// Gets the filename of the index file of the sms memory.
    /// </summary>
    protected string IndexFilePath => folderPath + @"\Index";
    
    /// <summary>
    /// Gets the filename of the key file of sim files.
    /// </summary>
    protected string SimKeysFilePath => folderPath + @"\SimKeys";

    /// <summary>
    /// Gets the filename of the key file of phone / 2sim files.
    /// </summary>
    protected string PhoneKeysFilePath => folderPath + @"\PhoneKeys";

    /// <summary>
    /// Gets the filename of the key file of mms.
    /// </summary>
    protected string MmsKeysFilePath => folderPath + @"\MmsKeys";

  #endregion 

    #endregion

  #region Fields

  #region channels

    /// <summary>
    /// Non-null only between the outermost BeginOperation and its matching EndOperation. Loaders
    /// and senders pass it to every driver call.
    /// </summary>
    protected ChannelHandle messageChannel;

  #endregion    

  #region DeviceMan

    /// <summary>
    /// Stores how often the message channel has been opened.
    /// </summary>
    protected int channelDepth;
    /// <summary>
    /// Depth of nested BeginSmsSession calls. Only the transitions to and from 0 open or close the
    /// channel.
    /// </summary>
    private int smsSessionDepth;
    /// <summary>
    /// Depth of nested BeginSending calls. Only the transitions to and from 0 open or stop the MMS
    /// session.
    /// </summary>
    private int mmsSessionDepth;
    /// <summary>
    /// Stores if the content of the SMS storage is synchronized with
    /// the content of the phone.
    /// </summary>
    protected bool synchronizedFlag;
    /// <summary>
    /// The Phone object.
    /// </summary>
    protected PhoneBase devicePhone;

  #endregion 

  #region ProgressProc

    /// <summary>
    /// The delegate of the sms progress proc.
    /// </summary>
    protected ProgressCallback progressCallback;

  #endregion

  #region Sms Memory

    /// <summary>
    /// The path to the sms folder.
    /// </summary>
    protected string folderPath;
    /// <summary>
    /// Stores if the key lists should be written.
    /// </summary>
    protected bool keysDirty;
    /// <summary>
    /// The root folder for the SMS Memory.
    /// </summary>
    protected IMailboxNode rootFolder;
    /// <summary>
    /// Stores if the index should be written.
    /// </summary>
    protected bool indexDirty;

  #endregion

  #region Sim / Phone

    /// <summary>
    /// The sim keys (keystrings of the sim messages)
    /// </summary>
    protected Hashtable simKeys;
    /// <summary>
    /// The phone keys (keystrings of the phone messages)
    /// </summary>
    protected Hashtable phoneKeys;
    /// <summary>
    /// The mms keys (keystrings of the mms messages)
    /// </summary>
    protected Hashtable mmsKeys;

  #endregion

  #region State

    /// <summary>
    /// The progress of an operation of unknown length.
    /// </summary>
    protected int progressStep;
    /// <summary>
    /// The current action.
    /// </summary>
    protected ProgressAction currentAction;
    /// <summary>
    /// Index of the current part of a multi-part operation, used to scale reports when unit is
    /// non-zero.
    /// </summary>
    protected int progressPos;
    /// <summary>
    /// Number of parts. Kept at least one above progressPos by ReportProgressDetailed and reset to
    /// 1 after each operation.
    /// </summary>
    protected int progressMax;
    /// <summary>
    /// Text passed with every callback, such as the recipients of the message being sent or an
    /// error code.
    /// </summary>
    protected string progressInfo;
    /// <summary>
    /// Passed with every callback. Set on send failures and cleared before each new message.
    /// </summary>
    protected Exception lastException;

  #endregion

  #region RegEx
    /// <summary>
    /// A match string for phone numbers with at least eight digits.
    /// </summary>
    protected const string PhoneNumberPattern = @"\d\d\d\d\d\d\d\d+";
  #endregion

  #region Converted Keys

    /// <summary>
    /// Stores the association of the old key and the new key.
    /// </summary>
    public Dictionary<string, string> ConvertedKeys => convertedKeys;

    /// <summary>
    /// Applied by LoadKeys when reading key files. Each entry maps a stored key to the key that
    /// replaces it.
    /// </summary>
    private Dictionary<string, string> convertedKeys = new Dictionary<string, string>();

  #endregion

    #endregion
  }
}
