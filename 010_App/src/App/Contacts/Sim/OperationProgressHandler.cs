namespace App.Contacts.Sim {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Unlike a plain callback, it returns a ProgressAction to the caller.
    /// </summary>
    public delegate global::App.Core.ProgressAction OperationProgressHandler(global::App.Ndis.IAdjustableValue opProgressArgs);
}
