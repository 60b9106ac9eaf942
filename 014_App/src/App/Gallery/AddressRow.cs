/*
 * Groups the three controls that make up one address entry in a contact display, a separator line,
 * a caption label and a value label, and lets each be read or replaced through a property.
 */
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using ConnectionParameters;

namespace App.Gallery
{
  public class AddressRow{
    private EasyLine separator = null;
    private Label nameLabel = null;
    private Label valueLabel = null;

    /// <summary>
    /// Stores the given controls as they are; any of them may be null.
    /// </summary>
    public AddressRow(EasyLine adrSep, Label adrName, Label adrValue)
    {
      separator = adrSep;
      nameLabel = adrName;
      valueLabel = adrValue;
    }

    public EasyLine Separator {
      
      set {
        separator = value;
      }
      get {
        return separator;
      }
    }

    public Label Names {
      
      set {
        nameLabel = value;
      }
      get {
        return nameLabel;
      }
    }

    public Label Values {
      
      set {
        valueLabel = value;
      }
      get {
        return valueLabel;
      }
    }
  }
}
