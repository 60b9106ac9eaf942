using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Quasato.WebServices.LicensesServer
{
    /// <summary>
    /// Internal representation of a Check Usage Response on the Server.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CheckUsagesItem {

        public string IdentifierValue;

        public string HardwareIdValue;

        public int UsageIdValue;

        public string VersionValue;

        public DateTime DateValue;
        
        public string IpAddressValue;

        public int ProductId;


        public string Identifier
        {
            get
            {
                return this.IdentifierValue;
            }
        }

        public string HardwareId
        {
            get
            {
                return this.HardwareIdValue;
            }
        }

        public int UsageId
        {
            get
            {
                return this.UsageIdValue;
            }
        }

        public string Version
        {
            get
            {
                return this.VersionValue;
            }
        }

        public DateTime Date
        {
            get
            {
                return this.DateValue;
            }
        }

        public string IpAddress
        {
            get
            {
                return this.IpAddressValue;
            }
        }
        
        public CheckUsagesItem():base()
        {
            
        }

        public CheckUsagesItem(string identifier, string hardwareId, int usageId, DateTime date, string version, string ipAddress, int productId)
            : base()
        {
            this.IdentifierValue = identifier;
            this.HardwareIdValue = hardwareId;
            this.UsageIdValue = usageId;
            this.VersionValue = version;
            this.DateValue = date;
            this.IpAddressValue = ipAddress;
            ProductId = productId;
        }
    }
}
