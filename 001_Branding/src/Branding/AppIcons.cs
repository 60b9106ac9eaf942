using System.Drawing;

namespace Branding
{
    /// <summary>
    /// The icons of the admin helper's windows, from the Art folder: Application.ico,
    /// Information.ico and Error.ico.
    /// </summary>
    public class AppIcons
    {
        /// <summary>The program's icon.</summary>
        public static Icon GetApplicationIcon()
        {
            return ArtworkLoader.GetIcon("Application");
        }

        /// <summary>The icon of an information message.</summary>
        public static Icon GetInformationIcon()
        {
            return ArtworkLoader.GetIcon("Information");
        }

        /// <summary>The icon of an error message.</summary>
        public static Icon GetErrorIcon()
        {
            return ArtworkLoader.GetIcon("Error");
        }
    }
}
