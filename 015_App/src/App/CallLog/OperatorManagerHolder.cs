/*
 * Lazily builds one shared operator manager from Operators and Profiles folders, found relative to
 * the directory of the assembly that holds ConnectionManagerHolder, under a lock on the holder's
 * type.
 */
using System.IO;
using System.Reflection;
using Quasato.Connection;
using k;

namespace App.CallLog
{
    public sealed class OperatorManagerHolder
    {
        private static IOperatorManager mOperatorManager = null;

        private OperatorManagerHolder(){}

        public static IOperatorManager GetOperatorManager()
        {
            lock (typeof(OperatorManagerHolder))
            {
                if (mOperatorManager == null)
                {
                    string FilePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Connections.ConnectionManagerHolder)).Location);
                    // Both subfolders must exist beside the assembly; otherwise a fixed relative
                    // path three levels up is tried, and only that folder itself is checked before
                    // use.
                    if ((!Directory.Exists(FilePath + "\\Operators") || !Directory.Exists(FilePath + "\\Profiles")))
                    {
                        FilePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Connections.ConnectionManagerHolder)).Location) + "\\..\\..\\..\\Quasato\\Connection";
                        if (!Directory.Exists(FilePath))
                        {
                            // Nothing is cached on failure, so each later call searches again and
                            // returns null until a folder is found.
                            Logger.B("Profile's Operators Folder not found");
                            return null;
                        }
                    }
                    mOperatorManager = new OperatorManager(FilePath + "\\Operators", FilePath + "\\Profiles");
                }
            }

            return mOperatorManager;
        }
    }
}
