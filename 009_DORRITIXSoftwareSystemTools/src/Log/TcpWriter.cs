using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Serves log items to DORRITIXLog clients over TCP: it listens on an address and port and
    /// sends every item to each connected client, binary serialized and preceded by its length
    /// (4 bytes, little endian). The context info travels as its XML text.
    /// </summary>
    public class TcpWriter : LogWriter, IDisposable
    {
        private TcpListener tcpListener;
        private List<TcpClient> tcpClients = new List<TcpClient>();
        private int maxWriteDelay = 1000;

        /// <summary>
        /// Starts listening for clients.
        /// </summary>
        /// <param name="ipAddress">The local address to listen on.</param>
        /// <param name="port">The local port; 0 lets the system choose one.</param>
        public TcpWriter(IPAddress ipAddress, int port)
        {
            tcpListener = new TcpListener(ipAddress, port);
            tcpListener.Start();
            tcpListener.BeginAcceptTcpClient(OnAccept, null);
        }

        /// <summary>
        /// How long, in milliseconds, a client may take to receive an item before it is dropped.
        /// </summary>
        public int MaxWriteDelay
        {
            get { lock (this) return maxWriteDelay; }
            set { lock (this) maxWriteDelay = value; }
        }

        /// <summary>
        /// Sends the log item to every connected client.
        /// </summary>
        protected internal override void Write(ref LogItem logItem)
        {
            try
            {
                if (this.ShouldWrite(ref logItem))
                {
                    LogItem sentItem = logItem;
                    if (sentItem.ContextInfo != null)
                        sentItem.ContextInfo = this.ToXml(sentItem.ContextInfo);
                    byte[] data = this.ToBinary(sentItem);
                    byte[] frame = new byte[4 + data.Length];
                    BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
                    data.CopyTo(frame, 4);

                    TcpClient[] clients;
                    lock (tcpClients)
                        clients = tcpClients.ToArray();
                    foreach (TcpClient tcpClient in clients)
                        try
                        {
                            tcpClient.SendTimeout = MaxWriteDelay;
                            tcpClient.GetStream().Write(frame, 0, frame.Length);
                        }
                        catch (Exception)
                        {
                            // A client that left or is too slow is dropped; the others still get the item.
                            lock (tcpClients)
                                tcpClients.Remove(tcpClient);
                            tcpClient.Close();
                        }
                }
            }
            catch (Exception ex)
            {
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error sending the log item to the TCP clients", ex);
            }
        }

        /// <summary>
        /// Stops listening and closes the clients.
        /// </summary>
        public void Dispose()
        {
            tcpListener.Stop();
            lock (tcpClients)
            {
                foreach (TcpClient tcpClient in tcpClients)
                    tcpClient.Close();
                tcpClients.Clear();
            }
        }

        private void OnAccept(IAsyncResult asyncResult)
        {
            try
            {
                TcpClient tcpClient = tcpListener.EndAcceptTcpClient(asyncResult);
                lock (tcpClients)
                    tcpClients.Add(tcpClient);
                tcpListener.BeginAcceptTcpClient(OnAccept, null);
            }
            catch (ObjectDisposedException)
            {
                // The listener was stopped.
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }
    }
}
