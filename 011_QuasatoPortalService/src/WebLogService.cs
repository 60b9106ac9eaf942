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
    [System.Web.Services.WebServiceBindingAttribute(Name="WebLogServiceSoap", Namespace="http://www.shopvendor.example/")]
    public class WebLogService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WebLogService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["WebLogServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/WebLogService.asmx";
            }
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
