namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using Quasato.Portal.Object;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebLogAdministrationServiceSoap", Namespace="http://www.shopvendor.example/")]
    public class WebLogAdministrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        public WebLogAdministrationService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["WebLogAdministrationServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/WebLogAdministrationService.asmx";
            }
        }
        
        public AuthHeader AuthHeaderValue {
            get {
                return this.authHeaderValueField;
            }
            set {
                this.authHeaderValueField = value;
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/GetWebLogs", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("WebLog")]
        public WebLog[] GetWebLogs() {
            object[] results = this.Invoke("GetWebLogs", new object[0]);
            return ((WebLog[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetWebLogs(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWebLogs", new object[0], callback, asyncState);
        }
        
        public WebLog[] EndGetWebLogs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WebLog[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/GetClientWebLogs", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("WebLog")]
        public WebLog[] GetClientWebLogs(string clientIPAddress) {
            object[] results = this.Invoke("GetClientWebLogs", new object[] {
                        clientIPAddress});
            return ((WebLog[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientWebLogs(string clientIPAddress, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientWebLogs", new object[] {
                        clientIPAddress}, callback, asyncState);
        }
        
        public WebLog[] EndGetClientWebLogs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WebLog[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/Log", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Log(int type, string clientIPAddress, string clientUserAgent, string message) {
            this.Invoke("Log", new object[] {
                        type,
                        clientIPAddress,
                        clientUserAgent,
                        message});
        }
        
        public System.IAsyncResult BeginLog(int type, string clientIPAddress, string clientUserAgent, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Log", new object[] {
                        type,
                        clientIPAddress,
                        clientUserAgent,
                        message}, callback, asyncState);
        }
        
        public void EndLog(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
