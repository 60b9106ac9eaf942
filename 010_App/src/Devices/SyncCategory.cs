/*
 * Binds a category name, and optionally a content type used for uploads, to the PhoneSyncClient.
 * Callers can then list, read, upload and delete that category's objects, track its changes, and
 * fetch its capability blob once. The client is taken from the driver when the object is built.
 * With a driver that has no sync client, calls dereference null; GetCategory avoids this by
 * returning null first.
 */
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Storage;
using CellBroadcast;

namespace Devices
{
    public class SyncCategory
    {
        protected string CategoryName;

        /// <summary>
        /// The category name that AddObjectData passes to UploadObjectData; null when built with
        /// the two-argument constructor.
        /// </summary>
        protected string Content;

        /// <summary>
        /// Cached capability blob. It is null until LoadCaps succeeds, and empty when
        /// DO_NOT_USE_KPSCAP is set.
        /// </summary>
        protected byte[] CapsData;

        protected PhoneSyncClient SyncLink;

        public SyncCategory(App.Core.SyncClientDriver iDriver, string iCategory, string iContent)
        {
            SyncLink = iDriver.SyncAT;

            Content = iContent;

            CategoryName = iCategory;

        }

        public SyncCategory(App.Core.SyncClientDriver iDriver, string iCategory)
        {
            SyncLink = iDriver.SyncAT;

            Content = null;

            CategoryName = iCategory;

        }

        public bool IsSupported()
        {
            return SyncLink.IsCategorySupported(CategoryName);
        }

        public bool GetChanges(Channel iChannel, string iAlea, System.Collections.ArrayList oNew, System.Collections.ArrayList oRemoved, System.Collections.ArrayList oUpdated)
        {
            return SyncLink.GetCategoryChanges((AtChannel)iChannel, CategoryName, iAlea, oNew, oRemoved, oUpdated);
        }

        public void CollectIds(Channel iChannel, System.Collections.ArrayList oIds)
        {
            // Appends to the caller's list only the ids of entries not marked hidden.
            System.Collections.ArrayList r = new System.Collections.ArrayList();

            SyncLink.ListCategoryObjects((AtChannel)iChannel, CategoryName, r);

            foreach (PhoneSyncClient.SyncEntry s in r)
            {
                if (!s.IsHidden)
                {
                    oIds.Add(s.EntryId);
                }
            }
        }

        public void GetObjects(Channel iChannel, System.Collections.ArrayList oObjects)
        {
            // Appends every entry, hidden ones included.
            SyncLink.ListCategoryObjects((AtChannel)iChannel, CategoryName, oObjects);
        }

        public byte[] ReadObject(Channel iChannel, string iId)
        {
            return SyncLink.ReadObjectData((AtChannel)iChannel, iId);
        }

        public void DeleteObject(Channel iChannel, string iId)
        {
            SyncLink.DeleteObject((AtChannel)iChannel, iId);
        }

        public string AddObjectData(Channel iChannel, byte[] iData)
        {
            return SyncLink.UploadObjectData((AtChannel)iChannel, Content, null, iData);
        }

        public string AddFileData(Channel iChannel, byte[] iData, string iExtension)
        {
            // Uploads with no category and only a file extension, unlike AddObjectData.
            return SyncLink.UploadObjectData((AtChannel)iChannel, null, iExtension, iData);
        }

        public PhoneSyncClient.SyncObject ReadItem(Channel iChannel, string iId)
        {
            return SyncLink.GetObject((AtChannel)iChannel, iId);
        }

        public string AddItem(Channel iChannel, PhoneSyncClient.SyncObject iObj)
        {
            return SyncLink.UploadSyncObject((AtChannel)iChannel, iObj);
        }

        public string CreateCategory(Channel iChannel)
        {
            // Starts a change session on this category and returns the client's result.
            return SyncLink.StartChangeSession((AtChannel)iChannel, CategoryName);
        }

        public void ClearAll(Channel iChannel)
        {
            // Resets changes on the client as a whole, not just for this category.
            SyncLink.ResetChanges((AtChannel)iChannel);
        }

        public byte[] LoadCaps(Channel iChannel)
        {
            // A cached blob is returned as is. Otherwise, the flag DO_NOT_USE_KPSCAP in
            // "<name>_FILES_FORMATS" gives an empty blob without asking the phone. If the phone
            // query throws GsmErrorException, the field stays null, so a later call asks again.
            if (CapsData == null)
            {
                IConfigStore r = SyncLink.Driver.IniFile.GetSection(CategoryName + "_FILES_FORMATS");

                if (r != null && r.GetBoolOrDefault("DO_NOT_USE_KPSCAP", false))
                {
                    CapsData = new byte[0];
                }

                if (CapsData == null)
                {
                    try
                    {
                        CapsData = SyncLink.GetCapabilityBlob((AtChannel)iChannel, CategoryName);
                    }
                    catch (GsmErrorException)
                    {
                        CapsData = null;
                    }
                }
            }

            return CapsData;
        }

        public App.Core.SyncClientDriver Driver
        {
            get
            {
                // The client's driver, read through the client.
                return SyncLink.Driver;
            }
        }

        public string Name
        {
            get
            {
                return CategoryName;
            }
        }

        public PhoneSyncClient SyncAT
        {
            get
            {
                return SyncLink;
            }
        }

        public byte[] Caps
        {
            get
            {
                // Returns only what LoadCaps has cached; it never loads anything itself.
                return CapsData;
            }
        }
    }
}
