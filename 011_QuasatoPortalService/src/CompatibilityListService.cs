namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CompatibilityListServiceSoap", Namespace="http://www.melrarex.com/")]
    public class CompatibilityListService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public CompatibilityListService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["CompatibilityListServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/CompatibilityListService.asmx";
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllManufacturer", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Quasato.Portal.Object.Manufacturer[] GetAllManufacturer() {
            object[] results = this.Invoke("GetAllManufacturer", new object[0]);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }

        public System.IAsyncResult BeginGetAllManufacturer(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllManufacturer", new object[0], callback, asyncState);
        }

        public Quasato.Portal.Object.Manufacturer[] EndGetAllManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllManufacturerWithAlias", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Quasato.Portal.Object.Manufacturer[] GetAllManufacturerWithAlias() {
            object[] results = this.Invoke("GetAllManufacturerWithAlias", new object[0]);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllManufacturerWithAlias(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllManufacturerWithAlias", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.Manufacturer[] EndGetAllManufacturerWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetManufacturers", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Quasato.Portal.Object.Manufacturer[] GetManufacturers(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetManufacturers", new object[] {
                        sp});
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetManufacturers(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetManufacturers", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Manufacturer[] EndGetManufacturers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetTestedManufacturers", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Quasato.Portal.Object.Manufacturer[] GetTestedManufacturers(Quasato.Portal.Object.Version version) {
            object[] results = this.Invoke("GetTestedManufacturers", new object[] {
                        version});
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedManufacturers(Quasato.Portal.Object.Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedManufacturers", new object[] {
                        version}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Manufacturer[] EndGetTestedManufacturers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetTestedManufacturersWithAlias", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Manufacturer")]
        public Quasato.Portal.Object.Manufacturer[] GetTestedManufacturersWithAlias(Quasato.Portal.Object.Version version) {
            object[] results = this.Invoke("GetTestedManufacturersWithAlias", new object[] {
                        version});
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedManufacturersWithAlias(Quasato.Portal.Object.Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedManufacturersWithAlias", new object[] {
                        version}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Manufacturer[] EndGetTestedManufacturersWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Manufacturer[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllConnectionType", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ConnectionType")]
        public Quasato.Portal.Object.ConnectionType[] GetAllConnectionType() {
            object[] results = this.Invoke("GetAllConnectionType", new object[0]);
            return ((Quasato.Portal.Object.ConnectionType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllConnectionType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllConnectionType", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.ConnectionType[] EndGetAllConnectionType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ConnectionType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllDeviceType", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("DeviceType")]
        public Quasato.Portal.Object.DeviceType[] GetAllDeviceType() {
            object[] results = this.Invoke("GetAllDeviceType", new object[0]);
            return ((Quasato.Portal.Object.DeviceType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllDeviceType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllDeviceType", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.DeviceType[] EndGetAllDeviceType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.DeviceType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetProductVersions", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Quasato.Portal.Object.Version[] GetProductVersions(Quasato.Portal.Object.Product p) {
            object[] results = this.Invoke("GetProductVersions", new object[] {
                        p});
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductVersions(Quasato.Portal.Object.Product p, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductVersions", new object[] {
                        p}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Version[] EndGetProductVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetVersions", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Quasato.Portal.Object.Version[] GetVersions(Quasato.Portal.Object.SubProduct sp, bool onlyOfficial) {
            object[] results = this.Invoke("GetVersions", new object[] {
                        sp,
                        onlyOfficial});
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersions(Quasato.Portal.Object.SubProduct sp, bool onlyOfficial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersions", new object[] {
                        sp,
                        onlyOfficial}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Version[] EndGetVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetReleaseVersions", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Version")]
        public Quasato.Portal.Object.Version[] GetReleaseVersions(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetReleaseVersions", new object[] {
                        sp});
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetReleaseVersions(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetReleaseVersions", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Version[] EndGetReleaseVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Version[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetTestedDevicesWithAlias", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetTestedDevicesWithAlias(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer) {
            object[] results = this.Invoke("GetTestedDevicesWithAlias", new object[] {
                        version,
                        manufacturer});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedDevicesWithAlias(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedDevicesWithAlias", new object[] {
                        version,
                        manufacturer}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetTestedDevicesWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetTestedDevices", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetTestedDevices(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer) {
            object[] results = this.Invoke("GetTestedDevices", new object[] {
                        version,
                        manufacturer});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetTestedDevices(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTestedDevices", new object[] {
                        version,
                        manufacturer}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetTestedDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllDevice", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetAllDevice() {
            object[] results = this.Invoke("GetAllDevice", new object[0]);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllDevice(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllDevice", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetAllDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllReferenceDevice", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetAllReferenceDevice() {
            object[] results = this.Invoke("GetAllReferenceDevice", new object[0]);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllReferenceDevice(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllReferenceDevice", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetAllReferenceDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetFilteredDeviceByManufacturer", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetFilteredDeviceByManufacturer(Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome) {
            object[] results = this.Invoke("GetFilteredDeviceByManufacturer", new object[] {
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFilteredDeviceByManufacturer(Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFilteredDeviceByManufacturer", new object[] {
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetFilteredDeviceByManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetFilteredDeviceByVersionAndManufacturer", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetFilteredDeviceByVersionAndManufacturer(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome) {
            object[] results = this.Invoke("GetFilteredDeviceByVersionAndManufacturer", new object[] {
                        version,
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFilteredDeviceByVersionAndManufacturer(Quasato.Portal.Object.Version version, Quasato.Portal.Object.Manufacturer manufacturer, string filter, bool onlyVisible, bool onlyAtHome, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFilteredDeviceByVersionAndManufacturer", new object[] {
                        version,
                        manufacturer,
                        filter,
                        onlyVisible,
                        onlyAtHome}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetFilteredDeviceByVersionAndManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetDevicesWithAlias", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetDevicesWithAlias(Quasato.Portal.Object.Manufacturer man) {
            object[] results = this.Invoke("GetDevicesWithAlias", new object[] {
                        man});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetDevicesWithAlias(Quasato.Portal.Object.Manufacturer man, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDevicesWithAlias", new object[] {
                        man}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetDevicesWithAlias(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAllBasicFunctionality", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public Quasato.Portal.Object.BasicFunctionality[] GetAllBasicFunctionality() {
            object[] results = this.Invoke("GetAllBasicFunctionality", new object[0]);
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllBasicFunctionality(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllBasicFunctionality", new object[0], callback, asyncState);
        }
        
        public Quasato.Portal.Object.BasicFunctionality[] EndGetAllBasicFunctionality(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetBasicCompatibilities", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicCompatibility")]
        public Quasato.Portal.Object.BasicCompatibility[] GetBasicCompatibilities([System.Xml.Serialization.XmlArrayItemAttribute("Device")] Quasato.Portal.Object.Device[] devices, [System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")] Quasato.Portal.Object.BasicFunctionality[] functionalities, Quasato.Portal.Object.Version version) {
            object[] results = this.Invoke("GetBasicCompatibilities", new object[] {
                        devices,
                        functionalities,
                        version});
            return ((Quasato.Portal.Object.BasicCompatibility[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetBasicCompatibilities(Quasato.Portal.Object.Device[] devices, Quasato.Portal.Object.BasicFunctionality[] functionalities, Quasato.Portal.Object.Version version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBasicCompatibilities", new object[] {
                        devices,
                        functionalities,
                        version}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.BasicCompatibility[] EndGetBasicCompatibilities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.BasicCompatibility[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/RequestForDevice", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RequestForDevice(string manufacturerName, string deviceName, Quasato.Portal.Object.SubProduct sp) {
            this.Invoke("RequestForDevice", new object[] {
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAttachedBasicFunctionalities", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public Quasato.Portal.Object.BasicFunctionality[] GetAttachedBasicFunctionalities(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetAttachedBasicFunctionalities", new object[] {
                        sp});
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAttachedBasicFunctionalities(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachedBasicFunctionalities", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.BasicFunctionality[] EndGetAttachedBasicFunctionalities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetVisibleBasicFunctionalities", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("BasicFunctionality")]
        public Quasato.Portal.Object.BasicFunctionality[] GetVisibleBasicFunctionalities(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetVisibleBasicFunctionalities", new object[] {
                        sp});
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVisibleBasicFunctionalities(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVisibleBasicFunctionalities", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.BasicFunctionality[] EndGetVisibleBasicFunctionalities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.BasicFunctionality[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetSupportedConnectionTypes", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ConnectionType")]
        public Quasato.Portal.Object.ConnectionType[] GetSupportedConnectionTypes(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetSupportedConnectionTypes", new object[] {
                        sp});
            return ((Quasato.Portal.Object.ConnectionType[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSupportedConnectionTypes(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSupportedConnectionTypes", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.ConnectionType[] EndGetSupportedConnectionTypes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.ConnectionType[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAvailableDevices", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetAvailableDevices(Quasato.Portal.Object.SubProduct sp) {
            object[] results = this.Invoke("GetAvailableDevices", new object[] {
                        sp});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAvailableDevices(Quasato.Portal.Object.SubProduct sp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailableDevices", new object[] {
                        sp}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetAvailableDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetAttachedDevices", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Device")]
        public Quasato.Portal.Object.Device[] GetAttachedDevices(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetAttachedDevices", new object[] {
                        oem});
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAttachedDevices(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachedDevices", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Device[] EndGetAttachedDevices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Device[])(results[0]));
        }
    }
}
