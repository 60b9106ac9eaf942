/*
 * Keeps one shared instance of each telephony encoding in static fields and hands them out through
 * read-only static properties, so callers reuse the same objects.
 */
using System;
using System.Text;

using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;
using App.Device;
using App.SyncAt;
using CellBroadcast;

namespace DriveSwitching
{
    /// <summary>
    /// Base class of the encodings used for telephony strings.
    /// </summary>	
    public abstract class EncodingBase : Encoding
    {
        public static Encoding GSM { get { return gsmEncoding; } }
        public static Encoding UCS2 { get { return ucs2Encoding; } }
        public static Encoding BinHex { get { return binHexEncoding; } }
        public static Encoding Byte { get { return byteEncoding; } }
        public static Encoding QuotedPrintable { get { return quotedPrintableEncoding; } }
        public static Encoding Base64 { get { return base64Encoding; } }
        /// <summary>
        /// Returns the same object as Byte, so both names share the one-byte-per-character mapping
        /// of Latin1Encoding.
        /// </summary>
        public static Encoding ISO8859 { get { return byteEncoding; } }

        protected EncodingBase()
            : base()
        {
        }

        /// <summary>
        /// These initializers run in declaration order before the class is first used, and each
        /// instance is shared by every caller of its property.
        /// </summary>
        protected static Encoding gsmEncoding = new GSMEncoding();
        protected static Encoding ucs2Encoding = new UCS2Encoding();
        protected static Encoding binHexEncoding = new BinHexEncoding();
        protected static Encoding byteEncoding = new Latin1Encoding();
        protected static Encoding quotedPrintableEncoding = new QuotedPrintableEncoding();
        protected static Encoding base64Encoding = new Base64Encoding();
    }
}
