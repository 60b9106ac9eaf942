/*
 * Decodes a cell broadcast page of at least 88 bytes. The first two bytes are the serial number
 * and the next two the message identifier, both as big-endian 16-bit values. Bytes 4 and 5 are the
 * coding scheme and page parameter, and 7-bit packed text follows from byte 6. The text is
 * unpacked into septets and turned into a string by the GSM encoding. With debug logging on, the
 * raw bytes are also dumped as hex. Decoding errors after the size check are logged and swallowed,
 * so fields keep their defaults or whatever was set before the failure.
 */
using System;
using System.Text;

namespace CellBroadcast
{
    public class CellBroadcastMessage
    {

        /// <summary>
        /// A full page is 88 bytes: a 6-byte header followed by 82 content bytes.
        /// </summary>
        private static readonly int MIN_CBM_PDU_BYTES = 88;

        private byte[] PDU;
        private string sn;
        private string mi;
        private byte dsc;
        private byte pp;
        private string message;

        public string SerialNumber
        {
            get { return this.sn; }
        }

        public string MessageIdentifier
        {
            get { return this.mi; }
        }

        public byte DataCodingScheme
        {
            get { return this.dsc; }
        }

        public byte PageParameter
        {
            get { return this.pp; }
        }

        public string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// A null PDU marks an object that holds no decoded data, which ToString relies on.
        /// </summary>
        public CellBroadcastMessage()
        {
            this.PDU = null;
            this.sn = "";
            this.mi = "";
            this.dsc = 0;
            this.pp = 0;
            this.message = "";
        }

        public CellBroadcastMessage(byte[] data)
            : this()
        {

            if (global::App.Contacts2.Log.IsDebug)
                global::App.Contacts2.Log.LogDebug("CBMDecoder: Pdu:{0} bytes", new object[] { data == null ? "(null)" : data.Length.ToString() });

            // This check sits outside the try block, so a null or short array throws to the caller
            // instead of being logged and swallowed.
            if (data == null || data.Length < CellBroadcastMessage.MIN_CBM_PDU_BYTES)
            {
                global::App.Contacts2.Log.LogError("CBMDecoder: Wrong parameters.");
                throw new global::App.Obex2.UnknownException(global::CountedFields.FileErrorCode.ERANGE, "CBMDecoder: Invalid packet size.");
            }

            try
            {
                // PDU is set before decoding starts, so ToString switches to the formatted output
                // even if a later step throws.
                this.PDU = data;

                if (global::App.Contacts2.Log.IsDebug)
                {
                    int totalBytes = 0;
                    int bytes = 0;
                    int n = 0;
                    byte[] row;

                    const int BYTES_PER_ROW = 16;
                    // Each 66-byte row holds 16 hex pairs three columns apart (positions 0 to 47),
                    // a tab at 48, then 16 display characters starting at 49.
                    const int LEN_ROW = BYTES_PER_ROW * 4 + 2;
                    const int LEN_BLOCK_HEX = BYTES_PER_ROW * 3 + 1;

                    do
                    {

                        row = new byte[LEN_ROW];
                        for (int k = 0; k < LEN_ROW; k++)
                            row[k] = (byte)' ';

                        // The last row may be short: 88 bytes give five full rows and one row of
                        // 8.
                        bytes = this.PDU.Length - totalBytes < BYTES_PER_ROW
                            ? this.PDU.Length - totalBytes
                            : BYTES_PER_ROW;

                        for (int i = 0; i < bytes; i++)
                        {
                            byte b = this.PDU[n++];
                            string hex = b.ToString("X2");
                            row[i * 3] = (byte)hex[0];
                            row[i * 3 + 1] = (byte)hex[1];
                            // Letters and digits appear as themselves, and every other byte is
                            // shown as '.'.
                            row[LEN_BLOCK_HEX + i] = Char.IsLetterOrDigit((char)b) ? b : (byte)'.';
                            totalBytes++;
                        }

                        row[LEN_BLOCK_HEX - 1] = (byte)'\t';

                        if (global::App.Contacts2.Log.IsDebug)
                            global::App.Contacts2.Log.LogDebug(Encoding.ASCII.GetString(row));

                    }
                    while (totalBytes != this.PDU.Length);

                }

                // Big-endian: bytes 0x12 0x34 give 4660. The serial number is kept as this whole
                // decimal value and is not split into fields.
                int val = (PDU[0] << 8) | (0xffff & PDU[1]);
                this.sn = val.ToString();
                if (global::App.Contacts2.Log.IsDebug)
                    global::App.Contacts2.Log.LogDebug("CBMDecoder: sn:{0}.", new object[] { sn });

                val = (PDU[2] << 8) | (0xffff & PDU[3]);
                this.mi = val.ToString();
                if (global::App.Contacts2.Log.IsDebug)
                    global::App.Contacts2.Log.LogDebug("CBMDecoder: mi:{0}.", new object[] { mi });

                this.dsc = PDU[4];
                this.pp = PDU[5];

                // The text starts at byte 6. For 88 bytes, len is 81, which is the number of
                // septets that fit in 71 bytes (71 × 8 / 7 rounds down to 81).
                int idx = 6;
                int len = this.PDU.Length - idx - 1;
                int byteLen = 71;

                byte[] packed = new byte[len];

                int j = 0;
                // r counts how many bits of the previous byte have already been used. Every 7
                // input bytes yield 8 septets.
                int r = 8;
                for (int t = idx; t < (idx + byteLen); t++)
                {
                    if (r == 8)
                    {
                        packed[j] = (byte)(PDU[t] & 0x7f);
                        r = 1;
                    }
                    else
                    {
                        // The low bits of this septet come from the high bits of the previous
                        // byte, and the rest come from the current byte.
                        packed[j] = (byte)((PDU[t - 1] >> (8 - r)) & 0x7f);
                        if (r < 7)
                        {
                            packed[j] |= (byte)(PDU[t] << r & 0x7f);
                        }
                        else
                        {//Last one, don't advance position in the outer loop
                            // At r == 7 the whole septet is the top 7 bits of the previous byte. t
                            // is held back so the next pass starts fresh on the current byte with
                            // r == 8.
                            t--;
                        }
                        r++;
                    }
                    j++;
                }

                // Emits a final septet when the loop stops with the last byte's top 7 bits still
                // unread and output space remains.
                if (r == 7 && j < len)
                {
                    packed[j++] = (byte)(this.PDU[idx + byteLen - 1] >> 1 & 0x7f);
                }

                // Carriage returns are stripped from both ends first, then line feeds.
                this.message = global::DriveSwitching.EncodingBase.GSM.GetString(packed).Trim('\r').Trim('\n');

                if (global::App.Contacts2.Log.IsDebug)
                    global::App.Contacts2.Log.LogDebug("CBMDecoder: Decoded text: '{0}'.", new object[] { message });

            }
            catch (Exception exception)
            {
                // The exception is not rethrown. The object remains with whatever fields were set
                // before the failure.
                global::App.Contacts2.Log.LogError("CBMDecoder: {0} {1}", new object[] { exception.Message, exception.StackTrace });
            }
        }

        public override string ToString()
        {
            // Objects built without data fall back to the default type-name text.
            if (this.PDU == null)
                return base.ToString();

            return string.Format("CBMDecoder: sn:{0} - mi:{1} - dsc:{2} - pp:{3} - msg:{4}", this.sn, this.mi, this.dsc, this.pp, this.message);
        }
    }
}
