using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Branding
{
    /// <summary>
    /// The program's artwork: the icons (*.ico) of the Art folder, by file name without
    /// extension.
    /// </summary>
    public class ArtworkLoader
    {
        private static Dictionary<string, Icon> icons = new Dictionary<string, Icon>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads the icons of iArtPath; those loaded before are forgotten.
        /// </summary>
        public static void LoadIcons(string iArtPath)
        {
            icons.Clear();
            foreach (string lFile in Directory.GetFiles(iArtPath, "*.ico"))
            {
                icons[Path.GetFileNameWithoutExtension(lFile)] = new Icon(lFile);
            }
        }

        /// <summary>
        /// The icon named iName, or null.
        /// </summary>
        public static Icon GetIcon(string iName)
        {
            Icon lIcon;
            return icons.TryGetValue(iName, out lIcon) ? lIcon : null;
        }
    }
}
