using System.Drawing;
using System.Windows.Forms;

namespace App.Telephony
{
    /// <summary>
    /// Objet regroupant les information que l'on peut
    /// retrouver dans le skin concernant les polices
    /// </summary>
    public class StyleEntry
    {
        /// <summary>
        /// Font and colour pair returned by SkinInfo.GetStyle for one style name.
        /// </summary>
        public Font Font;
        public Color Color;
    }
}
