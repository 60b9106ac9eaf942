/*
 * Represents a device directory whose children are listed lazily through DeviceSession.
 * GetDirectories and GetFiles load the listing on first use, while Refresh always reloads it.
 * Listed names ending in ">D" become directories and the rest become FileEntry objects. Children
 * whose details cannot be read are logged and left out.
 */
using System;
using System.Collections.Generic;
using App.Contacts.Sim;
using System.IO;
using App.Modem;
using SmartConnect;
using App.Contacts2;

namespace App.Hotspots
{
 internal class DirectoryEntry : FileSystemEntry
 {
 protected List<DirectoryEntry> subdirectories;
 protected List<FileEntry> files;

 /// <summary>
 /// Leading '/' characters are stripped before the lookup, and a null path becomes the empty
 /// string. Details are requested with an empty file name, and IsValid records whether they were
 /// found.
 /// </summary>
 public static DirectoryEntry FromPath(string path)
 {
 DateTime time = new DateTime(0);
 long length = 0;

 ushort mode;
 string name = (path == null ? string.Empty : path.TrimStart(new char[] { '/' }));
 bool isValid = DeviceSession.GetFileDetails(name, "", out mode, out length, out time);
 DirectoryEntry info = new DirectoryEntry(name, FileFlags.ReadOnly, time);
 info.IsValid = isValid;
 return info;
 }

 internal DirectoryEntry() : this(null, FileFlags.ReadOnly, DateTime.MinValue)
 {
 }

 internal DirectoryEntry(string path, FileFlags attributes, DateTime creationTime)
 {
 subdirectories = new List<DirectoryEntry>();
 files = new List<FileEntry>();
 // Leading slashes are trimmed here too. A child of the root, built as "/" + name from an empty
 // path, therefore becomes just the name.
 this.fullPath = (path == null ? string.Empty : path.TrimStart(new char[] { '/' }));
 this.creationTime = creationTime;
 this.attributes = attributes;
 }

 public override void Refresh()
 {
 this.LoadEntries(fullPath, subdirectories, files);
 }

 /// <summary>
 /// Both getters return a new array built from the internal list, so callers cannot change the
 /// cached listing.
 /// </summary>
 public DirectoryEntry[] GetDirectories()
 {
 if (!this.isLoaded)
 this.LoadEntries(fullPath, subdirectories, files);
 return subdirectories.ToArray();
 }

 public FileEntry[] GetFiles()
 {
 if (!this.isLoaded)
 this.LoadEntries(fullPath, subdirectories, files);
 return files.ToArray();
 }

 public override string ToString()
 {
 return this.FullName;
 }

 public string FullName
 {
 get { return fullPath; }
 }

 /// <summary>
 /// Path.GetFileName also splits on '/', so "a/b" gives "b". The root path "" gives "".
 /// </summary>
 public string Name
 {
 get
 {
 return Path.GetFileName(fullPath);
 }
 }

 protected void LoadEntries(string path, List<DirectoryEntry> _DirectoryInfoList, List<FileEntry> _FileInfoList)
 {
 // Both lists are cleared first, so a failed ListDirectory leaves them empty. isLoaded stays false
 // in that case, and the next getter call tries again.
 _DirectoryInfoList.Clear();
 _FileInfoList.Clear();
 string[] nameList;
 if (DeviceSession.ListDirectory(path, out nameList))
 {
 string fullname;
 ushort mode; long length;
 bool isValid;

 foreach (string name in nameList)
 {
 DateTime time = new DateTime(0);
 length = 0;
 if (name.EndsWith(">D"))
 {
 // The ">D" suffix is cut from the full name, for example path "a" with "b>D" gives "a/b".
 // GetFileDetails still receives the raw name with the suffix.
 fullname = string.Format("{0}/{1}", path, name.Substring(0, name.Length - 2));
 isValid = DeviceSession.GetFileDetails(path, name, out mode, out length, out time);
 DirectoryEntry info = new DirectoryEntry(fullname, FileFlags.ReadOnly, time);
 info.IsValid = isValid;
 if (isValid)
 {
 _DirectoryInfoList.Add(info);
 }
 else
 {
 Log.LogError("LgDirectoryInfo, GetFileList: Unable to retrieve informations about directory {0}", new object[] { fullname });
 }
 }
 else
 {
 fullname = string.Format("{0}/{1}", path, name);
 isValid = DeviceSession.GetFileDetails(path, name, out mode, out length, out time);
 FileEntry info = new FileEntry(fullname, FileFlags.None, length, time);
 info.IsValid = isValid;
 if (isValid)
 {
 _FileInfoList.Add(info);
 }
 else
 {
 Log.LogError("LgDirectoryInfo, GetFileList: Unable to retrieve informations about file {0}", new object[] { fullname });
 }
 }
 }
 this.isLoaded = true;
 }
 }
 }
}
