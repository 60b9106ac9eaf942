namespace Connections
{
  using System;
  using System.IO;
  using System.Collections;
  using h;

  /// <summary>
  /// Repository kept only in a local cache: it is always synchronized, writable and unbounded.
  /// </summary>
  public class LocalEventStore : Repository
  {
    protected App.Sims.ICapabilities caps;

    /// <summary>
    /// Nesting counter; the cache is flushed only when the outermost batch ends.
    /// </summary>
    protected int lockDepth; // Count les lock avant le flush
    protected EventCache store; // Cache associé à la resitoire
    protected string name;

    protected System.Collections.ArrayList events;

    /// <summary>
    /// Opens the store kept in the cache file iCachePath and loads the events it holds.
    /// </summary>
    public LocalEventStore(string iName, string iClassName, string iCachePath)
      : base(null, iClassName, iName, "LOCAL")
    {
      name = iName;
      caps = H.CapabilitySet.Unrestricted();
      events = new ArrayList();
      store = new EventCache(iCachePath);
      foreach (int id in store.Ids)
      {
        LocalEvent oEvent = new LocalEvent();
        if (oEvent.Deserialize(new MemoryStream(store.Read(id))))
        {
          oEvent.TeId = id;
          events.Add(oEvent);
        }
      }
    }

    public override void RefreshChildren()
    {
      base.RefreshChildren ();
      store.Load();
    }

    public override void BeginBatch()
    {
      ++lockDepth;
    }

    public override void EndBatch()
    {
      // An extra EndBatch does not drive the count below zero, but it still flushes.
      if (lockDepth > 0)
      {
        --lockDepth;
      }
      if (lockDepth == 0)
      {
        store.Flush();
      }
    }

    public override bool Synchronized
    {
      get 
      {
        return true;
      }
    }

    /// <summary>
    /// Ecriture d'un événement Vcalendar dans le cache associé.
    /// </summary>
    /// <param name="iEvent">Un événement Vcalendar</param>
    public override void AddEvent(global::Configuration.RepositoryEvent iEvent)
    {
      // A TeId of zero means the event has never been cached, so a new cache id is assigned before
      // the write.
      if (((LocalEvent)iEvent).TeId == 0) {
        ((LocalEvent)iEvent).TeId = store.NewId();
      }
      MemoryStream oCache = new MemoryStream();
      iEvent.Serialize(oCache);
      store.Write(((LocalEvent)iEvent).TeId, oCache.ToArray());
    }

    /// <summary>
    /// Suppression d'un événement Vcalendar dans le cache associé.
    /// </summary>
    /// <param name="iEvent">Un événement Vcalendar</param>
    public override void DeleteEvent(global::Configuration.RepositoryEvent iEvent)
    {
      events.Remove(iEvent);
      // Events never written to the cache have nothing to remove from it.
      if (((LocalEvent)iEvent).TeId != 0) {
        store.Take(((LocalEvent)iEvent).TeId);
      }
    }

    /// <summary>
    /// Implémentation de la méthode abstraite de la classe Repository.
    /// </summary>
    /// <returns>Une nouvelle instance d'un objet de type LocalEvent</returns>
    /// <remarks>Méthode abstraite.</remarks>
    public override global::Configuration.RepositoryEvent NewEvent()
    {
      global::Configuration.RepositoryEvent oEvent = new LocalEvent();
      // New events are tracked in memory at once but reach the cache only through AddEvent.
      events.Add(oEvent);
      return oEvent;
    }
    
    /// <summary>
    /// Implementation de la methode Repository.CloneEvent()
    /// </summary>
    public override global::Configuration.RepositoryEvent CloneEvent(global::Configuration.RepositoryEvent iCopyOf)
    {
      global::Configuration.RepositoryEvent oEvent = new LocalEvent(iCopyOf);
      events.Add(oEvent);
      return oEvent;
    }

    /// <summary>
    /// Implémentation de la méthode abstraite de la classe Repository.
    /// </summary>
    /// <returns>Un table de tous les événements</returns>
    public override global::Configuration.RepositoryEvent[] Events
    {
      get 
      {
        return ((global::Configuration.RepositoryEvent[])events.ToArray(typeof(global::Configuration.RepositoryEvent)));
      }
    }

    /// <summary>
    /// Implémentation de la méthode abstraite de la classe Repository.
    /// </summary>
    /// <returns>Le nb maximal d'événements dans la restitore</returns>
    public override int MaxEvents
    {
      get 
      {
        return Int32.MaxValue;
      }
    }

    /// <summary>
    /// Est-il possible d'ajouter un événement.
    /// </summary>
    public override bool CanWriteEvent
    {
      get 
      {
        return true;
      }
    }

    public override bool IsTrash
    {
      get 
      {
        return true;
      }
    }

    public override App.Sims.ICapabilities Caps
    {
      get
      {
        return caps;
      }
    }

    /// <summary>
    /// Implémentation de la méthode abstraite de la classe Repository.
    /// </summary>
    public override string Name
    {
      get
      {
        return name;
      }
    }

    protected class LocalEvent : global::Configuration.RepositoryEvent
    {
      protected int eventId;

      public LocalEvent() 
      {}

      public LocalEvent(global::Configuration.RepositoryEvent iCopyOf)
      {
        // The copy is made by a serialize/deserialize round trip, so the source and the copy share
        // no state.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        iCopyOf.Serialize(stream);
        stream.Position = 0;
        this.Deserialize(stream);
      }

      public int TeId
      {
        get
        {
          return eventId;
        }
        set
        {
          eventId = value;
        }
      }
    }
  }
}
