/*
 * Holds the state shared by device directory and file entries: path, creation time, flag
 * attributes, and validity and loaded markers. Subclasses fill these fields and implement Refresh.
 */
using System;

namespace App.Contacts.Sim
{
 public abstract class FileSystemEntry
 {
 protected string fullPath;
 protected DateTime creationTime;
 protected FileFlags attributes;
 protected bool isLoaded;
 protected bool isValid;

 public abstract void Refresh();

 protected FileSystemEntry()
 {
 // New entries start unloaded and valid. Subclasses clear isValid when a device lookup fails.
 this.isLoaded = false;
 this.isValid = true;
 }

 public bool IsValid
 {
 set
 {
 isValid = value;
 }
 get
 {
 return isValid;
 }
 }

 public bool IsReadOnly
 {
 set
 {
 // The setter only sets or clears the ReadOnly bit, and all other flags in attributes are kept.
 if (value)
 attributes |= FileFlags.ReadOnly;
 else
 attributes &= ~FileFlags.ReadOnly;
 }
 get { return (attributes & FileFlags.ReadOnly) == FileFlags.ReadOnly; }
 }

 public DateTime CreationTime
 {
 get { return creationTime; }
 }
 }
}
