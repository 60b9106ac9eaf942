/*
 * Manages a device's phonebook memories through AT commands whose text, timeouts and reply
 * patterns come from the config store. Start builds one MemoryStore per name in CTC_MEM and,
 * unless initialization is delayed, queries their capacities; otherwise EnsureInitialized runs
 * that query on first use and throws when it failed. MemoryStore's device operations lock the
 * channel's SyncRoot and call SelectMemory, which records the channel as CurChannel and switches
 * memory. They then talk through CurChannel and call ClearChannel when done. A MemoryStore keeps
 * its loaded ContactRecords plus a usedSlots array indexed by slot id minus minIndex, which load,
 * create, save and remove keep in step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Modem;
using App.Storage;
using AutoClickHazardousDevice;
using CellBroadcast;
using SmartConnect;
using Encoding = DriveSwitching.EncodingBase;

namespace App.Hotspots
{
  public class PhonebookApi : ContactApiBase
  {

    /// <summary>
    /// Set once the memory query has run or been deferred, so EnsureInitialized does not query
    /// again.
    /// </summary>
    protected bool isInitialized;
    /// <summary>
    /// Result of the memory query; when false, EnsureInitialized throws on each call.
    /// </summary>
    protected bool isReady;
    protected AtDriver driver;
    protected IConfigStore config;
    protected string currentMode;
    /// <summary>
    /// Maps each name from CTC_MEM to its MemoryStore; GetMemory looks names up here after MEM_
    /// remapping.
    /// </summary>
    protected Hashtable memories;
    /// <summary>
    /// Channel of the operation in progress: set by SelectMemory, reset to null by ClearChannel,
    /// aborted by ReleaseChannel.
    /// </summary>
    protected AtChannel currentChannel;
    /// <summary>
    /// Set from outside; together with a UCS2 channel it makes numbers go through the driver
    /// encoding instead of plain text.
    /// </summary>
    protected bool phoneNumbersEncoded;
    /// <summary>
    /// Loaded from CTC_REMOVE_PLUS in Start; strips '+' from encoded numbers and from additional
    /// numbers when writing.
    /// </summary>
    protected bool removePlusForIntl;

    // Classes protegidas onde são guardados os dados que serão instanciados para os atributos de cada item

    #region ClassDefinition

    protected class ContactRecord : Contact
    {
      /// <summary>
      /// Group, AdditionalNumber, Text and Email turn null into an empty string, while Name and
      /// Number may return null.
      /// </summary>
      private string contactName = null;
      private string mNumber;
      private int mId;
      private string mGroup = null;
      private string mAdditionalNumber = null;
      private string mText = null;
      private string mEmail = null;
      private bool mHidden = false;

      public ContactRecord()
      {
      }

      public string Name
      {
        get
        { return contactName; }
        set
        { this.contactName = value; }
      }

      public int Id
      {
        get
        { return mId; }
        set
        { mId = value; }
      }

      public string Number
      {
        get
        { return mNumber; }
        set
        { this.mNumber = value; }
      }

      public string Group
      {
        get
        {
          if (mGroup != null) return mGroup;
          else return "";
        }
        set
        { mGroup = value; }
      }

      public string AdditionalNumber
      {
        get
        { if (mAdditionalNumber != null) return mAdditionalNumber; return ""; }
        set
        { mAdditionalNumber = value; }
      }

      public string Text
      {
        get
        { if (mText != null) return mText; return ""; }
        set
        { mText = value; }
      }

      public string Email
      {
        get
        { if (mEmail != null) return mEmail; return ""; }
        set
        { mEmail = value; }
      }

      public bool Hidden
      {
        get
        { return mHidden; }
        set
        { mHidden = value; }
      }

      public override string ToString()
      {
        return contactName + " " + mNumber;
      }
    }

    protected class MemoryStore : IPhonebook
    {

      /// <summary>
      /// Contacts loaded or created in this memory; usedSlots marks the same ids by their offset
      /// from minIndex.
      /// </summary>
      protected ArrayList contacts;
      /// <summary>
      /// One flag per slot, indexed by id - minIndex; LoadContacts allocates it, so it is null
      /// until contacts are loaded.
      /// </summary>
      protected bool[] usedSlots;
      protected IConfigStore config;
      protected PhonebookApi api;
      protected string name;
      /// <summary>
      /// minIndex..maxIndex is the inclusive slot range from the capacity query; both stay 0 after
      /// Reset until ReadCapacity succeeds.
      /// </summary>
      protected int minIndex;
      protected int maxIndex;
      protected int maxNumLen;
      protected int maxNameLen;
      protected int maxDigitsInNumber;
      protected int maxUnicodeNameLen;
      protected int maxBytes;
      protected int maxGroupLen;
      protected int maxTextLen;
      protected int maxEmailLen;
      protected int maxAdditionalNumLen;
      protected AtDriver driver;

      public MemoryStore(PhonebookApi iApi, string iName, AtDriver iDriver, IConfigStore iCfg)
      {
        driver = iDriver;
        contacts = new ArrayList();
        config = iCfg;
        name = iName;
        api = iApi;
        Reset();
      }

      /// <summary>
      /// Clears the loaded contacts and zeroes the capacity fields; maxUnicodeNameLen, maxBytes and
      /// usedSlots keep their values.
      /// </summary>
      public void Reset()
      {
        contacts.Clear();
        minIndex = 0;
        maxIndex = 0;
        maxNumLen = 0;
        maxNameLen = 0;
        maxGroupLen = 0;
        maxTextLen = 0;
        maxEmailLen = 0;
        maxAdditionalNumLen = 0;
      }


      /// <summary>
      /// Selects this memory, sends the range query and fills the capacity fields from the reply
      /// groups. The optional groups glength, slength and elength turn on the group, text and email
      /// extensions that SaveContact writes.
      /// </summary>
      public void ReadCapacity(Channel iChannel)
      {
        Monitor.Enter(iChannel.SyncRoot);
        try
        {
          Reset();
          api.SelectMemory(iChannel, name);
          int timeout = int.Parse(config.GetStringOrDefault("CPBR_Q_TO", "10000"));
          string reply = api.CurChannel.SendCommand(config.GetStringOrDefault("CPBR_Q_CMD", "AT+CPBR=?"), timeout);
          // The default pattern reads a reply such as +CPBR: (1-250),40,18 into minindex 1,
          // maxindex 250, maxnumlen 40 and maxnamelen 18.
          Regex r = new Regex(config.GetStringOrDefault("CPBR_Q_REP", @"^\+CPBR:\s*\(?(?<minindex>\d+)-(?<maxindex>\d+)\)?,(?<maxnumlen>\d+),(?<maxnamelen>\d+)$"));
          Match m = r.Match(reply);
          if (!m.Success) throw api.CurChannel.CreateErrorFromReply(reply);

          minIndex = int.Parse(m.Groups["minindex"].Value);
          maxIndex = int.Parse(m.Groups["maxindex"].Value);
          // Caps the top index, so a reported range of 1-100000 becomes 1-65535; this also bounds
          // the usedSlots array.
          if (maxIndex > 65535) maxIndex = 65535;
          if (minIndex > maxIndex) throw api.CurChannel.CreateErrorFromReply(reply);
          maxNumLen = int.Parse(m.Groups["maxnumlen"].Value);
          maxNameLen = int.Parse(m.Groups["maxnamelen"].Value);
          // A key such as CTC_FORCE_TEL_LEN_SM overrides the reported number length for that
          // memory.
          maxNumLen = config.GetIntOrDefault(String.Format("CTC_FORCE_TEL_LEN_{0}", name), maxNumLen);
          maxUnicodeNameLen = config.GetIntOrDefault("CPBW_MAX_UNICODE_CHARS_" + name, 99);
          // With maxnamelen 18 and no override, maxBytes is 36.
          maxBytes = config.GetIntOrDefault("CPBW_MAX_BYTES_" + name, 2 * maxNameLen);

          if (m.Groups["glength"].Success)
          {
            maxGroupLen = int.Parse(m.Groups["glength"].Value);
          }
          else
          {
            maxGroupLen = 0;
          }
          if (m.Groups["slength"].Success)
          {
            maxTextLen = int.Parse(m.Groups["slength"].Value);
            if (maxTextLen > 0)
            {
              // The additional number shares the main number's length limit, and only when the
              // text field is supported.
              maxAdditionalNumLen = maxNumLen;
            }
            else
            {
              maxAdditionalNumLen = 0;
            }
          }
          else
          {
            maxTextLen = 0;
            maxAdditionalNumLen = 0;
          }
          if (m.Groups["elength"].Success)
          {
            maxEmailLen = int.Parse(m.Groups["elength"].Value);
          }
          else
          {
            maxEmailLen = 0;
          }
          api.CurChannel.CheckOk();
        }
        finally
        {
          // Runs on both success and failure, so CurChannel is released before the lock is
          // dropped.
          api.ClearChannel();
          Monitor.Exit(iChannel.SyncRoot);
        }
      }

      /// <summary>
      /// Turns one read reply into a ContactRecord through named groups. It throws when the reply
      /// does not match and returns null when codeop is 81; groups the pattern lacks give empty
      /// strings.
      /// </summary>
      protected ContactRecord ParseContact(string iReply, Regex iRegex, bool iNumIsUnicode)
      {
        Match m = iRegex.Match(iReply);
        if (!m.Success)
        {
          throw api.CurChannel.CreateErrorFromReply(iReply);
        }

        if (m.Groups["codeop"].Success &&
            m.Groups["codeop"].Value == "81") // empty slot
        {
          return null;
        }

        ContactRecord c = new ContactRecord();
        c.Id = int.Parse(m.Groups["id"].Value);
        bool binHexName = config.GetBoolOrDefault("CONTACT_BINHEX_NAME", false);
        if (binHexName)
        {
          // With CONTACT_BINHEX_NAME the name field holds hex text, which is turned into bytes
          // before the driver encoding reads it.
          c.Name = driver.Encoding.GetString(Encoding.BinHex.GetBytes(m.Groups["name"].Value));
        }
        else
        {
          c.Name = driver.Encoding.GetString(Encoding.Byte.GetBytes(m.Groups["name"].Value));
        }

        if (iNumIsUnicode)
        {
          c.Number = driver.Encoding.GetString(Encoding.Byte.GetBytes(m.Groups["number"].Value));
        }
        else
        {
          c.Number = m.Groups["number"].Value;
        }
        // Type 145 marks an international number, so a missing leading '+' is added: 12345 becomes
        // +12345.
        if (m.Groups["numtype"].Value == "145" && c.Number.IndexOf('+') != 0)
        {
          c.Number = "+" + c.Number;
        }
        c.Hidden = m.Groups["hidden"].Value == "1";
        c.AdditionalNumber = m.Groups["adnumber"].Value;
        if (m.Groups["adtype"].Value == "145" && c.AdditionalNumber.IndexOf('+') != 0)
        {
          c.AdditionalNumber = "+" + c.AdditionalNumber;
        }
        c.Text = m.Groups["adtext"].Value;
        c.Text = driver.Encoding.GetString(Encoding.Byte.GetBytes(c.Text));
        c.Group = m.Groups["group"].Value;
        c.Group = driver.Encoding.GetString(Encoding.Byte.GetBytes(c.Group));
        c.Email = m.Groups["email"].Value;
        c.Email = driver.Encoding.GetString(Encoding.Byte.GetBytes(c.Email));
        return c;
      }

      /// <summary>
      /// Rebuilds the contact list and usedSlots for this memory. With CPBR_MULTIPLE it sends one
      /// ranged read that streams a line per contact until OK; otherwise it reads one index at a
      /// time.
      /// </summary>
      public void LoadContacts(Channel iChannel)
      {
        api.EnsureInitialized(iChannel);
        Monitor.Enter(iChannel.SyncRoot);
        try
        {
          try
          {
            int i = 0;
            int code;
            contacts.Clear();
            // With range 1-250 this gives 250 flags, and slot id 7 sits at index 6.
            usedSlots = new bool[maxIndex - minIndex + 1];
            api.SelectMemory(iChannel, name);
            api.CurChannel.ReportProgress(0, 1 + maxIndex - minIndex, 100, 0);
            // Numbers are decoded through the driver encoding only when the channel uses UCS2 and
            // numbers are flagged as encoded.
            bool numIsUnicode = api.CurChannel.Ucs2Encoding ? api.PhoneNumbersAreEncoded : false;
            // recupera agenda telefone
            string at = config.GetStringOrDefault("CPBR_CMD", "AT+CPBR={minindex},{maxindex}");
            int timeout = int.Parse(config.GetStringOrDefault("CPBR_TO", "10000"));
            Regex r = new Regex(config.GetStringOrDefault("CPBR_REP", @"^\+CPBR:\s*(?<id>\d+),""?(?<number>[^"",]*)""?,(?<numtype>\d*),""?(?<name>[^"",]*)""?"));

            // verifica se esta funcionalidade é suportada no telemovel
            if (config.IsTrue("CPBR_MULTIPLE"))
            {
              at = at.Replace("{minindex}", minIndex.ToString());
              at = at.Replace("{maxindex}", maxIndex.ToString());
              // phones sometimes need a forced recall to encoding prior to reading contacts
              if (config.GetBoolOrDefault("CSCS_FORCERECALL", false) || api.CurChannel.CurrentEncoding != driver.Encoding)
              {
                // The driver charset is set again when CSCS_FORCERECALL asks for it or when the
                // channel is on another encoding.
                api.CurChannel.SetCharset(driver.Encoding.BodyName);
              }
              string reply = api.CurChannel.SendCommand(at, timeout);
              int err = -1;
              // CPBR_SKIP_ERROR names an error code that is skipped instead of failing; with no
              // key, err stays -1.
              string strErr = config.GetStringOrDefault("CPBR_SKIP_ERROR", "");
              if (strErr != "")
              {
                err = Convert.ToInt32(strErr);
              }
              if (api.CurChannel.TryParseError(reply, out code) && code == err)
              {
                // A first reply carrying the skip code is treated as an empty range, so the loop
                // below does not run.
                reply = "OK";
              }
              // Each reply line is one contact until the bare OK; lines with the skip code are
              // ignored and reading goes on.
              while (reply != "OK")
              {
                ContactRecord c = null;

                if (api.CurChannel.Aborting) throw new GsmOtherException();

                if (!(api.CurChannel.TryParseError(reply, out code) && code == err))
                {
                  c = ParseContact(reply, r, numIsUnicode);
                  if (c != null)
                  {
                    contacts.Add(c);
                    usedSlots[c.Id - minIndex] = true;
                    // Progress counts loaded contacts against the slot count, not the lines read.
                    api.CurChannel.ReportProgress(++i, 1 + maxIndex - minIndex, 100, 0);
                  }
                }
                reply = api.CurChannel.ReadNonNullReply(timeout);
              }
            }
            else
            {
              // como é certo que esta funcionalidade não vai funcionar e vai em time out... substituímos
              // por uma que talvez funcione
              string subreply;
              // Reads the memory status to learn how many slots are filled, so probing can stop
              // early.
              subreply = api.CurChannel.Query(config.GetStringOrDefault("CPBS_Q2_CMD", "AT+CPBS?"));
              string x = config.GetStringOrDefault("CPBS_Q2_REP", ".*");
              // {activemem} is replaced by this memory's name; the default .* has no used group,
              // so every index is probed.
              x = x.Replace("{activemem}", name);
              Regex rsub = new Regex(x);
              Match msub = rsub.Match(subreply);
              int used = 0;
              bool haveUsed = msub.Success && msub.Groups["used"].Success;
              if (haveUsed)
              {
                used = int.Parse(msub.Groups["used"].Value); //this is a guess
                if (msub.Groups["total"].Success) int.Parse(msub.Groups["total"].Value); //this is a guess
              }
              api.CurChannel.CheckOk();
              // Without a used count the loop probes every index. With one it stops early when the
              // loaded count reaches the used count.
              for (int atIndex = minIndex; (atIndex <= maxIndex) && (!haveUsed || contacts.Count < used); atIndex++)
              {
                // Turns the range command into a single-index read: AT+CPBR={minindex},{maxindex}
                // becomes AT+CPBR=5 for index 5.
                string thisat = at.Replace("{minindex}", atIndex.ToString());
                thisat = thisat.Replace(",{maxindex}", "");
                // We assume one contact per read, this is what this code is done for anyway, so ...
                string reply = api.CurChannel.SendCommand(thisat, timeout);
                if (!api.CurChannel.TryParseError(reply, out code) && reply != "OK")
                {
                  ContactRecord c = ParseContact(reply, r, numIsUnicode);
                  // Ids already marked are skipped, so a slot returned twice is added once.
                  if (c != null && !usedSlots[c.Id - minIndex])
                  {
                    contacts.Add(c);
                    usedSlots[c.Id - minIndex] = true;
                  }
                  // Reads and discards the line that follows the contact entry.
                  reply = api.CurChannel.ReadNonNullReply(timeout);
                }
                else // probably an empty contact
                {
                  if (api.CurChannel.TryParseError(reply, out code)) //sadly, we cannot be more specific
                  {
                    api.CurChannel.CheckOkWithTimeout(1000);
                  }
                }
                api.CurChannel.ReportProgress(++i, 1 + maxIndex - minIndex, 100, 0);
                if (api.CurChannel.Aborting) throw new GsmOtherException();
              }
            }
          }
          finally
          {
            // Reports completion even when loading fails or is aborted.
            api.CurChannel.ReportProgress(1 + maxIndex - minIndex, 1 + maxIndex - minIndex);
            api.ClearChannel();
          }
        }
        finally
        {
          Monitor.Exit(iChannel.SyncRoot);
        }
      }

      /// <summary>
      /// Deletes a loaded contact by writing its slot with only the id. A contact not in this
      /// memory's list is ignored, and no command is sent.
      /// </summary>
      public virtual void RemoveContact(Channel iChannel, Contact iContact)
      {
        api.EnsureInitialized(iChannel);
        Monitor.Enter(iChannel.SyncRoot);
        try
        {
          ContactRecord c = (ContactRecord)iContact;
          if (!contacts.Contains(c))
          {
            return;
          }
          api.SelectMemory(iChannel, name);
          string at = config.GetStringOrDefault("CPBD_CMD", "AT+CPBW={id}");
          at = at.Replace("{id}", c.Id.ToString());
          int timeout = int.Parse(config.GetStringOrDefault("CPBD_TO", "-1"));
          string reply = api.CurChannel.SendCommand(at, timeout);
          if (!Regex.Match(reply, config.GetStringOrDefault("CPBD_REP", "OK")).Success) throw api.CurChannel.CreateErrorFromReply(reply);

          // CPBD_EXT_REP, when set, requires a second reply line that matches it before the
          // removal counts.
          string extended = config.GetStringOrDefault("CPBD_EXT_REP", "");
          if (extended != "")
          {
            reply = api.CurChannel.ReadNonNullReply(timeout);
            if (!Regex.Match(reply, extended).Success) throw api.CurChannel.CreateErrorFromReply(reply);
          }

          // CPBD_EXT_TO, when set, waits that long for one more line and ignores any failure,
          // draining a trailing reply.
          timeout = config.GetIntOrDefault("CPBD_EXT_TO", -1);
          if (timeout != -1)
          {
            try
            {
              api.CurChannel.ReadNonNullReply(timeout);
            }
            catch { }
          }
          // Local state changes only after the device accepted the delete, so a failed command
          // leaves the contact listed.
          usedSlots[c.Id - minIndex] = false;
          contacts.Remove(c);
        }
        finally
        {
          api.ClearChannel();
          Monitor.Exit(iChannel.SyncRoot);
        }
      }

      /// <summary>
      /// Wraps the name bytes in CONTACT_FIRST_CHAR and CONTACT_LAST_CHAR; with both 0 the buffer
      /// is returned as is. If only one is set, the other end still gets a zero byte: first 34 and
      /// last 0 turn {65,66} into {34,65,66,0}.
      /// </summary>
      private byte[] FormatByteArray(byte[] buff)
      {
        if (config.GetIntOrDefault("CONTACT_FIRST_CHAR", 0) == 0 && config.GetIntOrDefault("CONTACT_LAST_CHAR", 0) == 0)
          return buff;

        byte[] buffFormated = new byte[buff.Length + 2];

        buffFormated[0] = (byte)config.GetIntOrDefault("CONTACT_FIRST_CHAR", 0);

        int i = 0;
        for (; i < buff.Length; i++) buffFormated[i + 1] = buff[i];

        buffFormated[i + 1] = (byte)config.GetIntOrDefault("CONTACT_LAST_CHAR", 0);

        return buffFormated;
      }

      /// <summary>
      /// Writes a contact to its slot with CPBW_CMD, filling {id}, {number}, {numtype}, {name},
      /// {namelen} and {extended}. With CPBW_AUTOID and a free slot, the device picks the id, and
      /// the id in the reply is stored back on the contact.
      /// </summary>
      public virtual void SaveContact(Channel iChannel, Contact iContact)
      {
        api.EnsureInitialized(iChannel);
        Monitor.Enter(iChannel.SyncRoot);
        try
        {
          api.SelectMemory(iChannel, name);
          ContactRecord c = (ContactRecord)iContact;

          iContact.Name = ConvertSpecificChars(iContact.Name);

          // usedSlots is read at the contact's id, so the id must lie in minIndex..maxIndex and
          // contacts must have been loaded.
          if ((config.GetStringOrDefault("CPBW_DELETE_BEFORE_WRITE", "FALSE") == "TRUE") &&
              usedSlots[iContact.Id - minIndex])
          {
            // delete contact when updating it. this is needed by some ekgs800 phones
            string atdelete = config.GetStringOrDefault("CPBD_CMD", "AT+CPBW={id}");
            atdelete = atdelete.Replace("{id}", c.Id.ToString());
            api.CurChannel.SendCommand(atdelete, int.Parse(config.GetStringOrDefault("CPBD_TO", "-1")));
          }

          string at = config.GetStringOrDefault("CPBW_CMD", "AT+CPBW={id},\"{number}\",{numtype},\"{name}\"");

          if ((config.GetStringOrDefault("CPBW_AUTOID", "FALSE") == "TRUE") && !usedSlots[iContact.Id - minIndex])
          {
            // force AUTOID writing by making sure id is 0
            at = at.Replace("{id}","0");
          }
          else
          {
            at = at.Replace("{id}", c.Id.ToString());
          }
          // 129 is the plain number type and 145 the international one; a '+' anywhere in the
          // number selects 145.
          at = at.Replace("{numtype}", c.Number.IndexOf("+") == -1 ? "129" : "145");

          if (api.PhoneNumbersAreEncoded)
          {
            string num = c.Number;
            if (api.RemovePlusForIntl) num = num.Replace("+", "");
            // Numbers longer than maxNumLen are cut: with a limit of 4, 123456 becomes 1234.
            if (num.Length > maxNumLen) num = num.Substring(0, maxNumLen);
            byte[] buff = api.driver.Encoding.GetBytes(num);
            at = at.Replace("{number}", Encoding.Byte.GetString(buff));
          }
          else // numbers are not encoded 
          {
            string num = c.Number;
            if (num.Length > maxNumLen) num = num.Substring(0, maxNumLen);
            at = at.Replace("{number}", num);
          }

          string displayName = c.Name;
          bool force_cyr = false;
          bool force_gsm = false;

          if (!api.CurChannel.Ucs2Encoding) displayName = displayName.Replace('"', '\'');
          displayName = displayName.Replace('ç', 'c');
          // The name is cut to maxNameLen characters before any encoding is chosen.
          if (displayName.Length > maxNameLen) displayName = displayName.Substring(0, maxNameLen);

          // Only names longer than maxUnicodeNameLen are checked here. A name that does not
          // survive a GSM round trip is transliterated; if that also fails, it is cut to
          // maxUnicodeNameLen and the GSM fallback below is ruled out.
          if (maxUnicodeNameLen > 0 && displayName.Length > maxUnicodeNameLen)
          {
            if (displayName != Encoding.GSM.GetString(Encoding.GSM.GetBytes(displayName)))
            {
              // try preferred transliteration first
              string transname = LogEncoder.Transliterate(displayName);
              if (transname != Encoding.GSM.GetString(Encoding.GSM.GetBytes(transname)))
              { // handle it elsewere or truncate it
                displayName = displayName.Substring(0, maxUnicodeNameLen);
                force_gsm = true;
              }
              else
              {
                displayName = transname;
              }
            }
            // When UCS2 would need more than maxBytes at two bytes per character, the name is sent
            // in GSM instead: 20 characters need 40 bytes, over a limit of 36.
            if (!force_gsm && api.CurChannel.Ucs2Encoding && displayName.Length * 2 > maxBytes)
            {
              force_cyr = true;
            }
          }
          byte[] uncoded = null;
          if (force_cyr)
          {
            // only force to GSM if needed 
            if (api.CurChannel.CurrentEncoding != Encoding.GSM) // forced change
            {
              api.CurChannel.SetCharset(Encoding.GSM.BodyName);
            }
            uncoded = Encoding.GSM.GetBytes(displayName);
          }
          else
          {
            // only force to the driver encoding if needed 
            if (api.CurChannel.CurrentEncoding != driver.Encoding) // forced change
            {
              api.CurChannel.SetCharset(driver.Encoding.BodyName);
            }
            uncoded = api.driver.Encoding.GetBytes(displayName);
          }

          bool binHexName = config.GetBoolOrDefault("CONTACT_BINHEX_NAME", false);
          if (binHexName)
          {
            at = at.Replace("{name}", Encoding.BinHex.GetString(FormatByteArray(uncoded)));
          }
          else
          {
            at = at.Replace("{name}", Encoding.Byte.GetString(FormatByteArray(uncoded)));
          }
          // {namelen} is the length of the encoded name before the first and last bytes are added.
          at = at.Replace("{namelen}", Encoding.Byte.GetString(uncoded).Length.ToString());

          string extended = "";
          // Extended fields are built only when the capacity reply gave a group length. Their
          // order is group, additional number and its type, text, email and hidden flag.
          if (maxGroupLen > 0)
          {
            extended += ",";
            if (!string.IsNullOrEmpty(c.Group))
            {
              extended += "\"";
              if (api.CurChannel.Ucs2Encoding)
              {
                byte[] buff = Encoding.UCS2.GetBytes(c.Group);
                extended += Encoding.GSM.GetString(buff);
              }
              else
              {
                extended += c.Group;
              }
              extended += "\"";
            }

            string anum = c.AdditionalNumber;
            if (maxAdditionalNumLen > 0 && !string.IsNullOrEmpty(anum))
            {
              extended = extended + ",\"" + (api.RemovePlusForIntl ? anum.Replace("+", "") : anum) +
                "\"," + (anum.IndexOf("+") == -1 ? "129" : "145");
            }
            else
            {
              extended += ",,";
            }

            extended += ",";
            if (maxTextLen > 0 && !string.IsNullOrEmpty(c.Text))
            {
              extended += "\"";
              if (api.CurChannel.Ucs2Encoding)
              {
                byte[] buff = Encoding.UCS2.GetBytes(c.Text);
                extended += Encoding.GSM.GetString(buff);
              }
              else
              {
                extended += c.Text;
              }
              extended += "\"";
            }

            extended += ",";
            if (maxEmailLen > 0 && !string.IsNullOrEmpty(c.Email))
            {
              extended += "\"";
              if (api.CurChannel.Ucs2Encoding)
              {
                byte[] buff = Encoding.UCS2.GetBytes(c.Email);
                extended += Encoding.GSM.GetString(buff);
              }
              else
              {
                extended += c.Email;
              }
              extended += "\"";
            }
            extended = extended + "," + (c.Hidden ? "1" : "0");
          }
          // With every field empty and hidden off, the text is ,,,,,,0, and it is dropped
          // entirely.
          if (extended == ",,,,,,0") extended = string.Empty;
          at = at.Replace("{extended}", extended);
          int timeout = int.Parse(config.GetStringOrDefault("CPBW_TO", "-1"));
          string reply = api.CurChannel.SendCommand(at, timeout);
          bool reuse_id = usedSlots[iContact.Id - minIndex];
          bool autoid = config.GetStringOrDefault("CPBW_AUTOID", "FALSE") == "TRUE";
          // The auto-id branch applies only when the slot was free; the reply is expected to carry
          // the new id.
          if (config.GetStringOrDefault("CPBW_AUTOID", "FALSE") == "TRUE" && !usedSlots[iContact.Id - minIndex])
          {
            Match matchid = Regex.Match(reply, config.GetStringOrDefault("CPBW_REP", @"^(\+CPBW:\s*)?(?<id>\d+)"));
            if (!matchid.Success)
            {
              // not all operators follow the protocol
              usedSlots[c.Id - minIndex] = true;
              // Marking the slot used first makes the nested SaveContact take the non-auto branch
              // and write to the contact's own id.
              api.CurChannel.CheckOk();
              SaveContact(iChannel, iContact);
            }
            else
            {
              c.Id = int.Parse(matchid.Groups["id"].Value);
            }
          }
          else
          {
            if (!Regex.Match(reply, config.GetStringOrDefault("CPBW_REP", "OK")).Success) throw api.CurChannel.CreateErrorFromReply(reply);
            if (config.GetBoolOrDefault("CPBW_REP_STIPOK", false)) api.CurChannel.CheckOk();
          }
          // Same optional wait as after a delete: one extra line is read, and any failure is
          // ignored.
          timeout = config.GetIntOrDefault("CPBW_EXT_TO", -1);
          if (timeout != -1)
          {
            try
            {
              api.CurChannel.ReadNonNullReply(timeout);
            }
            catch { }
          }
        }
        finally
        {
          api.ClearChannel();
          Monitor.Exit(iChannel.SyncRoot);
        }
      }

      /// <summary>
      /// Builds a contact in the first free slot, or at the requested id when it is in range, then
      /// saves it and records it locally. Returns null when the memory already holds as many
      /// contacts as it has slots.
      /// </summary>
      public virtual Contact CreateContact(Channel iChannel, string iName, string iNumber, string iId, string usimGroup, string usimNumber2, string usimEMail, string usimNotes)
      {
        api.EnsureInitialized(iChannel);
        Monitor.Enter(iChannel.SyncRoot);
        try
        {
          // With slots 1-250, a count of 250 exceeds 249, so no contact is created.
          if (contacts.Count > maxIndex - minIndex)
          {
            return null;
          }

          ContactRecord c;
          c = new ContactRecord();
          int id = 0;
          // Finds the first false flag: if index 3 is the first free one, the id is minIndex + 3.
          for (id = 0; usedSlots[id]; id++) ;
          if (iName.Length > maxNameLen) iName = iName.Substring(0, maxNameLen);

          if (((AtChannel)iChannel).GsmEncoding)
          {
            while (Encoding.GSM.GetByteCount(iName) > maxNameLen) iName = iName.Substring(0, iName.Length - 1);
          }

          if (iNumber.Length > maxNumLen) iNumber = iNumber.Substring(0, maxNumLen);

          if (string.IsNullOrEmpty(iId))
          {
            c.Id = id + minIndex;
          }
          else
          {
            c.Id = int.Parse(iId);
            // An out-of-range requested id falls back to the first free slot.
            if (c.Id < minIndex || c.Id > maxIndex)
            {
              c.Id = id + minIndex;
            }
          }
          c.Name = iName;
          c.Number = iNumber;
          c.AdditionalNumber = usimNumber2;
          c.Email = usimEMail;
          c.Group = usimGroup;
          c.Text = usimNotes;
          SaveContact(iChannel, c);
          // Runs only after a successful save and uses c.Id, which an auto-id save may have
          // replaced with the device's id.
          usedSlots[c.Id - minIndex] = true;
          contacts.Add(c);
          return c;
        }
        finally
        {
          Monitor.Exit(iChannel.SyncRoot);
        }
      }

      /// <summary>
      /// With MUST_CONVERT_SPECIFIC_CHARS, maps the listed lower-case accented letters one for one
      /// to plain letters, so the length is kept. Other characters, including upper-case forms,
      /// pass through unchanged.
      /// </summary>
      private string ConvertSpecificChars(string iName)
      {
        if (String.IsNullOrEmpty(iName)) return iName;

        if (config.GetBoolOrDefault("MUST_CONVERT_SPECIFIC_CHARS", false))
        {
          if (Log.IsDebug) Log.LogDebug("ConvertSpecificChars: Convert specific chars in {0}.", new object[] { iName });

          StringBuilder sb = new StringBuilder(iName.Length); // must have enough capacity to fit name
          char c = ' ';
          foreach (char temp in iName)
          {
            c = temp;
            switch (c)
            {
              case 'ą':
                {
                  sb.Append('a');
                  break;
                }
              case 'ć':
                {
                  sb.Append('c');
                  break;
                }
              case 'ę':
                {
                  sb.Append('e');
                  break;
                }
              case 'ł':
                {
                  sb.Append('l');
                  break;
                }
              case 'ń':
                {
                  sb.Append('n');
                  break;
                }
              case 'ó':
                {
                  sb.Append('o');
                  break;
                }
              case 'ś':
                {
                  sb.Append('s');
                  break;
                }
              case 'ż':
                {
                  sb.Append('z');
                  break;
                }
              case 'ź':
                {
                  sb.Append('z');
                  break;
                }
              // Aliases
              case 'ç':
                {
                  sb.Append('c');
                  break;
                }
              case 'à':
                {
                  sb.Append('a');
                  break;
                }
              default:
                {
                  sb.Append(c);
                  break;
                }
            }
          }

          if (Log.IsDebug) Log.LogDebug("ConvertSpecificChars: Converted chars: {0}.", new object[] { sb });

          return sb.ToString();
        }
        else
        {
          return iName;
        }
      }

      public override string ToString()
      {
        return Name;
      }

      #region Properties
      /// <summary>
      /// Gets the list of contacts in this memory.
      /// </summary>
      public Contact[] Contacts
      {
        get { return (Contact[])contacts.ToArray(typeof(Contact)); }
      }

      public int MaxContacts
      {
        // The range is inclusive at both ends: 1-250 gives 250.
        get { return maxIndex - minIndex + 1; }
      }

      /// <summary>
      /// Gets the name (at mnemonic) for this memory.
      /// </summary>
      public string Name
      {
        get { return name; }
      }

      public virtual void Invalidate()
      {
        // Clearing the name makes IsValid false; Detach calls this for every memory.
        name = null;
      }

      public virtual bool IsValid
      {
        get
        {
          return name != null;
        }
      }

      /// <summary>
      /// Gets max length for contact name.
      /// </summary>
      public int MaxNameLen
      {
        get { return maxNameLen; }
      }

      /// <summary>
      /// Gets max number (as in maximum number of unicode chararcters) for contact name.
      /// </summary>
      public int MaxUnicodeNameLen
      {
        get { return maxUnicodeNameLen; }
      }

      /// <summary>
      /// Gets max length for contact phone number.
      /// </summary>
      public int MaxNumLen
      {
        get { return maxNumLen; }
      }

      /// <summary>
      /// Gets max number of digits allowed in a contact phone number.
      /// </summary>
      public int MaxDigitsInNumber
      {
        get { return maxDigitsInNumber; }
      }

      /// <summary>
      /// Gets max length for contact group (AT+CPBW extension).
      /// </summary>
      public int MaxGroupLen
      {
        get { return maxGroupLen; }
      }

      /// <summary>
      /// Gets max length for contact extended text field (AT+CPBW extension).
      /// </summary>
      public int MaxTextLen
      {
        get { return maxTextLen; }
      }

      /// <summary>
      /// Gets max length for contact email address (AT+CPBW extension).
      /// </summary>
      public int MaxEmailLen
      {
        get { return maxEmailLen; }
      }

      /// <summary>
      /// Gets max length for contact additional number (AT+CPBW extension).
      /// </summary>
      public int MaxAdditionalNumLen
      {
        get { return maxAdditionalNumLen; }
      }
      #endregion
    }

    #endregion

    public PhonebookApi(AtDriver iDriver, IConfigStore iCfg)
    {
      driver = iDriver;
      config = iCfg;
      currentMode = "";
      memories = new Hashtable();
    }

    /// <summary>
    /// Runs the memory query at most once; later calls only report its failure as
    /// GsmUnknownException.
    /// </summary>
    public void EnsureInitialized(Channel iChannel)
    {
      if (!isInitialized)
      {
        isInitialized = true;
        // isReady is true before the query so that calls made during it, such as SelectMemory from
        // ReadCapacity, do not throw.
        isReady = true;
        isReady = QueryMemories(iChannel);
      }
      if (!isReady)
      {
        throw new GsmUnknownException();
      }
    }

    /// <summary>
    /// Reads each memory's capacity, using the list the device offers, or every configured memory
    /// when the list query answers with an error. Capacity errors are swallowed per memory, and the
    /// result is false only when no memory is configured.
    /// </summary>
    protected virtual bool QueryMemories(Channel iChannel)
    {
      AtChannel c = (AtChannel)iChannel;
      if (memories.Count == 0)
      {
        return false;
      }

      c.WaitPhoneReadyWithPrefix("CTCAPI_");
      int cpbsq;
      string response = "";
      string at = config.GetStringOrDefault("CPBS_Q_CMD", "AT+CPBS=?");
      // The memory-list reply is cached per command on the driver, so a later initialization
      // reuses it without asking the device.
      bool cached = ((PhoneDriver)driver).ATCommandsCache.IsCached(at);
      if (!cached)
      {
        response = c.Query(at);
        ((PhoneDriver)driver).ATCommandsCache.StoreValue(at, response);
      }
      else
      {
        response = ((PhoneDriver)driver).ATCommandsCache.GetCachedValue(at);
      }

      // Test for phone saying "YOU CAN JUST OPEN ONE MEMORY" when queried for available ones
      if (c.TryParseError(response, out cpbsq))
      {
        // Each configured memory is tried in turn; a failure to select or read one does not stop
        // the others.
        foreach (string s in memories.Keys)
        {
          try
          {
            MemoryStore m = (MemoryStore)GetMemory(s);
            if (m != null)
            {
              try
              {
                m.ReadCapacity(iChannel);
              }
              catch (GsmErrorException) { }
            }
          }
          catch (GsmErrorException)
          {
            continue;
          }
        }
      }
      else
      {
        // A cached reply means no command was sent, so a trailing OK is read only after a live
        // query.
        if (!cached)
        {
          c.CheckOk();
        }
        // The default pattern picks each quoted word, so ("SM","ME","ON") yields SM, ME and ON.
        // Names that are not configured give null from GetMemory and are skipped.
        Regex r = new Regex(config.GetStringOrDefault("CPBS_Q_REP", "\"(?<mem>\\w+)\""));
        for (Match m = r.Match(response); m.Success; m = m.NextMatch())
        {
          MemoryStore mem = (MemoryStore)GetMemory(m.Groups["mem"].Value);
          if (mem != null)
          {
            try
            {
              mem.ReadCapacity(iChannel);
            }
            catch (GsmErrorException) { }
          }
        }
      }
      return (memories.Count > 0);
    }

    /// <summary>
    /// Rebuilds the memory table from CTC_MEM (default SM,ME, split into word runs). It then
    /// queries capacities at once, or with DELAYED_CTCAPI leaves that to EnsureInitialized and
    /// returns true.
    /// </summary>
    public bool Start(Channel iChannel)
    {
      AtChannel c = (AtChannel)iChannel;
      removePlusForIntl = config.GetBoolOrDefault("CTC_REMOVE_PLUS", false);
      memories.Clear();
      string list = config.GetStringOrDefault("CTC_MEM", "SM,ME");
      Regex r = new Regex(@"\w+");
      for (Match m = r.Match(list); m.Success; m = m.NextMatch())
      {
        // A name repeated in CTC_MEM makes Hashtable.Add throw.
        memories.Add(m.Value, new MemoryStore(this, m.Value, driver, config));
      }

      if (!config.IsTrue("DELAYED_CTCAPI"))
      {
        isInitialized = true;
        // Set before the query for the same reason as in EnsureInitialized, so nested SelectMemory
        // calls do not throw.
        isReady = true;
        return QueryMemories(iChannel);
      }

      return true;
    }


    public void ReleaseChannel()
    {
      AtChannel c = currentChannel;
      if (c != null)
      {
        c.Abort();
      }
    }

    public void ClearChannel()
    {
      currentChannel = null;
    }

    public void SelectMemory(Channel iChannel, string iMode)
    {
      EnsureInitialized(iChannel);
      // The driver is taken from the channel, replacing the one given at construction or cleared
      // by Detach.
      driver = (AtDriver)iChannel.Driver;
      currentChannel = (AtChannel)iChannel;
      // currentMode keeps the empty string set by the constructor, so the select command is sent
      // on each call unless iMode is empty.
      if (iMode != currentMode)
      {
        string at = config.GetStringOrDefault("CPBS_CMD", "AT+CPBS=\"{mem}\"");
        at = at.Replace("{mem}", iMode);
        string reply = currentChannel.Query(at);
        if (!Regex.Match(reply, config.GetStringOrDefault("CPBS_REP", "OK")).Success)
        {
          throw currentChannel.CreateErrorFromReply(reply);
        }
      }
    }

    public IPhonebook GetMemory(string iIndex)
    {
      // A MEM_<name> key redirects a name: MEM_SM set to ME returns the ME store. Unknown names
      // return null.
      IPhonebook m = (IPhonebook)memories[config.GetStringOrDefault("MEM_" + iIndex, iIndex)];

      return m;
    }

    public ICollection Memories
    {
      get
      {
        return memories.Values;
      }
    }

    #region IService Members

    public virtual void Detach()
    {
      // A null driver makes IsValid false until SelectMemory sets a driver again.
      driver = null;

      // clean memories
      foreach (MemoryStore m in memories.Values)
      {
        m.Invalidate();
      }
    }

    public virtual bool IsValid
    {
      get
      {
        return (driver != null);
      }
    }

    public AtChannel CurChannel
    {
      get { return currentChannel; }
    }

    public bool PhoneNumbersAreEncoded
    {
      get
      {
        return phoneNumbersEncoded;
      }
      set
      {
        phoneNumbersEncoded = value;
      }
    }

    public bool RemovePlusForIntl
    {
      get
      {
        return removePlusForIntl;
      }
    }

    #endregion
  }
}
