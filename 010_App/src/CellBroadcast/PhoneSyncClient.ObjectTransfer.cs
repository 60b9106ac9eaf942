using System;
using System.IO;
using System.Text.RegularExpressions;

using App.Contacts;
using App.Hotspots;
using App.Obex2;
using App.Storage;
using CountedFields;

namespace CellBroadcast
{
    /// <summary>
    /// An object listed in a category of the phone: its id, name, size and extension.
    /// </summary>
    public interface IMediaItem
    {
        string Id { get; }

        string Name { get; }

        int Size { get; }

        string Extension { get; }
    }

    public partial class PhoneSyncClient
    {
        /// <summary>
        /// Reads the raw data of an object.
        /// </summary>
        /// <param name="iChannel">The channel used to send/receive data.</param>
        /// <param name="iId">The id of the object to read.</param>
        /// <returns>The object data: its size is announced by the phone, then the bytes follow a
        /// CONNECT line.</returns>
        public byte[] ReadObjectData(AtChannel iChannel, string iId)
        {
            lastError = null;
            lock (iChannel.SyncRoot)
            {
                int tTimeout = int.Parse(config.GetStringOrDefault("KPSR_TO", "20000"));

                string tCmd = config.GetStringOrDefault("KPSR_CMD", @"AT+KPSR=""{id}""").Replace("{id}", iId);
                string tRep = iChannel.SendCommand(tCmd, tTimeout);

                Match tMatch = Regex.Match(tRep, config.GetStringOrDefault("KPSR_REP", @"\+KPSR: (?<size>\d+)"));
                if (!tMatch.Success)
                    throw iChannel.CreateErrorFromReply(tRep);
                int tSize = int.Parse(tMatch.Groups["size"].Value);

                tRep = iChannel.ReadNonNullReply(tTimeout);
                if (!Regex.Match(tRep, "CONNECT").Success)
                    throw iChannel.CreateErrorFromReply(tRep);

                MemoryStream r = new MemoryStream();
                while (r.Length < tSize)
                {
                    iChannel.ReportProgress((int)r.Length, tSize);
                    if (iChannel.Aborting)
                        throw new GsmOtherException();

                    int tToRead = (int)Math.Min(1024, tSize - r.Length);
                    byte[] tRead = iChannel.ReadBytes(tToRead, tTimeout);
                    if (tRead == null || tRead.Length != tToRead)
                        throw new UnknownException(FileErrorCode.EREAD, "");
                    r.Write(tRead, 0, tRead.Length);
                }
                iChannel.ReportProgress(tSize, tSize);
                AwaitCommandTermination(iChannel, tTimeout);
                return r.ToArray();
            }
        }

        /// <summary>
        /// Sends an object to phone, as a new object or in place of an existing one.
        /// </summary>
        /// <param name="iChannel">The channel used to send/receive data.</param>
        /// <param name="iContent">The MM type (VCRD, VCAL, MMS, ...), or null to take it from the
        /// extension.</param>
        /// <param name="iExtension">The extension of the binary object, or null.</param>
        /// <param name="iData">The binary data.</param>
        /// <param name="iId">The id of the object to replace, or null for a new object.</param>
        /// <returns>The object ID the phone gives.</returns>
        public string UploadObjectData(AtChannel iChannel, string iContent, string iExtension, byte[] iData, string iId)
        {
            lastError = null;
            if (iContent == null && iExtension != null)
            {
                TypeMapping tType = (TypeMapping)extensionLookup[iExtension];
                if (tType != null)
                    iContent = tType.MediaType;
            }

            lock (iChannel.SyncRoot)
            {
                int tTimeout = int.Parse(config.GetStringOrDefault("KPSW_TO", "20000"));

                string tCmd = (iId == null)
                    ? config.GetStringOrDefault("KPSW_CMD", @"AT+KPSW=""{content}"",""{extension}"",{size}")
                    : config.GetStringOrDefault("KPSW_UPD_CMD", @"AT+KPSW=""{content}"",""{extension}"",{size},""{id}""");
                tCmd = tCmd.Replace("{content}", iContent ?? "").Replace("{extension}", iExtension ?? "")
                    .Replace("{size}", iData.Length.ToString()).Replace("{id}", iId ?? "");

                string tRep = iChannel.SendCommand(tCmd, tTimeout);
                if (!Regex.Match(tRep, "CONNECT").Success)
                    throw iChannel.CreateErrorFromReply(tRep);

                int tSent = 0;
                while (tSent < iData.Length)
                {
                    iChannel.ReportProgress(tSent, iData.Length);
                    if (iChannel.Aborting)
                        throw new GsmOtherException();

                    int tToWrite = Math.Min(1024, iData.Length - tSent);
                    iChannel.WriteBytes(iData, tSent, tToWrite, tTimeout);
                    tSent += tToWrite;
                }
                iChannel.ReportProgress(iData.Length, iData.Length);

                tRep = iChannel.ReadNonNullReply(tTimeout);
                Match tMatch = Regex.Match(tRep, config.GetStringOrDefault("KPSW_REP", @"\+KPSW: ""?(?<id>[^""]*)""?"));
                if (!tMatch.Success)
                    throw iChannel.CreateErrorFromReply(tRep);
                iChannel.CheckOk();
                return tMatch.Groups["id"].Value;
            }
        }

        /// <summary>
        /// Writes a contact's vCard into the phonebook of a phone of the first protocol version
        /// (below 2.00), as a new entry or in place of the entry at an index.
        /// </summary>
        /// <param name="iChannel">The channel used to send/receive data.</param>
        /// <param name="iData">The vCard.</param>
        /// <param name="iId">The index of the entry to replace, or null for a new entry.</param>
        /// <returns>The index the phone gives the entry.</returns>
        public string WriteContactVCard(AtChannel iChannel, byte[] iData, string iId)
        {
            lastError = null;
            PhonebookApi tContactApi = (PhonebookApi)driver.ContactApi;
            tContactApi.SelectMemory(iChannel, "ME");
            lock (iChannel.SyncRoot)
            {
                int tTimeout = int.Parse(config.GetStringOrDefault("KPBW_TO", "2000"));

                string tCmd = config.GetStringOrDefault("KPBW_WRITE_CMD", @"AT+KPBW={index},{size}")
                    .Replace("{index}", iId ?? "").Replace("{size}", iData.Length.ToString());
                string tRep = iChannel.SendCommand(tCmd, tTimeout);
                if (!Regex.Match(tRep, "CONNECT").Success)
                    throw iChannel.CreateErrorFromReply(tRep);

                int tSent = 0;
                while (tSent < iData.Length)
                {
                    iChannel.ReportProgress(tSent, iData.Length);
                    if (iChannel.Aborting)
                        throw new GsmOtherException();

                    int tToWrite = Math.Min(1024, iData.Length - tSent);
                    iChannel.WriteBytes(iData, tSent, tToWrite, tTimeout);
                    tSent += tToWrite;
                }
                iChannel.ReportProgress(iData.Length, iData.Length);

                tRep = iChannel.ReadNonNullReply(tTimeout);
                Match tMatch = Regex.Match(tRep, config.GetStringOrDefault("KPBW_WRITE_REP", @"^\+KPBW:\s*(?<index>\d+)"));
                if (!tMatch.Success)
                    throw iChannel.CreateErrorFromReply(tRep);
                iChannel.CheckOk();
                return tMatch.Groups["index"].Value;
            }
        }
    }
}
