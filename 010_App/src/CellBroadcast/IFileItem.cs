namespace CellBroadcast {
    using System.IO;
    
    
    /// <summary>
    /// Delete, Download and Rename each have a matching Can property. The interface does not
    /// enforce these properties, so callers must check them first.
    /// </summary>
    public interface IFileItem {
        
        /// <summary>
        /// Name
        /// </summary>
        string Name
        {
            get;
        }
        
        /// <summary>
        /// Extension
        /// </summary>
        string Extension
        {
            get;
        }
        
        /// <summary>
        /// Id
        /// </summary>
        string Id
        {
            get;
        }
        
        /// <summary>
        /// Size
        /// </summary>
        int Size
        {
            get;
        }
        
        /// <summary>
        /// CheckSum
        /// </summary>
        int CheckSum
        {
            get;
        }
        
        /// <summary>
        /// CanDelete
        /// </summary>
        bool CanDelete
        {
            get;
        }
        
        void Delete(global::App.Contacts2.Channel iChannel);
        
        /// <summary>
        /// CanRead
        /// </summary>
        bool CanRead
        {
            get;
        }
        
        void Download(global::App.Contacts2.Channel iChannel, Stream oOutput);
        
        /// <summary>
        /// Invalidate pairs with IsValid; check IsValid before relying on properties such as Size
        /// or CheckSum.
        /// </summary>
        void Invalidate();
        
        /// <summary>
        /// IsValid
        /// </summary>
        bool IsValid
        {
            get;
        }
        
        /// <summary>
        /// CanRename
        /// </summary>
        bool CanRename
        {
            get;
        }
        
        /// <summary>
        /// Returns an IFileItem rather than void, so callers take the renamed entry from the
        /// result.
        /// </summary>
        IFileItem Rename(global::App.Contacts2.Channel iChannel, string newName);
        
        /// <summary>
        /// Attributes
        /// </summary>
        FileAttributes Attributes
        {
            get;
        }
    }
}
