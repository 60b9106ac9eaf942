#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using App.Contacts2;

#endregion

namespace App.Configuration
{
    /// <summary>
    /// Summary description for FileOps.
    /// </summary>
    public class FileOps
    {
        /// <summary>
        /// Copies iSrc over iDest, overwriting any existing file, and clears the attributes on the
        /// copy. Returns false only when the source does not exist; copy or attribute failures
        /// throw to the caller.
        /// </summary>
        public static bool CopyFile(string iSrc, string iDest)
        {
            //Basically you should exclude/remove readonly flag.
            //So your source file is readeonly, delete it.
            //Now just go to your destination folder and find the same file.
            //Its calculated as readonly as well
            // -- So, say good bye to readonly attributes
            //Again copy the same file with source file.
		

            if (File.Exists(iSrc))
            {
                File.Copy(iSrc, iDest, true);
                // The copy carries the source attributes, so a read-only source would give a
                // read-only destination that later overwrites or deletes would trip on. Resetting
                // to Normal keeps the destination writable.
                File.SetAttributes(iDest, FileAttributes.Normal);
            }
            else
                return false;
            return true;
        }
 		public static bool CopyFolder(string iSrcFolder, string iDestFolder, bool removeExistingFolder)
		{
			// An empty exclusion list means every file is copied.
			return CopyFolderExcluding(iSrcFolder, iDestFolder, new List<string>(0), removeExistingFolder);
		}

        /// <summary>
        /// Copies the files of iSrcFolder, except those named in filesToExclude, then recurses into
        /// every subfolder. The exclusion check lowercases the file name, so entries must be bare
        /// lowercase names such as "setup.xml", not paths. Stops and returns false at the first
        /// source file that has vanished.
        /// </summary>
        public static bool CopyFolderExcluding(string iSrcFolder, string iDestFolder ,List<string> filesToExclude, bool removeExistingFolder)
		{
			bool retVal = true;

            if (!Directory.Exists(iDestFolder))
				Directory.CreateDirectory(iDestFolder);

			// copy the files

			foreach(string t in Directory.GetFiles(iSrcFolder, "*.*"))
            {
                FileInfo l_info = new FileInfo(t);
                // A name such as "Config.XML" matches an entry "config.xml" but never
                // "Config.XML", since only the file name is lowercased.
                if (!filesToExclude.Contains(l_info.Name.ToLower()))
                {
                    retVal = CopyFile(t, iDestFolder + "\\" + Path.GetFileName(t));
                    if (!retVal)
                        return false;
                } 
            }

            // move the sub-directories

            string iSub = null;
            foreach (string t in Directory.GetDirectories(iSrcFolder))
            {
                DirectoryInfo location5 = new DirectoryInfo(t);

                // Folders are matched by name only, so a destination subfolder with the same name
                // is merged into unless removeExistingFolder asks for it to be deleted first.
                iSub = iDestFolder + "\\" + location5.Name;

                // remove the folder if it already exists

                if (removeExistingFolder && Directory.Exists(iSub))
                    Directory.Delete(iSub, true);

                // The recursion goes through CopyFolder, which passes an empty exclusion list, so
                // filesToExclude applies only to the top folder's own files.
                retVal = CopyFolder(iSrcFolder + "\\" + location5.Name, iSub, removeExistingFolder);
                if (!retVal)
                    return false;
            }

            return true;
		}

        /// <summary>
        /// Tries to remove all files from iFolder except those listed in filesToExclude
        /// </summary>
        /// <param name="iFolder">Folder from where files will be removed</param>
        /// <param name="filesToExclude">List of files to procet from removal as array of strings</param>
        public static void ClearFolder(string iFolder, string[] filesToExclude)
        {
            // Deletes every file under iFolder, at every depth, whose full path is not in
            // filesToExclude, then removes the subfolders that end up empty. A missing folder is a
            // no-op. Failures on single files or folders are swallowed, so the call never reports
            // a partial clear.
            bool bDelete = true;

            if (!Directory.Exists(iFolder))
                return;

            // move the files
            foreach (string tFile in Directory.GetFiles(iFolder, "*.*"))
            {
                bDelete = true;

                // Check exculded files list
                foreach (string tExcludedFile in filesToExclude)
                {
                    // Excluded entries are compared with the full path returned by GetFiles,
                    // ignoring case, so a bare file name never matches.
                    if (String.Compare(tExcludedFile, tFile, true) == 0)
                    {
                        bDelete = false;
                        break;
                    }
                }

                if (bDelete)
                {
                    try
                    {
                        // Read-only files cannot be deleted until their attributes are reset.
                        File.SetAttributes(tFile, FileAttributes.Normal);
                        File.Delete(tFile);
                    }
                    catch
                    {
                    }
                }
            }
            // move the sub-directories
            foreach (string tDir in Directory.GetDirectories(iFolder))
            {
                // Subfolders are cleared first so the non-recursive Delete below can succeed. A
                // subfolder still holding an excluded file stays, and so does its path.
                ClearFolder(tDir,filesToExclude);
                try
                {
                    Directory.Delete(tDir);
                }
                catch
                {
                    // folder is not empty; skip
                }
            }
        }

        /// <summary>
        /// Mirrors iSrcFolder into iDestFolder: clears destination attributes, removes destination
        /// subfolders missing from the source, copies new or changed files, then recurses. Every
        /// file it writes gets destFileAttributes. A missing source folder is a no-op.
        /// </summary>
        public static void SyncFolder(string iSrcFolder, string iDestFolder, string[] filesToExclude, FileAttributes destFileAttributes)
        {
            string[] iaux;

            if (!Directory.Exists(iSrcFolder))
                return;

            if (!Directory.Exists(iDestFolder))
            {
                Directory.CreateDirectory(iDestFolder);
            }
            else
            {
                // Later deletes and overwrites fail on read-only entries, so the whole destination
                // tree is made Normal up front.
                SetFolderAttributes(iDestFolder, FileAttributes.Normal);
            }

            //STEP 1 - CHECK OBSOLETE FILES
            bool caux = false ;
            foreach (string tDestFile in Directory.GetFiles(iDestFolder, "*.*"))
            {
                //CAUTION: It use noextension,because of problem with double extension of .XAP and .WM5.XAP files
                caux = false ;
                foreach (string tExcludedFile in filesToExclude)
                {
                    // Exclusions are matched against the full destination path, ignoring case.
                    if (String.Compare(tExcludedFile, tDestFile, true) == 0)
                    {
                        caux = true ;
                        break;
                    }
                }
                // The search pattern is the destination name without its extension, then any
                // extension, so "app.xap" looks for a source entry such as "app.xap" or
                // "app.wm5.xap". A destination file is deleted only when no such entry exists and
                // its path is not in filesToExclude.
                iaux = Directory.GetFiles(iSrcFolder, Path.GetFileNameWithoutExtension(tDestFile) + ".*");
                if (iaux.Length == 0)
                {
                    if (!caux)
                    {
                        File.SetAttributes(tDestFile, FileAttributes.Normal);
                        File.Delete(tDestFile);
                    }
                }
            }

            //STEP 2 - CHECK OBSOLETE FOLDER
            foreach (string tDestDir in Directory.GetDirectories(iDestFolder))
            {
                DirectoryInfo dirinfo = new DirectoryInfo(tDestDir);
                iaux = Directory.GetDirectories(iSrcFolder, dirinfo.Name);
                if (iaux.Length == 0)
                {
                    // Any destination subfolder with no same-named source subfolder is deleted
                    // with all its contents.
                    Directory.Delete(tDestDir, true);
                }

            }

            //STEP 3 - UPDATE FILES
            DateTime dSrc,dDest;
            FileInfo fiSrc, fiDest;
            foreach (string tSrcFile in Directory.GetFiles(iSrcFolder, "*.*"))
            {
                string tDestFile = iDestFolder + "\\" + Path.GetFileName(tSrcFile);

                //CHECK EXCLUDED FILES
                caux = false;
                foreach (string tExcludedFile in filesToExclude)
                {
                    // Here exclusions are matched against the full source path, so one list entry
                    // cannot match both this check and the destination check above.
                    if (String.Compare(tExcludedFile, tSrcFile, true) == 0)
                    {
                        caux = true;
                        break;
                    }
                }
                if (caux == false && File.Exists(tDestFile))
                {
                    //CHECK DATES
                    dSrc = File.GetLastWriteTime(tSrcFile);
                    dDest = File.GetLastWriteTime(tDestFile);

                    //CHECK SIZES
                    fiSrc = new FileInfo(tSrcFile);
                    fiDest = new FileInfo(tDestFile);

                    // A file is refreshed when its timestamp differs in either direction or its
                    // size differs. Equal time and size count as unchanged, even if the contents
                    // differ.
                    if (dSrc.CompareTo(dDest)!=0 || fiSrc.Length!=fiDest.Length)
                    {
                        File.SetAttributes(tDestFile, FileAttributes.Normal);
                        // The old file is removed first because it may carry destFileAttributes,
                        // such as ReadOnly, from an earlier sync.
                        File.Delete(tDestFile);
                        CopyFile(tSrcFile, tDestFile);
                        File.SetAttributes(tDestFile, destFileAttributes);
                    }
                }
                else if(caux==false)
                {
                    CopyFile(tSrcFile, tDestFile);
                    File.SetAttributes(tDestFile, destFileAttributes);
                }
            }

            //STEP 4 - CHECK NEW FOLDERS
            foreach (string t in Directory.GetDirectories(iSrcFolder))
            {
                DirectoryInfo location5 = new DirectoryInfo(t);
                // Subfolders are rebuilt from the source path and the folder name, so every source
                // subfolder is mirrored, whether or not it was new.
                SyncFolder(iSrcFolder + "\\" + location5.Name, iDestFolder + "\\" + location5.Name,
                    filesToExclude, destFileAttributes);
            }
        }
        /// <summary>
        /// Updates the profile folder in stages: the first "*Shortcuts*", "*Connect*" and
        /// "*Phones*" folders, the first "*preferences*" file, the top-level files, and the first
        /// "*Sims*" folder. lTotalFree tracks the space left as each stage runs. Returns false as
        /// soon as a stage would not fit, and stages already done are left in place.
        /// </summary>
        public static bool SyncProfileFolders(string iSrcFolder, string iDestFolder, string[] filesToExclude, FileAttributes destFileAttributes)
        {
            // estimate the storage card requirements
            GetFolderSize(iSrcFolder);
            // Space already taken by the destination is added back per stage, as each stage
            // replaces its own destination content.
            long lFree = GetFolderSize(iDestFolder);
            // Example: 200 MB free on the destination drive gives a starting budget of 200 MB.
            long lTotalFree = GetFreeDiskSpace(iDestFolder);

            // Determine if the Shortcuts folder exists on the Phone (actually, it could be named any language)

            string[] iSrcShortcutsFolderArray = null; 
            string[] iDestShortcutsFolderArray = null;
            string[] iSrcConnectFoldersArray = null; 
            string[] iDestConnectFoldersArray = null;
            string[] iSrcPrefFileArray = null;
            string[] iDestPrefFileArray = null;

            // Determine if the "Shortcuts" folder exists on the SD card source
            iSrcShortcutsFolderArray = Directory.GetDirectories(iSrcFolder, "*Shortcuts*", SearchOption.AllDirectories);

            // Determine if the "Shortcuts" folder exists on the destination, the SD card
            iDestShortcutsFolderArray = Directory.GetDirectories(iDestFolder, "*Shortcuts*", SearchOption.AllDirectories);

            // Adapt the sizes of the "Shortcuts" folders for the source and destination
            if (iSrcShortcutsFolderArray != null && iSrcShortcutsFolderArray.Length > 0)
            {
                // Only the first match is used. Matching is by wildcard, at any depth, so
                // unrelated folders whose names contain the word can be picked.
                long lSrcFolderSize = GetFolderSize(iSrcShortcutsFolderArray[0]);

                if (iDestShortcutsFolderArray != null && iDestShortcutsFolderArray.Length > 0)
                {
                    // Determine the file size of the "Shortcuts" folder that already exists on the SD card
                    long lDestFolderSize = GetFolderSize(iDestShortcutsFolderArray[0]);

                    // Now determine the sizd of the available space on the SD card by assuming the size of the deleted
                    // "Shortcuts" folder and then add it to the total free space
                    if ((lTotalFree + lDestFolderSize) > lSrcFolderSize)
                    {
                        // Add the size of the deleted folder to the total free space
                        lTotalFree += lDestFolderSize;

                        // Delete the folder
                        SetFolderAttributes(iDestShortcutsFolderArray[0], FileAttributes.Normal);
                        // The old folder is deleted before the copy, so its content is gone even
                        // if SyncFolder then fails.
                        Directory.Delete(iDestShortcutsFolderArray[0], true);

                        // Copy over the new version of the shortcuts
                        SyncFolder(iSrcShortcutsFolderArray[0], iDestShortcutsFolderArray[0], filesToExclude, destFileAttributes);
                        // Account for that size we added to the total file size when we calculate it below
                        lTotalFree -= lSrcFolderSize;
                    }
                    else
                    {
                        return false; // we don't update
                    }
                }
                // No Shortcuts folder currently exists, so copy over the sources files freshly
                else if (lTotalFree > lSrcFolderSize)
                {
                    // The source folder's relative path is appended to iDestFolder. This only
                    // works when iSrcFolder is a literal prefix of the returned path, with the
                    // same case and no trailing separator.
                    string l_auxString = iSrcShortcutsFolderArray[0].Substring(iSrcFolder.Length);
                    l_auxString = iDestFolder + l_auxString;
                    SyncFolder(iSrcShortcutsFolderArray[0], l_auxString, filesToExclude, destFileAttributes);
                    lTotalFree -= lSrcFolderSize;
                }
                else
                {
                    return false; // we don't update
                }
            }

            // Determine if the "Connect" folder exists on the Device (actually, it could be named any language)
            // Most people don't have this folder
            // the same code as was used for the Shortcuts folder
            iSrcConnectFoldersArray = Directory.GetDirectories(iSrcFolder, "*Connect*", SearchOption.AllDirectories);
            iDestConnectFoldersArray = Directory.GetDirectories(iDestFolder, "*Connect*", SearchOption.AllDirectories);
            if (iSrcConnectFoldersArray != null && iSrcConnectFoldersArray.Length > 0)
            {
                long lSrcFolderSize = GetFolderSize(iSrcConnectFoldersArray[0]);

                if (iDestConnectFoldersArray != null && iDestConnectFoldersArray.Length > 0)
                {
                    long lDestFolderSize = GetFolderSize(iDestConnectFoldersArray[0]);
                    if ((lTotalFree + lDestFolderSize) > lSrcFolderSize)
                    {
                        lTotalFree += lDestFolderSize;
                        SetFolderAttributes(iDestConnectFoldersArray[0], FileAttributes.Normal);
                        Directory.Delete(iDestConnectFoldersArray[0], true);
                        SyncFolder(iSrcConnectFoldersArray[0], iDestConnectFoldersArray[0], filesToExclude, destFileAttributes);
                        lTotalFree -= lSrcFolderSize;
                    }
                    else
                    {
                        return false; // we don't update
                    }
                }

                else if (lTotalFree > lSrcFolderSize)
                {
                    string l_auxString = iSrcConnectFoldersArray[0].Substring(iSrcFolder.Length);
                    l_auxString = iDestFolder + l_auxString;
                    SyncFolder(iSrcConnectFoldersArray[0], l_auxString, filesToExclude, destFileAttributes);
                    lTotalFree -= lSrcFolderSize;
                }
                else
                {
                    return false; // we don't update
                }
            }

            // Determine if the "Preference" file exists on the Device (actually, it could be named any language)
            // Most people don't have this file
            iSrcPrefFileArray = Directory.GetFiles(iSrcFolder, "*preferences*", SearchOption.AllDirectories);
            iDestPrefFileArray = Directory.GetFiles(iDestFolder, "*preferences*", SearchOption.AllDirectories);
            if (iSrcPrefFileArray != null && iSrcPrefFileArray.Length > 0)
            {

                FileInfo iSrcPrefFileInfo = new FileInfo(iSrcPrefFileArray[0]);
                long lSrcFileSize = iSrcPrefFileInfo.Length;

                if (iDestPrefFileArray != null && iDestPrefFileArray.Length > 0)
                {

                    FileInfo iDestPrefFileInfo = new FileInfo(iDestPrefFileArray[0]);
                    long lDesttFileSize = iDestPrefFileInfo.Length;
                    // The same budget rule as the folders, applied to a single file's length.
                    if ((lTotalFree + lDesttFileSize) > lSrcFileSize)
                    {
                        lTotalFree += lDesttFileSize;
                        File.SetAttributes(iDestPrefFileArray[0], FileAttributes.Normal);
                        File.Delete(iDestPrefFileArray[0]);
                        // File.Copy without overwrite is safe here because the target was just
                        // deleted. The copy keeps the source attributes instead of taking
                        // destFileAttributes.
                        File.Copy(iSrcPrefFileArray[0],iDestPrefFileArray[0]);
                        lTotalFree -= lSrcFileSize;
                    }
                    else
                    {
                        return false; // we don't update
                    }
                }
                else if (lTotalFree > lSrcFileSize)
                {
                    string l_auxString = iSrcPrefFileArray[0].Substring(iSrcFolder.Length);
                    l_auxString = iDestFolder + l_auxString;
                    // Throws if the parent folder of the relative path does not exist on the
                    // destination.
                    File.Copy(iSrcPrefFileArray[0], l_auxString);
                    lTotalFree -= lSrcFileSize;

                }
                else
                {
                    return false; // we don't update
                }
            }

            // Copy the remaining files that don't involve the "Shortcuts" folder
            foreach (string tSrcFile in Directory.GetFiles(iSrcFolder, "*.*"))
            {
                string tDestFile = iDestFolder + "\\" + Path.GetFileName(tSrcFile);

                bool bAux = false;
                foreach (string tExcludedFile in filesToExclude)
                {
                    if (String.Compare(tExcludedFile, tSrcFile, true) == 0)
                    {
                        bAux = true;
                        break;
                    }
                }
                if (bAux == false && File.Exists(tDestFile))
                {
                    DateTime dSrc = File.GetLastWriteTime(tSrcFile);
                    DateTime dDest = File.GetLastWriteTime(tDestFile);

                    FileInfo fiSrc = new FileInfo(tSrcFile);
                    FileInfo fiDest = new FileInfo(tDestFile);

                    if (dSrc.CompareTo(dDest) != 0 || fiSrc.Length != fiDest.Length)
                    {
                        File.SetAttributes(tDestFile, FileAttributes.Normal);
                        File.Delete(tDestFile);
                        CopyFile(tSrcFile, tDestFile);
                        File.SetAttributes(tDestFile, destFileAttributes);
                    }
                }
                else if (!bAux)
                {
                    CopyFile(tSrcFile, tDestFile);
                    File.SetAttributes(tDestFile, destFileAttributes);
                }
            }

			// Determine if the "Phones" folder exists on the SD card source
			iSrcShortcutsFolderArray = Directory.GetDirectories(iSrcFolder, "*Phones*", SearchOption.AllDirectories);

			// Determine if the "Phones" folder already exists on the destination, the Device
			iDestShortcutsFolderArray = Directory.GetDirectories(iDestFolder, "*Phones*", SearchOption.AllDirectories);

			// Adapt the sizes of the "Phones" folders for the source and destination
			if (iSrcShortcutsFolderArray != null && iSrcShortcutsFolderArray.Length > 0)
			{
				long lSrcFolderSize = GetFolderSize(iSrcShortcutsFolderArray[0]);

				if (iDestShortcutsFolderArray != null && iDestShortcutsFolderArray.Length > 0)
				{
					// Determine the file size of the "Phones" folder that already exists on the destination
					long lDestFolderSize = GetFolderSize(iDestShortcutsFolderArray[0]);

					// Now determine the sizd of the available space by assuming the size of the deleted
					// "Phones" folder and then add it to the total free space
					if ((lTotalFree + lDestFolderSize) > lSrcFolderSize)
					{
						// Add the size of the deleted folder to the total free space
						lTotalFree += lDestFolderSize;

						// Delete the folder
						SetFolderAttributes(iDestShortcutsFolderArray[0], FileAttributes.Normal);
						Directory.Delete(iDestShortcutsFolderArray[0], true);

						// Copy over the new version of the folder
						SyncFolder(iSrcShortcutsFolderArray[0], iDestShortcutsFolderArray[0], filesToExclude, destFileAttributes);
						// Account for that size we added to the total file size when we calculate it below
						lTotalFree -= lSrcFolderSize;
					}
					else
					{
						return false; // we don't update
					}
				}
				// No "Phones" folder currently exists, so copy over the sources files freshly
				else if (lTotalFree > lSrcFolderSize)
				{
					string l_auxString = iSrcShortcutsFolderArray[0].Substring(iSrcFolder.Length);
					l_auxString = iDestFolder + l_auxString;
					SyncFolder(iSrcShortcutsFolderArray[0], l_auxString, filesToExclude, destFileAttributes);
					lTotalFree -= lSrcFolderSize;
				}
				else
				{
					return false; // we don't update
				}
			}

			// Determine if the "Sims" folder exists on the SD card source
			iSrcShortcutsFolderArray = Directory.GetDirectories(iSrcFolder, "*Sims*", SearchOption.AllDirectories);

			// Determine if the "Sims" folder exists on the destination
			iDestShortcutsFolderArray = Directory.GetDirectories(iDestFolder, "*Sims*", SearchOption.AllDirectories);

			// Adapt the sizes of the "Sims" folders for the source and destination
			if (iSrcShortcutsFolderArray != null && iSrcShortcutsFolderArray.Length > 0)
			{
				long lSrcFolderSize = GetFolderSize(iSrcShortcutsFolderArray[0]);

				if (iDestShortcutsFolderArray != null && iDestShortcutsFolderArray.Length > 0)
				{
					// Determine the file size of the "Sims" folder that already exists on the destination
					long lDestFolderSize = GetFolderSize(iDestShortcutsFolderArray[0]);

					// Determine the size of the available space by assuming the size of the deleted
					// "Sims" folder and then add it to the total free space
					if ((lTotalFree + lDestFolderSize) > lSrcFolderSize)
					{
						// Add the size of the deleted folder to the total free space
						lTotalFree += lDestFolderSize;

						// Delete the folder
						SetFolderAttributes(iDestShortcutsFolderArray[0], FileAttributes.Normal);
						Directory.Delete(iDestShortcutsFolderArray[0], true);

						// Copy over the new version of the folder
						SyncFolder(iSrcShortcutsFolderArray[0], iDestShortcutsFolderArray[0], filesToExclude, destFileAttributes);
						// Account for that size we added to the total file size when we calculate it below
						lTotalFree -= lSrcFolderSize;
					}
					else
					{
						return false; // we don't update
					}
				}
				// No "Sims" folder currently exists, so copy over the sources files freshly
				else if (lTotalFree > lSrcFolderSize)
				{
					string l_auxString = iSrcShortcutsFolderArray[0].Substring(iSrcFolder.Length);
					l_auxString = iDestFolder + l_auxString;
					SyncFolder(iSrcShortcutsFolderArray[0], l_auxString, filesToExclude, destFileAttributes);
					lTotalFree -= lSrcFolderSize;
				}
				else
				{
					return false; // we don't update
				}
			}

			return true;
        }

        /// <summary>
        /// Calculates the total byte size of all files in a specified path.
        /// </summary>
        /// <param name="path">The path from which to retrieve all the file 
        /// sizes.</param>
        /// <returns>The total byte size of all the files in the specified 
        /// path.</returns>
        public static long GetFilesSize(string path)
        {
            long lTotalSize = 0;
            try
            {
                // Only the folder's own files are summed. Any error, such as a missing folder,
                // yields 0 or a partial total.
                FileInfo[] fileNames = new DirectoryInfo(path).GetFiles();
                foreach (FileInfo fileInfo in fileNames)
                    lTotalSize += fileInfo.Length;
            }
            catch (Exception)
            {
                // do nothing 
            }
            return lTotalSize;
        }

        /// <summary>
        /// Retrieves the free space available on the drive of the given path.
        /// </summary>
        /// <returns>The amount of space available on the device.</returns>
        public static long GetFreeDiskSpace(string path)
        {
            // Takes the first two characters as a drive such as "C:", so a UNC or relative path
            // does not give a valid drive.
            DriveInfo dInfo = new DriveInfo(path.Substring(0, 2));
            return dInfo.AvailableFreeSpace;
        }

        /// <summary>
        /// Determines the size of a specified directory, including subfolders.
        /// </summary>
        /// <param name="strPath">The path to the folder for which we wish to 
        /// determine the size of.</param>
        /// <returns>The size of the folder and all subfolders inside.</returns>
        public static long GetFolderSize(string strPath)
        {
            long lFolderSize = 0;
            try
            {
                // Calculate the size of the current folder files
                lFolderSize = GetFilesSize(strPath);

                // Determine if there are any subfolders in this folder
                DirectoryInfo[] folderNames = new DirectoryInfo(strPath).GetDirectories();
                foreach (DirectoryInfo d in folderNames)
                {
                    // A subfolder that fails only loses its own part, but an exception partway
                    // through loses the sizes of the remaining subfolders.
                    lFolderSize += GetFolderSize(d.FullName); // get the size of each subfolder

                }
            }
            catch (Exception)
            {
                // do nothing
            }

            return lFolderSize;
        }

        /// <summary>
        /// Copy over all the files that match a search mask from a source folder to a destination folder. 
        /// </summary>
        /// <param name="iSrcFolder"> source folder </param>
        /// <param name="iDestFolder"> target folder </param>
        /// <param name="iMask"> file mask like *.* </param>
        public static bool CopyFilesByMask(string iSrcFolder, string iDestFolder, string iMask)
        {
            // Copies only the top-level files that match iMask and creates the destination if
            // needed. Returns false if a listed file disappears before it is copied.
            bool retVal = true;

            if (!Directory.Exists(iDestFolder))
                Directory.CreateDirectory(iDestFolder);

            foreach (string locationz in Directory.GetFiles(iSrcFolder, iMask))
            {
                retVal = CopyFile(locationz, iDestFolder + "\\" + Path.GetFileName(locationz));
                if (!retVal)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Copy over all the files that match a list of search mask from a source folder to a destination folder. 
        /// </summary>
        /// <param name="iSrcFolder"> source folder </param>
        /// <param name="iDestFolder"> target folder </param>
        /// <param name="iMasks"> file mask list like *.* </param>
        public static bool CopyFilesByMasks(string iSrcFolder, string iDestFolder, string[] iMasks)
        {
            bool retVal = true;

            // Masks run in order and stop at the first failure. A file matching several masks is
            // copied once for each.
            foreach (string tMask in iMasks)
            {
                retVal = CopyFilesByMask(iSrcFolder, iDestFolder, tMask);
                if (!retVal)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Delete the files in a source folder that match a search mask. 
        /// </summary>
        /// <param name="iSrcFolder"> source folder </param>
        /// <param name="iMask"> file mask like *.* </param>
        public static void DeleteFilesByMask(string iSrcFolder, string iMask)
        {
            // Read-only files are not reset first, so File.Delete throws on them and stops the
            // remaining deletions.
            foreach (string l_file in Directory.GetFiles(iSrcFolder, iMask))
            {
                if (File.Exists(l_file))
                {
                    File.Delete(l_file);
                }
            }
        }

        /// <summary>
        /// Delete the files in a source folder that match a list of search masks. 
        /// </summary>
        /// <param name="iSrcFolder"> source folder </param>
        /// <param name="iMasks"> file mask list like *.* </param>
        public static void DeleteFilesByMasks(string iSrcFolder, string[] iMasks)
        {
            foreach (string l_mask in iMasks)
            {
                DeleteFilesByMask(iSrcFolder, l_mask);
            }
        }


		/// <summary>
		/// Applies attributes to the folder, every file and every subfolder, recursively. Only a
		/// SecurityException on the folder itself is ignored; file errors propagate.
		/// </summary>
		public static void SetFolderAttributes(string folder, FileAttributes attributes)
		{
			if (Directory.Exists(folder))
			{
				DirectoryInfo directory = new DirectoryInfo(folder);
                try
                {
                    directory.Attributes = attributes;
                }
                catch (System.Security.SecurityException)
                {
                    //Don't care
                }

                foreach (string file in Directory.GetFiles(folder))
                {
                    File.SetAttributes(file, attributes);
                }

                foreach (string subfolder in Directory.GetDirectories(folder))
                {
                    FileOps.SetFolderAttributes(subfolder, attributes);
                }
			}
		}

        /// <summary>
        /// Copia en sDestFolder los archivos y subcarpetas que no estan en sDestFolder, o que estan, pero son mas viejas
        /// </summary>
        /// <param name="iSrcFolder"></param>
        /// <param name="iDestFolder"></param>
        public static bool CopyNewOrUpdatedFiles(string iSrcFolder, string iDestFolder, List<string> filesToExclude)
        {
            // Copies files that are missing from the destination or strictly older there,
            // recursing into subfolders. Returns false at the first copy error, leaving the
            // earlier copies in place. Exclusions are lowercase bare file names.
            if (!Directory.Exists(iDestFolder))
                Directory.CreateDirectory(iDestFolder);

            // copy the files resources
            foreach (string t in Directory.GetFiles(iSrcFolder, "*.*"))
            {

                FileInfo l_info = new FileInfo(t);
                if (!filesToExclude.Contains(l_info.Name.ToLower()))
                    {
                    if (File.Exists(t))
                    {
                        bool update = true;
                        String destFile = Path.Combine(iDestFolder, Path.GetFileName(t));
                        if (File.Exists(destFile))
                        {
                            DateTime modFechaTSrcFile = File.GetLastWriteTime(t);
                            DateTime modFechaTDestFile = File.GetLastWriteTime(destFile);
                            // Only a newer source wins. An equal or older source timestamp leaves
                            // the destination as it is, whatever the size.
                            update = modFechaTSrcFile.CompareTo(modFechaTDestFile) > 0;
                        }

                        if (update)
                        {
                            Log.LogInfo("RecursiveCopyNewOrDeprecatedFiles: Updating {0} to {1}", new object[] { t, destFile });
                            try
                            {
                                if (File.Exists(destFile))
                                {
                                    //Esta propeidad hay que asignarla antes de copiar para q
                                    //no genere problemas al grabar.
                                    File.SetAttributes(destFile, FileAttributes.Normal);
                                }
                                // The attributes are cleared before overwriting so that a
                                // read-only target does not make the copy fail.
                                File.Copy(t, destFile, true);
                                File.SetAttributes(destFile, FileAttributes.Normal);
                            }
                            catch (Exception)
                            {
                                Log.LogError("RecursiveCopyNewOrDeprecatedFiles: Error copying File {0} to {1}", new object[] { t, destFile });
                                Log.LogError("RecursiveCopyNewOrDeprecatedFiles: Abort update process");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Log.LogError("RecursiveCopyNewOrDeprecatedFiles: File {0} not found", new object[] { t });
                    }
                }
            }
            // move the sub-directories
            foreach (string t in Directory.GetDirectories(iSrcFolder))
            {
                DirectoryInfo l_dir = new DirectoryInfo(t);
                bool result = CopyNewOrUpdatedFiles(iSrcFolder + "\\" + l_dir.Name, iDestFolder + "\\" + l_dir.Name, filesToExclude);
                if (!result)
                    return false;
            }

            //Eliminamos el directorio head que se crea al copiar las subcarpetas en el path
            //solo si esta vacio. Esto se hace para que no queden directorios cascaron de las
            //carpetas dentro de resources
            if (Directory.GetDirectories(iDestFolder).Length == 0 && Directory.GetFiles(iDestFolder).Length == 0)
            {
                try
                {
                    Directory.Delete(iDestFolder);
                }
                catch (Exception)
                {
                }
            }

            return true;
        }
        /// <summary>
        /// Given a file path it returns the MD5 signature for that file
        /// </summary>
        /// <param name="file">file path to the file to be signed</param>
        /// <returns>a string with the resulting signature</returns>
        /// <exception cref="FileNotFoundException">If file doesn't exists</exception>
        public static string ComputeFileMd5(string file)
        {
            // Returns the MD5 of the file as 32 uppercase hex characters, two per byte. Throws
            // FileNotFoundException when the path does not exist.
            if (System.IO.File.Exists(file))
            {
                System.IO.FileStream f = null;
                try
                {
                    f = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.Security.Cryptography.MD5CryptoServiceProvider md5Provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    byte[] res = md5Provider.ComputeHash(f);
                    string result = "";
                    foreach (byte t in res)
                    {
                        if (t < 16)
                        {
                            // "X" drops leading zeros, so a byte value of 10 gives "A" and needs a
                            // "0" prefix to become "0A".
                            result = result + "0" + t.ToString("X");
                        }
                        else
                        {
                            result += t.ToString("X");
                        }
                    }
                    return result;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The stream is closed on every path, including when hashing throws.
                    if (f != null) f.Close();
                }
            }
            throw new System.IO.FileNotFoundException("File not found.", file);
        }
    }
}
