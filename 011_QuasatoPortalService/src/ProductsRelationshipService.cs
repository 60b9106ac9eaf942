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
    [System.Web.Services.WebServiceBindingAttribute(Name="ProductsRelationshipServiceSoap", Namespace="http://www.shopvendor.example/")]
    public class ProductsRelationshipService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ProductsRelationshipService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["ProductsRelationshipServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/ProductsRelationshipService.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/GetProductsRelationships", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ProductsRelationship")]
        public ProductsRelationship[] GetProductsRelationships() {
            object[] results = this.Invoke("GetProductsRelationships", new object[0]);
            return ((ProductsRelationship[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductsRelationships(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductsRelationships", new object[0], callback, asyncState);
        }
        
        public ProductsRelationship[] EndGetProductsRelationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProductsRelationship[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/GetProductsRelationshipsByShopProduct", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ProductsRelationship")]
        public ProductsRelationship[] GetProductsRelationshipsByShopProduct(ShopProduct shopProduct) {
            object[] results = this.Invoke("GetProductsRelationshipsByShopProduct", new object[] {
                        shopProduct});
            return ((ProductsRelationship[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductsRelationshipsByShopProduct(ShopProduct shopProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductsRelationshipsByShopProduct", new object[] {
                        shopProduct}, callback, asyncState);
        }
        
        public ProductsRelationship[] EndGetProductsRelationshipsByShopProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProductsRelationship[])(results[0]));
        }
    }
}
