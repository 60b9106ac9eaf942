using System;
using App.CallLists;
using App.Logging;
using App.SmartSyncUi;
using B;
using Drivers;

/// <summary>
/// One item (contacts, events or to-dos) of a SmartSync run, between a PIM folder (the first
/// side) and the phone (the second side). The progress panel runs it in three steps on its
/// worker thread: Prepare reads both sides and plans the changes, DoChanges carries them out once the user
/// agreed, Finish ends the item and records how its synchronization went; Cancel cancels it. Each stage
/// is reported through ProgressInformation.
/// </summary>
public abstract class SyncItem
{
	public delegate void ProgressInformationHandler(ProgressMessage iInfo);

	public delegate void SettingsChangedHandler(IEraseAleaSettings iItem);

	protected PhoneBase phone;
	protected ItemKind itemKind;
	protected IEraseAleaSettings settings;
	protected SyncStatus status;

	/// <summary>
	/// The PIM folder of the contacts item.
	/// </summary>
	protected ContactSource contactRepository;

	/// <summary>
	/// The PIM folder of the events or to-dos item.
	/// </summary>
	protected EventSource calendarRepository;

	/// <summary>
	/// The phone's store of the item.
	/// </summary>
	protected SyncSource secondRepository;

	/// <summary>
	/// The portal's contact store, when the contacts are synchronized with the portal rather than
	/// a PIM folder; completed in its place at the end.
	/// </summary>
	protected SyncSource portalContactSync;

	private SyncSource portalCalendarSync;
	private ProgressInformationHandler progressInformation;
	private SettingsChangedHandler settingsChanged;
	private volatile bool canceled;

	protected SyncItem(PhoneBase iPhone, ItemKind iKind, IEraseAleaSettings iSettings)
	{
		this.phone = iPhone;
		this.itemKind = iKind;
		this.settings = iSettings;
		this.status = SyncStatus.ToCompute;
	}

	#region Properties
	public ProgressInformationHandler ProgressInformation
	{
		get
		{
			return this.progressInformation;
		}
		set
		{
			this.progressInformation += value;
		}
	}

	public SettingsChangedHandler SettingsChanged
	{
		get
		{
			return this.settingsChanged;
		}
		set
		{
			this.settingsChanged += value;
		}
	}

	public SyncStatus Status
	{
		get
		{
			return this.status;
		}
	}

	public ItemKind Type
	{
		get
		{
			return this.itemKind;
		}
	}

	public IEraseAleaSettings Settings
	{
		get
		{
			return this.settings;
		}
	}

	/// <summary>
	/// The portal's calendar store, when the item is synchronized with the portal.
	/// </summary>
	protected SyncSource PortalCalendarSync
	{
		get
		{
			return this.portalCalendarSync;
		}
		set
		{
			this.portalCalendarSync = value;
		}
	}

	/// <summary>
	/// The phone's side as the user knows it: the phone's model and its store.
	/// </summary>
	public string SecondRepositoryName
	{
		get
		{
			string store = this.secondRepository != null ? this.secondRepository.GetName() : "";
			return this.phone.Model + (store.Length > 0 ? " - " + store : "");
		}
	}
	#endregion

	#region The steps of a run
	/// <summary>
	/// Reads both sides and plans the changes; the item is then Ready, or tells why it has
	/// nothing to do (NoChange, Empty, OutOfBound) or failed (Error).
	/// </summary>
	public void Prepare(object o)
	{
		if (this.status != SyncStatus.ToCompute)
		{
			return;
		}
		this.ProgressInformation(new BeginPrepareMessage(this));
		try
		{
			this.OpenRepositories();
			if (!this.SyncFirstRepository(this.settings.EraseAlea) || !this.SyncSecondRepository(this.settings.EraseAlea))
			{
				this.status = SyncStatus.Error;
			}
			else if (!this.canceled && this.PrepareSynchronization())
			{
				this.status = SyncStatus.Ready;
			}
		}
		catch (Exception ex)
		{
			TraceLog.Info("SyncItem.Prepare TYPE[" + this.itemKind + "] FAILED " + ex.Message);
			this.status = this.canceled ? SyncStatus.Canceled : SyncStatus.Error;
		}
		if (this.canceled)
		{
			this.status = SyncStatus.Canceled;
		}
		if (this.status == SyncStatus.Error || this.status == SyncStatus.OutOfBound)
		{
			this.ProgressInformation(new ErrorMessage(this, ""));
		}
		else if (this.status != SyncStatus.Canceled)
		{
			this.ProgressInformation(new EndPrepareMessage(this));
		}
	}

	/// <summary>
	/// Carries out the changes of a Ready item: the computer's side first, then the phone's.
	/// </summary>
	public void DoChanges(object o)
	{
		if (this.status != SyncStatus.Ready || this.canceled)
		{
			return;
		}
		this.ProgressInformation(new BeginDoChangesMessage(this));
		try
		{
			this.UpdateFirst();
			this.UpdateSecond();
			this.status = SyncStatus.Done;
			this.ProgressInformation(new EndDoChangesMessage(this));
		}
		catch (Exception ex)
		{
			TraceLog.Info("SyncItem.DoChanges TYPE[" + this.itemKind + "] FAILED " + ex.Message);
			if (this.canceled)
			{
				this.status = SyncStatus.Canceled;
			}
			else
			{
				this.status = SyncStatus.Error;
				this.ProgressInformation(new ErrorMessage(this, ex.Message));
			}
		}
	}

	/// <summary>
	/// Ends the item: a synchronization that went through is completed and dated; one that failed
	/// is marked so. An item the user did not let run (still Ready) counts as canceled.
	/// </summary>
	public void Finish(object o)
	{
		if (this.status == SyncStatus.NotEnabled || this.status == SyncStatus.NotSupported)
		{
			return;
		}
		if (this.status == SyncStatus.Ready)
		{
			this.status = SyncStatus.Canceled;
		}
		try
		{
			if (this.OnSyncFinished() || this.status == SyncStatus.NoChange || this.status == SyncStatus.Empty)
			{
				this.settings.State = SyncState.Done;
				this.settings.LastSync = DateTime.Now;
			}
			else if (this.status == SyncStatus.Error || this.status == SyncStatus.OutOfBound)
			{
				this.settings.State = SyncState.Failed;
			}
		}
		catch (Exception ex)
		{
			TraceLog.Info("SyncItem.Finish TYPE[" + this.itemKind + "] FAILED " + ex.Message);
			this.status = SyncStatus.Error;
			this.settings.State = SyncState.Failed;
		}
		SettingsStore.SetItem(this.phone, this.settings);
		this.SettingsChanged(this.settings);
		this.ProgressInformation(new DoneMessage(this));
	}

	/// <summary>
	/// Cancels the item: the changes under way stop at the next one.
	/// </summary>
	public void Cancel()
	{
		this.canceled = true;
		this.Abort();
		if (this.status == SyncStatus.ToCompute || this.status == SyncStatus.Ready)
		{
			this.ProgressInformation(new CancelMessage(this));
		}
	}

	/// <summary>
	/// True when the item's changes went through; the items then complete their synchronizer.
	/// </summary>
	public virtual bool OnSyncFinished()
	{
		return this.status == SyncStatus.Done;
	}
	#endregion

	#region What the items define
	protected abstract bool SyncFirstRepository(bool bEraseAlea);

	protected virtual bool SyncSecondRepository(bool bEraseAlea)
	{
		return this.SyncRepository(this.secondRepository, this.SecondRepositoryName, bEraseAlea);
	}

	/// <summary>
	/// Compares both sides; false when there is nothing to carry out.
	/// </summary>
	protected abstract bool PrepareSynchronization();

	protected abstract bool UpdateFirst();

	protected abstract bool UpdateSecond();

	protected abstract bool Abort();
	#endregion

	#region Helpers
	/// <summary>
	/// Reads iRepository again, reporting its progress.
	/// </summary>
	protected bool SyncRepository(SyncSource iRepository, string iName, bool bEraseAlea)
	{
		if (iRepository == null)
		{
			return false;
		}
		this.ProgressInformation(new BeginSyncMessage(this, iName));
		SyncSource.ProgressHandler handler = new SyncSource.ProgressHandler(this.ReportProgress);
		iRepository.Progress += handler;
		try
		{
			return iRepository.Reload(bEraseAlea);
		}
		finally
		{
			iRepository.Progress -= handler;
			this.ProgressInformation(new EndSyncMessage(this, iName));
		}
	}

	protected void ReportProgress(int iPos, int iMax)
	{
		this.ProgressInformation(new SyncProgressMessage("", iPos, iMax));
	}

	/// <summary>
	/// Finds the two sides of the item: the PIM folder its settings name (Phonebook is the PIM
	/// source, DirectoryId the folder) and the phone's store.
	/// </summary>
	private void OpenRepositories()
	{
		ComponentManager.ManagedComponent component;
		if (!ComponentManager.Components.TryGetValue(this.settings.Phonebook, out component))
		{
			throw new InvalidOperationException("No PIM " + this.settings.Phonebook);
		}
		switch (this.itemKind)
		{
		case ItemKind.Contacts:
			App.CallHistory.Repository folder = SyncItem.FindFolder(component.RootContact, this.settings.DirectoryId);
			this.contactRepository = folder != null ? new ContactSource(folder) : null;
			this.secondRepository = this.phone.PhoneContacts != null ? new ContactSource(this.phone.PhoneContacts) : null;
			break;
		case ItemKind.Events:
		case ItemKind.Tasks:
			bool tasks = this.itemKind == ItemKind.Tasks;
			Connections.Repository events = SyncItem.FindFolder(component.GetClassFolder(tasks ? "VTODO" : "VEVENT"), this.settings.DirectoryId);
			this.calendarRepository = events != null ? new EventSource(events) : null;
			Connections.Repository phoneEvents = tasks ? (Connections.Repository)this.phone.ToDos : this.phone.Events;
			this.secondRepository = phoneEvents != null ? new EventSource(phoneEvents) : null;
			break;
		}
	}

	/// <summary>
	/// The folder of id iId in the tree under iRoot (iRoot itself when it has that id).
	/// </summary>
	public static App.CallHistory.Repository FindFolder(App.CallHistory.Repository iRoot, string iId)
	{
		if (iRoot == null)
		{
			return null;
		}
		if (iRoot.Id == iId)
		{
			return iRoot;
		}
		foreach (App.CallHistory.Repository child in iRoot.SubRepositories)
		{
			App.CallHistory.Repository found = SyncItem.FindFolder(child, iId);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static Connections.Repository FindFolder(Connections.Repository iRoot, string iId)
	{
		if (iRoot == null)
		{
			return null;
		}
		if (iRoot.Id == iId)
		{
			return iRoot;
		}
		foreach (Connections.Repository child in iRoot.SubRepositories)
		{
			Connections.Repository found = SyncItem.FindFolder(child, iId);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
	#endregion
}
