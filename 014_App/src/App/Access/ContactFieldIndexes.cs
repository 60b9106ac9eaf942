/*
 * Declares ten static dictionaries that map strings to integers: one for each of nine contact
 * fields, as the member names show, plus indexCache, all shared across the App.Access namespace.
 * The class has no initializers, so every field is null until something assigns it.
 */
namespace App.Access
{
    internal class ContactFieldIndexes
    {
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> nameIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> emailIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> phoneIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> addressIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> titleIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> orgIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> urlIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> noteIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> groupIndex;
        internal static System.Collections.Generic.Dictionary<System.String, System.Int32> indexCache;
    }
}
