using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Quasato.WebServices.LicensesServer
{
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CheckLicensesItem {
        
        public string LicenseKey;
        
        public string HardwareId;

        public string Version;

        public System.DateTime Date;

        public string IpAddress;
        
        public CheckLicensesItem() : base()
        {
            
        }

        public CheckLicensesItem(string licenseKey, string hardwareId, DateTime date, string version, string ipAddress) : base()
        {
            this.LicenseKey = licenseKey;
            this.HardwareId = hardwareId;
            this.Version = version;
            this.Date = date;
            this.IpAddress = ipAddress;
        }

    }
}
