namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="StatsServiceSoap", Namespace="http://www.melrarex.com/")]
    public class StatsService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public StatsService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["StatsServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/StatsService.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetNewId", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetNewId(int subProductId, int productId) {
            object[] results = this.Invoke("GetNewId", new object[] {
                        subProductId,
                        productId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNewId(int subProductId, int productId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewId", new object[] {
                        subProductId,
                        productId}, callback, asyncState);
        }
        
        public string EndGetNewId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/LogInfos", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogInfos(string guid, Quasato.Portal.Object.StatsClientInfoList infos) {
            this.Invoke("LogInfos", new object[] {
                        guid,
                        infos});
        }
        
        public System.IAsyncResult BeginLogInfos(string guid, Quasato.Portal.Object.StatsClientInfoList infos, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogInfos", new object[] {
                        guid,
                        infos}, callback, asyncState);
        }
        
        public void EndLogInfos(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/LogActions", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogActions(string guid, Quasato.Portal.Object.ActionCountList actioncounts) {
            this.Invoke("LogActions", new object[] {
                        guid,
                        actioncounts});
        }
        
        public System.IAsyncResult BeginLogActions(string guid, Quasato.Portal.Object.ActionCountList actioncounts, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogActions", new object[] {
                        guid,
                        actioncounts}, callback, asyncState);
        }
        
        public void EndLogActions(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
