namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Quasato.Portal.Object;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CompatibilityListManagementServiceSoap", Namespace="http://www.devicelist.example/")]
    public class CompatibilityListManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        public CompatibilityListManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["CompatibilityListManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/CompatibilityListManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateManufacturer(string name) {
            object[] results = this.Invoke("CreateManufacturer", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateManufacturer(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateManufacturer", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateManufacturer(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateManufacturer(Manufacturer manufacturer) {
            object[] results = this.Invoke("UpdateManufacturer", new object[] {
                        manufacturer});
        }
        
        public System.IAsyncResult BeginUpdateManufacturer(Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateManufacturer", new object[] {
                        manufacturer}, callback, asyncState);
        }
        
        public void EndUpdateManufacturer(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteManufacturer(Manufacturer manufacturer) {
            object[] results = this.Invoke("DeleteManufacturer", new object[] {
                        manufacturer});
        }
        
        public System.IAsyncResult BeginDeleteManufacturer(Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteManufacturer", new object[] {
                        manufacturer}, callback, asyncState);
        }
        
        public void EndDeleteManufacturer(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddManufacturerAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddManufacturerAlias(Manufacturer manufacturer, string alias) {
            object[] results = this.Invoke("AddManufacturerAlias", new object[] {
                        manufacturer,
                        alias});
        }
        
        public System.IAsyncResult BeginAddManufacturerAlias(Manufacturer manufacturer, string alias, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddManufacturerAlias", new object[] {
                        manufacturer,
                        alias}, callback, asyncState);
        }
        
        public void EndAddManufacturerAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveManufacturerAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveManufacturerAlias(Manufacturer manufacturer, string alias) {
            object[] results = this.Invoke("RemoveManufacturerAlias", new object[] {
                        manufacturer,
                        alias});
        }
        
        public System.IAsyncResult BeginRemoveManufacturerAlias(Manufacturer manufacturer, string alias, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveManufacturerAlias", new object[] {
                        manufacturer,
                        alias}, callback, asyncState);
        }
        
        public void EndRemoveManufacturerAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateConnectionType(string name) {
            object[] results = this.Invoke("CreateConnectionType", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateConnectionType(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateConnectionType", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateConnectionType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateConnectionType(ConnectionType ct) {
            object[] results = this.Invoke("UpdateConnectionType", new object[] {
                        ct});
        }
        
        public System.IAsyncResult BeginUpdateConnectionType(ConnectionType ct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateConnectionType", new object[] {
                        ct}, callback, asyncState);
        }
        
        public void EndUpdateConnectionType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteConnectionType(ConnectionType ct) {
            object[] results = this.Invoke("DeleteConnectionType", new object[] {
                        ct});
        }
        
        public System.IAsyncResult BeginDeleteConnectionType(ConnectionType ct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteConnectionType", new object[] {
                        ct}, callback, asyncState);
        }
        
        public void EndDeleteConnectionType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateDeviceType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateDeviceType(string name) {
            object[] results = this.Invoke("CreateDeviceType", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateDeviceType(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDeviceType", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateDeviceType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateDeviceType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDeviceType(DeviceType dt) {
            object[] results = this.Invoke("UpdateDeviceType", new object[] {
                        dt});
        }
        
        public System.IAsyncResult BeginUpdateDeviceType(DeviceType dt, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDeviceType", new object[] {
                        dt}, callback, asyncState);
        }
        
        public void EndUpdateDeviceType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteDeviceType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDeviceType(DeviceType dt) {
            object[] results = this.Invoke("DeleteDeviceType", new object[] {
                        dt});
        }
        
        public System.IAsyncResult BeginDeleteDeviceType(DeviceType dt, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDeviceType", new object[] {
                        dt}, callback, asyncState);
        }
        
        public void EndDeleteDeviceType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateVersion", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateVersion(string name, System.DateTime date, bool isRelease, bool isOfficial, Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("CreateVersion", new object[] {
                        name,
                        date,
                        isRelease,
                        isOfficial,
                        sp});
        }
        
        public System.IAsyncResult BeginCreateVersion(string name, System.DateTime date, bool isRelease, bool isOfficial, Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateVersion", new object[] {
                        name,
                        date,
                        isRelease,
                        isOfficial,
                        sp}, callback, asyncState);
        }
        
        public void EndCreateVersion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateVersion", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateVersion(Version version) {
            object[] results = this.Invoke("UpdateVersion", new object[] {
                        version});
        }
        
        public System.IAsyncResult BeginUpdateVersion(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateVersion", new object[] {
                        version}, callback, asyncState);
        }
        
        public void EndUpdateVersion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteVersion", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteVersion(Version version) {
            object[] results = this.Invoke("DeleteVersion", new object[] {
                        version});
        }
        
        public System.IAsyncResult BeginDeleteVersion(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteVersion", new object[] {
                        version}, callback, asyncState);
        }
        
        public void EndDeleteVersion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Functionality")]
        public Functionality[] GetAllFunctionality() {
            object[] results = this.Invoke("GetAllFunctionality", new object[0]);
            return ((Functionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllFunctionality(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllFunctionality", new object[0], callback, asyncState);
        }
        
        public Functionality[] EndGetAllFunctionality(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Functionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateFunctionality(string name) {
            object[] results = this.Invoke("CreateFunctionality", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateFunctionality(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateFunctionality", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateFunctionality(Functionality f) {
            object[] results = this.Invoke("UpdateFunctionality", new object[] {
                        f});
        }
        
        public System.IAsyncResult BeginUpdateFunctionality(Functionality f, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateFunctionality", new object[] {
                        f}, callback, asyncState);
        }
        
        public void EndUpdateFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFunctionality(Functionality f) {
            object[] results = this.Invoke("DeleteFunctionality", new object[] {
                        f});
        }
        
        public System.IAsyncResult BeginDeleteFunctionality(Functionality f, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteFunctionality", new object[] {
                        f}, callback, asyncState);
        }
        
        public void EndDeleteFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateDevice(string name, bool isReference, bool isVisible, bool atHome, string comment, Manufacturer manufacturer, DeviceType deviceType, Device reference, string docLink, System.DateTime releaseDate, [System.Xml.Serialization.XmlArrayItemAttribute("ConnectionType")] ConnectionType[] availableConnections) {
            object[] results = this.Invoke("CreateDevice", new object[] {
                        name,
                        isReference,
                        isVisible,
                        atHome,
                        comment,
                        manufacturer,
                        deviceType,
                        reference,
                        docLink,
                        releaseDate,
                        availableConnections});
        }
        
        public System.IAsyncResult BeginCreateDevice(string name, bool isReference, bool isVisible, bool atHome, string comment, Manufacturer manufacturer, DeviceType deviceType, Device reference, string docLink, System.DateTime releaseDate, ConnectionType[] availableConnections, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDevice", new object[] {
                        name,
                        isReference,
                        isVisible,
                        atHome,
                        comment,
                        manufacturer,
                        deviceType,
                        reference,
                        docLink,
                        releaseDate,
                        availableConnections}, callback, asyncState);
        }
        
        public void EndCreateDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDevice(Device device) {
            object[] results = this.Invoke("UpdateDevice", new object[] {
                        device});
        }
        
        public System.IAsyncResult BeginUpdateDevice(Device device, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDevice", new object[] {
                        device}, callback, asyncState);
        }
        
        public void EndUpdateDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDevice(Device device) {
            object[] results = this.Invoke("DeleteDevice", new object[] {
                        device});
        }
        
        public System.IAsyncResult BeginDeleteDevice(Device device, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDevice", new object[] {
                        device}, callback, asyncState);
        }
        
        public void EndDeleteDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddDeviceAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddDeviceAlias(Device device, string alias) {
            object[] results = this.Invoke("AddDeviceAlias", new object[] {
                        device,
                        alias});
        }
        
        public System.IAsyncResult BeginAddDeviceAlias(Device device, string alias, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddDeviceAlias", new object[] {
                        device,
                        alias}, callback, asyncState);
        }
        
        public void EndAddDeviceAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveDeviceAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveDeviceAlias(Device device, string alias) {
            object[] results = this.Invoke("RemoveDeviceAlias", new object[] {
                        device,
                        alias});
        }
        
        public System.IAsyncResult BeginRemoveDeviceAlias(Device device, string alias, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveDeviceAlias", new object[] {
                        device,
                        alias}, callback, asyncState);
        }
        
        public void EndRemoveDeviceAlias(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddAvailableConnection", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAvailableConnection(Device device, ConnectionType connectionType) {
            object[] results = this.Invoke("AddAvailableConnection", new object[] {
                        device,
                        connectionType});
        }
        
        public System.IAsyncResult BeginAddAvailableConnection(Device device, ConnectionType connectionType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAvailableConnection", new object[] {
                        device,
                        connectionType}, callback, asyncState);
        }
        
        public void EndAddAvailableConnection(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveAvailableConnection", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveAvailableConnection(Device device, ConnectionType connectionType) {
            object[] results = this.Invoke("RemoveAvailableConnection", new object[] {
                        device,
                        connectionType});
        }
        
        public System.IAsyncResult BeginRemoveAvailableConnection(Device device, ConnectionType connectionType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveAvailableConnection", new object[] {
                        device,
                        connectionType}, callback, asyncState);
        }
        
        public void EndRemoveAvailableConnection(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetFirmwares", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Firmware")]
        public Firmware[] GetFirmwares(Device d) {
            object[] results = this.Invoke("GetFirmwares", new object[] {
                        d});
            return ((Firmware[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFirmwares(Device d, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFirmwares", new object[] {
                        d}, callback, asyncState);
        }
        
        public Firmware[] EndGetFirmwares(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Firmware[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateFirmware", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateFirmware(Device d, string name) {
            object[] results = this.Invoke("CreateFirmware", new object[] {
                        d,
                        name});
        }
        
        public System.IAsyncResult BeginCreateFirmware(Device d, string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateFirmware", new object[] {
                        d,
                        name}, callback, asyncState);
        }
        
        public void EndCreateFirmware(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateFirmware", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateFirmware(Firmware f) {
            object[] results = this.Invoke("UpdateFirmware", new object[] {
                        f});
        }
        
        public System.IAsyncResult BeginUpdateFirmware(Firmware f, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateFirmware", new object[] {
                        f}, callback, asyncState);
        }
        
        public void EndUpdateFirmware(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteFirmware", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteFirmware(Firmware f) {
            object[] results = this.Invoke("DeleteFirmware", new object[] {
                        f});
        }
        
        public System.IAsyncResult BeginDeleteFirmware(Firmware f, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteFirmware", new object[] {
                        f}, callback, asyncState);
        }
        
        public void EndDeleteFirmware(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/SetCompatibility", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetCompatibility(Device device, ConnectionType connectionType, Functionality functionality, Version version, CompatibilityValue value, string comment, Firmware firmware) {
            object[] results = this.Invoke("SetCompatibility", new object[] {
                        device,
                        connectionType,
                        functionality,
                        version,
                        value,
                        comment,
                        firmware});
        }
        
        public System.IAsyncResult BeginSetCompatibility(Device device, ConnectionType connectionType, Functionality functionality, Version version, CompatibilityValue value, string comment, Firmware firmware, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetCompatibility", new object[] {
                        device,
                        connectionType,
                        functionality,
                        version,
                        value,
                        comment,
                        firmware}, callback, asyncState);
        }
        
        public void EndSetCompatibility(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetCompatibilities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CompatibilityResult")]
        public CompatibilityResult[] GetCompatibilities([System.Xml.Serialization.XmlArrayItemAttribute("Device")] Device[] deviceList, [System.Xml.Serialization.XmlArrayItemAttribute("Functionality")] Functionality[] functionalityList, Version version, bool deducted, bool onlyOfficial) {
            object[] results = this.Invoke("GetCompatibilities", new object[] {
                        deviceList,
                        functionalityList,
                        version,
                        deducted,
                        onlyOfficial});
            return ((CompatibilityResult[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetCompatibilities(Device[] deviceList, Functionality[] functionalityList, Version version, bool deducted, bool onlyOfficial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCompatibilities", new object[] {
                        deviceList,
                        functionalityList,
                        version,
                        deducted,
                        onlyOfficial}, callback, asyncState);
        }
        
        public CompatibilityResult[] EndGetCompatibilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompatibilityResult[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetDeviceCompatibilities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CompatibilityResult")]
        public CompatibilityResult[] GetDeviceCompatibilities(Device device, ConnectionType connectionType, [System.Xml.Serialization.XmlArrayItemAttribute("Functionality")] Functionality[] functionalityList, Version version, bool deducted, bool onlyOfficial) {
            object[] results = this.Invoke("GetDeviceCompatibilities", new object[] {
                        device,
                        connectionType,
                        functionalityList,
                        version,
                        deducted,
                        onlyOfficial});
            return ((CompatibilityResult[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetDeviceCompatibilities(Device device, ConnectionType connectionType, Functionality[] functionalityList, Version version, bool deducted, bool onlyOfficial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDeviceCompatibilities", new object[] {
                        device,
                        connectionType,
                        functionalityList,
                        version,
                        deducted,
                        onlyOfficial}, callback, asyncState);
        }
        
        public CompatibilityResult[] EndGetDeviceCompatibilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompatibilityResult[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetCompatibility", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CompatibilityResult GetCompatibility(Device device, ConnectionType connectionType, Functionality functionality, Version version, bool deducted, bool onlyOfficial) {
            object[] results = this.Invoke("GetCompatibility", new object[] {
                        device,
                        connectionType,
                        functionality,
                        version,
                        deducted,
                        onlyOfficial});
            return ((CompatibilityResult)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCompatibility(Device device, ConnectionType connectionType, Functionality functionality, Version version, bool deducted, bool onlyOfficial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCompatibility", new object[] {
                        device,
                        connectionType,
                        functionality,
                        version,
                        deducted,
                        onlyOfficial}, callback, asyncState);
        }
        
        public CompatibilityResult EndGetCompatibility(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompatibilityResult)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetCompatibilityStatistics", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CompatibilityStatistic")]
        public Quasato.Portal.Object.CompatibilityStatistic[] GetCompatibilityStatistics(Manufacturer manufacturer, int monthPeriod, Quasato.Portal.Object.Version currentVersion) {
            object[] results = this.Invoke("GetCompatibilityStatistics", new object[] {
                        manufacturer,
                        monthPeriod,
                        currentVersion});
            return ((Quasato.Portal.Object.CompatibilityStatistic[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetCompatibilityStatistics(Manufacturer manufacturer, int monthPeriod, Quasato.Portal.Object.Version currentVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCompatibilityStatistics", new object[] {
                        manufacturer,
                        monthPeriod,
                        currentVersion}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.CompatibilityStatistic[] EndGetCompatibilityStatistics(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.CompatibilityStatistic[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateBasicFunctionality(string name, int limit) {
            object[] results = this.Invoke("CreateBasicFunctionality", new object[] {
                        name,
                        limit});
        }
        
        public System.IAsyncResult BeginCreateBasicFunctionality(string name, int limit, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateBasicFunctionality", new object[] {
                        name,
                        limit}, callback, asyncState);
        }
        
        public void EndCreateBasicFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateBasicFunctionality(BasicFunctionality bf) {
            object[] results = this.Invoke("UpdateBasicFunctionality", new object[] {
                        bf});
        }
        
        public System.IAsyncResult BeginUpdateBasicFunctionality(BasicFunctionality bf, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateBasicFunctionality", new object[] {
                        bf}, callback, asyncState);
        }
        
        public void EndUpdateBasicFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteBasicFunctionality(BasicFunctionality bf) {
            object[] results = this.Invoke("DeleteBasicFunctionality", new object[] {
                        bf});
        }
        
        public System.IAsyncResult BeginDeleteBasicFunctionality(BasicFunctionality bf, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteBasicFunctionality", new object[] {
                        bf}, callback, asyncState);
        }
        
        public void EndDeleteBasicFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetFunctionalities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Functionality")]
        public Functionality[] GetFunctionalities(BasicFunctionality bf) {
            object[] results = this.Invoke("GetFunctionalities", new object[] {
                        bf});
            return ((Functionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFunctionalities(BasicFunctionality bf, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFunctionalities", new object[] {
                        bf}, callback, asyncState);
        }
        
        public Functionality[] EndGetFunctionalities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Functionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GenerateBasicCompatibilies", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GenerateBasicCompatibilies(Version version) {
            object[] results = this.Invoke("GenerateBasicCompatibilies", new object[] {
                        version});
        }
        
        public System.IAsyncResult BeginGenerateBasicCompatibilies(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateBasicCompatibilies", new object[] {
                        version}, callback, asyncState);
        }
        
        public void EndGenerateBasicCompatibilies(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/SetBasicCompatibility", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetBasicCompatibility(Device device, ConnectionType connectionType, BasicFunctionality basicFunctionality, Version version, BasicCompatibilityValue value) {
            object[] results = this.Invoke("SetBasicCompatibility", new object[] {
                        device,
                        connectionType,
                        basicFunctionality,
                        version,
                        value});
        }
        
        public System.IAsyncResult BeginSetBasicCompatibility(Device device, ConnectionType connectionType, BasicFunctionality basicFunctionality, Version version, BasicCompatibilityValue value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetBasicCompatibility", new object[] {
                        device,
                        connectionType,
                        basicFunctionality,
                        version,
                        value}, callback, asyncState);
        }
        
        public void EndSetBasicCompatibility(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GenerateExcelBasicList", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public char[] GenerateExcelBasicList(Version version) {
            object[] results = this.Invoke("GenerateExcelBasicList", new object[] {
                        version});
            return ((char[])(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateExcelBasicList(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateExcelBasicList", new object[] {
                        version}, callback, asyncState);
        }
        
        public char[] EndGenerateExcelBasicList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((char[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GenerateExcelDetailedList", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public char[] GenerateExcelDetailedList(Version version, bool deducted, bool onlyOfficial, bool allFunctionalities) {
            object[] results = this.Invoke("GenerateExcelDetailedList", new object[] {
                        version,
                        deducted,
                        onlyOfficial,
                        allFunctionalities});
            return ((char[])(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateExcelDetailedList(Version version, bool deducted, bool onlyOfficial, bool allFunctionalities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateExcelDetailedList", new object[] {
                        version,
                        deducted,
                        onlyOfficial,
                        allFunctionalities}, callback, asyncState);
        }
        
        public char[] EndGenerateExcelDetailedList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((char[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllQuery", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("DeviceQuery")]
        public DeviceQuery[] GetAllQuery() {
            object[] results = this.Invoke("GetAllQuery", new object[0]);
            return ((DeviceQuery[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllQuery(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllQuery", new object[0], callback, asyncState);
        }
        
        public DeviceQuery[] EndGetAllQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeviceQuery[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteQuery", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteQuery(DeviceQuery query) {
            object[] results = this.Invoke("DeleteQuery", new object[] {
                        query});
        }
        
        public System.IAsyncResult BeginDeleteQuery(DeviceQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteQuery", new object[] {
                        query}, callback, asyncState);
        }
        
        public void EndDeleteQuery(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AttachBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AttachBasicFunctionality(Quasato.Portal.Object.SubProduct sp, BasicFunctionality bf) {
            object[] results = this.Invoke("AttachBasicFunctionality", new object[] {
                        sp,
                        bf});
        }
        
        public System.IAsyncResult BeginAttachBasicFunctionality(Quasato.Portal.Object.SubProduct sp, BasicFunctionality bf, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttachBasicFunctionality", new object[] {
                        sp,
                        bf}, callback, asyncState);
        }
        
        public void EndAttachBasicFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DetachBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DetachBasicFunctionality(Quasato.Portal.Object.SubProduct sp, BasicFunctionality bf) {
            object[] results = this.Invoke("DetachBasicFunctionality", new object[] {
                        sp,
                        bf});
        }
        
        public System.IAsyncResult BeginDetachBasicFunctionality(Quasato.Portal.Object.SubProduct sp, BasicFunctionality bf, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DetachBasicFunctionality", new object[] {
                        sp,
                        bf}, callback, asyncState);
        }
        
        public void EndDetachBasicFunctionality(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddSupportedConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddSupportedConnectionType(Quasato.Portal.Object.SubProduct sp, ConnectionType ct) {
            object[] results = this.Invoke("AddSupportedConnectionType", new object[] {
                        sp,
                        ct});
        }
        
        public System.IAsyncResult BeginAddSupportedConnectionType(Quasato.Portal.Object.SubProduct sp, ConnectionType ct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddSupportedConnectionType", new object[] {
                        sp,
                        ct}, callback, asyncState);
        }
        
        public void EndAddSupportedConnectionType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveSupportedConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveSupportedConnectionType(Quasato.Portal.Object.SubProduct sp, ConnectionType ct) {
            object[] results = this.Invoke("RemoveSupportedConnectionType", new object[] {
                        sp,
                        ct});
        }
        
        public System.IAsyncResult BeginRemoveSupportedConnectionType(Quasato.Portal.Object.SubProduct sp, ConnectionType ct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveSupportedConnectionType", new object[] {
                        sp,
                        ct}, callback, asyncState);
        }
        
        public void EndRemoveSupportedConnectionType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddAvailableDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAvailableDevice(Quasato.Portal.Object.SubProduct sp, Device d) {
            object[] results = this.Invoke("AddAvailableDevice", new object[] {
                        sp,
                        d});
        }
        
        public System.IAsyncResult BeginAddAvailableDevice(Quasato.Portal.Object.SubProduct sp, Device d, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAvailableDevice", new object[] {
                        sp,
                        d}, callback, asyncState);
        }
        
        public void EndAddAvailableDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveAvailableDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveAvailableDevice(Quasato.Portal.Object.SubProduct sp, Device d) {
            object[] results = this.Invoke("RemoveAvailableDevice", new object[] {
                        sp,
                        d});
        }
        
        public System.IAsyncResult BeginRemoveAvailableDevice(Quasato.Portal.Object.SubProduct sp, Device d, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveAvailableDevice", new object[] {
                        sp,
                        d}, callback, asyncState);
        }
        
        public void EndRemoveAvailableDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AttachDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AttachDevice(OEM oem, Quasato.Portal.Object.Device d) {
            object[] results = this.Invoke("AttachDevice", new object[] {
                        oem,
                        d});
        }
        
        public System.IAsyncResult BeginAttachDevice(OEM oem, Quasato.Portal.Object.Device d, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AttachDevice", new object[] {
                        oem,
                        d}, callback, asyncState);
        }
        
        public void EndAttachDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveDevice(OEM oem, Quasato.Portal.Object.Device d) {
            object[] results = this.Invoke("RemoveDevice", new object[] {
                        oem,
                        d});
        }
        
        public System.IAsyncResult BeginRemoveDevice(OEM oem, Quasato.Portal.Object.Device d, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveDevice", new object[] {
                        oem,
                        d}, callback, asyncState);
        }
        
        public void EndRemoveDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetIntegrationDates", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("IntegrationDates")]
        public Quasato.Portal.Object.IntegrationDates[] GetIntegrationDates(Product product) {
            object[] results = this.Invoke("GetIntegrationDates", new object[] {
                        product});
            return ((Quasato.Portal.Object.IntegrationDates[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetIntegrationDates(Product product, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetIntegrationDates", new object[] {
                        product}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.IntegrationDates[] EndGetIntegrationDates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.IntegrationDates[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAdditionalInfoColumns", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("AdditionalInfoColumn")]
        public Quasato.Portal.Object.AdditionalInfoColumn[] GetAdditionalInfoColumns(OEM oem) {
            object[] results = this.Invoke("GetAdditionalInfoColumns", new object[] {
                        oem});
            return ((Quasato.Portal.Object.AdditionalInfoColumn[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAdditionalInfoColumns(OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAdditionalInfoColumns", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.AdditionalInfoColumn[] EndGetAdditionalInfoColumns(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.AdditionalInfoColumn[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateAdditionalInfoColumn", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateAdditionalInfoColumn(OEM oem, string name, string type) {
            object[] results = this.Invoke("CreateAdditionalInfoColumn", new object[] {
                        oem,
                        name,
                        type});
        }
        
        public System.IAsyncResult BeginCreateAdditionalInfoColumn(OEM oem, string name, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAdditionalInfoColumn", new object[] {
                        oem,
                        name,
                        type}, callback, asyncState);
        }
        
        public void EndCreateAdditionalInfoColumn(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/UpdateAdditionalInfoColumn", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateAdditionalInfoColumn(Quasato.Portal.Object.AdditionalInfoColumn column) {
            object[] results = this.Invoke("UpdateAdditionalInfoColumn", new object[] {
                        column});
        }
        
        public System.IAsyncResult BeginUpdateAdditionalInfoColumn(Quasato.Portal.Object.AdditionalInfoColumn column, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateAdditionalInfoColumn", new object[] {
                        column}, callback, asyncState);
        }
        
        public void EndUpdateAdditionalInfoColumn(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteAdditionalInfoColumn", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteAdditionalInfoColumn(Quasato.Portal.Object.AdditionalInfoColumn column) {
            object[] results = this.Invoke("DeleteAdditionalInfoColumn", new object[] {
                        column});
        }
        
        public System.IAsyncResult BeginDeleteAdditionalInfoColumn(Quasato.Portal.Object.AdditionalInfoColumn column, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteAdditionalInfoColumn", new object[] {
                        column}, callback, asyncState);
        }
        
        public void EndDeleteAdditionalInfoColumn(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllInfoEnumType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("InfoEnumType")]
        public Quasato.Portal.Object.InfoEnumType[] GetAllInfoEnumType() {
            object[] results = this.Invoke("GetAllInfoEnumType", new object[0]);
            return ((Quasato.Portal.Object.InfoEnumType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllInfoEnumType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllInfoEnumType", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.InfoEnumType[] EndGetAllInfoEnumType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.InfoEnumType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/CreateInfoEnumType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateInfoEnumType(string name) {
            object[] results = this.Invoke("CreateInfoEnumType", new object[] {
                        name});
        }
        
        public System.IAsyncResult BeginCreateInfoEnumType(string name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateInfoEnumType", new object[] {
                        name}, callback, asyncState);
        }
        
        public void EndCreateInfoEnumType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/DeleteInfoEnumType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteInfoEnumType(Quasato.Portal.Object.InfoEnumType type) {
            object[] results = this.Invoke("DeleteInfoEnumType", new object[] {
                        type});
        }
        
        public System.IAsyncResult BeginDeleteInfoEnumType(Quasato.Portal.Object.InfoEnumType type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteInfoEnumType", new object[] {
                        type}, callback, asyncState);
        }
        
        public void EndDeleteInfoEnumType(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/AddEnumValue", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddEnumValue(Quasato.Portal.Object.InfoEnumType type, string value) {
            object[] results = this.Invoke("AddEnumValue", new object[] {
                        type,
                        value});
        }
        
        public System.IAsyncResult BeginAddEnumValue(Quasato.Portal.Object.InfoEnumType type, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddEnumValue", new object[] {
                        type,
                        value}, callback, asyncState);
        }
        
        public void EndAddEnumValue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RemoveEnumValue", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveEnumValue(Quasato.Portal.Object.InfoEnumType type, string value) {
            object[] results = this.Invoke("RemoveEnumValue", new object[] {
                        type,
                        value});
        }
        
        public System.IAsyncResult BeginRemoveEnumValue(Quasato.Portal.Object.InfoEnumType type, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveEnumValue", new object[] {
                        type,
                        value}, callback, asyncState);
        }
        
        public void EndRemoveEnumValue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/SetAdditionalInfo", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetAdditionalInfo(Quasato.Portal.Object.AdditionalInfoColumn column, Quasato.Portal.Object.Device device, Quasato.Portal.Object.ConnectionType ct, string value) {
            object[] results = this.Invoke("SetAdditionalInfo", new object[] {
                        column,
                        device,
                        ct,
                        value});
        }
        
        public System.IAsyncResult BeginSetAdditionalInfo(Quasato.Portal.Object.AdditionalInfoColumn column, Quasato.Portal.Object.Device device, Quasato.Portal.Object.ConnectionType ct, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAdditionalInfo", new object[] {
                        column,
                        device,
                        ct,
                        value}, callback, asyncState);
        }
        
        public void EndSetAdditionalInfo(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAdditionalInfos", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("AdditionalInfo")]
        public Quasato.Portal.Object.AdditionalInfo[] GetAdditionalInfos(Quasato.Portal.Object.AdditionalInfoColumn column) {
            object[] results = this.Invoke("GetAdditionalInfos", new object[] {
                        column});
            return ((Quasato.Portal.Object.AdditionalInfo[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAdditionalInfos(Quasato.Portal.Object.AdditionalInfoColumn column, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAdditionalInfos", new object[] {
                        column}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.AdditionalInfo[] EndGetAdditionalInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.AdditionalInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetDeviceAdditionalInfos", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("AdditionalInfo")]
        public Quasato.Portal.Object.AdditionalInfo[] GetDeviceAdditionalInfos(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Device device, Quasato.Portal.Object.ConnectionType ct) {
            object[] results = this.Invoke("GetDeviceAdditionalInfos", new object[] {
                        oem,
                        device,
                        ct});
            return ((Quasato.Portal.Object.AdditionalInfo[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetDeviceAdditionalInfos(Quasato.Portal.Object.OEM oem, Quasato.Portal.Object.Device device, Quasato.Portal.Object.ConnectionType ct, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDeviceAdditionalInfos", new object[] {
                        oem,
                        device,
                        ct}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.AdditionalInfo[] EndGetDeviceAdditionalInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.AdditionalInfo[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Manufacturer[] GetAllManufacturer() {
            object[] results = this.Invoke("GetAllManufacturer", new object[0]);
            return ((Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllManufacturer(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllManufacturer", new object[0], callback, asyncState);
        }
        
        public Manufacturer[] EndGetAllManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllManufacturerWithAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Manufacturer[] GetAllManufacturerWithAlias() {
            object[] results = this.Invoke("GetAllManufacturerWithAlias", new object[0]);
            return ((Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllManufacturerWithAlias(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllManufacturerWithAlias", new object[0], callback, asyncState);
        }
        
        public Manufacturer[] EndGetAllManufacturerWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetManufacturers", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Manufacturer[] GetManufacturers(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetManufacturers", new object[] {
                        sp});
            return ((Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetManufacturers(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetManufacturers", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Manufacturer[] EndGetManufacturers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetTestedManufacturers", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Manufacturer[] GetTestedManufacturers(Version version) {
            object[] results = this.Invoke("GetTestedManufacturers", new object[] {
                        version});
            return ((Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedManufacturers(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedManufacturers", new object[] {
                        version}, callback, asyncState);
        }
        
        public Manufacturer[] EndGetTestedManufacturers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetTestedManufacturersWithAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Manufacturer[] GetTestedManufacturersWithAlias(Version version) {
            object[] results = this.Invoke("GetTestedManufacturersWithAlias", new object[] {
                        version});
            return ((Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedManufacturersWithAlias(Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedManufacturersWithAlias", new object[] {
                        version}, callback, asyncState);
        }
        
        public Manufacturer[] EndGetTestedManufacturersWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllConnectionType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ConnectionType")]
        public ConnectionType[] GetAllConnectionType() {
            object[] results = this.Invoke("GetAllConnectionType", new object[0]);
            return ((ConnectionType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllConnectionType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllConnectionType", new object[0], callback, asyncState);
        }
        
        public ConnectionType[] EndGetAllConnectionType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConnectionType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllDeviceType", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("DeviceType")]
        public DeviceType[] GetAllDeviceType() {
            object[] results = this.Invoke("GetAllDeviceType", new object[0]);
            return ((DeviceType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllDeviceType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllDeviceType", new object[0], callback, asyncState);
        }
        
        public DeviceType[] EndGetAllDeviceType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeviceType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetProductVersions", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Version[] GetProductVersions(Product p) {
            object[] results = this.Invoke("GetProductVersions", new object[] {
                        p});
            return ((Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductVersions(Product p, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductVersions", new object[] {
                        p}, callback, asyncState);
        }
        
        public Version[] EndGetProductVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetVersions", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Version[] GetVersions(Quasato.Portal.Object.SubProduct sp, bool onlyOfficial) {
            object[] results = this.Invoke("GetVersions", new object[] {
                        sp,
                        onlyOfficial});
            return ((Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersions(Quasato.Portal.Object.SubProduct sp, bool onlyOfficial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersions", new object[] {
                        sp,
                        onlyOfficial}, callback, asyncState);
        }
        
        public Version[] EndGetVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetReleaseVersions", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Version[] GetReleaseVersions(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetReleaseVersions", new object[] {
                        sp});
            return ((Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetReleaseVersions(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReleaseVersions", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Version[] EndGetReleaseVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetTestedDevicesWithAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetTestedDevicesWithAlias(Version version, Manufacturer manufacturer) {
            object[] results = this.Invoke("GetTestedDevicesWithAlias", new object[] {
                        version,
                        manufacturer});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedDevicesWithAlias(Version version, Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedDevicesWithAlias", new object[] {
                        version,
                        manufacturer}, callback, asyncState);
        }
        
        public Device[] EndGetTestedDevicesWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetTestedDevices", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetTestedDevices(Version version, Manufacturer manufacturer) {
            object[] results = this.Invoke("GetTestedDevices", new object[] {
                        version,
                        manufacturer});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedDevices(Version version, Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedDevices", new object[] {
                        version,
                        manufacturer}, callback, asyncState);
        }
        
        public Device[] EndGetTestedDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetAllDevice() {
            object[] results = this.Invoke("GetAllDevice", new object[0]);
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllDevice(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllDevice", new object[0], callback, asyncState);
        }
        
        public Device[] EndGetAllDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllReferenceDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetAllReferenceDevice() {
            object[] results = this.Invoke("GetAllReferenceDevice", new object[0]);
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllReferenceDevice(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllReferenceDevice", new object[0], callback, asyncState);
        }
        
        public Device[] EndGetAllReferenceDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetFilteredDeviceByManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetFilteredDeviceByManufacturer(Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome) {
            object[] results = this.Invoke("GetFilteredDeviceByManufacturer", new object[] {
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFilteredDeviceByManufacturer(Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFilteredDeviceByManufacturer", new object[] {
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome}, callback, asyncState);
        }
        
        public Device[] EndGetFilteredDeviceByManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetFilteredDeviceByVersionAndManufacturer", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetFilteredDeviceByVersionAndManufacturer(Version version, Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome) {
            object[] results = this.Invoke("GetFilteredDeviceByVersionAndManufacturer", new object[] {
                        version,
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFilteredDeviceByVersionAndManufacturer(Version version, Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFilteredDeviceByVersionAndManufacturer", new object[] {
                        version,
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome}, callback, asyncState);
        }
        
        public Device[] EndGetFilteredDeviceByVersionAndManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetDevicesWithAlias", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetDevicesWithAlias(Manufacturer man) {
            object[] results = this.Invoke("GetDevicesWithAlias", new object[] {
                        man});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetDevicesWithAlias(Manufacturer man, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDevicesWithAlias", new object[] {
                        man}, callback, asyncState);
        }
        
        public Device[] EndGetDevicesWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAllBasicFunctionality", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public BasicFunctionality[] GetAllBasicFunctionality() {
            object[] results = this.Invoke("GetAllBasicFunctionality", new object[0]);
            return ((BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllBasicFunctionality(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllBasicFunctionality", new object[0], callback, asyncState);
        }
        
        public BasicFunctionality[] EndGetAllBasicFunctionality(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetBasicCompatibilities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicCompatibility")]
        public BasicCompatibility[] GetBasicCompatibilities([System.Xml.Serialization.XmlArrayItemAttribute("Device")] Device[] devices, [System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")] BasicFunctionality[] functionalities, Version version) {
            object[] results = this.Invoke("GetBasicCompatibilities", new object[] {
                        devices,
                        functionalities,
                        version});
            return ((BasicCompatibility[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetBasicCompatibilities(Device[] devices, BasicFunctionality[] functionalities, Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBasicCompatibilities", new object[] {
                        devices,
                        functionalities,
                        version}, callback, asyncState);
        }
        
        public BasicCompatibility[] EndGetBasicCompatibilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BasicCompatibility[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/RequestForDevice", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RequestForDevice(string manufacturerName, string deviceName, Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("RequestForDevice", new object[] {
                        manufacturerName,
                        deviceName,
                        sp});
        }
        
        public System.IAsyncResult BeginRequestForDevice(string manufacturerName, string deviceName, Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RequestForDevice", new object[] {
                        manufacturerName,
                        deviceName,
                        sp}, callback, asyncState);
        }
        
        public void EndRequestForDevice(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAttachedBasicFunctionalities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public BasicFunctionality[] GetAttachedBasicFunctionalities(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetAttachedBasicFunctionalities", new object[] {
                        sp});
            return ((BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAttachedBasicFunctionalities(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachedBasicFunctionalities", new object[] {
                        sp}, callback, asyncState);
        }
        
        public BasicFunctionality[] EndGetAttachedBasicFunctionalities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetVisibleBasicFunctionalities", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public BasicFunctionality[] GetVisibleBasicFunctionalities(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetVisibleBasicFunctionalities", new object[] {
                        sp});
            return ((BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVisibleBasicFunctionalities(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVisibleBasicFunctionalities", new object[] {
                        sp}, callback, asyncState);
        }
        
        public BasicFunctionality[] EndGetVisibleBasicFunctionalities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetSupportedConnectionTypes", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ConnectionType")]
        public ConnectionType[] GetSupportedConnectionTypes(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetSupportedConnectionTypes", new object[] {
                        sp});
            return ((ConnectionType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSupportedConnectionTypes(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSupportedConnectionTypes", new object[] {
                        sp}, callback, asyncState);
        }
        
        public ConnectionType[] EndGetSupportedConnectionTypes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ConnectionType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAvailableDevices", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetAvailableDevices(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetAvailableDevices", new object[] {
                        sp});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableDevices(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableDevices", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Device[] EndGetAvailableDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.devicelist.example/GetAttachedDevices", RequestNamespace="http://www.devicelist.example/", ResponseNamespace="http://www.devicelist.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Device[] GetAttachedDevices(OEM oem) {
            object[] results = this.Invoke("GetAttachedDevices", new object[] {
                        oem});
            return ((Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAttachedDevices(OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachedDevices", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Device[] EndGetAttachedDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Device[])(results[0]));
        }
    }
}
