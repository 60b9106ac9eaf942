/*
 * Maps a phone's own AT phonebook commands onto the vCard provider interface. ReadCapabilities
 * reads the index range, field length limits and used/total slot counts for memory "ME", and
 * Initialize turns these, along with configured limits, into caps. ListCardIds clears the Contacts
 * cache and fills it slot by slot through ReadEntry, and ReadCardCore builds vCards only from that
 * cache, so a card can be read only after a listing. WriteCardCore and DeleteCard fill
 * configurable command templates that use {placeholder} tokens and check the replies against
 * configurable regexes. Every exchange on the channel happens inside a lock on the channel's
 * SyncRoot.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using App.Configuration; using App.Contacts; using App.Contacts2; using App.Hotspots; using App.Storage;

namespace App.Phonebook
{
  public class PhonebookAdapter : VCardProviderBase // Samsung VCards support.
  {
  /// <summary>
  /// Provides ContactApi, used to select the "ME" memory, and Encoding, used to convert the text
  /// fields of an entry.
  /// </summary>
  protected App.Modem.AtDriver Driver;

  /// <summary>
  /// Keyed by the index string captured from each reply, with ContactRecord values; it is refilled
  /// from scratch on every ListCardIds call.
  /// </summary>
  protected Hashtable Contacts; //So we can easily add or remove cards
  /// <summary>
  /// Filled from the CPBS reply; UsedSlots sets how many entries the listing loop collects before
  /// it stops.
  /// </summary>
  protected int UsedSlots;
  protected int TotalSlots;
  /// <summary>
  /// Index bounds from the CPBR range; MaxIndex is also what MaxSlots reports.
  /// </summary>
  protected int MaxIndex;
  protected int MinIndex;
  protected int MaxNumberLength;
  protected int MaxNameLength;
  protected int ReservedCount;

    public PhonebookAdapter(App.Modem.AtDriver iDriver, IConfigStore iCfg) : base(iCfg)
    {
      Driver=iDriver;
      Contacts=new Hashtable();
    }
    /// <summary>
    /// One parsed phonebook entry, with every field kept as a string; Index doubles as the cache
    /// key and the card id.
    /// </summary>
    public struct ContactRecord
    {
    public string Index;
    public string FirstName;
    public string LastName;
    public string Email;
    public string MobileNumber;
    public string HomeNumber;
    public string WorkNumber;
    public string FaxNumber;
    public string Note;
    }
  
    public override bool Initialize(/*@null@*/ Channel iChannel)
    {
      // Returns false if the base fails or if any step below throws, including a reply that does
      // not match or a config value that int.Parse rejects.
      if(!base.Initialize(iChannel))
        return false;

      try
      {
      ReadCapabilities(iChannel);
      caps.SetMaxLength(ContactCapabilities.ContactField.Name,MaxNameLength);
      caps.SetMaxLength(ContactCapabilities.ContactField.FirstName,MaxNameLength);
      caps.SetMaxLength(ContactCapabilities.ContactField.FullName,0);
      // The defaults are 3 phones, 1 email and a 50-character note. Requiring at least one
      // telephone matches WriteCardCore, which writes nothing for a card without a number.
      caps.SetMaxCount(ContactCapabilities.ContactField.Telephone,int.Parse(config.GetStringOrDefault("VCARD_MAX_PHONE","3")));
      caps.SetMinCount(ContactCapabilities.ContactField.Telephone,1);
      caps.SetMaxCount(ContactCapabilities.ContactField.eMail,int.Parse(config.GetStringOrDefault("VCARD_NBMAX_EMAIL","1")));
      caps.SetMaxLength(ContactCapabilities.ContactField.eMail,MaxNameLength);
      caps.SetMaxLength(ContactCapabilities.ContactField.Note,int.Parse(config.GetStringOrDefault("VCARD_NOTE_LEN","50")));

      caps.SetMaxLength(ContactCapabilities.ContactField.Telephone,MaxNumberLength);
      return true;
      }
      catch
      {
      return false;
      }
    }
    /* upon the info on the phone book location, retrieve the usage. */
    public void ReadCapabilities(Channel iChannel)
    {
      PhonebookApi api=(PhonebookApi)Driver.ContactApi;
      // Selects "ME" first so that the CPBR and CPBS replies describe that memory.
      api.SelectMemory(iChannel,"ME");
      AtChannel channel;
      string infoCommand;
      int timeout;
      string reply,pattern;
      Regex regex;
      Match match;
      lock(iChannel.SyncRoot)
	{
        channel=(AtChannel)iChannel;
        if (channel==null) return ;
      
          infoCommand=config.GetStringOrDefault("AT_INFO","");
          // The AT_INFO command is sent only when configured, and only its OK is checked.
          if (!string.IsNullOrEmpty(infoCommand))
          {
        channel.Query(infoCommand);
        channel.CheckOk();
      }
      
        timeout=int.Parse(config.GetStringOrDefault("CPBR_Q_TO","10000"));
        reply=channel.SendCommand(config.GetStringOrDefault("CPBR_Q_CMD","AT+CPBR=?"),timeout);
        // With the default pattern, the reply "+CPBR: (1-500),40,20" gives MinIndex 1, MaxIndex
        // 500, MaxNumberLength 40 and MaxNameLength 20. The parentheses are optional, and the
        // anchors require the reply to be exactly that line.
        pattern=config.GetStringOrDefault("CPBR_Q_REP","^\\+CPBR:\\s*\\(?(?<minindex>\\d+)-(?<maxindex>\\d+)\\)?,(?<maxnumlen>\\d+),(?<maxnamelen>\\d+)$");
        regex=new Regex(pattern);
        match=regex.Match(reply);
        if (!match.Success) throw channel.CreateErrorFromReply(reply);
        MinIndex=int.Parse(match.Groups["minindex"].Value);
        MaxIndex=int.Parse(match.Groups["maxindex"].Value);
        MaxNumberLength=int.Parse(match.Groups["maxnumlen"].Value);
        MaxNameLength=int.Parse(match.Groups["maxnamelen"].Value);
        try
        {
          // The trailing OK is consumed, and its failure is ignored because the values are already
          // parsed.
          channel.CheckOk();
        }
        catch
        {}
      
        reply=channel.Query(config.GetStringOrDefault("CPBS_Q2_CMD","AT+CPBS?"));
        // CPBS_Q2_REP has no default and must define groups named used and total; {activemem}
        // becomes "ME". If a group is missing, its empty value makes int.Parse throw.
        pattern=config.GetStringOrDefault("CPBS_Q2_REP","");
        pattern=pattern.Replace("{activemem}","ME");
        regex=new Regex(pattern);
        match=regex.Match(reply);
        if (!match.Success) throw channel.CreateErrorFromReply(reply);
        // For example, if the pattern captures used=120, the listing stops after 120 cached
        // entries even if MaxIndex is 500.
        UsedSlots=int.Parse(match.Groups["used"].Value);
        TotalSlots=int.Parse(match.Groups["total"].Value);
        try
        {
          channel.CheckOk();
        }
        catch
        {}
      }
    }
    /* add a info to a list uppon an at+spbr */
    public void ReadEntry(Channel iChannel,int IndexId,ref Hashtable eventObjects)
    {
    AtChannel channel;
    int timeout;
    string command;
    string replyPattern;
    string reply;
    Regex regex;
    Match match;
    ContactRecord MyContactInfos;
      lock(iChannel.SyncRoot)
	{
      channel=(AtChannel)iChannel;
      if(channel!=null)
      {
        
      // The timeout is a fixed 20 s, unlike the configurable timeouts of the other commands.
      timeout=20000;
      command=config.GetStringOrDefault("SPBR_CMD","AT+SPBR={index}");
      replyPattern=config.GetStringOrDefault("SPBR_REP","");
      regex=new Regex(replyPattern);
      // With the default template, IndexId 7 gives "AT+SPBR=7".
      command=command.Replace("{index}",IndexId.ToString());
      // Aborting is checked before sending, after a match and at the end; the exception unwinds
      // the whole ListCardIds loop.
      if(iChannel.Aborting)
        throw new GsmOtherException();
      reply=channel.SendCommand(command,timeout);
    
      int errorCode;
      // A null reply or one that parses as an error code throws, and the OK that follows is
      // awaited for only 100 ms.
      if ((reply==null)||(channel.TryParseError(reply,out errorCode)))
        throw channel.CreateErrorFromReply(reply);
      channel.CheckOkWithTimeout(100);
      
      // SPBR_REP has no default. A reply that does not match adds nothing, so the slot is skipped,
      // and any group the pattern lacks yields an empty string.
      match=regex.Match(reply);
      if(match.Success)
      {
        if(iChannel.Aborting)
          throw new GsmOtherException();
        MyContactInfos=new ContactRecord();
        MyContactInfos.Index=match.Groups["index"].Value;
        // Each text character is turned back into a byte through EncodingBase.Byte and then
        // decoded with the driver's encoding, which reverses what WriteCardCore does. Numbers are
        // kept as raw text.
        MyContactInfos.LastName=Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(match.Groups["nom"].Value));
        MyContactInfos.FirstName=Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(match.Groups["prenom"].Value));
        MyContactInfos.Email=Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(match.Groups["email"].Value));
        MyContactInfos.Note=Driver.Encoding.GetString(DriveSwitching.EncodingBase.Byte.GetBytes(match.Groups["note"].Value));
        MyContactInfos.MobileNumber=match.Groups["number"].Value;
        MyContactInfos.HomeNumber=match.Groups["numberhome"].Value;
        MyContactInfos.WorkNumber=match.Groups["numberwork"].Value;
        MyContactInfos.FaxNumber=match.Groups["numberfax"].Value;
        // If an index appears twice, the first record stays.
        if (!eventObjects.Contains(MyContactInfos.Index))
          eventObjects.Add(MyContactInfos.Index,MyContactInfos);
      }
      if(iChannel.Aborting)
        throw new GsmOtherException();
      }
    }
      }

    /* list cards in the address book */
    public override void ListCardIds(Channel iChannel,ArrayList oIds)
    {
      if(Contacts==null)
        return;

      // Clearing first keeps entries deleted on the phone from lingering in the cache.
      Contacts.Clear();

      // Reads the capabilities again so that UsedSlots and the index range reflect the phone's
      // current state.
      ReadCapabilities((Channel)(AtChannel)iChannel);

      lock(iChannel.SyncRoot)
	{
        AtChannel channel=(AtChannel)iChannel;
        if(channel!=null)
        {
          // The loop stops at MaxIndex or once UsedSlots entries are cached. For example, with
          // range 1-500, UsedSlots 3 and entries at 2, 5 and 9, it reads slots 1 through 9 only.
          for(int IDx=MinIndex;((IDx<=MaxIndex)&&(Contacts.Count<UsedSlots))
             ;IDx++)
          {
            ReadEntry(iChannel,IDx,ref Contacts);
            iChannel.ReportProgress(Contacts.Count,UsedSlots);
          }

          foreach(string s in Contacts.Keys)
          {
            // The ids come out in Hashtable order, not index order.
            oIds.Add(s);
          }
        }
      }
    }

    /* load a contact and return it. */
    public override VCard ReadCardCore(Channel iChannel,string iId)
    {
      // Only ids cached by the last ListCardIds are found; any other id returns null.
      if(null!=Contacts && true==Contacts.Contains(iId))
      {
        ContactRecord sgPhonebookRecord=(ContactRecord)Contacts[iId];
        VCard vCard=new VCard();
        vCard.AddField(new VCardField("N",sgPhonebookRecord.LastName+"\u0001"+sgPhonebookRecord.FirstName));
     if(String.IsNullOrEmpty(sgPhonebookRecord.MobileNumber)==false)
     {
       // Each non-empty number becomes a TEL field whose first property, CELL, HOME, WORK or FAX,
       // tells WriteCardCore which slot it goes back to.
       VCardField MyPropertyViewer=new VCardField("TEL",sgPhonebookRecord.MobileNumber);
       vCard.AddField(MyPropertyViewer);
       MyPropertyViewer.AddProperty(new VCardProperty("CELL"));
     }
     if(String.IsNullOrEmpty(sgPhonebookRecord.HomeNumber)==false)
     {
       VCardField MyPropertyViewer=new VCardField("TEL",sgPhonebookRecord.HomeNumber);
       vCard.AddField(MyPropertyViewer);
       MyPropertyViewer.AddProperty(new VCardProperty("HOME"));
     }
     if(String.IsNullOrEmpty(sgPhonebookRecord.WorkNumber)==false)
     {
       VCardField MyPropertyViewer=new VCardField("TEL",sgPhonebookRecord.WorkNumber);
       vCard.AddField(MyPropertyViewer);
       MyPropertyViewer.AddProperty(new VCardProperty("WORK"));
     }
     if(String.IsNullOrEmpty(sgPhonebookRecord.FaxNumber)==false)
     {
       VCardField MyPropertyViewer=new VCardField("TEL",sgPhonebookRecord.FaxNumber);
       vCard.AddField(MyPropertyViewer);
       MyPropertyViewer.AddProperty(new VCardProperty("FAX"));
     }
     if(String.IsNullOrEmpty(sgPhonebookRecord.Email)==false)
     {
       VCardField MyPropertyViewer=new VCardField("EMAIL",sgPhonebookRecord.Email);
       vCard.AddField(MyPropertyViewer);
     }
     if(String.IsNullOrEmpty(sgPhonebookRecord.Note)==false)
     {
       VCardField MyPropertyViewer=new VCardField("NOTE",sgPhonebookRecord.Note);
       vCard.AddField(MyPropertyViewer);
     }
     return vCard;
    }
    return null;
    }
    private byte[] WrapWithDelimiters(byte[] buff)
    {
      // When both configured bytes are 0, the buffer is returned as it is. Otherwise it is copied
      // between them and grows by two: with first 2 and last 3, "AB" becomes [2,65,66,3]. If only
      // one byte is configured, the other end gets 0.
      if(config.ReadInt("CONTACT_FIRST_CHAR",0)==0 && config.ReadInt("CONTACT_LAST_CHAR",0)==0 )
      {
      return buff;
      }
      byte[] BF=new byte[buff.Length + 2];
      BF[0]=(byte)config.ReadInt("CONTACT_FIRST_CHAR",0);
      int o=0;
      for( ; o<buff.Length ; o++)
      {
        BF[o + 1]=buff[o];
      }
      BF[o + 1]=(byte)config.ReadInt("CONTACT_LAST_CHAR",0);
      return BF;
    }
    /* Save a contact on the device or create a new one, and return its id. */
    public override string WriteCardCore(Channel iChannel,VCard iCard,string iId)
    {
    string line;
    string[] nameParts;
    string lastName,firstName,note;
    byte[] lastNameBytes,firstNameBytes,noteBytes;
    string email;
    string cellNumber;
    string homeNumber,workNumber;
    string faxNumber;
    VCardField[] phones;
    VCardProperty phoneType;
    int timeout;
    PhonebookApi api;
    AtChannel channel;
    Match match;
    if (iCard!=null)
    {
    
      line=iCard.GetText("N");
      nameParts=line.Split('\u0001');
      lastName="";
      firstName="";
      if (nameParts.Length>1)
      {
       lastName=nameParts[0];
       firstName=nameParts[1];
      }
      else
      { lastName=line; }      
    
      note="";
      // The loop calls the same GetText each time, so note ends up as the NOTE text, or empty when
      // there is no NOTE field.
      foreach(VCardField field in iCard.GetFields("NOTE"))
      {
        note=iCard.GetText("NOTE");
      }
    
      // Lengths are taken after wrapping, so {nomlen} counts the delimiter bytes too.
      lastNameBytes=WrapWithDelimiters(Driver.Encoding.GetBytes(lastName));
      firstNameBytes=WrapWithDelimiters(Driver.Encoding.GetBytes(firstName));

      // CR and LF are stripped so the note cannot break the single-line command.
      note=note.Replace("\r","");
      note=note.Replace("\n","");
      noteBytes=WrapWithDelimiters(Driver.Encoding.GetBytes(note));
      
      email="";
      foreach(VCardField field in iCard.GetFields("EMAIL"))
      {
        email=iCard.GetText("EMAIL");
      }
      
      cellNumber="";
      homeNumber="";
      workNumber="";
      faxNumber="";
      // Each number's first property picks its slot, and the first number of each type wins. A
      // number whose slot is taken, or that has an unknown type, fills the first free slot among
      // cell, home and work. For example, CELL a, CELL b, WORK c gives cell a, home b, work c. Any
      // number beyond those overwrites fax, so the last such number is kept.
      phones=iCard.GetFields("TEL");
      if (phones.Length > 0)
      {
        foreach(VCardField phone in phones) 
        {
          phoneType=null;
          if (phone.Properties.Count > 0)
          {
            phoneType=phone.Properties[0] as VCardProperty;
          }
          if (phoneType != null)
          {
            if (phoneType.Name=="CELL" && cellNumber=="")
            {
              cellNumber=phone.Text;
            }
            else if (phoneType.Name=="HOME" && homeNumber=="")
            {
              homeNumber=phone.Text;
            }
            else if (phoneType.Name=="WORK" && workNumber=="")
            {
              workNumber=phone.Text;
            }
            else if (phoneType.Name=="FAX" && faxNumber=="")
            {
              faxNumber=phone.Text;
            }
            else if (cellNumber=="")
            {
              cellNumber=phone.Text;
            }
            else if (homeNumber=="")
            {
              homeNumber=phone.Text;
            }
            else if (workNumber=="")
            {
              workNumber=phone.Text;
            }
            else
            {
              faxNumber=phone.Text;
            }
          }
          else
          {
            if (cellNumber=="")
              cellNumber=phone.Text;
            else if (homeNumber=="")
              homeNumber=phone.Text;
            else if (workNumber=="")
              workNumber=phone.Text;
            else
              faxNumber=phone.Text;
          }
        }
      }

      // A card with no number returns "" without writing anything.
      if (cellNumber=="" && homeNumber=="" && workNumber=="" && faxNumber=="")
        return "";
      
      if (config.GetBoolOrDefault("SPBW_DELETE_BEFORE_WRITE",false))
      {
        // DeleteCard takes the channel lock itself, so it runs before this method locks.
        if (iId!=null)
          DeleteCard(iChannel,iId);
      }

      lock(iChannel.SyncRoot)
	{
        timeout=config.ReadInt("SPBW_REP_TO",6000);
        api=(PhonebookApi)Driver.ContactApi;
        api.SelectMemory(iChannel,"ME");
        channel=(AtChannel)iChannel;
        line=config.GetStringOrDefault("SPBW_CMD","");
        // New cards are sent with index 0, and their id must then come from the reply's index
        // group.
        if (iId==null)
          line=line.Replace("{index}","0");
        else
          line=line.Replace("{index}",iId);
        line=line.Replace("{prenomlen}",firstNameBytes.Length.ToString());
        line=line.Replace("{prenom}",DriveSwitching.EncodingBase.Byte.GetString(firstNameBytes));
        line=line.Replace("{nomlen}",lastNameBytes.Length.ToString());
        line=line.Replace("{nom}",DriveSwitching.EncodingBase.Byte.GetString(lastNameBytes));
        line=line.Replace("{email}",DriveSwitching.EncodingBase.Byte.GetString(Driver.Encoding.GetBytes(email)));
        line=line.Replace("{notelen}",noteBytes.Length.ToString());
        line=line.Replace("{note}",DriveSwitching.EncodingBase.Byte.GetString(noteBytes));
        line=line.Replace("{number}",cellNumber);
        line=line.Replace("{numberhome}",homeNumber);
        line=line.Replace("{numberwork}",workNumber);
        line=line.Replace("{numberfax}",faxNumber);
        // Uses 145, the GSM type of address for international numbers, when the number contains
        // '+', and 129 otherwise.
        line=line.Replace("{numtype1}",(cellNumber.IndexOf("+")==-1)?"129":"145");
        line=line.Replace("{numtype2}",(homeNumber.IndexOf("+")==-1)?"129":"145");
        line=line.Replace("{numtype3}",(workNumber.IndexOf("+")==-1)?"129":"145");
        line=line.Replace("{numtype4}",(faxNumber.IndexOf("+")==-1)?"129":"145");
        string reply;
        reply=channel.SendCommand(line,timeout);
        // SPBW_REP is a regex that may match anywhere in the reply. When it is set to anything
        // other than "OK", the trailing OK is read separately.
        match=Regex.Match(reply,config.GetStringOrDefault("SPBW_REP","OK"));
        if (match.Success)
        {
          if (config.GetStringOrDefault("SPBW_REP","OK")!="OK") channel.CheckOk();
          // The id from the reply is preferred, then the id passed in. A new card whose reply has
          // no index group falls through to "".
          if (match.Groups["index"].Value!="")
          {
            return match.Groups["index"].Value;
          }
          else if(iId!=null)
          {
            return iId;
          }
        }
      else throw channel.CreateErrorFromReply(reply); }
      }
    // "" means that no card was written or that no id is known.
    return "";
    }

    public override void DeleteCard(Channel iChannel,string iId)
    {
    int timeout;
    PhonebookApi api;
    AtChannel channel;
    string command;
    string reply;
      // A null or empty id is ignored without contacting the phone.
      if (iId==null || iId=="") return;

      lock(iChannel.SyncRoot)
	{
      timeout=config.ReadInt("SPBW_REMOVEREP_TO",6000);
      api=(PhonebookApi)Driver.ContactApi;
      api.SelectMemory(iChannel,"ME");
      channel=(AtChannel)iChannel;
      command=config.GetStringOrDefault("SPBW_REMOVECMD","AT+SPBW={index}");
      // With the default template, id 12 gives "AT+SPBW=12".
      command=command.Replace("{index}",iId);
      reply=channel.SendCommand(command,timeout);
      if (!Regex.Match(reply,config.GetStringOrDefault("SPBW_REMOVEREP","OK")).Success) throw channel.CreateErrorFromReply(reply);
      string removeReply = config.GetStringOrDefault("SPBW_REMOVEREP","OK");
        // With a non-default reply pattern, the trailing OK is awaited for 1 s, and any failure is
        // ignored.
        if (removeReply!="OK") 
        {
          try{channel.CheckOkWithTimeout(1000);}
          catch{}
      }
    }
  }
      
  
  public override int MaxSlots
  {
    get
    {
      // Reports the highest index from the CPBR range, which is 0 until ReadCapabilities has run;
      // for a range starting at 1, this equals the slot count.
      return MaxIndex;
    }
  }


  } 
} /*end of namespace*/
