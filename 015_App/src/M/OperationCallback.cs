namespace M
{
    /// <summary>
    /// Progress of one event operation: iVal of iMax.
    /// </summary>
    public delegate void OperationCallback(K.IEventOperation iOperation, int iVal, int iMax);
}
