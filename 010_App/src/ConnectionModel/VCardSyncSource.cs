/*
 * Contact source that passes all work to an ObjectSyncClient with the vCard flag. Cards are moved
 * as text through EncodingBase.Byte. Initialize builds the capabilities from the "SyncMLVCard"
 * profile, then applies VCFCAPS_ overrides from the main, SYNCML and ME_CAPABILITIES ini sections
 * in that order, so later sections win. Writes turn 8-bit support off for the time of the
 * serialisation and then restore it. Batch operations and progress follow the same pattern as the
 * calendar source: callback fields are set only during a call, and ids are copied back afterward.
 */
using System;
using System.Collections.Generic;
using App.Configuration;
using App.Contacts2;
using App.Device;
using App.Ndis;
using Devices;
using DriveSwitching;

namespace ConnectionModel
{
	public class VCardSyncSource : VCardProviderBase
	{
		private ObjectSyncClient syncClient;
		private SyncMlDriver connector;
		private OperationProgressHandler operationProgress;
		private Channel progressChannel;
		private List<IContact> pendingOperations = new List<IContact>();

		public VCardSyncSource(IConfigStore iSection, SyncMlDriver iConnector)
			: base(iSection)
		{
			connector = iConnector;
			syncClient = new ObjectSyncClient(iConnector, smlW.SyncFlags.srfVCard);
		}

		public override bool Initialize(Channel iChannel)
		{
			if (!base.Initialize(iChannel))
			{
				return false;
			}
			// Replaces whatever caps base.Initialize left.
			caps = new ContactCapabilities("SyncMLVCard");
			caps.LoadOverrides(iChannel.Driver.IniFile.MainSection, "VCFCAPS_");
			caps.LoadOverrides(iChannel.Driver.IniFile.GetSection("SYNCML"), "VCFCAPS_");
			caps.LoadOverrides(iChannel.Driver.IniFile.GetSection("ME_CAPABILITIES"), "VCFCAPS_");
			return true;
		}

		public override VCard ReadCardCore(Channel iChannel, string iId)
		{
			// Parses the text that syncClient returns for the id into a new card.
			System.IO.MemoryStream stream = new System.IO.MemoryStream(EncodingBase.Byte.GetBytes(syncClient.GetCachedData(iId)));
			VCard card = new VCard();
			card.Read(stream);
			return card;
		}

		public override void DeleteCard(Channel iChannel, string iId)
		{
			syncClient.RemoveObject(iChannel, iId);
		}

		public override string WriteCardCore(Channel iChannel, VCard iCard, string iId)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			// 8-bit support is turned off only while this card is written, and the previous
			// setting is restored afterward.
			bool support8Bits = encoderParams.Support8Bits;
			encoderParams.Support8Bits = false;
			iCard.WriteCard(stream, EncoderParams);
			encoderParams.Support8Bits = support8Bits;
			return syncClient.WriteObject(iChannel, EncodingBase.Byte.GetString(stream.ToArray()), iId);
		}

		/// <summary>
		/// Forwards list progress only while SyncCards or ListCardIds runs; errors while reporting
		/// are swallowed.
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

		public override bool SyncCards(Channel iChannel, string iAlea, System.Collections.ArrayList oUpdated, System.Collections.ArrayList oRemoved, out int oTotalCount)
		{
			progressChannel = iChannel;
			bool result = syncClient.ListChanges(iChannel, iAlea, oUpdated, oRemoved, new ObjectSyncClient.SyncProgressHandler(this.OnListProgress), out oTotalCount);
			progressChannel = null;
			return result;
		}

		public override void ListCardIds(Channel iChannel, System.Collections.ArrayList oIds)
		{
			progressChannel = iChannel;
			syncClient.ListIds(iChannel, oIds, new ObjectSyncClient.SyncProgressHandler(this.OnListProgress));
			progressChannel = null;
		}

		public override bool HasAleaSupport
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The fingerprint is the client's sync anchor.
		/// </summary>
		public override string GetFingerprint(Channel iChannel)
		{
			return syncClient.GetSyncAnchor(iChannel);
		}

		public override bool HasCardCountSupport
		{
			get
			{
				return false;
			}
		}

		private void OnOperationProgress(int iId, smlW.SyncErrorType iError, int iVal, int iMax)
		{
			if (operationProgress != null)
			{
				try
				{
					// A position in pendingOperations equals the index the client reports. Status
					// 200 means success, and status 0 is reported as device full.
					IContact operation = (iId == -1) ? null : pendingOperations[iId];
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

		public override void ApplyOperations(Channel iChannel, IContact[] iOperations, OperationProgressHandler iProgress)
		{
			try
			{
				pendingOperations.Clear();
				operationProgress = iProgress;
				ObjectSyncClient.SyncOperation[] syncOperations = new ObjectSyncClient.SyncOperation[iOperations.Length];
				for (int index = 0; index < iOperations.Length; index++)
				{
					pendingOperations.Add(iOperations[index]);
					// A contact without a card becomes a delete, sent with null data.
					if (iOperations[index].VCard == null)
					{
						syncOperations[index] = new ObjectSyncClient.SyncOperation(iOperations[index].Id, smlW.SyncFlags.srfVCard, null);
					}
					else
					{
						System.IO.MemoryStream stream = new System.IO.MemoryStream();
						bool support8Bits = encoderParams.Support8Bits;
						encoderParams.Support8Bits = false;
						iOperations[index].VCard.WriteCard(stream, EncoderParams);
						encoderParams.Support8Bits = support8Bits;
						syncOperations[index] = new ObjectSyncClient.SyncOperation(iOperations[index].Id, smlW.SyncFlags.srfVCard, EncodingBase.Byte.GetString(stream.ToArray()));
					}
				}
				try
				{
					syncClient.PerformOperations(iChannel, syncOperations, new ObjectSyncClient.SyncProgressHandler(this.OnOperationProgress));
				}
				finally
				{
					// Ids are copied back even when PerformOperations throws.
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
				// Clears the callback and the list before rethrowing, so a failed batch leaves no
				// stale state.
				pendingOperations.Clear();
				operationProgress = null;
				throw ex;
			}
		}

		public override void Flush(Channel iChannel)
		{
			base.Flush(iChannel);
		}

		public override void Open(Channel iChannel)
		{
			base.Open(iChannel);
		}

		public override ContactCapabilities Caps
		{
			get
			{
				return caps;
			}
		}

		public override int MaxSlots
		{
			get
			{
				// Read from the connector's section on each access, with int.MaxValue when
				// MAX_SLOTS is absent.
				return connector.IniSection.GetIntOrDefault("MAX_SLOTS", int.MaxValue);
			}
		}
	}
}
