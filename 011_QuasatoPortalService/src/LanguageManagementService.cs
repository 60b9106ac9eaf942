#pragma warning disable 1591

namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Configuration;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LanguageManagementServiceSoap", Namespace="http://www.portal.example/")]
    public class LanguageManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        /// <remarks/>
        public LanguageManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["LanguageManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/LanguageManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/CreateLanguage", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateLanguage(string code, string name) {
            object[] results = this.Invoke("CreateLanguage", new object[] {
                        code,
                        name});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateLanguage(string code, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateLanguage", new object[] {
                        code,
                        name}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateLanguage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/UpdateLanguage", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateLanguage(Quasato.Portal.Object.Language l) {
            object[] results = this.Invoke("UpdateLanguage", new object[] {
                        l});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateLanguage(Quasato.Portal.Object.Language l, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateLanguage", new object[] {
                        l}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateLanguage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/DeleteLanguage", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLanguage(Quasato.Portal.Object.Language l) {
            object[] results = this.Invoke("DeleteLanguage", new object[] {
                        l});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteLanguage(Quasato.Portal.Object.Language l, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteLanguage", new object[] {
                        l}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteLanguage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/CreateCountry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateCountry(string code, string code3, short number, string name, decimal taxRate, string intraComPrefix, string intraComFormat) {
            object[] results = this.Invoke("CreateCountry", new object[] {
                        code,
                        code3,
                        number,
                        name,
                        taxRate,
                        intraComPrefix,
                        intraComFormat});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateCountry(string code, string code3, short number, string name, decimal taxRate, string intraComPrefix, string intraComFormat, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateCountry", new object[] {
                        code,
                        code3,
                        number,
                        name,
                        taxRate,
                        intraComPrefix,
                        intraComFormat}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateCountry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/UpdateCountry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateCountry(Quasato.Portal.Object.Country c) {
            object[] results = this.Invoke("UpdateCountry", new object[] {
                        c});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateCountry(Quasato.Portal.Object.Country c, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateCountry", new object[] {
                        c}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateCountry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/DeleteCountry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteCountry(Quasato.Portal.Object.Country c) {
            object[] results = this.Invoke("DeleteCountry", new object[] {
                        c});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteCountry(Quasato.Portal.Object.Country c, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteCountry", new object[] {
                        c}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteCountry(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetAllLanguage", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Language")]
        public Quasato.Portal.Object.Language[] GetAllLanguage() {
            object[] results = this.Invoke("GetAllLanguage", new object[0]);
            return ((Quasato.Portal.Object.Language[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllLanguage(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllLanguage", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.Language[] EndGetAllLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Language[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetLanguage", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.Language GetLanguage(string code) {
            object[] results = this.Invoke("GetLanguage", new object[] {
                        code});
            return ((Quasato.Portal.Object.Language)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLanguage(string code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLanguage", new object[] {
                        code}, callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.Language EndGetLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Language)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetAllCountry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Country")]
        public Quasato.Portal.Object.Country[] GetAllCountry() {
            object[] results = this.Invoke("GetAllCountry", new object[0]);
            return ((Quasato.Portal.Object.Country[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllCountry(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllCountry", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.Country[] EndGetAllCountry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Country[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetCountry", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.Country GetCountry(string code) {
            object[] results = this.Invoke("GetCountry", new object[] {
                        code});
            return ((Quasato.Portal.Object.Country)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCountry(string code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCountry", new object[] {
                        code}, callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.Country EndGetCountry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Country)(results[0]));
        }
    }
}

#pragma warning restore 1591
