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
    [System.Web.Services.WebServiceBindingAttribute(Name="LanguageServiceSoap", Namespace="http://www.vendor.example/")]
    public class LanguageService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public LanguageService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["LanguageServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/LanguageService.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetAllLanguage", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Language")]
        public Language[] GetAllLanguage() {
            object[] results = this.Invoke("GetAllLanguage", new object[0]);
            return ((Language[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllLanguage(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllLanguage", new object[0], callback, asyncState);
        }
        
        public Language[] EndGetAllLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Language[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetLanguage", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Language GetLanguage(string code) {
            object[] results = this.Invoke("GetLanguage", new object[] {
                        code});
            return ((Language)(results[0]));
        }
        
        public System.IAsyncResult BeginGetLanguage(string code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLanguage", new object[] {
                        code}, callback, asyncState);
        }
        
        public Language EndGetLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Language)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetAllCountry", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Country")]
        public Country[] GetAllCountry() {
            object[] results = this.Invoke("GetAllCountry", new object[0]);
            return ((Country[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllCountry(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllCountry", new object[0], callback, asyncState);
        }
        
        public Country[] EndGetAllCountry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Country[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetCountry", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Country GetCountry(string code) {
            object[] results = this.Invoke("GetCountry", new object[] {
                        code});
            return ((Country)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCountry(string code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCountry", new object[] {
                        code}, callback, asyncState);
        }
        
        public Country EndGetCountry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Country)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FaqServiceSoap", Namespace="http://www.vendor.example/")]
    public class FaqService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public FaqService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["FaqServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/FaqService.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetFaqEntries", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("FaqEntry")]
        public FaqEntry[] GetFaqEntries(OEM oem, Language language) {
            object[] results = this.Invoke("GetFaqEntries", new object[] {
                        oem,
                        language});
            return ((FaqEntry[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFaqEntries(OEM oem, Language language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFaqEntries", new object[] {
                        oem,
                        language}, callback, asyncState);
        }
        
        public FaqEntry[] EndGetFaqEntries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FaqEntry[])(results[0]));
        }
    }
}
