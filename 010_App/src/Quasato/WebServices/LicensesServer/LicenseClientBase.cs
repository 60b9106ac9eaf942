using System;

using App.Configuration;
using App.Contacts2;
using App.Obex;
using Quasato.WebServices.LicensesServer.Client;

namespace Quasato.WebServices.LicensesServer
{
    /// <summary>
    /// Base of the clients of the licence server: the product, its version, the server proxy
    /// reached at the given URL and the keys of the encrypted SOAP messages.
    /// </summary>
    public abstract class LicenseClientBase
    {
        private readonly ILogger logger;
        private readonly int productId;
        private readonly Version version;
        private readonly ILicensesServer server;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="serverUrl">URL of the licence server; empty for no server.</param>
        /// <param name="productId">Product whose values are stored.</param>
        /// <param name="version">Version of the product.</param>
        /// <param name="key">DES key of the SOAP messages, as hexadecimal bytes.</param>
        /// <param name="iv">DES IV of the SOAP messages, as hexadecimal bytes.</param>
        /// <param name="name">Name of the logger.</param>
        protected LicenseClientBase(string serverUrl, int productId, Version version, string key, string iv, string name)
        {
            this.logger = Log.GetLogger(name);
            this.productId = productId;
            this.version = version;

            EncryptSoapMessages.EncryptSoapMessagesKey = key;
            EncryptSoapMessages.EncryptSoapMessagesIV = iv;

            if (!String.IsNullOrEmpty(serverUrl))
            {
                this.server = new LicensesServerProxy(serverUrl);
            }
        }

        protected ILogger Logger
        {
            get { return logger; }
        }

        protected int ProductId
        {
            get { return productId; }
        }

        protected Version Version
        {
            get { return version; }
        }

        /// <summary>
        /// The licence server, or null when no URL was given.
        /// </summary>
        protected ILicensesServer Server
        {
            get { return server; }
        }

        /// <summary>
        /// Id of this computer given to the server. It is made once from the machine id and kept in
        /// the product's value store.
        /// </summary>
        protected string CachedHardwareId
        {
            get
            {
                string hardwareId = SerialPortWrapper.ReadStringValue(this.productId, "HID", "");
                if (String.IsNullOrEmpty(hardwareId))
                {
                    hardwareId = MachineLicense.GetMachineId().ToString("X16");
                    SerialPortWrapper.CheckStringValue(this.productId, "HID", hardwareId);
                }
                return hardwareId;
            }
        }
    }
}
