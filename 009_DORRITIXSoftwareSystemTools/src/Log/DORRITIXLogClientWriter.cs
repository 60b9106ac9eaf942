using System;
using System.Collections.Generic;
using System.Drawing;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Writes log items to a file in the fixed layout that the DORRITIXLog client reads: every
    /// field on, separated by "|", and after the category the HTML color declared for it with
    /// <see cref="DeclareCategoryColor"/> (empty when none is declared).
    /// </summary>
    public class DORRITIXLogClientWriter : SimpleTextFileWriter
    {
        /// <summary>
        /// Static, so category colors are shared by every writer in the process.
        /// </summary>
        private static Dictionary<string, Color> categoryColorList = new Dictionary<string, Color>();

        /// <summary>
        /// Initializes a writer to the given file.
        /// </summary>
        /// <param name="filePathName">The log file's path.</param>
        /// <param name="append">Whether the items are added to an existing file, rather than replace it.</param>
        public DORRITIXLogClientWriter(string filePathName, bool append)
            : base(filePathName, append)
        {
            this.ShowCallingThreadId = true;
            this.ShowLoggerId = true;
            this.ShowTrackInfo = true;
            this.ShowCallingThreadName = false;
            this.SeverityFormat = "{0}";
        }

        /// <summary>
        /// Declares the color in which the client shows a category. Redeclaring a category
        /// replaces its color.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="color">The color.</param>
        public static void DeclareCategoryColor(string category, Color color)
        {
            lock (categoryColorList)
                categoryColorList[category] = color;
        }

        /// <summary>
        /// Writes the log item, its category followed by the category's color.
        /// </summary>
        protected internal override void Write(ref LogItem logItem)
        {
            // A copy carries the color, so the writers after this one get the item unchanged.
            LogItem clientItem = logItem;
            string category = logItem.Category ?? string.Empty;
            Color color;
            lock (categoryColorList)
                clientItem.Category = category + this.Separator +
                    (categoryColorList.TryGetValue(category, out color) ? ColorTranslator.ToHtml(color) : string.Empty);
            base.Write(ref clientItem);
        }
    }
}
