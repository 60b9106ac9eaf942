using System;
using System.IO;
using System.Diagnostics;

using MapiModule;
using System.Collections.Generic;

namespace MapiModule
{
    /// <summary>
    /// This class give access the calls in the Mapi Lib.
    /// </summary>
    public static class GetIMapi
    {
        /// <summary>
        /// This is dictonary of component.
        /// </summary>
        private static Dictionary<string, IMapi> s_Instances = new Dictionary<string, IMapi>();

        /// <summary>
        /// Get Within safety region using the class factory.
        /// </summary>
        /// <returns>Interface</returns>
        public static IMapi GetInstance(string componentName)
        {
            // The cache is a plain dictionary with no lock, so lookups and adds rely on every
            // caller going through the single call thread in ITSMapi.
            IMapi mapi;
            // add the component.
            if (!s_Instances.TryGetValue(componentName, out mapi))
            {
                // get it from class factory.
                try
                {
                    // A failed "as" cast stores null in the cache, so later lookups for the same
                    // name return null without retrying the factory.
                    mapi = SAF.ClassFactory.ClassFactory.GetFactory(componentName) as IMapi;

                    // cache the component.
                    s_Instances.Add(componentName, mapi);
                }
                catch (NullReferenceException error)
                {
                    // Any load failure is logged and turns into a null result. Callers detect this
                    // through IsValid.
                    Trace.WriteLine(error.Message + error.StackTrace);
                    return null;
                }
                catch (FileLoadException error)
                {
                    Trace.WriteLine(error.Message + error.StackTrace);
                    return null;
                }
                catch (SystemException error)
                {
                    Trace.WriteLine(error.Message + error.StackTrace);
                    return null;
                }
            }

            return mapi;
        }
    }
}
