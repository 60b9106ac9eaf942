using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// The form base of the skinned windows. Its constructor takes the result of a call that has
    /// to run before the window's handle is made (SkinForm passes DetectLayeredSupport's) and
    /// keeps nothing of it.
    /// </summary>
    public class SkinFormBase : Form
    {
        protected SkinFormBase(object iPrepared)
        {
        }
    }
}
