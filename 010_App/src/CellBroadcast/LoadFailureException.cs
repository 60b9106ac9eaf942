using System;

namespace CellBroadcast
{
    /// <summary>
    /// Error raised when a file or a stored item can't be loaded.
    /// </summary>
    [Serializable]
    public class LoadFailureException : ApplicationException
    {
        public LoadFailureException()
            : base()
        {
        }
    }
}
