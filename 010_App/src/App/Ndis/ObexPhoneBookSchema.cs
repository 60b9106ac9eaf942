/*
 * Declares two identical immutable pairs of a name and a maximum count, NameLimit in App.Ndis and
 * LimitEntry in App.Core. Each stores both values once in its constructor and exposes them only
 * through read-only properties, with no check on the name or on the count's range.
 */
namespace App.Ndis
{
    #region NameLimit

    public class NameLimit
    {
        protected string	name;
        protected int		maxCount;

        public NameLimit(string iName,int iMaxCount)
        {
            name=iName;
            maxCount=iMaxCount;
        }
        public string Name
        {
            get {return name;}
        }
        public int MaxCount
        {
            get {return maxCount;}
        }
    }
    #endregion
}

namespace App.Core
{
    #region LimitEntry

    public class LimitEntry
    {
        protected string	name;
        protected int		maxCount;

        public LimitEntry(string iName,int iMaxCount)
        {
            name     =iName;
            maxCount =iMaxCount;
        }
        public string Name
        {
            get {return name;}
        }
        public int MaxCount
        {
            get {return maxCount;}
        }
    }
    #endregion
}
