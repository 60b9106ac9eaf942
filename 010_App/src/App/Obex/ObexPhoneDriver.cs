/*
 * Detects at channel registration whether an AT-connected phone also speaks OBEX, and if so builds
 * an OBEX session with a phonebook and a file system on top of it. InitChannel first lets the base
 * AtDriver set up the channel, then checks a configuration flag and OutphoneSupported, then reads
 * device info through the session. When that read succeeds, it copies any non-empty manufacturer
 * and model over the base values and tries to initialize each backend, setting any that fails to
 * null. The API properties return those fields as they are, so callers see null for any service
 * that was not set up. InitChannel does not assign the MMS and photo fields.
 */
namespace App.Obex
{
  public class ObexPhoneDriver : App.Modem.AtDriver
  {
    protected Channels.SiemensSession ObexSession;

    protected DriveSwitching.IMmsStorage MmsStorageBackend;
    protected CiscoVpn.IPhotoStorage PhotoBackend;
    protected App.Core.IFileSystem FileSystemBackend;

    /*
     * factory
     */
    public static SmartConnect.PhoneDriver CreateObexPhoneDriver()
    {
      // The ini file passed is null, and InitializeChannels runs before the driver is returned, so
      // callers get a driver whose channels are already set up.
      ObexPhoneDriver driver=new ObexPhoneDriver(null);
      driver.InitializeChannels();
      return driver;
    }
    protected ObexPhoneDriver(App.Configuration.IniFile iDrvFile) : base(iDrvFile)
    {
    }
    /* At register time, test for ObEx compatibilty */
    protected override void InitChannel(App.Contacts2.Channel iChannel)
    {
      base.InitChannel(iChannel);
      // Both the HAS_OBEX_SUPPORT key (default false) and OutphoneSupported must hold; otherwise
      // ObexSession is set to null and no backend is built.
      bool SupportsObex=iniFile.MainSection.GetBoolOrDefault("HAS_OBEX_SUPPORT",false) && OutphoneSupported;
      if (SupportsObex==true)
      {

      // Construct specialized API.
      ObexSession=new Channels.SiemensSession(this);
      // The name overrides and backends are set up only when the session can read device info from
      // the channel; otherwise the session is dropped to null.
      if (ObexSession.ReadDeviceInfo((App.Contacts.AtChannel)iChannel,iniFile.MainSection))
      {

        // ObEx device.
        if (!string.IsNullOrEmpty(((App.Storage.SyncObex)ObexSession).Manufacturer))
        {
          // Manufacturer is read through the SyncObex view of the session; a null or empty value
          // keeps whatever the base initialization set.
          manufacturer=((App.Storage.SyncObex)ObexSession).Manufacturer;
        }
        if (!string.IsNullOrEmpty(ObexSession.Model))
        {
          model=ObexSession.Model;
        }

        // Absolute paths default to off and parent-level paths default to on; both are set on the
        // session before either backend is constructed.
        ObexSession.AbsPathSupport=iniFile.MainSection.GetBoolOrDefault("OBEX_ABSOLUTE_PATH_SUPPORT",false);
        ObexSession.ParentLevelPathSupport=iniFile.MainSection.GetBoolOrDefault("OBEX_PARENT_LEVEL_PATH_SUPPORT",true);

        phoneVCardApi=new CountedFields.IrmcPhonebook(ObexSession,iniFile.MainSection);
        // A phonebook that fails to initialize is set to null, so the driver exposes no OBEX
        // contact service.
        if (!phoneVCardApi.Initialize(iChannel))
        {
          phoneVCardApi=null;
        }
      
        FileSystemBackend=new Devices.ObexFileSystem(this,ObexSession,iniFile.MainSection);
        // The same applies to the file system: if Mount fails, FileSystemApi returns null.
        if (!FileSystemBackend.Mount(iChannel))
        {
          FileSystemBackend=null;
        }
      }
      else
      {
        // Not ObEx.
        ObexSession=null;
      }
      }
      else
      {
        // Doesnt support ObEx.
        ObexSession=null;
      }
    }

      /*
       * MMS API
       */
      public override DriveSwitching.IMmsStorage MmsStorageApi
      {
        get
        {
          return MmsStorageBackend;
        }
      }
      /*
       * Photo API
       */
      public override CiscoVpn.IPhotoStorage PhotoApi
      {
        get
        {
          return PhotoBackend;
        }
      }
      /*
       * File System API
       */
      public override App.Core.IFileSystem FileSystemApi
      {
        get
        {
          return FileSystemBackend;
        }
      }
    public Channels.SiemensSession SiemensObex
    {
      get
      {
        return ObexSession;
      }
    }
  } /*end of ObexPhoneDriver*/
} /*end of namespace*/
