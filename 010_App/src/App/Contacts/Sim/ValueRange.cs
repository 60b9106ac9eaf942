/*
 * Holds an integer range parsed from text of the form first-last, for example 3-7.
 */
namespace App.Contacts.Sim
{
    using System;
    using System.Xml.XPath;

    public class ValueRange
    {
        // Fields
        private int first;
        private int last;

        // Methods
        public ValueRange(string range)
        {
            // Splitting on every minus means "3-7" gives 3 and 7, while "5" or a negative bound
            // such as "-1-4" yields a part count other than two and throws; a non-numeric part
            // makes int.Parse throw.
            string[] array = range.Split('-');
            if (array.Length != 2)
            {
                throw new ContactsException("Fail to parse the range!", new XPathException("A range must be 2 numbers with a minus between!"));
            }
            first = int.Parse(array[0]);
            last = int.Parse(array[1]);
        }

        // Properties
        public int First
        {
            get
            {
                return first;
            }
        }
        public int Last
        {
            get
            {
                return last;
            }
        }
    }
}
