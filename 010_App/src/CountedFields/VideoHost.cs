using System.Windows.Forms;

namespace CountedFields
{
    /// <summary>
    /// The window a movie player draws its video into.
    /// </summary>
    public class VideoHost : UserControl
    {
        public VideoHost()
        {
            this.BackColor = System.Drawing.Color.Black;
        }
    }
}
