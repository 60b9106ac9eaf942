/*
 * Holds a call log as a list of records tied to one storage kind, with a sticky flag marking that
 * the list changed and a recorded sort order. Each add and remove wrapper raises the flag. The
 * static Get and Save move whole lists to and from a CallArchive for a phone, and Save commits
 * after writing. The date and duration capability properties rescan every record on each read, and
 * ApplySortOrder uses the date check to choose between a real sort and a plain reversal.
 */
namespace App.CallLists
{
    using App.CallLog;
    using Connections;
    using System;
    using System.Collections.Generic;

    public class CallRecordList : List<CallRecord>
    {
        private CallStorage storage;
        /// <summary>
        /// Starts true and is raised by the wrappers and by the setter; nothing in this class
        /// clears it.
        /// </summary>
        private bool needToBeUpdated;
        private bool hasFieldStartDate;
        private bool hasFieldElapsedTime;
        private CallSortOrder listOrder;

        public CallRecordList(CallStorage type, CallSortOrder listOrder)
        {
            this.storage = type;
            this.needToBeUpdated = true;
            this.listOrder = listOrder;
        }

        /// <summary>
        /// Copies the records, storage kind, flag and order; the capability caches stay false,
        /// which does no harm because their getters recompute them.
        /// </summary>
        public CallRecordList(CallRecordList chb) : base(chb)
        {
            this.storage = chb.storage;
            this.needToBeUpdated = chb.needToBeUpdated;
            this.listOrder = chb.listOrder;
        }

        public CallStorage Storage
        {
            get
            {
                return this.storage;
            }
        }
        public void AddCall(CallRecord item)
        {
            base.Add(item);
            this.needToBeUpdated = true;
        }

        public void AddCalls(IEnumerable<CallRecord> collection)
        {
            base.AddRange(collection);
            this.needToBeUpdated = true;
        }

        public bool RemoveCall(CallRecord item)
        {
            // The flag is raised before removing and stays raised even when the item was not found
            // and false is returned.
            this.needToBeUpdated = true;
            return base.Remove(item);
        }
        public int RemoveCallsWhere(Predicate<CallRecord> match)
        {
            this.needToBeUpdated = true;
            return base.RemoveAll(match);
        }
        public void RemoveCallAt(int index)
        {
            base.RemoveAt(index);
            this.needToBeUpdated = true;
        }

        public void RemoveCallRange(int index, int count)
        {
            base.RemoveRange(index, count);
            this.needToBeUpdated = true;
        }

        protected static void ArchiveCalls(CallArchive archive)
        {
            archive.Commit();
        }

        /// <summary>
        /// The call log of that kind kept for the phone.
        /// </summary>
        public static CallRecordList Get(PhoneBase iPhone, CallStorage iStorage)
        {
            return new CallArchive(iPhone, iStorage).Read(iStorage);
        }

        /// <summary>
        /// Keeps the call log for the phone, under the kind of the list.
        /// </summary>
        public static void Save(PhoneBase iPhone, CallRecordList iCalls)
        {
            // The archive is keyed by the list's own Storage, so a list is always saved under the
            // kind it was created with; Commit runs only after Write returns.
            CallArchive archive = new CallArchive(iPhone, iCalls.Storage);
            archive.Write(iCalls);
            ArchiveCalls(archive);
        }

        public bool NeedToBeUpdated
        {
            get
            {
                return this.needToBeUpdated;
            }
            set
            {
                // The OR-assignment makes this one-way: assigning true raises the flag, and
                // assigning false leaves it as it was.
                this.needToBeUpdated |= value;
            }
        }
        public bool Caps_HasFieldStartDate
        {
            get
            {
                // Each read rescans all records, so the result also reflects edits made through
                // inherited List methods that bypass the wrappers.
                this.hasFieldStartDate = this.HasAnyDate();
                return this.hasFieldStartDate;
            }
        }
        public bool Caps_HasFieldElapsedTime
        {
            get
            {
                this.hasFieldElapsedTime = this.HasAnyDuration();
                return this.hasFieldElapsedTime;
            }
        }
        public CallSortOrder Caps_ListOrder
        {
            get
            {
                return this.listOrder;
            }
            set
            {
                this.listOrder = value;
            }
        }

        /// <summary>
        /// When any record carries a date, the list is really sorted. Otherwise the order can only
        /// be inferred from Caps_ListOrder, so the list is reversed only when that order differs.
        /// Example: three undated records held OldestFirst and asked for NewestFirst are reversed
        /// once, and asking for NewestFirst again leaves them alone. List.Sort is unstable, so
        /// records with equal dates may swap places.
        /// </summary>
        public void ApplySortOrder(CallSortOrder listOrder)
        {
            if (listOrder == CallSortOrder.NewestFirst)
            {
                if (this.Caps_HasFieldStartDate)
                {
                    base.Sort(new Comparison<CallRecord>(this.CompareByDateDesc));
                }
                else if (this.Caps_ListOrder != listOrder)
                {
                    base.Reverse();
                }
            }
            else if (this.Caps_HasFieldStartDate)
            {
                base.Sort(new Comparison<CallRecord>(this.CompareByDateAsc));
            }
            else if (this.Caps_ListOrder != listOrder)
            {
                base.Reverse();
            }
            // Recorded after either branch, so that a later call on an undated list knows the
            // current order.
            this.Caps_ListOrder = listOrder;
        }

        /// <summary>
        /// The field is chosen from ac1 alone: DateOfCall when ac1 has one, otherwise
        /// DateOfCallStart for both records. Negating the comparison puts later dates first, so
        /// MinValue records end up last.
        /// </summary>
        internal int CompareByDateDesc(CallRecord ac1, CallRecord ac2)
        {
            if (ac1.DateOfCall != DateTime.MinValue)
            {
                return (-1 * DateTime.Compare(ac1.DateOfCall, ac2.DateOfCall));
            }
            return (-1 * DateTime.Compare(ac1.DateOfCallStart, ac2.DateOfCallStart));
        }
        internal int CompareByDateAsc(CallRecord ac1, CallRecord ac2)
        {
            if (ac1.DateOfCall != DateTime.MinValue)
            {
                return DateTime.Compare(ac1.DateOfCall, ac2.DateOfCall);
            }
            return DateTime.Compare(ac1.DateOfCallStart, ac2.DateOfCallStart);
        }

        private bool HasAnyDate()
        {
            bool result = false;
            foreach (CallRecord call in this)
            {
                // A record counts as dated when either its start or its call date differs from the
                // MinValue marker; an empty list gives false.
                result |= (call.DateOfCallStart != DateTime.MinValue) || (call.DateOfCall != DateTime.MinValue);
            }
            return result;
        }

        private bool HasAnyDuration()
        {
            bool result = false;
            foreach (CallRecord call in this)
            {
                // Only a positive Duration counts; CallRecord reports zero for the statuses it
                // does not time.
                result |= call.Duration > TimeSpan.Zero;
            }
            return result;
        }

        public enum CallSortOrder
        {
            NewestFirst,
            OldestFirst
        }

        public enum CallStorage
        {
            AllCalls,
            ReceivedCalls,
            DialledCalls,
            MissedCalls
        }
    }
}
