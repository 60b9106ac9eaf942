namespace App.Sims
{
  /// <summary>
  /// Extension d'un événement agenda ou memo.
  /// </summary>
  public class CalendarEvent : global::Configuration.RepositoryEvent
  {
    protected global::Connections.VCalendarEntry vEvent;

    /// <summary>
    /// Constructeur
    /// </summary>
    public CalendarEvent(string iName)
    {
      vEvent = new global::Connections.VCalendarEntry(iName);
    }

    /// <summary>
    /// Event read from the phone: its properties are loaded from the entry.
    /// </summary>
    public CalendarEvent(global::Connections.VCalendarEntry iVEvent)
    {
      vEvent = iVEvent;
      this.LoadProperties();
    }

    /// <summary>
    /// New event of the given kind holding a copy of iCopyOf.
    /// </summary>
    public CalendarEvent(string iName, global::Configuration.RepositoryEvent iCopyOf)
    {
      vEvent = new global::Connections.VCalendarEntry(iName);
      this.CopyFrom(iCopyOf);
    }

    protected void LoadProperties()
    {
      this.LoadFromVEvent(vEvent);
    }

    protected void StoreProperties()
    {
      this.StoreToVEvent(vEvent);
    }

    public global::Connections.VCalendarEntry VEvent
    {
      get
      {
        // The properties are written into the entry on every read, so callers always get current
        // values.
        this.StoreProperties();
        return vEvent;
      }
    }
  }
}
