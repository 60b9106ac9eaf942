namespace p
{
    public enum LineIdRestrictionValue
    {
    }
}
