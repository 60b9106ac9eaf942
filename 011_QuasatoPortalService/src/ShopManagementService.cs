namespace Quasato.Portal.Service {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ShopManagementServiceSoap", Namespace="http://www.phoneshop.example/")]
    public class ShopManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        public ShopManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["ShopManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/ShopManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetAllShopProducts", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetAllShopProducts(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetAllShopProducts", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllShopProducts(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllShopProducts", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetAllShopProducts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopProductsByCategory", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetShopProductsByCategory(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopProductCategory category) {
            object[] results = this.Invoke("GetShopProductsByCategory", new object[] {
                        oem,
                        category});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopProductsByCategory(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopProductCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopProductsByCategory", new object[] {
                        oem,
                        category}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetShopProductsByCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/AddSupportedCurrency", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void AddSupportedCurrency(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.CurrencyCode currency) {
            this.Invoke("AddSupportedCurrency", new object[] {
                        oem,
                        currency});
        }
        
        public System.IAsyncResult BeginAddSupportedCurrency(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.CurrencyCode currency, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddSupportedCurrency", new object[] {
                        oem,
                        currency}, callback, asyncState);
        }
        
        public void EndAddSupportedCurrency(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/RemoveSupportedCurrency", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void RemoveSupportedCurrency(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.CurrencyCode currency) {
            this.Invoke("RemoveSupportedCurrency", new object[] {
                        oem,
                        currency});
        }
        
        public System.IAsyncResult BeginRemoveSupportedCurrency(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.CurrencyCode currency, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveSupportedCurrency", new object[] {
                        oem,
                        currency}, callback, asyncState);
        }
        
        public void EndRemoveSupportedCurrency(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopProductCategory", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void CreateShopProductCategory(string name) {
            this.Invoke("CreateShopProductCategory", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateShopProductCategory(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopProductCategory", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateShopProductCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopProductCategory", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateShopProductCategory(Quasato.Portal.Object.ShopProductCategory category) {
            this.Invoke("UpdateShopProductCategory", new object[] {
                        category});
        }
        
        public System.IAsyncResult BeginUpdateShopProductCategory(Quasato.Portal.Object.ShopProductCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopProductCategory", new object[] {
                        category}, callback, asyncState);
        }
        
        public void EndUpdateShopProductCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopProductCategory", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteShopProductCategory(Quasato.Portal.Object.ShopProductCategory category) {
            this.Invoke("DeleteShopProductCategory", new object[] {
                        category});
        }
        
        public System.IAsyncResult BeginDeleteShopProductCategory(Quasato.Portal.Object.ShopProductCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopProductCategory", new object[] {
                        category}, callback, asyncState);
        }
        
        public void EndDeleteShopProductCategory(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopProductCategoryName", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void CreateShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.Language l, string name) {
            this.Invoke("CreateShopProductCategoryName", new object[] {
                        category,
                        l,
                        name});
        }
        
        public System.IAsyncResult BeginCreateShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.Language l, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopProductCategoryName", new object[] {
                        category,
                        l,
                        name}, callback, asyncState);
        }
        
        public void EndCreateShopProductCategoryName(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopProductCategoryName", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.ShopProductCategoryName name) {
            this.Invoke("UpdateShopProductCategoryName", new object[] {
                        category,
                        name});
        }
        
        public System.IAsyncResult BeginUpdateShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.ShopProductCategoryName name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopProductCategoryName", new object[] {
                        category,
                        name}, callback, asyncState);
        }
        
        public void EndUpdateShopProductCategoryName(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopProductCategoryName", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.ShopProductCategoryName name) {
            this.Invoke("DeleteShopProductCategoryName", new object[] {
                        category,
                        name});
        }
        
        public System.IAsyncResult BeginDeleteShopProductCategoryName(Quasato.Portal.Object.ShopProductCategory category, Quasato.Portal.Object.ShopProductCategoryName name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopProductCategoryName", new object[] {
                        category,
                        name}, callback, asyncState);
        }
        
        public void EndDeleteShopProductCategoryName(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopProduct", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateShopProduct(Quasato.Portal.Object.OEM oem, string reference, string name, string logoUrl, string imageUrl, string demoUrl, string specsUrl, Quasato.Portal.Object.ShopProductCategory category, int priority, Quasato.Portal.Object.ShopProductType type, Quasato.Portal.Object.DeliveryType deliveryType) {
            this.Invoke("CreateShopProduct", new object[] {
                        oem,
                        reference,
                        name,
                        logoUrl,
                        imageUrl,
                        demoUrl,
                        specsUrl,
                        category,
                        priority,
                        type,
                        deliveryType});
        }
        
        public System.IAsyncResult BeginCreateShopProduct(Quasato.Portal.Object.OEM oem, string reference, string name, string logoUrl, string imageUrl, string demoUrl, string specsUrl, Quasato.Portal.Object.ShopProductCategory category, int priority, Quasato.Portal.Object.ShopProductType type, Quasato.Portal.Object.DeliveryType deliveryType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopProduct", new object[] {
                        oem,
                        reference,
                        name,
                        logoUrl,
                        imageUrl,
                        demoUrl,
                        specsUrl,
                        category,
                        priority,
                        type,
                        deliveryType}, callback, asyncState);
        }
        
        public void EndCreateShopProduct(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopProduct", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void UpdateShopProduct(Quasato.Portal.Object.ShopProduct sp) {
            this.Invoke("UpdateShopProduct", new object[] {
                        sp});
        }
        
        public System.IAsyncResult BeginUpdateShopProduct(Quasato.Portal.Object.ShopProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopProduct", new object[] {
                        sp}, callback, asyncState);
        }
        
        public void EndUpdateShopProduct(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopProduct", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteShopProduct(Quasato.Portal.Object.ShopProduct sp) {
            this.Invoke("DeleteShopProduct", new object[] {
                        sp});
        }
        
        public System.IAsyncResult BeginDeleteShopProduct(Quasato.Portal.Object.ShopProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopProduct", new object[] {
                        sp}, callback, asyncState);
        }
        
        public void EndDeleteShopProduct(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopProductDescription", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.Language language, string shortdesc, string longdesc) {
            this.Invoke("CreateShopProductDescription", new object[] {
                        sp,
                        language,
                        shortdesc,
                        longdesc});
        }
        
        public System.IAsyncResult BeginCreateShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.Language language, string shortdesc, string longdesc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopProductDescription", new object[] {
                        sp,
                        language,
                        shortdesc,
                        longdesc}, callback, asyncState);
        }
        
        public void EndCreateShopProductDescription(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopProductDescription", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductDescription desc) {
            this.Invoke("UpdateShopProductDescription", new object[] {
                        sp,
                        desc});
        }
        
        public System.IAsyncResult BeginUpdateShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductDescription desc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopProductDescription", new object[] {
                        sp,
                        desc}, callback, asyncState);
        }
        
        public void EndUpdateShopProductDescription(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopProductDescription", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductDescription desc) {
            this.Invoke("DeleteShopProductDescription", new object[] {
                        sp,
                        desc});
        }
        
        public System.IAsyncResult BeginDeleteShopProductDescription(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductDescription desc, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopProductDescription", new object[] {
                        sp,
                        desc}, callback, asyncState);
        }
        
        public void EndDeleteShopProductDescription(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopProductPrice", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.CurrencyCode currency, decimal price) {
            this.Invoke("CreateShopProductPrice", new object[] {
                        sp,
                        currency,
                        price});
        }
        
        public System.IAsyncResult BeginCreateShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.CurrencyCode currency, decimal price, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopProductPrice", new object[] {
                        sp,
                        currency,
                        price}, callback, asyncState);
        }
        
        public void EndCreateShopProductPrice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopProductPrice", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductPrice price) {
            this.Invoke("UpdateShopProductPrice", new object[] {
                        sp,
                        price});
        }
        
        public System.IAsyncResult BeginUpdateShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductPrice price, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopProductPrice", new object[] {
                        sp,
                        price}, callback, asyncState);
        }
        
        public void EndUpdateShopProductPrice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopProductPrice", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductPrice price) {
            this.Invoke("DeleteShopProductPrice", new object[] {
                        sp,
                        price});
        }
        
        public System.IAsyncResult BeginDeleteShopProductPrice(Quasato.Portal.Object.ShopProduct sp, Quasato.Portal.Object.ShopProductPrice price, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopProductPrice", new object[] {
                        sp,
                        price}, callback, asyncState);
        }
        
        public void EndDeleteShopProductPrice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopTransactions", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopTransaction")]
        public Quasato.Portal.Object.ShopTransaction[] GetShopTransactions(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetShopTransactions", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopTransaction[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopTransactions(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopTransactions", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopTransaction[] EndGetShopTransactions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopTransaction[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/ResetShopTransactionId", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ResetShopTransactionId() {
            this.Invoke("ResetShopTransactionId", new object[0]);
        }
        
        public System.IAsyncResult BeginResetShopTransactionId(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResetShopTransactionId", new object[0], callback, asyncState);
        }
        
        public void EndResetShopTransactionId(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopBills", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopBill")]
        public Quasato.Portal.Object.ShopBill[] GetShopBills(Quasato.Portal.Object.OEM oem, System.DateTime from, System.DateTime to) {
            object[] results = this.Invoke("GetShopBills", new object[] {
                        oem,
                        from,
                        to});
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopBills(Quasato.Portal.Object.OEM oem, System.DateTime from, System.DateTime to, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopBills", new object[] {
                        oem,
                        from,
                        to}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBill[] EndGetShopBills(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/SearchShopBills", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopBill")]
        public Quasato.Portal.Object.ShopBill[] SearchShopBills(Quasato.Portal.Object.OEM oem, string searchString) {
            object[] results = this.Invoke("SearchShopBills", new object[] {
                        oem,
                        searchString});
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        public System.IAsyncResult BeginSearchShopBills(Quasato.Portal.Object.OEM oem, string searchString, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchShopBills", new object[] {
                        oem,
                        searchString}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBill[] EndSearchShopBills(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopBill", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public Quasato.Portal.Object.ShopBill GetShopBill(int number, Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetShopBill", new object[] {
                        number,
                        oem});
            return ((Quasato.Portal.Object.ShopBill)(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopBill(int number, Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopBill", new object[] {
                        number,
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBill EndGetShopBill(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBill)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateShopBillingInformation", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateShopBillingInformation(Quasato.Portal.Object.OEM oem, string name, string address, string zip, string city, Quasato.Portal.Object.Country country, string phone, string fax, string email, string legals) {
            this.Invoke("CreateShopBillingInformation", new object[] {
                        oem,
                        name,
                        address,
                        zip,
                        city,
                        country,
                        phone,
                        fax,
                        email,
                        legals});
        }
        
        public System.IAsyncResult BeginCreateShopBillingInformation(Quasato.Portal.Object.OEM oem, string name, string address, string zip, string city, Quasato.Portal.Object.Country country, string phone, string fax, string email, string legals, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateShopBillingInformation", new object[] {
                        oem,
                        name,
                        address,
                        zip,
                        city,
                        country,
                        phone,
                        fax,
                        email,
                        legals}, callback, asyncState);
        }
        
        public void EndCreateShopBillingInformation(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateShopBillingInformation", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateShopBillingInformation(Quasato.Portal.Object.ShopBillingInformation info) {
            this.Invoke("UpdateShopBillingInformation", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginUpdateShopBillingInformation(Quasato.Portal.Object.ShopBillingInformation info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateShopBillingInformation", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndUpdateShopBillingInformation(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteShopBillingInformation", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteShopBillingInformation(Quasato.Portal.Object.ShopBillingInformation info) {
            this.Invoke("DeleteShopBillingInformation", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginDeleteShopBillingInformation(Quasato.Portal.Object.ShopBillingInformation info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteShopBillingInformation", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndDeleteShopBillingInformation(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetWPXTKeyInfos", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("WPXTKeyInfo")]
        public Quasato.Portal.Object.WPXTKeyInfo[] GetWPXTKeyInfos(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetWPXTKeyInfos", new object[] {
                        oem});
            return ((Quasato.Portal.Object.WPXTKeyInfo[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetWPXTKeyInfos(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWPXTKeyInfos", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.WPXTKeyInfo[] EndGetWPXTKeyInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.WPXTKeyInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateWPXTKeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void CreateWPXTKeyInfo(Quasato.Portal.Object.ShopProduct sp, int productId, int index, string prefix) {
            this.Invoke("CreateWPXTKeyInfo", new object[] {
                        sp,
                        productId,
                        index,
                        prefix});
        }
        
        public System.IAsyncResult BeginCreateWPXTKeyInfo(Quasato.Portal.Object.ShopProduct sp, int productId, int index, string prefix, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateWPXTKeyInfo", new object[] {
                        sp,
                        productId,
                        index,
                        prefix}, callback, asyncState);
        }
        
        public void EndCreateWPXTKeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateWPXTKeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void UpdateWPXTKeyInfo(Quasato.Portal.Object.WPXTKeyInfo info) {
            this.Invoke("UpdateWPXTKeyInfo", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginUpdateWPXTKeyInfo(Quasato.Portal.Object.WPXTKeyInfo info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateWPXTKeyInfo", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndUpdateWPXTKeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteWPXTKeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteWPXTKeyInfo(Quasato.Portal.Object.WPXTKeyInfo info) {
            this.Invoke("DeleteWPXTKeyInfo", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginDeleteWPXTKeyInfo(Quasato.Portal.Object.WPXTKeyInfo info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteWPXTKeyInfo", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndDeleteWPXTKeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetWP1KeyInfos", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("WP1KeyInfo")]
        public Quasato.Portal.Object.WP1KeyInfo[] GetWP1KeyInfos(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetWP1KeyInfos", new object[] {
                        oem});
            return ((Quasato.Portal.Object.WP1KeyInfo[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetWP1KeyInfos(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWP1KeyInfos", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.WP1KeyInfo[] EndGetWP1KeyInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.WP1KeyInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/CreateWP1KeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateWP1KeyInfo(Quasato.Portal.Object.ShopProduct sp, int param1, int param2, int index, string prefix) {
            this.Invoke("CreateWP1KeyInfo", new object[] {
                        sp,
                        param1,
                        param2,
                        index,
                        prefix});
        }
        
        public System.IAsyncResult BeginCreateWP1KeyInfo(Quasato.Portal.Object.ShopProduct sp, int param1, int param2, int index, string prefix, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateWP1KeyInfo", new object[] {
                        sp,
                        param1,
                        param2,
                        index,
                        prefix}, callback, asyncState);
        }
        
        public void EndCreateWP1KeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateWP1KeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateWP1KeyInfo(Quasato.Portal.Object.WP1KeyInfo info) {
            this.Invoke("UpdateWP1KeyInfo", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginUpdateWP1KeyInfo(Quasato.Portal.Object.WP1KeyInfo info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateWP1KeyInfo", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndUpdateWP1KeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DeleteWP1KeyInfo", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        public void DeleteWP1KeyInfo(Quasato.Portal.Object.WP1KeyInfo info) {
            this.Invoke("DeleteWP1KeyInfo", new object[] {
                        info});
        }
        
        public System.IAsyncResult BeginDeleteWP1KeyInfo(Quasato.Portal.Object.WP1KeyInfo info, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteWP1KeyInfo", new object[] {
                        info}, callback, asyncState);
        }
        
        public void EndDeleteWP1KeyInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetAllShopProductCategories", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProductCategory")]
        public Quasato.Portal.Object.ShopProductCategory[] GetAllShopProductCategories() {
            object[] results = this.Invoke("GetAllShopProductCategories", new object[0]);
            return ((Quasato.Portal.Object.ShopProductCategory[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllShopProductCategories(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllShopProductCategories", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProductCategory[] EndGetAllShopProductCategories(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProductCategory[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopProducts", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetShopProducts(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetShopProducts", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopProducts(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopProducts", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetShopProducts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetVisibleShopProducts", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetVisibleShopProducts(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetVisibleShopProducts", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVisibleShopProducts(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVisibleShopProducts", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetVisibleShopProducts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetUpgrade", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetUpgrade(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetUpgrade", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpgrade(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUpgrade", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetUpgrade(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetVisibleProductsByCategory", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProduct")]
        public Quasato.Portal.Object.ShopProduct[] GetVisibleProductsByCategory(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopProductCategory category) {
            object[] results = this.Invoke("GetVisibleProductsByCategory", new object[] {
                        oem,
                        category});
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVisibleProductsByCategory(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopProductCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVisibleProductsByCategory", new object[] {
                        oem,
                        category}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProduct[] EndGetVisibleProductsByCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProduct[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetSupportedCurrencies", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CurrencyCode", IsNullable=false)]
        public Quasato.Portal.Object.CurrencyCode[] GetSupportedCurrencies(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetSupportedCurrencies", new object[] {
                        oem});
            return ((Quasato.Portal.Object.CurrencyCode[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSupportedCurrencies(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSupportedCurrencies", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.CurrencyCode[] EndGetSupportedCurrencies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.CurrencyCode[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetNewCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.ShopCart GetNewCart(double duration) {
            object[] results = this.Invoke("GetNewCart", new object[] {
                        duration});
            return ((Quasato.Portal.Object.ShopCart)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNewCart(double duration, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewCart", new object[] {
                        duration}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopCart EndGetNewCart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopCart)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.ShopCart GetCart(string cartId) {
            object[] results = this.Invoke("GetCart", new object[] {
                        cartId});
            return ((Quasato.Portal.Object.ShopCart)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCart(string cartId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCart", new object[] {
                        cartId}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopCart EndGetCart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopCart)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/AddProductToCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddProductToCart(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product, int quantity, string data) {
            object[] results = this.Invoke("AddProductToCart", new object[] {
                        cart,
                        product,
                        quantity,
                        data});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginAddProductToCart(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product, int quantity, string data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddProductToCart", new object[] {
                        cart,
                        product,
                        quantity,
                        data}, callback, asyncState);
        }
        
        public bool EndAddProductToCart(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/RemoveProductFromCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveProductFromCart(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product) {
            this.Invoke("RemoveProductFromCart", new object[] {
                        cart,
                        product});
        }
        
        public System.IAsyncResult BeginRemoveProductFromCart(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveProductFromCart", new object[] {
                        cart,
                        product}, callback, asyncState);
        }
        
        public void EndRemoveProductFromCart(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/UpdateProductQuantity", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateProductQuantity(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product, int quantity) {
            this.Invoke("UpdateProductQuantity", new object[] {
                        cart,
                        product,
                        quantity});
        }
        
        public System.IAsyncResult BeginUpdateProductQuantity(Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.ShopProduct product, int quantity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateProductQuantity", new object[] {
                        cart,
                        product,
                        quantity}, callback, asyncState);
        }
        
        public void EndUpdateProductQuantity(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/ClearCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearCart(Quasato.Portal.Object.ShopCart cart) {
            this.Invoke("ClearCart", new object[] {
                        cart});
        }
        
        public System.IAsyncResult BeginClearCart(Quasato.Portal.Object.ShopCart cart, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClearCart", new object[] {
                        cart}, callback, asyncState);
        }
        
        public void EndClearCart(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/DisposeCart", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DisposeCart(Quasato.Portal.Object.ShopCart cart) {
            this.Invoke("DisposeCart", new object[] {
                        cart});
        }
        
        public System.IAsyncResult BeginDisposeCart(Quasato.Portal.Object.ShopCart cart, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DisposeCart", new object[] {
                        cart}, callback, asyncState);
        }
        
        public void EndDisposeCart(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/BeginTransaction", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.ShopTransaction BeginTransaction(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.CurrencyCode currency, string transactionData) {
            object[] results = this.Invoke("BeginTransaction", new object[] {
                        oem,
                        cart,
                        currency,
                        transactionData});
            return ((Quasato.Portal.Object.ShopTransaction)(results[0]));
        }
        
        public System.IAsyncResult BeginBeginTransaction(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.ShopCart cart, Quasato.Portal.Object.CurrencyCode currency, string transactionData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BeginTransaction", new object[] {
                        oem,
                        cart,
                        currency,
                        transactionData}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopTransaction EndBeginTransaction(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopTransaction)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/EndTransaction", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.ShopBill EndTransaction(string transactionData) {
            object[] results = this.Invoke("EndTransaction", new object[] {
                        transactionData});
            return ((Quasato.Portal.Object.ShopBill)(results[0]));
        }
        
        public System.IAsyncResult BeginEndTransaction(string transactionData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EndTransaction", new object[] {
                        transactionData}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBill EndEndTransaction(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBill)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetShopBillingInformation", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.ShopBillingInformation GetShopBillingInformation(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetShopBillingInformation", new object[] {
                        oem});
            return ((Quasato.Portal.Object.ShopBillingInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginGetShopBillingInformation(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetShopBillingInformation", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBillingInformation EndGetShopBillingInformation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBillingInformation)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetUserBills", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopBill")]
        public Quasato.Portal.Object.ShopBill[] GetUserBills() {
            object[] results = this.Invoke("GetUserBills", new object[0]);
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserBills(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserBills", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopBill[] EndGetUserBills(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopBill[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.phoneshop.example/GetUserProductInstances", RequestNamespace="http://www.phoneshop.example/", ResponseNamespace="http://www.phoneshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ShopProductInstance")]
        public Quasato.Portal.Object.ShopProductInstance[] GetUserProductInstances() {
            object[] results = this.Invoke("GetUserProductInstances", new object[0]);
            return ((Quasato.Portal.Object.ShopProductInstance[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserProductInstances(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserProductInstances", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.ShopProductInstance[] EndGetUserProductInstances(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ShopProductInstance[])(results[0]));
        }
    }
}
