namespace App.Contacts 
{
    /// <summary>
    /// Reports iVal out of iMax; guard against an iMax of zero before computing a percentage.
    /// </summary>
    public delegate void ProgressCallback(global::App.Contacts.Phone.IChannel iOperation, int iVal, int iMax);
}
