/*
 * Keeps a process-wide, name-keyed store of image files from one folder and hands out bitmaps and
 * icons loaded from them on first use. LoadFolder must run first: it records each file under its
 * lower-cased name without extension, and every getter lower-cases the requested name before
 * lookup, so names match regardless of case. Each entry loads its bitmap and each of three icon
 * sizes separately and remembers the outcome, including a failed load, until a refresh call resets
 * it. The named properties are thin wrappers that return null when their file is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace App.Printing {
    public class IconCache
    {
        /// <summary>
        /// One file's lazily loaded images: a single bitmap plus up to three icons, one per slot
        /// returned by GetIconIndex for 16, 32 and 48 pixels.
        /// </summary>
        protected class CachedIcon
        {
            protected string path;
            protected Icon[] icons = new Icon[3];
            protected Bitmap bitmap;
            /// <summary>
            /// A true flag means the slot was already attempted, so a null in the matching slot is
            /// a remembered failure rather than something still to load.
            /// </summary>
            protected bool[] iconLoaded = new bool[3];
            protected bool bitmapLoaded;

            public CachedIcon(string iPath)
            {
                this.path = iPath;
            }

            /// <summary>
            /// Clears only the loaded flags; the next access reads the file again and overwrites
            /// the objects held before.
            /// </summary>
            public void Reset()
            {
                iconLoaded[0] = false;
                iconLoaded[1] = false;
                iconLoaded[2] = false;
                bitmapLoaded = false;
            }

            public Bitmap Bitmap
            {
                get
                {
                    if (bitmapLoaded)
                    {
                        return bitmap;
                    }
                    // Any exception while reading the file, such as a missing or non-image file,
                    // yields null, and that null stays cached through the flag set below.
                    try
                    {
                        bitmap = new Bitmap(path);
                    }
                    catch (Exception)
                    {
                        bitmap = null;
                    }
                    bitmapLoaded = true;
                    return bitmap;
                }
            }

            /// <summary>
            /// Sizes are snapped to a slot: 16, 32 and 48 use their own slot, and anything else,
            /// e.g. 24, falls into the 32 slot and so gets a 32x32 icon.
            /// </summary>
            public Icon GetIconForSize(int iSize)
            {
                int index = GetIconIndex(iSize);
                if (iconLoaded[index])
                {
                    return icons[index];
                }
                // Only files with an .ico extension, in any case, are loaded as icons; for other
                // files the flag stays unset, the slot stays null, and every call returns null.
                if (string.Equals(Path.GetExtension(path), ".ico", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        icons[index] = new Icon(path, new Size(GetIconSize(index), GetIconSize(index)));
                    }
                    catch (Exception)
                    {
                        icons[index] = null;
                    }
                    iconLoaded[index] = true;
                }
                return icons[index];
            }

            private static int GetIconIndex(int iSize)
            {
                switch (iSize)
                {
                    case 0x10:
                        return 0;

                    case 0x20:
                        return 1;

                    case 0x30:
                        return 2;
                }
                // Unknown sizes default to index 1, the 32-pixel slot.
                return 1;
            }

            /// <summary>
            /// Inverse of GetIconIndex: 0 gives 16, 2 gives 48, and 1 or any other index gives 32.
            /// </summary>
            private static int GetIconSize(int iIndex)
            {
                switch (iIndex)
                {
                    case 0:
                        return 0x10;

                    case 2:
                        return 0x30;
                }
                return 0x20;
            }
        }

        /// <summary>
        /// Shared by all callers and empty until LoadFolder runs, so every lookup before then
        /// returns null.
        /// </summary>
        private static Dictionary<string, CachedIcon> images = new Dictionary<string, CachedIcon>();
        public static void LoadFolder(string iFolder)
        {
            // Clearing first means a second call replaces the previous folder's entries instead of
            // merging with them.
            images.Clear();
            foreach (string str in Directory.GetFiles(iFolder))
            {
                // Dictionary.Add throws when two files share a name apart from extension or case,
                // e.g. Error.ico and error.png, which stops the loop and leaves only the files
                // added before it.
                images.Add(Path.GetFileNameWithoutExtension(str).ToLower(), new CachedIcon(str));
            }
        }

        public static Bitmap GetBitmap(string iName)
        {
            return FindBitmap(iName, false);
        }

        /// <summary>
        /// With iRefresh set, the entry's cached results are dropped so the bitmap is read from
        /// disk again; a name not in the folder returns null either way, and a null name throws
        /// from ToLower.
        /// </summary>
        public static Bitmap FindBitmap(string iName, bool iRefresh)
        {
            CachedIcon cachedIcon;
            if (images.TryGetValue(iName.ToLower(), out cachedIcon))
            {
                if (iRefresh)
                {
                    cachedIcon.Reset();
                }
                return cachedIcon.Bitmap;
            }
            return null;
        }

        /// <summary>
        /// Looks up the name with a WindIcon suffix at 32 pixels, e.g. Settings becomes
        /// settingswindicon, and falls back to the application icon when that gives null.
        /// </summary>
        public static Icon GetWindIcon(string iName)
        {
            Icon icon = FindIcon(iName + "WindIcon", 0x20, false);
            if (icon == null)
            {
                icon = FindIcon("ApplicationIcon", 0x20, false);
            }
            return icon;
        }

        public static Icon GetIcon(string iName)
        {
            return FindIcon(iName, 0x20, false);
        }

        public static Icon GetSizedIcon(string iName, int iSize)
        {
            return FindIcon(iName, iSize, false);
        }

        /// <summary>
        /// Same lookup and refresh rule as FindBitmap, but the result comes from the size slot
        /// chosen for iSize, so a non-.ico file under this name yields null.
        /// </summary>
        public static Icon FindIcon(string iName, int iSize, bool iRefresh)
        {
            CachedIcon cachedIcon;
            if (images.TryGetValue(iName.ToLower(), out cachedIcon))
            {
                if (iRefresh)
                {
                    cachedIcon.Reset();
                }
                return cachedIcon.GetIconForSize(iSize);
            }
            return null;
        }

        public static Bitmap GetToolBitmap(string iName)
        {
            // Tool bitmaps live under a tool_ prefix, e.g. tool_Save is looked up as tool_save.
            return GetBitmap("tool_" + iName);
        }

        public static Icon ApplicationIcon
        {
            get
            {
                return GetIcon("ApplicationIcon");
            }
        }

        /// <summary>
        /// Tray icons are requested at 16 pixels; the file name depends on the result of
        /// WindowsVersionChecker.IsW2000, and neither branch falls back to another name when the
        /// file is missing.
        /// </summary>
        public static Icon TrayIcon
        {
            get
            {
                Icon icon = null;
                if (global::f.WindowsVersionChecker.IsW2000())
                {
                    icon = GetSizedIcon("TrayIcon_W2K", 0x10);
                    return icon;
                }
                icon = GetSizedIcon("ApplicationIcon", 0x10);
                return icon;
            }
        }

        public static Icon TrayIconOn
        {
            get
            {
                Icon icon = null;
                if (global::f.WindowsVersionChecker.IsW2000())
                {
                    icon = GetSizedIcon("TrayIconW2KOn", 0x10);
                    return icon;
                }
                icon = GetSizedIcon("TrayIconOn", 0x10);
                return icon;
            }
        }

        public static Icon TrayIconOff
        {
            get
            {
                Icon icon = null;
                if (global::f.WindowsVersionChecker.IsW2000())
                {
                    icon = GetSizedIcon("TrayIconW2KOff", 0x10);
                    return icon;
                }
                icon = GetSizedIcon("TrayIconOff", 0x10);
                return icon;
            }
        }

        public static Bitmap GetCallBitmap(string iName)
        {
            // Call bitmaps follow the same prefix scheme, using calls_.
            return GetBitmap("calls_" + iName);
        }

        public static Icon UnknowFileIcon
        {
            get
            {
                return GetIcon("Unknown");
            }
        }

        public static Icon LargeUnknowFileIcon
        {
            get
            {
                return GetIcon("LargeUnknown");
            }
        }

        public static Icon BlueTooth
        {
            get
            {
                return GetIcon("bluetooth");
            }
        }

        public static Icon LiveUpdate
        {
            get
            {
                return GetIcon("LiveUpdate");
            }
        }

        public static Bitmap FolderIcon
        {
            get
            {
                return GetBitmap("Folder");
            }
        }

        public static Bitmap InBoxIcon
        {
            get
            {
                return GetBitmap("InBox");
            }
        }

        public static Bitmap OutBoxIcon
        {
            get
            {
                return GetBitmap("OutBox");
            }
        }

        public static Bitmap SentBoxIcon
        {
            get
            {
                return GetBitmap("SentBox");
            }
        }

        public static Bitmap HardDiskIcon
        {
            get
            {
                return GetBitmap("Dd");
            }
        }

        public static Bitmap PlusIcon
        {
            get
            {
                return GetBitmap("Plus");
            }
        }

        public static Bitmap MinusIcon
        {
            get
            {
                return GetBitmap("Minus");
            }
        }

        public static Bitmap TrashIcon
        {
            get
            {
                return GetBitmap("Trash");
            }
        }

        public static Bitmap BatteryLevel
        {
            get
            {
                return GetBitmap("BatteryLevel");
            }
        }

        public static Bitmap QualityLevel
        {
            get
            {
                return GetBitmap("QualityLevel");
            }
        }

        /// <summary>
        /// These four message icons come from .ico files of these names at 32 pixels and are null
        /// if the folder lacks them or holds them in another format.
        /// </summary>
        public static Icon Question
        {
            get
            {
                return GetIcon("Question");
            }
        }

        public static Icon Information
        {
            get
            {
                return GetIcon("Information");
            }
        }

        public static Icon Warning
        {
            get
            {
                return GetIcon("Warning");
            }
        }

        public static Icon Error
        {
            get
            {
                return GetIcon("Error");
            }
        }
    }
}
