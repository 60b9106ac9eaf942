namespace Connections
{
    using System;
    using System.IO;
    using App.CallLists;
    using App.CallLog;

    /// <summary>
    /// The call log of one kind (dialled, received, missed, all) of a phone, kept in its cache
    /// folder as a count followed by the records (CallRecord.Save). Writes go to a temporary file
    /// that Commit puts in place, so a failed write leaves the previous log.
    /// </summary>
    public class CallArchive
    {
        private const int FormatVersion = 1;

        private readonly string path;

        private MemoryStream pending;

        public CallArchive(PhoneBase iPhone, CallRecordList.CallStorage iStorage)
        {
            path = Path.Combine(iPhone.CacheFolder, "calls_" + iStorage + ".log");
        }

        public string FilePath
        {
            get { return path; }
        }

        /// <summary>
        /// The records of the log, oldest first; an empty list when there is no log. Unreadable
        /// records end the reading.
        /// </summary>
        public CallRecordList Read(CallRecordList.CallStorage iStorage)
        {
            CallRecordList r = new CallRecordList(iStorage, CallRecordList.CallSortOrder.OldestFirst);
            if (!File.Exists(path))
            {
                r.NeedToBeUpdated = true;
                return r;
            }
            using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(f);
                try
                {
                    if (br.ReadInt32() != FormatVersion)
                    {
                        return r;
                    }
                    r.Caps_ListOrder = (CallRecordList.CallSortOrder)br.ReadInt32();
                    int n = br.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        CallRecord call = new CallRecord();
                        if (!call.Load(f))
                        {
                            break;
                        }
                        call.IsComingFromPhoneDevice = false;
                        r.Add(call);
                    }
                }
                catch (EndOfStreamException)
                {
                }
            }
            return r;
        }

        /// <summary>
        /// Prepares the log to write; Commit writes it.
        /// </summary>
        public void Write(CallRecordList iCalls)
        {
            pending = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(pending);
            bw.Write(FormatVersion);
            bw.Write((int)iCalls.Caps_ListOrder);
            bw.Write(iCalls.Count);
            bw.Flush();
            foreach (CallRecord call in iCalls)
            {
                call.Save(pending);
            }
        }

        /// <summary>
        /// Puts the prepared log in place.
        /// </summary>
        public void Commit()
        {
            if (pending == null)
            {
                return;
            }
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string temp = path + ".tmp";
            File.WriteAllBytes(temp, pending.ToArray());
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temp, path);
            pending = null;
        }
    }
}
