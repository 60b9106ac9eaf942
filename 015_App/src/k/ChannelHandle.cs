namespace k
{
    using System;
    using App.Contacts2;

    /// <summary>
    /// A channel to a phone opened for one usage, as the engine holds it: the channel of 010
    /// (App.Contacts2.Channel) with the engine's progress and cancellation calls.
    /// </summary>
    public class ChannelHandle
    {
        #region Delegates

        /// <summary>
        /// Progress of the operation running on the channel; max is -1 while the total is unknown.
        /// </summary>
        public delegate void ChannelStateHandler(int iPos, int iMax, int target, int unit);

        /// <summary>
        /// An unsolicited line received from the phone (RING, +CLIP..., +CMTI...).
        /// </summary>
        public delegate void UnsolicitedHandler(object sender, string iCmd);

        #endregion

        #region Fields

        private readonly Channel channel;

        private ChannelStateHandler progressHandler;

        #endregion

        #region Constructor

        public ChannelHandle(Channel iChannel)
        {
            if (iChannel == null)
            {
                throw new ArgumentNullException("iChannel");
            }
            channel = iChannel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The 010 channel.
        /// </summary>
        public Channel Channel
        {
            get { return channel; }
        }

        public string Name
        {
            get { return channel.Name; }
        }

        /// <summary>
        /// True once the operation on the channel was cancelled.
        /// </summary>
        public bool IsAborting()
        {
            return channel.Aborting;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the progress handler of the channel; null removes it.
        /// </summary>
        public void SetProgressHandler(ChannelStateHandler iHandler)
        {
            progressHandler = iHandler;
            channel.ProgressDel = iHandler == null ? null : new Channel.ProgressHandler(iHandler.Invoke);
        }

        public void g(ChannelStateHandler iHandler)
        {
            SetProgressHandler(iHandler);
        }

        /// <summary>
        /// Cancels the operation running on the channel.
        /// </summary>
        public void Abort()
        {
            channel.Abort();
        }

        /// <summary>
        /// Makes the phone-side changes of the current operation final. Channels of 010 send each
        /// command as it is written and wait for its answer, so nothing is left pending here.
        /// </summary>
        public void Commit()
        {
        }

        public void Close()
        {
            channel.Close();
        }

        #endregion
    }
}
