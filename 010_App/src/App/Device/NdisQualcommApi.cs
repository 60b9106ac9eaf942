/*
 * Drives a modem's NDIS data connection through a binary command protocol on a channel opened from
 * the driver. PrepareProfile opens the channel, removes device profiles that carry the internal
 * name and creates a fresh one. ConnectProfile starts the connection and keeps the returned packet
 * handle, DisconnectProfile stops it with that handle, and Release closes the channel. Every
 * request goes through SendCommand, which frames TLV parameters built by BuildParameters, matches
 * the reply by transaction id and message id, and extracts a result code and one payload TLV. The
 * channel, packet handle and profile table are instance state shared by these calls, so
 * PrepareProfile must run first.
 */
namespace App.Device
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using DriveSwitching;
    using App.Configuration;
    using App.Contacts;
    using App.Contacts2;
    using App.Ndis;
    using App.Obex;

    using Tid = System.UInt16;
    using MessageId = System.UInt16;
    using PacketHandle = System.UInt32;

    /// <summary>
    /// Implementation of NdisQualcommApi.
    /// </summary>
    internal class NdisQualcommApi : ConnectionModel.NdisConnectionBase
    {
        private const byte Flag1 = 0x01;
        private const byte Flag2 = 0x02;
        private const byte Flag4 = 0x04;
        private const byte FlagAll = Flag1 | Flag2 | Flag4;
        private const byte Flags12 = 0x03;
        private const byte InvalidByte = 0xFF;
        private const byte ValueOff = 0x00;
        private const byte ValueOn = 0x01;
        private const byte ValueNone = 0x00;

        /// <summary>
        /// 0x02 is the first byte SendCommand requires in a reply before it reads the TID and
        /// message id.
        /// </summary>
        private const byte ControlFlagResponse = 0x02;
        private const byte ControlFlagIndication = 0x04;

        /// <summary>
        /// Message identifiers; the send methods below pass the same numbers as literals: 0x20
        /// start, 0x21 stop, 0x27 create, 0x29 delete and 0x2A list.
        /// </summary>
        private const ushort MsgReset = 0x0000;
        private const ushort MsgSetEventReport = 0x0001;
        private const ushort MsgAbort = 0x0002;

        private const ushort MsgStartNetworkInterface = 0x0020;
        private const ushort MsgStopNetworkInterface = 0x0021;
        private const ushort MsgGetPacketServiceStatus = 0x0022;
        private const ushort MsgGetChannelRate = 0x0023;
        private const ushort MsgGetPacketStatistics = 0x0024;

        private const ushort MsgCreateProfile = 0x0027;
        private const ushort MsgModifyProfile = 0x0028;
        private const ushort MsgDeleteProfile = 0x0029;

        private const ushort MsgGetProfileList = 0x002A;
        private const ushort MsgGetProfileSettings = 0x002B;
        private const ushort MsgGetDefaultSettings = 0x002C;

        private const ushort MsgVendor = 0xF222;

        /// <summary>
        /// Id of the result-code TLV; every call below passes 0x02 as SendCommand's
        /// resultCodeTypeId.
        /// </summary>
        private const byte TlvResultCode = 0x02;

        /// <summary>
        /// TLV id carrying the profile index, which ConnectProfile sends as a single byte.
        /// </summary>
        private const byte TlvProfileIndex = 0x31;

        private const byte TlvRequired1 = 0x01;
        private const byte TlvRequired2 = 0x02;
        private const byte TlvResponse1 = 0x01;
        private const byte TlvResponse2 = 0x02;
        private const byte TlvProfileType = 0x01;
        private const byte TlvProfileName = 0x10;
        private const byte TlvApnName = 0x14;
        private const byte TlvUserName = 0x1B;
        private const byte TlvPassword = 0x1C;

        private const byte Option1A = 0x01;
        private const byte Option2A = 0x02;
        private const byte Option1B = 0x01;
        private const byte Option2B = 0x02;
        private const byte Option1C = 0x01;

        private static ILogger Logger = global::App.Contacts2.Log.GetLogger("Ndis");

        /// <summary>
        /// Handle returned by the start command; 0 means no connection, and ConnectProfile and
        /// DisconnectProfile both test for it.
        /// </summary>
        private PacketHandle mPacketHandle;

        /// <summary>
        /// Opened by PrepareProfile and closed by Release; null is what Released reports as
        /// released.
        /// </summary>
        private Channel mChannel;

        /// <summary>
        /// TID used for Qualcomm Ndis Api
        /// </summary>
        private Tid mTid = 0x0001;

        /// <summary>
        /// Name under which the profile is created on the device; PrepareProfile deletes any
        /// existing entries with this name, ignoring case, before creating a new one.
        /// </summary>
        private readonly string mInternalProfileName = "MelraRexXT";

        /// <summary>
        /// Maps each caller profile passed to PrepareProfile to the ProfileEntry created for it on
        /// the device.
        /// </summary>
        private Hashtable mProfiles = new Hashtable();

        /// <summary>
        /// These helpers run string.Format on the message and write only when a logger exists; each
        /// forwards to the logger level named in its body.
        /// </summary>
        protected static void LogInfo(string iLog, params object[] args) { if (Logger != null) { Logger.Warning(string.Format(iLog, args)); } }
        protected static void LogDetail(string iLog, params object[] args) { if (Logger != null) { Logger.Warning(string.Format(iLog, args)); } }
        protected static void LogError(string iLog, params object[] args) { if (Logger != null) { Logger.Debug(string.Format(iLog, args)); } }
        protected static void LogWarning(string iLog, params object[] args) { if (Logger != null) { Logger.Error(string.Format(iLog, args)); } }

        public NdisQualcommApi(NdisDriver iDriver)
            : base(iDriver)
        {
        }

        public NdisQualcommApi(NdisDriver iDriver, IConfigStore iCfg)
            : base(iDriver, iCfg)
        {
        }

        /// <summary>
        /// Opens the command channel on the given port, deletes every device profile whose name
        /// equals the internal name, then creates a new 3GPP profile from the caller's APN and
        /// credentials. On success the device entry is stored under the caller's profile and the
        /// packet handle is reset to 0, so a later ConnectProfile starts clean. Any failure returns
        /// false.
        /// </summary>
        public override bool PrepareProfile(DeviceCatalog.Port NdisPort, Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
        {
            // Log
            LogInfo("NdisQualcommApi::PrepareProfile(" + profile.Name + ")");

            // A failed open is only logged; the null check below then decides whether to go on.
            try
            {
                this.mChannel = Driver.OpenChannelOnPort(DeviceCatalog.PortFeatures.Ndis, "NDISCMD", NdisPort.Name);
            }
            catch (Exception exc)
            {
                // Log
                LogError("NdisQualcommApi::PrepareProfile - Exception when opening Channel: " + exc);
            }

            if (this.mChannel != null)
            {
                // first dispose all existing profile that match our internal profile name
                ProfileEntry[] Profiles = this.GetProfileList(this.mChannel);
                // A failed list query returns an empty array, which simply skips deletion.
                foreach (ProfileEntry pi in Profiles)
                {
                    if (String.Compare(pi.Name, this.mInternalProfileName, true) == 0)
                    {
                        this.DeleteProfile(this.mChannel, pi);
                    }
                }

                ProfileRequest parms = new ProfileRequest(profile, ProfileKind.ThreeGpp, this.mInternalProfileName);
                ProfileEntry profileIndex = this.CreateProfile(this.mChannel, parms);
                if (profileIndex != null)
                {
                    // Keyed by the caller's profile object, which ConnectProfile must pass back to
                    // find this entry.
                    this.mProfiles[profile] = profileIndex;
                    this.mPacketHandle = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the entry PrepareProfile stored for this profile and sends the start command;
        /// the result is true when the stored packet handle is nonzero, since 0 means the start
        /// failed.
        /// </summary>
        public override bool ConnectProfile(Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
        {
            LogInfo("NdisQualcommApi::ConnectProfile(" + profile.Name + ")");

            if (this.mProfiles.ContainsKey(profile))
            {
                this.mPacketHandle = this.ConnectProfile(this.mChannel, (ProfileEntry)this.mProfiles[profile]);
            }

            return (this.mPacketHandle != 0);
        }

        /// <summary>
        /// Stops the connection identified by the handle from ConnectProfile; with a handle of 0
        /// nothing is sent and false is returned. The profile argument is only logged.
        /// </summary>
        public override bool DisconnectProfile(Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
        {
            // Log
            LogInfo("NdisQualcommApi::DisconnectProfile(" + profile.Name + ")");

            bool result = false;
            if (this.mPacketHandle != 0)
            {
                result = this.DisconnectProfile(this.mChannel, this.mPacketHandle);
            }

            return result;
        }

        /// <summary>
        /// Closes and drops the channel, after which SendCommand fails at its null check and
        /// Released becomes true; a second call finds no channel and just returns true.
        /// </summary>
        public override bool Release()
        {
            // Log
            LogInfo("NdisQualcommApi::Release");

            if (this.mChannel != null)
            {
                this.mChannel.Close();
                this.mChannel = null;
            }

            return true;
        }

        public override bool Released
        {
            get { return (this.mChannel == null); }
        }

        /// <summary>
        /// Convert an array of NdisModemParameters to a Qualcomm Command "byte array".
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected byte[] BuildParameters(TlvParameter[] parameters)
        {
            byte[] result = new byte[0];

            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                // Each TLV is one id byte, a little-endian ushort length and the value bytes; for
                // example TlvParameter(0x31, (byte)3) becomes 31 01 00 03, and a uint 7 under id
                // 0x01 becomes 01 04 00 07 00 00 00.
                foreach (TlvParameter param in parameters)
                {
                    writer.Write(param.Id);
                    // Only string, byte, ushort and uint are accepted, matched by exact boxed
                    // type, so an int literal passed without a cast, or a null value, reaches the
                    // throw below.
                    if (param.Value is String)
                    {
                        // The length written is the character count, which equals the byte count
                        // for pure ASCII text.
                        writer.Write((ushort)((string)param.Value).Length);
                        writer.Write(Encoding.ASCII.GetBytes((string)param.Value));
                    }
                    else if (param.Value is byte)
                    {
                        writer.Write((ushort)sizeof(byte));
                        writer.Write((byte)param.Value);
                    }
                    else if (param.Value is ushort)
                    {
                        writer.Write((ushort)sizeof(ushort));
                        writer.Write((ushort)param.Value);
                    }
                    else if (param.Value is uint)
                    {
                        writer.Write((ushort)sizeof(uint));
                        writer.Write((uint)param.Value);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                result = ms.ToArray();
            }

            return result;
        }

        /// <summary>
        /// This method purges the given channel's input buffer.
        /// </summary>
        /// <param name="iChannel"></param>
        protected void PurgeBuffer(Channel iChannel)
        {
            // Log
            LogInfo("NdisQualcommApi::PurgeBuffer");

            // Reads with a 5 ms timeout until a read returns nothing or about 5000 / 5 = 1000
            // reads have been made, discarding the data so leftover bytes are not parsed as the
            // reply to the next command.
            int timeOut = 5000; // 5 sec
            const int sleepTime = 5; // 5 msec
            int curTime = 0;
            byte[] buf = new byte[0];
            // Any exception from the channel ends the purge silently.
            try
            {
                do
                {
                    buf = iChannel.ReadBytes(2048, sleepTime);
                }
                while ((curTime++ < (timeOut / sleepTime)) && (buf.Length > 0));
            }
            catch { }
        }

        /// <summary>
        /// Sends one framed request and parses its reply. The request is a flags byte 0x00, then
        /// the TID, msgId and parameter length as little-endian ushorts, then the parameter bytes.
        /// The reply must open with a 7-byte header whose first byte is 0x02 and whose TID and
        /// msgId match; its length field then drives a loop over TLVs. Returns true only when the
        /// TLV with id resultCodeTypeId holds a result of 0; result receives the bytes of the TLV
        /// with id resultId, or an empty array.
        /// </summary>
        protected bool SendCommand(Channel iChannel, MessageId msgId, byte[] parameters, byte resultCodeTypeId, byte resultId, int timeOut, out byte[] result, out ushort errorCode)
        {
            LogInfo("NdisQualcommApi::SendCmd " + msgId);

            // 0xFF stays as the error code for a null channel and whenever the reply has no
            // result-code TLV.
            errorCode = 0xFF;
            if (iChannel == null)
            {
                result = new byte[0];
                return false;
            }

            List<byte> resultCodeBytes = new List<byte>();

            bool returnValue = false;

            // Clear buffer
            this.PurgeBuffer(iChannel);

            // Post-increment gives each command its own TID, starting at 1; ushort arithmetic
            // wraps from 0xFFFF to 0 in the default unchecked context.
            ushort tid = this.mTid++;

            using (MemoryStream msCmd = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(msCmd))
                {
                    // flags
                    writer.Write((byte)0x00);
                    // TID
                    writer.Write(tid);
                    // message Id
                    writer.Write(msgId);

                    // data len
                    writer.Write((ushort)parameters.Length);

                    // data
                    writer.Write(parameters, 0, parameters.Length);

                    // Log
                    byte[] header = new byte[7];
                    // Only the 7 header bytes are logged, so parameter bytes, including any
                    // password TLV, do not reach the log.
                    Array.Copy(msCmd.ToArray(), header, header.Length);
                    LogInfo(">>> " + DriveSwitching.EncodingBase.BinHex.GetString(header));

                    // send
                    iChannel.WriteBytes(msCmd.ToArray(), 0, Convert.ToInt32(msCmd.Length), 1000);
                }
            }

            // read answer
            byte[] answer = iChannel.ReadBytes(0x07, timeOut);
            // An empty answer skips parsing, so the call returns false with an empty result.
            if (answer.Length > 0)
            {
                // Log
                LogInfo("<<< " + DriveSwitching.EncodingBase.BinHex.GetString(answer));

                using (MemoryStream ms = new MemoryStream(answer, false))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        // Replies with another first byte, TID or message id are ignored, and the
                        // method returns false without reading further.
                        if (reader.ReadByte() == 0x02)
                        {
                            if (reader.ReadUInt16() == tid)
                            {
                                if (reader.ReadUInt16() == msgId)
                                {
                                    // This is our event...
                                    int remaining = reader.ReadUInt16();

                                    // remaining drops by 3 per TLV header and by each value's
                                    // length; a reply length of 7 holding the result TLV 02 04 00
                                    // 00 00 00 00 ends after one header and one 4-byte value.
                                    bool eof = false;
                                    while ((remaining > 0) && !eof)
                                    {
                                        byte[] nextPacket = iChannel.ReadBytes(0x03, 1000);

                                        // Log
                                        LogInfo("<<< " + DriveSwitching.EncodingBase.BinHex.GetString(nextPacket));

                                        using (MemoryStream msResult = new MemoryStream(nextPacket, false))
                                        {
                                            using (BinaryReader readerResult = new BinaryReader(msResult))
                                            {
                                                // A header shorter than 3 bytes means the channel
                                                // had nothing more, so the loop stops even while
                                                // remaining is still positive.
                                                if (readerResult.BaseStream.Length == 3)
                                                {
                                                    remaining -= Convert.ToInt32(readerResult.BaseStream.Length);

                                                    int valueId = readerResult.ReadByte();
                                                    int valueLength = readerResult.ReadUInt16();
                                                    // Zero-length TLVs consume only their header.
                                                    if (valueLength > 0)
                                                    {
                                                        // read code values
                                                        byte[] currentValue = iChannel.ReadBytes(valueLength, 1000);

                                                        // Log
                                                        LogInfo("<<< " + DriveSwitching.EncodingBase.BinHex.GetString(currentValue));

                                                        // process value
                                                        using (MemoryStream msValue = new MemoryStream(currentValue, false))
                                                        {
                                                            using (BinaryReader readerValues = new BinaryReader(msValue))
                                                            {
                                                                // remaining is reduced by the bytes actually read,
                                                                // which may be fewer than valueLength on a timeout.
                                                                if (readerValues.BaseStream.Length > 0)
                                                                {
                                                                    remaining -= Convert.ToInt32(readerValues.BaseStream.Length);

                                                                    // The result-code TLV holds two ushorts: the result,
                                                                    // where 0 means success, and the error code handed
                                                                    // back to the caller.
                                                                    if (valueId == resultCodeTypeId)
                                                                    {
                                                                        returnValue = (readerValues.ReadUInt16() == 0);
                                                                        errorCode = readerValues.ReadUInt16();
                                                                    }
                                                                    else if (valueId == resultId)
                                                                    {
                                                                        // Collects every byte of the payload TLV; the loop
                                                                        // ends when ReadByte throws at the end of the value.
                                                                        try
                                                                        {
                                                                            while (true)
                                                                            {
                                                                                resultCodeBytes.Add(readerValues.ReadByte());
                                                                            }
                                                                        }
                                                                        catch { }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // exit as nothing should follow.
                                                    eof = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            result = resultCodeBytes.ToArray();

            return returnValue;
        }

        /// <summary>
        /// Sends message 0x21 with the packet handle as a 4-byte uint in TLV 0x01 and a 10 s
        /// timeout; only the result code matters, since 0xFF is passed as the payload id.
        /// </summary>
        protected bool DisconnectProfile(Channel iChannel, PacketHandle iPacketHandle)
        {
            LogInfo("NdisQualcommApi::DisconnectProfile " + iPacketHandle);

            // create parameters buffer
            TlvParameter[] parms = new TlvParameter[]
            {
                new TlvParameter(0x01, iPacketHandle),
            };
            byte[] parmBuffer = this.BuildParameters(parms);

            // execute command
            byte[] result;
            ushort errorCode;

            bool returner =  this.SendCommand(iChannel, 0x21, parmBuffer, 0x02, 0xFF, 10000 /*10sec*/, out result, out errorCode);
            if (!returner)
            {
                LogError("NdisQualcommApi::DisconnectProfile fails with error " + errorCode);
            }

            return returner;
        }

        /// <summary>
        /// Sends message 0x20 with the profile index as one byte in TLV 0x31 and expects payload
        /// TLV 0x01 of exactly 4 bytes, read as a little-endian packet handle; for example, payload
        /// 0A 00 00 00 gives handle 10. Any other outcome returns 0, which callers treat as not
        /// connected.
        /// </summary>
        protected PacketHandle ConnectProfile(Channel iChannel, ProfileEntry profileIndex)
        {
            LogInfo("NdisQualcommApi::ConnectProfile " + profileIndex.Name);

            PacketHandle result = 0;

            // execute command
            byte[] parameters = this.BuildParameters(new TlvParameter[] { new TlvParameter(0x31, (byte)profileIndex.Index), });
            byte[] resultCodePacket;
            ushort errorCode;
            if (this.SendCommand(iChannel, 0x20, parameters, 0x02, 0x01, 10000 /*10sec*/, out resultCodePacket, out errorCode)
                && resultCodePacket.Length == 4)
            {
                using (MemoryStream msHandle = new MemoryStream(resultCodePacket))
                {
                    using (BinaryReader readerHandle = new BinaryReader(msHandle))
                    {
                        result = readerHandle.ReadUInt32();
                        LogInfo("NdisQualcommApi::ConnectProfile success, packetHandle: " + result);
                    }
                }
            }
            else
            {
                LogError("NdisQualcommApi::ConnectProfile fails with error " + errorCode);
            }

            return result;
        }

        /// <summary>
        /// Sends message 0x2A with no parameters. The payload is a count byte, then for each
        /// profile a type byte, an index byte, a name-length byte and the ASCII name; for example,
        /// 01 00 03 02 41 42 yields one entry of type 0, index 3 and name "AB". A payload that ends
        /// early makes ReadByte throw EndOfStreamException, which is not caught here. A failed
        /// command returns an empty array.
        /// </summary>
        protected ProfileEntry[] GetProfileList(Channel iChannel)
        {
            LogInfo("NdisQualcommApi::GetProfileList");

            List<ProfileEntry> result = new List<ProfileEntry>();

            byte[] resultPacket;
            ushort errorCode;

            // GetProfileList
            if (this.SendCommand(iChannel, 0x2A, new byte[0], 0x02, 0x01, 2000, out resultPacket, out errorCode)
                && resultPacket.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(resultPacket))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        int profileCount = reader.ReadByte();

                        for (int i = 0; i < profileCount; i++)
                        {
                            int type = reader.ReadByte();

                            int index = reader.ReadByte();

                            int nameLen = reader.ReadByte();
                            string name = Encoding.ASCII.GetString(reader.ReadBytes(nameLen));
                            result.Add(new ProfileEntry((ProfileKind)type, index, name));

                            // Log
                            LogInfo("NdisQualcommApi::GetProfileList found profile " + name + " at index " + index);
                        }
                    }
                }
            }
            else
            {
                // Log
                LogError("NdisQualcommApi::GetProfileList fails with error " + errorCode);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sends message 0x29 with TLV 0x01 holding index * 256 + type as a ushort; written
        /// little-endian, its value bytes are type then index, so index 3 with type 0 goes out as
        /// 01 02 00 00 03.
        /// </summary>
        protected bool DeleteProfile(Channel iChannel, ProfileEntry profileIndex)
        {
            LogInfo("NdisQualcommApi::DeleteProfile " + profileIndex.Name);

            // create parameters buffer
            TlvParameter[] parms = new TlvParameter[]
            {
                new TlvParameter(0x01, (ushort)(((byte)profileIndex.Index * 256) + (byte)profileIndex.Type)),
            };
            byte[] parmBuffer = this.BuildParameters(parms);

            // execute command
            byte[] resultPacket;
            ushort errorCode;
            bool returner = this.SendCommand(iChannel, 0x29, parmBuffer, 0x02, 0x01, 2000, out resultPacket, out errorCode);
            if (!returner)
            {
                LogError("NdisQualcommApi::DeleteProfile fails with error " + errorCode);
            }

            return returner;
        }

        /// <summary>
        /// Sends message 0x27 with TLVs for the profile type (1 byte), the internal name, the APN,
        /// the login and the password, the last two read after casting the profile to
        /// ConnectionProfileRas. A 2-byte payload is read as type then index, and the entry carries
        /// the caller's profile name rather than the internal one. Returns null on failure.
        /// </summary>
        protected ProfileEntry CreateProfile(Channel iChannel, ProfileRequest profile)
        {
            LogInfo("NdisQualcommApi::CreateProfile " + profile.Profile.Name);
            ProfileEntry result = null;

            // execute command
            byte[] parameters = this.BuildParameters(new TlvParameter[] 
            { 
                new TlvParameter(0x01, (byte)profile.Type), 
                new TlvParameter(0x10, profile.InternalProfileName), 
                new TlvParameter(0x14, profile.Profile.AccessPointName), 
                new TlvParameter(0x1B, ((Quasato.Connection.ConnectionProfileRas)profile.Profile).Login), 
                new TlvParameter(0x1C, ((Quasato.Connection.ConnectionProfileRas)profile.Profile).Password), 
            }
            );
            byte[] resultPacket;
            ushort errorCode;

            if (this.SendCommand(iChannel, 0x27, parameters, 0x02, 0x01, 2000, out resultPacket, out errorCode)
                && resultPacket.Length == 2)
            {
                result = new ProfileEntry((ProfileKind)resultPacket[0], resultPacket[1], profile.Profile.Name);
            }
            else
            {
                LogError("NdisQualcommApi::CreateProfile fails with error " + errorCode);
            }
            // The 3-second pause runs whether or not creation succeeded and delays
            // PrepareProfile's return.
            System.Threading.Thread.Sleep(3 * 1000);

            return result;
        }

        /// <summary>
        /// Ndis modem parameter (id and value).
        /// </summary>
        protected class TlvParameter
        {
            private byte mId;
            public byte Id { get { return mId; } }

            /// <summary>
            /// Value is boxed, and BuildParameters picks the encoded width from its runtime type,
            /// so callers cast literals to byte or ushort to get 1 or 2 bytes.
            /// </summary>
            private object mValue;
            public object Value { get { return mValue; } }

            public TlvParameter(byte id, object value)
            {
                mId = id;
                mValue = value;
            }
        }

        /// <summary>
        /// Bundles what CreateProfile sends: the connection profile, its device profile kind and
        /// the name to store on the device.
        /// </summary>
        protected class ProfileRequest
        {
            private Quasato.Connection.ConnectionProfileUmtsEdgeGprs mProfile;
            public Quasato.Connection.ConnectionProfileUmtsEdgeGprs Profile { get { return mProfile; } set { mProfile = value; } }

            private ProfileKind mType;
            public ProfileKind Type { get { return mType; } set { mType = value; } }

            private string mInternalProfileName = "";
            public string InternalProfileName { get { return mInternalProfileName; } set { mInternalProfileName = value; } }

            public ProfileRequest(Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile,
                ProfileKind type,
                string internalProfileName)
            {
                // Stores the object returned by Clone rather than the caller's instance; the cast
                // throws InvalidCastException if Clone returns another type.
                this.mProfile = (Quasato.Connection.ConnectionProfileUmtsEdgeGprs)profile.Clone();
                this.mType = type;
                this.mInternalProfileName = internalProfileName;
            }
        }

        /// <summary>
        /// One profile slot on the device, with kind, index and name, built from GetProfileList
        /// replies or from CreateProfile's result.
        /// </summary>
        protected class ProfileEntry
        {
            private ProfileKind mType;
            private string mName = "";
            /// <summary>
            /// The -1 default is always replaced by the constructor.
            /// </summary>
            private int mIndex = -1;

            public ProfileEntry(ProfileKind nType, int nIndex, string sName)
            {
                this.mType = nType;
                this.mIndex = nIndex;
                this.mName = sName;
            }

            public ProfileKind Type { get { return mType; } }
            public string Name { get { return mName; } }
            public int Index { get { return mIndex; } }
        }

        /// <summary>
        /// ThreeGpp is the only named kind; type bytes read from the device are cast directly, so
        /// other values pass through unnamed.
        /// </summary>
        [Flags]
        protected enum ProfileKind
        {
            ThreeGpp = 0,
        }
    }
}
