namespace M
{
    public enum CallState
    {
    }
}
