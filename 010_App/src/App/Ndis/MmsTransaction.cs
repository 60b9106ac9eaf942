/*
 * Defines the abstract contract for sending an MMS over a Channel, along with the message and
 * attachment shapes it sends. Send, SendPduWithId and SendPduNoId all lead into SendMessage or
 * SendPdu, dropping whichever ids the caller does not ask for. The default SendMessage turns the
 * message into a PDU with MmsMessage.Encode and passes it to SendPdu, which a subclass must
 * override unless it overrides SendMessage instead. Encode feeds recipients, subject, flags and
 * attachments into an MmsEncoder, and picks each attachment's MIME type from its file extension
 * through GetMimeType.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using App.Contacts2;
using AutoClickHazardousDevice;
using ConnectionModel;

namespace App.Ndis
{
    /// <summary>
    /// Base class for sending MMS over a communication channel.
    /// </summary>
    public abstract class MmsTransaction
    {
        /// <summary>
        /// Set only through SetProgressHandler and null until then, so code that invokes it must
        /// allow for null.
        /// </summary>
        protected ProgressHandler progressDelegate;
        /// <summary>
        /// Written only through the write-only SaveMMSToDisk property; nothing in this class reads
        /// it.
        /// </summary>
        protected bool saveMmsToDisk;

        protected MmsTransaction()
        {
        }

        public abstract bool Start(Channel iChannel);

        public abstract void Stop();

        public void SetProgressHandler(ProgressHandler iDeletgate)
        {
            progressDelegate = iDeletgate;
        }

        public virtual void Cancel()
        {
        }

        public virtual void Release()
        {
        }

        public void Send(Channel iChannel, MmsMessage iMms, out string oTransactionId)
        {
            string msgId;
            // The message id is discarded; callers that need it call SendMessage directly.
            this.SendMessage(iChannel, iMms, out oTransactionId, out msgId);
        }

        public virtual void SendMessage(Channel iChannel, MmsMessage iMms, out string oTransactionId, out string oMsgId)
        {
            // Encode runs before any channel work, so a message that fails to encode throws before
            // anything reaches the channel.
            this.SendPdu(iChannel, iMms.Encode(), out oTransactionId, out oMsgId);
        }

        protected virtual void SendPdu(Channel iChannel, byte[] iPdu, out string oTransactionId, out string oMsgId)
        {
            // Always throws, so a subclass must override SendPdu or override SendMessage so that
            // this is never reached.
            throw new StackException();
        }

        public void SendPduWithId(Channel iChannel, byte[] iPdu, out string oTransactionId)
        {
            string msgId;
            this.SendPdu(iChannel, iPdu, out oTransactionId, out msgId);
        }

        public void SendPduNoId(Channel iChannel, byte[] iPdu)
        {
            string unused;
            // Both out parameters write to the same local and neither value reaches the caller.
            this.SendPdu(iChannel, iPdu, out unused, out unused);
        }

        public virtual bool RequiresChannel
        {
            // True unless a subclass overrides it.
            get { return true; }
        }

        public bool SaveMMSToDisk
        {
            set { saveMmsToDisk = value; }
        }

        /// <summary>
        /// Attachment of an MMS.
        /// </summary>
        public abstract class MmsEnclosure
        {
            public abstract string Name { get; set; }

            public abstract byte[] Data { get; set; }

            protected MmsEnclosure()
            {
            }
        }

        /// <summary>
        /// MMS content to send.
        /// </summary>
        public abstract class MmsMessage
        {
            /// <summary>
            /// Extension-to-MIME table shared by all messages; it is built on the first GetMimeType
            /// call, and its lookups ignore case.
            /// </summary>
            private static Hashtable mimeTypes;

            public abstract string[] TOs { get; set; }

            public abstract string[] CCs { get; set; }

            public abstract string Text { get; set; }

            public abstract string Subject { get; set; }

            public abstract string Smile { get; set; }

            public abstract bool ReqAck { get; set; }

            public abstract MmsEnclosure[] Enclosures { get; set; }

            /// <summary>
            /// Returns the MIME type matching the extension of a file name.
            /// </summary>
            public static string GetMimeType(string iName)
            {
                string extension = iName;
                // Keeps only the text after the last dot, e.g. "photo.back.JPG" becomes "back.JPG"
                // and then "JPG". A name without a dot is used whole as the extension.
                int pos = extension.IndexOf('.');
                while (pos >= 0)
                {
                    extension = extension.Substring(pos + 1);
                    pos = extension.IndexOf('.');
                }

                if (mimeTypes == null)
                {
                    mimeTypes = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
                    mimeTypes.Add("wav", "audio/wav");
                    mimeTypes.Add("mid", "audio/midi");
                    mimeTypes.Add("midi", "audio/midi");
                    mimeTypes.Add("imy", "audio/imy");
                    mimeTypes.Add("mmf", "audio/mmf");
                    mimeTypes.Add("amr", "audio/amr");
                    mimeTypes.Add("jpeg", "image/jpeg");
                    mimeTypes.Add("jpg", "image/jpeg");
                    mimeTypes.Add("gif", "image/gif");
                    mimeTypes.Add("png", "image/png");
                    mimeTypes.Add("txt", "text/plain");
                    mimeTypes.Add("rtf", "text/rtf");
                }

                // Because the table ignores case, "JPG" matches "jpg" and gives "image/jpeg".
                string mimeType = (string)mimeTypes[extension];
                if (mimeType == null)
                {
                    // An unknown extension such as "zip" becomes "application/x-zip".
                    mimeType = "application/x-" + extension;
                }
                return mimeType;
            }

            /// <summary>
            /// Encodes the message as an MMS PDU.
            /// </summary>
            public byte[] Encode()
            {
                MmsEncoder encoder = new MmsEncoder();
                // TOs, CCs and Enclosures are iterated with no null check, so all three must be
                // set before Encode is called, even if they are empty.
                foreach (string to in TOs)
                {
                    encoder.AddRecipient(to, MmsEncoder.RecipientType.To);
                }
                foreach (string cc in CCs)
                {
                    encoder.AddRecipient(cc, MmsEncoder.RecipientType.Cc);
                }
                encoder.Subject = Subject;
                encoder.XMmsDeliveryReport = ReqAck;
                encoder.Smile = Smile;
                foreach (MmsEnclosure enclosure in Enclosures)
                {
                    // Path.GetExtension gives ".png"; removing the dot leaves "png", which
                    // GetMimeType looks up directly.
                    encoder.AddAttachment(GetMimeType(Path.GetExtension(enclosure.Name).Replace(".", "")), enclosure.Name, enclosure.Data);
                }
                // An empty Text adds no part; any other Text is added after the enclosures as a
                // UTF-8 "main.txt" text/plain part.
                if (Text != "")
                {
                    encoder.AddAttachment("text/plain", "main.txt", Encoding.UTF8.GetBytes(Text));
                }

                MemoryStream stream = new MemoryStream();
                // The encoder writes the complete PDU into the memory stream, and those bytes are
                // returned as the result.
                encoder.WriteTo(stream);
                return stream.ToArray();
            }

            protected MmsMessage()
            {
            }
        }

        public enum SendingState
        {
            SendingToPhone = 0,
            SendingToServer = 1,
        }

        /// <summary>
        /// iState says which leg of sending is in progress, and iPos out of iMax gives the position
        /// within it.
        /// </summary>
        public delegate void ProgressHandler(SendingState iState, int iPos, int iMax, int target, int unit);
    }
}
