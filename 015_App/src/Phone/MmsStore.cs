namespace Phone
{
    using k;

    /// <summary>
    /// The MMS kept in a phone (DriveSwitching.IMmsStorage of 010).
    /// </summary>
    public class MmsStore
    {
        private readonly DriveSwitching.IMmsStorage storage;

        public MmsStore(DriveSwitching.IMmsStorage iStorage)
        {
            storage = iStorage;
        }

        /// <summary>Ids of the MMS.</summary>
        public string[] ListIds(ChannelHandle iChannel)
        {
            return storage.ListAleaIds(iChannel.Channel) ?? new string[0];
        }

        public StoredMms GetEntry(ChannelHandle iChannel, string iId)
        {
            return new StoredMms(storage.GetAleaEntry(iChannel.Channel, iId));
        }

        /// <summary>Deletes an MMS.</summary>
        public void Remove(ChannelHandle iChannel, string iId)
        {
            storage.RemoveAlea(iChannel.Channel, iId);
        }
    }
}
