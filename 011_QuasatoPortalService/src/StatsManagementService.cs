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
    [System.Web.Services.WebServiceBindingAttribute(Name="StatsManagementServiceSoap", Namespace="http://www.melrarex.com/")]
    public class StatsManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private AuthHeader authHeaderValueField;

        public StatsManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["StatsManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/StatsManagementService.asmx";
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

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetActionPercentages", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ActionPercentage")]
        public Quasato.Portal.Object.ActionPercentage[] GetActionPercentages(Quasato.Portal.Object.SubProduct subProduct) {
            object[] results = this.Invoke("GetActionPercentages", new object[] {
                        subProduct});
            return ((Quasato.Portal.Object.ActionPercentage[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetActionPercentages(Quasato.Portal.Object.SubProduct subProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActionPercentages", new object[] {
                        subProduct}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ActionPercentage[] EndGetActionPercentages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ActionPercentage[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetActionCounts", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ActionCount")]
        public Quasato.Portal.Object.ActionCount[] GetActionCounts(Quasato.Portal.Object.SubProduct subProduct) {
            object[] results = this.Invoke("GetActionCounts", new object[] {
                        subProduct});
            return ((Quasato.Portal.Object.ActionCount[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetActionCounts(Quasato.Portal.Object.SubProduct subProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActionCounts", new object[] {
                        subProduct}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ActionCount[] EndGetActionCounts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ActionCount[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetStatsClients", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("StatsClient")]
        public Quasato.Portal.Object.StatsClient[] GetStatsClients(Quasato.Portal.Object.SubProduct subProduct) {
            object[] results = this.Invoke("GetStatsClients", new object[] {
                        subProduct});
            return ((Quasato.Portal.Object.StatsClient[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetStatsClients(Quasato.Portal.Object.SubProduct subProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStatsClients", new object[] {
                        subProduct}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.StatsClient[] EndGetStatsClients(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.StatsClient[])(results[0]));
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
