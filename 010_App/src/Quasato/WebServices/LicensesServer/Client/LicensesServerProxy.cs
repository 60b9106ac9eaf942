using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Runtime.CompilerServices;

namespace Quasato.WebServices.LicensesServer.Client {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Licenses ServerSoap", Namespace="http://www.quasato.com/")]
    public class LicensesServerProxy : System.Web.Services.Protocols.SoapHttpClientProtocol, ILicensesServer {

        private System.Threading.SendOrPostCallback TestLicensesServerOperationCompleted;

        private AuthenticateSoapMessages authenticateSoapMessagesValueField;

        private System.Threading.SendOrPostCallback TestLicensesServerWithEncryptionOperationCompleted;

        private System.Threading.SendOrPostCallback LogLicenseOperationCompleted;

        private System.Threading.SendOrPostCallback LogLicensesOperationCompleted;

        private System.Threading.SendOrPostCallback LogUsagesOperationCompleted;

        private System.Threading.SendOrPostCallback GetFirstRegisterDateOperationCompleted;

        private System.Threading.SendOrPostCallback GetUniqueIdFirstRegisterDateOperationCompleted;

        private System.Threading.SendOrPostCallback LicenseKeyCountOperationCompleted;

        private System.Threading.SendOrPostCallback ViewLogLicensesOperationCompleted;

        private System.Threading.SendOrPostCallback AddToBlackListCandidateOperationCompleted;

        private System.Threading.SendOrPostCallback IsLicenseKeyBlackListedCandidateOperationCompleted;

        private System.Threading.SendOrPostCallback CheckBlackListOperationCompleted;

        private System.Threading.SendOrPostCallback GetLicenseKeysByDateAndKeyOperationCompleted;

        private System.Threading.SendOrPostCallback GetBlackListCandidatesOperationCompleted;

        private System.Threading.SendOrPostCallback BlackListCandidatesOperationCompleted;

        private System.Threading.SendOrPostCallback GetBlackListOperationCompleted;

        private System.Threading.SendOrPostCallback IsLicenseKeyBlackListedOperationCompleted;

        private System.Threading.SendOrPostCallback GetBlackListetReasonLabelOperationCompleted;

        private System.Threading.SendOrPostCallback GetTimeOperationCompleted;

        private System.Threading.SendOrPostCallback GreenListCandidatesOperationCompleted;

        private System.Threading.SendOrPostCallback GetGreenListOperationCompleted;

        private System.Threading.SendOrPostCallback IsLicenseKeyGreenListedOperationCompleted;

        private System.Threading.SendOrPostCallback MoveGreenListToBlackListCandidatesOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public LicensesServerProxy(string url) {
            this.Url = url;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public AuthenticateSoapMessages AuthenticateSoapMessagesValue {
            get {
                return this.authenticateSoapMessagesValueField;
            }
            set {
                this.authenticateSoapMessagesValueField = value;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event TestLicensesServerCompletedEventHandler TestLicensesServerCompleted;
        
        public event TestLicensesServerWithEncryptionCompletedEventHandler TestLicensesServerWithEncryptionCompleted;

        public event LogLicenseCompletedEventHandler LogLicenseCompleted;
        
        public event LogLicensesCompletedEventHandler LogLicensesCompleted;
        
        public event LogUsagesCompletedEventHandler LogUsagesCompleted;
        
        public event GetFirstRegisterDateCompletedEventHandler GetFirstRegisterDateCompleted;
        
        public event GetUniqueIdFirstRegisterDateCompletedEventHandler GetUniqueIdFirstRegisterDateCompleted;

        public event LicenseKeyCountCompletedEventHandler LicenseKeyCountCompleted;
        
        public event ViewLogLicensesCompletedEventHandler ViewLogLicensesCompleted;

        public event AddToBlackListCandidateCompletedEventHandler AddToBlackListCandidateCompleted;
        
        public event IsLicenseKeyBlackListedCandidateCompletedEventHandler IsLicenseKeyBlackListedCandidateCompleted;
        
        public event CheckBlackListCompletedEventHandler CheckBlackListCompleted;
        
        public event GetLicenseKeysByDateAndKeyCompletedEventHandler GetLicenseKeysByDateAndKeyCompleted;
        
        public event GetBlackListCandidatesCompletedEventHandler GetBlackListCandidatesCompleted;

        public event BlackListCandidatesCompletedEventHandler BlackListCandidatesCompleted;

        public event GetBlackListCompletedEventHandler GetBlackListCompleted;
        
        public event IsLicenseKeyBlackListedCompletedEventHandler IsLicenseKeyBlackListedCompleted;
        
        public event GetBlackListetReasonLabelCompletedEventHandler GetBlackListetReasonLabelCompleted;

        public event GetTimeCompletedEventHandler GetTimeCompleted;

        public event GreenListCandidatesCompletedEventHandler GreenListCandidatesCompleted;
        
        public event GetGreenListCompletedEventHandler GetGreenListCompleted;
        
        public event IsLicenseKeyGreenListedCompletedEventHandler IsLicenseKeyGreenListedCompleted;

        public event MoveGreenListToBlackListCandidatesCompletedEventHandler MoveGreenListToBlackListCandidatesCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/TestLicensesServer", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestLicensesServer() {
            object[] results = this.Invoke("TestLicensesServer", new object[0]);
            return ((string)(results[0]));
        }
        
        public void TestLicensesServerAsync() {
            this.TestLicensesServerAsync(null);
        }
        
        public void TestLicensesServerAsync(object userState) {
            if ((this.TestLicensesServerOperationCompleted == null)) {
                this.TestLicensesServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestLicensesServerOperationCompleted);
            }
            this.InvokeAsync("TestLicensesServer", new object[0], this.TestLicensesServerOperationCompleted, userState);
        }
        
        private void OnTestLicensesServerOperationCompleted(object arg) {
            if ((this.TestLicensesServerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestLicensesServerCompleted(this, new TestLicensesServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/TestLicensesServerWithEncryption", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response)]
        public string TestLicensesServerWithEncryption() {
            object[] results = this.Invoke("TestLicensesServerWithEncryption", new object[0]);
            return ((string)(results[0]));
        }

        public void TestLicensesServerWithEncryptionAsync() {
            this.TestLicensesServerWithEncryptionAsync(null);
        }
        
        public void TestLicensesServerWithEncryptionAsync(object userState) {
            if ((this.TestLicensesServerWithEncryptionOperationCompleted == null)) {
                this.TestLicensesServerWithEncryptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestLicensesServerWithEncryptionOperationCompleted);
            }
            this.InvokeAsync("TestLicensesServerWithEncryption", new object[0], this.TestLicensesServerWithEncryptionOperationCompleted, userState);
        }
        
        private void OnTestLicensesServerWithEncryptionOperationCompleted(object arg) {
            if ((this.TestLicensesServerWithEncryptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestLicensesServerWithEncryptionCompleted(this, new TestLicensesServerWithEncryptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/LogLicense", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum LogLicense(string hardwareId, string licenseKey, string version) {
            object[] results = this.Invoke("LogLicense", new object[] {
                        hardwareId,
                        licenseKey,
                        version});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void LogLicenseAsync(string hardwareId, string licenseKey, string version) {
            this.LogLicenseAsync(hardwareId, licenseKey, version, null);
        }
        
        public void LogLicenseAsync(string hardwareId, string licenseKey, string version, object userState) {
            if ((this.LogLicenseOperationCompleted == null)) {
                this.LogLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogLicenseOperationCompleted);
            }
            this.InvokeAsync("LogLicense", new object[] {
                        hardwareId,
                        licenseKey,
                        version}, this.LogLicenseOperationCompleted, userState);
        }
        
        private void OnLogLicenseOperationCompleted(object arg) {
            if ((this.LogLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogLicenseCompleted(this, new LogLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/LogLicenses", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum LogLicenses(string hardwareId, string[] licenseKeys, string version) {
            object[] results = this.Invoke("LogLicenses", new object[] {
                        hardwareId,
                        licenseKeys,
                        version});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void LogLicensesAsync(string hardwareId, string[] licenseKeys, string version) {
            this.LogLicensesAsync(hardwareId, licenseKeys, version, null);
        }
        
        public void LogLicensesAsync(string hardwareId, string[] licenseKeys, string version, object userState) {
            if ((this.LogLicensesOperationCompleted == null)) {
                this.LogLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogLicensesOperationCompleted);
            }
            this.InvokeAsync("LogLicenses", new object[] {
                        hardwareId,
                        licenseKeys,
                        version}, this.LogLicensesOperationCompleted, userState);
        }
        
        private void OnLogLicensesOperationCompleted(object arg) {
            if ((this.LogLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogLicensesCompleted(this, new LogLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetUnallowedUsages", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public CheckUsagesItem[] GetUnallowedUsages(int productId, int usageId, System.DateTime minDate, System.DateTime maxDate) {
            object[] results = this.Invoke("GetUnallowedUsages", new object[] {
                        productId,
                        usageId,
                        minDate,
                        maxDate});
            return ((CheckUsagesItem[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetUsagesByLicenseKeyAndHardwareId", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public CheckUsagesItem[] GetUsagesByLicenseKeyAndHardwareId(string licenseKey, string hardwareId) {
            object[] results = this.Invoke("GetUsagesByLicenseKeyAndHardwareId", new object[] {
                        licenseKey,
                        hardwareId});
            return ((CheckUsagesItem[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/AddAllowedUsages", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum AddAllowedUsages(int productId, string[] identifiers, int usageId) {
            object[] results = this.Invoke("AddAllowedUsages", new object[] {
                        productId,
                        identifiers,
                        usageId});
            return ((ErrorCodesEnum)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/LogUsages", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum LogUsages(int usage, int productId, string hardwareId, string[] identifiers, string version) {
            object[] results = this.Invoke("LogUsages", new object[] {
                        usage,
                        productId,
                        hardwareId,
                        identifiers,
                        version});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void LogUsagesAsync(int usage, int productId, string hardwareId, string[] identifiers, string version) {
            this.LogUsagesAsync(usage, productId, hardwareId, identifiers, version, null);
        }
        
        public void LogUsagesAsync(int usage, int productId, string hardwareId, string[] identifiers, string version, object userState) {
            if ((this.LogUsagesOperationCompleted == null)) {
                this.LogUsagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogUsagesOperationCompleted);
            }
            this.InvokeAsync("LogUsages", new object[] {
                        usage,
                        productId,
                        hardwareId,
                        identifiers,
                        version}, this.LogUsagesOperationCompleted, userState);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/LogUsagesWithLicenseKeys", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum LogUsagesWithLicenseKeys(int usage, int productId, string hardwareId, string[] identifiers, string version, string[] licenseKeys) {
            object[] results = this.Invoke("LogUsagesWithLicenseKeys", new object[] {
                        usage,
                        productId,
                        hardwareId,
                        identifiers,
                        version,
                        licenseKeys});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void LogUsagesWithLicenseKeysAsync(int usage, int productId, string hardwareId, string[] identifiers, string version, string[] licenseKeys) {
            this.LogUsagesWithLicenseKeysAsync(usage, productId, hardwareId, identifiers, version, licenseKeys, null);
        }
        
        public void LogUsagesWithLicenseKeysAsync(int usage, int productId, string hardwareId, string[] identifiers, string version, string[] licenseKeys, object userState) {
            if ((this.LogUsagesOperationCompleted == null)) {
                this.LogUsagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogUsagesOperationCompleted);
            }
            this.InvokeAsync("LogUsagesWithLicenseKeys", new object[] {
                        usage,
                        productId,
                        hardwareId,
                        identifiers,
                        version,
                        licenseKeys}, this.LogUsagesOperationCompleted, userState);
        }
        
        private void OnLogUsagesOperationCompleted(object arg) {
            if ((this.LogUsagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogUsagesCompleted(this, new LogUsagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetFirstRegisterDate", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public FirstRegisterDate[] GetFirstRegisterDate(string[] licenseKeys) {
            object[] results = this.Invoke("GetFirstRegisterDate", new object[] {
                        licenseKeys});
            return ((FirstRegisterDate[])(results[0]));
        }
        
        public void GetFirstRegisterDateAsync(string[] licenseKeys) {
            this.GetFirstRegisterDateAsync(licenseKeys, null);
        }
        
        public void GetFirstRegisterDateAsync(string[] licenseKeys, object userState) {
            if ((this.GetFirstRegisterDateOperationCompleted == null)) {
                this.GetFirstRegisterDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFirstRegisterDateOperationCompleted);
            }
            this.InvokeAsync("GetFirstRegisterDate", new object[] {
                        licenseKeys}, this.GetFirstRegisterDateOperationCompleted, userState);
        }
        
        private void OnGetFirstRegisterDateOperationCompleted(object arg) {
            if ((this.GetFirstRegisterDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFirstRegisterDateCompleted(this, new GetFirstRegisterDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetUniqueIdFirstRegisterDate", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public System.DateTime GetUniqueIdFirstRegisterDate(string uniqueId) {
            object[] results = this.Invoke("GetUniqueIdFirstRegisterDate", new object[] {
                        uniqueId});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetUniqueIdFirstRegisterDateAsync(string uniqueId) {
            this.GetUniqueIdFirstRegisterDateAsync(uniqueId, null);
        }
        
        public void GetUniqueIdFirstRegisterDateAsync(string uniqueId, object userState) {
            if ((this.GetUniqueIdFirstRegisterDateOperationCompleted == null)) {
                this.GetUniqueIdFirstRegisterDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUniqueIdFirstRegisterDateOperationCompleted);
            }
            this.InvokeAsync("GetUniqueIdFirstRegisterDate", new object[] {
                        uniqueId}, this.GetUniqueIdFirstRegisterDateOperationCompleted, userState);
        }
        
        private void OnGetUniqueIdFirstRegisterDateOperationCompleted(object arg) {
            if ((this.GetUniqueIdFirstRegisterDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUniqueIdFirstRegisterDateCompleted(this, new GetUniqueIdFirstRegisterDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/LicenseKeyCount", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public int LicenseKeyCount(string licenseKey, string hardwareId) {
            object[] results = this.Invoke("LicenseKeyCount", new object[] {
                        licenseKey,
                        hardwareId});
            return ((int)(results[0]));
        }

        public void LicenseKeyCountAsync(string licenseKey, string hardwareId) {
            this.LicenseKeyCountAsync(licenseKey, hardwareId, null);
        }
        
        public void LicenseKeyCountAsync(string licenseKey, string hardwareId, object userState) {
            if ((this.LicenseKeyCountOperationCompleted == null)) {
                this.LicenseKeyCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLicenseKeyCountOperationCompleted);
            }
            this.InvokeAsync("LicenseKeyCount", new object[] {
                        licenseKey,
                        hardwareId}, this.LicenseKeyCountOperationCompleted, userState);
        }
        
        private void OnLicenseKeyCountOperationCompleted(object arg) {
            if ((this.LicenseKeyCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LicenseKeyCountCompleted(this, new LicenseKeyCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/ViewLogLicenses", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response)]
        public CheckLicensesItem[] ViewLogLicenses(System.DateTime initial, System.DateTime final) {
            object[] results = this.Invoke("ViewLogLicenses", new object[] {
                        initial,
                        final});
            return ((CheckLicensesItem[])(results[0]));
        }

        public void ViewLogLicensesAsync(System.DateTime initial, System.DateTime final) {
            this.ViewLogLicensesAsync(initial, final, null);
        }
        
        public void ViewLogLicensesAsync(System.DateTime initial, System.DateTime final, object userState) {
            if ((this.ViewLogLicensesOperationCompleted == null)) {
                this.ViewLogLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnViewLogLicensesOperationCompleted);
            }
            this.InvokeAsync("ViewLogLicenses", new object[] {
                        initial,
                        final}, this.ViewLogLicensesOperationCompleted, userState);
        }
        
        private void OnViewLogLicensesOperationCompleted(object arg) {
            if ((this.ViewLogLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ViewLogLicensesCompleted(this, new ViewLogLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/AddToBlackListCandidate", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public ErrorCodesEnum AddToBlackListCandidate(string licenseKey, int reason, string body) {
            object[] results = this.Invoke("AddToBlackListCandidate", new object[] {
                        licenseKey,
                        reason,
                        body});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void AddToBlackListCandidateAsync(string licenseKey, int reason, string body) {
            this.AddToBlackListCandidateAsync(licenseKey, reason, body, null);
        }
        
        public void AddToBlackListCandidateAsync(string licenseKey, int reason, string body, object userState) {
            if ((this.AddToBlackListCandidateOperationCompleted == null)) {
                this.AddToBlackListCandidateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToBlackListCandidateOperationCompleted);
            }
            this.InvokeAsync("AddToBlackListCandidate", new object[] {
                        licenseKey,
                        reason,
                        body}, this.AddToBlackListCandidateOperationCompleted, userState);
        }
        
        private void OnAddToBlackListCandidateOperationCompleted(object arg) {
            if ((this.AddToBlackListCandidateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToBlackListCandidateCompleted(this, new AddToBlackListCandidateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/IsLicenseKeyBlackListedCandidate", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public bool IsLicenseKeyBlackListedCandidate(string licenseKey) {
            object[] results = this.Invoke("IsLicenseKeyBlackListedCandidate", new object[] {
                        licenseKey});
            return ((bool)(results[0]));
        }
        
        public void IsLicenseKeyBlackListedCandidateAsync(string licenseKey) {
            this.IsLicenseKeyBlackListedCandidateAsync(licenseKey, null);
        }
        
        public void IsLicenseKeyBlackListedCandidateAsync(string licenseKey, object userState) {
            if ((this.IsLicenseKeyBlackListedCandidateOperationCompleted == null)) {
                this.IsLicenseKeyBlackListedCandidateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseKeyBlackListedCandidateOperationCompleted);
            }
            this.InvokeAsync("IsLicenseKeyBlackListedCandidate", new object[] {
                        licenseKey}, this.IsLicenseKeyBlackListedCandidateOperationCompleted, userState);
        }
        
        private void OnIsLicenseKeyBlackListedCandidateOperationCompleted(object arg) {
            if ((this.IsLicenseKeyBlackListedCandidateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsLicenseKeyBlackListedCandidateCompleted(this, new IsLicenseKeyBlackListedCandidateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/CheckBlackList", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public BlackListedItem[] CheckBlackList(string[] licenseKeys) {
            object[] results = this.Invoke("CheckBlackList", new object[] {
                        licenseKeys});
            return ((BlackListedItem[])(results[0]));
        }
        
        public void CheckBlackListAsync(string[] licenseKeys) {
            this.CheckBlackListAsync(licenseKeys, null);
        }
        
        public void CheckBlackListAsync(string[] licenseKeys, object userState) {
            if ((this.CheckBlackListOperationCompleted == null)) {
                this.CheckBlackListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckBlackListOperationCompleted);
            }
            this.InvokeAsync("CheckBlackList", new object[] {
                        licenseKeys}, this.CheckBlackListOperationCompleted, userState);
        }
        
        private void OnCheckBlackListOperationCompleted(object arg) {
            if ((this.CheckBlackListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckBlackListCompleted(this, new CheckBlackListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetLicenseKeysByDateAndKey", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response, Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public CheckLicensesItem[] GetLicenseKeysByDateAndKey(System.DateTime initial, System.DateTime final, string licenseKey) {
            object[] results = this.Invoke("GetLicenseKeysByDateAndKey", new object[] {
                        initial,
                        final,
                        licenseKey});
            return ((CheckLicensesItem[])(results[0]));
        }
        
        public void GetLicenseKeysByDateAndKeyAsync(System.DateTime initial, System.DateTime final, string licenseKey) {
            this.GetLicenseKeysByDateAndKeyAsync(initial, final, licenseKey, null);
        }
        
        public void GetLicenseKeysByDateAndKeyAsync(System.DateTime initial, System.DateTime final, string licenseKey, object userState) {
            if ((this.GetLicenseKeysByDateAndKeyOperationCompleted == null)) {
                this.GetLicenseKeysByDateAndKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseKeysByDateAndKeyOperationCompleted);
            }
            this.InvokeAsync("GetLicenseKeysByDateAndKey", new object[] {
                        initial,
                        final,
                        licenseKey}, this.GetLicenseKeysByDateAndKeyOperationCompleted, userState);
        }
        
        private void OnGetLicenseKeysByDateAndKeyOperationCompleted(object arg) {
            if ((this.GetLicenseKeysByDateAndKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLicenseKeysByDateAndKeyCompleted(this, new GetLicenseKeysByDateAndKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetBlackListCandidates", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response)]
        public BlackListedCandidateItem[] GetBlackListCandidates() {
            object[] results = this.Invoke("GetBlackListCandidates", new object[0]);
            return ((BlackListedCandidateItem[])(results[0]));
        }
        
        public void GetBlackListCandidatesAsync() {
            this.GetBlackListCandidatesAsync(null);
        }
        
        public void GetBlackListCandidatesAsync(object userState) {
            if ((this.GetBlackListCandidatesOperationCompleted == null)) {
                this.GetBlackListCandidatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBlackListCandidatesOperationCompleted);
            }
            this.InvokeAsync("GetBlackListCandidates", new object[0], this.GetBlackListCandidatesOperationCompleted, userState);
        }
        
        private void OnGetBlackListCandidatesOperationCompleted(object arg) {
            if ((this.GetBlackListCandidatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBlackListCandidatesCompleted(this, new GetBlackListCandidatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/IsLicenseKeyBlackListed", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        public bool IsLicenseKeyBlackListed(string licenseKey) {
            object[] results = this.Invoke("IsLicenseKeyBlackListed", new object[] {
                        licenseKey});
            return ((bool)(results[0]));
        }
        
        public void IsLicenseKeyBlackListedAsync(string licenseKey) {
            this.IsLicenseKeyBlackListedAsync(licenseKey, null);
        }
        
        public void IsLicenseKeyBlackListedAsync(string licenseKey, object userState) {
            if ((this.IsLicenseKeyBlackListedOperationCompleted == null)) {
                this.IsLicenseKeyBlackListedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseKeyBlackListedOperationCompleted);
            }
            this.InvokeAsync("IsLicenseKeyBlackListed", new object[] {
                        licenseKey}, this.IsLicenseKeyBlackListedOperationCompleted, userState);
        }
        
        private void OnIsLicenseKeyBlackListedOperationCompleted(object arg) {
            if ((this.IsLicenseKeyBlackListedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsLicenseKeyBlackListedCompleted(this, new IsLicenseKeyBlackListedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/IsLicenseKeyGreenListed", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public bool IsLicenseKeyGreenListed(string licenseKey) {
            object[] results = this.Invoke("IsLicenseKeyGreenListed", new object[] {
                        licenseKey});
            return ((bool)(results[0]));
        }
        
        public void IsLicenseKeyGreenListedAsync(string licenseKey) {
            this.IsLicenseKeyGreenListedAsync(licenseKey, null);
        }
        
        public void IsLicenseKeyGreenListedAsync(string licenseKey, object userState) {
            if ((this.IsLicenseKeyGreenListedOperationCompleted == null)) {
                this.IsLicenseKeyGreenListedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicenseKeyGreenListedOperationCompleted);
            }
            this.InvokeAsync("IsLicenseKeyGreenListed", new object[] {
                        licenseKey}, this.IsLicenseKeyGreenListedOperationCompleted, userState);
        }
        
        private void OnIsLicenseKeyGreenListedOperationCompleted(object arg) {
            if ((this.IsLicenseKeyGreenListedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsLicenseKeyGreenListedCompleted(this, new IsLicenseKeyGreenListedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/MoveGreenListToBlackListCandidates", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public ErrorCodesEnum MoveGreenListToBlackListCandidates(GreenListedItem[] licenseKeys) {
            object[] results = this.Invoke("MoveGreenListToBlackListCandidates", new object[] {
                        licenseKeys});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void MoveGreenListToBlackListCandidatesAsync(GreenListedItem[] licenseKeys) {
            this.MoveGreenListToBlackListCandidatesAsync(licenseKeys, null);
        }
        
        public void MoveGreenListToBlackListCandidatesAsync(GreenListedItem[] licenseKeys, object userState) {
            if ((this.MoveGreenListToBlackListCandidatesOperationCompleted == null)) {
                this.MoveGreenListToBlackListCandidatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveGreenListToBlackListCandidatesOperationCompleted);
            }
            this.InvokeAsync("MoveGreenListToBlackListCandidates", new object[] {
                        licenseKeys}, this.MoveGreenListToBlackListCandidatesOperationCompleted, userState);
        }
        
        private void OnMoveGreenListToBlackListCandidatesOperationCompleted(object arg) {
            if ((this.MoveGreenListToBlackListCandidatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveGreenListToBlackListCandidatesCompleted(this, new MoveGreenListToBlackListCandidatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetBlackListetReasonLabel", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public string GetBlackListetReasonLabel(int reason) {
            object[] results = this.Invoke("GetBlackListetReasonLabel", new object[] {
                        reason});
            return ((string)(results[0]));
        }
        
        public void GetBlackListetReasonLabelAsync(int reason) {
            this.GetBlackListetReasonLabelAsync(reason, null);
        }
        
        public void GetBlackListetReasonLabelAsync(int reason, object userState) {
            if ((this.GetBlackListetReasonLabelOperationCompleted == null)) {
                this.GetBlackListetReasonLabelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBlackListetReasonLabelOperationCompleted);
            }
            this.InvokeAsync("GetBlackListetReasonLabel", new object[] {
                        reason}, this.GetBlackListetReasonLabelOperationCompleted, userState);
        }
        
        private void OnGetBlackListetReasonLabelOperationCompleted(object arg) {
            if ((this.GetBlackListetReasonLabelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBlackListetReasonLabelCompleted(this, new GetBlackListetReasonLabelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetTime", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetTime() {
            object[] results = this.Invoke("GetTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }
        
        public void GetTimeAsync() {
            this.GetTimeAsync(null);
        }
        
        public void GetTimeAsync(object userState) {
            if ((this.GetTimeOperationCompleted == null)) {
                this.GetTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTimeOperationCompleted);
            }
            this.InvokeAsync("GetTime", new object[0], this.GetTimeOperationCompleted, userState);
        }
        
        private void OnGetTimeOperationCompleted(object arg) {
            if ((this.GetTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTimeCompleted(this, new GetTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/BlackListCandidates", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public ErrorCodesEnum BlackListCandidates(BlackListedCandidateItem[] licenseKeys) {
            object[] results = this.Invoke("BlackListCandidates", new object[] {
                        licenseKeys});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void BlackListCandidatesAsync(BlackListedCandidateItem[] licenseKeys) {
            this.BlackListCandidatesAsync(licenseKeys, null);
        }
        
        public void BlackListCandidatesAsync(BlackListedCandidateItem[] licenseKeys, object userState) {
            if ((this.BlackListCandidatesOperationCompleted == null)) {
                this.BlackListCandidatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBlackListCandidatesOperationCompleted);
            }
            this.InvokeAsync("BlackListCandidates", new object[] {
                        licenseKeys}, this.BlackListCandidatesOperationCompleted, userState);
        }
        
        private void OnBlackListCandidatesOperationCompleted(object arg) {
            if ((this.BlackListCandidatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BlackListCandidatesCompleted(this, new BlackListCandidatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GreenListCandidates", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Encrypt=EncryptSoapMessagesAttribute.EncryptModeEnum.Request)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public ErrorCodesEnum GreenListCandidates(GreenListedItem[] LicenseKeys) {
            object[] results = this.Invoke("GreenListCandidates", new object[] {
                        LicenseKeys});
            return ((ErrorCodesEnum)(results[0]));
        }
        
        public void GreenListCandidatesAsync(GreenListedItem[] licenseKeys) {
            this.GreenListCandidatesAsync(licenseKeys, null);
        }
        
        public void GreenListCandidatesAsync(GreenListedItem[] licenseKeys, object userState) {
            if ((this.GreenListCandidatesOperationCompleted == null)) {
                this.GreenListCandidatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGreenListCandidatesOperationCompleted);
            }
            this.InvokeAsync("GreenListCandidates", new object[] {
                        licenseKeys}, this.GreenListCandidatesOperationCompleted, userState);
        }
        
        private void OnGreenListCandidatesOperationCompleted(object arg) {
            if ((this.GreenListCandidatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GreenListCandidatesCompleted(this, new GreenListCandidatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetBlackList", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public BlackListedItem[] GetBlackList() {
            object[] results = this.Invoke("GetBlackList", new object[0]);
            return ((BlackListedItem[])(results[0]));
        }
        
        public void GetBlackListAsync() {
            this.GetBlackListAsync(null);
        }
        
        public void GetBlackListAsync(object userState) {
            if ((this.GetBlackListOperationCompleted == null)) {
                this.GetBlackListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBlackListOperationCompleted);
            }
            this.InvokeAsync("GetBlackList", new object[0], this.GetBlackListOperationCompleted, userState);
        }
        
        private void OnGetBlackListOperationCompleted(object arg) {
            if ((this.GetBlackListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBlackListCompleted(this, new GetBlackListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quasato.com/GetGreenList", RequestNamespace="http://www.quasato.com/", ResponseNamespace="http://www.quasato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [EncryptSoapMessagesAttribute(Decrypt=EncryptSoapMessagesAttribute.DecryptModeEnum.Response)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticateSoapMessagesValue")]
        public GreenListedItem[] GetGreenList() {
            object[] results = this.Invoke("GetGreenList", new object[0]);
            return ((GreenListedItem[])(results[0]));
        }
        
        public void GetGreenListAsync() {
            this.GetGreenListAsync(null);
        }
        
        public void GetGreenListAsync(object userState) {
            if ((this.GetGreenListOperationCompleted == null)) {
                this.GetGreenListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGreenListOperationCompleted);
            }
            this.InvokeAsync("GetGreenList", new object[0], this.GetGreenListOperationCompleted, userState);
        }
        
        private void OnGetGreenListOperationCompleted(object arg) {
            if ((this.GetGreenListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGreenListCompleted(this, new GetGreenListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
