using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Quasato.WebServices.LicensesServer
{
    /// <summary>
    /// Date on which the server first saw a licence key.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FirstRegisterDate {

        public string LicenseKey;

        public System.DateTime RegisterDate;
    }

    /// <summary>
    /// A licence key proposed for the black list, with the reason and the text of the report.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BlackListedCandidateItem {

        public string LicenseKey;

        public System.DateTime Date;

        public int Reason;

        public string Body;
    }

    /// <summary>
    /// A licence key of the green list.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GreenListedItem {

        public string LicenseKey;

        public System.DateTime Date;
    }
}
