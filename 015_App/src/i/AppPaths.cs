namespace i
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Folders of the product: its data (caches, preferences) under the user's application data,
    /// or beside the program when the product keeps its data on the program's drive, and its
    /// documents under the user's documents. Set at start from the product settings.
    /// </summary>
    public class AppPaths
    {
        private static string installName = "PhoneEngine";
        private static string vendor = "";
        private static string internalPath = "";
        private static bool storeInApplicationDrive;

        /// <summary>Name of the product's folders.</summary>
        public static void A(string iInstallName)
        {
            installName = String.IsNullOrEmpty(iInstallName) ? "PhoneEngine" : iInstallName;
        }

        /// <summary>Vendor folder the product's folders sit in.</summary>
        public static void a(string iVendor)
        {
            vendor = iVendor ?? "";
        }

        /// <summary>Internal path of the product (its registry key).</summary>
        public static void B(string iInternalPath)
        {
            internalPath = iInternalPath ?? "";
        }

        /// <summary>Keeps the data beside the program (removable media installs).</summary>
        public static void A(bool iStoreInApplicationDrive)
        {
            storeInApplicationDrive = iStoreInApplicationDrive;
        }

        public static string InternalPath
        {
            get { return internalPath; }
        }

        /// <summary>
        /// Data folder of the product, created when missing.
        /// </summary>
        public static string GetDataFolder()
        {
            string root = storeInApplicationDrive
                ? Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Data")
                : Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), vendor), installName);
            return Ensure(root);
        }

        /// <summary>
        /// Documents folder of the product, created when missing.
        /// </summary>
        public static string GetDocumentFolder()
        {
            return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), installName));
        }

        /// <summary>
        /// Folder of the user's preferences: the data folder.
        /// </summary>
        public static string b()
        {
            return GetDataFolder();
        }

        private static string Ensure(string iPath)
        {
            if (!Directory.Exists(iPath))
            {
                Directory.CreateDirectory(iPath);
            }
            return iPath;
        }
    }
}
