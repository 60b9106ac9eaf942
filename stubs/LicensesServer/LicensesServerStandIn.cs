// Stand-in for the licence server, the "Licenses Server" SOAP web service that the licence client
// (LicensesServerProxy, FirstRegisterDateManager, UsageLogger) calls. It listens on this machine
// and refuses every request with a SOAP fault: no licence is logged or granted, no first register
// date or server time is given, and no key is cleared.
//
//   mono LicensesServer.exe [port]      (default port 8731; the licence server URL setting is then
//                                        http://localhost:8731/LicensesServer.asmx)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicensesServer
{
    /// <summary>
    /// A web server that answers every SOAP request with a refusal.
    /// </summary>
    public class LicensesServerStandIn : IDisposable
    {
        public const int DefaultPort = 8731;

        private const string Fault =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
            "<soap:Body><soap:Fault><faultcode>soap:Server</faultcode>" +
            "<faultstring>The licence server refuses the request ({0}).</faultstring>" +
            "</soap:Fault></soap:Body></soap:Envelope>";

        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        public LicensesServerStandIn(int port)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        /// <summary>
        /// Number of requests refused so far.
        /// </summary>
        public int RefusedCount { get; private set; }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Name = "Licence server stand-in";
            thread.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                string action = context.Request.Headers["SOAPAction"] ?? context.Request.Url.AbsolutePath;
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    reader.ReadToEnd();
                }
                // Counted before the answer goes out, so a caller sees the count once it has the answer.
                RefusedCount++;
                byte[] body = Encoding.UTF8.GetBytes(string.Format(Fault, action.Trim('"')));
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            using (LicensesServerStandIn server = new LicensesServerStandIn(port))
            {
                server.Start();
                Console.WriteLine("Licence server stand-in refusing every request on http://localhost:{0}/", port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
