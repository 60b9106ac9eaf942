namespace m
{
    /// <summary>
    /// The operator a phone is registered with, as its 010 driver reports it
    /// (App.Contacts.Simulator.IOperatorInfo).
    /// </summary>
    public class OperatorInfo
    {
        private readonly App.Contacts.Simulator.IOperatorInfo info;

        public OperatorInfo(App.Contacts.Simulator.IOperatorInfo iInfo)
        {
            info = iInfo;
        }

        public string LongName
        {
            get { return info.LongOperatorName; }
        }

        public string ShortName
        {
            get { return info.ShortOperatorName; }
        }

        /// <summary>
        /// Numeric code of the operator (MCC and MNC).
        /// </summary>
        public string Code
        {
            get { return info.OperatorCode; }
        }

        public NetworkTypeKind NetworkType
        {
            get { return (NetworkTypeKind)(int)info.NetworkType; }
        }

        /// <summary>Long name ("" when unknown).</summary>
        public string GetLongName()
        {
            return LongName ?? "";
        }

        /// <summary>Numeric code ("" when unknown).</summary>
        public string GetCode()
        {
            return Code ?? "";
        }

        /// <summary>Short name ("" when unknown).</summary>
        public string GetShortName()
        {
            return ShortName ?? "";
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(LongName) ? (ShortName ?? Code) : LongName;
        }
    }
}
