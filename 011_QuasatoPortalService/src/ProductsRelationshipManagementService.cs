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
    [System.Web.Services.WebServiceBindingAttribute(Name="ProductsRelationshipManagementServiceSoap", Namespace="http://www.shopvendor.example/")]
    public class ProductsRelationshipManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        public ProductsRelationshipManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["ProductsRelationshipManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/ProductsRelationshipManagementService.asmx";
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/CreateProductsRelationship", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void CreateProductsRelationship(ShopProduct shopProduct, SubProduct subProduct) {
            this.Invoke("CreateProductsRelationship", new object[] {
                        shopProduct,
                        subProduct});
        }
        
        public System.IAsyncResult BeginCreateProductsRelationship(ShopProduct shopProduct, SubProduct subProduct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateProductsRelationship", new object[] {
                        shopProduct,
                        subProduct}, callback, asyncState);
        }
        
        public void EndCreateProductsRelationship(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.shopvendor.example/DeleteProductsRelationship", RequestNamespace="http://www.shopvendor.example/", ResponseNamespace="http://www.shopvendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteProductsRelationship(ProductsRelationship pr) {
            this.Invoke("DeleteProductsRelationship", new object[] {
                        pr});
        }
        
        public System.IAsyncResult BeginDeleteProductsRelationship(ProductsRelationship pr, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteProductsRelationship", new object[] {
                        pr}, callback, asyncState);
        }
        
        public void EndDeleteProductsRelationship(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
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
