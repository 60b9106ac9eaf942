using System;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

namespace DORRITIX.Software.SystemTools.Reflection
{
    /// <summary>
    /// Enables the ability to discover the method that called.
    /// </summary>
    public class MethodReflection : StackTrace
    {
        /// <summary>
        /// Objeto do método
        /// </summary>
        private MethodBase callerMethod;

        /// <summary>
        /// Initializes a new instance of the MethodReflection class.
        /// </summary>
        public MethodReflection() : base()
        {
            // Frame 0 is this constructor, so frame 1 is the method that created the instance.
            // Wrapping this in a helper shifts the frame by one and reports the helper instead.
            callerMethod = base.GetFrame(1).GetMethod();
        }

        /// <summary>
        /// Gets the method name.
        /// </summary>
        /// <value>The method name.</value>
        public string MethodName
        {
            get { return callerMethod.Name; }
        }

        /// <summary>
        /// Gets the "smart" method name (object.method)
        /// </summary>
        /// <value>The "smart" method name.</value>
        public string MethodSmartName
        {
            get
            {
                // Uses the invariant culture so the "Owner.Method" text does not vary with the
                // current culture.
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", OwnerObjectName, 
                    MethodName);
            }
        }

        /// <summary>
        /// Gets the method FullName.
        /// </summary>
        /// <value>The method FullName.</value>
        public string MethodFullName
        {
            get
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", OwnerObjectFullName, 
                    MethodName);
            }
        }

        /// <summary>
        /// Gets the name of the object that owns the method.
        /// </summary>
        /// <value>The name of the object that owns the method.</value>
        public string OwnerObjectName
        {
            get 
            { 
                // ReflectedType can be null for a method that belongs to no type, for example a
                // global module method. The owner name is then empty and the smart name starts
                // with a dot.
                if (callerMethod.ReflectedType != null)
                {
                    return callerMethod.ReflectedType.Name; 
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the FullName of the object that owns the method.
        /// </summary>
        /// <value>The FullName of the object that owns the method.</value>
        public string OwnerObjectFullName
        {
            get 
            { 
                if (callerMethod.ReflectedType != null)
                {
                    return callerMethod.ReflectedType.FullName; 
                }
                return string.Empty;
            }
        }

    }
}
