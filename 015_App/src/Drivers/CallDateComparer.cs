using System;
using App.Telephony;
using System.Collections;

namespace Drivers
{
    /// <summary>
    /// Sorts calls by date of call from most recent first oldest last
    /// </summary>
    public class CallDateComparer : IComparer 
    {
        /// <summary>
        /// Compare call dates (objects expected to be calls)
        /// </summary>
        /// <param name="callA">Call 1</param>
        /// <param name="callB">Call 2</param>
        /// <returns>!0 if interchenge is required</returns>
        public int Compare(object callA, object callB)
        {
            // The asserts run only in Debug builds. In other builds a non-call argument makes the
            // return line throw NullReferenceException.
            System.Diagnostics.Debug.Assert(callA as CallRecordBase != null, "First object is not a call");
            System.Diagnostics.Debug.Assert(callB as CallRecordBase != null, "Second object is not a call");
            // The arguments are swapped to sort newest first. Example: A yesterday and B today
            // gives a positive result, so A goes after B.
            return (callB as CallRecordBase).DateOfCall.CompareTo((callA as CallRecordBase).DateOfCall);
        }}
}
