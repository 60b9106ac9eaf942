/*
 * Lazily creates one process-wide IMobileIP. It resolves the component named by componentName
 * through ClassFactory, casts it to IMobileIPLayer and asks that layer for an instance. A lock on
 * the type makes concurrent first calls create it once. Later calls return the cached object and
 * ignore componentName.
 */
using System;
using System.Diagnostics;
using SAF.ClassFactory;

namespace Quasato.MobileIPModule
{
    public sealed class GetIMobileIP
    {
        #region Fields

        private static IMobileIP instance;

        #endregion

        #region Constructor

        private GetIMobileIP()
        {

        }

        #endregion

        #region Methods

        public static IMobileIP GetInstance(string componentName)
        {
            lock (typeof(GetIMobileIP))
            {

                // If creation throws, or the layer returns null, the field stays null, so the next
                // call tries creation again.
                if (instance == null)
                {
                    try
                    {
                        IMobileIPLayer mobileIpLayer = (IMobileIPLayer)ClassFactory.GetFactory(componentName);
                        instance = mobileIpLayer.GetInstance();
                    }
                    catch (NullReferenceException except)
                    {
                        Trace.WriteLine(except.Message + except.StackTrace);
                        return null;
                    }
                    catch (System.IO.FileLoadException exFileLoad)
                    {
                        Trace.WriteLine(exFileLoad.Message + exFileLoad.StackTrace);
                        return null;
                    }
                    catch (SystemException syntheseExc)
                    {
                        Trace.WriteLine(syntheseExc.Message + syntheseExc.StackTrace);
                        return null;
                    }
                    catch (ApplicationException except)
                    {
                        Trace.WriteLine(except.Message + except.StackTrace);
                        return null;
                    }
                }
                return instance;
            }
        }

        #endregion
    }
}
