namespace CellBroadcast {
    
    
    /// <summary>
    /// Carries no arguments, so handlers must read any state they need from the raiser.
    /// </summary>
    public delegate void NotifyHandler();
}
