/*
 * Holds the outcome of checking one file for a phone driver: the path, the driver's
 * ValidationResult, a size limit and media details, all set once in the constructor and exposed
 * through read-only properties. FileState and Reason read straight through to the stored result's
 * Fits and Reason members, while FileName and Extension are derived from the stored path on every
 * read.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace App.Gallery
{
  public class FileValidationInfo
  {
    private string fullFileName;
    private global::PhoneDriver.ValidationResult validationResult;
    private long maxFileSize;
    private global::MediaInfo mediaInfo;
    public FileValidationInfo(string fullFileName, global::PhoneDriver.ValidationResult result, long maxFileSize, global::MediaInfo Mf)
    {
      this.fullFileName = fullFileName;
      validationResult = result;
      this.maxFileSize = maxFileSize;
      mediaInfo = Mf;
    }
    [ReadOnly(true)]
    public global::MediaInfo FileMediaInfo
    {
      [DebuggerNonUserCode] get { return mediaInfo; }
    }
    [ReadOnly(true)]
    public long MaxFileSize
    {
      [DebuggerNonUserCode] get { return maxFileSize; }
    }
    [ReadOnly(true)]
    public int FileState
    {
      [DebuggerNonUserCode] get { return validationResult.Fits; }
    }
    [ReadOnly(true)]
    public int Reason
    {
      [DebuggerNonUserCode] get { return validationResult.Reason; }
    }
    [ReadOnly(true)]
    public string FullFileName
    {
      [DebuggerNonUserCode] get { return fullFileName; }
    }
    [ReadOnly(true)]
    public string FileName
    {
      get
      {
        // Any exception from Path.GetFileName is swallowed and an empty name returned instead; for
        // "pics\a.jpg" the result is "a.jpg".
        string name = "";
        try
        {
          name = System.IO.Path.GetFileName(fullFileName);
        }
        catch
        {
          name = "";
        }
        return name;
      }
    }
    [ReadOnly(true)]
    public string Extension
    {
      get
      {
        // Same fallback for the extension, which keeps its leading dot: "a.jpg" gives ".jpg", and
        // a name without a dot gives an empty string.
        string extension = "";
        try
        {
          extension = System.IO.Path.GetExtension(fullFileName);
        }
        catch
        {
          extension = "";
        }
        return extension;
      }
    }
  }
}
