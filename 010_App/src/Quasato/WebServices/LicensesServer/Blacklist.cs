using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Quasato.WebServices.LicensesServer
{
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://licensing.example/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [Serializable()]
    [DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BlackListedItem {
        
        public string LicenseKey;
        
        public System.DateTime Date;

        public int Reason;

        public BlackListedItem() : base()
        {
            
        }
        public BlackListedItem(string licenseKey, DateTime date, int reason): base()
        {
            this.LicenseKey = licenseKey;
            this.Date = date;
            this.Reason = reason;
        }

        public BlackListedItem(string licenseKey, int reason, string date): base()
        {
            this.LicenseKey = licenseKey;
            this.Reason = reason;
            this.Date = DateTime.Now.ToUniversalTime();
        }
    }

    public sealed class BlackListedLicenseKeys
    {
        private static readonly BlackListedLicenseKeys bl = new 
            BlackListedLicenseKeys();
        
        private BlackListedItem[] _data;

        private BlackListedLicenseKeys()
        {
            this._data = new BlackListedItem[]
                           {
                               new BlackListedItem("9QUBFW5L49TS7534",-7, ""),
                               new BlackListedItem("BRGP5DXEVRHUZ2FR",-7, ""),
                               new BlackListedItem("PD34NH3T4CN7M54V",-7, ""),
                               new BlackListedItem("P29SJ7HD4ASU4BQ3",-7, ""),
                               new BlackListedItem("HKCG6WD4F7WZRG4J",-7, ""),
                               new BlackListedItem("UB5JFCVD4BNB2LSD",-7, ""),                               
                               new BlackListedItem("LD4334TGYDBB2S3L",-7, ""),
                               new BlackListedItem("SX9DNXLUUGV6NBBT",-1, ""),
                               new BlackListedItem("2HCVNCAGBFXEXNP8",-7, ""),
                               new BlackListedItem("57ZKKENW2JSJQPLY",-7, ""),
                               new BlackListedItem("GU4NBLF93QQ75XCJ",-1, ""),
                               new BlackListedItem("G6RG698N4BGFZFTF",-1, ""),
                               new BlackListedItem("RZEEPVNZTEPS2HMT",-7, ""),
                               new BlackListedItem("7SMXF8RPV4PUD5BG",-7, ""),
                               new BlackListedItem("ANDZK2KJPRD4ZRR3",-1, ""),
                               new BlackListedItem("SE57KRCBN2BLRFQY",-1, ""),
                               new BlackListedItem("94UBT5FMLTFS75M4",-3, ""),
                               new BlackListedItem("CLYW23PVMAVKGTDR",-7, ""),
                               new BlackListedItem("TTTJBXLHLBH7SU4B",-7, ""),
                               new BlackListedItem("WYJ22UDU22VE4Y7L",-1, ""),
                               new BlackListedItem("XN6KWNJGVC2VCQ99",-7, ""),
                               new BlackListedItem("4KERNQQNJNZ3VBPQ",-4, ""),
                               new BlackListedItem("9TZ6974NA5FH53D4",-7, ""),
                               new BlackListedItem("5NERTQLG56X3RGPQ",-7, ""),
                               new BlackListedItem("STVDX7UH3GZURPJZ",-1, ""),
                               new BlackListedItem("3H424SV6P7NNBK4P",-7, ""),
                               new BlackListedItem("ES8RHYAWSAAWD55S",-7, "")                               
                           };
        }
        
        public static BlackListedItem[] GetBlackListedLicenseKeys()
        {
                return bl._data;
        }


    }
}
