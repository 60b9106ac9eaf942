namespace Quasato.Portal.Service {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGenerator", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PollManagementServiceSoap", Namespace="http://www.melrarex.com/")]
    public class PollManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private AuthHeader authHeaderValueField;

        public PollManagementService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["PollManagementServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://localhost/WsDev/PollManagementService.asmx";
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetPolls", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Poll")]
        public Quasato.Portal.Object.Poll[] GetPolls(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetPolls", new object[] {
                        oem});
            return ((Quasato.Portal.Object.Poll[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetPolls(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPolls", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Poll[] EndGetPolls(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Poll[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/CreatePoll", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreatePoll(Quasato.Portal.Object.OEM oem, System.DateTime date, bool published) {
            this.Invoke("CreatePoll", new object[] {
                        oem,
                        date,
                        published});
        }
        
        public System.IAsyncResult BeginCreatePoll(Quasato.Portal.Object.OEM oem, System.DateTime date, bool published, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreatePoll", new object[] {
                        oem,
                        date,
                        published}, callback, asyncState);
        }
        
        public void EndCreatePoll(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/UpdatePoll", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdatePoll(Quasato.Portal.Object.Poll poll) {
            this.Invoke("UpdatePoll", new object[] {
                        poll});
        }
        
        public System.IAsyncResult BeginUpdatePoll(Quasato.Portal.Object.Poll poll, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePoll", new object[] {
                        poll}, callback, asyncState);
        }
        
        public void EndUpdatePoll(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/DeletePoll", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeletePoll(Quasato.Portal.Object.Poll poll) {
            this.Invoke("DeletePoll", new object[] {
                        poll});
        }
        
        public System.IAsyncResult BeginDeletePoll(Quasato.Portal.Object.Poll poll, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeletePoll", new object[] {
                        poll}, callback, asyncState);
        }
        
        public void EndDeletePoll(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/AddPollText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddPollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.Language language, string text) {
            this.Invoke("AddPollText", new object[] {
                        poll,
                        language,
                        text});
        }
        
        public System.IAsyncResult BeginAddPollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.Language language, string text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddPollText", new object[] {
                        poll,
                        language,
                        text}, callback, asyncState);
        }
        
        public void EndAddPollText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/UpdatePollText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdatePollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.LocalizedText text) {
            this.Invoke("UpdatePollText", new object[] {
                        poll,
                        text});
        }
        
        public System.IAsyncResult BeginUpdatePollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.LocalizedText text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePollText", new object[] {
                        poll,
                        text}, callback, asyncState);
        }
        
        public void EndUpdatePollText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/DeletePollText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeletePollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.LocalizedText text) {
            this.Invoke("DeletePollText", new object[] {
                        poll,
                        text});
        }
        
        public System.IAsyncResult BeginDeletePollText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.LocalizedText text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeletePollText", new object[] {
                        poll,
                        text}, callback, asyncState);
        }
        
        public void EndDeletePollText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/AddPollLine", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddPollLine(Quasato.Portal.Object.Poll poll, int count) {
            this.Invoke("AddPollLine", new object[] {
                        poll,
                        count});
        }
        
        public System.IAsyncResult BeginAddPollLine(Quasato.Portal.Object.Poll poll, int count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddPollLine", new object[] {
                        poll,
                        count}, callback, asyncState);
        }
        
        public void EndAddPollLine(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/DeletePollLine", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeletePollLine(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line) {
            this.Invoke("DeletePollLine", new object[] {
                        poll,
                        line});
        }
        
        public System.IAsyncResult BeginDeletePollLine(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeletePollLine", new object[] {
                        poll,
                        line}, callback, asyncState);
        }
        
        public void EndDeletePollLine(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/AddPollLineText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddPollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.Language language, string text) {
            this.Invoke("AddPollLineText", new object[] {
                        poll,
                        line,
                        language,
                        text});
        }
        
        public System.IAsyncResult BeginAddPollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.Language language, string text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddPollLineText", new object[] {
                        poll,
                        line,
                        language,
                        text}, callback, asyncState);
        }
        
        public void EndAddPollLineText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/UpdatePollLineText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdatePollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.LocalizedText text) {
            this.Invoke("UpdatePollLineText", new object[] {
                        poll,
                        line,
                        text});
        }
        
        public System.IAsyncResult BeginUpdatePollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.LocalizedText text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdatePollLineText", new object[] {
                        poll,
                        line,
                        text}, callback, asyncState);
        }
        
        public void EndUpdatePollLineText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/DeletePollLineText", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeletePollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.LocalizedText text) {
            this.Invoke("DeletePollLineText", new object[] {
                        poll,
                        line,
                        text});
        }
        
        public System.IAsyncResult BeginDeletePollLineText(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, Quasato.Portal.Object.LocalizedText text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeletePollLineText", new object[] {
                        poll,
                        line,
                        text}, callback, asyncState);
        }
        
        public void EndDeletePollLineText(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/GetCurrentPoll", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Quasato.Portal.Object.Poll GetCurrentPoll(Quasato.Portal.Object.OEM oem) {
            object[] results = this.Invoke("GetCurrentPoll", new object[] {
                        oem});
            return ((Quasato.Portal.Object.Poll)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCurrentPoll(Quasato.Portal.Object.OEM oem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCurrentPoll", new object[] {
                        oem}, callback, asyncState);
        }
        
        public Quasato.Portal.Object.Poll EndGetCurrentPoll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Quasato.Portal.Object.Poll)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melrarex.com/Vote", RequestNamespace="http://www.melrarex.com/", ResponseNamespace="http://www.melrarex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Vote(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line) {
            this.Invoke("Vote", new object[] {
                        poll,
                        line});
        }
        
        public System.IAsyncResult BeginVote(Quasato.Portal.Object.Poll poll, Quasato.Portal.Object.PollLine line, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Vote", new object[] {
                        poll,
                        line}, callback, asyncState);
        }
        
        public void EndVote(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
