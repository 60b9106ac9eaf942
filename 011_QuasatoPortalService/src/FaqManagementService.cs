#pragma warning disable 1591

namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Configuration;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FaqManagementServiceSoap", Namespace="http://www.portal.example/")]
    public class FaqManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        /// <remarks/>
        public FaqManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["FaqManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/FaqManagementService.asmx";
            }
        }
        
        /// <remarks/>
        public AuthHeader AuthHeaderValue {
            get {
                return this.authHeaderValueField;
            }
            set {
                this.authHeaderValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/CreateFaqEntry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateFaqEntry(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, string question, string answer, int priority) {
            object[] results = this.Invoke("CreateFaqEntry", new object[] {
                        oem,
                        language,
                        question,
                        answer,
                        priority});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateFaqEntry(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, string question, string answer, int priority, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateFaqEntry", new object[] {
                        oem,
                        language,
                        question,
                        answer,
                        priority}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateFaqEntry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/UpdateFaqEntry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateFaqEntry(Quasato.Portal.Object.FaqEntry fe) {
            object[] results = this.Invoke("UpdateFaqEntry", new object[] {
                        fe});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateFaqEntry(Quasato.Portal.Object.FaqEntry fe, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateFaqEntry", new object[] {
                        fe}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateFaqEntry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/DeleteFaqEntry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFaqEntry(Quasato.Portal.Object.FaqEntry fe) {
            object[] results = this.Invoke("DeleteFaqEntry", new object[] {
                        fe});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteFaqEntry(Quasato.Portal.Object.FaqEntry fe, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteFaqEntry", new object[] {
                        fe}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteFaqEntry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetFaqEntries", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("FaqEntry")]
        public Quasato.Portal.Object.FaqEntry[] GetFaqEntries(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language) {
            object[] results = this.Invoke("GetFaqEntries", new object[] {
                        oem,
                        language});
            return ((Quasato.Portal.Object.FaqEntry[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFaqEntries(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFaqEntries", new object[] {
                        oem,
                        language}, callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.FaqEntry[] EndGetFaqEntries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.FaqEntry[])(results[0]));
        }
    }
}

#pragma warning restore 1591
