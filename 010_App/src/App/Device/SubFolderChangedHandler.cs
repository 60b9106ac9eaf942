namespace App.Device {
    
    
    /// <summary>
    /// Passes both the old and the new subfolder, so handlers can compare them.
    /// </summary>
    public delegate void SubFolderChangedHandler(global::CountedFields.IFileSystemItem oldSubFolder, global::CountedFields.IFileSystemItem newSubFolder);
}
