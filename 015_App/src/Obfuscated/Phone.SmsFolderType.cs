namespace Phone
{
    public enum SmsFolderType
    {
    }
}
