using System;
using System.IO;
using System.Windows.Forms;

namespace SmartConnect
{
    /// <summary>
    /// Folders where the program keeps the data of the current user.
    /// </summary>
    public static class AppDirectories
    {
        /// <summary>
        /// The program's folder in the user's local application data.
        /// </summary>
        public static string LocalApplicationDataDir
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.ProductName);
            }
        }
    }
}
