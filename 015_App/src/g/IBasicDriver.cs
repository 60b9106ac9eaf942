namespace g
{
    using System.Collections;
    using System.Collections.Generic;
    using k;

    /// <summary>
    /// The voice call service of a phone: dialling, answering and ending calls, call control
    /// (+CHLD), DTMF, volume, mute, hands-free, call forwarding and caller id restriction. The
    /// CheckIf members answer null when the phone cannot tell.
    /// </summary>
    public interface IBasicDriver
    {
        void CallAddress(ChannelHandle iChannel, string iNumber);

        void Accept(ChannelHandle iChannel);

        void Drop(ChannelHandle iChannel);

        void Disconnect(ChannelHandle iChannel);

        /// <summary>
        /// Sends a call control action (+CHLD): 0 releases the held calls, 1 ends the active
        /// call and takes the other one, 2 holds the active call and takes the other one, 3 joins
        /// the calls in a conference.
        /// </summary>
        void SignalEvent(ChannelHandle iChannel, int iAction);

        void Dtmf(ChannelHandle iChannel, char iDigit);

        ICollection ListCurrentCalls(ChannelHandle iChannel);

        /// <summary>
        /// Calls kept in the phone's call lists, e.g. "DC" (dialled), "RC" (received), "MC"
        /// (missed).
        /// </summary>
        List<global::p.DeviceCall> RetrieveOutOfBandCalls(ChannelHandle iChannel, string iList);

        void Mute(ChannelHandle iChannel, bool iMute);

        void HandFree(ChannelHandle iChannel, bool iOn);

        void ChangeSpeakerVolume(ChannelHandle iChannel, int iVolume);

        void GetSpeakerVolume(ChannelHandle iChannel, out int oVolume);

        void ChangeVoiceLevel(ChannelHandle iChannel, bool iIncrease);

        bool HasSpeakerVolumeFeedback();

        global::I.CallForwardingSetting GetCallForwardingStatus(ChannelHandle iChannel, global::q.ForwardingReason iReason, global::G.ForwardingClass iClass);

        bool SetCallForwardingStatus(ChannelHandle iChannel, global::I.CallForwardingSetting iSetting);

        global::p.LineIdRestrictionValue RetrieveLineRestrictionStatus(ChannelHandle iChannel);

        void SetLineRestrictionStatus(ChannelHandle iChannel, global::p.LineIdRestrictionValue iValue);

        bool SupportsIncomingCalls();

        bool? CheckIfIncomingCallSupported();

        bool? CheckIfCallForwardingSupported();

        bool? CheckIfHandFreeSupported();

        bool? CheckIfMuteSupported();

        bool? CheckIfSaveInCallsSupported();

        bool? CheckIfSaveOutCallsSupported();

        bool? CheckIfSaveMissedCallsSupported();

        bool? CheckIfCreateConferenceCallSupported(ChannelHandle iChannel);

        bool? CheckIfLineRestrictionStatusSupported(ChannelHandle iChannel);

        bool? CheckIfSpeakerVolumeSupported(ChannelHandle iChannel, out int oMin, out int oMax);
    }
}
