// Stand-in for the portal's StatsService web service (the server behind
// Quasato.Portal.Service.StatsService): SOAP 1.1 over HTTP on loopback, serving the two operations
// the program's proxy calls, GetNewId and LogActions. It hands out a new id per client and keeps
// the action counts each id sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs.Portal
{
    /// <summary>
    /// Serves StatsService on an HTTP prefix, e.g. "http://localhost:8731/", until disposed.
    /// Point the proxy's StatsServiceUrl setting at the prefix followed by "StatsService.asmx".
    /// </summary>
    public class StatsServiceStandIn : IDisposable
    {
        private const string ServiceNamespace = "http://www.melrarex.com/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread serverThread;
        private readonly Dictionary<string, Dictionary<string, int>> actionCounts = new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// Starts serving on the prefix.
        /// </summary>
        public StatsServiceStandIn(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            serverThread = new Thread(Serve);
            serverThread.IsBackground = true;
            serverThread.Start();
        }

        /// <summary>
        /// The ids handed out so far.
        /// </summary>
        public ICollection<string> Ids
        {
            get
            {
                lock (actionCounts)
                    return new List<string>(actionCounts.Keys);
            }
        }

        /// <summary>
        /// The action counts sent for an id, added up over its LogActions calls.
        /// </summary>
        public IDictionary<string, int> GetActionCounts(string id)
        {
            lock (actionCounts)
                return new Dictionary<string, int>(actionCounts[id]);
        }

        /// <summary>
        /// Stops serving.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
            serverThread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                string response;
                int status = 200;
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlElement operation = FirstElement(FirstElement(request.DocumentElement, "Body"), null);
                    response = Envelope(Dispatch(operation));
                }
                catch (Exception e)
                {
                    status = 500;
                    response = Envelope(string.Format(CultureInfo.InvariantCulture,
                        "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>{0}</faultstring></soap:Fault>",
                        System.Security.SecurityElement.Escape(e.Message)));
                }
                byte[] body = Encoding.UTF8.GetBytes(response);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Runs one operation and returns its response element.
        /// </summary>
        private string Dispatch(XmlElement operation)
        {
            if (operation == null || operation.NamespaceURI != ServiceNamespace)
                throw new InvalidOperationException("No StatsService operation in the request.");
            switch (operation.LocalName)
            {
                case "GetNewId":
                    // subProductId and productId must be numbers, as the service declares them.
                    int.Parse(FirstElement(operation, "subProductId").InnerText, CultureInfo.InvariantCulture);
                    int.Parse(FirstElement(operation, "productId").InnerText, CultureInfo.InvariantCulture);
                    string id = Guid.NewGuid().ToString();
                    lock (actionCounts)
                        actionCounts.Add(id, new Dictionary<string, int>());
                    return string.Format(CultureInfo.InvariantCulture,
                        "<GetNewIdResponse xmlns=\"{0}\"><GetNewIdResult>{1}</GetNewIdResult></GetNewIdResponse>", ServiceNamespace, id);

                case "LogActions":
                    string guid = FirstElement(operation, "guid").InnerText;
                    XmlElement list = FirstElement(operation, "actioncounts");
                    lock (actionCounts)
                    {
                        Dictionary<string, int> counts;
                        if (!actionCounts.TryGetValue(guid, out counts))
                            throw new ArgumentException("Unknown id " + guid + ".");
                        foreach (XmlNode node in list.ChildNodes)
                        {
                            XmlElement actionCount = node as XmlElement;
                            if (actionCount == null)
                                continue;
                            string name = FirstElement(actionCount, "Name").InnerText;
                            int count = int.Parse(FirstElement(actionCount, "Count").InnerText, CultureInfo.InvariantCulture);
                            int previous;
                            counts.TryGetValue(name, out previous);
                            counts[name] = previous + count;
                        }
                    }
                    return string.Format(CultureInfo.InvariantCulture, "<LogActionsResponse xmlns=\"{0}\" />", ServiceNamespace);

                default:
                    throw new InvalidOperationException("The stand-in does not serve " + operation.LocalName + ".");
            }
        }

        /// <summary>
        /// The first child element with the local name (any element when null).
        /// </summary>
        private static XmlElement FirstElement(XmlElement parent, string localName)
        {
            if (parent != null)
                foreach (XmlNode node in parent.ChildNodes)
                    if (node is XmlElement && (localName == null || node.LocalName == localName))
                        return (XmlElement)node;
            if (localName == null)
                return null;
            throw new ArgumentException("Missing element " + localName + ".");
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body>" +
                body + "</soap:Body></soap:Envelope>";
        }
    }
}
