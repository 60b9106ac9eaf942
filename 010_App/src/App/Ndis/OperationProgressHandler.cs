namespace App.Ndis
{
    /// <summary>
    /// Progress of one phonebook operation: iVal out of iMax.
    /// </summary>
    public delegate void OperationProgressHandler(Devices.IContact iOperation, int iVal, int iMax);
}
