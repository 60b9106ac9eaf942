using System.Collections.Generic;

namespace ActiveSync
{
    /// <summary>
    /// The pools of connections that the connection service offers to the settings panels.
    /// </summary>
    public interface IConnectionService
    {
        /// <summary>
        /// Label of the internet pool.
        /// </summary>
        string Internet { get; }

        /// <summary>
        /// Gets a pool by its label, or null.
        /// </summary>
        ControlFile GetPool(string poolName);

        /// <summary>
        /// Gets all pools.
        /// </summary>
        IList<ControlFile> GetPools();
    }
}
