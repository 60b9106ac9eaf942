using System.Drawing;
using System.Windows.Forms;

namespace Dialer
{
  /// <summary>
  /// A key of the dialer. A key of the keyboard presses it (ShowPressed) and lets it go (ShowReleased), so it shows
  /// pressed while the key is held.
  /// </summary>
  public class DialButton2 : Button
  {
    private bool pressed;

    public DialButton2()
    {
      this.FlatStyle = FlatStyle.Standard;
      this.UseVisualStyleBackColor = true;
    }

    /// <summary>
    /// Shows the button pressed.
    /// </summary>
    public void ShowPressed()
    {
      if (!this.pressed)
      {
        this.pressed = true;
        this.FlatStyle = FlatStyle.Flat;
        this.BackColor = SystemColors.ControlDark;
      }
    }

    /// <summary>
    /// Shows the button released.
    /// </summary>
    public void ShowReleased()
    {
      if (this.pressed)
      {
        this.pressed = false;
        this.FlatStyle = FlatStyle.Standard;
        this.BackColor = SystemColors.Control;
        this.UseVisualStyleBackColor = true;
      }
    }

    public bool Pressed
    {
      get
      {
        return this.pressed;
      }
    }
  }
}
