using App.SyncAt; 
namespace App.Device
{
  public class SyncAtDriver : App.Modem.AtDriver
  {
    protected App.Core.IFileSystem FileSystemBackend;
    public SyncAtHandler SyncHandler;

    /*
     * factory
     */
    public static SmartConnect.PhoneDriver CreateSyncAtDriver()
    {
      // A null driver file is passed. Channel setup happens immediately after construction.
      SyncAtDriver driver=new SyncAtDriver(null);
      driver.InitializeChannels();
      return driver;
    }
    protected SyncAtDriver(App.Configuration.IniFile iDrvFile) : base(iDrvFile)
    {
    }
    /* At register time, set up the phone book, calendar and file system APIs */
    protected override void InitChannel(App.Contacts2.Channel iChannel)
    {
      base.InitChannel(iChannel);
      // The APIs are built only for supported phones. A failed Initialize, Open or Mount leaves
      // that API null, and the other APIs are still tried.
      if (OutphoneSupported)
      {
      // Construct specialized API.

      phoneVCardApi=new App.Phonebook.PhonebookAdapter(this,iniFile.MainSection);
      if (!phoneVCardApi.Initialize(iChannel))
      {
        phoneVCardApi=null;
      }
      veventApi=new App.Obex.EventSyncDriver(this,iniFile.MainSection,"VEVENT");
      if (!veventApi.Open(iChannel))
      {
        veventApi=null;
      }
      //auto detect mobile
      SyncHandler=new SyncAtHandler(this);
      // The file system is mounted only after the SYNCAT formats are loaded, and it receives the
      // same handler.
      if (SyncHandler.Prepare((App.Contacts.AtChannel)iChannel))
      {
        FileSystemBackend=new CiscoVpn.ModemFileSystem(this,SyncHandler,iniFile.GetSectionOrEmpty("SYNCAT"));
        if (!FileSystemBackend.Mount(iChannel))
        {
          FileSystemBackend=null;
        }
      } //end if auto detect mobile
      } //end if has support for mobile
    }

    public SyncAtHandler SyncAT
    {
      get
      {
        return SyncHandler;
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
  } /*end of SyncAtDriver*/
} /*end of namespace*/
