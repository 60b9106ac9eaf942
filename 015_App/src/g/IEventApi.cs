namespace g
{
    using System.Collections;
    using k;

    /// <summary>
    /// The calendar or to-do service of a phone. The fingerprint stands for the whole list, so a
    /// store can ask for the changes made since it was taken.
    /// </summary>
    public interface IEventApi
    {
        bool SupportsFingerprint();

        string GetFingerprint(ChannelHandle iChannel);

        /// <summary>
        /// Lists the ids changed (oChanged) and removed (oRemoved) since the fingerprint was
        /// taken; false when the phone cannot tell, and the list must be read again.
        /// </summary>
        bool GetChanges(ChannelHandle iChannel, string iFingerprint, ArrayList oChanged, ArrayList oRemoved, out int oTotalCount);

        void GetAllIds(ChannelHandle iChannel, ArrayList oIds);

        Connections.VCalendarEntry ReadEvent(ChannelHandle iChannel, string iId);

        /// <summary>
        /// Writes an entry (iId null for a new one) and returns the id the phone gives it.
        /// </summary>
        string WriteEvent(ChannelHandle iChannel, Connections.VCalendarEntry iEvent, string iId);

        void DeleteEvent(ChannelHandle iChannel, string iId);

        void ApplyOperations(ChannelHandle iChannel, K.IEventOperation[] iOperations, M.OperationCallback iProgress);

        int GetMaxEvents();

        App.Sims.ICapabilities GetCapabilities();
    }
}
