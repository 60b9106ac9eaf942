namespace App.CallLog
{
    using System.Drawing;

    /// <summary>
    /// Picture sizing of the printed and rendered cards.
    /// </summary>
    public class PictureScaler
    {
        /// <summary>
        /// Height of a picture of size iSize once scaled to iWidth wide, keeping its proportions;
        /// e.g. 200x100 scaled to 50 wide is 25 high.
        /// </summary>
        public static int ScaledHeight(Size iSize, int iWidth)
        {
            if (iSize.Width <= 0)
            {
                return iSize.Height;
            }
            return (int)((long)iSize.Height * iWidth / iSize.Width);
        }
    }
}
