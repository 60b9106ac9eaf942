/*
 * Abstract base for a device file store, giving a root item and a maximum file name length of 63
 * unless the driver's MOBILE_INFOS section sets MAX_FILENAME.
 */
using App.Configuration;
using CountedFields;
using SmartConnect;

namespace ActiveSync {
	public abstract class FileStorageBase
	{

        public abstract IFileSystemItem Root { get; }
		protected int maxFileNameLength = 63;

        public FileStorageBase(PhoneDriver iDriver)
        {
            // If the MOBILE_INFOS section is missing, the length stays at 63.
            IConfigStore inifilePrefixSection = iDriver.IniFile.GetSection("MOBILE_INFOS");
            if (inifilePrefixSection != null)
                maxFileNameLength = inifilePrefixSection.GetIntOrDefault("MAX_FILENAME", maxFileNameLength);
        }

        public int MaxFileNameLen
		{
			get { return maxFileNameLength; }
		}

		public virtual bool AutoSync
		{
			get { return false; }
		}

	}
}
