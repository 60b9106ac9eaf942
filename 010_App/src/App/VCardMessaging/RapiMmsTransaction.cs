/*
 * Sends an MMS through a RAPI-connected handheld. It builds a TLV command of recipients, subject,
 * text, smile, acknowledgement flag and attachment paths, after copying each attachment into the
 * device's temporary folder. Start must be called before SendMessage, because it creates the
 * static UTF-16 encoder the command builder uses; Stop clears the instance flag so that Start can
 * succeed again. The nested RapiMessage and RapiEnclosure hold the content, and RapiMessage also
 * has its own binary layout through WriteTo and ReadFrom, plus a text summary through Encode and
 * ToString. The device's two-byte reply becomes both the transaction id and the message id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using App.Contacts2;
using App.Contacts.Simulator;
using App.Ndis;
using Devices;

namespace App.VCardMessaging
{
		/// <summary>
		/// Class to handle sending MMS in Pocket PC mode.
		/// </summary>
		public class RapiMmsTransaction: MmsTransaction
		{
            /// <summary>
            /// The driver is not stored; the constructor does nothing.
            /// </summary>
            public RapiMmsTransaction(RapiDriver rapiDriver)
            {

            }

            /// <summary>
            /// Method to set up proper RAPI channel settings. 
            /// Here are some RAPI-specific attributes state.
            /// </summary>
            /// <param name="iChannel">Communication media instance.</param>
            /// <returns>Flag indicating the setup result.</returns>
            public override bool Start(Channel iChannel)
            {
                // A second Start without a Stop in between returns false and leaves the encoders
                // as they are.
                if (mbRapiChannelSet)
                {
                    return false;
                }

                // These are static, so they are shared by all instances and each successful Start
                // replaces them.
                msEncodingUnicode = new UnicodeEncoding();
                msEncodingAnsi    = new ASCIIEncoding();                

                mbRapiChannelSet  = true;
                return mbRapiChannelSet;
            }

            /// <summary>
            /// Method to reset RAPI channel setting.
            /// </summary>
            public override void Stop()
            {
                mbRapiChannelSet = false;
            }

            /// <summary>
            /// Send a mms message.
            /// </summary>
            /// <param name="iChannel">I: Channel.</param>
            /// <param name="iMms">I: Mms to be sent.</param>
            /// <param name="oTransactionId">O: Transaction id assigned to Mms.</param> 
            /// <param name="oMsgId">O: Message id assigned to Mms.</param>
            public override void SendMessage(Channel iChannel, MmsMessage iMms, out string oTransactionId, out string oMsgId)
            {               
                byte[] outBuffer;

                // The channel must be a RapiChannel whose ceRapi is a RapiContactStore that can
                // also be cast to CeRapiDesktop for the file operations below.
                RapiChannel sm = iChannel as RapiChannel;
                RapiContactStore rapi = sm.ceRapi as RapiContactStore;                
                // Progress is raised at 10, 40, 70, 90 and 100 out of 100 as the command is
                // assembled, sent and confirmed.
                sm.RaiseProgress("SendMms", 100, 10);


                //TLV command stream                
                TlvBuffer tlvstream = new TlvBuffer();                
                // Tag 16 carries 2 here, where the SMS sender uses 1.
                tlvstream.Add(new Tlv(16, new byte[] { 2 } ));

                // TOs has no null check, so it must be set; each address becomes its own tag 17
                // entry, while CCs are optional and go under tag 18.
                foreach (string Address in iMms.TOs)
                {
                    tlvstream.Add(new Tlv(17, msEncodingUnicode.GetBytes(Address)));
                }

                if (iMms.CCs != null)
                foreach (string Address in iMms.CCs)
                {
                    tlvstream.Add(new Tlv(18, msEncodingUnicode.GetBytes(Address)));
                }

                // Subject and Text must not be null; GetBytes throws on a null string. A missing
                // Smile goes as an empty one.
                tlvstream.Add(new Tlv(19, msEncodingUnicode.GetBytes(iMms.Subject)));
                tlvstream.Add(new Tlv(20, msEncodingUnicode.GetBytes(iMms.Text)));
                // Tag 21 carries the smile and tag 23 carries 2 when an acknowledgement is
                // requested, otherwise 0.
                tlvstream.Add(new Tlv(21, msEncodingUnicode.GetBytes((iMms.Smile == null) ? "" : iMms.Smile)));
                tlvstream.Add(new Tlv(23, (iMms.ReqAck) ? new byte[] { 2 } : new byte[] { 0 }));

                sm.RaiseProgress("SendMms", 100, 40);

                if (iMms.Enclosures != null)
                foreach (MmsEnclosure Enclosure in iMms.Enclosures)
                {
                    // The device temp folder is looked up again for each enclosure.
                    string tempDir = ((CeRapiDesktop)rapi).FileSystem.GetSpecialFolderPath(ShellFolder.Temp);
                    // Each enclosure is stored under its own Name in the device temp folder; any
                    // file already there is deleted so the copy replaces it.
                    string pathTemp = Path.Combine(tempDir, Enclosure.Name);
                   
                    MemoryStream mStream = new MemoryStream(Enclosure.Data);
                    if(((CeRapiDesktop)rapi).FileSystem.Exists(pathTemp))
                    {
                        ((CeRapiDesktop)rapi).FileSystem.DeleteFile(pathTemp);
                    }                                        
                    ((CeRapiDesktop)rapi).FileSystem.CopyToDevice(mStream, pathTemp);

                    // Tag 24 carries the device-side path as UTF-16, not the attachment data.
                    tlvstream.Add(new Tlv(24, msEncodingUnicode.GetBytes(pathTemp)));
                }
                sm.RaiseProgress("SendMms", 100, 70);

                byte[] mmsCmdStream = tlvstream.ToArray();
                sm.RaiseProgress("SendMms", 100, 90);

                rapi.SendMmsMessage(mmsCmdStream, out outBuffer);
                // The reply buffer is passed to WaitForMessageSent before the id is taken from it.
                rapi.WaitForMessageSent(outBuffer);

                {
                    // The first two reply bytes are read big-endian, e.g. 0x00, 0x07 gives "7" for
                    // both ids.
                    int tempID = outBuffer[0] * 256 + outBuffer[1];
                    oTransactionId = Convert.ToString(tempID);                               
                    oMsgId         = Convert.ToString(tempID);

                    sm.RaiseProgress("SendMms", 100, 100);
                }

            }

            #region Nested type: RapiEnclosure
            /// <summary>
            /// Class defining binary message used to send MMS using this module.
            /// </summary>
            /// <remarks> This is a common definition for all channels.</remarks>            
            public class RapiEnclosure : MmsTransaction.MmsEnclosure
            {
                /// <summary>
                /// Both fields stay null when the parameterless constructor is used.
                /// </summary>
                private string msName;
                private byte[] msData;

                #region Constructors and destructor

                public RapiEnclosure()
                    : this(null, null)
                {
                }


                public RapiEnclosure(string Name, byte[] Data)
                {
                    this.msName = Name;
                    this.msData = Data;
                }

                #endregion

                #region Implementation specific properties

                public override string Name
                {
                    get { return msName; }
                    set { msName = value; }
                }

                public override byte[] Data
                {
                    get { return msData; }
                    set { msData = value; }
                }

                #endregion

                public override string ToString()
                {
                    // Produces text such as "a.jpg (1200 byte(s))"; a null Data counts as 0 bytes.
                    string tStr = String.Format("{0} ({1} byte(s))", msName, (msData != null) ? msData.Length : 0);

                    return tStr;
                }
            }
            #endregion
            #region Nested type: RapiMessage
            /// <summary>
            /// Class defining textual message used to send MMS using this module.
            /// </summary>
            /// <remarks> This is a common definition for all channels.</remarks>
            public class RapiMessage : MmsTransaction.MmsMessage
            {
                /// <summary>
                /// All fields are null or false until set; WriteTo and the base Encode need TOs,
                /// Subject and Text to be set.
                /// </summary>
                private string[] msTos;
                private string[] msCcs;
                private string msText;
                private string msSmile;
                private string msSubject;
                private bool msbReqAck;
                private RapiEnclosure[] msEnclosures;

                #region Constructors and destructor

                public RapiMessage()
                {                    
                    msTos = null;
                    msCcs = null;

                    msbReqAck = false;
                    msEnclosures = null;

                    msSubject = null;
                    msSmile = null;    
                    msText = null;
                }

                #endregion

                #region Overriden properties

                public override string[] TOs
                {
                    get { return msTos; }
                    set { msTos = value; }
                }

                public override string[] CCs
                {
                    get { return msCcs; }
                    set { msCcs = value; }
                }

                public override string Text
                {
                    get { return msText; }
                    set { msText = value; }
                }

                public override string Subject
                {
                    get { return msSubject; }
                    set { msSubject = value; }
                }

                public override string Smile
                {
                    get { return msSmile; }
                    set { msSmile = value; }
                }

                public override bool ReqAck
                {
                    get { return msbReqAck; }
                    set { msbReqAck = value; }
                }


                /// <summary>
                /// Contains list of all enclosures
                /// </summary>
                public override MmsEnclosure[] Enclosures
                {
                    get
                    {
                        // Returns the internal array itself through array covariance, which is why
                        // ReadFrom can fill elements through this getter.
                        return msEnclosures;
                    }
                    set
                    {
                        // Copies each item into a new RapiEnclosure, so WriteTo's cast always
                        // succeeds and later changes to the passed objects are not seen. A null
                        // array or null element throws.
                        msEnclosures = new RapiEnclosure[value.Length];
                        for (int i = 0; i < value.Length; i++)
                        {
                            msEnclosures[i] = new RapiEnclosure(value[i].Name, value[i].Data);
                        }
                    }
                }

                #endregion

                /// <summary>
                /// Serializing Mms to a binary stream
                /// </summary>
                /// <param name="streamMms"></param>
                internal static void WriteTo(Stream streamMms, RapiMessage iMms)
                {
                    // A null stream is rejected before anything is written.
                    if (streamMms == null) throw new ArgumentNullException("serStream");

                    // UnicodeEncoding is UTF-16 little-endian, so each character takes two bytes.
                    UnicodeEncoding enc = new UnicodeEncoding();

                    // Layout: one flag byte (0xFF or 0x00), then To, Cc, Subject and Text, each as
                    // a 2-byte big-endian length followed by UTF-16 bytes, then a 2-byte enclosure
                    // count and the enclosures, each as a 4-byte big-endian length and its record.
                    streamMms.WriteByte((byte)((iMms.ReqAck) ? 0xFF : 0x00));

                    // To
                    byte[] TOsBytes = enc.GetBytes(String.Join(",", iMms.TOs));
                    int TOsLength = TOsBytes.Length;
                    // Only the low 16 bits of each length are written, so every field must stay
                    // under 65536 bytes.
                    streamMms.Write(new byte[] { (byte)((TOsLength >> 8) & 0xff), (byte)((TOsLength >> 0) & 0xff) }, 0, 2);
                    streamMms.Write(TOsBytes, 0, TOsBytes.Length);

                    // Cc
                    byte[] CCsBytes = enc.GetBytes((iMms.CCs == null) ? "" : String.Join(",", iMms.CCs));
                    // A null Cc list is written as a zero length with no bytes.
                    int CCsLength = CCsBytes.Length;
                    streamMms.Write(new byte[] { (byte)((CCsLength >> 8) & 0xff), (byte)((CCsLength >> 0) & 0xff) }, 0, 2);
                    streamMms.Write(CCsBytes, 0, CCsBytes.Length);

                    // Subject
                    byte[] SubjectBytes = enc.GetBytes(iMms.Subject);
                    // Subject and Text are encoded without null checks, so both must be set.
                    int SubjectLength = SubjectBytes.Length;
                    streamMms.Write(new byte[] { (byte)((SubjectLength >> 8) & 0xff), (byte)((SubjectLength >> 0) & 0xff) }, 0, 2);
                    streamMms.Write(SubjectBytes, 0, SubjectBytes.Length);

                    // Text
                    byte[] TextBytes = enc.GetBytes(iMms.Text);
                    int TextLength = TextBytes.Length;
                    streamMms.Write(new byte[] { (byte)((TextLength >> 8) & 0xff), (byte)((TextLength >> 0) & 0xff) }, 0, 2);
                    streamMms.Write(TextBytes, 0, TextBytes.Length);

                    // The enclosure count is two bytes, and a null array is written as 0.
                    int iEnclosuresLength = (iMms.Enclosures != null) ? iMms.Enclosures.Length : 0;
                    streamMms.Write(new byte[] { (byte)((iEnclosuresLength >> 8) & 0xff), (byte)((iEnclosuresLength >> 0) & 0xff) }, 0, 2);
                    if (iMms.Enclosures != null)
                    {
                        foreach (MmsEnclosure eenc in iMms.Enclosures)
                        {
                            // The enclosures setter only ever stores RapiEnclosure objects, so
                            // this cast holds for enclosures assigned through it.
                            RapiEnclosure iEnclosure = (RapiEnclosure)eenc;
                            Trace.Assert(iEnclosure.Name != null && iEnclosure.Name.Length > 0);

                            // The name is ended with a comma so ReadFrom can tell where the name
                            // stops and the data begins.
                            string Name = String.Format("{0},", iEnclosure.Name);
                            byte[] NameBytes = enc.GetBytes(Name);
                            // The record length covers the name and the data: "a.jpg," is 12
                            // bytes, so with 100 data bytes the length is 112, written as 00 00 00
                            // 70.
                            int NameLength = NameBytes.Length + iEnclosure.Data.Length;
                            streamMms.Write(new byte[] { (byte)((NameLength >> 24) & 0xff), (byte)((NameLength >> 16) & 0xff), (byte)((NameLength >> 8) & 0xff), (byte)((NameLength >> 0) & 0xff) }, 0, 4);
                            streamMms.Write(NameBytes, 0, NameBytes.Length);
                            streamMms.Write(iEnclosure.Data, 0, iEnclosure.Data.Length);
                        }
                    }
                    return;
                }

                /// <summary>
                /// Deserializing Mms from a binary stream
                /// </summary>
                /// <param name="streamMms"></param>
                /// <returns></returns>
                internal static RapiMessage ReadFrom(Stream streamMms)
                {
                    int foo;
                    RapiMessage oMms = new RapiMessage();
                    UnicodeEncoding enc = new UnicodeEncoding();

                    if (streamMms == null) throw new ArgumentNullException("serStream");

                    // Rewinds to position 0, so the serialised message must start at the beginning
                    // of the stream.
                    streamMms.Position = 0;

                    // Any nonzero flag byte reads back as true.
                    oMms.ReqAck = (streamMms.ReadByte() == 0x00) ? false : true;

                    // Each text field is read as a two-byte big-endian length followed by that
                    // many UTF-16 bytes.
                    int TOsLength = (int)((streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                    Byte[] TOs = new Byte[TOsLength];
                    foo = streamMms.Read(TOs, 0, TOsLength);
                    Trace.Assert(foo == TOsLength);
                    oMms.TOs = enc.GetString(TOs).Split(",".ToCharArray());

                    int CCsLength = (int)((streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                    Byte[] CCs = new Byte[CCsLength];
                    foo = streamMms.Read(CCs, 0, CCsLength);
                    Trace.Assert(foo == CCsLength);
                    // A zero-length Cc field splits into an array holding one empty string, not
                    // null.
                    oMms.CCs = enc.GetString(CCs).Split(",".ToCharArray());

                    int SubjectLength = (int)((streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                    Byte[] Subject = new Byte[SubjectLength];
                    foo = streamMms.Read(Subject, 0, SubjectLength);
                    Trace.Assert(foo == SubjectLength);
                    oMms.Subject = enc.GetString(Subject);

                    int TextLength = (int)((streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                    Byte[] Text = new Byte[TextLength];
                    foo = streamMms.Read(Text, 0, TextLength);
                    Trace.Assert(foo == TextLength);
                    oMms.Text = enc.GetString(Text);

                    // A count of 0 leaves the enclosure array null.
                    int iEnclosuresLength = (int)((streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                    if (iEnclosuresLength != 0)
                    {
                        // Assigned directly to the field because the setter would copy the array.
                        oMms.msEnclosures = new RapiEnclosure[iEnclosuresLength];

                        for (int i = 0; i < iEnclosuresLength; i++)
                        {
                            // Four big-endian bytes give the length of one enclosure record.
                            int subFoo = (int)((streamMms.ReadByte() & 0xff) * 16777216 + (streamMms.ReadByte() & 0xff) * 65536 + (streamMms.ReadByte() & 0xff) * 256 + (streamMms.ReadByte() & 0xff));
                            Byte[] Enclosure = new Byte[subFoo];

                            foo = streamMms.Read(Enclosure, 0, subFoo);
                            Trace.Assert(foo == subFoo);

                            String civet;
                            String Name = "";
                            Byte[] Data = null;
                            bool getName = true;
                            int j = 0;

                            // Steps through the record two bytes at a time until the first comma
                            // character, then copies the remaining bytes as data. For a 112-byte
                            // "a.jpg," record, k runs 0 to 8 for the name, meets the comma at 10,
                            // and Data gets 112 - 12 = 100 bytes.
                            for (int k = 0; k < subFoo; )
                            {
                                if (getName)
                                {
                                    civet = enc.GetString(Enclosure, k, 2);
                                    // The name ends at its first comma, so a name that itself
                                    // contains a comma is cut short there.
                                    if (civet == ",")
                                    {
                                        Data = new byte[subFoo - (k + 2)];
                                        getName = false;
                                    }
                                    else
                                    {
                                        Name += civet;
                                    }
                                    k += 2;
                                }
                                else
                                {
                                    Data[j++] = Enclosure[k++];
                                }
                            }
                            // An empty name is stored as null; if no comma is found, Data stays
                            // null.
                            if (Name == "") Name = null;

                            // The getter returns the field itself, so this writes into the array
                            // created above.
                            oMms.Enclosures[i] = new RapiEnclosure(Name, Data);
                        }
                    }

                    return oMms;
                }


                /// <summary>
                /// 'new' hides the base Encode: a RapiMessage reference gets this six-line summary,
                /// while an MmsMessage reference, as in the base SendMessage, gets the PDU bytes.
                /// </summary>
                public new string[] Encode()
                {
                    string[] r = new string[6];
                    r[0] = String.Format("ReqAck: {0:yes;;no}", msbReqAck);
                    // A null list appears as empty braces; two addresses appear as "To:{ a, b }".
                    r[1] = String.Format("To:{{ {0} }}", (msTos == null) ? "" : String.Join(", ", msTos));
                    r[2] = String.Format("Cc:{{ {0} }}", (msCcs == null) ? "" : String.Join(", ", msCcs));
                    r[3] = String.Format("Subject: {0}", msSubject);
                    r[4] = String.Format("Message: {0}", msText);
                   
                    string s = "";
                    if (msEnclosures != null)
                    {
                        // Each enclosure contributes its ToString text, separated by ", ".
                        foreach(RapiEnclosure e in msEnclosures)
                        {
                            if(s != "")
                                s += ", ";
                            s += e.ToString();
                        }
                    }
                    r[5] = String.Format("Attached:{{ {0} }}", s);

                    return r;
                }


                public override string ToString()
                {
                    // Joins the six summary lines into one string separated by ", ".
                    return String.Join(", ", Encode());
                }
            }
                #endregion

            /// <summary>
            /// Per-instance guard set by Start and cleared by Stop.
            /// </summary>
            private bool mbRapiChannelSet = false;
            /// <summary>
            /// Static and shared by every instance; Start creates them, and SendMessage relies on
            /// the Unicode one.
            /// </summary>
            private static UnicodeEncoding msEncodingUnicode = null;
            private static ASCIIEncoding msEncodingAnsi = null;    
        }
}
