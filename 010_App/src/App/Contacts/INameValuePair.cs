namespace App.Contacts 
{
    /// <summary>
    /// Name and value are both IMimeValue, so each reads as String, Int or Bytes.
    /// </summary>
    public interface INameValuePair
    {
        global::App.Contacts.Sim.IMimeValue Name
        {
            get;
        }

        global::App.Contacts.Sim.IMimeValue Value
        {
            get;
        }
    }
}
