/*
 * Abstract base for calendar sources behind IEventStore. Subclasses supply listing, reading and
 * saving, while the base holds the config store, the capability flags and the item class name.
 * Open loads capability overrides from config keys that start with the class name plus "CAPS_".
 * GetEvent and StoreEvent wrap the abstract core methods. ApplyOperations runs a batch of store
 * and delete operations one at a time and records each failure on its operation. After a
 * GsmOtherException or a channel abort, it marks the rest of the batch with that error and does
 * not run them.
 */
using System;
using System.Collections;
using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;
using App.Core;
using App.Phonebook;
using App.Storage;

namespace App.Modem
{
	public abstract class SyncSourceBase : IEventStore
	{
		protected IConfigStore Config;
		/// <summary>
		/// Starts with SyncCapabilities defaults, is overlaid by LoadCapabilityFlags and then by
		/// subclass Open, and is returned through Caps.
		/// </summary>
		protected SyncCapabilities Capabilities;
		/// <summary>
		/// Used as the prefix of the capability config keys, and passed by subclasses to each
		/// CalendarEntry they create.
		/// </summary>
		protected string ItemClassName;
		public abstract void ListEventIds(Channel iChannel, ArrayList oIds);
		public abstract CalendarEntry GetEventCore(Channel iChannel, string iId);
		public abstract string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId);
		public abstract float VEventVersion { get; }

		public SyncSourceBase(IConfigStore iCfg, string iClassName)
		{
			Config = iCfg;
			Capabilities = new SyncCapabilities();
			ItemClassName = iClassName;
		}

		public virtual bool Open(Channel iChannel)
		{
			// For the class name "VEVENT", the keys read have the form "VEVENTCAPS_HAS_DUE_DATE".
			this.LoadCapabilityFlags(ItemClassName + "CAPS_");
			return true;
		}

		/// <summary>
		/// Each flag passes its current value as the default, so a missing key leaves it unchanged.
		/// Repeated calls with different prefixes therefore stack, with later prefixes winning.
		/// </summary>
		public void LoadCapabilityFlags(string iPrefix)
		{
			// The presence test uses the same prefixed key as the value; if that key is absent,
			// the existing categories are kept.
			if (Config.GetRawString(iPrefix + "CATEGORIES") != null)
				Capabilities.Categories = Config.GetStringArray(iPrefix + "CATEGORIES");
			if (Config.GetRawString(iPrefix + "CLASSES") != null)
				Capabilities.Classes = Config.GetStringArray(iPrefix + "CLASSES");
			Capabilities.HasCreationDate = Config.GetBoolOrDefault(iPrefix + "HAS_CREATION_DATE", Capabilities.HasCreationDate);
			Capabilities.HasCompletedDate = Config.GetBoolOrDefault(iPrefix + "HAS_COMPLETED", Capabilities.HasCompletedDate);
			// Config files must use this key exactly as it is spelt here.
			Capabilities.MaxDescriptionLen = Config.GetIntOrDefault(iPrefix + "MAX_DESCIPTION_LEN", Capabilities.MaxDescriptionLen);
			Capabilities.MaxSummaryLen = Config.GetIntOrDefault(iPrefix + "MAX_SUMMARY_LEN", Capabilities.MaxSummaryLen);
			Capabilities.HasDisplayReminder = Config.GetBoolOrDefault(iPrefix + "HAS_DISPLAY_REMINDER", Capabilities.HasDisplayReminder);
			Capabilities.HasDueDate = Config.GetBoolOrDefault(iPrefix + "HAS_DUE_DATE", Capabilities.HasDueDate);
			Capabilities.HasStartDate = Config.GetBoolOrDefault(iPrefix + "HAS_START_DATE", Capabilities.HasStartDate);
			Capabilities.HasEndDate = Config.GetBoolOrDefault(iPrefix + "HAS_END_DATE", Capabilities.HasEndDate);
			Capabilities.HasAudioReminder = Config.GetBoolOrDefault(iPrefix + "HAS_AUDIO_REMINDER", Capabilities.HasAudioReminder);
			Capabilities.HasRecurenceRule = Config.GetBoolOrDefault(iPrefix + "HAS_RECURENCE_RULE", Capabilities.HasRecurenceRule);
			Capabilities.HasRecurenceExtendedRule = Config.GetBoolOrDefault(iPrefix + "HAS_RECURENCE_EXTENDED_RULE", Capabilities.HasRecurenceExtendedRule);
			Capabilities.HasAlarmDate = Config.GetBoolOrDefault(iPrefix + "HAS_ALARM_DATE", Capabilities.HasAlarmDate);
			Capabilities.HasAlarmSnooze = Config.GetBoolOrDefault(iPrefix + "HAS_ALARM_SNOOZE", Capabilities.HasAlarmSnooze);
			Capabilities.HasAlarmRepeat = Config.GetBoolOrDefault(iPrefix + "HAS_ALARM_REPEAT", Capabilities.HasAlarmRepeat);
			Capabilities.HasAlarmContent = Config.GetBoolOrDefault(iPrefix + "HAS_ALARM_CONTENT", Capabilities.HasAlarmContent);
			Capabilities.HasPriority = Config.GetBoolOrDefault(iPrefix + "HAS_PRIORITY", Capabilities.HasPriority);
			Capabilities.RequireStartDate = Config.GetBoolOrDefault(iPrefix + "START_DATE_REQUIRED", Capabilities.RequireStartDate);
			Capabilities.RequireEndDate = Config.GetBoolOrDefault(iPrefix + "END_DATE_REQUIRED", Capabilities.RequireEndDate);
			Capabilities.RequireDueDate = Config.GetBoolOrDefault(iPrefix + "DUE_DATE_REQUIRED", Capabilities.RequireDueDate);
		}

		/// <summary>
		/// The base reports no change tracking: it returns false and a total of -1.
		/// VEventSyncSource overrides this to list changes against an anchor.
		/// </summary>
		public virtual bool Synchronize(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
		{
			oTotalCount = -1;
			return false;
		}

		/// <summary>
		/// Wraps GetEventCore so the configured DESCRIPTION removal applies to every subclass; a null
		/// result from GetEventCore would throw here when the option is on.
		/// </summary>
		public CalendarEntry GetEvent(Channel iChannel, string iId)
		{
			CalendarEntry result = this.GetEventCore(iChannel, iId);
			if (Config.GetBoolOrDefault("VEVENT_HACK_REMOVE_DESCRIPTION", false))
			{
				result.RemoveFieldsNamed("DESCRIPTION");
			}
			return result;
		}

		public virtual void DeleteEvent(Channel iChannel, string iId)
		{}

		/// <summary>
		/// Writes the event and returns the id the device assigned.
		/// </summary>
		public string StoreEvent(Channel iChannel, CalendarEntry iEvent, string iId)
		{
			return this.SaveEvent(iChannel, iEvent, iId);
		}

		/// <summary>
		/// Operations run in array order, and each one reports progress 0 of 100 before it runs and
		/// 100 of 100 after.
		/// </summary>
		public virtual void ApplyOperations(Channel iChannel, IChannel[] iOperations, ProgressCallback iProgress)
		{
			// Once this is set, every later operation gets this error and is not run.
			Exception abortError = null;
			foreach (IChannel operation in iOperations)
			{
				if (abortError != null)
				{
					operation.Error = abortError;
				}
				else
				{
					if (iProgress != null)
					{
						iProgress.Invoke(operation, 0, 100);
					}
					try
					{
						// Clears any error left from an earlier run before the operation is tried.
						operation.Error = null;
						// An operation with no event is a delete of its Id; otherwise the event is
						// stored.
						if (operation.VEvent == null)
						{
							this.DeleteEvent(iChannel, operation.Id);
						}
						else
						{
							// The Id is replaced with the id that the device returns, so a new
							// item with a null Id comes back with its assigned id.
							operation.Id = this.StoreEvent(iChannel, operation.VEvent, operation.Id);
						}
					}
					catch (GsmOtherException fatal)
					{
						// This exception type stops the batch, unlike any other exception, which
						// only marks its own operation.
						abortError = fatal;
						operation.Error = fatal;
					}
					catch (Exception error)
					{
						operation.Error = error;
					}
					if (iProgress != null)
					{
						iProgress.Invoke(operation, 100, 100);
					}
				}
				// The abort flag is checked after each operation, so the operation already in
				// progress finishes first.
				if (abortError == null && iChannel.Aborting)
				{
					abortError = new GsmOtherException();
				}
			}
		}

		/// <summary>
		/// Returns an empty string unless a subclass overrides it.
		/// </summary>
		public virtual string ExportEvents(Channel iChannel)
		{
			return "";
		}

		public virtual void Close(Channel iChannel)
		{}

		/// <summary>
		/// These defaults (-1, -1, false) apply only to subclasses that do not override them.
		/// </summary>
		public virtual int EventCount
		{
			get
			{
				return -1;
			}
		}
		public virtual int MaxSlots
		{
			get
			{
				return -1;
			}
		}
		public virtual bool HasAleaSupport
		{
			get
			{
				return false;
			}
		}
		public virtual SyncCapabilities Caps
		{
			get
			{
				return Capabilities;
			}
		}
	}
}
