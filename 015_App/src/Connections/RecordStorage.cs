namespace Connections
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Cache file of numbered records (byte arrays). Records live in memory and are written back
    /// to the file by Flush; ids are handed out by NewId above the highest id in use.
    /// </summary>
    public class RecordStorage
    {
        #region Fields

        protected readonly string path;

        protected readonly SortedDictionary<int, byte[]> records = new SortedDictionary<int, byte[]>();

        /// <summary>
        /// Ids up to this one are reserved for fixed records and never handed out by NewId.
        /// </summary>
        protected int reservedIds;

        #endregion

        #region Constructors

        /// <summary>
        /// Opens the cache file and loads its records; a missing or damaged file gives an empty
        /// store.
        /// </summary>
        public RecordStorage(string iPath, int iReservedIds)
        {
            path = iPath;
            reservedIds = iReservedIds;
            Load();
        }

        public RecordStorage(string iPath)
            : this(iPath, 1)
        {
        }

        #endregion

        #region Properties

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// Ids of the stored records in ascending order, the reserved ones excluded.
        /// </summary>
        public int[] Ids
        {
            get
            {
                lock (records)
                {
                    List<int> r = new List<int>();
                    foreach (int id in records.Keys)
                    {
                        if (id > reservedIds)
                        {
                            r.Add(id);
                        }
                    }
                    return r.ToArray();
                }
            }
        }

        #endregion

        #region Records

        /// <summary>
        /// A free id above the reserved ones and every id in use.
        /// </summary>
        public int NewId()
        {
            lock (records)
            {
                int id = reservedIds;
                foreach (int k in records.Keys)
                {
                    id = Math.Max(id, k);
                }
                id++;
                // The id is taken at once so that two calls never return the same one.
                records[id] = new byte[0];
                return id;
            }
        }

        /// <summary>
        /// The record, or null when there is none.
        /// </summary>
        public byte[] Read(int iId)
        {
            lock (records)
            {
                byte[] r;
                return records.TryGetValue(iId, out r) ? r : null;
            }
        }

        public void Write(int iId, byte[] iData)
        {
            lock (records)
            {
                records[iId] = iData ?? new byte[0];
            }
        }

        /// <summary>
        /// Removes the record and returns it; null when there was none.
        /// </summary>
        public byte[] Take(int iId)
        {
            lock (records)
            {
                byte[] r;
                if (records.TryGetValue(iId, out r))
                {
                    records.Remove(iId);
                    return r;
                }
                return null;
            }
        }

        /// <summary>
        /// Removes every record but the reserved ones.
        /// </summary>
        public void Reset()
        {
            lock (records)
            {
                foreach (int id in new List<int>(records.Keys))
                {
                    if (id > reservedIds)
                    {
                        records.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every record.
        /// </summary>
        public void Clear()
        {
            lock (records)
            {
                records.Clear();
            }
        }

        #endregion

        #region File

        /// <summary>
        /// Reloads the records from the file.
        /// </summary>
        public void Load()
        {
            lock (records)
            {
                records.Clear();
                if (String.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return;
                }
                try
                {
                    using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
                    {
                        int n = r.ReadInt32();
                        for (int i = 0; i < n; i++)
                        {
                            int id = r.ReadInt32();
                            int len = r.ReadInt32();
                            byte[] data = r.ReadBytes(len);
                            if (data.Length != len)
                            {
                                throw new EndOfStreamException();
                            }
                            records[id] = data;
                        }
                    }
                }
                catch (IOException)
                {
                    records.Clear();
                }
            }
        }

        /// <summary>
        /// Writes the records to the file.
        /// </summary>
        public void Flush()
        {
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            lock (records)
            {
                string dir = System.IO.Path.GetDirectoryName(path);
                if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
                {
                    w.Write(records.Count);
                    foreach (KeyValuePair<int, byte[]> e in records)
                    {
                        w.Write(e.Key);
                        w.Write(e.Value.Length);
                        w.Write(e.Value);
                    }
                }
            }
        }

        #endregion

        #region Short names

        /// <summary>Returns a new id.</summary>
        public int C()
        {
            return NewId();
        }

        /// <summary>Writes a record.</summary>
        public void b(int iId, byte[] iData)
        {
            Write(iId, iData);
        }

        /// <summary>Removes a record.</summary>
        public void b(int iId)
        {
            Take(iId);
        }

        /// <summary>Writes the file before the store is cleaned up.</summary>
        public void b()
        {
            Flush();
        }

        /// <summary>Commits the records to the file.</summary>
        public void c()
        {
            Flush();
        }

        #endregion
    }

    /// <summary>
    /// Record cache of a local contact store; the same store as RecordStorage.
    /// </summary>
    public class ContactChanges2 : RecordStorage
    {
        public ContactChanges2(string iPath)
            : base(iPath)
        {
        }
    }
}
