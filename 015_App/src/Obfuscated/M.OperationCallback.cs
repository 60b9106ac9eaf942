namespace M
{
    public delegate void OperationCallback();
}
