/*
 * Orders ProfilesPoolsRow objects by ascending Order value through the non-generic IComparer
 * interface.
 */
using System.Collections;
using R = SmartConnect.SmartConnectDataSet;

namespace App.Contacts.Phone
{
    /// <summary>
    /// Compares pool rows by their order.
    /// </summary>
    public class RowOrderComparer : IComparer
    {
        public RowOrderComparer() { }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            // The as casts give null for null or non-row arguments.
            R.ProfilesPoolsRow i = x as R.ProfilesPoolsRow;
            R.ProfilesPoolsRow j = y as R.ProfilesPoolsRow;
            int r = 0;

            // Any exception, such as a null row, is swallowed and leaves r at 0, so that pair
            // compares as equal.
            try
            {
                // For example, Orders 2 and 5 give -1.
                if (i.Order < j.Order)
                    r = -1;
                else
                    if (i.Order == j.Order)
                    r = 0;
                else
                    r = 1;
            }
            catch
            {
            }

            return r;
        }

        #endregion
    }
}
