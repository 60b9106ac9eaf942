using System;
using System.Collections;
using System.Windows.Forms;

namespace App.Dialogs
{
    public partial class ItemComparer
    {
        /// <summary>
        /// Orders list items by their text, ignoring case; anything else by its string form.
        /// </summary>
        public int Compare(object x, object y)
        {
            ListViewItem itemX = x as ListViewItem;
            ListViewItem itemY = y as ListViewItem;
            string textX = itemX != null ? itemX.Text : Convert.ToString(x);
            string textY = itemY != null ? itemY.Text : Convert.ToString(y);
            return string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
