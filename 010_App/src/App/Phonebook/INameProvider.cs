namespace App.Phonebook
{
    /// <summary>
    /// An entry that describes itself in one text.
    /// </summary>
    public interface INameProvider
    {
        string GetName();
    }
}
