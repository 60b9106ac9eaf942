namespace App.Contacts.Phone
{
    /// <summary>
    /// Names of the picture formats that the phone gives in its folder restrictions.
    /// </summary>
    public static class DataCardHelper
    {
        /// <summary>
        /// The file extension (lower case, without the dot) of a picture format name such as
        /// "JPG" or "PNG"; an empty string for a format that is not known.
        /// </summary>
        public static string ImageFormatToExtention(string iFormat)
        {
            switch ((iFormat ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "JPG":
                case "JPEG":
                    return "jpg";
                case "PNG":
                    return "png";
                case "GIF":
                    return "gif";
                case "BMP":
                    return "bmp";
                case "WBMP":
                    return "wbmp";
                default:
                    return string.Empty;
            }
        }
    }
}
