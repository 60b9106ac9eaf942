using System;
using System.Collections.Generic;

namespace DiscoveryDecoration
{
    /// <summary>
    /// The content of a .dyf file: its version and its device-path patterns, in the order they
    /// are tried.
    /// </summary>
    public class DecorationFilePatternContainer
    {
        public int version = 1;
        public List<DecorationFilePattern> patterns = new List<DecorationFilePattern>();
    }

    /// <summary>
    /// A device-path regex and the device-name patterns tried for the devices whose path it matches.
    /// </summary>
    public class DecorationFilePattern
    {
        public DecorationFilePattern()
        {
        }

        public DecorationFilePattern(string devicePath)
        {
            szDevicePath = devicePath;
        }

        public string szDevicePath;
        public DecorationFileSubPatternContainer subPatternContainer = new DecorationFileSubPatternContainer();
    }
}
