namespace g
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DriveSwitching;
    using k;

    /// <summary>
    /// The voice call service of a phone over the telephony service of its 010 driver
    /// (DriveSwitching.ITelephony).
    /// </summary>
    public class BasicDriver : IBasicDriver
    {
        private readonly ITelephony telephony;

        private readonly DeviceDriver owner;

        public BasicDriver(ITelephony iTelephony, DeviceDriver iOwner)
        {
            telephony = iTelephony;
            owner = iOwner;
        }

        public ITelephony Telephony
        {
            get { return telephony; }
        }

        public void CallAddress(ChannelHandle iChannel, string iNumber)
        {
            telephony.Dial(iChannel.Channel, iNumber);
        }

        public void Accept(ChannelHandle iChannel)
        {
            telephony.AnswerCall(iChannel.Channel);
        }

        public void Drop(ChannelHandle iChannel)
        {
            telephony.RejectCall(iChannel.Channel);
        }

        public void Disconnect(ChannelHandle iChannel)
        {
            telephony.HangUp(iChannel.Channel);
        }

        public void SignalEvent(ChannelHandle iChannel, int iAction)
        {
            telephony.ControlCall(iChannel.Channel, iAction);
        }

        public void Dtmf(ChannelHandle iChannel, char iDigit)
        {
            telephony.SendDtmf(iChannel.Channel, iDigit);
        }

        public ICollection ListCurrentCalls(ChannelHandle iChannel)
        {
            ArrayList r = new ArrayList();
            App.SyncAt.ICall[] calls = telephony.GetCalls(iChannel.Channel);
            if (calls != null)
            {
                foreach (App.SyncAt.ICall c in calls)
                {
                    r.Add(new global::p.DeviceCall(c));
                }
            }
            return r;
        }

        /// <summary>
        /// The call lists are phonebook memories of the phone (+CPBS "DC", "RC", "MC"); their
        /// entries carry the number, so the calls have no time.
        /// </summary>
        public List<global::p.DeviceCall> RetrieveOutOfBandCalls(ChannelHandle iChannel, string iList)
        {
            List<global::p.DeviceCall> r = new List<global::p.DeviceCall>();
            global::Network.DriverSession books = owner.GetAddressBooks();
            global::n.ContactMemory memory = books == null ? null : books.GetMemory(iList);
            if (memory == null)
            {
                return r;
            }
            memory.Load(iChannel);
            global::M.CallDirectionKind direction = iList == "DC" ? global::M.CallDirectionKind.Outgoing : global::M.CallDirectionKind.Incoming;
            foreach (global::L.PhoneContactRecord e in memory.GetEntries())
            {
                string number = e.GetNumber();
                int type = number.StartsWith("+") ? (int)App.Contacts2.PhoneNumberType.International : (int)App.Contacts2.PhoneNumberType.National;
                r.Add(new global::p.DeviceCall(e.GetIndex(), global::M.CallState.Released, direction, number, type, false));
            }
            return r;
        }

        public void Mute(ChannelHandle iChannel, bool iMute)
        {
            telephony.SetMute(iChannel.Channel, iMute);
        }

        public void HandFree(ChannelHandle iChannel, bool iOn)
        {
            telephony.SetHandsFree(iChannel.Channel, iOn);
        }

        public void ChangeSpeakerVolume(ChannelHandle iChannel, int iVolume)
        {
            telephony.SetVolume(iChannel.Channel, iVolume);
        }

        public void GetSpeakerVolume(ChannelHandle iChannel, out int oVolume)
        {
            telephony.GetVolume(iChannel.Channel, out oVolume);
        }

        public void ChangeVoiceLevel(ChannelHandle iChannel, bool iIncrease)
        {
            telephony.AdjustVolume(iChannel.Channel, iIncrease);
        }

        public bool HasSpeakerVolumeFeedback()
        {
            return telephony.HasVolumeFeedbackSupport;
        }

        public global::I.CallForwardingSetting GetCallForwardingStatus(ChannelHandle iChannel, global::q.ForwardingReason iReason, global::G.ForwardingClass iClass)
        {
            ICallForwardingSetting s = telephony.GetCallForwarding(iChannel.Channel, (CountedFields.CallForwardingType)(int)iReason, (CiscoVpn.BearerServices)(uint)iClass);
            if (s == null)
            {
                return null;
            }
            return new global::I.CallForwardingSetting(iReason, (global::G.ForwardingClass)(uint)s.Class,
                s.Mode == App.Contacts.Sim.PhoneLockOperation.Enable, s.Number, (int)s.Type, s.TimeToWaitBeforeForwarding);
        }

        /// <summary>
        /// Activates the forwarding to its number, or cancels it when its status is off.
        /// </summary>
        public bool SetCallForwardingStatus(ChannelHandle iChannel, global::I.CallForwardingSetting iSetting)
        {
            CountedFields.CallForwardingType reason = (CountedFields.CallForwardingType)(int)iSetting.GetReason();
            if (!iSetting.GetStatus())
            {
                return telephony.CancelCallForwarding(iChannel.Channel, reason);
            }
            App.Connectivity.VoiceCallControl.CallForwardingSettings s =
                new App.Connectivity.VoiceCallControl.CallForwardingSettings((CiscoVpn.BearerServices)(uint)iSetting.GetForwardingClass(), reason);
            s.Number = iSetting.GetNumber();
            s.Type = (App.Contacts2.PhoneNumberType)iSetting.GetNumberType();
            s.Mode = App.Contacts.Sim.PhoneLockOperation.Enable;
            if (iSetting.GetNoReplyTime() > 0)
            {
                s.TimeToWaitBeforeForwarding = iSetting.GetNoReplyTime();
            }
            return telephony.SetCallForwarding(iChannel.Channel, s);
        }

        public global::p.LineIdRestrictionValue RetrieveLineRestrictionStatus(ChannelHandle iChannel)
        {
            return (global::p.LineIdRestrictionValue)(int)telephony.GetRestriction(iChannel.Channel);
        }

        public void SetLineRestrictionStatus(ChannelHandle iChannel, global::p.LineIdRestrictionValue iValue)
        {
            telephony.SetRestriction(iChannel.Channel, (App.Ndis.NetworkSetting)(int)iValue);
        }

        public bool SupportsIncomingCalls()
        {
            return telephony.HasIncomingCallsSupport;
        }

        public bool? CheckIfIncomingCallSupported()
        {
            return telephony.HasIncomingCallsSupport;
        }

        public bool? CheckIfCallForwardingSupported()
        {
            return telephony.HasCallForwardingSupport;
        }

        public bool? CheckIfHandFreeSupported()
        {
            return telephony.HasHandFreeSupport;
        }

        public bool? CheckIfMuteSupported()
        {
            return telephony.HasMuteSupport;
        }

        public bool? CheckIfSaveInCallsSupported()
        {
            return telephony.HasCallsHistorySupport;
        }

        public bool? CheckIfSaveOutCallsSupported()
        {
            return telephony.HasCallsHistorySupport;
        }

        public bool? CheckIfSaveMissedCallsSupported()
        {
            return telephony.HasCallsHistorySupport;
        }

        /// <summary>
        /// Conferences go through call control (+CHLD=3), which every available telephony service
        /// has.
        /// </summary>
        public bool? CheckIfCreateConferenceCallSupported(ChannelHandle iChannel)
        {
            return telephony.IsAvailable(iChannel.Channel);
        }

        public bool? CheckIfLineRestrictionStatusSupported(ChannelHandle iChannel)
        {
            try
            {
                return telephony.GetRestriction(iChannel.Channel) != App.Ndis.NetworkSetting.Unknown;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool? CheckIfSpeakerVolumeSupported(ChannelHandle iChannel, out int oMin, out int oMax)
        {
            return telephony.GetSpeakerLevelRange(iChannel.Channel, out oMin, out oMax);
        }
    }
}
