using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdminHelper.Tests
{
    /// <summary>
    /// A live update server on loopback for the test product: its manifests document offers one
    /// update (version 2.0, above the admin helper's) of one file.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        private readonly Guid manifestId = Guid.NewGuid();

        private readonly string fileName;

        private readonly byte[] content;

        public UpdateServer(string iFileName, string iContent)
        {
            fileName = iFileName;
            content = Encoding.UTF8.GetBytes(iContent);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            BaseUri = "http://localhost:" + port + "/";
            listener.Prefixes.Add(BaseUri);
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public string BaseUri { get; private set; }

        public string ManifestsUri
        {
            get { return BaseUri + "manifests.xml"; }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body;
                    if (context.Request.Url.AbsolutePath == "/manifests.xml")
                    {
                        body = Encoding.UTF8.GetBytes(string.Format("<manifests><manifest id=\"{0}\" version=\"2.0.0.0\" base=\"{1}files/\"><file source=\"{2}\" filesize=\"{3}\"/></manifest></manifests>", manifestId.ToString("B"), BaseUri, fileName, content.Length));
                    }
                    else if (context.Request.Url.AbsolutePath == "/files/" + fileName)
                    {
                        body = content;
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                        body = new byte[0];
                    }
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener is stopped.
            }
        }

        /// <summary>
        /// Removes the updater's download of the update (a folder per manifest under the temp folder).
        /// </summary>
        public void DeleteDownloads()
        {
            string downloads = Path.Combine(Path.Combine(Path.Combine(Path.GetTempPath(), "UpdaterTasks"), Launcher.ProductId.ToString()), manifestId.ToString());
            if (Directory.Exists(downloads))
            {
                Directory.Delete(downloads, true);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
