/*
 * Talks to a device over one shared command channel. The request methods check the session, wrap a
 * typed command carrying the channel Token in a CommandEnvelope, send it, parse and cast the
 * reply, and return its status. StartSession must succeed first: it sends an AT command, raises
 * the session flag, then sends the init and model requests. File and photo transfers resend one
 * command object until the data is complete and report progress to the channel. The group, contact
 * and speed-dial listings send a next command while the reply flags another record.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using ActiveSync;
using App.Connectivity;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts.Sim;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Core;
using App.Device;
using App.Hotspots;
using App.Modem;
using App.Ndis;
using App.Obex;
using App.Obex2;
using App.Phonebook;
using App.Storage;
using App.SyncAt;
using AutoClickHazardousDevice;
using CellBroadcast;
using Channels;
using CiscoVpn;
using ConnectionModel;
using CountedFields;
using Devices;
using DriveSwitching;

// The contact record is App.Core.ItemProvider.RawContact, which the contact stores read.
using ContactRecord = App.Core.ItemProvider.RawContact;

namespace SmartConnect
{
    public class DeviceSession
    {
        /// <summary>
        /// Shared by every method: its Token goes into each command, and it carries commands,
        /// progress reports and the last-activity time; ending the session does not clear it.
        /// </summary>
        public static ConnectionHandle LgChannel = null;
        /// <summary>
        /// Needs both a channel and the flag, so assigning LgChannel alone does not let requests
        /// through.
        /// </summary>
        public static bool SessionIsAlive { get { return (LgChannel != null) && mSessionOn; } }

        private static KeepAliveWorker mKeepAliveThread = new KeepAliveWorker();
        private static bool mSessionOn = false;

        /// <summary>
        /// The channel is stored before the null test, so a null argument also drops any earlier
        /// channel before throwing; if a session is already on, only the channel is replaced and
        /// nothing is sent.
        /// </summary>
        public static void StartSession(ConnectionHandle lgChannel)
        {
            LgChannel = lgChannel;
            if (LgChannel == null) throw new InvalidOperationException("LgChannel is not available!");

            if (!mSessionOn)
            {
                InitializeLgApp();
                // The flag is raised before InitSession and ReadDeviceModel because both begin
                // with EnsureSessionAlive, which would throw otherwise.
                mSessionOn = true;

                try
                {
                    if (!InitSession())
                        throw new InvalidOperationException("Unable to init the sesion!");

                    string model;
                    if (!ReadDeviceModel(out model))
                        throw new InvalidOperationException("Unable to read Device Informations!");
                }
                catch
                {
                    // A failed start lowers the flag again before rethrowing, so SessionIsAlive
                    // reads false; an exception from InitializeLgApp, which runs before the flag
                    // is raised, leaves it false as well.
                    mSessionOn = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// The end command is sent only while the session is alive, and the finally block lowers
        /// the flag even when that send throws.
        /// </summary>
        public static void EndSession(bool forceEnding)
        {
            try
            {
                if (SessionIsAlive) CloseChannel();
            }
            finally { mSessionOn = false; }
        }
        /// <summary>
        /// Token is zero while the AT command is exchanged and becomes 1 afterwards, so every later
        /// command is built with token 1; the reply must match the given pattern, which is anchored
        /// with $ to the end of the response.
        /// </summary>
        public static void InitializeLgApp()
        {
            LgChannel.Token = 0;
            AtCommand lCmd = new AtCommand("at$lgapp=1\r\n", 6000);
            lCmd.ValidResponseEndsWithPattern = new Regex("\u00ff}\u00df\0\u00c1\0\0\0\b\0~\r\nOK\r\n$");
            LgChannel.SendAtCommand(lCmd);
            LgChannel.Token = 0x1;
        }
        /// <summary>
        /// Sends the end command without parsing a reply or checking the session; EndSession calls
        /// it only while the session is alive.
        /// </summary>
        public static void CloseChannel()
        {
            CommandEnvelope lCmd = new CommandEnvelope(new SessionEndCommand(LgChannel.Token));
            LgChannel.SendCommand(lCmd);
        }

        /// <summary>
        /// Forwards a progress report to the channel and returns its answer; with no channel it
        /// returns ProgressContinue.
        /// </summary>
        internal static ProgressAction NotifyFileProgress(
            string fileId, FileOperation fileOpType, int totalFileSize, int totalBytesTransferred)
        {
            if (LgChannel != null)
                return LgChannel.OnProgress(new OperationProgress(fileId, fileOpType, totalFileSize, totalBytesTransferred));
            else
                return ProgressAction.ProgressContinue;
        }

        /// <summary>
        /// Every request method calls this first, so none of them sends anything before
        /// StartSession has raised the flag.
        /// </summary>
        public static void EnsureSessionAlive()
        {
            if (!SessionIsAlive)
                throw new InvalidOperationException("The serial channel is not available!");
        }
        public static bool InitSession()
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new InitSessionCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);
            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// A reply of another type throws NullReplyException; otherwise model is filled even when
        /// the status is not OK.
        /// </summary>
        public static bool ReadDeviceModel(out string model)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new GetModelCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ModelReply lRetVal = lResp.ParseCmdResponse(lCmd) as ModelReply;
            if (lRetVal == null) throw new NullReplyException();

            model = lRetVal.Name;
            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Sends one command and does not parse the reply; the keep-alive worker calls it after a
        /// full idle slice.
        /// </summary>
        public static void SendPlainCommand()
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new TurboModeCommand(LgChannel.Token));
            LgChannel.SendCommand(lCmd);
        }

        public static bool ListDirectory(string dirName, out string[] dirList)
        {
            EnsureSessionAlive();

            // 4096 - size of buffer
            // 509 - size of command packet without data
            int lFullDataSize = 4096 - 3;
            int lDataCurPos = 512 - 3;
            // The figures are fixed rather than measured: 509 of 4093 before the request and 4093
            // of 4093 after the reply, whatever the directory holds.
            NotifyFileProgress(dirName, FileOperation.DirdList,
                lFullDataSize, lDataCurPos);

            CommandEnvelope lCmd = new CommandEnvelope(new GetDirList(LgChannel.Token, dirName));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);

           NotifyFileProgress(dirName, FileOperation.DirdList,
                lFullDataSize, lFullDataSize);

           ListDirReply lRetVal = (ListDirReply)lResp.ParseCmdResponse(lCmd);
            // An empty string yields an empty array rather than the single empty entry Split would
            // give; "a:b" gives { "a", "b" }.
            dirList = lRetVal.DirList != string.Empty ? lRetVal.DirList.Split(':') : new string[] { };
            return lRetVal.IsStatusOK;
        }
        /// <summary>
        /// Same request as GetFileDetails with a null file name; the length it returns is
        /// discarded.
        /// </summary>
        public static bool GetFileAttributes(
            string dirName, out ushort rawAttributes, out DateTime creationTime)
        {
            long length;
            return GetFileDetails(
                dirName, null, out rawAttributes, out length, out creationTime);
        }
        public static bool GetFileDetails(
            string dirName, string fileName, out ushort rawAttributes, out long length, out DateTime creationTime)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new FileDetailsCommand(LgChannel.Token, dirName, fileName));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            // A reply of another type throws InvalidCastException here, while the transfer methods
            // test with as and throw ProtocolException.
            FileDetailsReply lRetVal = (FileDetailsReply)lResp.ParseCmdResponse(lCmd);
            length = lRetVal.Length;
            creationTime = lRetVal.CreationTime;
            rawAttributes = lRetVal.RawAttributes;

            return lRetVal.IsStatusOK;
        }

        public static bool RenameFile(string dirName, string fromFileName, string toFileName)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new FileRenameCommand(LgChannel.Token, dirName, fromFileName, toFileName));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        public static bool DeleteFile(string dirName, string fileName)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new DeleteFileCommand(LgChannel.Token, dirName, fileName));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }
        /// <summary>
        /// The whole array goes into one WriteFileCommand. While the device answers
        /// WaitingForMoreData, InitSubsequentCommand prepares that same object for the next part
        /// from the reply, and it is sent again. Progress is estimated from constants: 509 before
        /// the first send, then 4093 per reply, capped at the size. For 10000 bytes with two such
        /// replies, the reports are 509, 4093, 8186 and finally 10000.
        /// </summary>
        public static bool WriteFile(string dirName, string fileName, byte[] bytes)
        {
            EnsureSessionAlive();

            string lFileID = dirName + "/" + fileName;
            // A null array throws here, before anything is sent.
            int lFullDataSize = bytes.Length;
            int lDataCurPos = 509;
            NotifyFileProgress(lFileID,
                FileOperation.Write, lFullDataSize, lDataCurPos);

            WriteFileCommand lCmdPart = new WriteFileCommand(
                LgChannel.Token, dirName, fileName, bytes);
            CommandEnvelope lCmd = new CommandEnvelope(lCmdPart);
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            WriteFileReply lCmdPartResp = lRetVal as WriteFileReply;
            if (lCmdPartResp == null) throw new ProtocolException(
                "The received reply don't match the expected one!");

            lDataCurPos = Math.Min(
                4093,
                lFullDataSize);

            while (lCmdPartResp.Status
                == ReplyBase.StatusCodes.WaitingForMoreData)
            {
                NotifyFileProgress(lFileID, FileOperation.Write,
                    lFullDataSize, lDataCurPos);

                lCmdPart.InitSubsequentCommand(
                    LgChannel.Token, lCmdPartResp);
                lCmd = new CommandEnvelope(lCmdPart);

                lResp = LgChannel.SendCommand(lCmd);

                lRetVal = lResp.ParseCmdResponse(lCmd);

                lCmdPartResp = lRetVal as WriteFileReply;
                if (lCmdPartResp == null) throw new ProtocolException(
                    "The received reply don't match the expected one!");

                lDataCurPos = Math.Min(
                    lDataCurPos + 4093,
                    lFullDataSize);
            }

            NotifyFileProgress(lFileID,
                FileOperation.Write, lFullDataSize, lFullDataSize);

            // The status is taken from the last reply, the one that ended the loop.
            return lRetVal.IsStatusOK;
        }
        /// <summary>
        /// Reads in parts until the collected bytes reach the size the phone announced in its first
        /// reply.
        /// </summary>
        public static bool ReadFile(string dirName, string fileName, out byte[] bytes)
        {
            EnsureSessionAlive();

            string lFileID = dirName + "/" + fileName;
            int lFullDataSize = 0;
            int lDataCurPos = 0;
            // The size is unknown until the first reply, so the first report is 0 of 0.
            NotifyFileProgress(lFileID, FileOperation.Read,
                lFullDataSize, lDataCurPos);

            List<byte> lDataRead = new List<byte>();

            IStream lCmdPart = new IStream(
                LgChannel.Token, dirName, fileName);
            CommandEnvelope lCmd = new CommandEnvelope(lCmdPart);
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            ReadFileReply lCmdPartResp = lRetVal as ReadFileReply;
            if (lCmdPartResp == null)
                throw new ProtocolException("The received reply don't match the expected one!");

            lDataRead.AddRange(lCmdPartResp.DataFileContent);
            // The announced size for progress comes from the first reply, while the loop condition
            // reads it from whichever reply came last; 5000 announced with 4000 bytes first leads
            // to one more request, and 1000 more bytes end the loop.
            lFullDataSize = (int)lCmdPartResp.FullDataSize;
            lDataCurPos = lDataRead.Count;

            // The loop stops once the byte count reaches the announced size, or when a reply
            // brings no content.
            while (lDataRead.Count < lCmdPartResp.FullDataSize)
            {
                NotifyFileProgress(lFileID, FileOperation.Read,
                    lFullDataSize, lDataCurPos);

                lCmdPart.InitSubsequentCommand(LgChannel.Token, lCmdPartResp);
                lCmd = new CommandEnvelope(lCmdPart);

                lResp = LgChannel.SendCommand(lCmd);

                lRetVal = lResp.ParseCmdResponse(lCmd);

                lCmdPartResp = lRetVal as ReadFileReply;
                if (lCmdPartResp == null) throw new ProtocolException(
                    "The received reply don't match the expected one!");

                lDataRead.AddRange(lCmdPartResp.DataFileContent);
                if (lDataRead.Count == lDataCurPos) break;
                lDataCurPos = lDataRead.Count;
            }

            NotifyFileProgress(lFileID,
                FileOperation.Read, lFullDataSize, lFullDataSize);

            // A failing final status discards all collected bytes and gives an empty array, so the
            // bytes only hold the file when the method returns true.
            if (!lRetVal.IsStatusOK)
                bytes = new byte[0];
            else
                bytes = lDataRead.ToArray();

            return lRetVal.IsStatusOK;
        }
        public static bool CreateDirectory(string dirName)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new CreateDirectoryCommand(LgChannel.Token, dirName));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Sends one request and copies the reply's values to the out parameters before returning
        /// its status, as GetFoldersPermissions and GetEntriesCapacity also do.
        /// </summary>
        public static bool GetStorageInfo(out string[] rootCaps, out string externalMemory)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new StorageInfoCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            StorageInfoReply lRetVal = (StorageInfoReply)lResp.ParseCmdResponse(lCmd);
            rootCaps = lRetVal.RootCaps;
            externalMemory = lRetVal.ExternalMemory;

            return lRetVal.IsStatusOK;
        }

        public static bool GetFoldersPermissions(out Dictionary<string,string> foldersRestrictions)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new FolderRestrictionsCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            FolderRestrictionsReply lRetVal = (FolderRestrictionsReply)lResp.ParseCmdResponse(lCmd);
            foldersRestrictions = lRetVal.FoldersRestrictions;

            return lRetVal.IsStatusOK;
        }
        public static bool GetEntriesCapacity(out int Caps_EntriesCapacity)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new GetCapsandMemoryCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            EntriesCapacityReply lRetVal = (EntriesCapacityReply)lResp.ParseCmdResponse(lCmd);
            Caps_EntriesCapacity = lRetVal.Caps_EntriesCapacity;

            return lRetVal.IsStatusOK;
        }
        /// <summary>
        /// The first reply holds the first group, and GroupsNextCommand fetches one more each time
        /// until a reply clears GroupListRecordFlag; that last reply's status is returned, and a
        /// repeated GroupId makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static bool GetGroupList(out Dictionary<int, string> groups)
        {
            EnsureSessionAlive();

            groups = new Dictionary<int, string>();

            CommandEnvelope lCmd = new CommandEnvelope(new GroupsCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            GroupsReply lRetVal = (GroupsReply)lResp.ParseCmdResponse(lCmd);
            if (lRetVal.GroupListRecordFlag)
            {
                while (lRetVal.GroupListRecordFlag)
                {
                    groups.Add(lRetVal.GroupId, lRetVal.GroupName);
                    lCmd = new CommandEnvelope(new GroupsNextCommand(LgChannel.Token));
                    lResp = LgChannel.SendCommand(lCmd);
                    lRetVal = (GroupsReply)lResp.ParseCmdResponse(lCmd);
                }
            }

            return lRetVal.IsStatusOK;
        }
        /// <summary>
        /// Each record is keyed by the reply's ContactId while its contactId field takes RecordId,
        /// so key and field come from two different reply values; a repeated ContactId makes Add
        /// throw.
        /// </summary>
        public static bool GetContacts(out Dictionary<int, ContactRecord> contacts)
        {
            EnsureSessionAlive();

            contacts = new Dictionary<int, ContactRecord>();

            CommandEnvelope lCmd = new CommandEnvelope(new ContactsCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ContactsReply lRetVal = (ContactsReply)lResp.ParseCmdResponse(lCmd);
            ContactRecord lParsedData = default(ContactRecord);

            if (lRetVal.GetRecordFlag)
            {
                while (lRetVal.GetRecordFlag)
                {
                    lParsedData.contactId = lRetVal.RecordId;
                    lParsedData.name = lRetVal.Name;
                    lParsedData.SpeedDial = lRetVal.SpeedDial;
                    lParsedData.phone = lRetVal.Phone;
                    lParsedData.memory = lRetVal.Memory;
                    lParsedData.email = lRetVal.Email;
                    lParsedData.url = lRetVal.Url;
                    lParsedData.company = lRetVal.Company;
                    lParsedData.note = lRetVal.Note;
                    lParsedData.groupId = lRetVal.GroupId;
                    lParsedData.pictureId = lRetVal.PictureId;
                    lParsedData.ringtoneId = lRetVal.RingtoneId;
                    // The reply's private flag is cast to PictureKind, the type of this field.
                    lParsedData.privateFlag = (PictureKind)lRetVal.PrivateFlag;
                    lParsedData.position = lRetVal.Position;
                    lParsedData.birthday = lRetVal.Birthday;
                    lParsedData.calendarMode = lRetVal.CalendarMode;
                    lParsedData.poemId = lRetVal.PoemId;
                    contacts.Add(lRetVal.ContactId, lParsedData);

                    //prepare next Contact for retrieval
                    lCmd = new CommandEnvelope(new ContactsNextCommand(LgChannel.Token));
                    lResp = LgChannel.SendCommand(lCmd);
                    lRetVal = (ContactsReply)lResp.ParseCmdResponse(lCmd);
                }
            }

            return lRetVal.IsStatusOK;
        }

        public static bool ResetContacts()
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new ResetCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ResetReply lRetVal = (ResetReply)lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Walks the names listing the same way GetContacts walks full records, looping on
        /// GetFavoritesFlag; each record keeps only the id and a one-element name array, and every
        /// other field is set to null, zero or PictureKind.None on each pass.
        /// </summary>
        public static bool GetContactNames(out Dictionary<int, ContactRecord> contacts)//contacts = {ID + Name}
        {
            EnsureSessionAlive();

            contacts = new Dictionary<int, ContactRecord>();

            CommandEnvelope lCmd = new CommandEnvelope(new ContactNamesCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ContactNamesReply lRetVal = (ContactNamesReply)lResp.ParseCmdResponse(lCmd);
            ContactRecord lParsedData = default(ContactRecord);

            if (lRetVal.GetFavoritesFlag)
            {
                while (lRetVal.GetFavoritesFlag)
                {
                    lParsedData.contactId = lRetVal.RecordId;
                    lParsedData.name = new string[] { lRetVal.Name };
                    lParsedData.SpeedDial = null;
                    lParsedData.phone = null;
                    lParsedData.memory = null;
                    lParsedData.email = null;
                    lParsedData.url = null;
                    lParsedData.company = null;
                    lParsedData.note = null;
                    lParsedData.groupId = null;
                    lParsedData.pictureId = null;
                    lParsedData.ringtoneId = 0;
                    lParsedData.privateFlag = PictureKind.None;
                    lParsedData.position = null;
                    lParsedData.birthday = null;
                    lParsedData.calendarMode = null;
                    lParsedData.poemId = null;
                    contacts.Add(lRetVal.ContactId, lParsedData);

                    //prepare next Contact for retrieval
                    lCmd = new CommandEnvelope(new ContactNamesNextCommand(LgChannel.Token));
                    lResp = LgChannel.SendCommand(lCmd);
                    lRetVal = (ContactNamesReply)lResp.ParseCmdResponse(lCmd);
                }
            }

            return lRetVal.IsStatusOK;
        }

        public static bool GetSpeedDialList(out Dictionary<int, int> speedDials)//speedDials = {phoneType + contactId} ex: <1,234> means speedDial value 1 is for the contact with ID = 234.
        {
            EnsureSessionAlive();

            speedDials = new Dictionary<int, int>();

            CommandEnvelope lCmd = new CommandEnvelope(new SpeedDialsCommand(LgChannel.Token));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            SpeedDialsReply lRetVal = (SpeedDialsReply)lResp.ParseCmdResponse(lCmd);

            if (lRetVal.GetRecordFlag)
            {
                while (lRetVal.GetRecordFlag)
                {
                    // A speed-dial value reported twice would make Add throw ArgumentException;
                    // the contact id is cast to int.
                    speedDials.Add(lRetVal.speedDialvalue, (int)lRetVal.ContactId);

                    //prepare next Speed Dial for retrieval
                    lCmd = new CommandEnvelope(new SpeedDialsNextCommand(LgChannel.Token));
                    lResp = LgChannel.SendCommand(lCmd);
                    lRetVal = (SpeedDialsReply)lResp.ParseCmdResponse(lCmd);
                }
            }

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Ignores dirName and fileName and sends nothing; after the session check it always
        /// returns true with the bytes of the fixed Base64 constant below.
        /// </summary>
        public static bool GetDefaultPicture(string dirName, string fileName, out byte[] bytes)
        {
            EnsureSessionAlive();

            string lPicture = "R0lGODlhDwAPAKECAAAAzMzM/////wAAACwAAAAADwAPAAACIISPeQHsrZ5ModrLlN48CXF8m2iQ3YmmKqVlRtW4MLwWACH+H09wdGltaXplZCBieSBVbGVhZCBTbWFydFNhdmVyIQAAOw==";
            bytes = Convert.FromBase64String(lPicture);
            return true;
        }

        /// <summary>
        /// Follows ReadFile's multi-part pattern, with the contact id as the progress key. It keeps
        /// requesting parts only when the first reply is OK. A failing status is logged with its
        /// numeric code in hex and its name, and empty bytes are returned.
        /// </summary>
        public static bool GetContactPhoto(int contactId, out byte[] bytes)
        {
            EnsureSessionAlive();

            string lFileID = contactId.ToString();
            int lFullDataSize = 0;
            int lDataCurPos = 0;
            NotifyFileProgress(lFileID,
                FileOperation.Read, lFullDataSize, lDataCurPos);

            List<byte> lDataRead = new List<byte>();

            ContactPhotoCommand lCmdPart = new ContactPhotoCommand(
                LgChannel.Token, contactId);
            CommandEnvelope lCmd = new CommandEnvelope(lCmdPart);
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ReplyBase lRetVal = lResp.ParseCmdResponse(lCmd);

            ContactPhotoReply lCmdPartResp = lRetVal as ContactPhotoReply;
            if (lCmdPartResp == null)
                throw new ProtocolException("The received reply don't match the expected one!");

            if (lCmdPartResp.IsStatusOK)
            {
                lDataRead.AddRange(lCmdPartResp.DataFileContent);
                lFullDataSize = (int)lCmdPartResp.FullDataSize;

                lDataCurPos = lDataRead.Count;

                // Uses "less than", so a reply that overshoots the announced size still ends the
                // loop, as does a reply that brings no content.
                while (lDataRead.Count < lCmdPartResp.FullDataSize)
                {
                    NotifyFileProgress(lFileID, FileOperation.Read,
                        lFullDataSize, lDataCurPos);

                    lCmdPart.InitSubsequentCommand(LgChannel.Token, lCmdPartResp);
                    lCmd = new CommandEnvelope(lCmdPart);

                    lResp = LgChannel.SendCommand(lCmd);

                    lRetVal = lResp.ParseCmdResponse(lCmd);

                    lCmdPartResp = lRetVal as ContactPhotoReply;
                    if (lCmdPartResp == null) throw new ProtocolException(
                        "The received reply don't match the expected one!");

                    lDataRead.AddRange(lCmdPartResp.DataFileContent);
                    if (lDataRead.Count == lDataCurPos) break;
                    lDataCurPos = lDataRead.Count;
                }

                NotifyFileProgress(lFileID,
                    FileOperation.Read, lFullDataSize, lFullDataSize);
            }

            // The status tested is the last part's; lRetVal refers to that same reply, so the
            // logged and returned status match it.
            if (lCmdPartResp.IsStatusOK)
                bytes = lDataRead.ToArray();
            else
            {
                bytes = new byte[0];
                Log.LogError("ReadPhotoContent is returning an error 0x{0:X2}:{1}",
                    new object[] { (int)lRetVal.Status, lRetVal.Status.ToString() });
            }

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// AddContact and CreateContact send different commands but both expect AddContactReply,
        /// and id is set from it even when the status is not OK.
        /// </summary>
        public static bool AddContact(ContactRecord contact, out int id)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new AddContactCommand(LgChannel.Token, contact));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            AddContactReply lRetVal = (AddContactReply)lResp.ParseCmdResponse(lCmd);
            id = lRetVal.ContactId;

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Pairs with ModifyContact: different commands, the same UpdateContactReply.
        /// </summary>
        public static bool UpdateContact(ContactRecord contact, int contactId)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new UpdateContactCommand(LgChannel.Token, contact, contactId));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            UpdateContactReply lRetVal = (UpdateContactReply)lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Pairs with RemoveContact; both parse ContactResultReply.
        /// </summary>
        public static bool DeleteContact(int contactId)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new DeleteContactCommand(LgChannel.Token, contactId));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ContactResultReply lRetVal = (ContactResultReply)lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Same reply handling as AddContact, with a CreateContactCommand.
        /// </summary>
        public static bool CreateContact(ContactRecord contact, out int id)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new CreateContactCommand(LgChannel.Token, contact));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            AddContactReply lRetVal = (AddContactReply)lResp.ParseCmdResponse(lCmd);
            id = lRetVal.ContactId;

            return lRetVal.IsStatusOK;
        }

        public static bool ModifyContact(ContactRecord contact, int contactId)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new ModifyContactCommand(LgChannel.Token, contact, contactId));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            UpdateContactReply lRetVal = (UpdateContactReply)lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        public static bool RemoveContact(int contactId)
        {
            EnsureSessionAlive();

            CommandEnvelope lCmd = new CommandEnvelope(new RemoveContactCommand(LgChannel.Token, contactId));
            ReplyReader lResp = LgChannel.SendCommand(lCmd);
            ContactResultReply lRetVal = (ContactResultReply)lResp.ParseCmdResponse(lCmd);

            return lRetVal.IsStatusOK;
        }

        /// <summary>
        /// Runs a background loop that watches the channel's last-activity time and sends a
        /// keep-alive command after each full idle slice; when the loop ends, or anything in it
        /// throws, it ends the session.
        /// </summary>
        private class KeepAliveWorker
        {
            private Thread mThread;
            private TimeSpan mSliceTime;
            private int mOccurence;

            public KeepAliveWorker()
            {
                mOccurence = 1;
                // This is the idle span RunKeepAlive compares against; the four-argument TimeSpan
                // constructor reads its arguments as days, hours, minutes and seconds.
                mSliceTime = new TimeSpan(0, 0, 6, 500);
                // The thread is created here but only started by StartWorker.
                mThread = new Thread(new ThreadStart(RunKeepAlive));
            }

            /// <summary>
            /// Starts the thread only from the Unstarted state, so a second call does nothing, then
            /// spins until the thread is alive or has already stopped.
            /// </summary>
            public void StartWorker()
            {
                if (mThread.ThreadState == ThreadState.Unstarted)
                {
                    mThread.Start();
                    while (!mThread.IsAlive)
                    {
                        if (mThread.ThreadState == ThreadState.Stopped)
                            return;
                    }
                }
            }

            public void StopWorker()
            {
                // Abort is called only in the Running state; a thread inside Thread.Sleep reports
                // WaitSleepJoin and is left alone.
                if (mThread != null && mThread.ThreadState == ThreadState.Running)
                    mThread.Abort();
            }

            /// <summary>
            /// lRemaining counts the keep-alive sends still allowed in a row. It drops by one
            /// whenever a check finds a full slice of idle time. Any check with less idle time
            /// resets it to Occurence and sleeps only the rest of the slice; with a third of the
            /// slice gone, it sleeps the other two thirds and checks again. When the count reaches
            /// zero, or an exception is swallowed, EndSession(true) runs.
            /// </summary>
            public void RunKeepAlive()
            {
                try
                {
                    int lRemaining = mOccurence;
                    while (Thread.CurrentThread.IsAlive && lRemaining > 0)
                    {
                        TimeSpan lIdle = DateTime.Now - DeviceSession.LgChannel.LastActivity;
                        if (lIdle >= mSliceTime)
                        {
                            DeviceSession.SendPlainCommand();
                            lRemaining--;
                        }
                        else
                        {
                            lRemaining = mOccurence;
                            Thread.Sleep(mSliceTime - lIdle);
                        }
                    }
                }
                catch
                {
                }
                DeviceSession.EndSession(true);
            }

            public TimeSpan SliceTime
            {
                get { return mSliceTime; }
                set { mSliceTime = value; }
            }

            public int Occurence
            {
                get { return mOccurence; }
                set { mOccurence = value; }
            }
        }
    }
}
