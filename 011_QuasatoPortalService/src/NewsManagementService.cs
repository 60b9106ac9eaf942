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
    [System.Web.Services.WebServiceBindingAttribute(Name="NewsManagementServiceSoap", Namespace="http://www.portal.example/")]
    public class NewsManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        /// <remarks/>
        public NewsManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["NewsManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/NewsManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/CreateNews", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateNews(Quasato.Portal.Object.OEM oem, string title, string summary, string content, System.DateTime date, Quasato.Portal.Object.NewsCategory category, Quasato.Portal.Object.Language language) {
            object[] results = this.Invoke("CreateNews", new object[] {
                        oem,
                        title,
                        summary,
                        content,
                        date,
                        category,
                        language});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateNews(Quasato.Portal.Object.OEM oem, string title, string summary, string content, System.DateTime date, Quasato.Portal.Object.NewsCategory category, Quasato.Portal.Object.Language language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateNews", new object[] {
                        oem,
                        title,
                        summary,
                        content,
                        date,
                        category,
                        language}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateNews(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/UpdateNews", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateNews(Quasato.Portal.Object.News n) {
            object[] results = this.Invoke("UpdateNews", new object[] {
                        n});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateNews(Quasato.Portal.Object.News n, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateNews", new object[] {
                        n}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateNews(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/DeleteNews", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteNews(Quasato.Portal.Object.News n) {
            object[] results = this.Invoke("DeleteNews", new object[] {
                        n});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteNews(Quasato.Portal.Object.News n, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteNews", new object[] {
                        n}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteNews(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/CreateNewsCategory", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateNewsCategory(string name) {
            object[] results = this.Invoke("CreateNewsCategory", new object[] {
                        name});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateNewsCategory(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateNewsCategory", new object[] {
                        name}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCreateNewsCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/UpdateNewsCategory", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateNewsCategory(Quasato.Portal.Object.NewsCategory nc) {
            object[] results = this.Invoke("UpdateNewsCategory", new object[] {
                        nc});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateNewsCategory(Quasato.Portal.Object.NewsCategory nc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateNewsCategory", new object[] {
                        nc}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateNewsCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/DeleteNewsCategory", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteNewsCategory(Quasato.Portal.Object.NewsCategory nc) {
            object[] results = this.Invoke("DeleteNewsCategory", new object[] {
                        nc});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteNewsCategory(Quasato.Portal.Object.NewsCategory nc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteNewsCategory", new object[] {
                        nc}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteNewsCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetNews", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.News GetNews(int id, Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetNews", new object[] {
                        id,
                        oem});
            return ((Quasato.Portal.Object.News)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetNews(int id, Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNews", new object[] {
                        id,
                        oem}, callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.News EndGetNews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.News)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/GetAllNewsCategory", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("NewsCategory")]
        public Quasato.Portal.Object.NewsCategory[] GetAllNewsCategory() {
            object[] results = this.Invoke("GetAllNewsCategory", new object[0]);
            return ((Quasato.Portal.Object.NewsCategory[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllNewsCategory(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllNewsCategory", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.NewsCategory[] EndGetAllNewsCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.NewsCategory[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.portal.example/SelectNews", RequestNamespace="http://www.portal.example/", ResponseNamespace="http://www.portal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("News")]
        public Quasato.Portal.Object.News[] SelectNews(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, Quasato.Portal.Object.NewsCategory category) {
            object[] results = this.Invoke("SelectNews", new object[] {
                        oem,
                        language,
                        category});
            return ((Quasato.Portal.Object.News[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSelectNews(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, Quasato.Portal.Object.NewsCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SelectNews", new object[] {
                        oem,
                        language,
                        category}, callback, asyncState);
        }
        
        /// <remarks/>
        public Quasato.Portal.Object.News[] EndSelectNews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.News[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.portal.example/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.portal.example/", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AuthHeader : System.Web.Services.Protocols.SoapHeader {
        
        private string authenticationKeyField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        public string AuthenticationKey {
            get {
                return this.authenticationKeyField;
            }
            set {
                this.authenticationKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}

#pragma warning restore 1591
