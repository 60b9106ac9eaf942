using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Animation
{
    /// <summary>
    /// Orders the items of a list by one column, reading the column's values as the type set for
    /// it. A column may take its values from a linked column, for example a date shown as text
    /// and sorted on a hidden column that holds it in a sortable form.
    /// </summary>
    public class ColumnSorter : IComparer
    {
        private readonly ListView list;
        private readonly Dictionary<int, ColumnDataType> types = new Dictionary<int, ColumnDataType>();
        private readonly Dictionary<int, int> links = new Dictionary<int, int>();
        private int sortColumn;
        private SortOrder order = SortOrder.None;

        public ColumnSorter(ListView iList)
        {
            list = iList;
        }

        public int SortColumn
        {
            get { return sortColumn; }
            set { sortColumn = value; }
        }

        public SortOrder Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// Sets the type of a column and the column its values are read from (-1 for itself).
        /// </summary>
        public void SetColumnType(int iColumn, ColumnDataType iType, int iLinkedColumn)
        {
            types[iColumn] = iType;
            links[iColumn] = iLinkedColumn;
        }

        /// <summary>
        /// Type of a column; Text when none was set.
        /// </summary>
        public ColumnDataType GetColumnType(int iColumn)
        {
            ColumnDataType type;
            return types.TryGetValue(iColumn, out type) ? type : ColumnDataType.Text;
        }

        public int Compare(object x, object y)
        {
            if (order == SortOrder.None)
            {
                return 0;
            }
            int column = sortColumn;
            int linked;
            if (links.TryGetValue(sortColumn, out linked) && linked >= 0)
            {
                column = linked;
            }
            ColumnDataType type = GetColumnType(sortColumn);
            int result = CompareValues(GetSubItem((ListViewItem)x, column), GetSubItem((ListViewItem)y, column), type);
            return order == SortOrder.Descending ? -result : result;
        }

        private static ListViewItem.ListViewSubItem GetSubItem(ListViewItem iItem, int iColumn)
        {
            return iColumn < iItem.SubItems.Count ? iItem.SubItems[iColumn] : null;
        }

        private static int CompareValues(ListViewItem.ListViewSubItem a, ListViewItem.ListViewSubItem b, ColumnDataType iType)
        {
            if (a == null || b == null)
            {
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            }
            if ((iType & ColumnDataType.Tag) != 0 && a.Tag is IComparable && b.Tag != null)
            {
                return ((IComparable)a.Tag).CompareTo(b.Tag);
            }
            if ((iType & ColumnDataType.Number) != 0)
            {
                double da, db;
                bool okA = double.TryParse(a.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out da);
                bool okB = double.TryParse(b.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out db);
                if (okA && okB)
                {
                    return da.CompareTo(db);
                }
                return (okA ? 1 : 0) - (okB ? 1 : 0);
            }
            if ((iType & ColumnDataType.DateTime) != 0)
            {
                DateTime ta, tb;
                bool okA = DateTime.TryParse(a.Text, out ta);
                bool okB = DateTime.TryParse(b.Text, out tb);
                if (okA && okB)
                {
                    return ta.CompareTo(tb);
                }
                return (okA ? 1 : 0) - (okB ? 1 : 0);
            }
            return String.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
