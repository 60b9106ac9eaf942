namespace App.Contacts2
{
    /// <summary>
    /// A session with a handheld: opened (waiting for the link up to a timeout) and closed.
    /// </summary>
    public interface IChannelPort
    {
        bool IsOpen
        {
            get;
        }

        bool Open(bool bWaitForInit);

        bool OpenWithTimeout(bool bWaitForInit, int nTimeoutSeconds);

        bool Close();
    }
}
