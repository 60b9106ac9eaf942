namespace App.Core
{
    public partial class PreviewFrame
    {
        /// <summary>
        /// While the selection previews the miniature (its size locked to the miniature's
        /// ratio), the frame is drawn in the selected colour.
        /// </summary>
        public void ImagePreview(bool mode)
        {
            SetSelected(mode);
        }
    }
}
