namespace App.Ndis
{
    /// <summary>
    /// Progress of an operation: where it is and where it ends.
    /// </summary>
    public interface IAdjustableValue
    {
        int CurrentValue
        {
            get;
            set;
        }

        int MaxValue
        {
            get;
            set;
        }
    }
}
