/*
 * Parses an ID3v2 tag at the start of an audio file and exposes common text fields such as title,
 * artist, album, year, track and genre. Id3Reader.Read opens the file and runs a fixed sequence on
 * one BinaryReader: the 10-byte header, an optional extended header, the frames, an optional
 * footer, and finally SetValues, which maps frame IDs to the string fields. Each frame is read by
 * Id3Frame.ReadFrame, which takes the major version because ID length, size encoding and flag
 * layout differ between versions 2, 3 and 4. Frames are kept in a Hashtable keyed by frame ID, and
 * every step depends on the stream position left by the previous one.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Diagnostics;
using DriveSwitching;

namespace App.Contacts2
{
    public class Id3Reader
    {
        public string FilePath;
        /// <summary>
        /// Major version from the byte after the ID3 marker; it decides which frame IDs SetValues
        /// looks up and how ReadFrame parses each frame.
        /// </summary>
        public int Version;
        public int Revision;
        public bool HasUnsynchronisation;
        public bool HasExtendedHeader;
        public bool IsExperimental;
        public bool HasFooter;
        public ulong ExtendedHeaderSize;
        public int ExtendedHeaderFlagsLength;
        public bool HasCrcFlag;
        public bool HasRestrictions;
        public bool HasTagRestrictions;
        public ulong PaddingSize;
        public byte TagRestrictions;
        public bool HasId3Tag;
        /// <summary>
        /// End position of the tag: the decoded body size plus the 10-byte header, counted from the
        /// start of the file because Read starts reading at position 0.
        /// </summary>
        public ulong TagSize;
        /// <summary>
        /// Maps frame ID to its Id3Frame.
        /// </summary>
        public Hashtable Frames;
        public string Title;
        public string Artist;
        public string Album;
        public string Year;
        public string Comment;
        public string Genre;
        public string Track;
        public string TrackTotal;

        #region Public Methods
        public Id3Reader(string fileName)
        {
            // String fields start empty so SetValues and Track.Split work on "" rather than null
            // when a frame is missing; Genre is not set here and stays null in that case.
            Frames = new Hashtable();

            Album = "";
            Artist = "";
            Comment = "";
            Title = "";
            TrackTotal = "";
            Track = "";
            Year = "";
            FilePath = fileName;
        }
        #endregion

        #region ID3v23V24读取文件

        /// <summary>
        /// Shared by all read steps; assigned in Read and only usable during that call.
        /// </summary>
        private BinaryReader reader;

        /// <summary>
        /// 以二进制读取端来打开文件
        /// </summary>
        public void Read()
        {
            // FileStream throws if the file does not exist or cannot be read.
            FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            reader = new BinaryReader(fs);

            // Order matters: each step reads from where the previous one stopped.
            ReadHeader();
            if (HasId3Tag)
            {
                if (HasExtendedHeader)
                {
                    ReadExtendedHeader();
                }
                ReadFrames();
                if (HasFooter)
                {
                    Read3DiFooter();
                }
                SetValues();
            }
            fs.Close();
            reader.Close();
        }

        //关闭文件
        private void Close()
        {
            reader.Close();
        }

        /// <summary>
        /// 读取Header
        /// </summary>
        private void ReadHeader()
        {
            // Anything other than the ID3 marker leaves HasId3Tag false, and Read then skips every
            // other step.
            string header = new string(reader.ReadChars(3));
            if (!header.Equals("ID3"))
            {
                HasId3Tag = false;
                return;
            }
            else
            {
                HasId3Tag = true;
            }
            Version = (int)Convert.ToInt32(reader.ReadByte());
            Revision = (int)Convert.ToInt32(reader.ReadByte());
            bool[] flags = ID3.ReadBits(reader.ReadByte());
            HasUnsynchronisation = flags[0];
            HasExtendedHeader = flags[1];
            IsExperimental = flags[2];
            // The size is four synchsafe bytes with 7 usable bits each, and the shifts repack them
            // into an ordinary 28-bit number. Example: bytes 00 00 02 01 give 2*128+1 = 257, so
            // TagSize is 267.
            char[] size_arr = reader.ReadChars(4);
            int[] sizebytes = new int[4];
            sizebytes[0] = (int)size_arr[3] | (size_arr[2] & 0x01) << 7;
            sizebytes[1] = ((size_arr[2] >> 1) & 0x3F) | (size_arr[1] & 0x03) << 6;
            sizebytes[2] = ((size_arr[1] >> 2) & 0x1F) | (size_arr[0] & 0x07) << 5;
            sizebytes[3] = ((size_arr[0] >> 3) & 0x0F);
            TagSize = 10ul + ((ulong)sizebytes[0] | ((ulong)sizebytes[1] << 8) | ((ulong)sizebytes[2] << 16) | ((ulong)sizebytes[3] << 24));
        }

        /// <summary>
        /// 读取tag数据
        /// </summary>
        private void ReadFrames()
        {
            // Reads frames until a padding frame jumps the stream to TagSize or the position moves
            // past TagSize.
            Id3Frame frame;
            do
            {
                frame = Id3Frame.ReadFrame(reader, Version);
                if (frame.IsPadding)
                {
                    reader.BaseStream.Position = (long)TagSize;
                    return;
                }
                // When an ID occurs more than once, only the first frame is kept.
                if (!Frames.ContainsKey(frame.FrameId))
                {
                    Frames.Add(frame.FrameId, frame);
                }
            } while (reader.BaseStream.Position <= (long)TagSize);
        }

        /// <summary>
        /// Version 2 tags use three-letter frame IDs and later versions four-letter ones, so each
        /// branch looks up its own set. A missing frame, or one whose Data is null because it had
        /// size 0 or was skipped for being over 1024 bytes, leaves the field unchanged.
        /// </summary>
        private void SetValues()
        {
            //此处将ID3解析出来的各个Frame对应到显示的值
            if (Version == 2)   //ID3v2.2的解析
            {
                if (Frames.Contains("TT2"))
                {
                    byte[] data = ((Id3Frame)Frames["TT2"]).Data;

                    if (data != null)
                        Title = DecodeText(data);
                }
                if (Frames.Contains("TP1"))
                {
                    byte[] data = ((Id3Frame)Frames["TP1"]).Data;

                    if (data != null)
                        Artist = DecodeText(data);
                }
                if (Frames.Contains("TAL"))
                {
                    byte[] data = ((Id3Frame)Frames["TAL"]).Data;

                    if (data != null)
                        Album = DecodeText(data);
                }
                if (Frames.Contains("TYE"))
                {
                    byte[] data = ((Id3Frame)Frames["TYE"]).Data;

                    if (data != null)
                        Year = DecodeText(data);
                }
                if (Frames.Contains("TRK"))
                {
                    byte[] data = ((Id3Frame)Frames["TRK"]).Data;

                    if (data != null)
                        Track = DecodeText(data);
                }
                if (Frames.Contains("TCO"))
                {
                    byte[] data = ((Id3Frame)Frames["TCO"]).Data;

                    if (data != null)
                        Genre = DecodeText(data);
                }
                if (Frames.Contains("COM"))
                {
                    byte[] data = ((Id3Frame)Frames["COM"]).Data;
                    // The first byte, the text encoding, is skipped, and all remaining bytes,
                    // including any language and description bytes, are decoded with
                    // Encoding.Default regardless of that byte.
                    if (data != null)
                        Comment = System.Text.Encoding.Default.GetString(data, 1, data.Length - 1);
                }
            }
            else         // ID3 v234
            {
                if (Frames.Contains("TIT2"))
                {
                    byte[] data = ((Id3Frame)Frames["TIT2"]).Data;
                    
                    if (data != null)
                        Title = DecodeText(data);
                }
                if (Frames.Contains("TPE1"))
                {
                    byte[] data = ((Id3Frame)Frames["TPE1"]).Data;
                    if (data != null)
                        Artist = DecodeText(data);
                }
                if (Frames.Contains("TALB"))
                {
                    byte[] data = ((Id3Frame)Frames["TALB"]).Data;
                    if (data != null)
                        Album = DecodeText(data);
                }
                if (Frames.Contains("TYER"))
                {
                    byte[] data = ((Id3Frame)Frames["TYER"]).Data;
                    if (data != null)
                        Year = DecodeText(data);
                }
                if (Frames.Contains("TRCK"))
                {
                    byte[] data = ((Id3Frame)Frames["TRCK"]).Data;
                    if (data != null)
                        Track = DecodeText(data);
                }
                if (Frames.Contains("TCON"))
                {
                    byte[] data = ((Id3Frame)Frames["TCON"]).Data;
                    if (data != null)
                        Genre = DecodeText(data);
                }
                if (Frames.Contains("COMM"))
                {
                    byte[] data = ((Id3Frame)Frames["COMM"]).Data;
                    if (data != null)
                        Comment = System.Text.Encoding.Default.GetString(data, 1, data.Length - 1);
                }
            }

            // A track value may be position/total: 3/12 sets Track to 3 and TrackTotal to 12. With
            // no track frame, Track is "", the split yields one empty entry, and TrackTotal stays
            // "".
            string[] track_arr = Track.Split('/');
            Track = track_arr[0];
            if (track_arr.Length > 1)
               TrackTotal = track_arr[1];
        }

        // Decodes a text frame body according to its leading encoding byte.
        private static string DecodeText(byte[] data)
        {
            // Byte 1 means UTF-16, little-endian unless a FE FF mark selects big-endian; byte 2
            // means UTF-16 big-endian; byte 3 means UTF-8; anything else uses Encoding.Default.
            // Example: 01 FF FE 41 00 skips the three leading bytes and yields A.
            int start = 1;
            bool trim = true;
            Encoding enc;
            if (data.Length > 0 && data[0] == 1)
            {
                enc = Encoding.Unicode;
                if (data.Length >= 3 && data[1] == 0xFE && data[2] == 0xFF)
                    enc = Encoding.BigEndianUnicode;
                // Only a recognised byte-order mark is skipped; a byte-1 body without one is
                // decoded from byte 1 as little-endian.
                if (data.Length >= 3 && ((data[1] == 0xFE && data[2] == 0xFF) || (data[1] == 0xFF && data[2] == 0xFE)))
                    start = 3;
            }
            else if (data.Length > 0 && data[0] == 2)
                enc = Encoding.BigEndianUnicode;
            else if (data.Length > 0 && data[0] == 3)
                enc = Encoding.UTF8;
            else
            {
                enc = Encoding.Default;
                // Trailing NUL terminators are removed for the multi-byte encodings only;
                // Default-encoded text keeps them.
                trim = false;
            }
            string text = enc.GetString(data, start, data.Length - start);
            return trim ? text.TrimEnd('\0') : text;
        }

        /// <summary>
        /// Reads the 10-byte footer, which mirrors the header with the marker 3DI, and takes the
        /// version, flags and TagSize from it. Flags are read only when HasId3Tag is set and the
        /// version is at most 4, and the set of flags taken grows with the version.
        /// </summary>
        private void Read3DiFooter()
        {
            string footer = new string(reader.ReadChars(3));
            if (footer.Equals("3DI"))
                HasId3Tag = true;
            Version = (int)Convert.ToInt32(reader.ReadByte());
            Revision = (int)Convert.ToInt32(reader.ReadByte());

            if (HasId3Tag && Version <= 4)
            {
                bool[] flags = ID3.ReadBits(reader.ReadByte());
                if (Version == 2)
                {
                    HasUnsynchronisation = flags[0];
                    HasExtendedHeader = flags[1];
                }
                else if (Version == 3)
                {
                    HasUnsynchronisation = flags[0];
                    HasExtendedHeader = flags[1];
                    IsExperimental = flags[2];
                }
                else if (Version == 4)
                {
                    HasUnsynchronisation = flags[0];
                    HasExtendedHeader = flags[1];
                    IsExperimental = flags[2];
                    HasFooter = flags[3];
                }
                char[] size_arr = reader.ReadChars(4);
                int[] sizebytes = new int[4];
                // Same synchsafe repacking as the tag size in ReadHeader.
                sizebytes[0] = (int)size_arr[3] | (size_arr[2] & 0x01) << 7;
                sizebytes[1] = ((size_arr[2] >> 1) & 0x3F) | (size_arr[1] & 0x03) << 6;
                sizebytes[2] = ((size_arr[1] >> 2) & 0x1F) | (size_arr[0] & 0x07) << 5;
                sizebytes[3] = ((size_arr[0] >> 3) & 0x0F);
                TagSize = 10ul + ((ulong)sizebytes[0] | ((ulong)sizebytes[1] << 8) | ((ulong)sizebytes[2] << 16) | ((ulong)sizebytes[3] << 24));
            }
        }

        /// <summary>
        /// 有扩充头时，读取后面数据
        /// </summary>
        private void ReadExtendedHeader()
        {
            // The extended header size uses the same synchsafe packing as the tag size.
            char[] size_arr = reader.ReadChars(4);
            int[] sizebytes = new int[4];
            sizebytes[0] = (int)size_arr[3] | (size_arr[2] & 0x01) << 7;
            sizebytes[1] = ((size_arr[2] >> 1) & 0x3F) | (size_arr[1] & 0x03) << 6;
            sizebytes[2] = ((size_arr[1] >> 2) & 0x1F) | (size_arr[0] & 0x07) << 5;
            sizebytes[3] = ((size_arr[0] >> 3) & 0x0F);
            ExtendedHeaderSize = 10ul + (ulong)sizebytes[0] | ((ulong)sizebytes[1] << 8) | ((ulong)sizebytes[2] << 16) | ((ulong)sizebytes[3] << 24);
            // A count byte follows, and that many flag bytes are read and split into bits; bits 1
            // to 3 are taken as CRC, restrictions and tag restrictions.
            ExtendedHeaderFlagsLength = Convert.ToInt32(reader.ReadByte());
            bool[] flags = ID3.ReadBits(reader.ReadBytes(ExtendedHeaderFlagsLength));
            HasCrcFlag = flags[1];
            HasRestrictions = flags[2];
            HasTagRestrictions = flags[3];
            if (HasCrcFlag)
            {
                reader.ReadByte();
            }
            if (HasRestrictions)
            {
                // With restrictions, a length byte of 5 is followed by five bytes repacked with
                // the same 7-bit scheme into a value of up to 35 bits.
                byte ExtFlagDataLength = reader.ReadByte();
                if (ExtFlagDataLength == 5)
                {
                    size_arr = reader.ReadChars(5);
                    sizebytes = new int[5];
                    sizebytes[0] = (int)size_arr[4] | (size_arr[3] & 0x01) << 7;
                    sizebytes[1] = ((size_arr[3] >> 1) & 0x3F) | (size_arr[2] & 0x03) << 6;
                    sizebytes[2] = ((size_arr[2] >> 2) & 0x1F) | (size_arr[1] & 0x07) << 5;
                    sizebytes[3] = ((size_arr[1] >> 3) & 0x0F) | (size_arr[0] & 0x0F) << 4;
                    sizebytes[4] = ((size_arr[0] >> 4) & 0x07);
                    ExtendedHeaderSize = 10ul + (ulong)sizebytes[0] | ((ulong)sizebytes[1] << 8) | ((ulong)sizebytes[2] << 16) | ((ulong)sizebytes[3] << 24) | ((ulong)sizebytes[4] << 32);
                }
            }
            if (HasTagRestrictions)
            {
                reader.ReadByte();
                // The restriction bits are in the byte after the length byte.
                TagRestrictions = reader.ReadByte();
            }
        }
        #endregion
    }

    /// <summary>
    /// ID3v2 Frame class
    /// Explanation of the values within the ID3v2 Frame
    /// 1. FrameId:     Frame ID
    /// 2. Data:        Frame Data
    /// 3. Size:        Frame Content Length (in Bytes)
    /// 4. Version:     Version of ID3 Tag
    /// </summary>
    public class Id3Frame
    {
        //"idx":为文件头少于3个字节，辅助变量        
        //文件头：                 4字节或3字节（ID3V2.2-3个字节）
        //标签数据：               该帧各种信息

        public string FrameId;
        public byte[] Data;
        /// <summary>
        /// Body length in bytes, without the frame header; it is 0 after an oversized body was
        /// skipped.
        /// </summary>
        public ulong Size;
        public int Version;
        public bool IsTagAlterPreserved;
        public bool IsFileAlterPreserved;
        public bool IsReadOnly;
        public bool IsCompressed;
        public bool IsEncrypted;
        public bool IsGroupingIdentity;
        public bool IsUnsynchronised;
        public bool HasDataLengthIndicator;
        /// <summary>
        /// Set when the frame ID was all NUL characters; ReadFrames then stops.
        /// </summary>
        public bool IsPadding;

        public Id3Frame()
        {
            FrameId = "";
        }

        //As a factor to specify a Frame, it has its own structure.
        public static Id3Frame ReadFrame(BinaryReader br, int version)
        {
            // Reads one frame header and body from the current position of br and leaves br just
            // after the frame. An ID made only of NUL characters marks the start of padding: the
            // frame comes back with IsPadding set, and nothing more is read.
            byte[] sizeBytes;
            int[] arrFrameSize = new int[4];
            ulong tmpFrameSize = 0;

            // ID length: four characters, or three for version 2.
            int idx = 4;

            if (version == 2) //ID3 V2.2 => 3 Bytes
            {
                idx = 3;
            }
            Id3Frame frame = new Id3Frame();

            frame.FrameId = new string(br.ReadChars(idx));
            frame.Version = version;
            char[] arrAll = new char[idx];
            for (int i = 0; i < idx; i++)
                arrAll[i] = '\0';

            string arrAll_string = new string(arrAll);
            if (frame.FrameId == arrAll_string)
            {
                frame.IsPadding = true;
                return frame;
            }

            // For a version outside 2 to 4, no size or flag bytes are read, and the frame ends
            // with size 0 and null Data.
            if (version == 2)
            {
                // Version 2 sizes are three bytes, repacked with the same 7-bit scheme as the tag
                // size.
                sizeBytes = br.ReadBytes(3);
                arrFrameSize = new int[4];
                tmpFrameSize = 0;

                //Compute label's actual length
                arrFrameSize[0] = (int)sizeBytes[2] | (sizeBytes[1] & 0x01) << 7;
                arrFrameSize[1] = ((sizeBytes[1] >> 1) & 0x3F) | (sizeBytes[0] & 0x03) << 6;
                arrFrameSize[2] = 0x1F & (sizeBytes[0] >> 2);

                tmpFrameSize = (uint)((arrFrameSize[0]) | (arrFrameSize[1] << 8) | (arrFrameSize[2] << 16));
            }
            else if (version == 3 || version == 4)
            {
                sizeBytes = br.ReadBytes(4);
                arrFrameSize = new int[4];
                tmpFrameSize = 0;

                arrFrameSize[0] = (int)sizeBytes[3] | (sizeBytes[2] & 0x01) << 7;
                arrFrameSize[1] = ((sizeBytes[2] >> 1) & 0x3F) | (sizeBytes[1] & 0x03) << 6;
                arrFrameSize[2] = ((sizeBytes[1] >> 2) & 0x1F) | (sizeBytes[0] & 0x07) << 5;
                arrFrameSize[3] = 0x0F & (sizeBytes[0] >> 3);
                tmpFrameSize = (uint)((arrFrameSize[0]) | (arrFrameSize[1] << 8) |
                    (arrFrameSize[2] << 16) | (arrFrameSize[3] << 24));
                // Version 4 sizes are synchsafe, but version 3 sizes are plain big-endian 32-bit
                // numbers, so the synchsafe result is replaced. Example: bytes 00 00 01 00 decode
                // to 128 as synchsafe but 256 as version 3.
                if (version == 3)
                    tmpFrameSize = ((ulong)sizeBytes[0] << 24) | ((ulong)sizeBytes[1] << 16) | ((ulong)sizeBytes[2] << 8) | (ulong)sizeBytes[3];
            }
            //The first 2 bytes in the Frame Head is consist of the Flags which show the attributes of this Frame
            frame.Size = tmpFrameSize;
            // Version 2 frames have no flag bytes, so only their data is read.
            if (version == 2 && frame.Size > 0)
            {
                frame.Data = br.ReadBytes((int)frame.Size);
            }
            // Versions 3 and 4 have two flag bytes after the size, and each version maps different
            // bit positions to the same properties.
            if (version > 2)
            {
                if (version == 3)
                {
                    bool[] arrbool_first = ID3.ReadBits(br.ReadByte());
                    frame.IsTagAlterPreserved = arrbool_first[0];
                    frame.IsFileAlterPreserved = arrbool_first[1];
                    frame.IsReadOnly = arrbool_first[2];

                    bool[] arrbool_second = ID3.ReadBits(br.ReadByte());
                    frame.IsCompressed = arrbool_second[0];
                    frame.IsEncrypted = arrbool_second[1];
                    frame.IsGroupingIdentity = arrbool_second[2];
                }
                else if (version == 4)
                {
                    bool[] arrbool_first = ID3.ReadBits(br.ReadByte());
                    frame.IsTagAlterPreserved = arrbool_first[1];
                    frame.IsFileAlterPreserved = arrbool_first[2];
                    frame.IsReadOnly = arrbool_first[3];

                    bool[] arrbool_second = ID3.ReadBits(br.ReadByte());
                    frame.IsGroupingIdentity = arrbool_second[1];
                    frame.IsCompressed = arrbool_second[4];
                    frame.IsEncrypted = arrbool_second[5];
                    frame.IsUnsynchronised = arrbool_second[6];
                    frame.HasDataLengthIndicator = arrbool_second[7];
                }
                // A frame larger than 1024 bytes is skipped and given size 0, so its data is not
                // read and the next frame read starts after it.
                if (frame.Size > 1024)
                {
                    br.BaseStream.Seek((long)frame.Size, SeekOrigin.Current);
                    frame.Size = 0;
                }

                Trace.WriteLine(string.Format("id3v2Frame ReadFrame size ={0}", frame.Size));

                // Data stays null for an empty or skipped frame, which SetValues treats as absent.
                if (frame.Size > 0)
                {
                    frame.Data = br.ReadBytes((int)frame.Size);
                }
            }

            return frame;
        }
    }
}
