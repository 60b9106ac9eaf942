/*
 * An empty Control subclass that adds only a parameterless constructor.
 */
using System.Windows.Forms;

namespace Contacts
{
  public class CustomControl : Control
  {
    public CustomControl()
    {
    }
  }

}
