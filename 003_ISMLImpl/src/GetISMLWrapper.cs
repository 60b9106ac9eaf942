/*
 * Hands out one ISMLWrapper per component name, building it through ClassFactory on the first
 * request and returning the cached object on later calls.
 */
using SAF.ClassFactory;
using System;
using System.Collections.Generic;

namespace ISMLImpl
{
    public static class GetISMLWrapper
    {
        private static Dictionary<string, ISMLWrapper> s_Instances = new Dictionary<string, ISMLWrapper>();

        public static ISMLWrapper GetInstance(string componentName)
        {
            ISMLWrapper instance;

            if (!s_Instances.TryGetValue(componentName, out instance))
            {
                try
                {
                    instance = ClassFactory.GetFactory(componentName) as ISMLWrapper;

                    s_Instances.Add(componentName, instance);
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException leaves nothing cached, so a later call for the same
                    // name asks the factory again.
                    instance = null;
                }
            }
            return instance;
        }
    }
}
