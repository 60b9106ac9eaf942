namespace Resources
{
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// The capabilities document type and the default capabilities document
    /// (App/Core/WmeCapabilities.dtd and .xml, embedded in the assembly).
    /// </summary>
    public static class CapabilityResources
    {
        public static string WmeCapabilities_dtd
        {
            get { return Read("Resources.WmeCapabilities.dtd"); }
        }

        public static string WmeCapabilities_xml
        {
            get { return Read("Resources.WmeCapabilities.xml"); }
        }

        private static string Read(string name)
        {
            using (StreamReader reader = new StreamReader(typeof(CapabilityResources).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
