/*
 * Maps file extensions to MIME types and back, building case-insensitive tables once, when the
 * class is first used. MimeTypesText supplies main extension and type pairs, and ExtensionsText
 * groups alias extensions under a main one. BuildMimeTable turns them into the extension-to-type
 * table ExtToMimeTypeTab, an alias-to-main-extension table and a type-to-extension table. The type
 * lookups strip dots from the extension first.
 */
using System;

namespace App.Configuration {

    public class MimeTypes {

        /// <summary>
        /// Maps an alias extension to its main extension, e.g. "jpe" to "jpg"; main extensions are
        /// not keys here.
        /// </summary>
        private static System.Collections.Hashtable ExtToMimeTypes;
        /// <summary>
        /// Maps a MIME type back to the extension listed with it in MimeTypesText, e.g. "video/gif"
        /// to "agif".
        /// </summary>
        private static System.Collections.Hashtable MimeTypesToExt;

        /// <summary>
        /// Pairs of extension then type; each extension and each type must be unique ignoring case,
        /// because BuildMimeTable uses Add, which throws on a duplicate.
        /// </summary>
        private static readonly string[] MimeTypesText =  {
            "pvx", "application/paraview",
            "sdp", "application/sdp",
            "dm", "application/vnd.oma.drm.message",
            "dcf", "application/vnd.oma.drm.content",
            "wav", "audio/wav",
            "mid", "audio/mid",
            "imy", "audio/imy",
            "mmf", "audio/mmf",
            "amr", "audio/amr",
            "mp3", "audio/mp3",
            "asg1", "audio/asg1",
            "asg2", "audio/asg2",
            "mld", "audio/mld",
            "aac", "audio/aac",
            "awb", "audio/awb",
            "m4a", "audio/m4a",
            "ra", "audio/ra",
            "xmf", "audio/xmf",
            "wma", "audio/wma",
            "wbmp", "image/wbmp",
            "bmp", "image/bmp",
            "png", "image/png",
            "jpeg", "image/jpeg",
            "jpg", "image/jpg",
            "gif", "image/gif",
            "tif", "image/tif",
            "pct", "image/pct",
            "pic", "image/pic",
            "eps", "image/eps",
            "ems_gr", "image/ems_gr",
            "ico", "image/icon",
            "swf", "image/swf",
            "mng", "video/mng",
            "sg1", "video/sg1",
            "sg2", "video/sg2",
            "ems_an", "video/ems_an",
            "ssa", "video/ssa",
            "agif", "video/gif",
            "avi", "video/avi",
            "mp4", "video/mp4",
            "3gp", "video/3gp",
            "3gpp2", "video/3gpp2",
            "k3g", "video/kr3g",
            "svg", "video/svg",
            "mjpg", "video/mjpg",
            "rm", "video/rm",
            "txt", "text/plain",
            "rtf", "text/rtf",
        };

        /// <summary>
        /// Each group is a main extension followed by its aliases and ends with an empty string;
        /// one more empty string ends the list. An alias may appear only once across all groups,
        /// since it is added with Add.
        /// </summary>
        private static readonly string[] ExtensionsText = {
            "mp4", "mpg", "mpeg", "",
            "jpg", "jpeg", "jpe", "jif", "",
            "gif", "fgif", "",
            "tif", "tiff", "",
            "eps", "ai", "ps", "",
            "pct", "pict", "",
            "3gp", "3gpp", "",
            "3gpp2", "3g2", "",
            "k3g", "k3g1", "",
            "svg", "svgz", "",
            "mid", "midi", "",
            "xmf", "mxmf", "",
            ""
        };

        public static System.Collections.Hashtable BuildMimeTable() {
            System.Collections.Hashtable lMimeTypes = new System.Collections.Hashtable(StringComparer.InvariantCultureIgnoreCase);
            ExtToMimeTypes = new System.Collections.Hashtable(StringComparer.InvariantCultureIgnoreCase);
            MimeTypesToExt = new System.Collections.Hashtable(StringComparer.InvariantCultureIgnoreCase);


            for (int lCpt = 0; lCpt < MimeTypesText.Length; lCpt += 2) {
                lMimeTypes.Add(MimeTypesText[lCpt], MimeTypesText[lCpt + 1]);
                MimeTypesToExt.Add(MimeTypesText[lCpt + 1], MimeTypesText[lCpt]);
            }

            int lIndex = 0;
            string lExt;
            // The outer read takes a group's main extension and the inner loop reads its aliases.
            // lIndex++ also steps past each group's closing empty string, so the final extra empty
            // string ends the outer loop.
            while ((lExt = ExtensionsText[lIndex++]) != "") {
                string lMain = (string)lMimeTypes[lExt];
                string lAux;
                while ((lAux = ExtensionsText[lIndex++]) != "") {
                    ExtToMimeTypes.Add(lAux, lExt);
                    // An alias that already has its own type keeps it: "jpeg" stays image/jpeg,
                    // while "jpe" takes the main type image/jpg.
                    if (lMimeTypes[lAux] == null)
                        lMimeTypes.Add(lAux, lMain);
                }
            }

            return lMimeTypes;
        }

        public static string GetExtensionForType(string iType) {
            return (string)MimeTypesToExt[iType]; // Converts directly to Main extension
        }

        public static string GetPrimaryExtension(string iExtension) {
            string lExt = (string)ExtToMimeTypes[iExtension];
            return lExt != null ? lExt : iExtension; // Converts equivalant extensions to main one
        }

        /// <summary>
        /// Removes every dot, so ".jpg" and "jpg" both work; a null argument throws.
        /// </summary>
        public static string GetMimeTypeForExtension(string iExtension) {
            return (string)ExtToMimeTypeTab[iExtension.Replace(".", "")];
        }

        public static string[] GetMimeTypes(string iExtension) {
            string lMime = (string)ExtToMimeTypeTab[iExtension.Replace(".", "")];

            if (lMime == null)
                return new string[] { };

            // These two extensions also report a second type: gif adds video/gif, and k3g adds
            // audio/kr3g, which has no entry in the tables.
            if (lMime == "image/gif")
                return new string[] { "image/gif", "video/gif" };
            if (lMime == "video/kr3g")
                return new string[] { "video/kr3g", "audio/kr3g" };

            return new string[] { lMime };
        }

        /// <summary>
        /// Matches iType as a prefix of each type, so ("gif", "video") is true through video/gif.
        /// </summary>
        public static bool HasMimeCategory(string iExtension, string iType) {
            foreach (string lMime in GetMimeTypes(iExtension.Replace(".", "")))
                if (lMime.IndexOf(iType) == 0)
                    return true;

            return false;
        }

        /// <summary>
        /// Includes aliases, since they are keys of ExtToMimeTypeTab, and returns them in Hashtable
        /// order, which is unspecified.
        /// </summary>
        public static string[] GetExtensionsByCategory(string iType) {
            System.Collections.ArrayList lArray = new System.Collections.ArrayList();

            foreach (string lExt in ExtToMimeTypeTab.Keys)
                if (((string)ExtToMimeTypeTab[lExt]).IndexOf(iType) == 0)
                    lArray.Add(lExt);

            return (string[])lArray.ToArray(typeof(string));
        }

        /// <summary>
        /// Declared after MimeTypesText and ExtensionsText because static initializers run in text
        /// order and BuildMimeTable needs both arrays filled. Moved above them, the build would hit
        /// null arrays.
        /// </summary>
        private static System.Collections.Hashtable ExtToMimeTypeTab = BuildMimeTable();
    }
}
