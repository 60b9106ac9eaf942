namespace P
{
    public enum SecurityStatusCode
    {
    }
}
