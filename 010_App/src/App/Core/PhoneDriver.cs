/*
 * Driver for phones reached over AT channels, with an optional Bluetooth OBEX channel. When a
 * Bluetooth channel is initialized it gets an OBEX-backed file system. Any other channel runs the
 * base initialization and, if sync is supported, a PhoneSyncClient plus optional services:
 * calendar, vCard, MMS sending and storage, file system and photos. Each service is kept only when
 * its own start-up call succeeds. Those services and SyncCategory read the client back through
 * SyncAT, so the client must exist before they are built. The driver also maps the phone's numeric
 * error codes to error classes and texts.
 */
using System;
using App.Storage;
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Modem;
using App.Obex;
using App.Obex2;
using App.Phonebook;
using App.SyncAt;
using CellBroadcast;
using CiscoVpn;
using CountedFields;
using Devices;
using DriveSwitching;

namespace App.Core
{
    public class SyncClientDriver : AtDriver
    {
        /// <summary>
        /// Set only when a Bluetooth channel is initialized, and exposed through the SyncObex
        /// property.
        /// </summary>
        protected App.Storage.SyncObex ObexSync;

        /// <summary>
        /// Null when sync is not supported or its initialization failed. GetCategory and the
        /// channel open and close hooks test it.
        /// </summary>
        protected PhoneSyncClient SyncTransport;

        protected IMmsStorage MmsStorage;

        protected IPhotoStorage PhotoStore;

        /// <summary>
        /// Holds either the OBEX file system from a Bluetooth channel or the sync-category file
        /// system. The AT path builds one only while this is null, so whichever mounts first is
        /// kept.
        /// </summary>
        protected IFileSystem FileStore;

        public static SmartConnect.PhoneDriver CreateInstance()
        {
            // The factory passes no ini file to the base driver.
            return new SyncClientDriver(null);
        }

        protected SyncClientDriver(IniFile iDrvFile)
            : base(iDrvFile)
        {
            //  nothing!
        }

        /// <summary>
        /// Bluetooth channels are ignored here. With a sync client, opening an AT channel syncs the
        /// default category in place of the base behaviour; without one, the base handler runs.
        /// </summary>
        public override void OnChannelOpened(Channel iChannel)
        {
            if (iChannel.GetType() != typeof(BluetoothChannel))
            {
                if (SyncTransport != null)
                {
                    SyncTransport.SyncDefaultCategory((AtChannel)iChannel);

                }
                else
                {
                    base.OnChannelOpened(iChannel);
                }
            }
        }

        /// <summary>
        /// Mirrors OnChannelOpened: on close, the sync client clears all recorded changes instead
        /// of the base handler running.
        /// </summary>
        public override void OnChannelClosed(Channel iChannel)
        {
            if (iChannel.GetType() != typeof(BluetoothChannel))
            {
                if (SyncTransport != null)
                {
                    SyncTransport.ClearAllChanges((AtChannel)iChannel);

                }
                else
                {
                    base.OnChannelClosed(iChannel);
                }
            }
        }

        /// <summary>
        /// Bluetooth socket ports get the OBEX-capable channel, and every other transport uses the
        /// base channel type.
        /// </summary>
        protected override Channel CreateChannel(DeviceCatalog.Port iPortInfo)
        {
            if (iPortInfo.Transport == DeviceCatalog.TransportKind.BTSocket)
            {
                return new BluetoothChannel(this, iPortInfo);
            }
            else
            {
                return base.CreateChannel(iPortInfo);
            }
        }

        protected override void InitChannel(Channel iChannel)
        {
            if (iChannel.GetType() == typeof(BluetoothChannel))
            {
                ObexSync = new App.Storage.SyncObex(this);

                // The main ini section gives the path flags, with defaults of false for absolute
                // paths and true for parent-level paths. They are set before ReadDeviceInfo and
                // the mount use this object.
                ObexSync.AbsPathSupport = iniFile.MainSection.GetBoolOrDefault("OBEX_ABSOLUTE_PATH_SUPPORT", false);

                ObexSync.ParentLevelPathSupport = iniFile.MainSection.GetBoolOrDefault("OBEX_PARENT_LEVEL_PATH_SUPPORT", true);

                // The file system is tried only when device info can be read, and it is discarded
                // if the mount fails.
                if (ObexSync.ReadDeviceInfo(iChannel, iniFile.MainSection))
                {
                    FileStore = new ObexFileSystem(this, ObexSync, iniFile.MainSection);

                    if (!FileStore.Mount(iChannel))
                    {
                        FileStore = null;
                    }
                }
            }
            else
            {
                // The base initialization runs first, and OutphoneSupported is tested only after
                // it.
                base.InitChannel(iChannel);

                if (OutphoneSupported)
                {
                    // This must be assigned before the services below are built, because their
                    // constructors read it back through SyncAT.
                    SyncTransport = new PhoneSyncClient(this);

                    // A non-AT channel or a failed Initialize goes to the else branch, which
                    // clears SyncTransport so a client that did not initialize is not exposed.
                    if ((iChannel is AtChannel) && SyncTransport.Initialize((AtChannel)iChannel))
                    {
                        // Each service is built only if it is not already present, so a repeated
                        // initialization keeps the services that worked and retries the others.
                        if (veventApi == null)
                        {
                            veventApi = new VCalendarSyncHandler(this, iniFile.MainSection, "VEVENT");

                            if (!veventApi.Open(iChannel))
                            {
                                veventApi = null;
                            }
                        }

                        if (vtodoApi == null)
                        {
                            vtodoApi = new VCalendarSyncHandler(this, iniFile.MainSection, "VTODO");

                            if (!vtodoApi.Open(iChannel))
                            {
                                vtodoApi = null;
                            }
                        }

                        if (phoneVCardApi == null)
                        {
                            phoneVCardApi = new VCardSyncHandler(this, iniFile.MainSection);

                            if (!phoneVCardApi.Initialize(iChannel))
                            {
                                phoneVCardApi = null;
                            }
                        }

                        if (mmsSendApi == null)
                        {
                            // The sender reads its command texts and timeouts from the SYNCAT
                            // section.
                            mmsSendApi = new MmsSender(this, iniFile.GetSection("SYNCAT"));

                            if (!mmsSendApi.Start(iChannel))
                            {
                                mmsSendApi = null;
                            }
                            else
                            {
                                // mmsSendReady becomes true only after Start has confirmed the MMS
                                // send command.
                                mmsSendReady = true;
                            }
                        }

                        if (MmsStorage == null)
                        {
                            MmsStorage = new Devices.MmsStorage(this);

                            if (!MmsStorage.Enable(iChannel))
                            {
                                MmsStorage = null;
                            }
                        }

                        // Skipped when a Bluetooth channel has already provided an OBEX file
                        // system.
                        if (FileStore == null)
                        {
                            FileStore = new SyncFileSystem(this, iniFile.GetSection("SYNCAT"));

                            if (!FileStore.Mount(iChannel))
                            {
                                FileStore = null;
                            }
                        }

                        if (PhotoStore == null)
                        {
                            // Photos come only from the PICTURES category. GetCategory returns
                            // null when that category is unsupported, which leaves PhotoStore
                            // null.
                            SyncCategory r = GetCategory("PICTURES", null);

                            if (r != null)
                            {
                                PhotoStore = new PhotoStorage(r);
                            }
                        }

                    }
                    else
                    {
                        SyncTransport = null;
                    }

                    if (contactApi != null)
                    {
                        // An ini value takes precedence. Otherwise numbers count as encoded when
                        // there is no sync client or its version is below 300, so version 250
                        // gives true and version 300 gives false.
                        contactApi.PhoneNumbersAreEncoded = (iniFile.MainSection.GetBoolOrDefault("OBBEMEX_PHONE_NUMBERS_ENCODED", SyncTransport == null || SyncTransport.Version < 300));
                    }
                }
                else
                {
                    SyncTransport = null;
                }
            }
        }

        public override FileErrorCode GetErrorClass(int iError)
        {
            // Listed codes get a fixed class and all others go to the base driver. For example,
            // 65524 and 65525, which GetErrorText describes as unsupported object format and type,
            // both map to EINVAL.
            switch (iError)
            {
                case 65503:
                case 65529:
                case 65504:
                case 65534:
                case 65004:
                    return FileErrorCode.ENOMEM;

                case 65524:
                case 65525:
                    return FileErrorCode.EINVAL;

                case 65511:
                case 65012:
                    return FileErrorCode.EBUSY;

                default:
                    return base.GetErrorClass(iError);
            }
        }

        public override string GetErrorText(int iError)
        {
            // Texts for the phone's sync and MMS error codes. 65509 and 65535 share the same text,
            // and unlisted codes get the base driver's text.
            switch (iError)
            {
                case 65533:
                    return "write error";
                case 65532:
                    return "read error";
                case 65531:
                    return "too many opened sessions";
                case 65530:
                    return "unknown session";
                case 65529:
                    return "too many (sub-)objects";
                case 65528:
                    return "object unknown";
                case 65527:
                    return "wap communication aborted";
                case 65526:
                    return "read error in multimedia processing";
                case 65525:
                    return "object type not supported";
                case 65524:
                    return "object format not supported";
                case 65523:
                    return "not enough memory for object upload";
                case 65522:
                    return "invalid object size";
                case 65521:
                    return "empty object";
                case 65534:
                    return "error allocating memory";
                case 65001:
                    return "network problem";
                case 65002:
                    return "MMS id is free";
                case 65003:
                    return "Wap session has been stopped";
                case 65004:
                    return "MMS Memory full";
                case 65005:
                    return "Message too big";
                case 65006:
                    return "MMS Pdu is corrupted";
                case 65007:
                    return "MMS header pdu is corrupted";
                case 65008:
                    return "MMS impossible to delete";
                case 65009:
                    return "MMS not sendable";
                case 65010:
                    return "MMS monitor error";
                case 65011:
                    return "MMS sending failed";
                case 65012:
                    return "MMS session busy";

                case 65501:
                    return "UnsupportedType";
                case 65502:
                    return "EmptyObject";
                case 65503:
                    return "TooManyObjects";
                case 65504:
                    return "MemoryFull";
                case 65505:
                    return "unknown object";
                case 65506:
                    return "no activity log";

                case 65507:
                    return "reading error";
                case 65508:
                    return "writing error";
                case 65509:
                    return "invalid parameters";
                case 65510:
                    return "operation aborted by user";
                case 65511:
                    return "mobile busy";
                case 65512:
                    return "invalid index";

                case 65535:
                    return "invalid parameters";

                default:
                    return base.GetErrorText(iError);
            }
        }

        public override IMmsStorage MmsStorageApi
        {
            get
            {
                return MmsStorage;
            }
        }

        /// <summary>
        /// Returns null when there is no sync client or the phone does not support the named
        /// category. Each call builds a new SyncCategory, so capabilities loaded on one instance
        /// are not shared with another.
        /// </summary>
        public SyncCategory GetCategory(string iCategory, string iContent)
        {
            if (SyncTransport == null)
            {
                return null;
            }

            SyncCategory r = new SyncCategory(this, iCategory, iContent);

            if (!r.IsSupported())
            {
                return null;
            }
            else
            {
                return r;
            }
        }

        public override IPhotoStorage PhotoApi
        {
            get
            {
                return PhotoStore;
            }
        }

        public override IFileSystem FileSystemApi
        {
            get
            {
                return FileStore;
            }
        }

        /// <summary>
        /// The sync client used by MmsSender, MmsStorage, SyncCategory and the file system code. It
        /// stays null until an AT channel with sync support has been initialized.
        /// </summary>
        public PhoneSyncClient SyncAT
        {
            get
            {
                return SyncTransport;
            }
        }

        public App.Storage.SyncObex SyncObex
        {
            get
            {
                return ObexSync;
            }
        }

        /// <summary>
        /// Photo access over one category. The channel of the running call is kept so that Cancel
        /// can abort it from another caller.
        /// </summary>
        protected class PhotoStorage : IPhotoStorage
        {
            private SyncCategory category;

            private AtChannel activeChannel;

            public PhotoStorage(SyncCategory iCat)
            {
                category = iCat;
            }

            public void ListPhotos(Channel iChannel, System.Collections.ArrayList oPhotos)
            {
                // Stays set for the length of the listing, so Cancel and CurrentChannel can see
                // it.
                activeChannel = (AtChannel)iChannel;

                category.GetObjects(iChannel, oPhotos);

                activeChannel = null;
            }

            public void Cancel()
            {
                // The field is copied into a local so the null check and Abort use the same
                // reference. When no call is running, Cancel does nothing.
                AtChannel r = activeChannel;

                if (r != null)
                {
                    r.Abort();
                }
            }

            public Channel CurrentChannel
            {
                get
                {
                    return activeChannel;
                }
            }

            public byte[] ReadPhoto(Channel iChannel, string iId)
            {
                activeChannel = (AtChannel)iChannel;

                // Only the item's primary data is returned.
                byte[] r = category.ReadItem(iChannel, iId).PrimaryData;

                activeChannel = null;

                return r;
            }
        }
    }
}
