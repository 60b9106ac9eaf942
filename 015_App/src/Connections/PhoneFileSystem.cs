/*
 * Gives access to a phone's file system over a session channel, caching folder data under the
 * phone's cache folder. Open and Close are reference counted: the first Open obtains a channel,
 * hooks progress reporting and mounts the file system, and the last Close saves the root index,
 * unmounts and releases the channel. BeginSync reads the folder tree inside such a pair and marks
 * the system synchronized only if that read completes; until then it is read-only. Channel
 * progress is scaled to 1000 units per step across MaxStep steps.
 */
using System;
using App.Printing;
using App.CallLists;
using App.CallHistory;
using k;
using App.CallLog;

namespace Connections
{
    public class PhoneFileSystem : StorageBase
    {
        public const string PhoneRoot = "#PHONE_ROOT";

        public const string MsRoot = "#MS_ROOT";

        private bool synced;

        private DateTime lastSyncTime;

        protected PhoneBase PhoneDevice;

        protected bool NamedRoot;

        protected k.CapabilitySection FileSystemCaps;

        protected int ProgressBaseline;

        protected int OpenCount;

        protected ChannelHandle ActiveChannel;

        protected string ProgressLabel;

        protected int CurrentStep;

        protected int MaxStep;

        protected int ProgressCounter;

        public PhoneFileSystem(PhoneBase iPhone)
            : this(iPhone, false)
        {
        }

        public PhoneFileSystem(PhoneBase iPhone, bool bNamedRoot)
            : base(iPhone.CacheFolder + "\\filesystem")
        {
            PhoneDevice = iPhone;
            NamedRoot = bNamedRoot;
            // Capabilities are read only with a driver and a single connected phone; otherwise
            // Caps returns null.
            if (!(PhoneDevice.Driver != null && PhoneDevice.IsConnectedSingle))
            {
                FileSystemCaps = null;
                return;
            }
            FileSystemCaps = PhoneDevice.DriverFile.GetCapabilitySection("FILESYSTEM");
        }

        protected override void CreateTracker()
        {
            if (NamedRoot)
            {
                // A named root is labeled "#" plus the device's memory class; otherwise the root
                // name is empty.
                rootFolder = new ChangeTracking.NamedPhoneRootFolder(this, null, "#" + PhoneDevice.RawDeviceMemoryClass);
                return;
            }
            rootFolder = new PhoneRootFolder(this, null, "");
        }

        public override void BeginSync()
        {
            // Cleared first so that if the read throws, the system stays unsynchronized and
            // read-only.
            synced = false;
            Open();
            try
            {
                Root.ReadFromPhone(true);
                Synchronized = true;
            }
            finally
            {
                Close();
            }
        }

        public override void Open()
        {
            // Only the first Open sets up a session; nested calls just raise the count.
            if (OpenCount == 0)
            {
                ActiveChannel = PhoneDevice.ChannelProvider.B(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, "files");
                // Each new session restarts at step 0 of 1; ProgressStep and MaxProgressStep can
                // change this afterwards.
                CurrentStep = 0;
                MaxStep = 1;
                ActiveChannel.g(new ChannelHandle.ChannelStateHandler(ReportProgress));
                try
                {
                    PhoneDevice.Driver.GetFileSystemService().Mount(ActiveChannel);
                }
                catch
                {
                    // The channel is returned and the count stays unchanged, so a later Open tries
                    // again.
                    PhoneDevice.ChannelProvider.B(ActiveChannel);
                    throw;
                }
            }
            OpenCount++;
        }

        public override int MaxFileNameLen
        {
            get
            {
                return PhoneDevice.Driver.GetFileSystemService().GetMaxFileNameLen();
            }
        }

        public override void Close()
        {
            if (OpenCount > 0)
            {
                OpenCount--;
            }
            if (OpenCount == 0)
            {
                // The index is saved before unmounting, and the channel is released even if
                // unmount throws.
                rootFolder.SaveIndex();
                try
                {
                    PhoneDevice.Driver.GetFileSystemService().Unmount(ActiveChannel);
                }
                finally
                {
                    PhoneDevice.ChannelProvider.B(ActiveChannel);
                }
                ActiveChannel = null;
            }
        }

        protected void ReportProgress(int iPos, int iMax)
        {
            this.ReportProgress(iPos, iMax, 0, 0);
        }

        /// <summary>
        /// Reports CurrentStep * 1000 plus a 0..1000 share of the current step, out of 1000 *
        /// MaxStep. With a known total, iPos is clamped to iMax and scaled: iPos 3, iMax 4,
        /// CurrentStep 1 and MaxStep 2 give 750 and report 1750 of 2000. Division happens only when
        /// 0 &lt; num &lt;= iMax, so an iMax of zero never divides, and long keeps num * 1000 from
        /// overflowing.
        /// </summary>
        protected void ReportProgress(int iPos, int iMax, int target, int unit)
        {
            long num = iPos;
            if (progressHandler != null)
            {
                // An unknown total of -1 advances a counter by 10 per call while iPos is below
                // 990; from 990 on, iPos itself is reported.
                if (iMax == -1)
                {
                    if (num < 990)
                    {
                        num = (ProgressCounter = ProgressCounter + 10);
                    }
                }
                else
                {
                    if (num > iMax)
                    {
                        num = iMax;
                    }
                    if (num > 0)
                    {
                        num = num * 1000 / iMax;
                    }
                    ProgressCounter = 0;
                }
                progressHandler(ProgressLabel, CurrentStep * 1000 + (int)num, 1000 * MaxStep, target, unit);
            }
        }

        public k.CapabilitySection Caps
        {
            get
            {
                return FileSystemCaps;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return !Synchronized;
            }
        }

        public override PhoneBase Phone
        {
            get
            {
                return PhoneDevice;
            }
        }

        public override bool Synchronized
        {
            get
            {
                return synced;
            }
            // True records the sync time; false saves the root index if a root exists.
            set
            {
                synced = value;
                if (synced)
                {
                    lastSyncTime = DateTime.Now;
                    return;
                }
                if (rootFolder != null)
                {
                    rootFolder.SaveIndex();
                }
            }
        }

        public override void Cancel()
        {
            // The field is read once, so the null check and Abort use the same channel even if
            // Close clears the field in between.
            ChannelHandle channel = ActiveChannel;
            if (channel != null)
            {
                channel.Abort();
            }
        }

        public override bool Aborting
        {
            get
            {
                ChannelHandle channel = ActiveChannel;
                return channel != null && channel.IsAborting();
            }
        }

        public override bool AutoSync
        {
            get
            {
                // False when there is no driver or no file system service.
                return PhoneDevice.Driver != null && PhoneDevice.Driver.GetFileSystemService() != null && PhoneDevice.Driver.GetFileSystemService().IsAutoSync();
            }
        }

        /// <summary>
        /// CachedFile sets this before a download so the progress handler gets that file's label.
        /// </summary>
        internal string ProgressName
        {
            get
            {
                return ProgressLabel;
            }
            set
            {
                ProgressLabel = value;
            }
        }

        public override ChannelHandle Channel
        {
            get
            {
                return ActiveChannel;
            }
        }

        internal int MaxProgressStep
        {
            get
            {
                return MaxStep;
            }
            set
            {
                MaxStep = value;
            }
        }

        internal int ProgressStep
        {
            get
            {
                return CurrentStep;
            }
            set
            {
                CurrentStep = value;
            }
        }
    }
}
