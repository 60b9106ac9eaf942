namespace m
{
    public enum NetworkTypeKind
    {
    }
}
