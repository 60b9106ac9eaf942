using System.Windows.Forms;

namespace Dialer
{
  /// <summary>
  /// The number typed on the dialer's keypad: keys add at the end, and the text can be emptied.
  /// </summary>
  public class DateUnit : TextBox
  {
    public const int DefaultMaxLength = 40;

    public DateUnit()
    {
      this.MaxLength = DefaultMaxLength;
    }

    /// <summary>
    /// Empties the text.
    /// </summary>
    public void ClearNumber()
    {
      this.Text = string.Empty;
    }

    /// <summary>
    /// Adds iText at the end and leaves the caret after it.
    /// </summary>
    public void AddToNumber(string iText)
    {
      this.Text = this.Text + iText;
      this.SelectionStart = this.Text.Length;
      this.SelectionLength = 0;
    }
  }
}
