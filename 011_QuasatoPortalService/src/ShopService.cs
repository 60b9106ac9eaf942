namespace Quasato.Portal.Service {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Quasato.Portal.Object;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ShopServiceSoap", Namespace="http://www.mobileshop.example/")]
    public class ShopService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;

        public ShopService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["ShopServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                 this.Url = "http://localhost/WsDev/ShopService.asmx";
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetAllShopProductCategories", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetShopProducts", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetVisibleShopProducts", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetUpgrade", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetVisibleProductsByCategory", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetSupportedCurrencies", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetNewCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/AddProductToCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/RemoveProductFromCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/UpdateProductQuantity", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/ClearCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/DisposeCart", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/BeginTransaction", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/EndTransaction", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetShopBillingInformation", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetUserBills", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobileshop.example/GetUserProductInstances", RequestNamespace="http://www.mobileshop.example/", ResponseNamespace="http://www.mobileshop.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
