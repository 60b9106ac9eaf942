/*
 * A list view entry for one attached media file that carries, besides its displayed Text, the
 * short file name, full path and a size that the composer adds into the message total.
 */
using System.Diagnostics;
using System.Windows.Forms;
namespace App.Gallery
{
  public class MediaFileItem : ListViewItem
  {
    private int size;
    private string fullFileName;
    private string fileName = "";
    public MediaFileItem(string name)
    {
      Text = name;
    }
    public string FileName
    {
      [DebuggerNonUserCode] get { return fileName; }
      [DebuggerNonUserCode] set { fileName = value; }
    }
    public string FullFileName
    {
      [DebuggerNonUserCode] get { return fullFileName; }
      [DebuggerNonUserCode] set { fullFileName = value; }
    }
    public int Size
    {
      [DebuggerNonUserCode] get { return size; }
      [DebuggerNonUserCode] set { size = value; }
    }
  }
}
