namespace q
{
    public enum ErrorCode
    {
    }
}
