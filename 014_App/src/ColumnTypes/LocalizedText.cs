/*
 * Wraps a ResourceManager over the LocalizableText resources in the executing assembly. GetText
 * looks strings up in the current thread culture and returns null for a missing id. GetBitmap uses
 * the default lookup culture and returns null when the resource is missing or is not a Bitmap.
 */
namespace ColumnTypes
{
    using System.Resources;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Drawing;

    public class LocalizedText
    {
        private ResourceManager rm;

        public LocalizedText ()
        {
            rm = new ResourceManager ("Melrarex2.LocalizableText", Assembly.GetExecutingAssembly ());
        }

        public CultureInfo GetCultureInfo
        {
            get { return System.Threading.Thread.CurrentThread.CurrentCulture; }
        }

        public string GetText(string id)
        {
            return rm.GetString (id, GetCultureInfo);
        }

        public Bitmap GetBitmap (string id)
        {
            return rm.GetObject(id) as Bitmap;
        }
    }
}
