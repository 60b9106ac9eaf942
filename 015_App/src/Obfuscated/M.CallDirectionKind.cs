namespace M
{
    public enum CallDirectionKind
    {
    }
}
