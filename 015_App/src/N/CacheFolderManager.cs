namespace N
{
    using System.IO;

    /// <summary>
    /// Temporary folder of the engine for this run.
    /// </summary>
    public class CacheFolderManager
    {
        /// <summary>
        /// The folder of this process under the system's temporary folder (010's
        /// FileHelper.GetUniqueTempDir, where the media players copy what they open). The start
        /// creates it before any product is loaded, so it does not depend on the product.
        /// </summary>
        public static string GetProcessTempFolder()
        {
            return App.Configuration.FileHelper.GetUniqueTempDir;
        }

        /// <summary>
        /// Deletes the folder, with what it holds when iRecursive.
        /// </summary>
        public static void DeleteFolder(string iPath, bool iRecursive)
        {
            try
            {
                if (Directory.Exists(iPath))
                {
                    Directory.Delete(iPath, iRecursive);
                }
            }
            catch (IOException e)
            {
                k.Logger.LogWarning("CacheFolderManager: {0}: {1}", iPath, e.Message);
            }
        }
    }
}
