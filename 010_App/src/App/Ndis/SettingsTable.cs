/*
 * A Hashtable subclass that only derived classes can instantiate.
 */
namespace App.Ndis
{
    public class SettingsTable : global::System.Collections.Hashtable
    {
        protected SettingsTable()
        {
        }
    }
}
