using System;
using System.Configuration;

namespace SAF.ClassFactory
{
    /// <summary>
    /// Creates a plug-in component by its name. The name-to-class table is read from the
    /// program's settings (appSettings of its .config file): the key is the component name,
    /// the value the assembly-qualified name of the class, e.g.
    /// &lt;add key="WPII-Vista-Component" value="VistaContacts.VistaLayer, VistaContacts" /&gt;.
    /// </summary>
    public static class ClassFactory
    {
        /// <summary>
        /// Creates the class registered under the component name.
        /// </summary>
        /// <param name="name">Component name.</param>
        /// <returns>A new instance, or null when the name is not in the table or its class
        /// can't be loaded.</returns>
        public static object GetFactory(string name)
        {
            string typeName = ConfigurationManager.AppSettings[name];
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            Type type = Type.GetType(typeName, false);
            return type == null ? null : Activator.CreateInstance(type);
        }
    }
}
