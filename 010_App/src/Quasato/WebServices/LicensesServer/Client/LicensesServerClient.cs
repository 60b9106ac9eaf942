namespace Quasato.WebServices.LicensesServer.Client {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void TestLicensesServerCompletedEventHandler(object sender, TestLicensesServerCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void TestLicensesServerWithEncryptionCompletedEventHandler(object sender, TestLicensesServerWithEncryptionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void LogLicenseCompletedEventHandler(object sender, LogLicenseCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void LogLicensesCompletedEventHandler(object sender, LogLicensesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void ViewLogLicensesCompletedEventHandler(object sender, ViewLogLicensesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void LicenseKeyCountCompletedEventHandler(object sender, LicenseKeyCountCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetLicenseKeysByDateAndKeyCompletedEventHandler(object sender, GetLicenseKeysByDateAndKeyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void LogUsagesCompletedEventHandler(object sender, LogUsagesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetBlackListCandidatesCompletedEventHandler(object sender, GetBlackListCandidatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void AddToBlackListCandidateCompletedEventHandler(object sender, AddToBlackListCandidateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void BlackListCandidatesCompletedEventHandler(object sender, BlackListCandidatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void CheckBlackListCompletedEventHandler(object sender, CheckBlackListCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetBlackListCompletedEventHandler(object sender, GetBlackListCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetBlackListetReasonLabelCompletedEventHandler(object sender, GetBlackListetReasonLabelCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetFirstRegisterDateCompletedEventHandler(object sender, GetFirstRegisterDateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetGreenListCompletedEventHandler(object sender, GetGreenListCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetTimeCompletedEventHandler(object sender, GetTimeCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetUniqueIdFirstRegisterDateCompletedEventHandler(object sender, GetUniqueIdFirstRegisterDateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GreenListCandidatesCompletedEventHandler(object sender, GreenListCandidatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void IsLicenseKeyBlackListedCandidateCompletedEventHandler(object sender, IsLicenseKeyBlackListedCandidateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void IsLicenseKeyBlackListedCompletedEventHandler(object sender, IsLicenseKeyBlackListedCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void IsLicenseKeyGreenListedCompletedEventHandler(object sender, IsLicenseKeyGreenListedCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void MoveGreenListToBlackListCandidatesCompletedEventHandler(object sender, MoveGreenListToBlackListCandidatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quasato.example/")]
    public enum ErrorCodesEnum {

        /// <remarks/>
        Success,

        /// <remarks/>
        WrongParameters,

        /// <remarks/>
        InsertOperationFailure,

        /// <remarks/>
        SelectOperationFailure,

        /// <remarks/>
        SqlConstraintFailure,
    }

    /// <remarks/>
    public interface ILicensesServer {

        /// <remarks/>
        AuthenticateSoapMessages AuthenticateSoapMessagesValue {
            get;
            set;
        }

        /// <remarks/>
        string TestLicensesServer();

        /// <remarks/>
        string TestLicensesServerWithEncryption();

        /// <remarks/>
        ErrorCodesEnum LogLicense(string hardwareId, string licenseKey, string version);

        /// <remarks/>
        ErrorCodesEnum LogLicenses(string hardwareId, string[] licenseKeys, string version);

        /// <remarks/>
        ErrorCodesEnum LogUsages(int usage, int productId, string hardwareId, string[] identifiers, string version);

        /// <remarks/>
        ErrorCodesEnum LogUsagesWithLicenseKeys(int usage, int productId, string hardwareId, string[] identifiers, string version, string[] licenseKeys);

        /// <remarks/>
        CheckUsagesItem[] GetUnallowedUsages(int productId, int usageId, System.DateTime minDate, System.DateTime maxDate);

        /// <remarks/>
        ErrorCodesEnum AddAllowedUsages(int productId, string[] identifiers, int usageId);

        /// <remarks/>
        CheckUsagesItem[] GetUsagesByLicenseKeyAndHardwareId(string licenseKey, string hardwareId);

        /// <remarks/>
        FirstRegisterDate[] GetFirstRegisterDate(string[] licenseKeys);

        /// <remarks/>
        System.DateTime GetUniqueIdFirstRegisterDate(string uniqueId);

        /// <remarks/>
        int LicenseKeyCount(string licenseKey, string hardwareId);

        /// <remarks/>
        CheckLicensesItem[] ViewLogLicenses(System.DateTime initial, System.DateTime final);

        /// <remarks/>
        CheckLicensesItem[] GetLicenseKeysByDateAndKey(System.DateTime initial, System.DateTime final, string licenseKey);

        /// <remarks/>
        BlackListedCandidateItem[] GetBlackListCandidates();

        /// <remarks/>
        ErrorCodesEnum BlackListCandidates(BlackListedCandidateItem[] licenseKeys);

        /// <remarks/>
        ErrorCodesEnum AddToBlackListCandidate(string licenseKey, int reason, string body);

        /// <remarks/>
        bool IsLicenseKeyBlackListedCandidate(string licenseKey);

        /// <remarks/>
        BlackListedItem[] CheckBlackList(string[] licenseKeys);

        /// <remarks/>
        BlackListedItem[] GetBlackList();

        /// <remarks/>
        bool IsLicenseKeyBlackListed(string licenseKey);

        /// <remarks/>
        string GetBlackListetReasonLabel(int reason);

        /// <remarks/>
        ErrorCodesEnum GreenListCandidates(GreenListedItem[] LicenseKeys);

        /// <remarks/>
        GreenListedItem[] GetGreenList();

        /// <remarks/>
        bool IsLicenseKeyGreenListed(string licenseKey);

        /// <remarks/>
        ErrorCodesEnum MoveGreenListToBlackListCandidates(GreenListedItem[] licenseKeys);

        /// <remarks/>
        System.DateTime GetTime();
    }
}
