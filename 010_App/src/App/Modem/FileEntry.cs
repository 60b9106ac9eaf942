/*
 * Describes a single file on the device. It holds its path split into directory and file name, its
 * length, creation time and read-only flag, and Refresh fills these from DeviceSession.
 */
using System;
using System.IO;
using App.Contacts.Sim;
using SmartConnect;

namespace App.Modem
{
 public class FileEntry : FileSystemEntry
 {
 protected string directoryName;
 protected string fileName;
 protected long length;

 /// <summary>
 /// Directory and file names are derived once from the full path here. Refresh queries with these
 /// stored parts.
 /// </summary>
 internal FileEntry(string path, FileFlags attributes, long length, DateTime creationTime)
 {
 this.fullPath = path;
 this.directoryName = Path.GetDirectoryName(path);
 this.fileName = Path.GetFileName(path);
 this.length = length;
 this.creationTime = creationTime;
 this.attributes = attributes;
 this.isValid = true;
 }

 /// <summary>
 /// An entry built from a path alone is marked invalid, read-only and zero-length until Refresh
 /// queries the device.
 /// </summary>
 internal FileEntry(string path) : this(path, FileFlags.ReadOnly, 0, DateTime.MinValue)
 {
 this.isValid = false;
 }

 public override void Refresh()
 {
 ushort mode;
 // Refresh takes the read-only flag from the mode the device reports: bit 0x8000 of the
 // device attribute word, as RemoteFolder.RefreshAttributes reads it.
 base.IsValid = DeviceSession.GetFileDetails(directoryName, fileName, out mode, out length, out creationTime);
 // attributes is replaced as a whole, so any flag other than ReadOnly is lost on refresh.
 attributes = ((mode & 0x8000) == 0x8000) ? FileFlags.ReadOnly : FileFlags.None;
 }

 public override string ToString()
 {
 return FullName;
 }

 public string FullName
 {
 get { return fullPath; }
 }

 public string DirectoryName
 {
 get { return directoryName; }
 }

 public string FileName
 {
 get { return fileName; }
 }

 public long Length
 {
 get { return length; }
 protected set { length = value; }
 }
 }
}
