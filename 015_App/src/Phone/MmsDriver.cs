namespace Phone
{
    using k;

    /// <summary>
    /// MMS sending of a phone (App.Ndis.MmsTransaction of 010): the transaction is started on
    /// the message channel at the first message and stopped by Stop.
    /// </summary>
    public class MmsDriver
    {
        public enum MmsProgressState
        {
            SendingToPhone = (int)App.Ndis.MmsTransaction.SendingState.SendingToPhone,
            SendingToServer = (int)App.Ndis.MmsTransaction.SendingState.SendingToServer
        }

        public delegate void MmsStateHandler(MmsProgressState iState, int iPos, int iMax, int target, int unit);

        private readonly App.Ndis.MmsTransaction transaction;

        private bool started;

        public MmsDriver(App.Ndis.MmsTransaction iTransaction)
        {
            transaction = iTransaction;
        }

        /// <summary>Sets the progress handler; null removes it.</summary>
        public void SetProgressHandler(MmsStateHandler iHandler)
        {
            transaction.SetProgressHandler(iHandler == null ? null : new App.Ndis.MmsTransaction.ProgressHandler(
                delegate(App.Ndis.MmsTransaction.SendingState s, int pos, int max, int target, int unit) { iHandler((MmsProgressState)(int)s, pos, max, target, unit); }));
        }

        /// <summary>True: the transaction goes through the phone's message channel.</summary>
        public bool UsesMessageChannel()
        {
            return true;
        }

        /// <summary>Opens the session; the transaction starts with the first message.</summary>
        public void OpenSession()
        {
            started = false;
        }

        /// <summary>Ends the transaction.</summary>
        public void Stop()
        {
            if (started)
            {
                transaction.Stop();
                started = false;
            }
        }

        public void Send(ChannelHandle iChannel, App.Sims.MessageContent iMessage, out string oTransactionId)
        {
            Start(iChannel);
            transaction.Send(iChannel.Channel, iMessage.Message.ToMessageData(), out oTransactionId);
        }

        public void SendMessage(ChannelHandle iChannel, App.Sims.MessageContent iMessage, out string oTransactionId, out string oMessageId)
        {
            Start(iChannel);
            transaction.SendMessage(iChannel.Channel, iMessage.Message.ToMessageData(), out oTransactionId, out oMessageId);
        }

        private void Start(ChannelHandle iChannel)
        {
            if (!started)
            {
                if (!transaction.Start(iChannel.Channel))
                {
                    throw new global::Q.InvalidProfileException("The MMS connection cannot be opened");
                }
                started = true;
            }
        }
    
        /// <summary>Cancels the transaction under way (the user stopped the sending).</summary>
        public void Cancel()
        {
            transaction.Cancel();
        }
    }
}
