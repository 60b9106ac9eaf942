/*
 * Wraps one phone line and its driver in a controller, kept as a single instance per PhoneBase in
 * a static registry. Almost every operation opens a short-lived CallCenter channel with
 * EnsureChannel, calls the driver's basic operations and closes the channel again in a finally
 * block with ReleaseChannel. Capability questions go to the driver once and are cached in nullable
 * flags, where null means not yet answered. The nested VolumeControl keeps the speaker range and
 * the last known level, and the volume setters also store the level in the phone's preferences.
 * Calls history is read from the device when the line is connected and the history type is
 * supported, and otherwise comes from the stored list.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Telephony;
using Connections;
using g;
using G;
using I;
using j;
using k;
using M;
using p;
using q;


namespace App.Sims
{
    /// <summary>
    /// Wrapper class of a Quasato.Phone and his Driver.
    /// </summary>
    public class DeviceController : IDisposable
    {
        #region [internal class]
        /// <summary>
        /// Holds the speaker range and the last known level for its owner. The three public fields
        /// are filled directly by the owner's driver queries through out arguments, and both bounds
        /// stay 0 until a range has been loaded.
        /// </summary>
        public class VolumeControl 
        {
            private DeviceController owner;

            public VolumeControl(DeviceController PhoneDevice)
            {
                this.owner = PhoneDevice;
            }

            public int minVolume;
            public int maxVolume;
            /// <summary>
            /// Cached level: every reader falls back to it when the device gives no volume feedback
            /// or no channel is available.
            /// </summary>
            public int currentVolume;

            public int CurrentVolume
            {
                get
                {
                    // With no open channel, a temporary one is opened just for this read and
                    // closed again. If it cannot be opened, the cached level is returned
                    // unchanged. An already open channel is reused and left open for whoever holds
                    // it.
                    if (this.owner.channel == null)
                    {
                        if (this.owner.EnsureChannel())
                        {
                            try
                            {
                                this.ReadVolume(this.owner.channel, out this.currentVolume);
                            }
                            finally
                            {
                                this.owner.ReleaseChannel();
                            }
                        }
                    }
                    else
                    {
                        this.ReadVolume(this.owner.channel, out this.currentVolume);
                    }
                    return this.currentVolume;
                }
            }

            public int CurrentVolumePercent
            {
                get
                {
                    // Maps the level onto 0 to 100 across the range. For example, min 0, max 15
                    // and current 7 give 100*7/15 = 46.67, which rounds to 47. Reading
                    // CurrentVolume here may query the device.
                    return (int) Math.Round((double)(100*((double)(this.CurrentVolume-this.minVolume))/(this.maxVolume-this.minVolume)));
                }
            }

            public void SetVolume(ChannelHandle _channel, int volume) 
            {
                IBasicDriver op = this.owner.phoneLine.Driver.GetBasicOp();
                op.ChangeSpeakerVolume(_channel, volume);
                // A device with feedback is read back after the change, so the cache holds what
                // the device actually applied. Otherwise the requested value is trusted as is.
                if (op.HasSpeakerVolumeFeedback())
                    this.ReadVolume(_channel, out currentVolume);
                else
                    this.currentVolume = volume;
            }

            public void ReadVolume(ChannelHandle _channel, out int volume)
            {
                IBasicDriver op = this.owner.phoneLine.Driver.GetBasicOp();
                // The device is queried only with a non-null channel and volume feedback. In every
                // other case the out value is simply the cached level, so it is always assigned.
                if (_channel != null && op.HasSpeakerVolumeFeedback())
                    op.GetSpeakerVolume(_channel, out this.currentVolume);

                volume = this.currentVolume;
            }

            public override String ToString()
            {
                return String.Format("Current: {0}, Min/Max: [{1},{2}]", this.currentVolume, minVolume, maxVolume);
            }
        }

        #endregion
        #region [members]

        protected PhoneBase phoneLine;
        /// <summary>
        /// Null whenever no channel is open; set by EnsureChannel and cleared by ReleaseChannel
        /// around each operation.
        /// </summary>
        protected ChannelHandle channel;
        /// <summary>
        /// True only while a channel is being opened or closed, so EnsureChannel and ReleaseChannel
        /// do nothing if re-entered in that window.
        /// </summary>
        private bool channelLocked;
        protected bool isInitialized;
        /// <summary>
        /// Each support cache stays null until the driver has answered. While it is null, its
        /// property reports false and asks again on the next read.
        /// </summary>
        protected Nullable<bool> conferenceSupportCache = null;
        protected Nullable<bool> dialedHistorySupportCache = null;
        protected Nullable<bool> receivedHistorySupportCache = null;
        protected Nullable<bool> missedHistorySupportCache = null;
        protected Nullable<bool> incomingCallsSupportCache = null;
        protected Nullable<bool> muteSupportCache = null;
        protected Nullable<bool> handFreeSupportCache = null;
        protected Nullable<bool> speakerVolumeSupportCache = null;
        protected Nullable<bool> volumeFeedbackSupportCache = null;
        protected Nullable<bool> lineIdSupportCache = null;
        protected Nullable<bool> callForwardingSupportCache = null;

        /// <summary>
        /// These two flags mirror the last state set through this class; they are not read back
        /// from the device.
        /// </summary>
        protected bool isMuted = false;
        protected bool isHandFreeOn = false;
        protected VolumeControl speakerVolume;
        /// <summary>
        /// One controller per phone: entries are added by GetOrCreate and removed by Dispose.
        /// </summary>
        static readonly Dictionary<PhoneBase, DeviceController> instances = new Dictionary<PhoneBase, DeviceController>();

        #endregion
        #region [ctor/dtor]

        /// <summary>
        /// Protected, so instances come from GetOrCreate. A new controller starts with no channel
        /// and a volume control whose range is 0..0.
        /// </summary>
        protected DeviceController(PhoneBase phone)
        {
            this.channelLocked = false;
            this.phoneLine = phone;
            this.channel = null;
            this.speakerVolume = new VolumeControl(this);
        }

        ~DeviceController()
        {
            this.Dispose();
        }

        #endregion
        #region [public]

        public static bool IsRegistered(PhoneBase phone)
        {
            return instances.ContainsKey(phone);
        }

        /// <summary>
        /// Creates the controller on the first request for a phone and returns that same instance
        /// afterwards, until Dispose removes it.
        /// </summary>
        public static DeviceController GetOrCreate(PhoneBase phone)
        {
            if (!instances.ContainsKey(phone))
                instances.Add(phone, new DeviceController(phone));
            
            return instances[phone];
        }

        public void Dispose()
        {
            if (this.channelLocked)
                this.ReleaseChannel();

			// Removing the entry means a later GetOrCreate for this phone builds a fresh
			// controller with empty caches.
			if (this.phoneLine != null && instances.ContainsKey(this.phoneLine))
				instances.Remove(this.phoneLine);

            this.phoneLine = null;
        }


        public bool IsConnected
        {
            get { return this.phoneLine.CanManageCalls; }
        }

        public bool HasConferenceCallSupport
        {
            get
            {
                if (this.conferenceSupportCache == null)
                {
                    DeviceDriver driver = this.phoneLine.Driver;

                    // The check runs on a temporary channel. If the driver, its basic operations
                    // or the channel are missing, the cache stays null, false is returned and the
                    // next read retries.
                    if (driver != null && driver.GetBasicOp() != null)
                    {
                        if (EnsureChannel())
                        {
                            try
                            {
                                this.conferenceSupportCache = driver.GetBasicOp().CheckIfCreateConferenceCallSupported(this.channel);
                            }
                            finally
                            {
                                this.ReleaseChannel();
                            }
                        }
                    }
                }

                if (this.conferenceSupportCache == null) return false;

                return this.conferenceSupportCache.Value;
            }
        }

        public bool HasHandFreeSupport
        {
            get
            {
                // Unlike the conference check, this one needs no channel and does not test the
                // driver for null first.
                if (this.handFreeSupportCache == null)
                    this.handFreeSupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfHandFreeSupported();

				if (this.handFreeSupportCache == null) return false;
				return this.handFreeSupportCache.Value;
            }
        }

        public bool HasMuteSupport
        {
            get
            {
                // Asked without a channel; the answer is cached on the first read.
                if (this.muteSupportCache == null)
                    this.muteSupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfMuteSupported();

                if (this.muteSupportCache == null) return false;
                return this.muteSupportCache.Value;
            }
        }

        public bool HasSpeakerVolumeSupport
        {
            get
            {
                // Besides the support flag, the driver writes the speaker range straight into the
                // volume control's fields.
                if (this.speakerVolumeSupportCache == null && this.phoneLine.Driver != null && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            this.speakerVolumeSupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfSpeakerVolumeSupported(this.channel, out this.speakerVolume.minVolume, out this.speakerVolume.maxVolume);
                            // The starting cached level is half the span, using integer division:
                            // min 0 and max 15 give 7.
                            this.speakerVolume.currentVolume = (this.speakerVolume.maxVolume - this.speakerVolume.minVolume) / 2;
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }

                if (this.speakerVolumeSupportCache == null) return false;

                return this.speakerVolumeSupportCache.Value;
            }
        }

        public bool HasSpeakerVolumeMinMax
        {
            get
            {
                // False when min equals max. This includes the 0..0 state before any range has
                // been loaded, so it also tells whether a usable range is known.
                return this.speakerVolume.minVolume != this.speakerVolume.maxVolume;
            }
        }

        public bool HasSpeakerVolumeFeedback
        {
            get
            {
                // Asked of the driver on every read, not cached.
                return this.phoneLine.Driver.GetBasicOp().HasSpeakerVolumeFeedback();
            }
        }

        public void GetVolumeRange(out int minVolume, out int maxVolume)
        {
            // Returns the cached range; both values are 0 until HasSpeakerVolumeSupport or
            // LoadSpeakerVolume has queried the driver.
            minVolume = this.speakerVolume.minVolume;
            maxVolume = this.speakerVolume.maxVolume;
        }

        public int CurrentVolumePercent
        {
            get { return speakerVolume.CurrentVolumePercent; }
        }

        public int CurrentVolume
        {
            get { return speakerVolume.CurrentVolume; }
        }

        public bool IsMute
        {
            get{ return this.isMuted; }
        }

        public bool IsHandFree
        {
            get{ return this.isHandFreeOn; }
        }

        public bool HasLineIdRestrictionSupport
        {
            get
            {
                // The cache is filled only when the driver, its basic operations and a channel are
                // all available; otherwise false is reported and the next read retries.
                if (this.lineIdSupportCache == null && this.phoneLine.Driver != null && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            this.lineIdSupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfLineRestrictionStatusSupported(this.channel);
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }

                if (this.lineIdSupportCache == null) return false;

                return this.lineIdSupportCache.Value;
            }

        }

        public LineIdRestrictionValue LineIdRestriction
        {
            get
            {
                // Never returns a default: it throws InvalidOperationException when the feature is
                // unsupported, when the driver or its basic operations are missing, or when no
                // channel can be opened.
                if (!this.HasLineIdRestrictionSupport)
                    throw new InvalidOperationException("Line Id Restriction is not supported!");
                LineIdRestrictionValue _r;
                if (this.phoneLine.Driver != null && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            _r = this.phoneLine.Driver.GetBasicOp().RetrieveLineRestrictionStatus(this.channel);
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                    else
                        throw new InvalidOperationException("Line Id Restriction can't be get!");
                }
                else
                    throw new InvalidOperationException("Line Id Restriction can't be get!");
                return _r;
            }
            set
            {
                // Follows the same rules as the getter; the value is passed to the driver on a
                // temporary channel.
                if (!this.HasLineIdRestrictionSupport)
                    throw new InvalidOperationException("Line Id Restriction is not supported!");
                if (this.phoneLine.Driver != null && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            this.phoneLine.Driver.GetBasicOp().SetLineRestrictionStatus(this.channel, value);
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                    else
                        throw new InvalidOperationException("Line Id Restriction can't be set!");
                }
                else
                    throw new InvalidOperationException("Line Id Restriction can't be set!");
            }
        }

        /// <summary>
        /// Gets a value indicating whether a driver's phone has incoming calls supoort.
        /// </summary>
        public bool HasIncomingCallsSupport
        {
            get
            {
                // Asked without a channel and without null checks on the driver; cached after the
                // first answer.
                if (this.incomingCallsSupportCache == null)
                    this.incomingCallsSupportCache = phoneLine.Driver.GetBasicOp().CheckIfIncomingCallSupported();

                if (this.incomingCallsSupportCache == null) return false;

                return this.incomingCallsSupportCache.Value;
            }
        }

        public bool HasCallForwardingSupport
        {
            get
            {
                // Also tolerates a null phone line, which Dispose leaves behind; in that case
                // false is reported.
                if (this.callForwardingSupportCache == null
                    && this.phoneLine != null
                    && this.phoneLine.Driver != null 
                    && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    this.callForwardingSupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfCallForwardingSupported();
                }

                if (this.callForwardingSupportCache == null) return false;

                return this.callForwardingSupportCache.Value;
            }
        }

		/// <summary>
		/// Defines wether the device can store the outgoing calls log
		/// </summary>
		/// <returns><c>True</c> if the storage is supported, otherwise <c>False</c>.</returns>
		public bool HasDialedCallsHistory
		{
			get
			{
                // The dialled, missed and received checks below share one pattern: asked once
                // without a channel, cached, and false while unanswered.
                if (this.dialedHistorySupportCache == null
                    && this.phoneLine != null
                    && this.phoneLine.Driver != null
                    && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    this.dialedHistorySupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfSaveOutCallsSupported();
                }

                if (this.dialedHistorySupportCache == null) return false;

                return this.dialedHistorySupportCache.Value;
			}
		}

		/// <summary>
		/// Defines wether the device can store the missed calls log
		/// </summary>
		/// <returns><c>True</c> if the storage is supported, otherwise <c>False</c>.</returns>
		public bool HasMissedCallsHistory
		{
			get
			{
                if (this.missedHistorySupportCache == null
                    && this.phoneLine != null
                    && this.phoneLine.Driver != null
                    && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    this.missedHistorySupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfSaveMissedCallsSupported();
                }

                if (this.missedHistorySupportCache == null) return false;

                return this.missedHistorySupportCache.Value;
			}
		}

		/// <summary>
		/// Defines wether the device can store the received calls log
		/// </summary>
		/// <returns><c>True</c> if the storage is supported, otherwise <c>False</c>.</returns>
		public bool HasReceivedCallsHistory
        {
            get
            {
                if (this.receivedHistorySupportCache == null
                    && this.phoneLine != null
                    && this.phoneLine.Driver != null
                    && this.phoneLine.Driver.GetBasicOp() != null)
                {
                    this.receivedHistorySupportCache = this.phoneLine.Driver.GetBasicOp().CheckIfSaveInCallsSupported();
                }

                if (this.receivedHistorySupportCache == null) return false;

                return this.receivedHistorySupportCache.Value;
            }
        }

        /// <summary>
        /// Determines whether the specified calls history bag is supported.
        /// </summary>
        /// <param name="chbType">Type of the CHB.</param>
        /// <returns>
        /// 	<c>true</c> if the specified CHB type is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool SupportsHistory(CallRecordList.CallStorage chbType)
        {
            // Only the three specific storages have their own flags. AllCalls and any other value
            // fall through to the phone line's own HasCallsHistory flag.
            switch (chbType)
            {
                case CallRecordList.CallStorage.DialledCalls:
                    return this.HasDialedCallsHistory;

                case CallRecordList.CallStorage.ReceivedCalls:
                    return this.HasReceivedCallsHistory;

                case CallRecordList.CallStorage.MissedCalls:
                    return this.HasMissedCallsHistory;

                case CallRecordList.CallStorage.AllCalls:
                default:
                    return this.phoneLine.HasCallsHistory;
            }
        }

        /// <summary>
        /// Gets the stored calls log of the given type and logs its size.
        /// </summary>
        /// <param name="storage">The type of call to consider</param>
        /// <returns>The stored collection of calls</returns>
        public CallRecordList LogCallsHistory(CallRecordList.CallStorage storage)
        {
            // Reads the stored list for this phone and storage type, and logs its size at debug
            // level.
            CallRecordList cb = CallRecordList.Get(this.phoneLine, storage);

            PhoneDeviceMonitor.logger.Debug("CallsHistory from " + storage.ToString() + " for " + this.phoneLine.Name + " contains " + cb.Count + " entrie(s).");

            return cb;
        }


        public CallRecordList LoadCallsHistory(CallRecordList.CallStorage chbType)
        {
            CallRecordList localCallsHistory = null;
            // Data comes from the device only when the line is connected, the storage type is
            // supported and the driver exposes basic operations. Every other case returns the
            // stored list from LogCallsHistory.
            if (this.IsConnected)
            {
                IBasicDriver drv = null;

                if (this.phoneLine != null &&
                    this.phoneLine.Driver != null)
                {
                    drv = this.phoneLine.Driver.GetBasicOp();
                }

                if (this.SupportsHistory(chbType) &&
                    drv != null)
                {
                    // If no channel can be opened, the result is null rather than the stored list.
                    if (this.EnsureChannel())
                    {
                        try
                        {
                            string aType;

                            // The storage type becomes a short code for the driver query. AllCalls
                            // and any unlisted value send "--".
                            switch (chbType)
                            {
                                case CallRecordList.CallStorage.DialledCalls:
                                    aType = "DC";
                                    break;
                                case CallRecordList.CallStorage.MissedCalls:
                                    aType = "MC";
                                    break;
                                case CallRecordList.CallStorage.ReceivedCalls:
                                    aType = "RC";
                                    break;
                                default:
                                    aType = "--";
                                    break;
                            }

                            List<DeviceCall> calls = drv.RetrieveOutOfBandCalls(this.channel, aType);
                            // A null answer from the driver leaves the result null.
                            if (calls != null)
                            {
                                // Each device call becomes a CallRecord whose status follows the
                                // requested storage: dialled gives OutgoingTerminated, missed
                                // gives IncomingMissed, received gives IncomingReplied, anything
                                // else Unknown.
                                List<CallRecord> items = calls.ConvertAll(delegate(DeviceCall iCall)
                                {
                                    CallRecord elem;

                                    switch (chbType)
                                    {
                                        case CallRecordList.CallStorage.DialledCalls:
                                            elem = new CallRecord(iCall, CallRecord.CallStatus.OutgoingTerminated);
                                            break;
                                        case CallRecordList.CallStorage.MissedCalls:
                                            elem = new CallRecord(iCall, CallRecord.CallStatus.IncomingMissed);
                                            break;
                                        case CallRecordList.CallStorage.ReceivedCalls:
                                            elem = new CallRecord(iCall, CallRecord.CallStatus.IncomingReplied);
                                            break;
                                        default:
                                            elem = new CallRecord(iCall, CallRecord.CallStatus.Unknown);
                                            break;
                                    }

                                    return elem;
                                });

                                // Order defaults to OldestFirst.
                                CallRecordList.CallSortOrder ordering = CallRecordList.CallSortOrder.OldestFirst;
                                TracerMPManager mpManager = this.phoneLine.DriverFile.GetManager("VOICE");
                                if (mpManager != null) 
                                {
                                    // When the driver file has a VOICE manager, its
                                    // CALL_HISTORY_ORDER parameter is compared with "OldestFirst"
                                    // ignoring case. Any other value, such as "NewestFirst" or an
                                    // unknown word, selects NewestFirst.
                                    if (!mpManager.GetParameterString("CALL_HISTORY_ORDER", "OldestFirst").ToUpper().Equals("OLDESTFIRST"))
                                        ordering = CallRecordList.CallSortOrder.NewestFirst;
                                }

                                localCallsHistory = new CallRecordList(chbType, ordering);
                                localCallsHistory.AddCalls(items);
                            }
                        }
                        catch(Exception ex)
                        {
                            // Any failure while reading or converting is traced and swallowed,
                            // leaving the result null; the finally still closes the channel.
                            System.Diagnostics.Trace.WriteLine(ex, "LoadCallsHistory");
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }
                else
                {
                    localCallsHistory = this.LogCallsHistory(chbType);
                }
            }
            else
            {
                localCallsHistory = this.LogCallsHistory(chbType);
            }

            return localCallsHistory;
        }

        public void SaveCallsHistory(CallRecordList callsHistoryBag)
        {
            // A null list is ignored and nothing is saved.
            if (callsHistoryBag == null) return;

            CallRecordList.Save(this.phoneLine, callsHistoryBag);
        }

        #endregion

        #region [management]

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        /// <summary>
        /// Reinitialises speaker, mute and hands-free state in one channel session. A new
        /// VolumeControl discards the old range and level, the range and support flag are re-read,
        /// a starting level is chosen and applied, and mute is switched off.
        /// </summary>
        public void LoadSpeakerVolume()
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        this.speakerVolume = new VolumeControl(this);
                        // Once the cache is set here, HasSpeakerVolumeSupport below only reads it
                        // and does not open a channel of its own.
                        this.speakerVolumeSupportCache = driver.GetBasicOp().CheckIfSpeakerVolumeSupported(this.channel, out this.speakerVolume.minVolume, out this.speakerVolume.maxVolume);

                        if (this.HasSpeakerVolumeSupport && this.HasSpeakerVolumeMinMax)
                        {
                            int iLevel;
                            // With feedback, the device's own current level is adopted.
                            if (driver.GetBasicOp().HasSpeakerVolumeFeedback())
                            {
                                this.speakerVolume.ReadVolume(this.channel, out iLevel);
                            }
                            else
                            {
                                PhonePreferences preferences = this.phoneLine.Preferences;
                                // Without feedback, the default is the rounded midpoint of the
                                // range: min 0 and max 15 give 7.5, which Math.Round turns into 8.
                                // A stored VolumeLevel preference overrides this default; the
                                // result is written back and applied to the device.
                                iLevel = Convert.ToInt32(Math.Round((double)((this.speakerVolume.minVolume + this.speakerVolume.maxVolume) / 2f)));
                                preferences.GetInteger(PhonePreferences.PreferenceKey.VolumeLevel, out iLevel, iLevel);
                                preferences.SetInteger(PhonePreferences.PreferenceKey.VolumeLevel, iLevel);
                                this.speakerVolume.SetVolume(this.channel, iLevel);
                            }
                        }

                        // Unmutes whenever mute is supported, so that the isMuted flag reset below
                        // matches the device.
                        if (this.HasMuteSupport)
                            driver.GetBasicOp().Mute(this.channel, false);

                        // Reading HasHandFreeSupport fills its cache. The flags are then reset
                        // without sending any hands-free command.
                        bool hasHandFree = this.HasHandFreeSupport;
                        this.isHandFreeOn = false;
                        this.isMuted = false;
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void SetSpeakerVolumePercent(int volumePercent)
        {
            // The support check only logs; the method carries on regardless.
            if (!this.HasSpeakerVolumeSupport || !this.HasSpeakerVolumeMinMax)
                PhoneDeviceMonitor.logger.Debug("ChangeSpeakerVolume can't be used as doesn't support it!");

            float rapportPercent;
            int speakerVolumeInc;
            float speakerVolume;

            // This comparison uses the current percent, which may read the device and open and
            // close its own channel before the main channel is opened.
            if (volumePercent == this.speakerVolume.CurrentVolumePercent)
            {
                return; 
            }

            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            // The input is clamped to 0..100, so 150 becomes 100 and -5 becomes 0.
            speakerVolumeInc = Math.Max(0, Math.Min(100, volumePercent));

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        rapportPercent = (float)speakerVolumeInc / 100;
                        // The percent is mapped linearly onto the range. For example, 40% of min
                        // 0, max 15 is 0.4*15 + 0 = 6.0, giving level 6, which is applied and
                        // stored as the VolumeLevel preference.
                        speakerVolume = (rapportPercent * (this.speakerVolume.maxVolume - this.speakerVolume.minVolume)) + this.speakerVolume.minVolume;
                        int iLevel = Convert.ToInt32(Math.Round((double) speakerVolume));
                        this.speakerVolume.SetVolume(this.channel, iLevel);

                        this.phoneLine.Preferences.SetInteger(PhonePreferences.PreferenceKey.VolumeLevel, iLevel);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the driver to move the level one step up or down. Neither the cached level nor the
        /// stored preference is updated here.
        /// </summary>
        public void StepSpeakerVolume(bool increaseVolume)
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;
            if (!this.HasSpeakerVolumeSupport) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().ChangeVoiceLevel(this.channel, increaseVolume);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void SetSpeakerVolume(int volume)
        {
            // As in SetSpeakerVolumePercent, the support check only logs.
            if (!this.HasSpeakerVolumeSupport || !this.HasSpeakerVolumeMinMax)
                PhoneDeviceMonitor.logger.Debug("ChangeSpeakerVolume can't be used as doesn't support it!");

            // Compared with the cached level, without a device read, and before clamping.
            if (volume == this.speakerVolume.currentVolume) 
            {
                return; 
            }

            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            // Clamped to the cached range: with 0..15, 20 becomes 15 and -3 becomes 0. The clamped
            // value is both applied and stored as the VolumeLevel preference.
            int vol = Math.Max(this.speakerVolume.minVolume, Math.Min(this.speakerVolume.maxVolume, volume));

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        this.speakerVolume.SetVolume(this.channel, vol);
                        this.phoneLine.Preferences.SetInteger(PhonePreferences.PreferenceKey.VolumeLevel, vol);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void SetMute(bool active)
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null && this.HasMuteSupport)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().Mute(this.channel, active);
                        // The flag changes only after the driver call returns, so an exception
                        // leaves it as it was.
                        this.isMuted = active;
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void SetHandFree(bool active)
        {
            // Does nothing when hands-free is unsupported. As with mute, the flag is updated only
            // after the driver call succeeds.
            if (!this.HasHandFreeSupport) return;

            DeviceDriver driver = this.phoneLine.Driver;

            if (driver != null)
            {
                if (driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            driver.GetBasicOp().HandFree(this.channel, active);
                            this.isHandFreeOn = active;
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }
            }
        }

        public void PlayCallTone(CallEntry call)
        {
            if (call != null)
            {
                // Only calls whose state includes the Accepted flag are signalled; null or other
                // calls are ignored.
                if ((call.CallState & CallState.Accepted) != 0)
                {
                    DeviceDriver driver = this.phoneLine.Driver;

                    if (driver != null)
                    {
                        IBasicDriver basicDriver = driver.GetBasicOp();

                        if (basicDriver != null)
                        {
                            int iCallId = call.CallId;
                            if (iCallId > 7)    // 7 is the maximum number of calls that this device can have
                                return;

                            // The event number is the call id offset by 20, so call id 3 sends 23.
                            int iCallIdInternal = 20 + iCallId;

                            if (this.EnsureChannel())
                            {
                                try
                                {
                                    basicDriver.SignalEvent(this.channel, iCallIdInternal);
                                }
                                finally
                                {
                                    this.ReleaseChannel();
                                }
                            }
                        }
                    }
                }
            }
        }

        public void HoldCall(CallEntry call)
        {
            if (call != null)
            {
                // Uses the same guards as PlayCallTone, but the event sent below is always 2; the
                // call id only decides whether anything is sent at all.
                if ((call.CallState & CallState.Accepted) != 0)
                {
                    DeviceDriver driver = this.phoneLine.Driver;

                    if (driver != null)
                    {
                        IBasicDriver basicDriver = driver.GetBasicOp();

                        if (basicDriver != null)
                        {
                            int iCallId = call.CallId;
                            if (iCallId > 7)    // 7 is the maximum number of calls that this device can have
                                return;

                            int iCallIdInternal = 2;

                            if (this.EnsureChannel())
                            {
                                try
                                {
                                    basicDriver.SignalEvent(this.channel, iCallIdInternal);
                                }
                                finally
                                {
                                    this.ReleaseChannel();
                                }
                            }
                        }
                    }
                }
            }
        }

        public void RejectCall(CallEntry call)
        {
            // The call argument is not used; the line's call is dropped through EndCall.
            this.EndCall();
        }

        public void EndCall()
        {
            // Like the call operations below, this does nothing when there is no driver, no basic
            // operations or no channel.
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().Drop(this.channel);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void TransferCall()
        {
            // Sends event 2 through the driver, the same number HoldCall sends.
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().SignalEvent(this.channel, 2);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void ConferenceCall()
        {
            // Sends event 3 through the driver on a temporary channel.
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().SignalEvent(this.channel, 3);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        public void AcceptCall()
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().Accept(this.channel);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        /// <summary>
        /// Sends one DTMF character through the driver; the character is passed on unchecked.
        /// </summary>
        public void SendDtmfDigit(char num)
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().Dtmf(this.channel, num);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        /// <summary>
        /// The number is passed to the driver as is, with no validation here.
        /// </summary>
        public void Dial(string number)
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().CallAddress(this.channel, number);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the driver's setting. The result is null when forwarding is unsupported, which
        /// is logged as an error, and also null without any log when the driver or a channel is
        /// unavailable. Driver exceptions propagate after the finally has closed the channel.
        /// </summary>
        public CallForwardingSetting GetCallForwardingStatus(ForwardingReason forwardingReason, ForwardingClass forwardingClass)
        {
            CallForwardingSetting callForwardingStatus = null;

            if (this.HasCallForwardingSupport)
            {
                DeviceDriver driver = this.phoneLine.Driver;
                if (driver != null && driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            return driver.GetBasicOp().GetCallForwardingStatus(this.channel, forwardingReason, forwardingClass);
                        }
                        catch (Exception exception)
                        {
                            throw exception;
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }
            }
            else
            {
                string _msg = (@"Trying to 'GetCallForwardingStatus' whereas it has no Call Forwarding Support!");
                PhoneDeviceMonitor.logger.Error(_msg);
            }

            return callForwardingStatus;
        }

        /// <summary>
        /// Returns the driver's result. It is false when forwarding is unsupported (logged as an
        /// error) or when the driver or a channel is unavailable; exceptions propagate after the
        /// channel is closed.
        /// </summary>
        public bool SetCallForwardingStatus(CallForwardingSetting callForwarding)
        {
            bool retValue = false;
            if (this.HasCallForwardingSupport)
            {
                DeviceDriver driver = this.phoneLine.Driver;
                if (driver != null && driver.GetBasicOp() != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            retValue = driver.GetBasicOp().SetCallForwardingStatus(this.channel, callForwarding);
                        }
                        catch (Exception exception)
                        {
                            throw exception;
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }
            }
            else
            {
                string _msg = (@"Trying to 'SetCallForwardingStatus' whereas it has no Call Forwarding Support!");
                PhoneDeviceMonitor.logger.Error(_msg);
            }

            return retValue;
        }

        /// <summary>
        /// Calls the driver's disconnect on a temporary channel, which is closed again afterwards.
        /// </summary>
        public void Disconnect()
        {
            DeviceDriver driver = this.phoneLine.Driver;

            if (driver == null) return;

            if (driver.GetBasicOp() != null)
            {
                if (EnsureChannel())
                {
                    try
                    {
                        driver.GetBasicOp().Disconnect(this.channel);
                    }
                    finally
                    {
                        this.ReleaseChannel();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the driver's list of current calls, or null when there is no driver, no basic
        /// operations or no channel. Exceptions propagate after the channel is released.
        /// </summary>
        public ICollection GetCallList()
        {
            DeviceDriver driver = this.phoneLine.Driver;
            if (driver != null)
            {
                IBasicDriver basicDriver = driver.GetBasicOp();

                if (basicDriver != null)
                {
                    if (EnsureChannel())
                    {
                        try
                        {
                            ICollection iCalls = basicDriver.ListCurrentCalls(this.channel);
                            return iCalls;
                        }
                        catch (Exception exception)
                        {
                            throw exception;
                        }
                        finally
                        {
                            this.ReleaseChannel();
                        }
                    }
                }
            }
            return null;
        }

        #endregion
        #region [internal]

        /// <summary>
        /// Opens a channel only when none is open and none is being opened or closed. It returns
        /// true whenever a channel is available, including one that was already open, so a nested
        /// caller shares that channel and its ReleaseChannel closes it for everyone.
        /// </summary>
        protected bool EnsureChannel()
        {
            if (this.channel == null 
                && this.phoneLine != null 
                && !this.channelLocked)
            {
                    // Setting the lock before the open means a re-entrant call during OpenChannel
                    // skips opening and returns false.
                    this.channelLocked = true;
                try
                {
                    this.channel = this.phoneLine.OpenChannel(SessionHandler.ChannelUsageType.CallCenter, "CallCenter");
                }
                catch (PhoneDeviceException error)
                {
                    // A PhoneDeviceException leaves the channel null and is rethrown. With any
                    // exception the finally clears the lock, so a later call can try again.
                    this.channel = null;
                    throw error;
                }
                finally
                {
                    this.channelLocked = false;
                }
            }
            return this.channel != null;
        }

        protected void ReleaseChannel()
        {
            // Does nothing when there is no channel or while one is being opened or closed.
            if (this.channel != null && !this.channelLocked)
            {
                this.channelLocked = true;
                try
                {
                    this.channel.Close();
                }
                finally
                {
                    // Cleared in the finally, so even if Close throws the controller forgets the
                    // channel and a later EnsureChannel opens a new one.
                    this.channel = null;
                    this.channelLocked = false;
                }
            }
        }
        #endregion

    }
}
