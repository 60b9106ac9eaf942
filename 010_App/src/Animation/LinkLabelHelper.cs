using System.Windows.Forms;

namespace Animation
{
    /// <summary>
    /// Fills a link label whose whole text is one link; the text is also the link's target.
    /// </summary>
    public static class LinkLabelHelper
    {
        public static void SetText(LinkLabel iLabel, string iText)
        {
            iLabel.Text = iText;
            iLabel.Links.Clear();
            if (!string.IsNullOrEmpty(iText))
            {
                iLabel.Links.Add(0, iText.Length, iText);
            }
        }
    }
}
