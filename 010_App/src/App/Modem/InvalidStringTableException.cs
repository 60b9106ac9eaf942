using System;

namespace App.Modem
{
    /// <summary>
    /// A string table (.rc) is not in the form FileResourceResolver reads.
    /// </summary>
    [Serializable]
    public class InvalidStringTableException : FormatException
    {
        public InvalidStringTableException()
            : base("Invalid string table.")
        {
        }
    }
}
