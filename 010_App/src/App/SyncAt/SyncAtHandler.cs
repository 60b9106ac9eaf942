using System;
using System.Collections; using System.Text.RegularExpressions;
using App.Configuration; using App.Contacts;

namespace App.SyncAt
{
  public class SyncAtHandler /* SYNCAT configuration parameters for SAMSUNG mobiles */
  {
    protected App.Device.SyncAtDriver Driver;     /*the driver that use this configuration*/
    protected IConfigStore IniConfig;    /*the SYNCAT section of the configuration file*/
    protected Hashtable ExtensionTable;
    protected int PacketSizeValue;
    protected bool WaitAckFlag;

    public SyncAtHandler(App.Device.SyncAtDriver iDriver)
    {
      Driver=iDriver;
      IniConfig=((SmartConnect.PhoneDriver)Driver).IniFile.GetSectionOrEmpty("SYNCAT");
      PacketSizeValue=1024;
      WaitAckFlag=true;
    }

    /*
     * @return true before running an activity
     */
    public bool Prepare(/*@null@*/ AtChannel iChannel)
    {
      // The extension table is rebuilt on every call. This always reports success, and the channel
      // is not used.
      LoadExtensions();
      return true;
    }
    /* the configuration file for the driver*/
    public IConfigStore ConfigSource
    {
      get
      {
        return IniConfig;
      }
    }
    /* wait ack between packects ? */
    public bool WaitAck
    {
      get
      {
        return WaitAckFlag;
      }
      set
      {
        WaitAckFlag=value;
      }
    }
    /* size of packets */
    public int PacketSize
    {
      get
      {
        return PacketSizeValue;
      }
      set
      {
        PacketSizeValue=value;
      }
    }


    public int FindIndexByExtension(string ext)
    {
      foreach(ExtensionEntry r in ExtensionTable.Values)
      {
        // The stored extension is compared without regard to case, as the table keys are. A null
        // ext throws here, and so does any call before LoadExtensions has run.
        if (string.Equals(r.Extension, ext.ToLower(), StringComparison.InvariantCultureIgnoreCase))
            return r.Index;
      }
      return -1;
    }

    /* restore the formats listed in SAMSUNG_FMT from the configuration.*/  
    protected void LoadExtensions()
    {
      Match Mat;
      // Keys are compared without regard to case, so "JPG" and "jpg" share one entry.
      ExtensionTable=new Hashtable(System.StringComparer.InvariantCultureIgnoreCase);
      string SFMT=IniConfig.GetStringOrDefault("SAMSUNG_FMT","");
      // Each run of word characters in SAMSUNG_FMT names one format. An empty or missing setting
      // leaves the table empty, and every lookup then returns -1.
      for(Mat=Regex.Match(SFMT,@"[\w\d]+") ; Mat.Success ; Mat=Mat.NextMatch())
        ParseExtension(Mat.Value);
    }
    /*
      parse the SSGFMT_ line of a format : <INDEX>:<EXT>...
    */
    protected void ParseExtension(string iType)
    {
      ExtensionEntry BDIS= new ExtensionEntry();
      string s=IniConfig.GetStringOrDefault("SSGFMT_"+iType,"");
    // Only the leading "<index>:<ext>" part is used. Anything after the extension is captured but
    // not stored. A line that does not start with digits and a colon is skipped silently.
    Match Mat=Regex.Match(s,@"^(?<id>\d+):(?<ext>[\w\d]+)(?<others>.*)");
      if( Mat.Success )
      {
        BDIS.Index=int.Parse(Mat.Groups["id"].Value);
        BDIS.Extension=Mat.Groups["ext"].Value;
        // When two formats declare the same extension, the first one read wins and later ones are
        // ignored.
        if (!ExtensionTable.ContainsKey(BDIS.Extension)) ExtensionTable.Add(BDIS.Extension,BDIS);
      }
    }
    protected class ExtensionEntry
    {
      public int Index;
      public string Extension;
    }

  }

} /*end of namespace*/
