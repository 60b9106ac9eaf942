/*
 * Manages one temporary folder for drag-and-drop copies and reports it to a native hook library.
 * CreateTempFolder removes any previous folder, makes a new uniquely named one and passes its name
 * to the hook. ReleaseTempFolder deletes the folder, asks the hook for a folder name for it and
 * resets the shared static path, so at most one folder is active between the two calls.
 */
using System;

using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Configuration
{
    public class DragDropFolder
    {
        public DragDropFolder()
        {
        }

        // Copy/Paste stuff

        [DllImport("DragnDropCopyHook", EntryPoint = "HookCopy_Init", CharSet = CharSet.Unicode)]
        private static extern void HookCopyInit(string iFolderName);
        [DllImport("DragnDropCopyHook", EntryPoint = "HookCopy_GetFolder", CharSet = CharSet.Unicode)]
        private static extern string HookCopyGetFolder(string iFolderName);
        [DllImport("DragnDropCopyHook", EntryPoint = "HookCopy_GetFolderAlt", CharSet = CharSet.Unicode)]
        private static extern int HookCopyGetFolderAlt(string iFolderName, [Out] StringBuilder lpszName, int nBufferSize);

        /// <summary>
        /// Full path of the current folder, or empty when none is active; both static methods share
        /// it.
        /// </summary>
        private static string tempFolder = "";

        public static string CreateTempFolder()
        {
            if (tempFolder != "" && System.IO.Directory.Exists(tempFolder))
                System.IO.Directory.Delete(tempFolder, true);
            
            // The name is a fixed prefix plus the current tick count. The hook receives only this
            // folder name, not the full path.
            tempFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Dnd_" + DateTime.Now.Ticks);
            System.IO.Directory.CreateDirectory(tempFolder);
            HookCopyInit(System.IO.Path.GetFileName(tempFolder));
            return tempFolder;
        }

        public static string ReleaseTempFolder()
        {
            if (tempFolder != "" && System.IO.Directory.Exists(tempFolder))
                System.IO.Directory.Delete(tempFolder, true);
            
            string folderName = "";
            try
            {
                StringBuilder sb = new StringBuilder(255);
                // Prefers the buffer-filling entry point with a 255-character buffer and uses its
                // text only when it returns a positive value; if that call throws, the
                // string-returning entry point is used instead.
                if (HookCopyGetFolderAlt(System.IO.Path.GetFileName(tempFolder), sb, 255) > 0)
                    folderName = sb.ToString();
            }
            catch
            {
                folderName = HookCopyGetFolder(System.IO.Path.GetFileName(tempFolder));
            }
            tempFolder = "";
            return folderName;
        }
    }
}
