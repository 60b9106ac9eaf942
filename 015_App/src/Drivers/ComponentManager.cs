/*
 * Keeps one lazily loaded driver object (ITSMapi) per name listed in the product's comma-separated
 * phone-book setting, and routes profile queries, folder support checks and repository creation to
 * it. Initialize builds the name-to-ManagedComponent dictionary once, and the Components property
 * calls it on first use, so the static lookups need no separate setup call. Each ManagedComponent
 * creates its driver only when its Component property is first read. It sends driver log messages
 * to WriteLog and driver status events to the static Status event, and Release undoes both. For
 * the component named Notes, loading first puts the program directory at the front of PATH and
 * edits the EXTMGR_ADDINS line of the notes.ini file it finds through the registry; the install
 * and uninstall helpers make the same edit in each direction.
 */
namespace Drivers {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using MapiLibrary;
    using static MapiLibrary.Folders;
    using static MapiLibrary.Log;
    using MapiModule;
    using Microsoft.Win32;

    /// <summary>
    /// Every member of the outer class is static and works on the shared components dictionary; the
    /// nested ManagedComponent instances hold the per-name state.
    /// </summary>
    public class ComponentManager {
        /// <summary>
        /// Set only after Initialize has filled the dictionary without throwing. Dispose2 leaves it
        /// true, so after Dispose2 the Components property returns the emptied dictionary instead
        /// of building it again.
        /// </summary>
        protected static bool initialized = false;
        /// <summary>
        /// Keyed by each name exactly as it appears in the setting, compared case-sensitively and
        /// without trimming, so GetProfiles, IsSupported and the other lookups must use the same
        /// spelling.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, ComponentManager.ManagedComponent> components = new System.Collections.Generic.Dictionary<string, ComponentManager.ManagedComponent>();
        /// <summary>
        /// Assigned in Initialize and used by WriteLog, so driver log messages need Initialize to
        /// have run first; Initialize runs before any dictionary entry exists, because it is the
        /// method that creates the entries.
        /// </summary>
        protected static global::O.Logger logger = null;

        /// <summary>
        /// Raised by RaiseStatus for each status event a loaded driver reports, so subscribers
        /// receive the events of all components through this one static event.
        /// </summary>
        public static event MapiModule.IMapi.StatusEventHandler Status;

        /// <summary>
        /// Idempotent: once initialized is true, a second call returns at once and changes nothing.
        /// </summary>
        public static void Initialize() {
            if (initialized) {
                return;
            }
            // The setting is split on commas only; spaces are kept, so "A, B" registers "A" and "
            // B".
            string phoneBooks = global::App.CallHistory.ProductSettings.LocalPhoneBooks;
            string[] names = phoneBooks.Split(new char[]{ ','});
            if (logger is null) {
                logger = global::k.Logger.GetLogger("MapiComponentManager.Init");
            }
            for (int i = 0; i < names.Length; i++) {
                string name = names[i];
                // Empty pieces, for example from "A,,B" or a trailing comma, are skipped, so
                // "A,,B," yields exactly the two components A and B.
                if ((name is object) && name != "") {
                    global::k.Logger.Log("Init MapiComponent {0}", new object[]{ name});
                    // Dictionary.Add throws ArgumentException when a name appears twice. That
                    // happens before initialized is set, so the flag stays false and the entries
                    // added so far remain, and the next Components read calls Initialize again,
                    // which throws on the first name. Creating a ManagedComponent does not load
                    // its driver.
                    global::Drivers.ComponentManager.components.Add(name, new ComponentManager.ManagedComponent(name));
                }
            }
            // Set last, so the flag means every piece of the setting has been added.
            global::Drivers.ComponentManager.initialized = true;
        }

        /// <summary>
        /// Releases every component, which disposes its driver and restores PATH if it had been
        /// changed, and then empties the dictionary.
        /// </summary>
        public static void Dispose2() {
            global::k.Logger.Log("MapiComponentManager.Dispose");
            // Enumerating Values while Release runs is allowed because Release never touches the
            // dictionary; the dictionary is changed only by Clear after the loop.
            System.Collections.Generic.Dictionary<string, ComponentManager.ManagedComponent>.ValueCollection.Enumerator enumerator = global::Drivers.ComponentManager.components.Values.GetEnumerator();
            while (enumerator.MoveNext()) {
                ComponentManager.ManagedComponent component = enumerator.Current;
                component.Release();
            }

            // After this, every lookup by name misses and returns the empty defaults of the
            // helpers below.
            global::Drivers.ComponentManager.components.Clear();
        }

        /// <summary>
        /// Entry point for all the static lookups. It runs Initialize on first access, so callers
        /// need no particular call order. It returns the live dictionary itself, so a caller that
        /// adds or removes entries changes what every later lookup sees.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, ComponentManager.ManagedComponent> Components {
            get {
                if (!global::Drivers.ComponentManager.initialized) {
                    global::Drivers.ComponentManager.Initialize();
                }

                return global::Drivers.ComponentManager.components;
            }
        }

        /// <summary>
        /// An unknown name gives an empty array. A known name reads AvailableProfiles, which loads
        /// that component's driver on the first call.
        /// </summary>
        public static string[] GetProfiles(string iName) {
            ComponentManager.ManagedComponent component;
            if (global::Drivers.ComponentManager.Components.TryGetValue(iName, out component)) {
                return component.AvailableProfiles;
            }

            return new string[0];
        }

        /// <summary>
        /// An unknown name gives "". A known name never gives null here, because DefaultProfile
        /// turns a null default into "".
        /// </summary>
        public static string GetDefaultProfile(string iName) {
            ComponentManager.ManagedComponent component;
            if (global::Drivers.ComponentManager.Components.TryGetValue(iName, out component)) {
                return component.DefaultProfile;
            }

            return "";
        }

        /// <summary>
        /// An unknown name gives "". For a known name the result can still be null when no name is
        /// stored and the driver's own default is null.
        /// </summary>
        public static string GetCurrentProfile(string iName) {
            ComponentManager.ManagedComponent component;
            if (global::Drivers.ComponentManager.Components.TryGetValue(iName, out component)) {
                return component.CurrentProfile;
            }

            return "";
        }

        /// <summary>
        /// Ignores an unknown name without any error. For a known name the setter throws when
        /// iValue is not among the available profiles, and it reopens the driver when the profile
        /// really changes.
        /// </summary>
        public static void SetCurrentProfile(string iName, string iValue) {
            ComponentManager.ManagedComponent component;
            if (global::Drivers.ComponentManager.Components.TryGetValue(iName, out component)) {
                component.CurrentProfile = iValue;
            }
        }

        /// <summary>
        /// Reading Component for each entry loads every driver not loaded yet. A component whose
        /// load failed has a null Component and is left out of the result.
        /// </summary>
        public static string[] GetSupportedComponents(MapiLibrary.Folders.FolderItem folder) {
            System.Collections.Generic.List<string> supported = new System.Collections.Generic.List<string>();
            System.Collections.Generic.Dictionary<string, ComponentManager.ManagedComponent>.ValueCollection.Enumerator enumerator = global::Drivers.ComponentManager.Components.Values.GetEnumerator();
            while (enumerator.MoveNext()) {
                ComponentManager.ManagedComponent component = enumerator.Current;
                if ((component.Component is object) && component.Component.IsSupported(folder)) {
                    supported.Add(component.Name);
                }
            }

            // Loading a driver disables the contact and folder repository events (see Component),
            // so both are switched back on here after the loop, whether or not any driver was
            // actually loaded.
            global::ChangeTracking.MapiContactRepository.EnableEvents();
            global::Connections.FolderRepository.EnableEvents();
            return supported.ToArray();
        }

        /// <summary>
        /// The same test for one named component: an unknown name, a failed load or an unsupported
        /// folder all give false. The first call for a name can load that driver.
        /// </summary>
        public static bool IsSupported(string iName, MapiLibrary.Folders.FolderItem folder) {
            bool result = false;
            ComponentManager.ManagedComponent component;
            if (global::Drivers.ComponentManager.Components.TryGetValue(iName, out component)) {
                if ((component.Component is object) && component.Component.IsSupported(folder)) {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Static target passed to each driver's AddEventHandler after a successful Initialize, and
        /// to RemoveEventHandler in Release, so one method serves all components. With no
        /// subscribers the event is not raised.
        /// </summary>
        protected static void RaiseStatus(MapiLibrary.MapiEvent iEvent) {
            if ((global::Drivers.ComponentManager.Status is object)) {
                // Reads the event into a local before invoking it, so the delegate that was tested
                // is the one that gets called.
                MapiModule.IMapi.StatusEventHandler handler = global::Drivers.ComponentManager.Status;
                handler(iEvent);
            }
        }

        /// <summary>
        /// Maps the driver's severity levels onto the logger: Emergency goes to Error, and Debug,
        /// Warning and Information go to the matching method. Any other severity value is dropped
        /// without being logged.
        /// </summary>
        protected static void WriteLog(string category, MapiLibrary.Log.ESeverity severity, string text) {
            switch (severity) {
                case MapiLibrary.Log.ESeverity.Emergency: {
                    global::Drivers.ComponentManager.logger.Error(text);
                    break;
                }

                case MapiLibrary.Log.ESeverity.Debug: {
                    global::Drivers.ComponentManager.logger.Debug(text);
                    break;
                }

                case MapiLibrary.Log.ESeverity.Warning: {
                    global::Drivers.ComponentManager.logger.Warning(text);
                    break;
                }

                case MapiLibrary.Log.ESeverity.Information: {
                    global::Drivers.ComponentManager.logger.Info(text);
                    break;
                }
            }
        }

        /// <summary>
        /// Per-name state: the driver object, which is created on the first read of Component, and
        /// cached contact and folder repositories that the CurrentProfile setter drops. The static
        /// members deal with the Notes client: they read the registry and edit notes.ini.
        /// </summary>
        public class ManagedComponent {
            /// <summary>
            /// Null until Component succeeds, and set back to null by a failed load.
            /// </summary>
            protected MapiModule.ITSMapi mapi;
            /// <summary>
            /// Built lazily by RootContact; set to null by the CurrentProfile setter so the next
            /// read builds a new one.
            /// </summary>
            protected global::ChangeTracking.MapiContactRepository contactRoot;
            /// <summary>
            /// A single cached folder repository for the most recently requested class name; see
            /// GetClassFolder for when it is replaced.
            /// </summary>
            protected global::Connections.FolderRepository classFolder;
            /// <summary>
            /// Null until a load succeeds. After that it holds the driver's default profile or the
            /// last name accepted by the CurrentProfile setter.
            /// </summary>
            protected string currentProfileName;
            protected string componentName;
            /// <summary>
            /// Set to true before the load is attempted, so a failed load is never tried again and
            /// Component keeps returning null.
            /// </summary>
            protected bool componentLoaded;
            /// <summary>
            /// The PATH value saved before the Notes component changes PATH. A non-null value means
            /// Release must write it back.
            /// </summary>
            protected string originalPath;
            /// <summary>
            /// Stores only the name; no driver, registry or PATH work happens until Component is
            /// read.
            /// </summary>
            public ManagedComponent(string iName) {
                this.componentName = iName;
                this.originalPath = null;
            }

            /// <summary>
            /// Disposes the driver and detaches both static handlers, then puts PATH back. A
            /// component that was never loaded has a null mapi and only gets the PATH step.
            /// </summary>
            public void Release() {
                if ((this.mapi is object)) {
                    this.mapi.Dispose();
                    this.mapi.RemoveEventHandler(new MapiModule.IMapi.StatusEventHandler(global::Drivers.ComponentManager.RaiseStatus));
                    this.mapi.RemoveLogStatus(new MapiLibrary.Log.LogHandler(global::Drivers.ComponentManager.WriteLog));
                }

                // Cleared after restoring, so a second Release does not overwrite a PATH value
                // that was changed in the meantime.
                if (this.originalPath is object) {
                    Environment.SetEnvironmentVariable("PATH", this.originalPath);
                    this.originalPath = null;
                }
            }

            /// <summary>
            /// Uses the mapi field rather than Component, so it never starts a load. It returns
            /// false for a component that is not loaded yet or whose load failed.
            /// </summary>
            public bool HasClientVersion(MapiLibrary.Folders.Pim iType) {
                if (((this.mapi is object) && this.mapi.ClientVersion == iType)) {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The key under which this component sits in the manager's dictionary, exactly as
            /// taken from the setting.
            /// </summary>
            public string Name {
                get {
                    return this.componentName;
                }
            }

            /// <summary>
            /// Returns false without touching anything unless the HKLM Notes key exists. Otherwise
            /// the password settings are reset first. With modeInstall true on a single-user setup,
            /// UpdateIniFile(true) runs. With modeInstall false it also runs UpdateIniFile(true):
            /// on multi-user setups always, and on single-user setups only when GetNotesVersion
            /// finds an installed version. With modeInstall true on a multi-user setup, no ini file
            /// is changed and the result is false.
            /// </summary>
            public static bool InstallNotesExtension(bool modeInstall) {
                bool result = false;
                global::k.Logger.Log(">>> MapiComponent.InstallNotesExtension()");
                if (global::Drivers.ComponentManager.ManagedComponent.IsNotesFound) {
                    global::Drivers.ComponentManager.ManagedComponent.ResetPasswordSettings();
                    if ((modeInstall && !global::Drivers.ComponentManager.ManagedComponent.IsMultiUser)) {
                        result = global::Drivers.ComponentManager.ManagedComponent.UpdateIniFile(true);
                    } else {
                        if (!modeInstall) {
                            if (global::Drivers.ComponentManager.ManagedComponent.IsMultiUser) {
                                result = global::Drivers.ComponentManager.ManagedComponent.UpdateIniFile(true);
                            } else {
                                // GetNotesVersion has no try block, so a registry exception thrown
                                // there leaves this method without a result.
                                string version = global::Drivers.ComponentManager.ManagedComponent.GetNotesVersion;
                                if (((version is object) && (version.Length > 0))) {
                                    result = global::Drivers.ComponentManager.ManagedComponent.UpdateIniFile(true);
                                }
                            }
                        }
                    }
                }

                global::k.Logger.Log("<<< MapiComponent.InstallNotesExtension={0}", new object[]{result});
                return result;
            }

            /// <summary>
            /// Removes the SmLNExt entry, then clears the stored ini directory and resets the
            /// password settings. The order matters: in multi-user mode UpdateIniFile(false) reads
            /// that stored directory, so it must run before the value is cleared. Without the HKLM
            /// Notes key the result is false and nothing changes.
            /// </summary>
            public static bool UninstallNotesExtension() {
                bool result = false;
                global::k.Logger.Log(">>> MapiComponent.UnInstallNotesExtension()");
                if (global::Drivers.ComponentManager.ManagedComponent.IsNotesFound) {
                    result = global::Drivers.ComponentManager.ManagedComponent.UpdateIniFile(false);
                    // Writing "" clears the value without deleting it; GetRegisterNotesPath then
                    // returns "", which UpdateIniFile treats as no directory.
                    global::Drivers.ComponentManager.ManagedComponent.StoreNotesIniPath("");
                    global::Drivers.ComponentManager.ManagedComponent.ResetPasswordSettings();
                }

                global::k.Logger.Log("<<< MapiComponent.UnInstallNotesExtension={0}", new object[]{result});
                return result;
            }

            /// <summary>
            /// Reads the ini directory that UpdateIniFile stored under the product's HKLM key, the
            /// same key StoreNotesIniPath writes. The result is "" when the key is missing or the
            /// read throws, for example on a value that is not a string. It is null when the key
            /// exists but has no such value, so callers test with IsNullOrEmpty.
            /// </summary>
            private static string GetRegisterNotesPath {
                get {
                    string path = "";
                    try {
                        using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                            using (Microsoft.Win32.RegistryKey key = machine.OpenSubKey(string.Format("SOFTWARE\\{0}", global::App.CallHistory.ProductSettings.InternalPath))) {
                                if ((key is object)) {
                                    path = (string)key.GetValue("NotesIniPath");
                                }
                            }
                        }
                    } catch (System.Exception) {
                        path = "";
                    }

                    return path;
                }
            }

            /// <summary>
            /// Writes Flags and LNPD under a current-user key opened for writing. The key is opened
            /// but not created, so the result is false when it does not exist. Exceptions are
            /// swallowed and also give false, and every caller ignores the result.
            /// </summary>
            private static bool ResetPasswordSettings() {
                bool result = false;

                try {
                    using (Microsoft.Win32.RegistryKey user = Microsoft.Win32.Registry.CurrentUser) {
                        using (Microsoft.Win32.RegistryKey key = user.OpenSubKey("SOFTWARE\\Quasato", true)) {
                            if ((key is object)) {
                                key.SetValue("Flags", "0");
                                key.SetValue("LNPD", "");
                                result = true;
                            }
                        }
                    }
                } catch (System.Exception) {
                }

                return result;
            }

            /// <summary>
            /// CreateSubKey opens or creates the product's HKLM key. Writing under HKLM needs
            /// administrative rights; without them the exception is swallowed and the result is
            /// false. Callers ignore the result.
            /// </summary>
            private static bool StoreNotesIniPath(string lnPath) {
                bool result = false;

                try {
                    using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                        using (Microsoft.Win32.RegistryKey key = machine.CreateSubKey(string.Format("SOFTWARE\\{0}", global::App.CallHistory.ProductSettings.InternalPath))) {
                            if ((key is object)) {
                                key.SetValue("NotesIniPath", lnPath);
                                result = true;
                            }
                        }
                    }
                } catch (System.Exception) {
                }

                return result;
            }

            /// <summary>
            /// Adds (modeInstall true) or removes (false) the SmLNExt entry in the EXTMGR_ADDINS
            /// line of the Notes section of notes.ini. The result is true when the line ends up as
            /// required, including when nothing had to change. It is false when the directory
            /// cannot be found, a needed file is missing, other sharers remain (uninstall) or any
            /// exception is thrown.
            /// </summary>
            private static bool UpdateIniFile(bool modeInstall) {
                bool result = false;

                try {
                    global::k.Logger.Log(">>> MapiComponent.UpdateIniFile()");
                    if (modeInstall) {
                        global::k.Logger.Log("Modify the LotusNotes .ini file to allow WP to manage the Lotus password...");
                    } else {
                        global::k.Logger.Log("Undo the modifications done to take care of LotusNotes...");
                    }

                    string notesDirectory = "";
                    // Install searches for the directory. In multi-user mode it also stores the
                    // directory under HKLM, and in that mode uninstall reads the stored value back
                    // instead of searching the current user's keys, so both steps act on the same
                    // file.
                    if (modeInstall) {
                        notesDirectory = global::Drivers.ComponentManager.ManagedComponent.FindNotesDataPath();
                        // Only a non-empty directory is stored. On single-user setups nothing is
                        // stored and uninstall searches HKLM again.
                        if ((global::Drivers.ComponentManager.ManagedComponent.IsMultiUser && !string.IsNullOrEmpty(notesDirectory))) {
                            global::Drivers.ComponentManager.ManagedComponent.StoreNotesIniPath(notesDirectory);
                        }
                    } else {
                        if (global::Drivers.ComponentManager.ManagedComponent.IsMultiUser) {
                            notesDirectory = global::Drivers.ComponentManager.ManagedComponent.GetRegisterNotesPath;
                        } else {
                            notesDirectory = global::Drivers.ComponentManager.ManagedComponent.FindNotesDataPath();
                        }
                    }

                    if (!string.IsNullOrEmpty(notesDirectory)) {
                        // notes.ini is expected directly inside the resolved directory, which is
                        // the directory part of the path that was found.
                        string iniFilePath = System.IO.Path.Combine(notesDirectory, "notes.ini");
                        if (modeInstall) {
                            // The extension DLL must sit next to the assembly that defines
                            // WirelessManager. Both it and notes.ini must exist before anything is
                            // written; otherwise the result stays false.
                            string assemblyDirectory = System.IO.Path.GetDirectoryName(Assembly.GetAssembly(typeof (global::App.CallLog.WirelessManager)).Location);
                            string extensionPath = System.IO.Path.Combine(assemblyDirectory, "SmLNExt.dll");
                            global::k.Logger.Log("  Path for the notes.ini file: '{0}'.", new object[]{iniFilePath});
                            global::k.Logger.Log("  Path for the SmLNExt.dll file: '{0}'.", new object[]{extensionPath});
                            if (System.IO.File.Exists(iniFilePath)) {
                                if (System.IO.File.Exists(extensionPath)) {
                                    // Created before the edit. SetShared with true for this
                                    // product is called below only if the ini work completes
                                    // without an exception, and the uninstall branch calls it with
                                    // false.
                                    global::App.CallLog.WirelessManager.SharedFileCounter counter = new global::App.CallLog.WirelessManager.SharedFileCounter(iniFilePath, "SOFTWARE\\QuasaTo");
                                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(iniFilePath);
                                    // The read-only attribute is cleared so that Save can
                                    // overwrite the file; it is not set again afterwards.
                                    if (fileInfo.IsReadOnly) {
                                        fileInfo.IsReadOnly = false;
                                    }

                                    global::Connections.IniFile iniFile = new global::Connections.IniFile();
                                    iniFile.Load(iniFilePath);
                                    global::Connections.IniSection section = iniFile.GetSection("Notes");
                                    string addins = section.GetValue("EXTMGR_ADDINS", "");
                                    global::k.Logger.Log("  Current value is 'EXTMGR_ADDINS={0}'.", new object[]{addins});
                                    // A plain case-sensitive substring test on the whole line, so
                                    // an existing entry anywhere in the list counts as present.
                                    if (!addins.Contains("SmLNExt")) {
                                        bool notesRunning = global::Drivers.ComponentManager.ManagedComponent.IsNotesRunning();
                                        bool outlookRunning = global::Drivers.ComponentManager.ManagedComponent.IsOutlookRunning();
                                        // A running process triggers only a message box, one per
                                        // process found. The file is written whatever the user
                                        // does, and each modal box blocks this thread until it is
                                        // closed. The localized message gets the process's display
                                        // name in its {0} slot.
                                        if ((notesRunning || outlookRunning)) {
                                            string title = global::l.LocalizedStrings.GetInstance().GetString("LB_SETUP_THIRDAPP_CLOSEREQUIRED_TITLE");
                                            string message = global::l.LocalizedStrings.GetInstance().GetString("MG_SETUP_THIRDAPP_CLOSEREQUIRED_MESSAGE");
                                            if (notesRunning) {
                                                System.Windows.Forms.MessageBox.Show(string.Format(message, "Lotus Notes"), title);
                                            }

                                            if (outlookRunning) {
                                                System.Windows.Forms.MessageBox.Show(string.Format(message, "Microsoft Outlook"), title);
                                            }
                                        }

                                        // Appending and then trimming commas also covers an empty
                                        // line. "" becomes ",SmLNExt" and then "SmLNExt", while
                                        // "A,B" becomes "A,B,SmLNExt". Commas already at either
                                        // end of the old value are trimmed too.
                                        addins = addins + ",SmLNExt";
                                        addins = addins.Trim(",".ToCharArray());
                                        section.SetValue("EXTMGR_ADDINS", addins);
                                        iniFile.Save(iniFilePath);
                                        global::k.Logger.Log("  The value has been modified as 'EXTMGR_ADDINS={0}'.", new object[]{addins});
                                        // The file is loaded again only to log what was actually
                                        // saved; the reloaded value has no effect on the result.
                                        iniFile = new global::Connections.IniFile();
                                        iniFile.Load(iniFilePath);
                                        section = iniFile.GetSection("Notes");
                                        addins = section.GetValue("EXTMGR_ADDINS", "");
                                        global::k.Logger.Log("  ASSERTION: The reloaded value is 'EXTMGR_ADDINS={0}'.", new object[]{addins});
                                        result = true;
                                    } else {
                                        global::k.Logger.LogWarning("  The operation is bypassed as the data line 'EXTMGR_ADDINS={0}' already contains 'SmLNExt'", new object[]{addins});
                                        result = true;
                                    }

                                    counter.SetShared(System.Windows.Forms.Application.ProductName, true);
                                } else {
                                    global::k.Logger.LogError("LotusNotes settings: The file {0} doesn't exist!", new object[]{extensionPath});
                                }
                            } else {
                                global::k.Logger.LogWarning("LotusNotes settings: The file {0} doesn't exist!", new object[]{iniFilePath});
                            }
                        } else {
                            // SetShared with false is called for this product before the file is
                            // checked. The entry is removed only when GetSharedByCount then
                            // returns less than 1; otherwise the file is left alone and the result
                            // stays false.
                            global::App.CallLog.WirelessManager.SharedFileCounter sharedCounter = new global::App.CallLog.WirelessManager.SharedFileCounter(iniFilePath, "SOFTWARE\\QuasaTo");
                            sharedCounter.SetShared(System.Windows.Forms.Application.ProductName, false);
                            if (sharedCounter.GetSharedByCount() < 1) {
                                if (System.IO.File.Exists(iniFilePath)) {
                                    System.IO.FileInfo iniFileInfo = new System.IO.FileInfo(iniFilePath);
                                    // As on install, the read-only attribute is cleared so Save
                                    // can write the file, and it is not set again.
                                    if (iniFileInfo.IsReadOnly) {
                                        iniFileInfo.IsReadOnly = false;
                                    }

                                    global::Connections.IniFile notesIni = new global::Connections.IniFile();
                                    notesIni.Load(iniFilePath);
                                    global::Connections.IniSection notesSection = notesIni.GetSection("Notes");
                                    string currentAddins = notesSection.GetValue("EXTMGR_ADDINS", "");
                                    global::k.Logger.Log("  Current value is 'EXTMGR_ADDINS={0}'.", new object[]{currentAddins});
                                    if (currentAddins.Contains("SmLNExt")) {
                                        // Example: "A, SmLNExt, B" loses its spaces and becomes
                                        // "A,SmLNExt,B", then loses the name and becomes "A,,B",
                                        // and the doubled comma collapses to "A,B". A line holding
                                        // only "SmLNExt" ends up as an empty value.
                                        currentAddins = currentAddins.Replace(" ", "");
                                        currentAddins = currentAddins.Replace("SmLNExt", "");
                                        currentAddins = currentAddins.Replace(",,", ",");
                                        currentAddins = currentAddins.Trim(",".ToCharArray());
                                        notesSection.SetValue("EXTMGR_ADDINS", currentAddins);
                                        notesIni.Save(iniFilePath);
                                        global::k.Logger.Log("  The value has been modified as \'EXTMGR_ADDINS={0}\'.", new object[]{currentAddins});
                                        // The reload only feeds the log line; the result is
                                        // already decided.
                                        notesIni = new global::Connections.IniFile();
                                        notesIni.Load(iniFilePath);
                                        notesSection = notesIni.GetSection("Notes");
                                        currentAddins = notesSection.GetValue("EXTMGR_ADDINS", "");
                                        global::k.Logger.Log("  ASSERTION: The reloaded value is \'EXTMGR_ADDINS={0}\'.", new object[]{currentAddins});
                                        result = true;
                                    } else {
                                        global::k.Logger.LogWarning("  The operation is bypassed as the data line \'EXTMGR_ADDINS={0}\' doesn\'t contains \'SmLNExt\'", new object[]{currentAddins});
                                        result = true;
                                    }
                                } else {
                                    global::k.Logger.LogError("LotusNotes Wp addon uninstall: The file {0} doesn\'t exist!", new object[]{iniFilePath});
                                }
                            } else {
                                global::k.Logger.LogError("LotusNotes Wp addon uninstall: The file {0} is already shared by someone! Nothing is done on.", new object[]{iniFilePath});
                            }
                        }
                    } else {
                        // A null or empty directory leaves the result false in both modes.
                        global::k.Logger.LogError("LotusNotes settings: Unable to get the LotusNotes path!");
                    }
                } catch (System.Exception ex) {
                    global::k.Logger.LogError("Error in UpdateIniFile: {0}", new object[]{ex.Message});
                    result = false;
                }

                global::k.Logger.Log("<<< MapiComponent.UpdateIniFile={0}", new object[]{result});
                return result;
            }

            /// <summary>
            /// GetProcessesByName takes the process name without ".exe". The result only decides
            /// whether UpdateIniFile shows a message box.
            /// </summary>
            private static bool IsOutlookRunning() {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("OUTLOOK");
                if ((processes.Length == 1)) {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Same check for the other process name; it too only feeds the message box in
            /// UpdateIniFile.
            /// </summary>
            private static bool IsNotesRunning() {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("NOTES");
                if ((processes.Length == 1)) {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// True when the HKLM Notes key can be opened; a missing key or any exception gives
            /// false. Each read opens the registry again, and InstallNotesExtension,
            /// UninstallNotesExtension and GetNotesIniPath each read it once per call.
            /// </summary>
            public static bool IsNotesFound {
                get {
                    bool result = false;

                    try {
                        using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                            using (Microsoft.Win32.RegistryKey key = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                                if ((key is object)) {
                                    global::k.Logger.Log("MapiComponent.IsNotesFound: Key LocalMachine={0}", new object[]{key.Name});
                                    result = true;
                                } else {
                                    global::k.Logger.LogError("IsNotesFound: Error when opening key \"HKLM:Software\\Lotus\\Notes\"");
                                }
                            }
                        }
                    } catch (System.Exception ex) {
                        global::k.Logger.LogError("MapiComponent.IsNotesFound error. {0}", new object[]{ex.Message});
                        result = false;
                    }

                    global::k.Logger.Log("MapiComponent.IsNotesFound={0}", new object[]{result});
                    return result;
                }
            }

            /// <summary>
            /// Returns the name of the first HKLM Notes subkey whose DataPath value, or failing
            /// that whose Path value, names a directory that holds notes.ini. The result is that
            /// subkey name, and it is "" when no subkey qualifies or the key is missing. Unlike the
            /// other registry readers here it has no try block, so a registry exception reaches the
            /// caller.
            /// </summary>
            public static string GetNotesVersion {
                get {
                    string version = "";
                    using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                        using (Microsoft.Win32.RegistryKey notesKey = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                            if ((notesKey is object)) {
                                string[] subKeyNames = notesKey.GetSubKeyNames();
                                if (((subKeyNames is object) && (subKeyNames.Length > 0))) {
                                    for (int i = 0; i < subKeyNames.Length; i++) {
                                        string subKeyName = subKeyNames[i];
                                        using (Microsoft.Win32.RegistryKey subKey = notesKey.OpenSubKey(subKeyName)) {
                                            if ((subKey is object)) {
                                                string dataPath = (string)subKey.GetValue("DataPath");
                                                if (((dataPath is object) && (dataPath.Length > 0))) {
                                                    // Found through DataPath: the loop stops, and the
                                                    // Path fallback below is skipped because the break
                                                    // leaves the subkey block.
                                                    if (System.IO.File.Exists(System.IO.Path.Combine(dataPath, "notes.ini"))) {
                                                        version = subKeyName;
                                                        break;
                                                    } else {
                                                        // Setting dataPath to null sends this subkey to the
                                                        // Path fallback below.
                                                        dataPath = null;
                                                    }
                                                } else {
                                                    dataPath = null;
                                                }

                                                // Path is tried only after DataPath fails. If it
                                                // fails as well, the loop goes on to the next
                                                // subkey.
                                                if ((dataPath is null)) {
                                                    dataPath = (string)subKey.GetValue("Path");
                                                    if (((dataPath is object) && (dataPath.Length > 0))) {
                                                        if (System.IO.File.Exists(System.IO.Path.Combine(dataPath, "notes.ini"))) {
                                                            version = subKeyName;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            } else {
                                global::k.Logger.LogError("GetNotesVersion: Error when opening key \"HKLM:Software\\Lotus\\Notes\"");
                            }
                        }
                    }

                    return version;
                }
            }

            /// <summary>
            /// Reads the MultiUser DWORD, where any non-zero value means multi-user. A missing
            /// value makes the unboxing cast throw, and a value of another type does too; both are
            /// caught, so such setups read as single-user, as does a missing key.
            /// </summary>
            public static bool IsMultiUser {
                get {
                    bool result = false;

                    try {
                        using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                            using (Microsoft.Win32.RegistryKey key = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                                if ((key is object)) {
                                    global::k.Logger.Log("MapiComponent.IsMultiUser: Key LocalMachine={0}", new object[]{key.Name});
                                    int multiUser = (int)key.GetValue("MultiUser");
                                    global::k.Logger.Log("MapiComponent.IsMultiUser: Value={0}", new object[]{multiUser});
                                    if ((multiUser != 0)) {
                                        result = true;
                                    }
                                } else {
                                    global::k.Logger.LogError("IsMultiUser: Error when opening key \"HKLM:Software\\Lotus\\Notes\"");
                                }
                            }
                        }
                    } catch (System.Exception ex) {
                        global::k.Logger.LogError("MapiComponent.IsMultiUser error. {0}", new object[]{ex.Message});
                        result = false;
                    }

                    global::k.Logger.Log("MapiComponent.IsMultiUser={0}", new object[]{result});
                    return result;
                }
            }

            /// <summary>
            /// Returns the directory that holds notes.ini, or null when the HKLM Notes key is
            /// missing, nothing qualifies or an exception is thrown. It runs the same search as
            /// FindNotesDataPath after checking IsNotesFound.
            /// </summary>
            public static string GetNotesIniPath() {
                string result = null;

                try {
                    if (global::Drivers.ComponentManager.ManagedComponent.IsNotesFound) {
                        string notesVersion = null;
                        using (Microsoft.Win32.RegistryKey user = Microsoft.Win32.Registry.CurrentUser) {
                            // The NOTESVERSION value read here is only written to the log line; it
                            // does not affect the search.
                            using (Microsoft.Win32.RegistryKey installerKey = user.OpenSubKey("Software\\Lotus\\Notes\\Installer")) {
                                if ((installerKey is object)) {
                                    notesVersion = (string)installerKey.GetValue("NOTESVERSION");
                                    global::k.Logger.Log("MapiComponent.GetNotesIniPath: Key CurrentUser={0} Verion={1}", new object[]{
                                    installerKey.Name, 
                                    notesVersion});
                                } else {
                                    global::k.Logger.LogError("GetNotesIniPath: Error when opening key \"HKCU:Software\\Lotus\\Notes\\Installer\"");
                                }
                            }
                        }

                        // Multi-user setups keep per-user data, so the search uses the current
                        // user's Notes subkeys; single-user setups use the machine-wide key.
                        if (global::Drivers.ComponentManager.ManagedComponent.IsMultiUser) {
                            global::k.Logger.Log("Look for MultiUser...");
                            using (Microsoft.Win32.RegistryKey user = Microsoft.Win32.Registry.CurrentUser) {
                                using (Microsoft.Win32.RegistryKey notesKey = user.OpenSubKey("Software\\Lotus\\Notes")) {
                                    if ((notesKey is object)) {
                                        global::k.Logger.Log("MapiComponent.GetNotesIniPath: Key CurrentUser={0}", new object[]{notesKey.Name});
                                        string[] subKeyNames = notesKey.GetSubKeyNames();
                                        if (((subKeyNames is object) && (subKeyNames.Length > 0))) {
                                            for (int i = 0; i < subKeyNames.Length; i++) {
                                                string subKeyName = subKeyNames[i];
                                                global::k.Logger.Log("Open sub Key ({0})", new object[]{subKeyName});
                                                using (Microsoft.Win32.RegistryKey subKey = notesKey.OpenSubKey(subKeyName)) {
                                                    if ((subKey is object)) {
                                                        global::k.Logger.Log("SubKey name={0}", new object[]{subKey.Name});
                                                        // Here NotesIniPath holds a full file path. The
                                                        // first one that exists wins and its directory is
                                                        // returned, so C:\Data\notes.ini gives C:\Data.
                                                        string iniFile = (string)subKey.GetValue("NotesIniPath");
                                                        if (((iniFile is object) && (iniFile.Length > 0))) {
                                                            global::k.Logger.Log("Check Notes file : {0}", new object[]{iniFile});
                                                            if (System.IO.File.Exists(iniFile)) {
                                                                global::k.Logger.Log("Notes file \"{0}\" exist.", new object[]{iniFile});
                                                                result = System.IO.Path.GetDirectoryName(iniFile);
                                                                break;
                                                            } else {
                                                                global::k.Logger.LogError("Notes file {0} not exist", new object[]{iniFile});
                                                            }
                                                        }
                                                    } else {
                                                        global::k.Logger.LogError("GetNotesIniPath: Error when opening subkey {0}", new object[]{subKeyName});
                                                    }
                                                }
                                            }
                                        } else {
                                            global::k.Logger.LogError("No entries in key {0}", new object[]{notesKey.Name});
                                        }
                                    } else {
                                        global::k.Logger.LogError("GetNotesIniPath: Error when opening key \"HKCU:Software\\Lotus\\Notes\"");
                                    }
                                }
                            }
                        } else {
                            global::k.Logger.Log("Look for SingleUser...");
                            using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                                using (Microsoft.Win32.RegistryKey notesKey = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                                    if ((notesKey is object)) {
                                        string[] subKeyNames = notesKey.GetSubKeyNames();
                                        if (((subKeyNames is object) && (subKeyNames.Length > 0))) {
                                            for (int i = 0; i < subKeyNames.Length; i++) {
                                                string subKeyName = subKeyNames[i];
                                                using (Microsoft.Win32.RegistryKey subKey = notesKey.OpenSubKey(subKeyName)) {
                                                    if ((subKey is object)) {
                                                        // DataPath is tried before Path for each subkey.
                                                        // result is set to null on every miss, so after the
                                                        // loop it is non-null only when a break found
                                                        // notes.ini.
                                                        result = (string)subKey.GetValue("DataPath");
                                                        if (((result is object) && (result.Length > 0))) {
                                                            if (System.IO.File.Exists(System.IO.Path.Combine(result, "notes.ini"))) {
                                                                break;
                                                            } else {
                                                                result = null;
                                                            }
                                                        } else {
                                                            result = null;
                                                        }

                                                        if ((result is null)) {
                                                            result = (string)subKey.GetValue("Path");
                                                            if (((result is object) && (result.Length > 0))) {
                                                                if (System.IO.File.Exists(System.IO.Path.Combine(result, "notes.ini"))) {
                                                                    break;
                                                                } else {
                                                                    result = null;
                                                                }
                                                            } else {
                                                                result = null;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    } else {
                                        global::k.Logger.LogError("GetNotesIniPath: Error when opening key \"HKLM:Software\\Lotus\\Notes\"");
                                    }
                                }
                            }
                        }
                    }
                } catch (System.Exception ex) {
                    global::k.Logger.LogError("MapiComponent.GetNotesIniPath error. {0}", new object[]{ex.Message});
                    result = null;
                }

                global::k.Logger.Log("MapiComponent.GetNotesIniPath={0}", new object[]{result});
                return result;
            }

            /// <summary>
            /// The same search as GetNotesIniPath without the IsNotesFound check or the
            /// NOTESVERSION read; UpdateIniFile uses it in both modes. A null result means the ini
            /// file was not found, and UpdateIniFile then does nothing and returns false.
            /// </summary>
            private static string FindNotesDataPath() {
                string result = null;

                try {
                    if (global::Drivers.ComponentManager.ManagedComponent.IsMultiUser) {
                        global::k.Logger.Log("Look for MultiUser...");
                        using (Microsoft.Win32.RegistryKey user = Microsoft.Win32.Registry.CurrentUser) {
                            using (Microsoft.Win32.RegistryKey notesKey = user.OpenSubKey("Software\\Lotus\\Notes")) {
                                if ((notesKey is object)) {
                                    global::k.Logger.Log("MapiComponent.GetNotesIniPath: Key CurrentUser={0}", new object[]{notesKey.Name});
                                    string[] subKeyNames = notesKey.GetSubKeyNames();
                                    if (((subKeyNames is object) && (subKeyNames.Length > 0))) {
                                        for (int i = 0; i < subKeyNames.Length; i++) {
                                            string subKeyName = subKeyNames[i];
                                            global::k.Logger.Log("Open sub Key ({0})", new object[]{subKeyName});
                                            using (Microsoft.Win32.RegistryKey subKey = notesKey.OpenSubKey(subKeyName)) {
                                                if ((subKey is object)) {
                                                    global::k.Logger.Log("SubKey name={0}", new object[]{subKey.Name});
                                                    // In the multi-user branch the value is the full
                                                    // path of the ini file, not a directory, so its
                                                    // directory part is returned; C:\Data\notes.ini
                                                    // gives C:\Data.
                                                    string iniFile = (string)subKey.GetValue("NotesIniPath");
                                                    if (((iniFile is object) && (iniFile.Length > 0))) {
                                                        global::k.Logger.Log("Check Notes file : {0}", new object[]{iniFile});
                                                        if (System.IO.File.Exists(iniFile)) {
                                                            global::k.Logger.Log("Notes file \"{0}\" exist.", new object[]{iniFile});
                                                            result = System.IO.Path.GetDirectoryName(iniFile);
                                                            break;
                                                        } else {
                                                            global::k.Logger.LogError("Notes file {0} not exist", new object[]{iniFile});
                                                        }
                                                    }
                                                } else {
                                                    global::k.Logger.LogError("GetNotesIniPath: Error when opening subkey {0}", new object[]{subKeyName});
                                                }
                                            }
                                        }
                                    } else {
                                        global::k.Logger.LogError("No entries in key {0}", new object[]{notesKey.Name});
                                    }
                                } else {
                                    global::k.Logger.LogError("GetNotesIniPath: Error when opening key \"HKCU:Software\\Lotus\\Notes\"");
                                }
                            }
                        }
                    } else {
                        global::k.Logger.Log("Look for SingleUser...");
                        using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                            using (Microsoft.Win32.RegistryKey notesKey = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                                if ((notesKey is object)) {
                                    string[] subKeyNames = notesKey.GetSubKeyNames();
                                    if (((subKeyNames is object) && (subKeyNames.Length > 0))) {
                                        for (int i = 0; i < subKeyNames.Length; i++) {
                                            string subKeyName = subKeyNames[i];
                                            using (Microsoft.Win32.RegistryKey subKey = notesKey.OpenSubKey(subKeyName)) {
                                                if ((subKey is object)) {
                                                    // In the single-user branch the values are
                                                    // directories that must contain notes.ini. result is
                                                    // set to null on each miss, so a loop that never
                                                    // breaks ends with null.
                                                    result = (string)subKey.GetValue("DataPath");
                                                    if (((result is object) && (result.Length > 0))) {
                                                        if (System.IO.File.Exists(System.IO.Path.Combine(result, "notes.ini"))) {
                                                            break;
                                                        } else {
                                                            result = null;
                                                        }
                                                    } else {
                                                        result = null;
                                                    }

                                                    // Path is the fallback for a subkey whose DataPath
                                                    // is missing or does not contain notes.ini.
                                                    if ((result is null)) {
                                                        result = (string)subKey.GetValue("Path");
                                                        if (((result is object) && (result.Length > 0))) {
                                                            if (System.IO.File.Exists(System.IO.Path.Combine(result, "notes.ini"))) {
                                                                break;
                                                            } else {
                                                                result = null;
                                                            }
                                                        } else {
                                                            result = null;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                } else {
                                    global::k.Logger.LogError("GetNotesIniPath: Error when opening key \"HKLM:Software\\Lotus\\Notes\"");
                                }
                            }
                        }
                    }
                } catch (System.Exception ex) {
                    global::k.Logger.LogError("MapiComponent.GetNotesIniPath error. {0}", new object[]{ex.Message});
                    result = null;
                }

                global::k.Logger.Log("MapiComponent.GetNotesIniPath={0}", new object[]{result});
                return result;
            }

            /// <summary>
            /// Uses PROGDIR under the current user's installer key and falls back to Path under the
            /// HKLM Notes key. The fallback runs only when the first read gives null, so an empty
            /// PROGDIR is returned as it is. The result is null when neither value exists or both
            /// reads throw.
            /// </summary>
            public static string GetNotesProgramDirectory() {
                string result = null;

                try {
                    using (Microsoft.Win32.RegistryKey user = Microsoft.Win32.Registry.CurrentUser) {
                        using (Microsoft.Win32.RegistryKey key = user.OpenSubKey("Software\\Lotus\\Notes\\Installer")) {
                            if ((key is object)) {
                                result = (string)key.GetValue("PROGDIR");
                            }
                        }
                    }
                } catch (System.Exception) {
                    result = null;
                }

                if ((result is null)) {
                    try {
                        using (Microsoft.Win32.RegistryKey machine = Microsoft.Win32.Registry.LocalMachine) {
                            using (Microsoft.Win32.RegistryKey key = machine.OpenSubKey("Software\\Lotus\\Notes")) {
                                if ((key is object)) {
                                    result = (string)key.GetValue("Path");
                                }
                            }
                        }
                    } catch (System.Exception) {
                        result = null;
                    }
                }

                return result;
            }

            /// <summary>
            /// Loads the driver on the first read and afterwards returns the same object, or null
            /// after a failed load.
            /// </summary>
            public MapiModule.ITSMapi Component {
                get {
                    if (!this.componentLoaded) {
                        // These repository events stay off after the load; GetSupportedComponents
                        // switches them back on.
                        global::ChangeTracking.MapiContactRepository.DisableEvents();
                        global::Connections.FolderRepository.DisableEvents();
                        // Set before loading. Besides preventing retries, this keeps the
                        // DefaultProfile read near the end, which reads Component again, from
                        // starting a second load.
                        this.componentLoaded = true;
                        global::k.Logger.Log("Loading Mapi Component {0}", new object[]{this.componentName});
                        // Only the component named exactly "Notes" gets the PATH and notes.ini
                        // setup.
                        if (this.componentName == "Notes") {
                            // Saved even when the program directory cannot be found, in which case
                            // PATH is not changed and Release writes back the same value.
                            this.originalPath = Environment.GetEnvironmentVariable("PATH");
                            string notesPath = global::Drivers.ComponentManager.ManagedComponent.GetNotesProgramDirectory();
                            string executablePath = Application.ExecutablePath;
                            if (((notesPath is object) && (notesPath.Length > 0))) {
                                // The Notes program directory comes first so its native libraries
                                // are found before any others; the executable path and the saved
                                // PATH follow, each after a ';'. For example "C:\Notes" becomes
                                // "C:\Notes;C:\App\wp.exe;C:\Windows\system32;...".
                                notesPath = string.Concat(notesPath, ";", executablePath, ";", this.originalPath);
                                Environment.SetEnvironmentVariable("PATH", notesPath);
                            } else {
                                global::k.Logger.LogError("Error when reading in registry Notes path.");
                            }

                            // Runs with modeInstall false; InstallNotesExtension describes what
                            // that does in each user mode. Its result is ignored, so a failed ini
                            // edit does not stop the driver load.
                            global::Drivers.ComponentManager.ManagedComponent.InstallNotesExtension(false);
                        }

                        try {
                            // The driver is asked for by a name built from the component name; for
                            // component Notes that is "WPII-Notes-Component".
                            this.mapi = new MapiModule.ITSMapi("WPII-" + this.componentName + "-Component");
                            if (this.mapi.IsValid()) {
                                // The log handler is attached before Initialize, so messages
                                // produced while initializing reach WriteLog.
                                this.mapi.AddLogStatus(new MapiLibrary.Log.LogHandler(global::Drivers.ComponentManager.WriteLog));
                                long status = this.mapi.Initialize();
                                // A status of 0 means success. Any other value is logged together
                                // with the component name, and the driver is disposed and
                                // discarded, which leaves Component null from then on.
                                if ((status == 0L)) {
                                    this.mapi.AddEventHandler(new MapiModule.IMapi.StatusEventHandler(global::Drivers.ComponentManager.RaiseStatus));
                                    global::k.Logger.Log("Component Loaded {0}", new object[]{this.componentName});
                                    // The current profile starts as the driver's default;
                                    // DefaultProfile turns a null default into "".
                                    this.currentProfileName = this.DefaultProfile;
                                } else {
                                    this.mapi.Dispose();
                                    this.mapi.RemoveLogStatus(new MapiLibrary.Log.LogHandler(global::Drivers.ComponentManager.WriteLog));
                                    this.mapi = null;
                                    global::k.Logger.LogError("Error {0} Loading Component {1}", new object[]{status,  this.componentName});
                                }
                            } else {
                                // When IsValid is false no handler was attached yet, so Dispose is
                                // the only cleanup needed.
                                this.mapi.Dispose();
                                this.mapi = null;
                                global::k.Logger.LogError("Component Not Found {0}", new object[]{this.componentName});
                            }
                        } catch (System.Exception ex) {
                            // An exception from creating or initializing the driver is logged here
                            // rather than passed on, and Component stays null.
                            if ((this.mapi is object)) {
                                this.mapi.Dispose();
                            }
                            this.mapi = null;
                            global::k.Logger.LogError("Error when loading component {0} :{1}", new object[]{this.componentName,  ex.Message});
                        }
                    }

                    return this.mapi;
                }
            }

            /// <summary>
            /// Refreshes the cached contact repository when one exists; it never creates one.
            /// </summary>
            public void ResetRootContact() {
                if ((this.contactRoot is object)) {
                    this.contactRoot.RefreshPending();
                }
            }

            /// <summary>
            /// Built on the first read once a driver is loaded, with the component name in upper
            /// case; while Component is null it returns null. After a profile change the next read
            /// builds a new one.
            /// </summary>
            public global::ChangeTracking.MapiContactRepository RootContact {
                get {
                    if ((this.contactRoot is null) && (this.Component is object)) {
                        this.contactRoot = new global::ChangeTracking.MapiContactRepository(this.Component, null, null, this.componentName.ToUpper());
                    }

                    return this.contactRoot;
                }
            }

            /// <summary>
            /// Refreshes the cached folder repository when one exists; it never creates one.
            /// </summary>
            public void ResetClassFolder() {
                if ((this.classFolder is object)) {
                    this.classFolder.RefreshIfNeeded();
                }
            }

            /// <summary>
            /// Caches a single repository. Asking for a different class name discards the old one
            /// and builds a new one, so switching between two names rebuilds it each time. With a
            /// null class name or no driver it returns whatever is cached, which can be null or a
            /// repository for another class.
            /// </summary>
            public global::Connections.FolderRepository GetClassFolder(string iClassName) {
                if (((this.Component is object) && iClassName is object)) {
                    // The cache is cast to Repository to read its ClassName, which is compared
                    // with the requested name case-sensitively.
                    if (((this.classFolder is object) && ((global::Connections.Repository)this.classFolder).ClassName != iClassName)) {
                        this.classFolder = null;
                    }

                    if ((this.classFolder is null)) {
                        this.classFolder = new global::Connections.FolderRepository(this.Component, null, null, iClassName, this.componentName.ToUpper());
                    }
                }

                return this.classFolder;
            }

            /// <summary>
            /// Converts the driver's profile collection to a string[]; a null Profiles gives an
            /// empty array. It reads Component, so the first call loads the driver.
            /// </summary>
            public string[] AvailableProfiles {
                get {
                    MapiLibrary.Profiles profiles = this.Component.Profiles;
                    if ((profiles is object)) {
                        return (string[])profiles.GetCollection.ToArray(typeof (string));
                    }

                    return new string[0];
                }
            }

            /// <summary>
            /// Never null: a null default from the driver becomes "".
            /// </summary>
            public string DefaultProfile {
                get {
                    if ((this.Component.DefaultProfile is object)) {
                        return this.Component.DefaultProfile;
                    }

                    return "";
                }
            }

            /// <summary>
            /// The stored name wins. Until a load has succeeded it falls back to the driver's own
            /// default, which can be null.
            /// </summary>
            public string CurrentProfile {
                get {
                    if ((this.currentProfileName is object)) {
                        return this.currentProfileName;
                    }

                    return this.Component.DefaultProfile;
                }

                set {
                    // Checked first, so a name that is not available throws before the driver is
                    // touched.
                    if ((!new System.Collections.Generic.List<string>(this.AvailableProfiles).Contains(value))) {
                        throw new global::Q.InvalidProfileException();
                    }

                    // Setting the current name again does nothing and keeps both cached
                    // repositories.
                    if ((this.CurrentProfile != value)) {
                        // Uninitialize comes before Initialize with the new profile. The stored
                        // name changes only after both calls return, so if one of them throws, the
                        // old name is still the current profile.
                        this.mapi.Uninitialize();
                        this.mapi.Initialize(value);
                        this.currentProfileName = value;
                        // Both caches were built on the old profile's session, so they are dropped
                        // and rebuilt on the next read of RootContact or GetClassFolder.
                        this.contactRoot = null;
                        this.classFolder = null;
                    }
                }
            }
        }
    }
}
