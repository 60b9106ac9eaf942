/*
 * Sorting rules for connection profiles, plus a holder that pairs one profile with a list of
 * control files. Two IComparer classes order ConnectionProfile objects, one by name and one by
 * Merit. A generic comparer orders VPN profiles by name. Both name comparers log any
 * ArgumentException and then report the pair as equal.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using App.Contacts2;
using ActiveSync;


namespace Quasato.Connection
{
    public class CompareProfileRegardingTheName : IComparer
    {
        /// <summary>
        /// Orders by Name, ignoring case, with the invariant culture, so the order does not depend
        /// on the thread culture. An argument that is not a ConnectionProfile becomes null through
        /// the as cast.
        /// </summary>
        public int Compare(Object x, Object y)
        {
		    ConnectionProfile p1 = x as ConnectionProfile;
            ConnectionProfile p2 = y as ConnectionProfile;
            int toReturn = 0;
            try
            {
                toReturn = string.Compare(p1.Name, p2.Name, true, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
                toReturn = 0;
            }
            catch (ArgumentException ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
                toReturn = 0;
            }
            

            return toReturn;
        }
    }

    public class CompareProfileRegardingTheMerit : IComparer
    {
        public int Compare(Object x, Object y)
        {
            int toReturn = 0;
            ConnectionProfile p1 = x as ConnectionProfile;
            ConnectionProfile p2 = y as ConnectionProfile;
            // Higher Merit sorts first. With Merit 5 against 3 this returns -1, so the profile
            // with 5 comes first.
            if (p1.Merit < p2.Merit) return 1;
            if (p1.Merit > p2.Merit) return -1;
            // On equal merit a ConnectionProfileGsm goes after the other profile; when both are
            // GSM they compare as equal.
            if (p1 is ConnectionProfileGsm) return (p2 is ConnectionProfileGsm) ? 0 : 1;
            if (p2 is ConnectionProfileGsm) return -1;
            return toReturn;
        }
    }

    public class CompareProfileVPN : IComparer<ConnectionProfileVPN>
    {
        public int Compare(ConnectionProfileVPN x, ConnectionProfileVPN y)
        {
             int toReturn = 0;

            try
            {
                // Applies the same name rule as CompareProfileRegardingTheName, but typed for
                // ConnectionProfileVPN so it can be passed to generic sorts without casts.
                toReturn = string.Compare(x.Name, y.Name, true, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
                toReturn = 0;
            }
            catch (ArgumentException ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
                toReturn = 0;
            }
            return toReturn;
        }
    }

    /// <summary>
    /// Pairs one profile with its ControlFile list. The profile is fixed at construction, while
    /// Pools can be replaced later.
    /// </summary>
    public class ProfilesToUpdate
    {
        private ConnectionProfile profile;
        private IList<ControlFile> pools;

        public ConnectionProfile Profile
        {
            get { return profile; }
        }

        public IList<ControlFile> Pools
        {
            get { return pools; }
            set { pools = value; }
        }

        public ProfilesToUpdate(ConnectionProfile profile, IList<ControlFile> pools)
        {
            this.profile = profile;
            this.pools = pools;
        }
    }
}
