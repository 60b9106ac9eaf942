using System;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Quasato.WebServices
{
    public class AuthenticateSoapMessages : SoapHeader
    {

        public string userName;

        public string password;
    }
}

namespace Quasato.WebServices.DownloaderService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quasato.com/")]
    public class DownloaderFile {
        
        private string softwareIdField;
        
        private string fileIdField;
        
        private int priorityField;
        
        private Link linkTypeField;
        
        private int langIdField;
        
        private string versionField;
        
        private string fileNameField;
        
        private string filePathField;
        
        private string urlPathField;
        
        private string descriptionField;
        
        private int fileSizeField;
        
        private string detailledDescriptionField;
        
        public DownloaderFile() {
            this.softwareIdField = "";
            this.fileIdField = "";
            this.langIdField = 127;
            this.versionField = "";
            this.fileNameField = "";
            this.filePathField = "";
            this.urlPathField = "";
            this.descriptionField = "";
            this.detailledDescriptionField = "";
        }
        
        public DownloaderFile(string softwareId, string fileId, int priority, Link linkType, int langId, string version, string fileName, string filePath, string urlPath, string description, int fileSize, string detailledDescription) {
            this.softwareIdField = softwareId;
            this.fileIdField = fileId;
            this.priorityField = priority;
            this.linkTypeField = linkType;
            this.langIdField = langId;
            this.versionField = version;
            this.fileNameField = fileName;
            this.filePathField = filePath;
            this.urlPathField = urlPath;
            this.descriptionField = description;
            this.fileSizeField = fileSize;
            this.detailledDescriptionField = detailledDescription;
        }

        public string DetailledDescription {
            get {
                return this.detailledDescriptionField;
            }
            set {
                this.detailledDescriptionField = value;
            }
        }
        
        public int FileSize {
            get {
                return this.fileSizeField;
            }
            set {
                this.fileSizeField = value;
            }
        }
        
        public string SoftwareId {
            get {
                return this.softwareIdField;
            }
            set {
                this.softwareIdField = value;
            }
        }
        
        public string FileId {
            get {
                return this.fileIdField;
            }
            set {
                this.fileIdField = value;
            }
        }
        
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        public Link LinkType {
            get {
                return this.linkTypeField;
            }
            set {
                this.linkTypeField = value;
            }
        }
        
        public int LangId {
            get {
                return this.langIdField;
            }
            set {
                this.langIdField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        public string FilePath {
            get {
                return this.filePathField;
            }
            set {
                this.filePathField = value;
            }
        }
        
        public string URLPath {
            get {
                return this.urlPathField;
            }
            set {
                this.urlPathField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quasato.com/")]
        public enum Link {
            
            Direct,
            
            Push,
            
            MailPush,
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.312")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quasato.com/")]
    public class DownloaderMultipleRequests {
        
        private int countField;
        
        private System.DateTime maxRequestDateField;
        
        private System.DateTime minRequestDateField;
        
        private string serialNumberField;
        
        private string fileIdField;
        
        private int langIdField;
        
        private string versionField;

        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }

        public System.DateTime MaxRequestDate {
            get {
                return this.maxRequestDateField;
            }
            set {
                this.maxRequestDateField = value;
            }
        }
        
        public System.DateTime MinRequestDate {
            get {
                return this.minRequestDateField;
            }
            set {
                this.minRequestDateField = value;
            }
        }
        
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        public string FileId {
            get {
                return this.fileIdField;
            }
            set {
                this.fileIdField = value;
            }
        }
        
        public int LangId {
            get {
                return this.langIdField;
            }
            set {
                this.langIdField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.312")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quasato.com/")]
    public class DownloaderRequest {
        
        private string serialNumberField;
        
        private string emailField;
        
        private System.DateTime firstUseDateField;
        
        private string requestIdField;
        
        private System.DateTime requestDateField;
        
        private string fileIdField;
        
        private int langIdField;
        
        private string versionField;
        
        private bool downloadedField;
        
        private int downloadDurationField;
        
        private System.DateTime linkClickedField;
        
        private int retriesField;

        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public System.DateTime FirstUseDate {
            get {
                return this.firstUseDateField;
            }
            set {
                this.firstUseDateField = value;
            }
        }
        
        public string RequestId {
            get {
                return this.requestIdField;
            }
            set {
                this.requestIdField = value;
            }
        }
        
        public System.DateTime RequestDate {
            get {
                return this.requestDateField;
            }
            set {
                this.requestDateField = value;
            }
        }
        
        public string FileId {
            get {
                return this.fileIdField;
            }
            set {
                this.fileIdField = value;
            }
        }
        
        public int LangId {
            get {
                return this.langIdField;
            }
            set {
                this.langIdField = value;
            }
        }
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public bool Downloaded {
            get {
                return this.downloadedField;
            }
            set {
                this.downloadedField = value;
            }
        }
        
        public int DownloadDuration {
            get {
                return this.downloadDurationField;
            }
            set {
                this.downloadDurationField = value;
            }
        }
        
        public System.DateTime LinkClicked {
            get {
                return this.linkClickedField;
            }
            set {
                this.linkClickedField = value;
            }
        }
        
        public int Retries {
            get {
                return this.retriesField;
            }
            set {
                this.retriesField = value;
            }
        }
    }
}
