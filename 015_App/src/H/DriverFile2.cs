namespace H
{
    using App.Configuration;
    using Connections;
    using IniFile = App.Configuration.IniFile;

    /// <summary>
    /// A phone driver file (.drv) as the engine reads it: the 010 IniFile of the driver, with its
    /// main section and named sections under the engine's names.
    /// </summary>
    public class DriverFile2
    {
        #region Fields

        protected IniFile file;

        #endregion

        #region Constructor

        public DriverFile2(IniFile iFile)
        {
            file = iFile;
        }

        #endregion

        public IniFile File
        {
            get { return file; }
        }

        /// <summary>
        /// Main section of the driver file.
        /// </summary>
        public DriverFile GetMainSection()
        {
            return new DriverFile(file == null ? null : file.MainSection);
        }

        public DriverFile GetBaseNode()
        {
            return GetMainSection();
        }

        /// <summary>
        /// Named section; reads as empty when missing.
        /// </summary>
        public k.CapabilitySection GetCapabilitySection(string iName)
        {
            return new k.CapabilitySection(Section(iName));
        }

        public DriverFile GetNode(string iName)
        {
            return new DriverFile(Section(iName));
        }

        public I.DriverConfig GetSection(string iName)
        {
            return new I.DriverConfig(Section(iName));
        }

        public p.TracerMPManager GetManager(string iName)
        {
            return new p.TracerMPManager(Section(iName));
        }

        protected IConfigStore Section(string iName)
        {
            return file == null ? null : file.GetSection(iName);
        }
    }
}
