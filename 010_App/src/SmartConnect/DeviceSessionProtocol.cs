using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using App.Contacts;
using App.Contacts2;
using App.Core;
using App.Modem;
using App.Obex;
using App.Obex2;

using ContactRecord = App.Core.ItemProvider.RawContact;

namespace SmartConnect
{
    /// <summary>
    /// Raised when the phone sends no reply that can be read for a command.
    /// </summary>
    public class NullReplyException : ProtocolException
    {
        public NullReplyException()
            : base("The phone sent no reply!")
        {
        }
    }

    /// <summary>
    /// Frames a command: its bytes and their CRC-16 (X.25), with 0x7E and 0x7D escaped by 0x7D and
    /// the byte xor 0x20, and a closing 0x7E flag.
    /// </summary>
    public class CommandEnvelope
    {
        public const byte Flag = 0x7E;
        public const byte Escape = 0x7D;

        private readonly CommandBase command;

        public CommandEnvelope(CommandBase iCommand)
        {
            command = iCommand;
        }

        public CommandBase Command
        {
            get { return command; }
        }

        public int Timeout
        {
            get { return command.Timeout; }
        }

        public byte[] ToBytes()
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write(command.Code);
            writer.Write((byte)command.Token);
            command.Write(writer);
            writer.Flush();
            byte[] data = body.ToArray();
            ushort crc = Crc16(data, data.Length);

            MemoryStream frame = new MemoryStream();
            foreach (byte b in data)
                WriteEscaped(frame, b);
            WriteEscaped(frame, (byte)(crc & 0xFF));
            WriteEscaped(frame, (byte)(crc >> 8));
            frame.WriteByte(Flag);
            return frame.ToArray();
        }

        private static void WriteEscaped(Stream iStream, byte iByte)
        {
            if (iByte == Flag || iByte == Escape)
            {
                iStream.WriteByte(Escape);
                iStream.WriteByte((byte)(iByte ^ 0x20));
            }
            else
            {
                iStream.WriteByte(iByte);
            }
        }

        /// <summary>
        /// CRC-16/X.25 (reflected polynomial 0x8408, initial and final xor 0xFFFF).
        /// </summary>
        public static ushort Crc16(byte[] iData, int iLength)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < iLength; i++)
            {
                crc ^= iData[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            return (ushort)~crc;
        }
    }

    /// <summary>
    /// Reads one reply frame (flag removed): unescapes it, checks its CRC and parses it as the
    /// reply of the command sent.
    /// </summary>
    public class ReplyReader
    {
        private readonly byte[] frame;

        public ReplyReader(byte[] iFrame)
        {
            frame = iFrame;
        }

        public ReplyBase ParseCmdResponse(CommandEnvelope iCommand)
        {
            MemoryStream data = new MemoryStream();
            for (int i = 0; i < frame.Length; i++)
            {
                if (frame[i] == CommandEnvelope.Escape && i + 1 < frame.Length)
                    data.WriteByte((byte)(frame[++i] ^ 0x20));
                else
                    data.WriteByte(frame[i]);
            }
            byte[] bytes = data.ToArray();
            if (bytes.Length < 5)
                throw new NullReplyException();
            int length = bytes.Length - 2;
            ushort crc = (ushort)(bytes[length] | (bytes[length + 1] << 8));
            if (crc != CommandEnvelope.Crc16(bytes, length))
                throw new ProtocolException("The reply is corrupted (bad CRC)!");
            if (bytes[0] != iCommand.Command.Code)
                throw new ProtocolException("The received reply don't match the expected one!");

            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 2, length - 2));
            ReplyBase reply = iCommand.Command.CreateReply();
            reply.Status = (ReplyBase.StatusCodes)reader.ReadByte();
            reply.Read(reader);
            return reply;
        }
    }

    /// <summary>
    /// Values as they travel in the frames: little-endian integers, strings as a 16-bit byte count
    /// and their UTF-8 bytes, lists as a 16-bit count and their items.
    /// </summary>
    internal static class FrameFields
    {
        public static void WriteString(BinaryWriter iWriter, string iValue)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(iValue ?? string.Empty);
            iWriter.Write((ushort)bytes.Length);
            iWriter.Write(bytes);
        }

        public static string ReadString(BinaryReader iReader)
        {
            int length = iReader.ReadUInt16();
            return Encoding.UTF8.GetString(iReader.ReadBytes(length));
        }

        public static void WriteStrings(BinaryWriter iWriter, string[] iValues)
        {
            iWriter.Write((ushort)(iValues == null ? 0 : iValues.Length));
            if (iValues != null)
                foreach (string value in iValues)
                    WriteString(iWriter, value);
        }

        public static string[] ReadStrings(BinaryReader iReader)
        {
            string[] values = new string[iReader.ReadUInt16()];
            for (int i = 0; i < values.Length; i++)
                values[i] = ReadString(iReader);
            return values;
        }

        public static void WriteBytes(BinaryWriter iWriter, byte[] iValue)
        {
            iWriter.Write((ushort)iValue.Length);
            iWriter.Write(iValue);
        }

        public static byte[] ReadBytes(BinaryReader iReader)
        {
            return iReader.ReadBytes(iReader.ReadUInt16());
        }

        /// <summary>
        /// A missing number travels as -1.
        /// </summary>
        public static void WriteNumber(BinaryWriter iWriter, int? iValue)
        {
            iWriter.Write(iValue.HasValue ? iValue.Value : -1);
        }

        public static int? ReadNumber(BinaryReader iReader)
        {
            int value = iReader.ReadInt32();
            return value == -1 ? (int?)null : value;
        }

        public static void WriteContact(BinaryWriter iWriter, ContactRecord iContact)
        {
            WriteStrings(iWriter, iContact.name);
            WriteString(iWriter, iContact.SpeedDial);
            WriteStrings(iWriter, iContact.phone);
            WriteString(iWriter, iContact.memory);
            WriteStrings(iWriter, iContact.email);
            WriteString(iWriter, iContact.url);
            WriteString(iWriter, iContact.company);
            WriteString(iWriter, iContact.note);
            WriteNumber(iWriter, iContact.groupId);
            WriteNumber(iWriter, iContact.pictureId);
            iWriter.Write(iContact.ringtoneId);
            iWriter.Write((int)iContact.privateFlag);
            WriteNumber(iWriter, iContact.position);
            iWriter.Write(iContact.birthday.HasValue ? iContact.birthday.Value.Ticks : -1L);
            WriteNumber(iWriter, iContact.calendarMode);
            WriteNumber(iWriter, iContact.poemId);
        }
    }

    #region Commands

    /// <summary>
    /// A command of the phone's application mode: its code, the session token and its fields.
    /// </summary>
    public abstract class CommandBase
    {
        private int token;

        protected CommandBase(int iToken)
        {
            token = iToken;
        }

        public int Token
        {
            get { return token; }
        }

        public abstract byte Code { get; }

        public virtual int Timeout
        {
            get { return 6000; }
        }

        public virtual void Write(BinaryWriter iWriter)
        {
        }

        public virtual ReplyBase CreateReply()
        {
            return new ReplyBase();
        }

        /// <summary>
        /// Takes the token of the next part of a command sent in several parts.
        /// </summary>
        protected void NextPart(int iToken)
        {
            token = iToken;
        }
    }

    public class InitSessionCommand : CommandBase
    {
        public InitSessionCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x01; } }
    }

    public class SessionEndCommand : CommandBase
    {
        public SessionEndCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x02; } }
    }

    public class GetModelCommand : CommandBase
    {
        public GetModelCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x03; } }
        public override ReplyBase CreateReply() { return new ModelReply(); }
    }

    public class TurboModeCommand : CommandBase
    {
        public TurboModeCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x04; } }
    }

    /// <summary>
    /// A command on one folder, or on one file of a folder.
    /// </summary>
    public abstract class PathCommand : CommandBase
    {
        private readonly string dirName;
        private readonly string fileName;

        protected PathCommand(int iToken, string iDirName, string iFileName)
            : base(iToken)
        {
            dirName = iDirName;
            fileName = iFileName;
        }

        public override void Write(BinaryWriter iWriter)
        {
            FrameFields.WriteString(iWriter, dirName);
            FrameFields.WriteString(iWriter, fileName);
        }
    }

    public class GetDirList : PathCommand
    {
        public GetDirList(int iToken, string iDirName) : base(iToken, iDirName, null) { }
        public override byte Code { get { return 0x10; } }
        public override ReplyBase CreateReply() { return new ListDirReply(); }
    }

    public class FileDetailsCommand : PathCommand
    {
        public FileDetailsCommand(int iToken, string iDirName, string iFileName) : base(iToken, iDirName, iFileName) { }
        public override byte Code { get { return 0x11; } }
        public override ReplyBase CreateReply() { return new FileDetailsReply(); }
    }

    public class FileRenameCommand : PathCommand
    {
        private readonly string toFileName;

        public FileRenameCommand(int iToken, string iDirName, string iFromFileName, string iToFileName)
            : base(iToken, iDirName, iFromFileName)
        {
            toFileName = iToFileName;
        }

        public override byte Code { get { return 0x12; } }

        public override void Write(BinaryWriter iWriter)
        {
            base.Write(iWriter);
            FrameFields.WriteString(iWriter, toFileName);
        }
    }

    public class DeleteFileCommand : PathCommand
    {
        public DeleteFileCommand(int iToken, string iDirName, string iFileName) : base(iToken, iDirName, iFileName) { }
        public override byte Code { get { return 0x13; } }
    }

    public class CreateDirectoryCommand : PathCommand
    {
        public CreateDirectoryCommand(int iToken, string iDirName) : base(iToken, iDirName, null) { }
        public override byte Code { get { return 0x14; } }
    }

    /// <summary>
    /// Writes a file in parts of at most <see cref="PartSize"/> bytes; each part carries its offset
    /// and the whole size.
    /// </summary>
    public class WriteFileCommand : PathCommand
    {
        public const int PartSize = 4093;

        private readonly byte[] content;
        private int offset;

        public WriteFileCommand(int iToken, string iDirName, string iFileName, byte[] iContent)
            : base(iToken, iDirName, iFileName)
        {
            content = iContent;
        }

        public override byte Code { get { return 0x15; } }

        public override ReplyBase CreateReply() { return new WriteFileReply(); }

        public override void Write(BinaryWriter iWriter)
        {
            base.Write(iWriter);
            int length = Math.Min(PartSize, content.Length - offset);
            iWriter.Write((uint)content.Length);
            iWriter.Write((uint)offset);
            iWriter.Write((ushort)length);
            iWriter.Write(content, offset, length);
        }

        /// <summary>
        /// Moves to the part after the one the reply confirms.
        /// </summary>
        public void InitSubsequentCommand(int iToken, WriteFileReply iReply)
        {
            NextPart(iToken);
            offset = Math.Min(offset + PartSize, content.Length);
        }
    }

    /// <summary>
    /// Reads a file in parts; each request asks for the part after the bytes already received.
    /// </summary>
    public class IStream : PathCommand
    {
        private uint offset;

        public IStream(int iToken, string iDirName, string iFileName) : base(iToken, iDirName, iFileName) { }

        public override byte Code { get { return 0x16; } }

        public override ReplyBase CreateReply() { return new ReadFileReply(); }

        public override void Write(BinaryWriter iWriter)
        {
            base.Write(iWriter);
            iWriter.Write(offset);
        }

        public void InitSubsequentCommand(int iToken, ReadFileReply iReply)
        {
            NextPart(iToken);
            offset += (uint)iReply.DataFileContent.Length;
        }
    }

    public class StorageInfoCommand : CommandBase
    {
        public StorageInfoCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x17; } }
        public override ReplyBase CreateReply() { return new StorageInfoReply(); }
    }

    public class FolderRestrictionsCommand : CommandBase
    {
        public FolderRestrictionsCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x18; } }
        public override ReplyBase CreateReply() { return new FolderRestrictionsReply(); }
    }

    public class GetCapsandMemoryCommand : CommandBase
    {
        public GetCapsandMemoryCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x20; } }
        public override ReplyBase CreateReply() { return new EntriesCapacityReply(); }
    }

    public class GroupsCommand : CommandBase
    {
        public GroupsCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x21; } }
        public override ReplyBase CreateReply() { return new GroupsReply(); }
    }

    public class GroupsNextCommand : GroupsCommand
    {
        public GroupsNextCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x22; } }
    }

    public class ContactsCommand : CommandBase
    {
        public ContactsCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x23; } }
        public override ReplyBase CreateReply() { return new ContactsReply(); }
    }

    public class ContactsNextCommand : ContactsCommand
    {
        public ContactsNextCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x24; } }
    }

    public class ResetCommand : CommandBase
    {
        public ResetCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x25; } }
        public override ReplyBase CreateReply() { return new ResetReply(); }
    }

    public class ContactNamesCommand : CommandBase
    {
        public ContactNamesCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x26; } }
        public override ReplyBase CreateReply() { return new ContactNamesReply(); }
    }

    public class ContactNamesNextCommand : ContactNamesCommand
    {
        public ContactNamesNextCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x27; } }
    }

    public class SpeedDialsCommand : CommandBase
    {
        public SpeedDialsCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x28; } }
        public override ReplyBase CreateReply() { return new SpeedDialsReply(); }
    }

    public class SpeedDialsNextCommand : SpeedDialsCommand
    {
        public SpeedDialsNextCommand(int iToken) : base(iToken) { }
        public override byte Code { get { return 0x29; } }
    }

    /// <summary>
    /// Reads a contact photo in parts, like <see cref="IStream"/>.
    /// </summary>
    public class ContactPhotoCommand : CommandBase
    {
        private readonly int contactId;
        private uint offset;

        public ContactPhotoCommand(int iToken, int iContactId)
            : base(iToken)
        {
            contactId = iContactId;
        }

        public override byte Code { get { return 0x2A; } }

        public override ReplyBase CreateReply() { return new ContactPhotoReply(); }

        public override void Write(BinaryWriter iWriter)
        {
            iWriter.Write(contactId);
            iWriter.Write(offset);
        }

        public void InitSubsequentCommand(int iToken, ContactPhotoReply iReply)
        {
            NextPart(iToken);
            offset += (uint)iReply.DataFileContent.Length;
        }
    }

    /// <summary>
    /// Sends a whole contact, and for an update the id of the contact it replaces.
    /// </summary>
    public abstract class ContactCommand : CommandBase
    {
        private readonly ContactRecord contact;
        private readonly int contactId;

        protected ContactCommand(int iToken, ContactRecord iContact, int iContactId)
            : base(iToken)
        {
            contact = iContact;
            contactId = iContactId;
        }

        public override void Write(BinaryWriter iWriter)
        {
            iWriter.Write(contactId);
            FrameFields.WriteContact(iWriter, contact);
        }
    }

    public class AddContactCommand : ContactCommand
    {
        public AddContactCommand(int iToken, ContactRecord iContact) : base(iToken, iContact, -1) { }
        public override byte Code { get { return 0x30; } }
        public override ReplyBase CreateReply() { return new AddContactReply(); }
    }

    public class CreateContactCommand : ContactCommand
    {
        public CreateContactCommand(int iToken, ContactRecord iContact) : base(iToken, iContact, -1) { }
        public override byte Code { get { return 0x31; } }
        public override ReplyBase CreateReply() { return new AddContactReply(); }
    }

    public class UpdateContactCommand : ContactCommand
    {
        public UpdateContactCommand(int iToken, ContactRecord iContact, int iContactId) : base(iToken, iContact, iContactId) { }
        public override byte Code { get { return 0x32; } }
        public override ReplyBase CreateReply() { return new UpdateContactReply(); }
    }

    public class ModifyContactCommand : ContactCommand
    {
        public ModifyContactCommand(int iToken, ContactRecord iContact, int iContactId) : base(iToken, iContact, iContactId) { }
        public override byte Code { get { return 0x33; } }
        public override ReplyBase CreateReply() { return new UpdateContactReply(); }
    }

    /// <summary>
    /// Names one contact by its id.
    /// </summary>
    public abstract class ContactIdCommand : CommandBase
    {
        private readonly int contactId;

        protected ContactIdCommand(int iToken, int iContactId)
            : base(iToken)
        {
            contactId = iContactId;
        }

        public override void Write(BinaryWriter iWriter)
        {
            iWriter.Write(contactId);
        }

        public override ReplyBase CreateReply() { return new ContactResultReply(); }
    }

    public class DeleteContactCommand : ContactIdCommand
    {
        public DeleteContactCommand(int iToken, int iContactId) : base(iToken, iContactId) { }
        public override byte Code { get { return 0x34; } }
    }

    public class RemoveContactCommand : ContactIdCommand
    {
        public RemoveContactCommand(int iToken, int iContactId) : base(iToken, iContactId) { }
        public override byte Code { get { return 0x35; } }
    }

    #endregion

    #region Replies

    /// <summary>
    /// A reply: the status the phone gives, then the fields of the command's reply.
    /// </summary>
    public class ReplyBase
    {
        public enum StatusCodes : byte
        {
            OK = 0x00,
            WaitingForMoreData = 0x01,
            NotFound = 0x02,
            AccessDenied = 0x03,
            MemoryFull = 0x04,
            Failed = 0xFF
        }

        private StatusCodes status = StatusCodes.Failed;

        public StatusCodes Status
        {
            get { return status; }
            set { status = value; }
        }

        public bool IsStatusOK
        {
            get { return status == StatusCodes.OK; }
        }

        public virtual void Read(BinaryReader iReader)
        {
        }
    }

    public class ModelReply : ReplyBase
    {
        public string Name;

        public override void Read(BinaryReader iReader)
        {
            Name = FrameFields.ReadString(iReader);
        }
    }

    /// <summary>
    /// The entries of a folder, separated by ':'.
    /// </summary>
    public class ListDirReply : ReplyBase
    {
        public string DirList = string.Empty;

        public override void Read(BinaryReader iReader)
        {
            DirList = FrameFields.ReadString(iReader);
        }
    }

    public class FileDetailsReply : ReplyBase
    {
        public ushort RawAttributes;
        public long Length;
        public DateTime CreationTime;

        public override void Read(BinaryReader iReader)
        {
            RawAttributes = iReader.ReadUInt16();
            Length = iReader.ReadInt64();
            CreationTime = new DateTime(iReader.ReadInt64());
        }
    }

    public class WriteFileReply : ReplyBase
    {
    }

    /// <summary>
    /// One part of a file, with the size of the whole file.
    /// </summary>
    public class ReadFileReply : ReplyBase
    {
        public uint FullDataSize;
        public byte[] DataFileContent = new byte[0];

        public override void Read(BinaryReader iReader)
        {
            FullDataSize = iReader.ReadUInt32();
            DataFileContent = FrameFields.ReadBytes(iReader);
        }
    }

    public class ContactPhotoReply : ReadFileReply
    {
    }

    public class StorageInfoReply : ReplyBase
    {
        public string[] RootCaps = new string[0];
        public string ExternalMemory;

        public override void Read(BinaryReader iReader)
        {
            RootCaps = FrameFields.ReadStrings(iReader);
            ExternalMemory = FrameFields.ReadString(iReader);
        }
    }

    /// <summary>
    /// Folder names and their restrictions, as pairs.
    /// </summary>
    public class FolderRestrictionsReply : ReplyBase
    {
        public Dictionary<string, string> FoldersRestrictions = new Dictionary<string, string>();

        public override void Read(BinaryReader iReader)
        {
            string[] pairs = FrameFields.ReadStrings(iReader);
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                FoldersRestrictions[pairs[i]] = pairs[i + 1];
        }
    }

    public class EntriesCapacityReply : ReplyBase
    {
        public int Caps_EntriesCapacity;

        public override void Read(BinaryReader iReader)
        {
            Caps_EntriesCapacity = iReader.ReadInt32();
        }
    }

    /// <summary>
    /// One group, or a cleared record flag at the end of the list.
    /// </summary>
    public class GroupsReply : ReplyBase
    {
        public bool GroupListRecordFlag;
        public int GroupId;
        public string GroupName;

        public override void Read(BinaryReader iReader)
        {
            GroupListRecordFlag = iReader.ReadBoolean();
            if (GroupListRecordFlag)
            {
                GroupId = iReader.ReadInt32();
                GroupName = FrameFields.ReadString(iReader);
            }
        }
    }

    /// <summary>
    /// One whole contact, or a cleared record flag at the end of the list.
    /// </summary>
    public class ContactsReply : ReplyBase
    {
        public bool GetRecordFlag;
        public int ContactId;
        public int RecordId;
        public string[] Name;
        public string SpeedDial;
        public string[] Phone;
        public string Memory;
        public string[] Email;
        public string Url;
        public string Company;
        public string Note;
        public int? GroupId;
        public int? PictureId;
        public int RingtoneId;
        public int PrivateFlag;
        public int? Position;
        public DateTime? Birthday;
        public int? CalendarMode;
        public int? PoemId;

        public override void Read(BinaryReader iReader)
        {
            GetRecordFlag = iReader.ReadBoolean();
            if (!GetRecordFlag)
                return;
            ContactId = iReader.ReadInt32();
            RecordId = iReader.ReadInt32();
            Name = FrameFields.ReadStrings(iReader);
            SpeedDial = FrameFields.ReadString(iReader);
            Phone = FrameFields.ReadStrings(iReader);
            Memory = FrameFields.ReadString(iReader);
            Email = FrameFields.ReadStrings(iReader);
            Url = FrameFields.ReadString(iReader);
            Company = FrameFields.ReadString(iReader);
            Note = FrameFields.ReadString(iReader);
            GroupId = FrameFields.ReadNumber(iReader);
            PictureId = FrameFields.ReadNumber(iReader);
            RingtoneId = iReader.ReadInt32();
            PrivateFlag = iReader.ReadInt32();
            Position = FrameFields.ReadNumber(iReader);
            long birthday = iReader.ReadInt64();
            Birthday = birthday == -1L ? (DateTime?)null : new DateTime(birthday);
            CalendarMode = FrameFields.ReadNumber(iReader);
            PoemId = FrameFields.ReadNumber(iReader);
        }
    }

    /// <summary>
    /// The id and name of one contact, or a cleared flag at the end of the list.
    /// </summary>
    public class ContactNamesReply : ReplyBase
    {
        public bool GetFavoritesFlag;
        public int ContactId;
        public int RecordId;
        public string Name;

        public override void Read(BinaryReader iReader)
        {
            GetFavoritesFlag = iReader.ReadBoolean();
            if (!GetFavoritesFlag)
                return;
            ContactId = iReader.ReadInt32();
            RecordId = iReader.ReadInt32();
            Name = FrameFields.ReadString(iReader);
        }
    }

    /// <summary>
    /// One speed dial slot and its contact, or a cleared flag at the end of the list.
    /// </summary>
    public class SpeedDialsReply : ReplyBase
    {
        public bool GetRecordFlag;
        public int speedDialvalue;
        public uint ContactId;

        public override void Read(BinaryReader iReader)
        {
            GetRecordFlag = iReader.ReadBoolean();
            if (!GetRecordFlag)
                return;
            speedDialvalue = iReader.ReadInt32();
            ContactId = iReader.ReadUInt32();
        }
    }

    public class ResetReply : ReplyBase
    {
    }

    public class AddContactReply : ReplyBase
    {
        public int ContactId;

        public override void Read(BinaryReader iReader)
        {
            ContactId = iReader.ReadInt32();
        }
    }

    public class UpdateContactReply : ReplyBase
    {
    }

    public class ContactResultReply : ReplyBase
    {
    }

    #endregion
}

namespace App.Contacts
{
    using SmartConnect;

    /// <summary>
    /// The serial channel of a phone in its application mode: AT commands until the mode is
    /// entered, then framed commands tagged with a token.
    /// </summary>
    public class ConnectionHandle : AtChannel
    {
        private int token;
        private DateTime lastActivity = DateTime.Now;

        public ConnectionHandle(AtDriver iDriver, DeviceCatalog.Port iPortInfo)
            : base(iDriver, iPortInfo)
        {
        }

        /// <summary>
        /// Token put in every framed command sent from now on.
        /// </summary>
        public int Token
        {
            get { return token; }
            set { token = value; }
        }

        /// <summary>
        /// Time of the last exchange with the phone.
        /// </summary>
        public DateTime LastActivity
        {
            get { return lastActivity; }
        }

        /// <summary>
        /// Sends an AT command and reads its reply.
        /// </summary>
        public bool SendAtCommand(AtCommand iCommand)
        {
            lastActivity = DateTime.Now;
            return ExecuteCommand(iCommand);
        }

        /// <summary>
        /// Sends a framed command and reads the reply frame, up to its closing flag.
        /// </summary>
        public ReplyReader SendCommand(CommandEnvelope iCommand)
        {
            lock (SyncRoot)
            {
                byte[] frame = iCommand.ToBytes();
                WriteBytes(frame, 0, frame.Length, iCommand.Timeout);
                MemoryStream reply = new MemoryStream();
                while (true)
                {
                    byte[] b = ReadBytes(1, iCommand.Timeout);
                    if (b == null || b.Length == 0)
                        throw new NullReplyException();
                    if (b[0] == CommandEnvelope.Flag)
                    {
                        if (reply.Length == 0)
                            continue;
                        break;
                    }
                    reply.WriteByte(b[0]);
                }
                lastActivity = DateTime.Now;
                return new ReplyReader(reply.ToArray());
            }
        }

        /// <summary>
        /// Reports the progress of a file or contact transfer to the channel's listener.
        /// </summary>
        public ProgressAction OnProgress(OperationProgress iProgress)
        {
            return ReportOperationProgress(iProgress);
        }
    }
}
