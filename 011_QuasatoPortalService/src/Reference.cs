namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserManagementServiceSoap", Namespace="http://www.mobilecare.example/")]
    public class UserManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private AuthHeader authHeaderValueField;

        public UserManagementService()
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["UserManagementServiceUrl"];
            if ((url != null))
            {
                this.Url = url;
            }
            else
            {
                this.Url = "http://localhost/WSDev/UserManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/CreateUser", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateUser(string email, string password, Quasato.Portal.Object.Role role, Quasato.Portal.Object.OEM oem) {
            this.Invoke("CreateUser", new object[] {
                        email,
                        password,
                        role,
                        oem});
        }
        
        public System.IAsyncResult BeginCreateUser(string email, string password, Quasato.Portal.Object.Role role, Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateUser", new object[] {
                        email,
                        password,
                        role,
                        oem}, callback, asyncState);
        }
        
        public void EndCreateUser(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetUsersByOEM", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("User")]
        public Quasato.Portal.Object.User[] GetUsersByOEM(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetUsersByOEM", new object[] {
                        oem});
            return ((Quasato.Portal.Object.User[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUsersByOEM(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUsersByOEM", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.User[] EndGetUsersByOEM(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.User[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetUserInfosByOEM", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("UserInfo")]
        public Quasato.Portal.Object.UserInfo[] GetUserInfosByOEM(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetUserInfosByOEM", new object[] {
                        oem});
            return ((Quasato.Portal.Object.UserInfo[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserInfosByOEM(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserInfosByOEM", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.UserInfo[] EndGetUserInfosByOEM(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.UserInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/DeleteUser", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteUser(Quasato.Portal.Object.User u) {
            this.Invoke("DeleteUser", new object[] {
                        u});
        }
        
        public System.IAsyncResult BeginDeleteUser(Quasato.Portal.Object.User u, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteUser", new object[] {
                        u}, callback, asyncState);
        }
        
        public void EndDeleteUser(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/UpdateUser", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateUser(Quasato.Portal.Object.User u) {
            this.Invoke("UpdateUser", new object[] {
                        u});
        }
        
        public System.IAsyncResult BeginUpdateUser(Quasato.Portal.Object.User u, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUser", new object[] {
                        u}, callback, asyncState);
        }
        
        public void EndUpdateUser(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetRolesByOEM", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Role")]
        public Quasato.Portal.Object.Role[] GetRolesByOEM(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetRolesByOEM", new object[] {
                        oem});
            return ((Quasato.Portal.Object.Role[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetRolesByOEM(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRolesByOEM", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Role[] EndGetRolesByOEM(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Role[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/CreateRole", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateRole(string name, Quasato.Portal.Object.OEM oem) {
            this.Invoke("CreateRole", new object[] {
                        name,
                        oem});
        }
        
        public System.IAsyncResult BeginCreateRole(string name, Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateRole", new object[] {
                        name,
                        oem}, callback, asyncState);
        }
        
        public void EndCreateRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/UpdateRole", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateRole(Quasato.Portal.Object.Role r) {
            this.Invoke("UpdateRole", new object[] {
                        r});
        }
        
        public System.IAsyncResult BeginUpdateRole(Quasato.Portal.Object.Role r, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateRole", new object[] {
                        r}, callback, asyncState);
        }
        
        public void EndUpdateRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/DeleteRole", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteRole(Quasato.Portal.Object.Role r) {
            this.Invoke("DeleteRole", new object[] {
                        r});
        }
        
        public System.IAsyncResult BeginDeleteRole(Quasato.Portal.Object.Role r, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteRole", new object[] {
                        r}, callback, asyncState);
        }
        
        public void EndDeleteRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetDefaultRole", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.Role GetDefaultRole(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetDefaultRole", new object[] {
                        oem});
            return ((Quasato.Portal.Object.Role)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDefaultRole(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDefaultRole", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Role EndGetDefaultRole(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Role)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/SetDefaultRole", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDefaultRole(Quasato.Portal.Object.Role r) {
            this.Invoke("SetDefaultRole", new object[] {
                        r});
        }
        
        public System.IAsyncResult BeginSetDefaultRole(Quasato.Portal.Object.Role r, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDefaultRole", new object[] {
                        r}, callback, asyncState);
        }
        
        public void EndSetDefaultRole(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/AddPermission", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddPermission(Quasato.Portal.Object.Role r, Quasato.Portal.Object.Permission p) {
            this.Invoke("AddPermission", new object[] {
                        r,
                        p});
        }
        
        public System.IAsyncResult BeginAddPermission(Quasato.Portal.Object.Role r, Quasato.Portal.Object.Permission p, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddPermission", new object[] {
                        r,
                        p}, callback, asyncState);
        }
        
        public void EndAddPermission(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/RemovePermission", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemovePermission(Quasato.Portal.Object.Role r, Quasato.Portal.Object.Permission p) {
            this.Invoke("RemovePermission", new object[] {
                        r,
                        p});
        }
        
        public System.IAsyncResult BeginRemovePermission(Quasato.Portal.Object.Role r, Quasato.Portal.Object.Permission p, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemovePermission", new object[] {
                        r,
                        p}, callback, asyncState);
        }
        
        public void EndRemovePermission(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SupportManagementServiceSoap", Namespace="http://www.mobilecare.example/")]
    public class SupportManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private AuthHeader authHeaderValueField;

        public SupportManagementService()
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["SupportManagementServiceUrl"];
            if ((url != null))
            {
                this.Url = url;
            }
            else
            {
                this.Url = "http://localhost/WsDev/SupportManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetFilteredSupportRequests", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("SupportRequest")]
        public Quasato.Portal.Object.SupportRequest[] GetFilteredSupportRequests(Quasato.Portal.Object.OEM oem, int day, int month, int year, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> handled) {
            object[] results = this.Invoke("GetFilteredSupportRequests", new object[] {
                        oem,
                        day,
                        month,
                        year,
                        handled});
            return ((Quasato.Portal.Object.SupportRequest[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFilteredSupportRequests(Quasato.Portal.Object.OEM oem, int day, int month, int year, System.Nullable<bool> handled, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFilteredSupportRequests", new object[] {
                        oem,
                        day,
                        month,
                        year,
                        handled}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.SupportRequest[] EndGetFilteredSupportRequests(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.SupportRequest[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/UpdateSupportRequest", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSupportRequest(Quasato.Portal.Object.SupportRequest sr) {
            this.Invoke("UpdateSupportRequest", new object[] {
                        sr});
        }
        
        public System.IAsyncResult BeginUpdateSupportRequest(Quasato.Portal.Object.SupportRequest sr, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSupportRequest", new object[] {
                        sr}, callback, asyncState);
        }
        
        public void EndUpdateSupportRequest(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/DeleteSupportRequest", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSupportRequest(Quasato.Portal.Object.SupportRequest sr) {
            this.Invoke("DeleteSupportRequest", new object[] {
                        sr});
        }
        
        public System.IAsyncResult BeginDeleteSupportRequest(Quasato.Portal.Object.SupportRequest sr, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteSupportRequest", new object[] {
                        sr}, callback, asyncState);
        }
        
        public void EndDeleteSupportRequest(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/SendSupportRequest", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.SupportRequest SendSupportRequest(string productInstanceId, int subProductId, int productId, int osId, string languageCode, int userInfoId, int deviceId, string manufacturerName, string deviceName, int ctId, string provider, string userAgent, string question) {
            object[] results = this.Invoke("SendSupportRequest", new object[] {
                        productInstanceId,
                        subProductId,
                        productId,
                        osId,
                        languageCode,
                        userInfoId,
                        deviceId,
                        manufacturerName,
                        deviceName,
                        ctId,
                        provider,
                        userAgent,
                        question});
            return ((Quasato.Portal.Object.SupportRequest)(results[0]));
        }
        
        public System.IAsyncResult BeginSendSupportRequest(string productInstanceId, int subProductId, int productId, int osId, string languageCode, int userInfoId, int deviceId, string manufacturerName, string deviceName, int ctId, string provider, string userAgent, string question, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendSupportRequest", new object[] {
                        productInstanceId,
                        subProductId,
                        productId,
                        osId,
                        languageCode,
                        userInfoId,
                        deviceId,
                        manufacturerName,
                        deviceName,
                        ctId,
                        provider,
                        userAgent,
                        question}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.SupportRequest EndSendSupportRequest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.SupportRequest)(results[0]));
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NewsServiceSoap", Namespace="http://www.mobilecare.example/")]
    public class NewsService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public NewsService()
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["NewsServiceUrl"];
            if ((url != null))
            {
                this.Url = url;
            }
            else
            {
                this.Url = "http://localhost/WsDev/NewsService.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetNews", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.News GetNews(int id, Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetNews", new object[] {
                        id,
                        oem});
            return ((Quasato.Portal.Object.News)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNews(int id, Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNews", new object[] {
                        id,
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.News EndGetNews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.News)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/GetAllNewsCategory", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("NewsCategory")]
        public Quasato.Portal.Object.NewsCategory[] GetAllNewsCategory() {
            object[] results = this.Invoke("GetAllNewsCategory", new object[0]);
            return ((Quasato.Portal.Object.NewsCategory[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllNewsCategory(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllNewsCategory", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.NewsCategory[] EndGetAllNewsCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.NewsCategory[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.mobilecare.example/SelectNews", RequestNamespace="http://www.mobilecare.example/", ResponseNamespace="http://www.mobilecare.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("News")]
        public Quasato.Portal.Object.News[] SelectNews(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, Quasato.Portal.Object.NewsCategory category) {
            object[] results = this.Invoke("SelectNews", new object[] {
                        oem,
                        language,
                        category});
            return ((Quasato.Portal.Object.News[])(results[0]));
        }
        
        public System.IAsyncResult BeginSelectNews(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Language language, Quasato.Portal.Object.NewsCategory category, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SelectNews", new object[] {
                        oem,
                        language,
                        category}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.News[] EndSelectNews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.News[])(results[0]));
        }
    }
}
