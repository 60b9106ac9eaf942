using System;
using System.Collections.Generic;
using System.Collections;
using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;
using App.Device;
using App.Modem;
using DriveSwitching;

namespace CellBroadcast
{
	internal class VEventSyncSource : SyncSourceBase
	{
		private ObjectSyncClient syncClient;
		private ProgressCallback operationProgress;
		/// <summary>
		/// Set only during Synchronize and ListEventIds, so list progress arriving outside those
		/// calls is dropped.
		/// </summary>
		private Channel progressChannel;
		/// <summary>
		/// Each position in this list matches the operation index that the client passes back as
		/// iId in progress callbacks.
		/// </summary>
		private List<IChannel> pendingOperations = new List<IChannel>();

		public VEventSyncSource(IConfigStore iCfg, string iClassName, SyncMlDriver iConnector)
			: base(iCfg, iClassName)
		{
			if (iClassName == "VEVENT")
			{
				syncClient = new ObjectSyncClient(iConnector, smlW.SyncFlags.srfEvent);
			}
			else if (iClassName == "VTODO")
			{
				syncClient = new ObjectSyncClient(iConnector, smlW.SyncFlags.srfTodo);
			}
		}

		/// <summary>
		/// Exceptions from progress reporting are swallowed so that they cannot stop the listing.
		/// </summary>
		private void OnListProgress(int iId, smlW.SyncErrorType iError, int iVal, int iMax)
		{
			if (progressChannel != null)
			{
				try
				{
					progressChannel.ReportProgress(iVal, iMax);
				}
				catch (Exception)
				{}
			}
		}

		public override bool Synchronize(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount)
		{
			progressChannel = iChannel;
			bool result = syncClient.ListChanges(iChannel, iAlea, oUpdated, oRemoved, new ObjectSyncClient.SyncProgressHandler(this.OnListProgress), out oTotalCount);
			progressChannel = null;
			return result;
		}

		public override void ListEventIds(Channel iChannel, ArrayList oIds)
		{
			progressChannel = iChannel;
			syncClient.ListIds(iChannel, oIds, new ObjectSyncClient.SyncProgressHandler(this.OnListProgress));
			progressChannel = null;
		}

		/// <summary>
		/// Parses the text that syncClient returns for the id into a new entry.
		/// </summary>
		public override CalendarEntry GetEventCore(Channel iChannel, string iId)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream(EncodingBase.Byte.GetBytes(syncClient.GetCachedData(iId)));
			CalendarEntry entry = new CalendarEntry(ItemClassName);
			entry.Read(stream);
			return entry;
		}

		public override void DeleteEvent(Channel iChannel, string iId)
		{
			syncClient.RemoveObject(iChannel, iId);
		}

		public override string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			iEvent.Write(stream);
			return syncClient.WriteObject(iChannel, EncodingBase.Byte.GetString(stream.ToArray()), iId);
		}

		public override string ExportEvents(Channel iChannel)
		{
			return syncClient.GetSyncAnchor(iChannel);
		}

		/// <summary>
		/// An iId of -1 reports with no operation. Any status other than 200 becomes the
		/// operation's Error, and status 0 is treated as device full. The callback receives both
		/// the start and the end of progress at once.
		/// </summary>
		private void OnOperationProgress(int iId, smlW.SyncErrorType iError, int iVal, int iMax)
		{
			if (operationProgress != null)
			{
				try
				{
					IChannel operation = (iId == -1) ? null : pendingOperations[iId];
					if ((operation != null) && ((int)iError != 200))
					{
						operation.Error = syncClient.ToException((iError == 0) ? smlW.SyncErrorType.stcDeviceFull : iError);
					}
					operationProgress.Invoke(operation, 0, 100);
					operationProgress.Invoke(operation, 100, 100);
				}
				catch (Exception)
				{}
			}
		}

		public override void ApplyOperations(Channel iChannel, IChannel[] iOperations, ProgressCallback iProgress)
		{
			try
			{
				pendingOperations.Clear();
				operationProgress = iProgress;
				ObjectSyncClient.SyncOperation[] syncOperations = new ObjectSyncClient.SyncOperation[iOperations.Length];
				for (int index = 0; index < iOperations.Length; index++)
				{
					pendingOperations.Add(iOperations[index]);
					// An operation without an event becomes a delete, sent with null data.
					if (iOperations[index].VEvent == null)
					{
						syncOperations[index] = new ObjectSyncClient.SyncOperation(iOperations[index].Id, smlW.SyncFlags.srfEvent, null);
					}
					else
					{
						System.IO.MemoryStream stream = new System.IO.MemoryStream();
						iOperations[index].VEvent.Write(stream);
						syncOperations[index] = new ObjectSyncClient.SyncOperation(iOperations[index].Id, smlW.SyncFlags.srfEvent, EncodingBase.Byte.GetString(stream.ToArray()));
					}
				}
				try
				{
					syncClient.PerformOperations(iChannel, syncOperations, new ObjectSyncClient.SyncProgressHandler(this.OnOperationProgress));
				}
				finally
				{
					// Ids are copied back even when PerformOperations throws, so operations the
					// client reached keep any ids it assigned.
					for (int position = 0; position < iOperations.Length; position++)
					{
						iOperations[position].Id = syncOperations[position].Id;
					}
				}
				pendingOperations.Clear();
				operationProgress = null;
			}
			catch (Exception ex)
			{
				// The shared fields are cleared before rethrowing, so a failed batch leaves no
				// stale callback.
				pendingOperations.Clear();
				operationProgress = null;
				throw ex;
			}
		}

		/// <summary>
		/// Both counts are reported as int.MaxValue.
		/// </summary>
		public override int EventCount
		{
			get
			{
				return int.MaxValue;
			}
		}
		public override int MaxSlots
		{
			get
			{
				return int.MaxValue;
			}
		}
		public override float VEventVersion
		{
			get
			{
				return 0.0f;
			}
		}
		public override bool HasAleaSupport
		{
			get
			{
				return true;
			}
		}
		public override SyncCapabilities Caps
		{
			get
			{
				return Capabilities;
			}
		}
	}
}
