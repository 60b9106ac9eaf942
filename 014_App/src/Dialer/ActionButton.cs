using System.Windows.Forms;

namespace Dialer
{
  /// <summary>
  /// The volume slider of the dialer, from 0 to 9.
  /// </summary>
  public class ActionButton : TrackBar
  {
    public ActionButton()
    {
      this.Minimum = 0;
      this.Maximum = 9;
      this.TickStyle = TickStyle.None;
    }

    /// <summary>
    /// The position of the slider.
    /// </summary>
    public int GetPosition()
    {
      return this.Value;
    }
  }
}
