namespace Connections
{
    using System;
    using App.Configuration;

    /// <summary>
    /// One section of a phone driver file (.drv) as the engine reads it: the attribute getters of
    /// the engine over the section store of 010 (App.Configuration.IConfigStore). A missing section
    /// reads as empty, so every getter returns its default.
    /// </summary>
    public class DriverFile
    {
        #region Fields

        protected IConfigStore store;

        #endregion

        #region Constructor

        public DriverFile(IConfigStore iStore)
        {
            store = iStore;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The 010 section read through this object; null for a missing section.
        /// </summary>
        public IConfigStore Store
        {
            get { return store; }
        }

        public string Name
        {
            get { return store == null ? "" : store.Name; }
        }

        #endregion

        #region Getters

        /// <summary>
        /// The value as written, or null when the key is missing.
        /// </summary>
        public string GetAttribute(string iKey)
        {
            return store == null ? null : store.GetRawString(iKey);
        }

        public string GetAttribute(string iKey, string iDefault)
        {
            return store == null ? iDefault : store.GetStringOrDefault(iKey, iDefault);
        }

        public bool GetBoolAttribute(string iKey)
        {
            return GetBoolAttribute(iKey, false);
        }

        public bool GetBoolAttribute(string iKey, bool iDefault)
        {
            return store == null ? iDefault : store.GetBoolOrDefault(iKey, iDefault);
        }

        /// <summary>
        /// The integer value, 0 when the key is missing.
        /// </summary>
        public int GetIntAttribute(string iKey)
        {
            return GetIntAttribute(iKey, 0);
        }

        public int GetIntAttribute(string iKey, int iDefault)
        {
            return store == null ? iDefault : store.GetIntOrDefault(iKey, iDefault);
        }

        public string c(string iKey, string iDefault)
        {
            return GetAttribute(iKey, iDefault);
        }

        public bool F(string iKey, bool iDefault)
        {
            return GetBoolAttribute(iKey, iDefault);
        }

        public int GetInt(string iKey, int iDefault)
        {
            return GetIntAttribute(iKey, iDefault);
        }

        public string GetParameterString(string iKey, string iDefault)
        {
            return GetAttribute(iKey, iDefault);
        }

        /// <summary>
        /// The keys of the section (and of the same section of the parent driver files).
        /// </summary>
        public string[] GetKeys()
        {
            if (store == null)
            {
                return new string[0];
            }
            return new System.Collections.Generic.List<string>(store.GetEntries()).ToArray();
        }

        #endregion
    }
}
