/*
 * Provides the abstract base for a communication channel. Subclasses supply opening, reopening and
 * closing the port, byte reads and writes, and a sync object. The base tracks how many users share
 * the port, keeps a stack of owner and usage records, and relays abort, command and progress
 * notifications. OpenWithUsage or ReopenWithUsage starts a session with a count of one,
 * ShareWithUsage adds a user, and each Close pops one record and decrements the count; the port is
 * closed and any shared lock released only when the count reaches zero. Progress reports are
 * throttled before reaching the handler.
 */
using System;
using System.Collections;
using SmartConnect;
using App.Contacts;
using App.Contacts.Sim;
using App.Core;
using App.Phonebook;
using App.Ndis;

namespace App.Contacts2
{
	public abstract class Channel
	{
		public delegate void AbortHandler(Channel iChannel);

		public delegate void ProgressHandler(int iPos, int iMax, int target, int unit);

		public delegate void CommandHandler(object sender, string iCmd);

		/// <summary>
		/// The add and remove accessors are synchronized on the instance, so concurrent
		/// subscriptions do not overwrite each other's combined delegate.
		/// </summary>
		public event AbortHandler AbortEvent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.abortHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.abortHandler -= value;
			}
		}

		/// <summary>
		/// Each listener receives the connect command when added and the disconnect command when
		/// removed, so a handler learns whether it is attached.
		/// </summary>
		public const string ConnectCommand = "<<<<CONNECT>>>>";
		public const string DisconnectCommand = "<<<<DISCONNECT>>>>";

		private AbortHandler abortHandler;

		protected ProgressHandler progressHandler;

		private DateTime lastProgressTime = DateTime.Now;
		/// <summary>
		/// It starts at int.MaxValue so that any lower first position passes the "went backwards"
		/// test in the throttle.
		/// </summary>
		private int lastProgressPos = int.MaxValue;

		protected ArrayList listeners = new ArrayList();

		private App.Contacts.Sim.OperationProgressHandler operationProgressHandler;

		protected DeviceCatalog.Port portInfo;

		/// <summary>
		/// This is the top of a linked stack of usages. Each open or share pushes a record whose
		/// Parent is the previous one, Close pops it, and Owner and Usage read the top record.
		/// </summary>
		protected ChannelUsage usageRecord;
		protected string portName = "";

		protected bool isAborting;

		/// <summary>
		/// This is the number of current users. The port itself is closed only when Close brings
		/// this count to exactly zero.
		/// </summary>
		protected int openCount;

		/// <summary>
		/// This driver's shared lock is released when the last user closes the channel. It is set
		/// through ResumeSharedChanelForDevice.
		/// </summary>
		private PhoneDriver sharedLockDriver;

		public abstract PhoneDriver Driver
		{
			get;
		}

		protected Channel(DeviceCatalog.Port iPortInfo)
		{
			this.portInfo = iPortInfo;
		}

		protected abstract void ClosePort();

		public virtual void AddListener(CommandHandler iDlgt)
		{
			this.listeners.Add(iDlgt);
			// The new listener is called immediately, on the caller's thread.
			iDlgt(this, "<<<<CONNECT>>>>");
		}

		protected abstract void OpenPort();

		public void OpenWithUsage(DeviceCatalog.PortFeatures iUsage, string iOwner)
		{
			// The aborting flag is cleared both before and after OpenPort, so an abort raised
			// during the open is not carried into the new session.
			this.isAborting = false;
			this.OpenPort();
			this.isAborting = false;
			// Opening sets the count to one rather than incrementing it, regardless of any earlier
			// sharers.
			this.openCount = 1;
			this.usageRecord = new ChannelUsage(this.usageRecord, iUsage, iOwner);
		}

		protected abstract void ReopenPort();

		public void ReopenWithUsage(DeviceCatalog.PortFeatures iUsage, string iOwner)
		{
			this.isAborting = false;
			this.ReopenPort();
			this.isAborting = false;
			this.openCount = 1;
			this.usageRecord = new ChannelUsage(this.usageRecord, iUsage, iOwner);
		}

		public void ShareWithUsage(DeviceCatalog.PortFeatures iUsage, string iOwner)
		{
			// Sharing leaves the port untouched; it only adds a user and pushes a usage record.
			this.openCount++;
			this.isAborting = false;
			this.usageRecord = new ChannelUsage(this.usageRecord, iUsage, iOwner);
		}

		public int OpenCount
		{
			get
			{
				return this.openCount;
			}
		}

		public virtual void Close()
		{
			this.isAborting = false;
			if (this.usageRecord != null)
			{
				// This pops the record pushed by the matching open or share.
				this.usageRecord = this.usageRecord.Parent;
			}

			this.openCount--;

			if (this.openCount == 0)
			{
				this.ClosePort();
				// Clearing the field after the release keeps a later close from releasing the same
				// lock again.
				if (this.sharedLockDriver != null)
				{
					this.sharedLockDriver.ReleaseSharedLock();
					this.sharedLockDriver = null;
				}

			}
			else if (Log.IsDebug)
			{
				Log.LogDebug("Reopened port closed");
			}

		}

		public virtual void RemoveListener(CommandHandler iDlgt)
		{
			this.listeners.Remove(iDlgt);
			iDlgt(this, "<<<<DISCONNECT>>>>");
		}

		protected void NotifyListeners(string iCmd)
		{
			if (this.listeners.Count > 0)
			{
				// Count is re-read on each pass, and entries that are not CommandHandler delegates
				// are skipped.
				for (int r = 0; r < this.listeners.Count; r++)
				{
					CommandHandler s = this.listeners[r] as CommandHandler;
					if (s != null)
					{
						s(this, iCmd);
					}

				}

			}

		}

		public ProgressHandler ProgressDel
		{
			get
			{
				return this.progressHandler;
			}
			set
			{
				this.progressHandler = value;
			}
		}

		public void ReportProgress(int iPos, int iMax)
		{
			this.ReportProgress(iPos, iMax, 0, 0);
		}

		public void ReportProgress(int iPos, int iMax, int target, int unit)
		{
			if (this.progressHandler != null)
			{
				// A report is forwarded when target is 100, when the position went backwards, when
				// it is within 1% of iMax, or when more than 500 ms have passed since the last
				// forwarded report. For example, with iMax 1000 any iPos of 990 or more (1000 -
				// 10) always passes.
				if (target == 100 || (iPos < lastProgressPos) ||
					(iPos >= iMax - (iMax / 100)) ||
					(System.DateTime.Now.Subtract(lastProgressTime).TotalMilliseconds > 500))
				{
					// The handler gets positions above iMax clamped to iMax, while lastProgressPos
					// keeps the unclamped value.
					this.progressHandler(iPos > iMax ? iMax : iPos, iMax, target, unit);
					lastProgressTime = System.DateTime.Now;
					this.lastProgressPos = iPos;
				}
			}
		}

		public event App.Contacts.Sim.OperationProgressHandler OpOnProgress
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.operationProgressHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.operationProgressHandler -= value;
			}
		}

		internal ProgressAction ReportOperationProgress(IAdjustableValue opProgressArgs)
		{
			if (this.operationProgressHandler != null)
			{
				// The operation handler is invoked under a lock on the delegate object, and its
				// ProgressAction goes straight back to the caller.
				lock (this.operationProgressHandler)
				{
					return this.operationProgressHandler(opProgressArgs);
				}
			}
			else
			{
				// Without an operation handler, the values go through the same throttle as
				// ReportProgress, minus the target rule, and the operation is always told to
				// continue.
				int iPos = opProgressArgs.CurrentValue;
				int iMax = opProgressArgs.MaxValue;

				if (this.progressHandler != null)
				{
					if ((iPos < lastProgressPos) ||
						 (iPos >= iMax - (iMax / 100)) ||
						 (System.DateTime.Now.Subtract(lastProgressTime).TotalMilliseconds > 500))
					{
						this.progressHandler(iPos > iMax ? iMax : iPos, iMax, 0, 0);
						lastProgressTime = System.DateTime.Now;
						this.lastProgressPos = iPos;
					}
				}

				return ProgressAction.ProgressContinue;
			}
		}

		public abstract byte[] ReadBytes(int iLen, int iTimeout);

		public abstract void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout);

		public virtual void Abort()
		{
			// The flag is set before the handlers run, so they and anyone polling Aborting already
			// see the abort.
			this.isAborting = true;
			if (abortHandler != null)
			{
				this.abortHandler(this);
			}

		}

		public virtual void Reset()
		{
		}

		public virtual bool Aborting
		{
			get
			{
				return this.isAborting;
			}
		}

		public PhoneDriver ResumeSharedChanelForDevice
		{
			set
			{
				this.sharedLockDriver = value;
			}
		}

		public DeviceCatalog.PortFeatures Features
		{
			get
			{
				return this.portInfo.Features;
			}
			set
			{
				this.portInfo.Features = value;
			}
		}

		public DeviceCatalog.Port PortInfo
		{
			get
			{
				return this.portInfo;
			}
		}


		public string Name
		{
			get
			{
				return this.portName;
			}
		}

		public abstract object SyncRoot
		{
			get;
		}

		public string Owner
		{
			get
			{
				// With no usage recorded, for example before the first open, Owner is empty and
				// Usage is PortFeatures.Unknown.
				if (this.usageRecord != null)
				{
					return this.usageRecord.Owner;
				}

				return "";
			}
		}

		public DeviceCatalog.PortFeatures Usage
		{
			get
			{
				if (this.usageRecord != null)
				{
					return this.usageRecord.Usage;
				}

				return DeviceCatalog.PortFeatures.Unknown;
			}
		}
	}
}
