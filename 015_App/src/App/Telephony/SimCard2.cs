/*
 * Represents one SIM card: its number, the phone it is currently in, which contact stores the
 * phone's driver offers for it, its cache folder and its saved preferences. Every instance member
 * locks on the SIM number, or on the instance when there is no number. These locks are reentrant,
 * so Connect can call IsReady and IsReady can read SimCacheFolder while holding the lock. Connect
 * probes the driver, and IsReady writes the probed flags to a preferences file in the card's
 * folder. Contact stores load lazily on first read and follow the card's phone when it changes.
 */
namespace App.Telephony
{
    using App.CallLists;
    using App.Printing;
    using App.Sims;
    using i;
    using k;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    internal partial class SimCard2 : ISimCard
    {
        /// <summary>
        /// Set once by a constructor, either from a cache folder name or from the phone's IMSI.
        /// </summary>
        protected string simNumber;
        protected PhoneBase phone;
        protected bool hasSimVCards;
        protected bool hasSimContacts;
        protected bool hasMMSimContacts;
        /// <summary>
        /// The loaded flags stay true even when a load returned null, so a null store is not
        /// reloaded until Reset clears the flag.
        /// </summary>
        protected bool simContactsLoaded;
        protected ContactsStore simContacts;
        protected bool mmContactsLoaded;
        protected ContactsStore mmSimContacts;
        protected Preferences simPrefs;
        /// <summary>
        /// Empty until GlobalSimCacheFolder first builds the path.
        /// </summary>
        private static string globalSimCacheFolder = "";
        private const string SimInfoFileName = "siminfo.prf";
        protected string simCacheFolder;

        /// <summary>
        /// Used for cards found on disk. Such a card has no phone, so its capability flags stay
        /// false until a phone is attached and Connect runs.
        /// </summary>
        public SimCard2(string strSimNumber)
        {
            this.simPrefs = new Preferences();
            this.simNumber = strSimNumber;
            this.phone = null;
            LoadPreferences();
        }

        public SimCard2(PhoneBase parentPhone)
        {
            this.simPrefs = new Preferences();
            this.phone = parentPhone;
            // The IMSI becomes the card number and the registry key, and Connect runs at once to
            // probe and save the capabilities.
            this.simNumber = this.phone.Driver.GetImsi();
            this.Connect();
        }

        public string SimNumber
        {
            get
            {
                return this.simNumber;
            }
        }
        public PhoneBase Phone
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    return this.phone;
                }
            }
            set
            {
                // Loaded contact stores are pointed at the new phone as well; capability flags are
                // not re-probed here and only change through Connect.
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    this.phone = value;
                    if (this.simContacts != null)
                    {
                        this.simContacts.Phone = this.phone;
                    }
                    if (this.mmSimContacts != null)
                    {
                        this.mmSimContacts.Phone = this.phone;
                    }
                }
            }
        }

        public void Connect()
        {
            object monitorLocker = this.simNumber ?? (object)this;
            lock (monitorLocker)
            {
                // Without a phone or driver, the flags keep their previous values and nothing is
                // saved.
                if ((this.phone != null) && (this.phone.Driver != null))
                {
                    this.hasSimVCards = this.phone.Driver.GetVCardStore() != null;
                    // SIM contacts need both a phonebook manager and a phonebook named "SM".
                    this.hasSimContacts = (this.phone.Driver.GetPhonebookManager() != null) && (this.phone.Driver.GetPhonebookManager().GetPhonebook("SM") != null);
                    this.hasMMSimContacts = this.phone.Driver.GetMMContactStore() != null;
                    // Persists the flags just probed; its result is ignored here.
                    this.IsReady();
                }
            }
        }

        public bool HasSimContacts
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    return this.hasSimContacts;
                }
            }
        }

        public bool HasMMSimContacts
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    return this.hasMMSimContacts;
                }
            }
        }

        public bool HasSimVCards
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    return this.hasSimVCards;
                }
            }
        }

        public string SimCacheFolder
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    if (this.simCacheFolder == null)
                    {
                        // A missing, empty or "0" number shares one TMP folder, and this is logged
                        // because that folder belongs to no single card.
                        if ((this.simNumber == null) || (this.simNumber == "") || (this.simNumber == "0"))
                        {
                            Logger.Log("CacheFolder retrieved for null SIM", new object[0]);
                            this.simCacheFolder = GlobalSimCacheFolder + @"\TMP";
                        }
                        else
                        {
                            this.simCacheFolder = GlobalSimCacheFolder + @"\" + this.simNumber;
                        }
                        // The path is cached after the first read, and the folder is created if it
                        // is missing.
                        if (!Directory.Exists(this.simCacheFolder))
                        {
                            Directory.CreateDirectory(this.simCacheFolder);
                        }
                    }
                    return this.simCacheFolder;
                }
            }
        }

        public static string GlobalSimCacheFolder
        {
            get
            {
                object monitorLocker = globalSimCacheFolder;
                lock (monitorLocker)
                {
                    // Built once from the application data folder plus "Sims" and created if
                    // missing; later reads return the cached path.
                    if (globalSimCacheFolder == "")
                    {
                        globalSimCacheFolder = Path.Combine(AppPaths.GetDataFolder(), "Sims");
                        if (!Directory.Exists(globalSimCacheFolder))
                        {
                            Directory.CreateDirectory(globalSimCacheFolder);
                        }
                    }
                    return globalSimCacheFolder;
                }
            }
        }

        public ContactsStore MMSimContacts
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    if (!this.mmContactsLoaded)
                    {
                        // Loads on first read using the current phone and this card, and keeps the
                        // result even when it is null.
                        this.mmSimContacts = ContactsStore.LoadMMSimContacts(this.phone, this);
                        this.mmContactsLoaded = true;
                    }
                    return this.mmSimContacts;
                }
            }
        }
        public ContactsStore SimContacts
        {
            get
            {
                object monitorLocker = this.simNumber ?? (object)this;
                lock (monitorLocker)
                {
                    if (!this.simContactsLoaded)
                    {
                        this.simContacts = ContactsStore.LoadSimContacts(this.phone, this);
                        this.simContactsLoaded = true;
                    }
                    return this.simContacts;
                }
            }
        }
        public void Reset()
        {
            object monitorLocker = this.simNumber ?? (object)this;
            lock (monitorLocker)
            {
                // The stores are emptied and dropped so the next read reloads them; the SIM
                // contacts flag is cleared only when a store was held.
                if (this.mmSimContacts != null)
                {
                    this.mmSimContacts.Clear();
                    this.mmSimContacts = null;
                }
                this.mmContactsLoaded = false;
                if (this.simContacts != null)
                {
                    this.simContacts.Clear();
                    this.simContacts = null;
                    this.simContactsLoaded = false;
                }
            }
        }

        public void Disconnect()
        {
            object monitorLocker = this.simNumber ?? (object)this;
            lock (monitorLocker)
            {
                // Unlike Reset, this keeps the stores and only marks them as not synchronized.
                if (this.mmSimContacts != null)
                {
                    this.mmSimContacts.Synchronized = false;
                }
                if (this.simContacts != null)
                {
                    this.simContacts.Synchronized = false;
                }
            }
        }

        public bool IsReady()
        {
            bool flag;
            object monitorLocker = this.simNumber ?? (object)this;
            lock (monitorLocker)
            {
                // The three capability flags are written under fixed keys and then saved with
                // FileMode.Create, so the file is replaced each time.
                this.simPrefs.SetValue("HasSimContacts", this.hasSimContacts);
                this.simPrefs.SetValue("HasMMSimContacts", this.hasMMSimContacts);
                this.simPrefs.SetValue("HasSimVCards", this.hasSimVCards);
                try
                {
                    using (FileStream stream = new FileStream(Path.Combine(this.SimCacheFolder, "siminfo.prf"), FileMode.Create, FileAccess.ReadWrite))
                    {
                        this.simPrefs.Save(stream);
                    }
                    flag = true;
                }
                catch (Exception exception)
                {
                    Logger.Log("Unable to save sim preferences for : {0} : {1}", new object[] { this.simNumber, exception.Message });
                    flag = false;
                }
            }
            return flag;
        }

    }
}
