namespace h
{
    public enum InterfaceStatus
    {
    }
}
